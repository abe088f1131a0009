/*
 * Drives the Loc_08_1 scene. Start restores a fuse pickup that did not complete, starts the
 * ambient loops and, on the first visit only, plays two chained cutscenes before adding a task and
 * unlocking Loc_10. Hint points first to the wrench key, then to zone zn_01 while HintZm01 reports
 * work left there, and otherwise to the map. Progress is read from and written to Gamepoint flags,
 * which loc_08_1_zm01 also uses.
 */
using UnityEngine;
using System;

public class Loc_08_1 : LocationBase
{
    [SerializeField] private string _afterWowMomentGamepoint;

    private void Start()
    {
        base.Start();

        // Here the wrench flag is set but the lamp flag is not, so the delayed PickFuse in
        // loc_08_1_zm01 did not run. The dialog hands over the fuse and sets both flags, so this
        // branch cannot fire again.
        if (Gamepoint.Checked("loc08_1_z1_use_wrench") && !Gamepoint.Checked("loc08_1_z1_lamp_get"))
        {
            UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_fuse_loc_10", () => 
                {
                    Gamepoint.Check("loc08_1_z1_lamp_get");
                    Gamepoint.Check("loc08_1_z1_item_fuse_2");
                });
        }

        AddTimer(0.05f, () => 
            {
                AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_08_1_back", 0f, 0f, 0f, 1f);
                AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20f, 30f, 0f, 10f, 1f);
                AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20f, 30f, 0f, 10f, 1f);
            });

        // The flag is set only in the innermost callback. Leaving before both cutscenes finish
        // replays the whole sequence on the next Start.
        if (!Gamepoint.Checked(_afterWowMomentGamepoint))
        {
            UIController.Instance.pathfind.MakeLocationAvaliable("Loc_08_1");
            UIController.Instance.UICutsceneController.StartCutscene("Veronica_Shadow", () =>
                {
                    UIController.Instance.UICutsceneController.StartCutscene("loc_8_dialog", () =>
                        {
                            Gamepoint.Check(_afterWowMomentGamepoint);
                            UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_1_first_time");
                            UIController.Instance.UITaskController.AddTask("id_Task_07");
                            UIController.Instance.pathfind.MakeLocationAvaliable("Loc_10");
                        });
                });
        }
    }

    public void ItemWretchetKey(string _gamepoint)
    {
        Gamepoint.Check(_gamepoint);
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_08_1" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
        {            
            if (!Gamepoint.Checked("loc08_1_item_wretched_key"))
                UIHintController.Instance.Hint("ITEM_wretched_key");

            else if (HintZm01())
                UIHintController.Instance.Hint("zn_01");

            else
                MapHint.HintMap("Loc_08_1");
        }
    }

    /// <summary>
    /// True while the horn is untaken, or while the fuse is untaken once the wrench is held or
    /// already used. Together these cover the same cases as the branches in loc_08_1_zm01.Hint.
    /// </summary>
    private bool HintZm01()
    {
        if (!Gamepoint.Checked("loc08_1_z1_item_horn"))
            return true;
        
        if (!Gamepoint.Checked("loc08_1_z1_item_fuse_2") && Gamepoint.Checked("zt_item_wrench_2"))
            return true;
        
        if (Gamepoint.Checked("loc08_1_z1_use_wrench") && !Gamepoint.Checked("loc08_1_z1_item_fuse_2"))
            return true;

        return false;
    }
}
