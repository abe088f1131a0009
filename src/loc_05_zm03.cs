/*
 * A fountain zoom. Placing the fountain sphere shows a text, turns input off and plays a video
 * object for about 5s, then closes the zoom. Taking the globe part closes the zoom only if the
 * sphere is already placed. Clicking a shard hides the fader passed in. The gamepoint names are
 * inspector fields with defaults, but Hint and Loc_05.HintZm03 test the literal flag names.
 */
using System;
using UnityEngine;

public class loc_05_zm03 : ZoomBase
{
	[SerializeField]
	private ObjectFader _fountainSphere;

	[SerializeField]
	private string _BBTswitchLocation;

	[SerializeField]
	private string _useItemGamepoint = "loc05_zm03_use_fountain_spere";

	[SerializeField]
	private string _pickUpItemGamepoint = "loc05_zm03_item_globe_part";

	[SerializeField]
	private string _takeAwayGamepoint = "loc05_zm03_click_shard";

	[SerializeField]
	private GameObject _video;

	[SerializeField]
	private string _clickBBT = "loc03_zm04_UseBoothKey_none";

	public void UseItemFountainSphere(string _item)
	{
		if (this.CursorItem(_item))
		{
			this._fountainSphere.FadeInByTime(0.5f);
			base.FadeIn("z3_ball_loc", 0.5f);
			base.FadeIn("z3_ball_loc", 0.5f);
			base.Gamepoint.Check(this._useItemGamepoint);
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_use_sphere", 0.8f, false);
			UIController.Instance.UIBBTController.ShowBBT(this._BBTswitchLocation);
			// Input stays off until the 5.01s timer below hides the video and closes the zoom.
			UIController.Instance.controlEnabled = false;
			this._video.SetActive(true);
			AudioManager.Instance.CreateSoundAudioSource("audio/loc_5_1_Fontain", 0.8f, false);
			base.AddTimer(5.01f, delegate
			{
				this._video.SetActive(false);
				UIController.Instance.controlEnabled = true;
				UIController.Instance.UiZoomController.ButtonCloseZoom();
			});
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(this._clickBBT);
		}
	}

	public void ItemGlobePart()
	{
		base.Gamepoint.Check(this._pickUpItemGamepoint);
		// If the sphere has not been placed yet, the zoom stays open so the sphere can still be
		// used.
		if (base.Gamepoint.Checked(this._useItemGamepoint))
		{
			base.AddTimer(0.6f, delegate
			{
				UIController.Instance.UiZoomController.ButtonCloseZoom();
			});
		}
	}

	public void ClickShards(ObjectFader _itmToHide)
	{
		// The caller chooses which fader to hide, and the same flag is set whichever shard is
		// clicked.
		_itmToHide.FadeOutByTime(0.5f);
		base.Gamepoint.Check(this._takeAwayGamepoint);
	}

	protected override void Hint(object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_05" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
		{
			// The globe part has no precondition, so it is hinted before the sphere.
			if (!base.Gamepoint.Checked("loc05_zm03_item_globe_part"))
			{
				UIHintController.Instance.Hint("Item_globe_part");
			}
			else if (!base.Gamepoint.Checked(this._useItemGamepoint) && base.Gamepoint.Checked("loc08_zm01_item_fountain_sphere"))
			{
				UIHintController.Instance.HintInventory("Item_fountain_sphere", "Use_fountain_sphere");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}
}
