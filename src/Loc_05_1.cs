/*
 * Sets up the Loc_05_1 location scene on start and answers hint requests for it. Start queues
 * ambient audio, shows a first-visit message once and offers reward items for won hidden-object
 * rounds whose items are not yet taken. It also turns on the shared hidden-object particles while
 * a round is open but unwon, and HOShow opens the first round. Hint walks a fixed priority list of
 * gamepoints and falls back to the map hint.
 */
using UnityEngine;
using DG.Tweening; 
using UnityEngine.UI;
using SmartLocalization;

public class Loc_05_1 : LocationBase {

	[SerializeField]
	GameObject _hoParticles;
	
	void Start ()
	{
		base.Start ();

		// The ambient loops are created through AddTimer 0.05 s after Start, not in Start itself.
		AddTimer(0.05f, () => {
			AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_05_1_back", 0, 0, 0, 1);	
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20, 30, 0, 10, 1);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20, 30, 0, 10, 1);
		});
		
		// The gamepoint is checked right after the message is shown, so the message appears only
		// on the first visit.
		if (!Gamepoint.Checked("loc05_1_firs_ttime"))
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc05_1_first_time");
			Gamepoint.Check("loc05_1_firs_ttime");
		}

		// Each item dialog's callback checks the gamepoint that this condition requires to be
		// unchecked, so once the item is taken the button is not offered again on later entries.
		if (Gamepoint.Checked("loc05_1_HO1_win") && !Gamepoint.Checked("loc05_1_item_bracelet_parts")){
			UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_bracelet_parts", ()=> {
				Gamepoint.Check("loc05_1_item_bracelet_parts");
			});
		}

		if (!Gamepoint.Checked("loc05_1_HO1_win") && Gamepoint.Checked("loc05_1_HO1_click"))
		{
			_hoParticles.SetActive(true);
		}

		// Both hidden-object rounds share one particle object. It is shown for the second round
		// once the fountain sphere gamepoint is set, and until that round is won.
		if (!Gamepoint.Checked("loc05_1_HO2_win") && Gamepoint.Checked("loc05_zm03_use_fountain_spere"))
		{
			_hoParticles.SetActive(true);
		}

		if (Gamepoint.Checked("loc05_1_HO2_win") && !Gamepoint.Checked("loc05_1_item_fishing_hook"))
		{
			UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_Zt_fishing_root", ()=> {
				Gamepoint.Check("loc05_1_item_fishing_hook");
			});
		}
	}

	/// <summary>
	/// Swaps the two reed objects with half-second fades and records the click, so Start restores
	/// the particles on later visits.
	/// </summary>
	public void HOShow(){
		FadeOut("reed_02", 0.5f);
		FadeIn("reed_01", 0.5f);
		Gamepoint.Check("loc05_1_HO1_click");
		_hoParticles.SetActive(true);
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_click_bush", 0.8f);
	}

	protected override void Hint(object sender, System.EventArgs e) {
		if (Application.loadedLevelName == "Loc_05_1")
			if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
			{		
				// Hints run in order: zoom 1, zoom 2, an unwon first round, an open unwon second
				// round, then the map. Only the first true branch gives a hint.
				if (HintZm01()) {
					UIHintController.Instance.Hint ("zn_01");
				} else if (HintZm02()) {
					UIHintController.Instance.Hint ("zn_02");
				} else if (!Gamepoint.Checked ("loc05_1_HO1_win")){
					UIHintController.Instance.Hint("GO_HO");
				} else if (!Gamepoint.Checked ("loc05_1_HO2_win") && Gamepoint.Checked("loc05_zm03_use_fountain_spere")) {
					UIHintController.Instance.Hint ("GO_HO");
				}
				else {
					MapHint.HintMap("Loc_05_1");
				}
			}
		}
		
		/// <summary>
		/// True while the stone bracelet is picked up but not yet used in this location.
		/// </summary>
		bool HintZm01() {
			if (!Gamepoint.Checked ("loc05_1_zm05_use_item_brcelet") && Gamepoint.Checked ("loc04_z2_item_stone_bracelet")){
				return true;}
			return false;
		}
		
		bool HintZm02() {
			if (!Gamepoint.Checked ("loc05_1_zm02_item_light_shield") && Gamepoint.Checked ("loc05_zm03_use_fountain_spere")){
				return true;}
			return false;
		}
	}
