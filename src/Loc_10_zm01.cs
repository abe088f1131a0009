/*
 * Zoom with sockets for the prisms and the fuse. Each use consumes the held item, fades in its
 * pieces and sets its gamepoint, and whichever comes second opens the Loc_10_MG scene. After the
 * minigame win, ClickHandle swaps the handle and asks Loc_10 for the delayed hammer sound. Half a
 * second later it reveals the hammer and disables the close-zoom button. Hint gives the next step
 * for this zoom only.
 */
using UnityEngine;
using DG.Tweening;

public class Loc_10_zm01 : ZoomBase {

	/// <summary>
	/// Hint and Loc_10 test the literal loc10_zm01_use_item_prisms, so the hints follow this step
	/// only if the inspector value matches it.
	/// </summary>
	[SerializeField]
	private string _useItemPrismsGamepoint;
	[SerializeField]
	private string _clickBBTPrisms = "loc03_zm04_UseBoothKey_none";
	[SerializeField]
	private ObjectFader _fadeInObject1ight1;
	[SerializeField]
	private ObjectFader _fadeInObject1ight2;
	/// <summary>
	/// The hint checks compare this against the literal loc10_zm01_use_item_fuse.
	/// </summary>
	[SerializeField]
	private string _useItemFuseGamepoint;
	[SerializeField]
	private string _clickBBTFuse = "loc03_zm04_UseBoothKey_none";
	[SerializeField]
	private ObjectFader _fadeInObjectPrisms;
	[SerializeField]
	private ObjectFader _fadeInSmallLightLeft;
	[SerializeField]
	private ObjectFader _fadeInSmallLightRight;
	[SerializeField]
	private ObjectFader _BrokenLight;
	[SerializeField]
	private string _gamepointBrokenFuse;
	[SerializeField]
	private string _gamepointClickHandle;
	[SerializeField]
	private ObjectFader _HandleOff;
	[SerializeField]
	private ObjectFader _HandleOn;
	[SerializeField]
	private ObjectFader _itmHammer_loc;
	[SerializeField]
	private Loc_10 _loc10;

	// Use this for initialization
	void Start () {
		base.Start();
		if(Gamepoint.Checked("loc10_mg_win")){
		}

	}

	public void UseItemPrisms(string _itm){
		// When CursorItem(_itm) is false, nothing is consumed or recorded and only the BBT line is
		// shown.
		if (CursorItem (_itm)) {
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem ();
			AudioManager.Instance.CreateSoundAudioSource ("audio/Location_10_use_prism");
			_fadeInObjectPrisms.FadeInByTime (0.5f);
			_fadeInSmallLightLeft.FadeInByTime (0.5f);
			// Each method sets its own gamepoint before testing the other one. So prisms and fuse
			// can be used in either order, and the second use finds both set.
			Gamepoint.Check (_useItemPrismsGamepoint);
			if(Gamepoint.Checked(_useItemFuseGamepoint)){
				UIController.Instance.GoTo("Loc_10_MG");
			}
		} else {
			UIController.Instance.UIBBTController.ShowBBT (_clickBBTPrisms);
		}
	}

	public void UseItemFuse(string _itm){
		if (CursorItem (_itm)) {
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem ();
			AudioManager.Instance.CreateSoundAudioSource ("audio/Location_10_use_lamp");
			_fadeInObject1ight1.FadeInByTime (0.5f);
			Gamepoint.Check (_useItemFuseGamepoint);
			if(Gamepoint.Checked(_useItemPrismsGamepoint)){
				UIController.Instance.GoTo("Loc_10_MG");
			}
		} else {
			UIController.Instance.UIBBTController.ShowBBT (_clickBBTFuse);
		}
	}

	public void ClickBrokenFuse(){
		_BrokenLight.FadeOutByTime (0.5f);
		Gamepoint.Check (_gamepointBrokenFuse);
	}

	public void ClickHandle(){
		Gamepoint.Check (_gamepointClickHandle);
		// The off handle disappears at once while the on handle fades in over 0.5 s.
		_HandleOff.gameObject.SetActive (false);
		_HandleOn.FadeInByTime (0.5f);
		_loc10.DropHummer ();
		AudioManager.Instance.CreateSoundAudioSource ("audio/Location_10_mg_lever");
		// From here Loc_10.Hint points at the hammer head zone until loc10_item_hammer_head is
		// checked.
		AddTimer (0.5f, ()=>{
			_itmHammer_loc.FadeInByTime(0.1f);
			UIController.Instance.UiZoomController.ButtonCloseZoomControlDisabled();
		});
	}

	protected override void Hint (object sender, System.EventArgs e) {
		// Acts only when the open zoom's object has the same name as this one.
		if (Application.loadedLevelName == "Loc_10" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && this.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name) {
			if(!Gamepoint.Checked("loc10_zm01_use_item_prisms") && Gamepoint.Checked("loc09_zm03_item_prism")){
				UIHintController.Instance.HintInventory("Item_prisms", "Use_item_prism");
				return;
			}
			// The broken fuse is hinted before the fuse item. The fuse hint also requires
			// loc08_1_z1_item_fuse_2.
			if(!Gamepoint.Checked("loc10_zm01_clean_broken_fuse")){
				UIHintController.Instance.Hint("Click_broken_fuse");
				return;
			}
			if(!Gamepoint.Checked("loc10_zm01_use_item_fuse") && Gamepoint.Checked("loc10_zm01_clean_broken_fuse") && Gamepoint.Checked("loc08_1_z1_item_fuse_2")){
				UIHintController.Instance.HintInventory("Item_fuse_loc_10", "Use_item_fuse");
				return;
			}
			if(!Gamepoint.Checked("loc10_zm01_click_handle") && Gamepoint.Checked("loc10_mg_win")){
				UIHintController.Instance.Hint("Click_handle");
				return;
			}
			// With every step done, the player is told to close the zoom.
			UIController.Instance.UIBBTController.ShowBBT ("id_close_zoom");
			UIHintController.Instance._hintReady = false;
		}
	}
}
