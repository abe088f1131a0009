/*
 * Handles a Loc_06 zoom where the player takes an empty bottle and scoops pink powder. The scoop
 * is shared with zoom 05, so each zoom checks the other's game point to decide whether to consume
 * the scoop or keep it. The zoom closes itself only after both tasks are done, whichever finishes
 * last. The powder item is spawned from a pool and dropped into a drop zone, and Hint suggests
 * whichever task is still open.
 */
using System;
using UnityEngine;

public class Loc_06_z04 : ZoomBase
{
    [SerializeField]
    private ObjectFader _scoop;

    [SerializeField]
    private ObjectFader _pink_powder_1;

    [SerializeField]
    private ObjectFader _pink_powder_2;

    /// <summary>
    /// Pooled prefab of the pink powder that AddItem spawns after scooping.
    /// </summary>
    public UIInventoryItem _itemPowderPink;

    [SerializeField]
    private ItemBase _powderItembaseZone;

    [SerializeField]
    private ObjectFader _dustLoc;

    /// <summary>
    /// Closes the zoom only if the scoop was already used here. This mirrors the end of UseScoop,
    /// so the zoom closes after whichever of the two tasks comes second.
    /// </summary>
    public void ItemEmptyBottle()
    {
        this.Gamepoint.Check("loc06_zm04_item_empty_bottle");
        if (this.Gamepoint.Checked("loc06_zm04_using_item_scoop"))
        {
            base.AddTimer(0.6f, delegate
            {
                UIController.Instance.UiZoomController.ButtonCloseZoom();
            });
        }
    }

    /// <summary>
    /// The scoop is destroyed only if zoom 05 already took the green powder. Otherwise it is
    /// dropped back so it can still be used there. Example: scooping here first means Drop, and a
    /// later scoop in zoom 05 sees loc06_zm04_using_item_scoop and destroys the scoop. Input is
    /// blocked for the 1.5 s animation, and then the powder is spawned, its point recorded and
    /// control restored.
    /// </summary>
    public void UseScoop()
    {
        if (this.CursorItem("Item_scoop"))
        {
            this._scoop.FadeInByTime(0.5f);
            this._pink_powder_1.FadeInByTime(0.5f);
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_use_scoop", 0.8f, false);
            if (this.Gamepoint.Checked("loc06_zm05_item_powder_green"))
            {
                UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            }
            else
            {
                UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
            }
            this.Gamepoint.Check("loc06_zm04_using_item_scoop");
            this._dustLoc.FadeOutByTime(0.5f);
            UIController.Instance.controlEnabled = false;
            base.AddTimer(1.5f, delegate
            {
                this._scoop.FadeOutByTime(0.5f);
                this._pink_powder_1.FadeOutByTime(0.5f);
                this._pink_powder_2.FadeOutByTime(0.5f);
                this.AddItem(this._itemPowderPink);
                this.Gamepoint.Check("loc06_zm04__item_powder_pink_get");
                UIController.Instance.controlEnabled = true;
                if (this.Gamepoint.Checked("loc06_zm04_item_empty_bottle"))
                {
                    base.AddTimer(0.6f, delegate
                    {
                        UIController.Instance.UiZoomController.ButtonCloseZoom();
                    });
                }
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc06_zm04_UseScoop");
        }
    }

    /// <summary>
    /// Spawns a pooled copy of the prefab, gives it the prefab's name and drops it into
    /// _powderItembaseZone.
    /// </summary>
    private void AddItem(UIInventoryItem _item)
    {
        UIInventoryItem spawnedItem = ObjectPoolExtensions.Spawn<UIInventoryItem>(_item);
        spawnedItem.name = _item.name;
        spawnedItem.Drop(this._powderItembaseZone);
    }

    /// <summary>
    /// Suggests the bottle first. Once the bottle is taken, it suggests the scoop, but only if the
    /// scoop was picked up in Loc_07 zoom 04 and not yet used here. Otherwise it tells the player
    /// to close the zoom and clears hint readiness.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_06" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
        {
            if (!this.Gamepoint.Checked("loc06_zm04_item_empty_bottle"))
            {
                UIHintController.Instance.Hint("ITEM_z4_empty_bottle");
            }
            else if (!this.Gamepoint.Checked("loc06_zm04_using_item_scoop") && this.Gamepoint.Checked("loc07_zm04_item_scoop"))
            {
                UIHintController.Instance.HintInventory("Item_scoop", "USE_z4_scoop");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
