/*
 * Handles a Loc_06 zoom with a locked cellar door. Applying the key item swaps the lock and door
 * visuals in the zoom and in the location, records progress, unlocks Loc_07 on the map, consumes
 * the key and then closes the zoom after two chained timers. Hint either points to the key in the
 * inventory or asks the player to close the zoom, depending on recorded game points.
 */
using System;
using UnityEngine;

public class Loc_06_z01 : ZoomBase
{
    [SerializeField]
    private ObjectFader _LockOpen;

    [SerializeField]
    private ObjectFader _LockClosed;

    [SerializeField]
    private ObjectFader _key;

    [SerializeField]
    private ObjectFader _doorOpen;

    [SerializeField]
    private ObjectFader _doorclosed;

    [SerializeField]
    private ObjectFader _doorOpenLoc;

    [SerializeField]
    private ObjectFader _doorClosedLoc;

    /// <summary>
    /// Any other cursor item shows a bark line instead. The game point, map unlock and key removal
    /// happen at once, and only the visuals are delayed. The first 0.6 s timer lets the 0.5 s lock
    /// fades finish before the door fades start. The nested 0.6 s timer does the same before the
    /// zoom closes, about 1.2 s after the click.
    /// </summary>
    public void UseKey()
    {
        if (this.CursorItem("Item_key_loc06"))
        {
            this._key.FadeInByTime(0.5f);
            this._LockOpen.FadeInByTime(0.5f);
            this._LockClosed.FadeOutByTime(0.5f);
            this.Gamepoint.Check("loc06_zm01_use_key_loc06");
            UIController.Instance.pathfind.MakeLocationAvaliable("Loc_07");
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_use_cellar_key", 0.8f, false);
            base.AddTimer(0.6f, delegate
            {
                this._doorclosed.FadeOutByTime(0.5f);
                this._doorOpen.FadeInByTime(0.5f);
                AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_cellar_door_opens", 0.8f, false);
                this._doorClosedLoc.FadeOutByTime(0.5f);
                this._doorOpenLoc.FadeInByTime(0.5f);
                base.AddTimer(0.6f, delegate
                {
                    UIController.Instance.UiZoomController.ButtonCloseZoom();
                });
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc06_zm01_UseKey");
        }
    }

    /// <summary>
    /// Acts only while Loc_06 is loaded and this zoom is the one open, matched by GameObject name.
    /// The key hint needs the key picked up in zoom 05 and not yet used. Otherwise the player is
    /// told to close the zoom, and hint readiness is cleared.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_06" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
        {
            if (!this.Gamepoint.Checked("loc06_zm01_use_key_loc06") && this.Gamepoint.Checked("loc06_zm05_item_key_loc06"))
            {
                UIHintController.Instance.HintInventory("Item_key_loc06", "USE_item_key_loc06");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
