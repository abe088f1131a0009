/*
 * Runs the Loc_09 scene. Start starts the ambient loops, shows a one-time intro message, hands
 * over the fishing hook after the hidden-object scene is won, and shows particles on the
 * hidden-object entrance once the window key is used. Hint walks the four zones in order through
 * the HintZm helpers, then the hidden-object scene, then the map. Each helper returns true while
 * its zone still has an item to take or an owned item to use.
 */
using UnityEngine;
using System;

public class Loc_09 : LocationBase
{
    [SerializeField] private GameObject _HOparticles;

    private void Start()
    {
        base.Start();

        AddTimer(0.05f, () =>
        {
            AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_09_back", 0f, 0f, 0f, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20f, 30f, 0f, 10f, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20f, 30f, 0f, 10f, 1f);
        });

        // The flag is set before the message, so the message shows only on the first Start that
        // finds the flag unset.
        if (!Gamepoint.Checked("loc09_first_time"))
        {
            Gamepoint.Check("loc09_first_time");
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc09_first_time");
        }

        // Reward for winning the HO scene. The dialog callback sets the flag, so the reward is
        // offered again on later visits until the dialog completes.
        if (Gamepoint.Checked("loc09_HO1_WIN") && !Gamepoint.Checked("loc05_1_item_fishing_root"))
        {
            UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_fishing_hook", () => Gamepoint.Check("loc05_1_item_fishing_root"));
        }

        // The particles show only between unlocking the HO with the window key and winning it.
        if (!Gamepoint.Checked("loc09_HO1_WIN") && Gamepoint.Checked("loc09_zm02_use_item_window_key"))
        {
            _HOparticles.SetActive(true);
        }
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_09" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
        {
            if (HintZm01())
                UIHintController.Instance.Hint("zn_01");

            else if (HintZm02())
                UIHintController.Instance.Hint("zn_02");

            else if (HintZm03())
                UIHintController.Instance.Hint("zn_03");

            else if (HintZm04())
                UIHintController.Instance.Hint("zn_04");

            else if (Gamepoint.Checked("loc09_zm02_use_item_window_key") && !Gamepoint.Checked("loc09_HO1_WIN"))
                UIHintController.Instance.Hint("GO_loc_09_HO");

            else
                MapHint.HintMap("Loc_09");
        }
    }

    /// <summary>
    /// Zone 4 chain: safe handle, then the sledgehammer once the hammer head from Loc_10 is held,
    /// then bolt 2, then the rail lever.
    /// </summary>
    private bool HintZm04()
    {
        if (!Gamepoint.Checked("loc09_zm04_item_safe_handle"))
            return true;
        
        if (Gamepoint.Checked("loc10_item_hammer_head") && !Gamepoint.Checked("loc09_zm04_use_item_sledgehammer"))
            return true;
        
        if (Gamepoint.Checked("loc09_zm04_use_item_sledgehammer") && !Gamepoint.Checked("loc09_zm04_item_bolt2"))
            return true;
        
        if (Gamepoint.Checked("loc09_zm04_item_bolt2") && !Gamepoint.Checked("loc09_zm04_item_rail_lever"))
            return true;

        return false;
    }

    private bool HintZm01()
    {
        if (!Gamepoint.Checked("loc09_zm01_item_master_key"))
            return true;
        
        if (!Gamepoint.Checked("loc09_zm01_use_item_eagle_claw") && Gamepoint.Checked("loc06_zm02_item_eagle_claw"))
            return true;
        
        if (Gamepoint.Checked("loc09_zm01_use_item_eagle_claw") && !Gamepoint.Checked("loc09_zm01_item_raw_diamond"))
            return true;

        return false;
    }

    private bool HintZm02()
    {
        if (!Gamepoint.Checked("loc09_zm02_use_item_window_key") && Gamepoint.Checked("zt_parcel_item_window_key"))
            return true;
        
        return false;
    }

    /// <summary>
    /// Zone 3 chain: brush, then the clippers once obtained in Loc_10 zoom 4, then parcel 3, then
    /// the prism.
    /// </summary>
    private bool HintZm03()
    {
        if (!Gamepoint.Checked("loc09_zm03_item_brush"))
            return true;
        
        if (!Gamepoint.Checked("loc09_zm03_use_item_clippers") && Gamepoint.Checked("loc10_zm04_item_clippers"))
            return true;
        
        if (Gamepoint.Checked("loc09_zm03_use_item_clippers") && !Gamepoint.Checked("loc09_zm03_item_zt_parcel_3"))
            return true;
        
        if (Gamepoint.Checked("loc09_zm03_item_zt_parcel_3") && !Gamepoint.Checked("loc09_zm03_item_prism"))
            return true;

        return false;
    }
}
