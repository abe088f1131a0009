/*
 * Handles the Loc_07 safe zoom. Applying the valve item shows the handle, consumes the item and
 * records progress. It then locks input, plays the opening sound after 1 s and switches to the
 * Loc_07_MG scene after 2 s. Hint suggests the valve once the safe handle from loc09 is held.
 */
using System;
using UnityEngine;

public class Loc_07_zm_01 : ZoomBase
{
    [SerializeField]
    private ObjectFader _valve;

    [SerializeField]
    private ObjectFader _openSafe;

    /// <summary>
    /// The caller passes the accepted item name. The point is set before the timers. Input stays
    /// disabled until the 2 s timer, which restores it just before loading Loc_07_MG.
    /// </summary>
    public void UseItemValve(string _itm)
    {
        if (this.CursorItem(_itm))
        {
            this.Gamepoint.Check("loc07_zm01_use_valve");
            this.FadeIn("handle", 0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_safe_handle", 0.8f, false);
            UIController.Instance.controlEnabled = false;
            base.AddTimer(1f, delegate
            {
                AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_open_safe", 0.8f, false);
            });
            base.AddTimer(2f, delegate
            {
                UIController.Instance.controlEnabled = true;
                UIController.Instance.GoTo("Loc_07_MG");
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm01_useValve");
        }
    }

    /// <summary>
    /// Acts only while this zoom is open in Loc_07. Otherwise the player is told to close the zoom,
    /// and hint readiness is cleared.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_07" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
        {
            if (!this.Gamepoint.Checked("loc07_zm01_use_valve") && this.Gamepoint.Checked("loc09_zm04_item_safe_handle"))
            {
                UIHintController.Instance.HintInventory("Item_valve", "Use_Item_valve");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
