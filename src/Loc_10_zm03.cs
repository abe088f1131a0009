/*
 * Rails zoom. The rail lever and the bolts are used from the inventory, each consumed with a
 * fade-in and a gamepoint, and then the lever is clicked. ClickLever sets loc10_zm03_rails_switch,
 * blocks control and closes the zoom after 1.5 s. It starts the CliffHanger cutscene at 1.9 s,
 * ending in the end dialog. Loc_10.Start replays that cutscene whenever it finds the flag set.
 * Hint picks the first pending step.
 */
using UnityEngine;
using DG.Tweening;

public class Loc_10_zm03 : ZoomBase {

	/// <summary>
	/// Hint and Loc_10.HintZm03 test the literal loc10_zm03_use_item_rail_lever, so this inspector
	/// value must match it for the hints to advance.
	/// </summary>
	[SerializeField]
	private string _useItemLeverGamepoint;
	[SerializeField]
	private string _clickBBTLever = "loc03_zm04_UseBoothKey_none";
	[SerializeField]
	private ObjectFader _fadeInObjectLever;
	/// <summary>
	/// The hints compare this against the literal loc10_zm03_use_item_bolts.
	/// </summary>
	[SerializeField]
	private string _useItemBolt1Gamepoint;
	[SerializeField]
	private string _clickBBTBolt = "loc03_zm04_UseBoothKey_none";
	[SerializeField]
	private ObjectFader _fadeInObjectBolt;
	[SerializeField]
	private ObjectFader[] _rails;

	public void UseItemRailLever(string _itm){
		if (CursorItem (_itm)) {
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem ();
			AudioManager.Instance.CreateSoundAudioSource ("audio/Location_10_use_lever");
			_fadeInObjectLever.FadeInByTime (0.5f);
			FadeIn("loc_lever_1",0.5f);
			Gamepoint.Check (_useItemLeverGamepoint);
		} else {
			UIController.Instance.UIBBTController.ShowBBT (_clickBBTLever);
		}
	}
	public void UseItemBolt(string _itm){
		if (CursorItem (_itm)) {
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem ();
			AudioManager.Instance.CreateSoundAudioSource ("audio/Location_10_rails");
			_fadeInObjectBolt.FadeInByTime (0.5f);
			Gamepoint.Check (_useItemBolt1Gamepoint);
		} else {
			UIController.Instance.UIBBTController.ShowBBT (_clickBBTBolt);
		}
	}

	public void ClickLever(){
		// Control stays off until the 1.5 s timer restores it and closes the zoom. The cutscene
		// follows 0.4 s later.
		UIController.Instance.controlEnabled = false;
		Gamepoint.Check ("loc10_zm03_rails_switch");
		AudioManager.Instance.CreateSoundAudioSource ("audio/Location_10_rails");
		AddTimer (1.5f, () => {
			UIController.Instance.controlEnabled = true;
			UIController.Instance.UiZoomController.ButtonCloseZoom();
			UIController.Instance.controlEnabled = true;
		});
		AddTimer (1.9f, () => {
				UIController.Instance.UICutsceneController.StartCutscene("CliffHanger",()=>{
				
				UIController.Instance.UIDialogsController.ButtonOpenEndDialog();
			});
		});
	}
	public void ItemArrow(){
		// Both Loc_10.HintZm03 and Hint below test this flag first, so the arrow is hinted before
		// anything else.
		Gamepoint.Check ("loc10_zm04_item_arrow");
		FadeOut("loc_broken_arrow",0.5f);
	}

	protected override void Hint (object sender, System.EventArgs e){
		if (Application.loadedLevelName == "Loc_10" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && this.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name) {

			if(!Gamepoint.Checked("loc10_zm04_item_arrow")){
				UIHintController.Instance.Hint ("Item_arrow");
				return;
			}

			if(!Gamepoint.Checked("loc10_zm03_use_item_rail_lever") && Gamepoint.Checked("loc09_zm04_item_rail_lever")){
				UIHintController.Instance.HintInventory("Item_rail_lever", "Use_rail_lever");
				return;
			}

			// The bolts hint depends only on the lever being placed, not on any bolts pickup flag.
			if(Gamepoint.Checked("loc10_zm03_use_item_rail_lever") && !Gamepoint.Checked("loc10_zm03_use_item_bolts")){
				UIHintController.Instance.HintInventory("Item_bolts", "Use_bolts");
				return;
			}
			if(Gamepoint.Checked("loc10_zm03_use_item_bolts") && !Gamepoint.Checked("loc10_zm03_rails_switch")){
				UIHintController.Instance.Hint("Click_lever");
				return;
			}

			UIController.Instance.UIBBTController.ShowBBT ("id_close_zoom");
			UIHintController.Instance._hintReady = false;
		}
	}
}
