/*
 * Drives one location scene from named progress flags in Gamepoint. On Start it queues looping
 * ambience, then reads the flags to choose which one-shot dialogs, cutscenes and objects to show,
 * and sets flags as each step completes. The shadow minigame flags (start, win, after death,
 * deactive) advance through a fixed sequence over several visits. The five rune flags open the
 * portal through CheckWinAllRuns. Hint picks one target from a fixed priority chain, using the
 * HintZm helpers, each of which reports whether a zoom still has a pending action.
 */
using UnityEngine;
using System;
using SmartLocalization;
using DG.Tweening;

public class Loc_08 : LocationBase
{  
    [SerializeField] private ObjectFader _finRuneLight;
    [SerializeField] private ObjectFader _MGplaceHolder;
    [SerializeField] private GameObject _shadow;
    [SerializeField] private UIInventoryItem _itemAdd;
    [SerializeField] private ObjectFader _cave;
    [SerializeField] private string _clickBBTLightShield;
    [SerializeField] private GameObject _PSPortal;
    [SerializeField] private GameObject Portal;
    [SerializeField] private GameObject PortalPS1;
    [SerializeField] private GameObject PortalPS2;

    protected void Start()
    {
        base.Start();
        // Creates the three looping audio sources after a 0.05 second timer rather than directly
        // in Start; the two tension layers get identical arguments.
        AddTimer(0.05f, () =>
        {
            AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_08_back", 0f, 0f, 0f, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20f, 30f, 0f, 10f, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20f, 30f, 0f, 10f, 1f);
        });
        // The flag is set before the text is shown, so the first-visit BBT appears only on the
        // first entry.
        if (!Gamepoint.Checked("loc08_first_time"))
        {
            Gamepoint.Check("loc08_first_time");
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_first_time");
        }
        // After the fishing set is used in zoom 03, the rune page 4 item dialog is offered on
        // every entry until its callback sets the _get flag.
        if (Gamepoint.Checked("loc08_zm03_use_item_fishing_set") && !Gamepoint.Checked("loc08_zm03_use_paper_rune_get"))
        {
            UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_paper_rune_4", () => { Gamepoint.Check("loc08_zm03_use_paper_rune_get"); });
        }
        // Fixing rune 2 triggers the shadow minigame. The cutscene callback shows the shadow,
        // clears the deactive flag, marks the minigame started, makes this location unavailable in
        // pathfinding and moves the player to Loc_07. Because loc08_start_mg is set only inside
        // the callback, re-entering before the callback runs plays the cutscene again.
        if (Gamepoint.Checked("loc08_zm02_fix_rune2") && !Gamepoint.Checked("loc08_start_mg"))
        {
            UIController.Instance.UICutsceneController.StartCutscene("shadow_attack", () =>
            {
                _shadow.SetActive(true);
                Gamepoint.Uncheck("loc08_deactive_mg");
                Gamepoint.Check("loc08_start_mg");
                UIController.Instance.pathfind.MakeLocationUnvaliable("Loc_08");
                UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_shadow_apears");
                UIController.Instance.GoTo("Loc_07");
            });
        }
        // While the minigame is started but not yet won, the shadow is shown on every visit.
        if (Gamepoint.Checked("loc08_start_mg") && !Gamepoint.Checked("loc08_win_mg"))
        {
            _shadow.SetActive(true);
        }
        // Before the minigame starts, the deactive flag is kept set. The shadow_attack callback
        // unchecks it and the shadow_Death callback sets it again.
        if (!Gamepoint.Checked("loc08_start_mg") && !Gamepoint.Checked("loc08_deactive_mg"))
        {
            Gamepoint.Check("loc08_deactive_mg");
        }
        // After a win the death cutscene plays once; its callback records loc08_after_death and
        // fades the cave in over 0.5 seconds.
        if (Gamepoint.Checked("loc08_win_mg") && !Gamepoint.Checked("loc08_after_death"))
        {
            UIController.Instance.UICutsceneController.StartCutscene("shadow_Death",  () =>
            {
                Gamepoint.Check("loc08_after_death");
                Gamepoint.Check("loc08_deactive_mg");
                UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_finish_mg");
                _cave.FadeInByTime(0.5f);
            });
        }
        // Same pattern as the rune page 4 dialog: it is offered until its callback sets
        // loc08_zm01_item_rune_page_2, a flag that HintZm02C2 then reads.
        if (Gamepoint.Checked("loc08_zm01_use_spell_second") && !Gamepoint.Checked("loc08_zm01_item_rune_page_2"))
        {
            UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_paper_rune_2", () => { Gamepoint.Check("loc08_zm01_item_rune_page_2"); });
        }
        // Once the runes are won, only Portal is reactivated here; PortalPS1 and PortalPS2 are
        // switched on only inside CheckWinAllRuns.
        if (Gamepoint.Checked("loc08_runes_win"))
        {
            Portal.SetActive(true);
            if (!Gamepoint.Checked("loc08_PortalEnabled"))
            {
                Gamepoint.Check("loc08_PortalEnabled");
            }
        }
        // The five rune flags are rechecked on each entry, so the portal opens on the first entry
        // after all five are set.
        if (!Gamepoint.Checked("loc08_runes_win"))
        {
            CheckWinAllRuns();
        }
    }

