/*
 * Runs a zoomed-in view with several pickups and a spot where clippers are used. Each pickup
 * handler records the flag it is given. The prism pickup also fades out its scene object, and the
 * parcel pickup also sets the fixed "zt_item_wrench_2" flag. UseItemClippers destroys the held
 * item, plays a sound and records a configured flag when the right item is held; otherwise it
 * shows a message. Hint walks the stored flags in progression order and suggests the first
 * unfinished step.
 */
using System;
using UnityEngine;

public class Loc_09_zm03 : ZoomBase
{
    public void ItemBrush(string _gamepoint)
    {
        Gamepoint.Check(_gamepoint);
    }

    public void ItemPrism(string _gamepoint)
    {
        FadeOut("loc_z3_prism", 0.5f);
        Gamepoint.Check(_gamepoint);
    }
    
    public void ItemZtParcel(string _gamepoint)
    {
        Gamepoint.Check(_gamepoint);
        
        // Two flags are set by one pickup, so either can be tested later to know the parcel was
        // taken.
        Gamepoint.Check("zt_item_wrench_2");
    }

    public void UseItemClippers(string _itm)
    {
        if (CursorItem(_itm))
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_9_use_cutters",0.8f,false);
            Gamepoint.Check(_useItemClippersGamepoint);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_clickBBTWires);
        }
    }

    [SerializeField] private string _useItemClippersGamepoint;
    
    [SerializeField] private ObjectFader _fadeOutWires;
    
    [SerializeField] private string _clickBBTWires = "loc03_zm04_UseBoothKey_none";
    
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_09" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // The branches are tried top to bottom and the first match wins. For example, with the
            // brush taken, the clippers unused and "loc10_zm04_item_clippers" not yet set,
            // branches two to four all fail, so the close-zoom message appears.
            if (!Gamepoint.Checked("loc09_zm03_item_brush"))
            {
                UIHintController.Instance.Hint("ITEM_brush");
            }
            else if (!Gamepoint.Checked("loc09_zm03_use_item_clippers") && Gamepoint.Checked("loc10_zm04_item_clippers"))
            {
                UIHintController.Instance.HintInventory("Item_clippers", "USE_clippers");
            }
            else if (Gamepoint.Checked("loc09_zm03_use_item_clippers") && !Gamepoint.Checked("loc09_zm03_item_zt_parcel_3"))
            {
                UIHintController.Instance.Hint("ITEM_zt_parcel_3");
            }
            else if (Gamepoint.Checked("loc09_zm03_item_zt_parcel_3") && !Gamepoint.Checked("loc09_zm03_item_prism"))
            {
                UIHintController.Instance.Hint("ITEM_prism");
            }           
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
