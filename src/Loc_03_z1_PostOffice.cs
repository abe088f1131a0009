/*
 * Runs the post office zoom of Loc_03. Inspector hooks call its methods to open and close the
 * narrative, open the bag with the corkscrew item, hammer the planks and take the parcel, planks,
 * lens and ship element. Each action sets a Gamepoint flag. Loc_03.Start and both Hint methods
 * read these flags, so their names must stay in step across the files.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Loc_03_z1_PostOffice : ZoomBase 
{	

	public UIInventoryItem _item_nails;
	[SerializeField]
	ItemBase _itNailsZone;
	[SerializeField]
	ObjectFader _bagClose;
	[SerializeField]
	ObjectFader _bagOpen;
	[SerializeField]
	Animation _animationController;
	[SerializeField]
	GameObject _narrativeSpMini;
	[SerializeField]
	GameObject _narrativeSpBig;
	/// <summary>
	/// The BBT id, open flag and close flag come from the inspector, so one script can serve
	/// different narratives.
	/// </summary>
	[SerializeField]
	string _narrativeId_BBT;
	[SerializeField]
	string _narrativeVarOpen;
	[SerializeField]
	string _narrativeVarClose;

	public void NarrativeOpen()
	{
		FadeOut(_narrativeSpMini.name, 0.5f);
		FadeIn(_narrativeSpBig.name, 0.5f);
		Gamepoint.Check(_narrativeVarOpen);
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_paper", 0.8f);
		// The BBT appears 2 s after opening, after the 0.5 s fades have finished.
		AddTimer(2, () => 
		{
			UIController.Instance.UIBBTController.ShowBBT(_narrativeId_BBT);
		});
	}

	public void NarrativeClose()
	{
		FadeOut(_narrativeSpBig.name, 0.5f);
		FadeOut("z1_petition_01", 0.5f);
		FadeOut("z1_narrative", 0.5f);
		FadeOut("loc_z1_petition_01", 0.5f);
		Gamepoint.Check(_narrativeVarClose);
	}

	/// <summary>
	/// The corkscrew item is also used in Loc_04 zoom 4 and in the booth zoom. It is destroyed only
	/// when this is the last of those three uses. Otherwise it is dropped with no zone and kept.
	/// </summary>
	public void UseKnifeBag()
	{
		if (CursorItem("Item_corkscrew_zt"))
		{
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_use_knife", 0.8f);
			_bagClose.FadeOutByTime(1);
			_bagOpen.FadeInByTime(1);
			FadeOut("z1_close", 0.5f);
			Gamepoint.Check("loc03_zm01_click_1_Bag");

            if (Gamepoint.Checked("loc04_z4_use_corkscrew") && Gamepoint.Checked("loc03_z4_use_scredriver"))
                UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			else 
                UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);

		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc03_zm01_useKnife");
		}
	}

	/// <summary>
	/// Guarded by its own flag, so repeat clicks do nothing. It also sets zt_parcel_item_fish_gem,
	/// which Loc_03.Hint needs before it points to the fish minigame.
	/// </summary>
	public void AddItemZt_Parcel_01()
	{
		if (!Gamepoint.Checked("loc03_zm01_add_Item_ZT_Parcel_01"))
		{
			FadeOut("z1_kapsule", 0.5f);
			FadeOut("loc_z1_kapsule", 0.5f);
			Gamepoint.Check("loc03_zm01_add_Item_ZT_Parcel_01");
			Gamepoint.Check("zt_parcel_item_fish_gem");
		}
	}

	public void UseHammer()
	{
		if (CursorItem("Item_hammer"))
		{
            // Drop is skipped when nothing is picked up, so a null picked object is not
            // dereferenced.
            if (UIController.Instance.UIInventoryController.CurrentPickedObject != null)
			    UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
			
			Gamepoint.Check("loc03_zm01_use_hammer");
			FadeOut("Nail01", 0.5f);
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_hammer_nails", 0.8f);
			// The nails arrive after 5.5 s, once the hammering sound has played. If the scene is
			// left first, Loc_03.Start hands them over through the item dialog.
			AddTimer(5.5f, () => 
			{
				AddItem(_item_nails);

                Gamepoint.Check("loc03_zm01_got_nails");
			});

		}
		else
		{
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_click_boards", 0.8f);
			_animationController.Play("Loc_03_zm_01_Planks");
			UIController.Instance.UIBBTController.ShowBBT("loc03_zm01_use_hammer_none");
		}
	}

	public void ITEM_wooden_planks()
	{
		Gamepoint.Check("loc03_zm01_item_wooden_plank");
		FadeOut("z1_dwoods_group", 0.5f);
		FadeOut("z1_dwood_1", 0.5f);
		FadeOut("z1_dwood_2", 0.5f);
	}	

	/// <summary>
	/// ITEM_lens and ITEM_ship_element_1 close the zoom after 0.6 s, whichever of the two is taken
	/// second.
	/// </summary>
	public void ITEM_lens()
	{
		Gamepoint.Check("loc03_zm01_item_lens");
		FadeOut("z2_lens",0.5f);

        if (Gamepoint.Checked("loc03_zm01_item_ship_element_1"))
        {
            AddTimer(0.6f, () => { UIController.Instance.UiZoomController.ButtonCloseZoom(); });
        }
	}

	public void ITEM_ship_element_1()
	{
		Gamepoint.Check("loc03_zm01_item_ship_element_1");
		FadeOut("z1_wave",0.5f);

        if (Gamepoint.Checked("loc03_zm01_item_lens"))
        {
			AddTimer(0.6f, () => { UIController.Instance.UiZoomController.ButtonCloseZoom(); });
        }
	}

	/// <summary>
	/// Spawns a copy of the template, gives it the template's name and drops it into _itNailsZone.
	/// </summary>
	void AddItem(UIInventoryItem _item)
	{
		UIInventoryItem newdrop = _item.Spawn();
		newdrop.name = _item.name;
		newdrop.Drop(_itNailsZone);
	}

	/// <summary>
	/// Gives hints only when this zoom is the open one; the match is by GameObject name. The order
	/// is parcel, planks, ship element, lens, then the corkscrew and hammer inventory hints. With
	/// nothing left it suggests closing the zoom and clears _hintReady.
	/// </summary>
	protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName != "Loc_03")
            return;
        
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null || gameObject == null ||
        UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name != gameObject.name)
            return;

        if (!Gamepoint.Checked("loc03_zm01_add_Item_ZT_Parcel_01"))
        {
            UIHintController.Instance.Hint("ITEM_ZT_Parcel");
            return;
        }
        if (!Gamepoint.Checked("loc03_zm01_item_wooden_plank") && Gamepoint.Checked("loc03_zm01_use_hammer"))
        {
            UIHintController.Instance.Hint("ITEM_wooden_planks");
            return;
        }
        if (!Gamepoint.Checked("loc03_zm01_item_ship_element_1"))
        {
            UIHintController.Instance.Hint("ITEM_shipElement");
            return;
        }
        if (!Gamepoint.Checked("loc03_zm01_item_lens") && Gamepoint.Checked("loc03_zm01_click_1_Bag"))
        {
            UIHintController.Instance.Hint("ITEM_lens");
            return;
        }
        if (!Gamepoint.Checked("loc03_zm01_click_1_Bag") && Gamepoint.Checked("loc04_HO_WIN_Add_Item_knife_check"))
        {
            UIHintController.Instance.HintInventory("Item_corkscrew_zt", "USE_zt_knife");
            return;
        }
        if (!Gamepoint.Checked("loc03_zm01_use_hammer") && Gamepoint.Checked("loc04_z3_itm_Hummer"))
        {
            UIHintController.Instance.HintInventory("Item_hammer", "USE_hammer");
            return;
        }
        UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
        UIHintController.Instance._hintReady = false;
    }
}
