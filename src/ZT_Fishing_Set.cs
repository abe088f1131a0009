/*
 * Runs a zoom where a fishing line and a hook are fitted from the inventory and the finished set
 * is then taken. Each Use method consumes the held item when CursorItem accepts the given name,
 * fades in its part and checks its gamepoint; otherwise it shows a bubble text. ItemFishingSet
 * records the pickup and closes the zoom half a second later.
 */
using System;

public class ZT_Fishing_Set : ZoomBase
{
    [UnityEngine.SerializeField]
    private string _gamepointUseLine;

    [UnityEngine.SerializeField]
    private string _gamepointUseHook;

    [UnityEngine.SerializeField]
    private string _gamepointItemSet;

    [UnityEngine.SerializeField]
    private string _bbtFishingLine;

    [UnityEngine.SerializeField]
    private string _bbtFishingHook;

    [UnityEngine.SerializeField]
    private ObjectFader _fishLine;

    [UnityEngine.SerializeField]
    private ObjectFader _fishHook;

    /// <summary>
    /// The item name comes from the caller, so this serialized handler decides which inventory item
    /// counts as the line.
    /// </summary>
    public void UseFishingLine(string _itm)
    {
        if (CursorItem(_itm))
        {
            _fishLine.FadeInByTime(.5f);
            // The line also fades in the named zt_fg_fishing_line object, which the hook step does
            // not do.
            FadeIn("zt_fg_fishing_line", .5f);
            this.Gamepoint.Check(_gamepointUseLine);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_bbtFishingLine);
        }
    }

    public void UseFishingHook(string _itm)
    {
        if (CursorItem(_itm))
        {
            _fishHook.FadeInByTime(.5f);
            this.Gamepoint.Check(_gamepointUseHook);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_bbtFishingHook);
        }
    }

    public void ItemFishingSet()
    {
        this.Gamepoint.Check(_gamepointItemSet);
        // The zoom closes and its tool item is destroyed together in one delayed callback, 0.5 s
        // after the gamepoint is set.
        AddTimer(0.5f, () =>
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
            ZoomToolItem.DestroyItem();
        });
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // The line hint waits for zt_parcel_item_fishing_set, the default pickup gamepoint in
            // ZT_Parcel_02. The hook hint likewise waits for loc05_1_item_fishing_root.
            if (!this.Gamepoint.Checked("zt_fishing_set_use_fishing_line") &&
                this.Gamepoint.Checked("zt_parcel_item_fishing_set"))
            {
                UIHintController.Instance.HintInventory("Item_fishing_line", "Use_item_fishing_line");
            }
            else if (!this.Gamepoint.Checked("zt_fishing_set_use_fishing_hook") &&
                     this.Gamepoint.Checked("loc05_1_item_fishing_root"))
            {
                UIHintController.Instance.HintInventory("Item_fishing_hook", "Use_item_fishing_hook");
            }
            else if (!this.Gamepoint.Checked("zt_fishing_set_item_fishing_set") &&
                     this.Gamepoint.Checked("zt_fishing_set_use_fishing_line") &&
                     this.Gamepoint.Checked("zt_fishing_set_use_fishing_hook"))
            {
                UIHintController.Instance.Hint("Item_fishing_set");
            }
            else
            {
                // When no step applies, for example when the set is already taken, the close-zoom
                // text is shown.
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
            }
        }
    }
}
