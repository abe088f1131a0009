/*
 * Handles the elevator platform panel. Two clicks open its door and then remove the old wires. The
 * new wires and the oil can then be used in either order. Whichever comes second closes the zoom,
 * at once for wires or after 3.11 seconds for oil. Click_button accepts a press only after both
 * repairs. It then unlocks Loc_02_HO, plays the platform cutscene and loads that scene. Start
 * calls ShowButton so a zoom reopened after the repairs shows the button animation.
 */
using UnityEngine;

public class Loc_02_z3_Platform : ZoomBase
{
    /// <summary>
    /// Animator that ShowButton plays the button animation on.
    /// </summary>
    public Animator anim;

    public void Start()
    {
        base.Start();
        ShowButton();
    }

    public void ClickWires()
    {
        // First click opens the panel door and shows the compensator, second click removes the
        // three old wires, and later clicks do nothing.
        if (!Gamepoint.Checked("loc02_zm03_click_1_use_wires"))
        {
            FadeIn("z3_door_opened", 0.5f);
            FadeOut("z3_door_closed", 0.5f);
            FadeIn("door_compensator", 0.5f);
            FadeIn("compensator", 0.5f);
            Gamepoint.Check("loc02_zm03_click_1_use_wires");
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_2_open_lift_door");
        }
        else if (Gamepoint.Checked("loc02_zm03_click_1_use_wires") && !Gamepoint.Checked("loc02_zm03_click_2_use_wires"))
        {
            FadeOut("z3_red_wire_old", 0.5f);
            FadeOut("z3_green_wire_old", 0.5f);
            FadeOut("z3_blue_wire_old", 0.5f);
            Gamepoint.Check("loc02_zm03_click_2_use_wires");
            UIController.Instance.UIBBTController.ShowBBT("loc02_zm03_bbt_take_old_wires");
        }

    }
    public void UseWires()
    {
        // Shows the three new wires and consumes the item. If the oil was used earlier, the zoom
        // closes right away with the repair bubbles.
        if (CursorItem("Item_wires"))
        {
            FadeIn("z3_red_wire_new", 0.5f);
            FadeIn("z3_green_wire_new", 0.5f);
            FadeIn("z3_blue_wire_new", 0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            Gamepoint.Check("loc02_zm03_used_Item_wires");
            UIController.Instance.UIBBTController.ShowBBT("loc02_zm03_bbt_use_wires");
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_2_place_wires");

            if(Gamepoint.Checked("loc02_zm03_used_Item_oil"))
            {
                UIController.Instance.UIBBTController.ShowBBT("loc02_zm03_bbt_fix_elevator");
                UIController.Instance.UIBBTController.ShowBBT("loc02_elevator");
                UIController.Instance.UiZoomController.ButtonCloseZoom();
            }
        }
        else
        {
            // Without the wires, the hint bubble appears only until they have been fitted.
            if (!Gamepoint.Checked("loc02_zm03_used_Item_wires"))
                UIController.Instance.UIBBTController.ShowBBT("loc02_zm03_bbt_use_wires_none");
        }
    }
    public void UseOil()
    {
        // Removes the rust and consumes the oil. If the wires are already in, the elevator bubble
        // and zoom close follow on a 3.11 second timer.
        if (CursorItem("Item_oil"))
        {
            FadeOut("rust", 0.5f);
            Gamepoint.Check("loc02_zm03_used_Item_oil");
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_2_use_oil");

            if(Gamepoint.Checked("loc02_zm03_used_Item_wires"))
            {
                AddTimer(3.11f, () =>
                {
                    UIController.Instance.UIBBTController.ShowBBT("loc02_elevator");
                    UIController.Instance.UiZoomController.ButtonCloseZoom();
                });
            }
        }
        else
        {
            // Without the oil, the hint bubble appears only until it has been used.
            if (!Gamepoint.Checked("loc02_zm03_used_Item_oil"))
                UIController.Instance.UIBBTController.ShowBBT("loc02_zm03_bbt_use_oil_none");
        }
    }

    public void Click_button()
    {
        // Requires both repairs. Otherwise only the button-control bubble is shown.
        if (Gamepoint.Checked("loc02_zm03_used_Item_wires") && Gamepoint.Checked("loc02_zm03_used_Item_oil"))
        {
            // Loc_02_HO is marked reachable before the cutscene starts.
            UIController.Instance.pathfind.MakeLocationAvaliable("Loc_02_HO");
            FadeOut("z3_green_button_up_shine", 0.5f);
            FadeIn("z3_green_button_down_shine", 0.5f);
            // The 0.5 second timer matches the button fades above. After it, the zoom closes, the
            // screen fades, and the platform cutscene ends by loading Loc_02_HO.
            AddTimer(0.5f, () =>
            {
                UIController.Instance.UiZoomController.ButtonCloseZoom();
                UIController.Instance.ScreenFader.FadeIn(() =>
                {
                    UIController.Instance.UICutsceneController.StartCutscene("platformAnimatic", () =>
                    {
                        Application.LoadLevel("Loc_02_HO");
                        UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_aftervideo1");
                    });
                });
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("loc02_zm03_bbt_button_control");
        }
    }



    public void ShowButton()
    {
        // Plays the button animation only when both repair flags are already set.
        if (Gamepoint.Checked("loc02_zm03_used_Item_wires") && Gamepoint.Checked("loc02_zm03_used_Item_oil"))
        {
            anim.Play("Loc_02_Animations_buttons");
        }
    }

    protected override void Hint(object sender, System.EventArgs e)
    {
        // Both click steps share the Click_wires hint. Oil is hinted only after it was taken in
        // Loc_02_z1_Oil, which sets loc02_zm02_add_Item_oil. Once both repairs are in, the button
        // is hinted.
        if(Application.loadedLevelName == "Loc_02" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject && 
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            if (!Gamepoint.Checked("loc02_zm03_click_1_use_wires"))
                UIHintController.Instance.Hint("Click_wires");
            else if (Gamepoint.Checked("loc02_zm03_click_1_use_wires") && !Gamepoint.Checked("loc02_zm03_click_2_use_wires"))
                UIHintController.Instance.Hint("Click_wires");
            else if (Gamepoint.Checked("loc02_zm03_click_2_use_wires") && !Gamepoint.Checked("loc02_zm03_used_Item_wires"))
                UIHintController.Instance.HintInventory("Item_wires", "USE_wires");
            else if (Gamepoint.Checked("loc02_zm02_add_Item_oil") && !Gamepoint.Checked("loc02_zm03_used_Item_oil"))
                UIHintController.Instance.HintInventory("Item_oil", "USE_oil");
            else if (Gamepoint.Checked("loc02_zm03_used_Item_wires") && Gamepoint.Checked("loc02_zm03_used_Item_oil"))
                UIHintController.Instance.Hint("CLICK_button");
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
