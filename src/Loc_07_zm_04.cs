/*
 * Handles the cabinet zoom where the explosive is made. The master key opens the shelf, and the
 * pink and green powders are added in that order. The full bottle then turns them into the
 * explosive, which can be collected. Each step records a gamepoint, and the hint handler reads
 * them in a fixed priority order.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class Loc_07_zm_04 : ZoomBase {

    [SerializeField]
    private ObjectFader _openShelf;

    [SerializeField]
    private List<ObjectFader> _explosiveElement;

    [SerializeField]
    private ObjectFader _explosiveFinal;

    [SerializeField]
    private SpriteRenderer _Stonesprite;

    /// <summary>
    /// Each time the zoom is enabled, the stone sprite is shown if the lit torch gamepoint is
    /// already set.
    /// </summary>
    public void OnEnable()
    {
        if (Gamepoint.Checked("loc07_item_lit_torch"))
        {
            _Stonesprite.enabled = true;
        }
    }

    /// <summary>
    /// Shows whatever bubble id the caller passes in.
    /// </summary>
    public void BBT_click(string _bbt)
    {
        UIController.Instance.UIBBTController.ShowBBT(_bbt);
    }

    #region Actions

    public void ItemFuses()
    {
        Gamepoint.Check("loc07_zm04_item_Item_fuses_loc07");
    }

    public void ItemScoop()
    {
        FadeOut("scoop", 0.5f);
        Gamepoint.Check("loc07_zm04_item_scoop");
    }

    public void ItemGlue()
    {
        Gamepoint.Check("loc07_zm04_item_glue");

        // The zoom closes 0.6 seconds after the glue is taken, which leaves room for the item
        // pickup.
        AddTimer(0.6f, delegate
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
        });

    }

    public void ItemExplosive()
    {
        Gamepoint.Check("loc07_zm04_item_explosive");
        FadeOut("explosive", 0.5f);
    }

    /// <summary>
    /// When the key matches, the lockpick sound plays at once and the drawer sound at 0.5 seconds.
    /// The shelf fades in at 2 seconds. The key is destroyed immediately after both timers are
    /// queued.
    /// </summary>
    public void UseItemMasterKey(string _item)
    {
        
        if (CursorItem(_item))
        {
            Gamepoint.Check("loc07_zm04_item_master_key");

            AddTimer(2f, delegate
            {
                _openShelf.FadeInByTime(0.5f);
                FadeIn("cabinet_opened", 0.5f);

            });

            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_lockpick", 0.8f, false);
            
            AddTimer(0.5f, delegate
            {
                AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_open_drawer", 0.8f, false);
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm04_useMasterKey");
        }
    }

    public void UseItemPowderPink(string _item)
    {
        if (CursorItem(_item))
        {
            Gamepoint.Check("loc07_zm04_use_powder_pink");
            FadeIn("pink_powder", 0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_powder", 0.8f, false);

            // The element list is indexed by fixed positions, with 0 for pink and 1 for green, so
            // it needs at least two entries.
            _explosiveElement[0].FadeInByTime(0.5f);
        }
        else
        if (CursorItem("Item_powder_green") || CursorItem("Item_full_bottle"))
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm04_wrong_ingridients");
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm04_usePowderPink");
        }
    }

    public void UseItemPowderGreen(string _item)
    {
        if (CursorItem(_item))
        {
            Gamepoint.Check("loc07_zm04_use_powder_green");
            FadeIn("green_powder", 0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_powder", 0.8f, false);
            _explosiveElement[1].FadeInByTime(0.5f);
        }else
        if (CursorItem("Item_full_bottle"))
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm04_wrong_ingridients");
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm04_usePowderGreen");
        }
    }

    public void UseItemFullBottle(string _item)
    {
        if (CursorItem(_item))
        {
            // Mixing hides both powder overlays, shows the explosive and blocks control for 2.5
            // seconds while the mixing sound plays.
            Gamepoint.Check("loc07_zm04_use_full_bottle");
            FadeOut("green_powder", 0.5f);
            FadeOut("pink_powder", 0.5f);
            FadeIn("explosive", 0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            UIController.Instance.controlEnabled = false;
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_mixing_ingredients", 0.8f, false);
            AddTimer(2.5f, delegate
            {
                UIController.Instance.controlEnabled = true;
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm04_useFullBottle");
        }
    }

    #endregion

    protected override void Hint(object sender, System.EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_07"
                && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null
                && gameObject != null
                && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // The scoop is suggested first whenever it is still here. The glue and the explosive
            // follow, each once its unlocking step is done. Only after those come the inventory
            // uses, in the order key, pink, green, bottle, each gated on having the item and on
            // the step before it.
            if (!Gamepoint.Checked("loc07_zm04_item_scoop")) 
            {
                UIHintController.Instance.Hint("ITEM_scoop");
            }
            else
            if (!Gamepoint.Checked("loc07_zm04_item_glue") && Gamepoint.Checked("loc07_zm04_item_master_key"))
            {
                UIHintController.Instance.Hint("ITEM_glue");
            }
            else
            if (!Gamepoint.Checked("loc07_zm04_item_explosive") && Gamepoint.Checked("loc07_zm04_use_full_bottle"))
            {
                UIHintController.Instance.Hint("ITEM_explosive");
            }
            else
            if (!Gamepoint.Checked("loc07_zm04_item_master_key") && Gamepoint.Checked("loc09_zm01_item_master_key"))
            {
                UIHintController.Instance.HintInventory("Item_master_key", "USE_item_master_key");
            }
            else
            if (!Gamepoint.Checked("loc07_zm04_use_powder_pink") && Gamepoint.Checked("loc06_zm04_using_item_scoop"))
            {
                UIHintController.Instance.HintInventory("Item_powder_pink", "USE_item_powder_pink");
            }
            else
            if (!Gamepoint.Checked("loc07_zm04_use_powder_green") && Gamepoint.Checked("loc07_zm04_use_powder_pink") && Gamepoint.Checked("loc06_zm05_item_powder_green"))
            {
                UIHintController.Instance.HintInventory("Item_powder_green", "USE_item_powder_green");
            }
            else
            if (!Gamepoint.Checked("loc07_zm04_use_full_bottle") && Gamepoint.Checked("loc07_zm04_use_powder_green") && Gamepoint.Checked("loc07_zm02_item_full_bottle"))
            {
                UIHintController.Instance.HintInventory("Item_full_bottle", "USE_item_full_bottle");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
