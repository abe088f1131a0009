/*
 * Runs a zoomed-in view where the player uses a key item on a window, plus that view's hint logic.
 * UseItem destroys the held item, records the "loc09_zm02_use_item_window_key" progress flag and
 * fades the key in and the closed window out. Half a second later it shows the open window and
 * moves to "Loc_09_HO". A wrong item shows a message instead. Hint either points to the inventory
 * key or shows the close-zoom message, depending on stored flags.
 */
using System;
using UnityEngine;

public class Loc_09_zm02 : ZoomBase
{
    public void UseItem(string _itm)
    {
        if (CursorItem(_itm))
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_9_use_eagle",0.8f,false);
            Gamepoint.Check("loc09_zm02_use_item_window_key");
            _itmKey.FadeInByTime(0.5f);
            FadeOut("window_close",0.5f);
            // Input stays off during the 0.5 s transition and is turned back on inside the timer
            // callback, just before the scene change.
            UIController.Instance.controlEnabled = false;
            AddTimer(0.5f, () => {
                UIController.Instance.controlEnabled = true;
                _itmKey.FadeOutByTime(0.5f);
                _OpenWindow.FadeInByTime(0.5f);
                AudioManager.Instance.CreateSoundAudioSource("audio/Location_9_open_window",0.8f,false);
                UIController.Instance.GoTo("Loc_09_HO");
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_clickBBT);
        }
    }

    [SerializeField] private string _useItemGamepoint;

    [SerializeField] private ObjectFader _itmKey;
    [SerializeField] private ObjectFader _OpenWindow;
    
    [SerializeField] private string _clickBBT = "loc03_zm04_UseBoothKey_none";
    
    protected override void Hint(object sender, EventArgs e)
    {
        // Hint only reacts in scene "Loc_09", and only when this zoom is the one currently open;
        // the two are compared by GameObject name.
        if (Application.loadedLevelName == "Loc_09" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // Points to the key only after the parcel flag says the key was obtained and while the
            // key has not yet been used here; in every other state the close-zoom message is
            // shown.
            if (!Gamepoint.Checked("loc09_zm02_use_item_window_key")&&Gamepoint.Checked("zt_parcel_item_window_key"))
            {
                UIHintController.Instance.HintInventory("Item_window_key", "USE_window_key");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
