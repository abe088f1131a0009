/*
 * Runs a zoomed-in view with a safe handle, two bolts, a lever and a spot where a sledgehammer is
 * used. Each pickup records the flag passed in. Each bolt pickup first fades out two named scene
 * objects. The lever pickup also closes the zoom after half a second. UseItemSledgeHammer follows
 * the same held-item pattern as the other zooms: destroy the item, play a sound, set a configured
 * flag, or show a message if the wrong item is held. Hint suggests the first unfinished step in a
 * fixed order.
 */
using System;
using UnityEngine;

public class Loc_09_zm04 : ZoomBase
{
    public void ItemSafeHandle(string _gamepoint)
    {
        Gamepoint.Check(_gamepoint);
    }

    public void ItemBolt1(string _gamepoint)
    {
        // Both named objects for the bolt are faded, so the bolt disappears from each place it is
        // drawn.
        FadeOut("loc_z4_bolt1_clear", 0.5f);
        FadeOut("z4_bolt1_clear", 0.5f);
        Gamepoint.Check(_gamepoint);
    }

    public void ItemBolt2(string _gamepoint)
    {
        FadeOut("loc_z4_bolt2", 0.5f);
        FadeOut("z4_bolt2", 0.5f);
        Gamepoint.Check(_gamepoint);
    }

    public void ItemLever(string _gamepoint)
    {
        Gamepoint.Check(_gamepoint);
        // The flag is recorded before the timer starts, so it is stored even though the zoom then
        // closes through ButtonCloseZoom.
        AddTimer(0.5f, () => { UIController.Instance.UiZoomController.ButtonCloseZoom();});
    }

    public void UseItemSledgeHammer(string _itm)
    {
        if (CursorItem(_itm))
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_9_use_sledgehammer",0.8f,false);
            Gamepoint.Check(_useItemHammerGamepoint);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_clickBBTHammer);
        }
    }

    [SerializeField] private string _useItemHammerGamepoint;

    [SerializeField] private ObjectFader _fadeOutBolt;
    [SerializeField] private ObjectFader _fadeInBolt;

    [SerializeField] private string _clickBBTHammer = "loc03_zm04_UseBoothKey_none";

    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_09" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            if (!Gamepoint.Checked("loc09_zm04_item_safe_handle"))
            {
                UIHintController.Instance.Hint("ITEM_safe_handle");
            }
            else if (Gamepoint.Checked("loc10_item_hammer_head") && !Gamepoint.Checked("loc09_zm04_use_item_sledgehammer"))
            {
                UIHintController.Instance.HintInventory("Item_hammer_loc10", "USE_sledgehammer");
            }
            else if (Gamepoint.Checked("loc09_zm04_use_item_sledgehammer") && !Gamepoint.Checked("loc09_zm04_item_bolt2"))
            {
                UIHintController.Instance.Hint("ITEM_bolt2");
            }
            else if (Gamepoint.Checked("loc09_zm04_item_bolt2") && !Gamepoint.Checked("loc09_zm04_item_rail_lever"))
            {
                UIHintController.Instance.Hint("ITEM_rail_lever");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
