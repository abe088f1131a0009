/*
 * Runs the booth zoom. The booth key opens the door, the corkscrew item opens the panel, and the
 * activator clears the minigame door. It also records the fuses and ship part pickups and shows
 * two texts about the bridge. Its flags feed Loc_03.HintZm04 and this zoom's Hint, and the
 * screwdriver flag also decides when the post office destroys the corkscrew item.
 */
using UnityEngine;
using System;

public class Loc_03_z4_Booth : ZoomBase 
{
	[SerializeField]
	ObjectFader _key;
	[SerializeField]
	ObjectFader _doorclosed;
	[SerializeField]
	ObjectFader _doorclosedLoc;
	[SerializeField]
	ObjectFader _screwDriver;
	[SerializeField]
	ObjectFader _plankOpen;
	[SerializeField]
	ObjectFader _plankClose;
	[SerializeField]
	ObjectFader _plankVint;
	[SerializeField]
	ObjectFader _Activator;
	[SerializeField]
	ObjectFader _mgActive;
	public UIInventoryItem _item_1;
	public ItemBase _zoneitem;

	/// <summary>
	/// The key is destroyed on use, and the door swaps from closed to open.
	/// </summary>
	public void UseBoothKey()
	{
		if (CursorItem("Item_booth_key_03"))
		{
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_use_booth_key", 0.8f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			FadeOut("door_closed", 0.5f);
			FadeIn("door_open", 0.5f);
			Gamepoint.Check("loc03_z4_use_booth_key");
		}
		else 
		{
			UIController.Instance.UIBBTController.ShowBBT("loc03_zm04_UseBoothKey_none");
		}
	}

	/// <summary>
	/// The panel fades in 2 s after use. The item is destroyed only if the bag and the Loc_04
	/// corkscrew uses are both done, the same three-use rule as in the post office.
	/// </summary>
	public void UseZoomToolScrewdriver()
	{
		if (CursorItem("Item_corkscrew_zt"))
		{
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_use_screwdriver", 0.8f);
			Gamepoint.Check("loc03_z4_use_scredriver");
			AddTimer(2, () => 
			{
				FadeIn("z4_open_p", 0.5f);
			});
			if (Gamepoint.Checked("loc04_z4_use_corkscrew") && Gamepoint.Checked("loc03_zm01_click_1_Bag"))
                UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			else 
                UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
			
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc03_zm04_UseScrewDriver");
		}

	}

	/// <summary>
	/// The minigame door fades out here. Loc_03.Hint and this zoom's Hint point to the minigame
	/// only once this flag is set.
	/// </summary>
	public void UseActivator()
	{
		if (CursorItem("Item_activator"))
		{
			Gamepoint.Check("loc03_z4_Use_activator");
			_Activator.FadeInByTime(0.5f);
			FadeOut("Door_MG", 0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_place_red_shield", 0.8f);
		}
		else 
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc03_zm04_UseActivator");
		}
	}
	

	public void ItemFuses()
	{
		Gamepoint.Check("loc03_z4_item_fuses");
	}

	public void ItemShipPart()
	{
		Gamepoint.Check("loc03_z4_item_ship_part_2");
	}

	public void BBTgame()
	{
		UIController.Instance.UIBBTController.ShowBBT("loc03_bbt_bridge_game");
	}

	public void BBTbridge()
	{
		UIController.Instance.UIBBTController.ShowBBT("loc03_bbt_bridge_veronica");
	}

	/// <summary>
	/// Spawns a copy of the template item, keeps its name and drops it into _zoneitem.
	/// </summary>
	void AddItem(UIInventoryItem _item)
	{
		UIInventoryItem newdrop = _item.Spawn();
		newdrop.name = _item.name;
		newdrop.Drop(_zoneitem);
	}

    /// <summary>
    /// Same zoom-name gate as the other zooms. Pickups come before uses: ship part, fuses, then the
    /// key, activator and screwdriver uses. Then comes the minigame once the code, the note and the
    /// activator are present, and finally the suggestion to close the zoom.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName != "Loc_03")
            return;

        if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null || gameObject == null ||
        UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name != gameObject.name)
            return;

        if (!Gamepoint.Checked("loc03_z4_item_ship_part_2") && Gamepoint.Checked("loc03_z4_use_booth_key"))
        {
            UIHintController.Instance.Hint("ITEM_ship_part_1");
            return;
        }
        if (!Gamepoint.Checked("loc03_z4_item_fuses") && Gamepoint.Checked("loc03_z4_use_scredriver"))
        {
            UIHintController.Instance.Hint("ITEM_fuses");
            return;
        }
        if (!Gamepoint.Checked("loc03_z4_use_booth_key") && Gamepoint.Checked("loc03_z3_item_both_key"))
        {
            UIHintController.Instance.HintInventory("Item_booth_key_03", "USE_booth_key");
            return;
        }
        if (!Gamepoint.Checked("loc03_z4_Use_activator") && Gamepoint.Checked("loc03_z3_item_activator"))
        {
            UIHintController.Instance.HintInventory("Item_activator", "USE_activator");
            return;
        }
        if (!Gamepoint.Checked("loc03_z4_use_scredriver") && Gamepoint.Checked("loc04_HO_WIN_Add_Item_knife_check"))
        {
            UIHintController.Instance.HintInventory("Item_corkscrew_zt", "USE_screwdriver");
            return;
        }
        if (!Gamepoint.Checked("loc03_mg02_win") && Gamepoint.Checked("loc04_z2_item_symbol_code") && Gamepoint.Checked("loc04_z4_item_note") && Gamepoint.Checked("loc03_z4_Use_activator"))
        {
            UIHintController.Instance.Hint("GO_to_loc03_mg2");
            return;
        }
        UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
        UIHintController.Instance._hintReady = false;
    }
}
