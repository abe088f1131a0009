/*
 * Last page. FinishChest exits the minigame, records its gamepoint, shows the win message and
 * loads Loc_06 one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class loc_06_mgPage_4 : pageBase {
		[SerializeField]
	string _gamepoint1;

	void Start () {

	}

	public void FinishChest () {
		UIController.Instance.UIMGController.MinigameExit();
		GamepointManager.Instance.Check (_gamepoint1);

		UIController.Instance.UIBBTController.ShowBBT("bbt_loc06_mg_win_mg");
		AddTimer(1, () => { UIController.Instance.GoTo("Loc_06"); });
		Debug.Log("Win mg");
	}
}
