/*
 * Handles the zoom view where the empty bottle is placed and filled, then taken back as the full
 * bottle. Each step sets a gamepoint, and the hint handler reads those gamepoints newest first to
 * suggest the next action.
 */
using UnityEngine;

public class Loc_07_zm_02 : ZoomBase {

    [SerializeField]
    private ObjectFader _waterGroup;

    [SerializeField]
    private ObjectFader _cupEmpty;

    [SerializeField]
    private ObjectFader _cupFull;

    #region Actions

    /// <summary>
    /// CursorItem decides whether the held item is the expected one. Only then is the item consumed
    /// and its gamepoint set, and any other item shows a hint bubble instead.
    /// </summary>
    public void UseItemEnptyBottle(string _itm)
    {
        if (CursorItem(_itm))
        {
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_place_bowl", 0.8f, false);
            _cupEmpty.FadeInByTime(0.5f);
            FadeIn("bowl", 0.5f);
            // A zero time hides the water at once while the bowl fades in.
            FadeOut("water", 0f);
            Gamepoint.Check("loc07_zm02_use_item_empty_bottle");
            // The picked inventory item is destroyed only after its gamepoint has been recorded.
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();

        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm02_useEmptyBottle");
        }
    }

    public void ClickBottle()
    {
        Gamepoint.Check("loc07_zm02_ready_bottle");
        AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_spirit", 0.8f, false);
    }

    public void ItemFullBotle()
    {
        Gamepoint.Check("loc07_zm02_item_full_bottle");
        FadeOut("bowl", 0.5f);
        FadeOut("water", 0.5f);

        // The 0.6 second delay is just longer than the 0.5 second fades, so the zoom closes after
        // they finish.
        AddTimer(0.6f, delegate
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
        });
    }
    #endregion

    protected override void Hint(object sender, System.EventArgs e)
    {
        // The hint only acts when the Loc_07 scene is loaded and the open zoom has this object's
        // name, so several zoom handlers can listen to the same hint event.
        if (Application.loadedLevelName == "Loc_07"
                && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null
                && gameObject != null
                && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // The steps are tested latest first, so the hint always names the step after the most
            // recent one done. If nothing applies, it suggests closing the zoom and clears the
            // hint ready flag.
            if (!Gamepoint.Checked("loc07_zm02_item_full_bottle") && Gamepoint.Checked("loc07_zm02_ready_bottle"))
            {
                UIHintController.Instance.Hint("ITEM_full_bottle");
            }else
            if (!Gamepoint.Checked("loc07_zm02_ready_bottle") && Gamepoint.Checked("loc07_zm02_use_item_empty_bottle"))
            {
                UIHintController.Instance.Hint("CLICK_bottle_ready");
            }
            else
            if (!Gamepoint.Checked("loc07_zm02_use_item_empty_bottle") && Gamepoint.Checked("loc06_zm04_item_empty_bottle"))
            {
                UIHintController.Instance.HintInventory("Item_empty_bottle", "USE_empty_bottle");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }

        }
    }
}
