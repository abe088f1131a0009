/*
 * A sword zoom. Taking the sword sets the flag that Loc_05 and the Loc_05 branch zoom use to
 * unlock the sword step, then closes the zoom 0.5s later. Hint points at the sword only once the
 * bracelet flag is set.
 */
using System;
using UnityEngine;

public class loc_05_zm01 : ZoomBase
{
	public void BBTsword(string _bbtClick)
	{
		// Shows whatever text id the caller passes in.
		UIController.Instance.UIBBTController.ShowBBT(_bbtClick);
	}

	public void ItemSword()
	{
		base.Gamepoint.Check("loc05_zm01_item_swword");
		base.AddTimer(0.5f, delegate
		{
			UIController.Instance.UiZoomController.ButtonCloseZoom();
		});
	}

	protected override void Hint(object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_05" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
		{
			if (!base.Gamepoint.Checked("loc05_zm01_item_swword") && base.Gamepoint.Checked("loc05_1_zm05_use_item_brcelet"))
			{
				UIHintController.Instance.Hint("ITEM_sword");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}
}
