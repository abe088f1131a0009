/*
 * Drives the Loc_03 scene from saved Gamepoint flags. On Start it picks the crack animation state
 * and starts the ambient loops. It then replays each story event whose trigger flag is set but
 * whose follow-up flag is not: the intro cutscene, the shield, the nails reward, the fountain
 * cutscene and the bridge. Loc_03_z3_CityHall holds a reference to this component and calls
 * Dima_BBT on it. Hint walks the four zooms in a fixed priority and then falls back to travel or
 * map hints.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Loc_03 : LocationBase
{
    [SerializeField]
    ParticleSystem _pswater;

    [SerializeField]
    Animator _cracks_anim;

    [SerializeField]
    Animator _mayor_anim;

    public UIInventoryItem _item_nails;

    void Start()
    {
        base.Start();

        // The ambience sources are created after a 0.05 s delay rather than inline in Start.
        AddTimer(0.05f, () => 
        {
            AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_03_back", 0,0,0,1);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20, 30, 0, 10, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20, 30, 0, 10, 1f);
        });
        

        // Restores the crack animation on load; loc_03_cracks_1 wins when both flags are set. The
        // values 2 and 4 differ from the 1 and 3 set when the events happen live below and in the
        // city hall zoom.
        if (Gamepoint.Checked("loc_03_cracks_1"))
        {
            _cracks_anim.SetInteger("cracks", 2);
        }
        else if (Gamepoint.Checked("loc_03_cracks_2"))
        {
            _cracks_anim.SetInteger("cracks", 4);
        }

        // First visit only: loc03_into_chek is set inside the cutscene callback, so leaving before
        // the cutscene ends replays the intro on the next load.
        if (!Gamepoint.Checked("loc03_into_chek"))
        {
            UIController.Instance.controlEnabled = true;
            AddTimer(0.3f,  ()=> 
            {
                UIController.Instance.pathfind.MakeLocationAvaliable("Loc_03");
                UIController.Instance.pathfind.MakeLocationAvaliable("Loc_02");
                UIController.Instance.pathfind.MakeLocationAvaliable("Loc_04");

                UIController.Instance.UICutsceneController.StartCutscene("Mayor_first_dialog_03", () => 
                {
                    UIController.Instance.UIBBTController.ShowBBT("loc03_bbt_on_start");
                    Gamepoint.Check("loc03_into_chek");
                    UIController.Instance.UITaskController.AddTask("id_Task_04");
                    UIController.Instance.UiButtons.ButtonShowMap(true);
                    _mayor_anim.SetInteger("walk", 1);
                    Gamepoint.Check("loc03_mayor_walk");
                    // Input stays off for the 3 seconds of the mayor's walk, then comes back
                    // together with the mayor fade and tutorial step 17.
                    UIController.Instance.controlEnabled = false;
                    AddTimer(3, () => 
                    {
                        UIController.Instance.controlEnabled = true;
                        FadeIn("mayor", 0.5f);
                        UIController.Instance.UITutorial.StartTutorialStep(17);
                    
                    });
                });
            });
        } 

        // The crystal was placed but the activator flag was never set. This repeats the flag,
        // sound, task and crack effects of Loc_03_z3_CityHall.ITEM_z3_activator, without its two
        // fades.
        if (Gamepoint.Checked("loc03_z3_use_charged_crystal") && !Gamepoint.Checked("loc03_z3_item_activator"))
        {
            AddTimer(0.1f, () => 
            {
                Gamepoint.Check("loc03_z3_item_activator");
                AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_shield_appears",0.8f);
                UIController.Instance.UITaskController.AddTask("id_Task_04_2");
                _cracks_anim.SetInteger("cracks", 3);
                Gamepoint.Check("loc_03_cracks_2");
                
            });        
        }


        // The hammer was used but the 5.5 s nails timer in Loc_03_z1_PostOffice.UseHammer never
        // set got_nails. Here the reward comes through the item dialog, and the flag is set in its
        // callback.
        if (Gamepoint.Checked("loc03_zm01_use_hammer") && !Gamepoint.Checked("loc03_zm01_got_nails"))
        {
            FadeOut("Nail01", 0.5f);
            UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_nails", () => 
            {
                Gamepoint.Check("loc03_zm01_got_nails");
            });
            AddTimer(0.1f, () =>
            {
                AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_hammer_nails", 0.8f);
            });
        }

        // Needs loc03_into_chek to be set already, so it never fires on the first visit; there
        // step 17 is started by the intro callback instead. On later visits it restarts step 17
        // after 0.5 s until tutorial_step17 is set.
        if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off && !Gamepoint.Checked("tutorial_step17") && Gamepoint.Checked("loc03_into_chek"))
        {
            AddTimer(0.5f, () => 
            {
                UIController.Instance.UITutorial.StartTutorialStep(17);

            });  
        }


        // The fountain cutscene plays once, gated by loc03_video_fountain. Its callback moves the
        // cracks to 1 and sets loc_03_cracks_1, which makes later loads use crack state 2.
        if (Gamepoint.Checked("loc03_mg_win") && !Gamepoint.Checked("loc03_video_fountain"))
        {
            UIController.Instance.UICutsceneController.StartCutscene("Square_Fountain_Working", () =>
            {
                Gamepoint.Check("loc03_video_fountain");
                UIController.Instance.UIBBTController.ShowBBT("loc03_mg_01_bbt_win_mg");
                _cracks_anim.SetInteger("cracks", 1);
                Gamepoint.Check("loc_03_cracks_1");
            });
        }
        // The water particles depend only on the minigame win, so they are on even while the
        // fountain cutscene is still pending.
        if (Gamepoint.Checked("loc03_mg_win"))
        {
            _pswater.gameObject.SetActive(true);
        }
        if (Gamepoint.Checked("loc03_mg02_win"))
        {
            Gamepoint.Check("loc03_archi_dialog");
        }
        // loc03_bridge_down is set straight away. The bridge sound therefore plays on one load
        // only, even if the scene is left within the 1 s delay.
        if (Gamepoint.Checked("loc03_mg02_win") && !Gamepoint.Checked("loc03_bridge_down"))
        {
            AddTimer(1, () =>
            {
                AudioManager.Instance.CreateSoundAudioSource("audio/Location_3_anim_bridge",0.8f);
            });
            Gamepoint.Check("loc03_bridge_down");
        }
    }

    /// <summary>
    /// Queues tutorial step 8 after 1 s, unless tutorial_step08 is already set.
    /// </summary>
    public void Tutor6()
    {
        if (!Gamepoint.Checked("tutorial_step08"))
        {
            AddTimer(1f, () =>
            {
                UIController.Instance.UITutorial.StartTutorialStep(8);
            });
        }   
    }

    public void Bridge_BBT()
    {
        UIController.Instance.UIBBTController.ShowBBT("loc03_bbt_bridge");
    }

    public void Cracks_BBT()
    {
        UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_cracks");
    }

    public void Shield_BBT()
    {
        UIController.Instance.UIBBTController.ShowBBT("loc03_bbt_force_shield");
    }

    /// <summary>
    /// Called from the city hall cutscene callback; the 4 s delay spaces this text from the end of
    /// the cutscene.
    /// </summary>
    public void Dima_BBT()
    {
        AddTimer(4, () =>
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc03_afterDialog");
        });
    }

    /// <summary>
    /// Works only in Loc_03 with no zoom open, because each zoom handles its own hints. The zooms
    /// are checked in the order 03, 02, 01, 04. Then come the Loc_04 trip, while the fish gem is
    /// missing after the plank is taken, and the fish minigame, once both fish gem flags are set.
    /// MapHint is the last resort.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName != "Loc_03")
            return;

        if (UIController.Instance.UiZoomController.CurrentOpenedZoom != null)
            return;


        if (HintZm03())
        {
            UIHintController.Instance.Hint("zn_03");
            return;       
        }
        if (HintZm02())
        {
            UIHintController.Instance.Hint("zn_02");
            return;
        }
        if (HintZm01())
        {
            UIHintController.Instance.Hint("zn_01");
            return;
        }
        if (HintZm04())
        {
            UIHintController.Instance.Hint("zn_04");
            return;
        }
        if (!Gamepoint.Checked("loc04_z2_item_fish_gem") && Gamepoint.Checked("loc03_zm01_item_wooden_plank"))
        {
            UIHintController.Instance.Hint("GO_Loc_04");
            return;
        }
        if (Gamepoint.Checked("loc04_z2_item_fish_gem") && Gamepoint.Checked("zt_parcel_item_fish_gem") && !Gamepoint.Checked("loc03_mg_win"))
        {
            UIHintController.Instance.Hint("GO_MG_01");
            return;
        }
        MapHint.HintMap("Loc_03");
    }

    /// <summary>
    /// Each check is true while a pickup or use in zoom 01 is still open and its prerequisite flag
    /// is set. For example, the planks count only after the hammer is used.
    /// </summary>
    private bool HintZm01()
    {
        if (!Gamepoint.Checked("loc03_zm01_add_Item_ZT_Parcel_01"))
            return true;
        if (!Gamepoint.Checked("loc03_zm01_item_wooden_plank") && Gamepoint.Checked("loc03_zm01_use_hammer"))
            return true;
        if (!Gamepoint.Checked("loc03_zm01_item_ship_element_1"))
            return true;
        if (!Gamepoint.Checked("loc03_zm01_item_lens") && Gamepoint.Checked("loc03_zm01_click_1_Bag"))
            return true;
        if (!Gamepoint.Checked("loc03_zm01_click_1_Bag") && Gamepoint.Checked("zt_swiss_knife_corcscrew"))
            return true;
        if (!Gamepoint.Checked("loc03_zm01_use_hammer") && Gamepoint.Checked("loc04_z3_itm_Hummer"))
            return true;
        return false;
    }

    private bool HintZm02()
    {
        if (!Gamepoint.Checked("loc03_zm02_add_Item_board"))
            return true;
        if (!Gamepoint.Checked("loc03_zm02_item_magic_part_bubble"))
            return true;
        return false;
    }

    /// <summary>
    /// True when the activator is due, either after the crystal and bubble are both in place, or
    /// when a bubble or charged crystal from elsewhere is ready to use here.
    /// </summary>
    private bool HintZm03()
    {
        if (!Gamepoint.Checked("loc03_z3_item_activator") && Gamepoint.Checked("loc03_z3_use_charged_crystal") && Gamepoint.Checked("loc03_z3_use_activator_bubble"))
            return true;
        if (!Gamepoint.Checked("loc03_z3_use_activator_bubble") && Gamepoint.Checked("zt_bubble_activator_item_activ"))
            return true;
        if (!Gamepoint.Checked("loc03_z3_use_charged_crystal") && Gamepoint.Checked("loc04_z5_z5_item_cristall_charged"))
            return true;
        return false;
    }

    /// <summary>
    /// The last check points to the booth minigame once the symbol code, the note and the placed
    /// activator are all present and loc03_mg02_win is not set.
    /// </summary>
    private bool HintZm04()
    {
        if (!Gamepoint.Checked("loc03_z4_item_ship_part_2") && Gamepoint.Checked("loc03_z4_use_booth_key"))
            return true;
        if (!Gamepoint.Checked("loc03_z4_item_fuses") && Gamepoint.Checked("loc03_z4_use_scredriver"))
            return true;
        if (!Gamepoint.Checked("loc03_z4_Use_activator") && Gamepoint.Checked("loc03_z3_item_activator"))
            return true;
        if (!Gamepoint.Checked("loc03_z4_use_scredriver") && Gamepoint.Checked("zt_swiss_knife_corcscrew") && Gamepoint.Checked("loc03_z3_item_both_key"))
            return true;
        if (!Gamepoint.Checked("loc03_z4_use_booth_key") && Gamepoint.Checked("loc03_z3_item_both_key"))
            return true;
        if (!Gamepoint.Checked("loc03_mg02_win") && Gamepoint.Checked("loc04_z2_item_symbol_code") && Gamepoint.Checked("loc04_z4_item_note") && Gamepoint.Checked("loc03_z4_Use_activator"))
            return true;

        return false;
    }
}
