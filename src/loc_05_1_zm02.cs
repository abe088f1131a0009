/*
 * Zoom view with two pickups. Each pickup records its gamepoint, and taking the light shield also
 * fades it out and closes the zoom. ClickBBTlightShield shows a message, and Hint points at the
 * shield only after the fountain sphere is used.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class loc_05_1_zm02 : ZoomBase {
	/// <summary>
	/// These defaults are gamepoint and message names, which the Inspector can override.
	/// </summary>
	[SerializeField]
	string _itemStoneBraceletGamepoint = "loc05_1_zm02_item_stone_bracelet";

	[SerializeField]
	string _itemLightShieldGamepoint = "loc05_1_zm02_item_light_shield";

	[SerializeField]
	string _BBTClick = "loc01_zm1_useSpell_none1";

	public void ItemStoneBracelet(){
		Gamepoint.Check (_itemStoneBraceletGamepoint);
	}

	public void ItemLightShield(){
		Gamepoint.Check (_itemLightShieldGamepoint);
		FadeOut ("loc_z1_shield", 0.5f);
		UIController.Instance.UiZoomController.ButtonCloseZoom ();
	}

	public void ClickBBTlightShield(){
		UIController.Instance.UIBBTController.ShowBBT (_BBTClick);
	}

	protected override void Hint(object sender, System.EventArgs e) {
		if (Application.loadedLevelName == "Loc_05_1")
			if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject)
				if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name) {
				
					// The shield is hinted while it is untaken and the fountain sphere gamepoint
					// is set. Otherwise the player is told to close the zoom, and the hint is
					// marked not ready.
					if (!Gamepoint.Checked ("loc05_1_zm02_item_light_shield") && Gamepoint.Checked("loc05_zm03_use_fountain_spere")) {
						UIHintController.Instance.Hint ("Item_light_shield_active");
					}
					else {
						UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
						UIHintController.Instance._hintReady = false;
					}
				}
		}
	}
