/*
 * Drives the Loc_02 scene itself. Start runs the LocationBase setup, schedules three looping
 * ambience sources, shows the opening bubble, adds a task and marks Loc_02 reachable for pathfind.
 * The public methods each show a speech bubble, start a tutorial step or run a cutscene, reading
 * Gamepoint flags that Loc_02_z1_Oil, Loc_02_z2_Locker, Loc_02_z3_Platform and Loc_02_z4_Gates
 * set. Hint turns the same flags into the next zone to point at, but only while no zoom is open,
 * because each zoom class answers hints for itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Loc_02 : LocationBase
{
    /// <summary>
    /// Position in _BBt_text for Zn_02_BBT. Its values run 0 through 5, so only the first six
    /// entries are ever shown.
    /// </summary>
    private int _bbtIndex;
    [SerializeField]
    private List<string> _BBt_text;
    [SerializeField]
    private Animator _loc_animator;

    public void BbtPipes()
    {
    }

    void Start()
    {
        // Runs LocationBase's own Start before the location-specific steps below.
        base.Start();
        // The three audio sources are created only after a 0.05 second timer, not during Start
        // itself.
        AddTimer(0.05f, () => 
        {
            AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_02_back", 0f, 0f, 0f, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20.0f, 30.0f, 0f, 10f, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20.0f, 30.0f, 0f, 10f, 1f);
        });
        UIController.Instance.UIBBTController.ShowBBT("loc02_bbt_on_start");
        UIController.Instance.UITaskController.AddTask("id_Task_03");
        UIController.Instance.pathfind.MakeLocationAvaliable("Loc_02");
        // Loc_02_z2_Locker.AddItemWires sets this flag and drives the cracks animators. Setting
        // the integer here puts the cracks back in that state when the scene is loaded again.
        if (Gamepoint.Checked("loc02_zm02_add_Item_wires"))
        {
            _loc_animator.SetInteger("cracks", 2);
        }
    }
    public void SparclesTutorial()
    {
        // Starts step 19 only after both platform repairs from Loc_02_z3_Platform are done, and
        // only while tutorial_step19 is not yet checked.
        if (Gamepoint.Checked("loc02_zm03_used_Item_wires") &&
            Gamepoint.Checked("loc02_zm03_used_Item_oil") &&
            !Gamepoint.Checked("tutorial_step19"))
            UIController.Instance.UITutorial.StartTutorialStep(19);
    }
    public void EndTutorial()
    {
        UIController.Instance.UITutorial.EndCurrentTutorialStep();
    }

    public void Zn_04_gatesBBT()
    {
        // The balcony video flag is set in Loc_02_z2_Locker.AvtoCloseZoom, so the gate bubble
        // changes once that cutscene has played.
        if (!Gamepoint.Checked("loc02_zm02_start_video_Balcony"))
        {
            UIController.Instance.UIBBTController.ShowBBT("loc02_bbt_gate_before_video");
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("loc02_bbt_gate_after_video");
        }
    }

    public void HO_BBT()
    {
        UIController.Instance.UIBBTController.ShowBBT("loc02_bbt_zone_ho");

    }
    public void Go_next()
    {
        // The scene load and the follow-up bubble run only in the callback, after the
        // platformAnimatic cutscene finishes.
        UIController.Instance.UICutsceneController.StartCutscene("platformAnimatic", () =>
        {
            Application.LoadLevel("Loc_02_HO");
            UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_aftervideo1");
        });
    }

    public void Zn_02_BBT()
    {
        // Shows the current entry and then advances. Example: with _bbtIndex at 5, entry 5 is
        // shown and the index wraps to 0, so the seventh call shows entry 0 again.
        UIController.Instance.UIBBTController.ShowBBT(_BBt_text[_bbtIndex]);
        if(_bbtIndex < 5)
        {
            _bbtIndex += 1;
        }
        else
        {
            _bbtIndex = 0;
        }
    }
    public void Cracks_BBT()
    {
        UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_cracks");
    }

    protected override void Hint(object sender, System.EventArgs e)
    {
        base.Hint(sender, e);
        // Runs only in Loc_02 with no zoom open. The branches are checked in order, and the first
        // unfinished step decides the hint.
        if (Application.loadedLevelName == "Loc_02" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
        {
            // Before the balcony video, every hint points at zn_02. After the video, a taken but
            // unused metal bar points at zn_04, and a chain not yet broken points at zn_01.
            if (!Gamepoint.Checked("loc02_zm02_start_video_Balcony"))
            {
                UIHintController.Instance.Hint("zn_02");
            }
            else if (!Gamepoint.Checked("loc02_zmm04_add_Item_MetalBar") && Gamepoint.Checked("loc02_zm02_add_Item_wrench"))
            {
                UIHintController.Instance.Hint("zn_04");
            }
            else if (!Gamepoint.Checked("loc02_zm01_used_item"))
            {
                UIHintController.Instance.Hint("zn_01");
            }
            else
            {
                // With the chain done, the remaining order is: take oil (zn_01), use the metal bar
                // and take the wires (zn_02), use oil or open the panel (zn_03), then Go_next.
                // Example: metal bar used, wires taken, panel not opened, oil already used gives
                // zn_03.
                if (!Gamepoint.Checked("loc02_zm02_add_Item_oil"))
                {
                    UIHintController.Instance.Hint("zn_01");
                }
                else if (!Gamepoint.Checked("loc02_zm02_used_Item_metal_bar") && Gamepoint.Checked("loc02_zm02_add_Item_oil"))
                {
                    UIHintController.Instance.Hint("zn_02");
                }
                else if (!Gamepoint.Checked("loc02_zm02_add_Item_wires") && Gamepoint.Checked("loc02_zm02_used_Item_metal_bar"))
                {
                    UIHintController.Instance.Hint("zn_02");
                }
                else if (Gamepoint.Checked("loc02_zm02_add_Item_oil") && !Gamepoint.Checked("loc02_zm03_used_Item_oil"))
                {
                    UIHintController.Instance.Hint("zn_03");
                }
                else if (!Gamepoint.Checked("loc02_zm03_click_1_use_wires") && Gamepoint.Checked("loc02_zm02_add_Item_wires"))
                {
                    UIHintController.Instance.Hint("zn_03");
                }
                else if (Gamepoint.Checked("loc02_zm03_click_1_use_wires") && Gamepoint.Checked("loc02_zm03_used_Item_oil"))
                {
                    UIHintController.Instance.Hint("Go_next");
                }
                else
                {
                    // Reached when none of the flag combinations above match.
                    MapHint.HintMap("Loc_02");
                }
            }
        }
    }
}