    public void BBT_portal()
    {
        UIController.Instance.UIBBTController.ShowBBT("loc08_bbt_portal");
    }

    /// <summary>
    /// The item name argument is not read; the call only moves the player to Loc_07.
    /// </summary>
    public void UseItemLightShield(string _itm)
    {
        UIController.Instance.GoTo("Loc_07");
    }

    /// <summary>
    /// Requires all five loc08_zm02_fix_rune flags and does nothing if any one is missing. On
    /// success it shows the portal and its two extra objects, records loc08_runes_win and makes
    /// Loc_08_1 reachable in pathfinding.
    /// </summary>
    public void CheckWinAllRuns()
    {
        if (Gamepoint.Checked("loc08_zm02_fix_rune5") && Gamepoint.Checked("loc08_zm02_fix_rune4") && Gamepoint.Checked("loc08_zm02_fix_rune3") && Gamepoint.Checked("loc08_zm02_fix_rune2") && Gamepoint.Checked("loc08_zm02_fix_rune1"))
        {
            Portal.SetActive(true);
            PortalPS1.SetActive(true);
            PortalPS2.SetActive(true);
            Gamepoint.Check("loc08_runes_win");
            UIController.Instance.pathfind.MakeLocationAvaliable("Loc_08_1");
        }
    }

