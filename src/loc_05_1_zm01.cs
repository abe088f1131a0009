/*
 * Zoom view where the player uses an inventory item on an object. With the expected item on the
 * cursor it consumes it, plays sounds, fades in an object and records a gamepoint. It then plays a
 * video with input locked and closes the zoom after the video time. Hint runs only in Loc_05_1
 * while this zoom is the one open.
 */
using UnityEngine;

public class loc_05_1_zm01 : ZoomBase {

//название гейм поинта для статуи
	[SerializeField]
	string _useItemGamepoint;

	[SerializeField]
	ObjectFader _fadeInObject;

	[SerializeField]
	string _BBTnorlamlLocation;

	[SerializeField]
	string _clickBBT = "loc03_zm04_UseBoothKey_none";

	[SerializeField]
	GameObject _video;
//метод нажатия по объекту
	public void UseItem(string _itm){
		// Any other cursor item, or none, shows _clickBBT instead.
		if (CursorItem (_itm)) {
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem ();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_1_use_bracelet", 0.8f);
			AudioManager.Instance.CreateSoundAudioSource("audio/loc_5_1_Statue", 0.8f);
			_fadeInObject.FadeInByTime (0.5f);
			Gamepoint.Check (_useItemGamepoint);
			UIController.Instance.UIBBTController.ShowBBT (_BBTnorlamlLocation);
			// Control stays off for 7.51 s while the video object is active, and is restored just
			// before the zoom closes.
			UIController.Instance.controlEnabled = false;
			_video.SetActive (true);
			AddTimer (7.51f, () => {
				UIController.Instance.controlEnabled = true;
				UIController.Instance.UiZoomController.ButtonCloseZoom();
			});
		}
		else {
			UIController.Instance.UIBBTController.ShowBBT(_clickBBT);
		}
	}
	
	protected override void Hint(object sender, System.EventArgs e) {
		if (Application.loadedLevelName == "Loc_05_1")
			if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject)
				if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name) {
					if (!Gamepoint.Checked ("loc05_1_zm05_use_item_brcelet") && Gamepoint.Checked ("loc04_z2_item_stone_bracelet")){
						UIHintController.Instance.HintInventory("Item_stone_braclet", "USE_brcelet");
						}
					else {
						// Otherwise the player is told to close the zoom, and the hint is marked
						// not ready.
						UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
						UIHintController.Instance._hintReady = false;
					}
				}
		}
	}
