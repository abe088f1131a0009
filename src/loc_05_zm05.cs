/*
 * A branch zoom. Using the sword plays the cutting animation, removes the sword, fades out the
 * branches, swaps the fallen tree for the cut tree in the location, sets the use flag and unlocks
 * Loc_06 straight away. Input is off for 1s, and three cutting sounds play at 0.5s, 2s and 3.5s.
 * AnimEndMethod closes the zoom 0.6s after it is called and turns input on again.
 */
using System;
using UnityEngine;

public class loc_05_zm05 : ZoomBase
{
	[SerializeField]
	private string _useItemGamepoint;

	[SerializeField]
	private ObjectFader _brunchGroup;

	[SerializeField]
	private string _clickBBT = "loc03_zm04_UseBoothKey_none";

	[SerializeField]
	private ObjectFader _fallenTreeLoc;

	[SerializeField]
	private ObjectFader _fallenTreeCutLoc;

	[SerializeField]
	private Animator _animator;

	public void AnimEndMethod()
	{
		base.AddTimer(0.6f, delegate
		{
			UIController.Instance.UiZoomController.ButtonCloseZoom();
			UIController.Instance.controlEnabled = true;
		});
	}

	public void UseItem(string _itm)
	{
		if (this.CursorItem(_itm))
		{
			this._animator.Play("Loc_05_zm_05_Sword");
			UIController.Instance.controlEnabled = false;
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			base.AddTimer(0.5f, delegate
			{
				AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_use_sword", 0.8f, false);
			});
			base.AddTimer(2f, delegate
			{
				AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_use_sword", 0.8f, false);
			});
			base.AddTimer(3.5f, delegate
			{
				AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_use_sword", 0.8f, false);
			});
			// Input comes back at 1s, while the animation and the later sounds are still playing.
			base.AddTimer(1f, delegate
			{
				UIController.Instance.controlEnabled = true;
			});
			this._brunchGroup.FadeOutByTime(0.5f);
			base.Gamepoint.Check(this._useItemGamepoint);
			// Loc_06 is unlocked as soon as the sword is used, not when the animation ends.
			UIController.Instance.pathfind.MakeLocationAvaliable("Loc_06");
			this._fallenTreeLoc.FadeOutByTime(0.5f);
			this._fallenTreeCutLoc.FadeInByTime(0.5f);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(this._clickBBT);
		}
	}

	protected override void Hint(object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_05" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
		{
			// Only the sword step is hinted here, and only after the sword has been taken in the
			// sword zoom.
			if (!base.Gamepoint.Checked("loc05_zm05_use_sword") && base.Gamepoint.Checked("loc05_zm01_item_swword"))
			{
				UIHintController.Instance.HintInventory("Item_sword", "USE_sword");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}
}
