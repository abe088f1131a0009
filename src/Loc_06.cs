/*
 * Runs the Loc_06 location scene. On start it queues ambient audio, shows a first-visit message
 * once and offers item dialogs whose conditions are met and whose pickups are not yet recorded;
 * taking the key also adds a task. Scene objects call its public methods to record gamepoints.
 * Hint checks zooms 1, 2, 4 and 5 in that order, then the parcel item, then falls back to the map
 * hint.
 */
using UnityEngine;
using DG.Tweening; 
using SmartLocalization;

public class Loc_06 : LocationBase {
	
	[SerializeField]
	ObjectFader _pigToMove;

	void Start ()
	{
		base.Start ();

		AddTimer(0.05f, () => {
			AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_06_back", 0, 0, 0, 1);	
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20, 30, 0, 10, 1);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20, 30, 0, 10, 1);
		});

		//активация таска
		if (!Gamepoint.Checked("loc06_zm05_item_key_loc06") && Gamepoint.Checked("loc06_zm05_use_spell_second"))
		{
			// The key is offered once the second spell has been used in zoom 5. Taking it checks
			// its gamepoint, which stops the offer on later entries, and adds the task.
			UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_key_loc06", ()=> {
				Gamepoint.Check ("loc06_zm05_item_key_loc06");
				UIController.Instance.UITaskController.AddTask ("id_Task_06");
			});
		}

		//первый вход
		if (!Gamepoint.Checked("loc06_first_time")){
			Gamepoint.Check("loc06_first_time");
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc06_first_time");
		}

		// The green and pink powder dialogs follow one pattern: a zoom sets the first gamepoint,
		// and the second gamepoint, checked in the callback, marks the powder as taken.
		if (Gamepoint.Checked("loc06_zm05_item_powder_green") && !Gamepoint.Checked("loc06_zm05_item_powder_green_get"))
		{
			UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_powder_green", ()=> {
				Gamepoint.Check ("loc06_zm05_item_powder_green_get");
				
			});
		}
		
		if (Gamepoint.Checked("loc06_zm04_using_item_scoop") && !Gamepoint.Checked("loc06_zm04__item_powder_pink_get"))
		{
			UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_powder_pink", ()=> {
				Gamepoint.Check ("loc06_zm04__item_powder_pink_get");
				
			});
		}
    }

	//метод запуска перемещения свиньи
	public void ClickMovePig(){
		// Records the pig-moved gamepoint and plays the click sound.
		Gamepoint.Check ("loc06_pig_moved");
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_click_hog", 0.8f);
	}

	/// <summary>
	/// Checks whatever gamepoint name the caller passes, so one handler can serve several scene
	/// objects.
	/// </summary>
	public void ItemParcel2(string _gamepoint){
		Gamepoint.Check (_gamepoint);
	}
	//--------------------ХИНТИНГ

	protected override void Hint(object sender, System.EventArgs e) {
		if (Application.loadedLevelName == "Loc_06")
			if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
			{		
				// Only the first true branch hints. A zoom with work left comes before the parcel
				// item, and the parcel item comes before the map.
				if (HintZm01()) {
					UIHintController.Instance.Hint ("zn_01");
				} else if (HintZm02()) {
					UIHintController.Instance.Hint ("zn_02");
				} else if (HintZm04()) {
					UIHintController.Instance.Hint("zn_04");
				} else if (HintZm05()) {
					UIHintController.Instance.Hint ("zn_05");
				} else if (!Gamepoint.Checked ("loc06_item_parcel_2")){
					UIHintController.Instance.Hint("ITEM_parcel_2");
				}
				else {
					MapHint.HintMap("Loc_06");
				}
			}
	}

	bool HintZm01() {
		if (!Gamepoint.Checked ("loc06_zm01_use_key_loc06") && Gamepoint.Checked ("loc06_zm05_item_key_loc06")){
			return true;}
		return false;
	}

	bool HintZm02() {
		// Zoom 2 stays hinted while the bracelet parts are untaken, with no other precondition.
		// After that it is hinted while the rug is open and the claw untaken, or while the
		// wretched key is held and the rug is still closed.
		if (!Gamepoint.Checked ("loc06_zm02_item_bracelet_parts")){
			return true;}
		if (!Gamepoint.Checked ("loc06_zm02_item_eagle_claw") && Gamepoint.Checked ("loc06_rug_opend")){
			return true;}
		if (!Gamepoint.Checked ("loc06_rug_opend") && Gamepoint.Checked ("loc08_1_item_wretched_key")){
			return true;}

		return false;
	}

	bool HintZm04() {
		// Zoom 4 is hinted while the empty bottle is untaken, or while the scoop from location 7
		// is held but not yet used here.
		if (!Gamepoint.Checked ("loc06_zm04_item_empty_bottle")){
			return true;}
		if (!Gamepoint.Checked ("loc06_zm04_using_item_scoop") && Gamepoint.Checked ("loc07_zm04_item_scoop")){
			return true;}
		return false;
	}

	bool HintZm05() {
		// Zoom 5 is hinted when the scoop is held but the green powder is not taken, or when the
		// second spell has been added but not used.
		if (!Gamepoint.Checked ("loc06_zm05_item_powder_green") && Gamepoint.Checked ("loc07_zm04_item_scoop")){
			return true;}
		if (!Gamepoint.Checked ("loc06_zm05_use_spell_second") && Gamepoint.Checked ("loc06_zm05_add_item_second_spell")){
			return true;}
		return false;
	}
}
