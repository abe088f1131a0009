/*
 * Runs the broken cart zoom. It takes the boards and the magic bubble part and clears trash.
 * Whichever of the two pickups comes second closes the zoom.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Loc_03_z2_BrokenCart : ZoomBase 
{



	public void AddItemBoard1()
	{
		if (!Gamepoint.Checked("loc03_zm02_add_Item_board"))
		{			
			Gamepoint.Check("loc03_zm02_add_Item_board");
			// The close check runs inside the 1 s timer, so it sees the bubble flag as it stands
			// at that moment, not at click time.
			AddTimer(1f, () => 
			{
                if (Gamepoint.Checked("loc03_zm02_item_magic_part_bubble"))
                {
                    UIController.Instance.UiZoomController.ButtonCloseZoom();
                } 
            });			
			FadeOut("boards", 0.5f);
		}
	}

	/// <summary>
	/// The clicked trash fader comes from the caller, so one handler serves every trash piece.
	/// </summary>
	public void ClickTrash(ObjectFader _itm)
	{
		_itm.FadeOutByTime(0.5f);
		Gamepoint.Check("loc03_zm02_take_away_trash");
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_move_trash", 0.8f);
	}

    public void ItemMagicPartBubble()
    {
        Gamepoint.Check("loc03_zm02_item_magic_part_bubble");
        if (Gamepoint.Checked("loc03_zm02_add_Item_board"))
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
        }
    }

    /// <summary>
    /// Same zoom-name gate as the other zooms. It hints the boards, then the bubble part, and
    /// otherwise suggests closing the zoom.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName != "Loc_03")
            return;

        if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null || gameObject == null ||
        UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name != gameObject.name)
            return;

        if (!Gamepoint.Checked("loc03_zm02_add_Item_board"))
        {
            UIHintController.Instance.Hint("ITEM_woodenPlanks_1_04_z");
            return;
        }
        if (!Gamepoint.Checked("loc03_zm02_item_magic_part_bubble"))
        {
            UIHintController.Instance.Hint("ITEM_activator");
            return;
        }
        UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
        UIHintController.Instance._hintReady = false;
    }
}
