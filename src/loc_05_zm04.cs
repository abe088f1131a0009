/*
 * A hook-and-torch zoom. Using the accepted item removes it, sets the use flag and plays the hook
 * sound after 1.2s. Taking the torch fades out the torch group, sets the pickup flag and closes
 * the zoom after 0.6s, just after the 0.5s fade. Both flag names come from the inspector, while
 * Hint and Loc_05 test the literal names. Hints therefore only line up if the inspector values are
 * those names.
 */
using System;
using UnityEngine;

public class loc_05_zm04 : ZoomBase
{
	[SerializeField]
	private string _useItemGamepoint;

	[SerializeField]
	private string _pickUpItemGamepoint;

	[SerializeField]
	private ObjectFader _torchGroupFadeOut;

	[SerializeField]
	private ObjectFader _torchGroupFadeIn;

	[SerializeField]
	private string _clickBBT = "loc03_zm04_UseBoothKey_none";

	public void UseItem(string _itm)
	{
		if (this.CursorItem(_itm))
		{
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			base.AddTimer(1.2f, delegate
			{
				AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_use_long_hook", 0.8f, false);
			});
			// The flag is set right away, although the sound is delayed.
			base.Gamepoint.Check(this._useItemGamepoint);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(this._clickBBT);
		}
	}

	public void ItemTorch()
	{
		this._torchGroupFadeOut.FadeOutByTime(0.5f);
		base.Gamepoint.Check(this._pickUpItemGamepoint);
		base.AddTimer(0.6f, delegate
		{
			UIController.Instance.UiZoomController.ButtonCloseZoom();
		});
	}

	protected override void Hint(object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_05" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
		{
			// The torch hint needs the hook to have been used first. The hook hint needs the hook
			// to have been obtained in Loc_07.
			if (!base.Gamepoint.Checked("loc05_zm04_item_torch") && base.Gamepoint.Checked("loc05_zm04_use_long_hook"))
			{
				UIHintController.Instance.Hint("Item_torch");
			}
			else if (!base.Gamepoint.Checked("loc05_zm04_use_long_hook") && base.Gamepoint.Checked("loc07_item_long_hook"))
			{
				UIHintController.Instance.HintInventory("Item_long_hook", "Use_Long_hook");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}
}
