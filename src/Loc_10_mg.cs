/*
 * Wraps the minigame scene. Start marks the minigame UI as standard and enters it with Skip as the
 * callback. Both Skip and a hint request finish the scoop minigame at once through
 * ScoopMGController.EndMG.
 */
using UnityEngine;

public class Loc_10_mg : MinigameBase {

	[SerializeField]
	private string _HelpText2;
	[SerializeField]
	private ScoopMGController _curMGController;

	// Use this for initialization
	protected void Start () {
        base.Start();
		UIController.Instance.UIMGController.IsStandartMG = true;
		UIController.Instance.UIMGController.MinigameEnter (_HelpText2,()=>{Skip();});
	}
	
	void Skip(){
		_curMGController.EndMG();
	}

	public void ExitMG(){
		UIController.Instance.UIMGController.MinigameExit ();
	}

	protected override void Hint (object sender, System.EventArgs e){
		Skip ();
	}
}