    /// <summary>
    /// Runs only in the Loc_08 scene and only when no zoom is open. The first true branch wins, so
    /// zoom 01 outranks zoom 03, which outranks rune columns 1 to 5. Zoom hints are suppressed
    /// while the minigame is running (started but not won). In that state an inventory hint is
    /// given instead, if the light shield flag is set. With nothing else pending, a won rune puzzle
    /// points to Loc_08_1; otherwise the map hint is shown.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_08"&&UIController.Instance.UiZoomController.CurrentOpenedZoom==null)
        {
            if (HintZm01() && (!Gamepoint.Checked("loc08_start_mg") || Gamepoint.Checked("loc08_win_mg")))
            {
                UIHintController.Instance.Hint("zn_01");
            }
            else if (HintZm03() && (!Gamepoint.Checked("loc08_start_mg") || Gamepoint.Checked("loc08_win_mg")))
            {
                UIHintController.Instance.Hint("zn_03");
            }
            else if (HintZm02C1() && (!Gamepoint.Checked("loc08_start_mg") || Gamepoint.Checked("loc08_win_mg")))
            {
                UIHintController.Instance.Hint("zn_02_column_1");
            }
            else if (HintZm02C2() && (!Gamepoint.Checked("loc08_start_mg") || Gamepoint.Checked("loc08_win_mg")))
            {
                UIHintController.Instance.Hint("zn_02_column_2");
            }
            else if (HintZm02C3() && (!Gamepoint.Checked("loc08_start_mg") || Gamepoint.Checked("loc08_win_mg")))
            {
                UIHintController.Instance.Hint("zn_02_column_3");
            }
            else if (HintZm02C4() && (!Gamepoint.Checked("loc08_start_mg") || Gamepoint.Checked("loc08_win_mg")))
            {
                UIHintController.Instance.Hint("zn_02_column_4");
            }
            else if (HintZm02C5() && (!Gamepoint.Checked("loc08_start_mg") || Gamepoint.Checked("loc08_win_mg")))
            {
                UIHintController.Instance.Hint("zn_02_column_5");
            }
            else if (Gamepoint.Checked("loc08_start_mg") && !Gamepoint.Checked("loc08_win_mg") && Gamepoint.Checked("zt_light_shield_item_light_shield"))
            {
                UIHintController.Instance.HintInventory("Item_light_shield", "Skip_MG_temp");
            }
            else if (Gamepoint.Checked("loc08_runes_win"))
            {
                UIHintController.Instance.Hint("GO_loc_08_1");
            }
            else
            {
                MapHint.HintMap("Loc_08");
            }
        }
    }

    /// <summary>
    /// True while zoom 01 has work left: the sphere is not yet taken, the ring is not yet taken
    /// once both key flags are set, or the second spell is not yet used. Example: with the sphere
    /// taken, the ring pending but the loc07 key flag missing, and the second spell used, the
    /// result is false.
    /// </summary>
    bool HintZm01()
    {
        if (!Gamepoint.Checked("loc08_zm01_item_fountain_sphere"))
        {
            return true;
        }else if (Gamepoint.Checked("loc08_zm03_item_key_loc_08") && Gamepoint.Checked("loc07_HO_WIN_Add_Item_key") && !Gamepoint.Checked("loc08_zm01_item_diamond_ring"))
        {
            return true;
        }
        else if (!Gamepoint.Checked("loc08_zm01_use_spell_second"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Same shape for zoom 03: it is true if the key or card is missing, if rune page 3 is missing
    /// once loc09_zm03_item_brush is set, or if the fishing set is unused once its zt flag is set.
    /// </summary>
    bool HintZm03()
    {
        if (!Gamepoint.Checked("loc08_zm03_item_key_loc_08"))
        {
            return true;
        }
        else if (!Gamepoint.Checked("loc08_zm03_item_card"))
        {
            return true;
        }
        else if (!Gamepoint.Checked("loc08_zm03_item_paper_rune_3")&&Gamepoint.Checked("loc09_zm03_item_brush"))
        {
            return true;
        }
        else if (!Gamepoint.Checked("loc08_zm03_use_item_fishing_set") && Gamepoint.Checked("zt_fishing_set_item_fishing_set"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Each column helper is true when its rune is not yet fixed but a prerequisite flag is set.
    /// Columns 1 to 3 check rune page flags; columns 4 and 5 check the fishing set use and loc07
    /// minigame flags instead.
    /// </summary>
    bool HintZm02C1()
    {
        if (!Gamepoint.Checked("loc08_zm02_fix_rune1")&& Gamepoint.Checked("loc08_zt_item_rune_page_1"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    bool HintZm02C2()
    {
        if (!Gamepoint.Checked("loc08_zm02_fix_rune2") && Gamepoint.Checked("loc08_zm01_item_rune_page_2"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    bool HintZm02C3()
    {
        if (!Gamepoint.Checked("loc08_zm02_fix_rune3") && Gamepoint.Checked("loc08_zm03_item_paper_rune_3"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    bool HintZm02C4()
    {
        if (!Gamepoint.Checked("loc08_zm02_fix_rune4") && Gamepoint.Checked("loc08_zm03_use_item_fishing_set"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    bool HintZm02C5()
    {
        if (!Gamepoint.Checked("loc08_zm02_fix_rune5") && Gamepoint.Checked("loc07_MG_item_paper_rune_5"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
