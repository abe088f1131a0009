/*
 * Runs a plank-swapping puzzle of six big and six small planks over six slots each, where the
 * player clicks two slots of the same kind to swap the planks on them. Start places each plank on
 * its starting slot and records which slot each plank is on. SlotClick keeps the last two clicks,
 * and 0.5 s later MoveObj swaps the two planks through BigSwitch or SmallSwitch, which then run
 * WinCheckPair. A slot counts as solved once its big and its small plank both match the win
 * tables, which lights its lamp, locks the slot and counts toward Win at six.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class loc_01_Minigame : MonoBehaviourEx {

	public float					_needTime		= 2f;
	public loc_01_mg_base			_curLoc;
	
	[SerializeField]
	private ObjectFader 			finObject;

	private float 					_curTime;

	/// <summary>
	/// Slot anchors indexed by slot number; planks copy their position and rotation, and each
	/// anchor's ObjectFader is its selection highlight.
	/// </summary>
	public GameObject[]				BigPlankPosition	= new GameObject[6];
	public GameObject[]				SmallPlankPosition	= new GameObject[6];

	/// <summary>
	/// Plank objects indexed by plank number, the same index used by curBigPosition, the start and
	/// win tables, and objectsToFadeOnBig.
	/// </summary>
	public GameObject[]				BigPlankObj			= new GameObject[6];
	public GameObject[]				SmallPlankObj		= new GameObject[6];
	
	/// <summary>
	/// Slot each plank starts on: big plank 0 starts on slot 2, plank 1 on slot 4, and so on.
	/// </summary>
	public int[]					startPositionBig	= new int[]{2,4,5,3,0,1};
	/// <summary>
	/// Slot each plank must reach; with 5,4,3,2,1,0 plank i belongs on slot 5 - i, so big plank 0
	/// has to travel from slot 2 to slot 5.
	/// </summary>
	public int[]					winPositionBig		= new int[]{5,4,3,2,1,0};
	
	public int[]					startPositionSmall	= new int[]{3,0,4,2,5,1};
	public int[]					winPositionSmall	= new int[]{5,4,3,2,1,0};
	
	/// <summary>
	/// Current slot of each plank, kept as a permutation of 0 to 5 because swaps exchange two
	/// entries at a time.
	/// </summary>
	public int[]					curBigPosition		= new int[6];
	public int[] 					curSmallPosition	= new int[6];

	/// <summary>
	/// Latest and previous clicked slot; -1 means nothing is selected.
	/// </summary>
	public int						_curSlot_ID			= -1;
	public int						_curSlot_2_ID		= -1;

	/// <summary>
	/// Solved flags indexed by slot, not by plank, rebuilt by WinCheckPair.
	/// </summary>
	private bool[]					tWinBig				= new bool[6];
	private bool[]					tWinSmall			= new bool[6];

	public GameObject[]				tWinLight			= new GameObject[6];
	
	[SerializeField]
	private List<ObjectFader>		objectsToFadeOnBig;
	[SerializeField]
	private List<ObjectFader> 		objectsToFadeSmall;

	/// <summary>
	/// Kind of the selected slot, "big" or "small"; ChangeColor treats any value other than "big"
	/// as small.
	/// </summary>
	public	string					_curSlot_type;
	public	string					_curSlot_2_type;

	private bool						goChangeColor;
	
	/// <summary>
	/// Number of lamps switched on; Win fires when it reaches 6.
	/// </summary>
	private int							litCount;
	
	[SerializeField]
	private List<ObjectFader>			tWinLightToFade;

	public string _HelpText;
	[SerializeField] private GamepointManager Gamepoint;


	private void Start() {

		// Reopens the minigame UI, with WinSkip as its skip action, only once the start flag has
		// been set.
		if (Gamepoint.Checked("loc01_minigameStart")) {
			
			UIController.Instance.UIMGController.MinigameEnter(_HelpText, () => { WinSkip(); }, 4);
		}
		
		if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off) {
			
			if (!Gamepoint.Checked("tutorial_step14") && Gamepoint.Checked("loc01_minigameStart"))
				AddTimer(0.5f, () => UIController.Instance.UITutorial.StartTutorialStep(14));

			else if (Gamepoint.Checked("tutorial_step14") && !Gamepoint.Checked("tutorial_step15") &&
					 Gamepoint.Checked("loc01_minigameStart"))
				AddTimer(0.5f, () => UIController.Instance.UITutorial.StartTutorialStep(15));
		}
		
		// Puts each plank on its start slot and records it; for i = 0 the big plank goes to slot 2
		// and the small plank to slot 3.
		for (int i = 0; i < 6; i++)
		{
			int _pos 								 = startPositionBig[i];

			BigPlankObj[i].transform.position 		 = BigPlankPosition[_pos].transform.position;
			BigPlankObj[i].transform.rotation 		 = BigPlankPosition[_pos].transform.rotation;

			curBigPosition[i] 						 = _pos;

			int _posSmall							 = startPositionSmall[i];

			SmallPlankObj[i].transform.position  	 = SmallPlankPosition[_posSmall].transform.position;
			SmallPlankObj[i].transform.rotation 	 = SmallPlankPosition[_posSmall].transform.rotation;

			curSmallPosition[i] 					 = _posSmall;
		}
	}

	public void SlotClick(int id,string type)
	{
		// The previous click moves into the second slot before the new one is stored, so two
		// clicks form a pair.
		_curSlot_2_ID		= _curSlot_ID;
		_curSlot_2_type		= _curSlot_type;

		_curSlot_ID 		= id;
		_curSlot_type 		= type;

		// A solved slot cannot be selected: both selections are dropped and nothing is
		// highlighted.
		if (WinIdOver()) {
			_curSlot_2_ID   = -1;
			_curSlot_ID 	= -1;
			return;
		}

		ChangeColor(_curSlot_ID, _curSlot_type);

		if (_curSlot_2_ID != -1)
		{
			// Clicking the same slot twice, or slots of two kinds, cancels the pair; a repeated
			// slot clears only its own kind, mixed kinds clear both arrays.
			if (_curSlot_2_ID == _curSlot_ID | _curSlot_2_type != _curSlot_type)
			{
				string _resetType 		= "all";
				if (_curSlot_2_type == _curSlot_type) {
					_resetType	= _curSlot_type;
				}
				ResetParam(_resetType);
			}
			else
			{
				// Input stays locked through the 0.5 s delay; SwitchCurPlank or ResetParam unlocks
				// it again.
				UIController.Instance.controlEnabled = false;
				AddTimer(0.5f,()=>{ MoveObj(); });
			}
		}
	}

	/// <summary>
	/// Removes the highlight from both selected slots and clears the selection. MathCurIDtoCurPos
	/// returns -1 for a selection of the other kind, so in "all" mode each slot fades only in its
	/// own array: with small slot 2 then big slot 4, only SmallPlankPosition[2] and
	/// BigPlankPosition[4] fade out. Both IDs must be valid slot numbers, since the arrays are
	/// indexed before that check.
	/// </summary>
	private void ResetParam(string typeObj = "all")
	{
		if (typeObj == "small" || typeObj == "all") {
			int _index1 	= MathCurIDtoCurPos(_curSlot_ID, 	curSmallPosition, _curSlot_type, "small");
			int _index2 	= MathCurIDtoCurPos(_curSlot_2_ID, 	curSmallPosition, _curSlot_2_type, "small");

			ResetColor(_index1, SmallPlankPosition[_curSlot_ID]);
			ResetColor(_index2, SmallPlankPosition[_curSlot_2_ID]);
		}

		if (typeObj == "big" || typeObj == "all") {
			int _index1	 	= MathCurIDtoCurPos(_curSlot_ID, 	curBigPosition, _curSlot_type, "big");
			int _index2 	= MathCurIDtoCurPos(_curSlot_2_ID, 	curBigPosition, _curSlot_2_type, "big");

			ResetColor(_index1, BigPlankPosition[_curSlot_ID]);
			ResetColor(_index2, BigPlankPosition[_curSlot_2_ID]);
		}

		UIController.Instance.controlEnabled = true;
		_curSlot_2_ID   = -1;
		_curSlot_ID 	= -1;
	}

	private void ResetColor(int _index, GameObject _obj)
	{
		if (_index != -1)
			_obj.GetComponent<ObjectFader>().FadeOutByTime(0.3f);
	}

	private void ChangeColor(int _curId, string typeObj)
	{
		if (typeObj == "big") {
			for (int i =0; i< curBigPosition.Length; i++)
			{
				if (i == _curId)
				{
					BigPlankPosition[i].GetComponent<ObjectFader>().FadeInByTime(0.3f);
				}
			}
		}
		else {
			for (int i =0; i< curSmallPosition.Length; i++)
			{
				if (i == _curId)
				{
					SmallPlankPosition[i].GetComponent<ObjectFader>().FadeInByTime(0.3f);
				}
			}
		}
	}




	private void MoveObj()
	{
		// Only same-kind pairs reach a switch; a pair touching a solved slot is cancelled and its
		// highlights cleared.
		if (_curSlot_type == "big" & _curSlot_2_type == "big") {
			
			PlaySoundSwipeParts();

			if (WinId()) {
				ResetParam("big");
				return;
			}

			BigSwitch();
		}
		else if (_curSlot_type == "small" & _curSlot_2_type == "small") {

			PlaySoundSwipeParts();

			UIController.Instance.controlEnabled = false;
			if (WinId()) {
				ResetParam("small");
				return;
			}

			SmallSwitch();
		}
		else {
			ResetParam();
		}
	}
	
	/// <summary>
	/// Returns the plank standing on slot id, or -1 when none does or when _curtype differs from
	/// _mainType.
	/// </summary>
	private int MathCurIDtoCurPos(int id, int[] pos, string _curtype, string _mainType) {
		for (int i = 0; i < pos.Length; i++) {
			if (pos[i] == id & _curtype == _mainType){
				return i;
			}
		}

		return -1;
	}

	private bool WinIdOver() {
		if (_curSlot_ID != -1 && tWinBig[_curSlot_ID] & tWinSmall[_curSlot_ID])
			return true;

		return false;
	}

	/// <summary>
	/// Checks both selected slots, so a swap that would move a solved slot's plank is refused.
	/// </summary>
	private bool WinId() {
		if (tWinBig[_curSlot_ID] & tWinSmall[_curSlot_ID])
			return true;

		if (tWinBig[_curSlot_2_ID] & tWinSmall[_curSlot_2_ID])
			return true;

		return false;
	}
	
	private void BigSwitch()
	{
		int indexOBJ1		= 0;
		int indexOBJ2		= 0;

		// Moves the plank on each selected slot to the other slot; curBigPosition is written only
		// after the loop so a plank already moved is not matched again. With slots 4 and 2 at
		// start, plank 1 goes to slot 2 and plank 0 to slot 4.
		for (int i = 0; i < 	curBigPosition.Length; i++)
		{
			if (curBigPosition[i] == _curSlot_ID) {
				SwitchCurPlank(BigPlankObj[i], BigPlankPosition[_curSlot_2_ID], objectsToFadeOnBig[i]);
				indexOBJ1 = i;
			}

			if (curBigPosition[i] == _curSlot_2_ID) {
				SwitchCurPlank(BigPlankObj[i], BigPlankPosition[_curSlot_ID], objectsToFadeOnBig[i]);
				indexOBJ2 = i;
			}
		}

		curBigPosition[indexOBJ1] = _curSlot_2_ID;
		curBigPosition[indexOBJ2] = _curSlot_ID;

		_curSlot_2_ID   = -1;
		_curSlot_ID 	= -1;

		WinCheckPair();
	}

	private void SmallSwitch()
	{
		int indexPOS1		= 0;
		int indexPOS2		= 0;

		// Same exchange as BigSwitch for the small planks, with the index names swapped: indexPOS2
		// holds the plank from the latest slot.
		for (int i = 0; i < 	curSmallPosition.Length; i++)
		{
			if (curSmallPosition[i] == _curSlot_ID) {
				SwitchCurPlank(SmallPlankObj[i], SmallPlankPosition[_curSlot_2_ID], objectsToFadeSmall[i]);
				indexPOS2 = i;
			}
			
			if (curSmallPosition[i] == _curSlot_2_ID) {
				SwitchCurPlank(SmallPlankObj[i], SmallPlankPosition[_curSlot_ID], objectsToFadeSmall[i]);
				indexPOS1 = i;
			}
		}

		curSmallPosition[indexPOS1] = _curSlot_ID;
		curSmallPosition[indexPOS2] = _curSlot_2_ID;

		_curSlot_2_ID   = -1;
		_curSlot_ID 	= -1;

		WinCheckPair();
	}

	/// <summary>
	/// Fades the plank out over 0.2 s, jumps it to the target slot and drops that slot's highlight;
	/// 0.21 s later it fades the plank back in and unlocks input. It runs once per plank of a swap.
	/// </summary>
	private void SwitchCurPlank(GameObject _obj, GameObject _objTochange, ObjectFader _fadeObj) {
		_fadeObj.FadeOutByTime(0.2f);

		_obj.transform.rotation 	= _objTochange.transform.rotation;
		_obj.transform.position 	= _objTochange.transform.position;

		_objTochange.GetComponent<ObjectFader>().FadeOutByTime(0.3f);

		AddTimer(0.21f,()=>{ UIController.Instance.controlEnabled = true; _fadeObj.FadeInByTime(0.2f); });
	}

	private void WinCheckPair()
	{
		// If plank i stands on winPosition[i], the slot it occupies is marked solved, otherwise
		// cleared.
		for (int i = 0; i < curSmallPosition.Length; i++)
		{
			if (curSmallPosition[i] == winPositionSmall[i])
			{
				if (!tWinSmall[curSmallPosition[i]])
					tWinSmall[curSmallPosition[i]] = true;
			}
			else
				if (tWinSmall[curSmallPosition[i]])
					tWinSmall[curSmallPosition[i]] = false;

			if (curBigPosition[i] == winPositionBig[i])
			{
				if (!tWinBig[curBigPosition[i]])
					tWinBig[curBigPosition[i]] = true;
			}
			else
				if (tWinBig[curBigPosition[i]])
					tWinBig[curBigPosition[i]] = false;

			// Lamps are checked inside the plank loop; an active lamp is skipped, so each slot
			// adds to litCount only once.
			for (int t = 0; t < tWinBig.Length; t++)
			{
				if (tWinBig[t] & tWinSmall[t] & !tWinLight[t].activeSelf) {
					tWinLight[t].SetActive(true);
					tWinLightToFade[t].FadeInByTime(0.5f);

					litCount += 1;
					if (litCount == 6)
						Win();
				}
			}
		}
	}

	/// <summary>
	/// Reached from WinCheckPair at six lamps and from WinSkip.
	/// </summary>
	public void Win()
	{
		// Shared by a real solve and a skip: unlocks Loc_02, sets the finish flag and returns to
		// Loc_01 after 0.5 s.
		Debug.Log("WIN MINI GAME");

		finObject.FadeInByTime(0.5f);	

		UIController.Instance.UIMGController.MinigameExit();

		UIController.Instance.pathfind.MakeLocationAvaliable("Loc_02");
		Gamepoint.Check("loc01_minigame_finish");

		UIController.Instance.UIBBTController.ShowBBT("loc01_mg_win");

		AddTimer(0.5f,()=>{
			UIController.Instance.GoTo("Loc_01");
		});
	}

	/// <summary>
	/// Fades in every assigned lamp fader, clones the UI's Skip effect object and activates it,
	/// then finishes through Win; tWinLight and litCount are left unchanged.
	/// </summary>
	public void WinSkip()
	{
		foreach (ObjectFader fader in tWinLightToFade)
		{
			if(fader!=null)
				fader.FadeInByTime(0.5f);
		}

		GameObject skipEffect = Instantiate(UIController.Instance.transform.FindChild("Canvas/Effects/Skip").gameObject);
		skipEffect.SetActive(true);
		Win();
	}

	private void PlaySoundSwipeParts()
	{
		AudioManager.Instance.CreateSoundAudioSource("audio/mg_portal_swipe_parts", 0.8f, false);
	}

}
