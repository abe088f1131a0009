/*
 * Runs the city hall zoom. It places the activator bubble and the charged crystal, and records the
 * key and activator pickups. Placing the crystal closes the zoom, plays the mayor cutscene and
 * then calls ITEM_z3_activator and Loc_script.Dima_BBT. ITEM_z3_activator also changes objects in
 * the main scene through the *Loc faders and the shared crack animator. Loc_03.Start repeats part
 * of its work when the flag was missed.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Loc_03_z3_CityHall : ZoomBase 
{
	[SerializeField]
	ObjectFader _crystalCharged;
	[SerializeField]
	ObjectFader _mayor;
	[SerializeField]
	ObjectFader _doorClosed;
	[SerializeField]
	ObjectFader _doorOpen;
	[SerializeField]
	ObjectFader _forceField;
	[SerializeField]
	ObjectFader _crystalLight;
	[SerializeField]
	Loc_03 Loc_script;
	[SerializeField]
	Animator _cracks_anim;
	[SerializeField]
	ObjectFader _mayorLoc;
	[SerializeField]
	ObjectFader _forceFieldLoc;
	[SerializeField]
	ObjectFader _activator;
	[SerializeField]
	ObjectFader _activatorBubble;



	/// <summary>
	/// The expected item name comes from the caller. A match sets the bubble flag, shows the bubble
	/// and destroys the held item.
	/// </summary>
	public void UsegActivatorBubble(string _itm)
	{
		if (CursorItem(_itm))
		{
			Gamepoint.Check("loc03_z3_use_activator_bubble");
			_activatorBubble.FadeInByTime(0.5f);
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_use_activator", 0.8f);
			AddTimer(1, () =>
			{
				
			});
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();

		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("loc03_zm03_bbt_UseActivator_none");
		}
	}

	/// <summary>
	/// There are three outcomes: the charged crystal is placed, the empty crystal gets its own
	/// text, and anything else gets a generic refusal.
	/// </summary>
	public void UseHargedCrystal()
	{
		if (CursorItem("Item_charged_crystal_loc_04"))
		{
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_place_crystal", 0.8f);
			Gamepoint.Check("loc03_z3_use_charged_crystal");
			_crystalCharged.FadeInByTime(0.1f);
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AddTimer(1.5f, () =>
			{
				// After 1.5 s the zoom closes with input disabled, so the cutscene starts without
				// the player acting first.
				UIController.Instance.UiZoomController.ButtonCloseZoomControlDisabled();
				UIController.Instance.UICutsceneController.StartCutscene("Mayor_dialog_03", () => 
				{
					ITEM_z3_activator();
					Loc_script.Dima_BBT();
				});
			});

		}
		else if (CursorItem("Item_empty_crystal"))
		{
			UIController.Instance.UIBBTController.ShowBBT("loc03_zm03_bbt_item_empty_crystal");
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("loc03_zm03_bbt_UseHargedCrystal_none");
		}
	}

	public void MayorBBT()
	{
		UIController.Instance.UIBBTController.ShowBBT("loc03_zm03_bbt_mayor_bbt");
	}

	public void ItemActivatorBubble()
	{
		Gamepoint.Check("loc03_z3_item_bubble_activator");
	}

	/// <summary>
	/// Sets cracks to 3 and loc_03_cracks_2, so later loads use crack state 4. It also swaps the
	/// mayor for the force field in the location view.
	/// </summary>
	public void ITEM_z3_activator()
	{
		Gamepoint.Check("loc03_z3_item_activator");
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_shield_appears", 0.8f);
		UIController.Instance.UITaskController.AddTask("id_Task_04_2");
		_cracks_anim.SetInteger("cracks", 3);
		Gamepoint.Check("loc_03_cracks_2");
		_mayorLoc.FadeOutByTime(0.5f);
		_forceFieldLoc.FadeInByTime(0.5f);
	}

	public void ITEM_both_key()
	{
		Gamepoint.Check("loc03_z3_item_both_key");
	}

	/// <summary>
	/// Checks the bubble first, then the key, once the bubble is in place, then the charged
	/// crystal. Otherwise it suggests closing the zoom.
	/// </summary>
	protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName != "Loc_03")
            return;

        if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null || gameObject == null ||
        UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name != gameObject.name)
            return;

        if (!Gamepoint.Checked("loc03_z3_use_activator_bubble"))
        {
            UIHintController.Instance.HintInventory("Item_activator_bubble", "Use_activator_bubble");
            return;
        }
        if (!Gamepoint.Checked("loc03_z3_item_both_key") && Gamepoint.Checked("loc03_z3_use_activator_bubble"))
        {
            UIHintController.Instance.Hint("ITEM_key");
            return;
        }
        if (!Gamepoint.Checked("loc03_z3_use_charged_crystal") && Gamepoint.Checked("loc04_z5_z5_item_cristall_charged"))
        {
            UIHintController.Instance.HintInventory("Item_charged_crystal_loc_04", "USE_ChargedCrystal");
            return;
        }
        UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
    }
}
