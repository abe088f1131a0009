/*
 * A torch zoom. Using a torch turns input off and plays the torch animation. After 2s the lit
 * torch fades in, and 0.5s later Callback turns input back on and clicks the torch zone
 * automatically, which picks up the lit torch. ItemLitTorch then sets its flag, stops the animator
 * and closes the zoom. A looping fire sound starts when the zoom starts.
 */
using System;
using UnityEngine;

public class loc_05_zm02 : ZoomBase
{
	[SerializeField]
	private ObjectFader _lit_torch;

	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private ItemBase _torch_zone;

	public void Start()
	{
		base.Start();
		AudioManager.Instance.CreateRepeatableAudioSource("audio/Location_5_fire_zoom", 0f, 0f, 0f, 0.8f);
	}

	public void AnimEndMethod()
	{
		// Turns input back on 0.6s after this method is called.
		base.AddTimer(0.6f, delegate
		{
			UIController.Instance.controlEnabled = true;
		});
	}

	public void UseItemTorch(string _item)
	{
		if (this.CursorItem(_item))
		{
			UIController.Instance.controlEnabled = false;
			// The use flag is set at once, not after the animation. Loc_05.Update turns off the
			// torch zoom switcher from the next frame, and Loc_05.Start offers the lit torch if
			// the scene reloads before the pickup.
			base.Gamepoint.Check("loc05_zm02_use_torch");
			this._animator.Play("Loc_05_zm_02_Torch");
			base.AddTimer(2f, delegate
			{
				base.FadeIn("z2_torch_lit", 0.5f);
				// Callback fires 2.5s after the torch is used.
				base.AddTimer(0.5f, this.Callback);
			});
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_5_use_torch", 0.8f, false);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc05_zm02_useTorch");
		}
	}

	public void Callback()
	{
		UIController.Instance.controlEnabled = true;
		// This guard means the automatic click happens only when the lit torch has not already
		// been taken.
		if (!base.Gamepoint.Checked("loc05_zm02_item_lit_torch") && base.Gamepoint.Checked("loc05_zm02_use_torch"))
		{
			this._torch_zone.OnLeftPointerClick();
		}
	}

	public void ItemLitTorch()
	{
		base.Gamepoint.Check("loc05_zm02_item_lit_torch");
		this._animator.enabled = false;
		base.AddTimer(0.5f, delegate
		{
			UIController.Instance.UiZoomController.ButtonCloseZoom();
		});
		base.FadeOut("z2_torch_lit", 0.1f);
	}

	protected override void Hint(object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_05" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
		{
			// Taking the lit torch comes first in the hint order; handing over an unlit torch
			// comes second.
			if (base.Gamepoint.Checked("loc05_zm02_use_torch") && !base.Gamepoint.Checked("loc05_zm02_item_lit_torch"))
			{
				UIHintController.Instance.Hint("ITEM_lit_torch");
			}
			else if (!base.Gamepoint.Checked("loc05_zm02_use_torch") && base.Gamepoint.Checked("loc05_zm04_item_torch"))
			{
				UIHintController.Instance.HintInventory("Item_torch", "USE_item_torch");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}
}
