/*
 * Drives the scene around the puzzle: Start begins the background loop and an opening line,
 * TakeOldCrystall and UseCrystall lead toward the puzzle, and UseSpell clears the dark zone. Using
 * the charged crystal sets loc01_minigameStart, the flag that loc_01_Minigame.Start and ExitLoc
 * check before entering or leaving the minigame UI. Hint follows the same order of steps.
 */
using UnityEngine;
using DG.Tweening;

public class loc_01_mg_base : MinigameBase {

	public ObjectFader _crystal;
	public ObjectFader _darkness;
	public ObjectFader _darkCrystall;
	public ObjectFader _darkCrystallbg;
	public ObjectFader _oldCrystall;

	[SerializeField] private ObjectFader _dark_light;
	
	public loc_01_Minigame	 _curMinigame;

	[SerializeField] private GameObject	_crystalShineEffect;

	void Start () {

		base.Start();
		
		AddTimer(0.05f, () => AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_01_back", 0, 0, 0, 1));
		
		AddTimer(0.3f, () => UIController.Instance.UIBBTController.ShowBBT("loc01_minigame_on_start"));

		if (Gamepoint.Checked("loc01_minigame_crystall_use")) {
		}
	}

	public void UseCrystall()
	{
		// With the charged crystal held, the item is destroyed, both flags are set and the
		// minigame UI opens with WinSkip as its skip action.
		if (CursorItem("Item_charged_crystal"))
		{
			
			_crystal.FadeInByTime(0.5f);
			Gamepoint.Check("loc01_minigame_crystall_use");
			Gamepoint.Check("loc01_minigameStart");

			AudioManager.Instance.CreateSoundAudioSource("audio/mg_portal_use_crystal", 0.8f, false);
			
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();

			Debug.Log("UI Start MINIGAME");

			_dark_light.FadeOutByTime(0.5f);
			
			UIController.Instance.UIMGController.MinigameEnter(_curMinigame._HelpText, () => { _curMinigame.WinSkip(); }, 4);
		}
		// This check runs after the first block too, not as its alternative, so one of its two
		// lines shows on every call.
		if (CursorItem("Item_empty_crystal")){
			UIController.Instance.UIBBTController.ShowBBT("loc01_mg_bbt_use_old_crystall");
		}
		else {
			
			UIController.Instance.UIBBTController.ShowBBT("loc01_mg_bbt_after_use_crystall");
		}
	}

	public void UseSpell()
	{
		// Input is locked for 3 s while the MagicLight copy plays; the darkness fades 1.5 s in,
		// and the spell item is dropped rather than destroyed.
		if (CursorItem("first")) {

			UIController.Instance.controlEnabled = false;
			
			AddTimer(3f, () => UIController.Instance.controlEnabled = true);

			GameObject effect = Instantiate(UIController.Instance.transform.FindChild("Canvas/Effects/MagicLight").
				gameObject);
			effect.SetActive(true);

			AddTimer(1.5f, () => {
				_darkness.FadeOutByTime(0.5f);
				_darkCrystall.FadeOutByTime(0.5f);
				FadeIn("bg_cristal_light", 0.5f);
			});

			Gamepoint.Check("loc01_minigame_dark_zone");

			UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();
		}
		else {
			UIController.Instance.UIBBTController.ShowBBT("loc01_mg_bbt_after_use_spell");
		}
	}

	public void TakeOldCrystall()
	{
		_oldCrystall.FadeOutByTime(0.5f);

		Gamepoint.Check("loc01_minigame_oldcrystal");

		UIController.Instance.UIBBTController.ShowBBT("loc01_mg_bbt_take_crystall");
	}

	public void ExitLoc()
	{
		if(Gamepoint.Checked("loc01_minigameStart"))
			UIController.Instance.UIMGController.MinigameExit();
	}

	protected override void Hint(object sender, System.EventArgs e)
	{
		// Hints only in the minigame scene with no zoom open: take the old crystal, then use the
		// charged one, and after that the hint skips the puzzle.
		if (Application.loadedLevelName == "Loc_01_minigame" &&
		    UIController.Instance.UiZoomController.CurrentOpenedZoom == null) {
			
			if (!Gamepoint.Checked("loc01_minigame_oldcrystal")) {
				UIHintController.Instance.Hint("CLICK_old_crystal_zone");
			}
			else if (!Gamepoint.Checked("loc01_minigameStart")) {
				UIHintController.Instance.HintInventory("Item_charged_crystal", "USE_Crystal_zone");
			}
			else {
				_curMinigame.WinSkip();
			}
		}
	}
	
}
