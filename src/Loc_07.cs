/*
 * Runs the Loc_07 cellar location. Start plays ambient audio, restores visuals from game points
 * and may reopen a pending reward dialog or send the player back into the Loc_08_MG minigame.
 * Player actions light the room with a spell and a torch, pick up a hook, play an explosion
 * cutscene and use the light shield to enter Loc_08_MG. Hint goes through a long ordered chain of
 * checks: direct actions first, then the five zooms through the HintZm helpers, then the
 * hidden-object scene and the shield, and finally the map.
 */
using System;
using UnityEngine;

public class Loc_07 : LocationBase
{
    [SerializeField]
    private ObjectFader _dark_with_torch;

    [SerializeField]
    private ObjectFader _dark;

    [SerializeField]
    private GameObject _HOparticles;

    [SerializeField]
    private GameObject globe_close;

    [SerializeField]
    private GameObject _Smoke;

    [SerializeField]
    private GameObject _Smoke_1;

    /// <summary>
    /// The ambient sources start on a 0.05 s timer instead of directly. The flag blocks below run
    /// in order, so later blocks can override earlier ones. Example: the key reward is granted but
    /// its dialog is not yet confirmed, and the globe part is used. The block at 485 turns
    /// particles on and the globe off, and then the block at 495 turns the particles off and the
    /// globe back on.
    /// </summary>
    private void Start()
    {
        base.Start();
        base.AddTimer(0.05f, delegate
        {
            AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_07_back", 0f, 0f, 0f, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20f, 30f, 0f, 10f, 1f);
            AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20f, 30f, 0f, 10f, 1f);
        });
        if (!this.Gamepoint.Checked("loc07_first_time"))
        {
            this.Gamepoint.Check("loc07_first_time");
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_first_time");
        }
        // The key reward is granted but its dialog was not confirmed. This reopens the dialog, and
        // confirming it records loc07_HO_WIN.
        if (this.Gamepoint.Checked("loc07_HO_WIN_Add_Item_key") && !this.Gamepoint.Checked("loc07_HO_WIN"))
        {
            UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_camp_chest_key_loc08", delegate
            {
                this.Gamepoint.Check("loc07_HO_WIN");
            });
        }
        // The shield was used but the minigame is not won, so the player is sent straight back
        // into Loc_08_MG.
        if (this.Gamepoint.Checked("loc07_use_light_shield") && !this.Gamepoint.Checked("loc08_win_mg"))
        {
            UIController.Instance.GoTo("Loc_08_MG");
        }
        if (!this.Gamepoint.Checked("loc07_HO_WIN") && this.Gamepoint.Checked("loc07_zm03_use_globe_part"))
        {
            this._HOparticles.SetActive(true);
            this.globe_close.SetActive(false);
        }
        // Smoke stays visible from the start of the Loc_08 minigame until it is won.
        if (this.Gamepoint.Checked("loc08_start_mg") && !this.Gamepoint.Checked("loc08_win_mg"))
        {
            this._Smoke.SetActive(true);
            this._Smoke_1.SetActive(true);
        }
        if (this.Gamepoint.Checked("loc07_HO_WIN_Add_Item_key"))
        {
            this._HOparticles.SetActive(false);
            this.globe_close.SetActive(true);
        }
    }

    /// <summary>
    /// Works only with the "first" spell. Input is locked for 3 s. At 1.5 s the light objects fade
    /// in, the point is recorded and the spell item is dropped. The light effect clone is created
    /// immediately.
    /// </summary>
    public void UseSpellTorch()
    {
        if (this.CursorItem("first"))
        {
            UIController.Instance.controlEnabled = false;
            base.AddTimer(3f, delegate
            {
                UIController.Instance.controlEnabled = true;
            });
            base.AddTimer(1.5f, delegate
            {
                this.FadeIn("gaff2", 0.5f);
                this.FadeIn("back_candle_01", 0.5f);
                this.Gamepoint.Check("loc07_use_spell_first");
                UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
            });
            GameObject effect = UnityEngine.Object.Instantiate<GameObject>(UIController.Instance.transform.transform.FindChild("Canvas/Effects/MagicLightRight").gameObject);
            effect.SetActive(true);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_useSpellTorch");
        }
    }

    /// <summary>
    /// The accepted item name comes from the caller. Lighting removes the _dark overlay and records
    /// loc07_item_lit_torch, which every HintZm helper requires.
    /// </summary>
    public void UseItemTorch(string _item)
    {
        if (this.CursorItem(_item))
        {
            this._dark.FadeOutByTime(0.5f);
            this.Gamepoint.Check("loc07_item_lit_torch");
            UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_torch_main", 0.8f, false);
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_light_on");
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_useTorch");
        }
    }

    public void Item_hook()
    {
        this.Gamepoint.Check("loc07_item_long_hook");
    }

    public void BBT_click_dark()
    {
        UIController.Instance.UIBBTController.ShowBBT("loc01_zm1_useSpell_none1");
    }

    /// <summary>
    /// The cutscene completion callback does nothing.
    /// </summary>
    public void Explosion()
    {
        UIController.Instance.UICutsceneController.StartCutscene("Cellar_Explosion", delegate
        {
        });
    }

    /// <summary>
    /// Consumes the shield and switches to Loc_08_MG. It also unlocks Loc_08 on the map and records
    /// loc07_use_light_shield, the flag Start uses to send the player back while the minigame is
    /// unwon.
    /// </summary>
    public void UseLightShield(string _itm)
    {
        if (this.CursorItem(_itm))
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            UIController.Instance.GoTo("Loc_08_MG");
            UIController.Instance.pathfind.MakeLocationAvaliable("Loc_08");
            this.Gamepoint.Check("loc07_use_light_shield");
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_useLightShield");
        }
    }

    /// <summary>
    /// Runs only in Loc_07 with no zoom open. The first matching branch wins, in progress order.
    /// The light spell comes first, then the hook, then the torch if it was lit in loc05. Zooms 01
    /// to 05 follow, then the hidden-object scene, then the light shield. If nothing matches, it
    /// falls back to the map hint.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_07" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
        {
            if (!this.Gamepoint.Checked("loc07_use_spell_first"))
            {
                UIHintController.Instance.HintMagic("SPELL_torch");
            }
            else if (!this.Gamepoint.Checked("loc07_item_long_hook") && this.Gamepoint.Checked("loc07_use_spell_first"))
            {
                UIHintController.Instance.Hint("Item_hook");
            }
            else if (!this.Gamepoint.Checked("loc07_item_lit_torch") && this.Gamepoint.Checked("loc07_item_long_hook") && this.Gamepoint.Checked("loc05_zm02_item_lit_torch"))
            {
                UIHintController.Instance.HintInventory("Item_lit_torch", "USE_item_lit_torch");
            }
            else if (this.HintZm01())
            {
                UIHintController.Instance.Hint("zn_01");
            }
            else if (this.HintZm02())
            {
                UIHintController.Instance.Hint("zn_02");
            }
            else if (this.HintZm03())
            {
                UIHintController.Instance.Hint("zn_03");
            }
            else if (this.HintZm04())
            {
                UIHintController.Instance.Hint("zn_04");
            }
            else if (this.HintZm05())
            {
                UIHintController.Instance.Hint("zn_05");
            }
            else if (!this.Gamepoint.Checked("loc07_HO_WIN_Add_Item_key") && this.Gamepoint.Checked("loc07_zm03_use_globe_part"))
            {
                UIHintController.Instance.Hint("Go_HO");
            }
            else if (this.Gamepoint.Checked("loc08_start_mg") && this.Gamepoint.Checked("zt_light_shield_item_light_shield") && !this.Gamepoint.Checked("loc08_win_mg"))
            {
                UIHintController.Instance.HintInventory("Item_light_shield", "loc_08_MG_Shadow");
            }
            else
            {
                MapHint.HintMap("Loc_07");
            }
        }
    }

    /// <summary>
    /// True when the safe handle from loc09 is held but not yet used in zoom 01, with the torch
    /// lit.
    /// </summary>
    private bool HintZm01()
    {
        return !this.Gamepoint.Checked("loc07_zm01_use_valve") && this.Gamepoint.Checked("loc09_zm04_item_safe_handle") && this.Gamepoint.Checked("loc07_item_lit_torch");
    }

    /// <summary>
    /// Three stages of the bottle task, each needing the previous point and a lit torch. The stages
    /// are: bottle picked up in loc06 but not used, bottle used but not ready, and ready but the
    /// full bottle not yet taken.
    /// </summary>
    private bool HintZm02()
    {
        return (!this.Gamepoint.Checked("loc07_zm02_item_full_bottle") && this.Gamepoint.Checked("loc07_zm02_ready_bottle") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_zm02_ready_bottle") && this.Gamepoint.Checked("loc07_zm02_use_item_empty_bottle") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_zm02_use_item_empty_bottle") && this.Gamepoint.Checked("loc06_zm04_item_empty_bottle") && this.Gamepoint.Checked("loc07_item_lit_torch"));
    }

    /// <summary>
    /// True when the globe part from loc05 is held but not yet placed in zoom 03, with the torch
    /// lit.
    /// </summary>
    private bool HintZm03()
    {
        return !this.Gamepoint.Checked("loc07_zm03_use_globe_part") && this.Gamepoint.Checked("loc05_zm03_item_globe_part") && this.Gamepoint.Checked("loc07_item_lit_torch");
    }

    /// <summary>
    /// Each clause pairs an unfinished step in zoom 04 with its prerequisite, and every clause
    /// needs the lit torch. Example: pink powder scooped in loc06 zoom 04 but not yet used here
    /// makes the fifth clause true, so zn_04 is hinted.
    /// </summary>
    private bool HintZm04()
    {
        return (!this.Gamepoint.Checked("loc07_zm04_item_scoop") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_zm04_item_glue") && this.Gamepoint.Checked("loc07_zm04_item_master_key") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_zm04_item_explosive") && this.Gamepoint.Checked("loc07_zm04_use_full_bottle") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_zm04_item_master_key") && this.Gamepoint.Checked("loc09_zm01_item_master_key") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_zm04_use_powder_pink") && this.Gamepoint.Checked("loc06_zm04_using_item_scoop") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_zm04_use_powder_green") && this.Gamepoint.Checked("loc07_zm04_use_powder_pink") && this.Gamepoint.Checked("loc06_zm05_item_powder_green") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_zm04_use_full_bottle") && this.Gamepoint.Checked("loc07_zm04_use_powder_green") && this.Gamepoint.Checked("loc07_zm02_use_item_empty_bottle") && this.Gamepoint.Checked("loc07_item_lit_torch"));
    }

    /// <summary>
    /// Three steps in order: explosive made in zoom 04 but not placed, explosive placed and fuses
    /// from loc04 held but not used, and fuses used but the torch not yet applied.
    /// </summary>
    private bool HintZm05()
    {
        return (!this.Gamepoint.Checked("loc07_zm05_item_explosive") && this.Gamepoint.Checked("loc07_zm04_item_explosive") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_use_item_fuses") && this.Gamepoint.Checked("loc07_zm05_item_explosive") && this.Gamepoint.Checked("loc04_item_fuses_loc07") && this.Gamepoint.Checked("loc07_item_lit_torch")) || (!this.Gamepoint.Checked("loc07_use_item_torch") && this.Gamepoint.Checked("loc07_use_item_fuses") && this.Gamepoint.Checked("loc07_item_lit_torch"));
    }
}
