/*
 * Runs the main Loc_04 scene. After the base setup, Start schedules the ambient loops, offers the
 * knife reward dialog once, and turns particle objects and the bracelet zone on or off to match
 * the progress flags. When no zoom is open, Hint sends the player to the first zoom whose HintZmNN
 * helper reports pending work, checking zn_01 to zn_05 in that order. If none has work, it points
 * to the hidden-object scene, and after that it falls back to the map hint. Each helper is a list
 * of tests of the form "this zoom's flag is not set yet, but its prerequisite flag is set".
 */
using UnityEngine;



public class Loc_04 : LocationBase {

	[SerializeField] GameObject _hoParticles;
	[SerializeField] GameObject _riverParticles;

	[SerializeField] ItemBase _zone_bracelet;


	/// <summary>
	/// Only shows a fixed text bubble and changes no flags.
	/// </summary>
	public void Zoom_05()
	{
		UIController.Instance.UIBBTController.ShowBBT("loc04_bbt_to_zm_05_none");

	}
	 

	void Start () 
	{
		 
		base.Start ();

		// The three ambient sources are created from a timer 0.05 seconds after Start, not inline.
		AddTimer (0.05F, delegate() {  

            AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_04_back", 0f, 0f, 0f, 1f);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20f, 30f, 0f, 10f, 1f);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20f, 30f, 0f, 10f, 1f);
		});
		// The check flag is set only inside the dialog callback. Until that callback runs, every
		// Start of this location offers the knife dialog again. Once the flag is set, the pair of
		// tests keeps the dialog closed for good.
		if (Gamepoint.Checked("loc04_HO_WIN_Add_Item_knife") && !Gamepoint.Checked("loc04_HO_WIN_Add_Item_knife_check"))
		{
			UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_Zt_Swiss_knife", delegate() {
				
				Gamepoint.Check("loc04_HO_WIN_Add_Item_knife_check");
				
				
			});
		}


		


		if(Gamepoint.Checked("loc03_mg_win"))
		{
			_riverParticles.SetActive(true);
		}

		// The hidden-object particles show only after the loc03 minigame win and before the knife
		// win flag. On later visits they are no longer activated.
		if(!Gamepoint.Checked("loc04_HO_WIN_Add_Item_knife") && Gamepoint.Checked("loc03_mg_win"))
		{
			_hoParticles.SetActive(true);
		}




		// Restores on load the state that Loc_04_z1_Tree_02 sets live. The bracelet zone stays off
		// after the telescope click until the symbol code is taken.
		if(Gamepoint.Checked("loc04_z2_click_telescope") &&!Gamepoint.Checked("loc04_z2_item_symbol_code"))
		{
			_zone_bracelet.Active=false;
		}


	}

    public void CLICK_bbt_note(string _bbt)
    {
        UIController.Instance.UIBBTController.ShowBBT(_bbt);

    }

    protected override void Hint(object sender, System.EventArgs e)
    {

            // Runs only in the Loc_04 scene with no zoom open, so it never competes with the zoom
            // classes' own Hint overrides.
            if (Application.loadedLevelName == "Loc_04" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
            {
			
					// The first true branch wins. Example: if both zoom 1 and zoom 5 have pending
					// steps, only "zn_01" is hinted.
					if (HintZm01 ()) { 
							UIHintController.Instance.Hint ("zn_01");

				}else if (HintZm02 ()) {
					UIHintController.Instance.Hint ("zn_02");
				}else if (HintZm03 ()) {
					UIHintController.Instance.Hint ("zn_03");
				}else if (HintZm04 ()) {
					UIHintController.Instance.Hint ("zn_04");
				}else if (HintZm05 ()) {
					UIHintController.Instance.Hint ("zn_05");
				}else if (!Gamepoint.Checked ("loc04_HO_WIN_Add_Item_knife_check")  && Gamepoint.Checked ("loc03_mg_win")) {
					UIHintController.Instance.Hint ("GO_ho");
			
				} else
					MapHint.HintMap("Loc_04");
            }

    } 

    /// <summary>
    /// Returns true at the first test whose step is undone while its prerequisite is done. Example:
    /// nails used but hammer not used fails the first two tests and passes the third. The same
    /// conditions appear in Loc_04_z1_Tree01.Hint, so a change here needs the matching change
    /// there.
    /// </summary>
    bool HintZm01()
    {

		if(!Gamepoint.Checked("loc04_z1_item_wooden_planks") && Gamepoint.Checked("loc03_zm02_add_Item_board")
			&& Gamepoint.Checked("loc03_zm01_item_wooden_plank"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z1_use_nails") && Gamepoint.Checked("loc03_zm01_use_hammer"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z1_use_hammer") && Gamepoint.Checked("loc04_z1_use_nails"))
		{return true;}

		return false;
    }
    bool HintZm02()
    {

		if(!Gamepoint.Checked("loc04_z2_item_fish_gem") && Gamepoint.Checked("loc04_z1_use_hammer"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z2_item_symbol_code") && Gamepoint.Checked("loc04_z2_click_symbols")
			&& Gamepoint.Checked("loc04_z1_use_hammer"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z2_item_stone_bracelet") && Gamepoint.Checked("loc04_z1_use_hammer") &&
			Gamepoint.Checked("loc04_z1_use_hammer"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z2_click_symbols") && Gamepoint.Checked("loc04_z2_click_telescope"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z2_use_lens") && Gamepoint.Checked("loc03_zm01_item_lens"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z2_click_telescope") && Gamepoint.Checked("loc04_z2_use_lens"))
		{return true;}
			return false;
    }
    /// <summary>
    /// This has no prerequisite, so zoom 3 is hinted until the hammer is taken.
    /// </summary>
    bool HintZm03()
    {
		
		if(!Gamepoint.Checked("loc04_z3_itm_Hummer"))
		{return true;}

        
		return false;
    }
    bool HintZm04()
    {

        if (!Gamepoint.Checked("loc04_z4_item_note") && Gamepoint.Checked("loc04_z4_use_corkscrew"))
        {
            return true;

        }
        // This test and the next have no prerequisite. HintZm04 stays true until both the bottle
        // animation flag and the fuse pickup flag are set, which keeps zn_04 ahead of zn_05.
        if (!Gamepoint.Checked("loc04_z4_bottle_fly_anim"))
        {
            return true;

        }
        if (!Gamepoint.Checked("loc04_item_fuses_loc07"))
        {
            return true;
        }
        if (!Gamepoint.Checked("loc04_z4_use_corkscrew") && Gamepoint.Checked("zt_swiss_knife_screwdriver"))
        {
            return true;
            
        }   
        return false;
        }
    /// <summary>
    /// The flags form chains. Both emblems lead to "use_first", then to the crystal. The fuse is a
    /// separate step. Crystal plus fuse lead to the charge, and the charge leads to the pickup.
    /// </summary>
    bool HintZm05()
    {
        if (!Gamepoint.Checked("loc04_z5_z5_item_cristall_charged") && Gamepoint.Checked("loc04_z5_z5_cristall_charged"))
        {return true;}
		if(!Gamepoint.Checked("loc04_z5_item_ship_emblem_1") && Gamepoint.Checked("loc03_zm01_item_ship_element_1"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z5_item_ship_emblem_2") && Gamepoint.Checked("loc03_z4_item_ship_part_2"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z5_use_first") && 
			Gamepoint.Checked("loc04_z5_item_ship_emblem_1") && 
			Gamepoint.Checked("loc04_z5_item_ship_emblem_2"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z5_use_fuse") && Gamepoint.Checked("loc03_z4_item_fuses"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z5_use_crystal") && Gamepoint.Checked("loc04_z5_use_first"))
		{return true;}
		if(!Gamepoint.Checked("loc04_z5_z5_cristall_charged") && 
			Gamepoint.Checked("loc04_z5_use_crystal") && 
			Gamepoint.Checked("loc04_z5_use_fuse"))
		{return true;}
			return false;


        

    }

    
}
