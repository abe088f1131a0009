/*
 * Zoom 1 of Loc_08_1: the horn is picked up, the wrench is used to darken the tent, and the fuse
 * is then taken, which closes the zoom. Loc_08_1 reads these flags for its zn_01 hint and its fuse
 * recovery dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class loc_08_1_zm01 : ZoomBase
{
	[SerializeField] private List<ObjectFader> obj_zm_1_wrench;
	[SerializeField] private List<ObjectFader> obj_zm_1_plugs;
	[SerializeField] private ObjectFader _objToFadeDark;
	[SerializeField] private ItemBase _itemFuse;

	public void Start()
	{
		base.Start();
	}

	public void UseItemWrench()
	{
        if (CursorItem("Item_wrench_2"))
        {
			FadeIn("tent_dark", 0.5f);
			Gamepoint.Check("loc08_1_z1_use_wrench");
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_8_1_use_wrench", 0.8f, false);
            // PickFuse clicks the fuse item in code 0.8 s later and sets the lamp flag.
            // Loc_08_1.Start uses that flag to detect an interrupted pickup.
            AddTimer(0.8f, PickFuse);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_1_zm01_useWrench");
        }
	}

	private void PickFuse()
	{
		_itemFuse.OnLeftPointerClick();
        Gamepoint.Check("loc08_1_z1_lamp_get");
	}
	/// <summary>
	/// Fades out the first plug and closes the zoom after the same 0.5 s as the fade.
	/// </summary>
	public void ITEM_fuse()
	{
		Gamepoint.Check("loc08_1_z1_item_fuse_2");
		obj_zm_1_plugs[0].FadeOutByTime(0.5f);
		AddTimer(0.5f, () => {
				UIController.Instance.UiZoomController.ButtonCloseZoom();
		});
	}

	public void ITEM_horn()
	{
		Gamepoint.Check("loc08_1_z1_item_horn");
		FadeOut("powder flask", 0.5f);
		FadeOut("shadow_powder flask", 0.5f);
	}

	protected override void Hint(object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_08_1" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null && this.gameObject != null && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name)
		{
			// Hint order is horn, then the wrench while held and unused, then the fuse after the
			// wrench. Otherwise the close-zoom message shows and _hintReady is cleared.
			if (!Gamepoint.Checked("loc08_1_z1_item_horn"))
				UIHintController.Instance.Hint("ITEM_horn");
			else if (!Gamepoint.Checked("loc08_1_z1_item_fuse_2") && Gamepoint.Checked("zt_item_wrench_2") && !Gamepoint.Checked("loc08_1_z1_use_wrench"))
				UIHintController.Instance.HintInventory("Item_wrench_2", "Use_item_wrench_2");
			else if (Gamepoint.Checked("loc08_1_z1_use_wrench") && !Gamepoint.Checked("loc08_1_z1_item_fuse_2"))
				UIHintController.Instance.Hint("ITEM_fuse");
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}
}
