/*
 * Drives a Loc_06 zoom with a rug hatch, three layers of paper debris and two pickups. Using the
 * wretched key briefly shows the key in its lock, then after 0.6 s swaps the closed-rug visuals
 * for open ones, both in the zoom and in the matching location objects. Each CleanPaper call
 * removes the next debris layer, and game points remember how many layers are gone. Picking the
 * eagle claw closes the zoom, and Hint walks the same points to suggest the next step.
 */
using System;
using UnityEngine;

public class Loc_06_z02 : ZoomBase
{
    [SerializeField]
    private ObjectFader _openRug;

    [SerializeField]
    private ObjectFader _closeRug;

    [SerializeField]
    private ObjectFader _openRugLocation;

    [SerializeField]
    private ObjectFader _closeRugLocation;

    [SerializeField]
    private ObjectFader _papergroup_1;

    [SerializeField]
    private ObjectFader _papergroup_2;

    [SerializeField]
    private ObjectFader _papergroup_3;

    [SerializeField]
    private ObjectFader[] _papersLoc;

    /// <summary>
    /// The caller passes lockKey, the fader that shows the key sitting in the lock. It fades in now
    /// and fades out in the timer, together with the rug swap. The rug point is recorded right
    /// away, outside the timer, so hint checks already see the hatch as open during the 0.6 s
    /// animation.
    /// </summary>
    public void UseWpetchedKey(ObjectFader lockKey)
    {
        if (this.CursorItem("Item_wretched_key"))
        {
            lockKey.FadeInByTime(0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_use_wretched_key", 0.8f, false);
            base.AddTimer(0.6f, delegate
            {
                lockKey.FadeOutByTime(0.5f);
                this._openRug.FadeInByTime(0.5f);
                this._openRugLocation.FadeInByTime(0.5f);
                AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_hatch_opens", 0.8f, false);
                this._closeRug.FadeOutByTime(0.5f);
                this._closeRugLocation.FadeOutByTime(0.5f);
            });
            base.Gamepoint.Check("loc06_rug_opend");
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc06_zm02_UseWretchetKey");
        }
    }

    /// <summary>
    /// Layers go in a fixed order. The first call fades group 1 and _papersLoc[0], the second fades
    /// group 2 and _papersLoc[1], and every later call fades group 3 and _papersLoc[2]. _papersLoc
    /// therefore needs at least three entries. A fourth call simply repeats the third branch.
    /// </summary>
    public void CleanPaper()
    {
        if (!this.Gamepoint.Checked("loc06_zm02_cleanpaper_1"))
        {
            this._papergroup_1.FadeOutByTime(0.5f);
            this.Gamepoint.Check("loc06_zm02_cleanpaper_1");
            this._papersLoc[0].FadeOutByTime(0.5f);
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_move_trash", 0.8f, false);
        }
        else if (!this.Gamepoint.Checked("loc06_zm02_cleanpaper_2"))
        {
            this._papergroup_2.FadeOutByTime(0.5f);
            this.Gamepoint.Check("loc06_zm02_cleanpaper_2");
            this._papersLoc[1].FadeOutByTime(0.5f);
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_move_trash", 0.8f, false);
        }
        else
        {
            this._papergroup_3.FadeOutByTime(0.5f);
            this.Gamepoint.Check("loc06_zm02_cleanpaper_3");
            this._papersLoc[2].FadeOutByTime(0.5f);
        }
    }

    public void ItemBraceletParts()
    {
        this.Gamepoint.Check("loc06_zm02_item_bracelet_parts");
    }

    /// <summary>
    /// Records the pickup and closes the zoom 0.6 s later.
    /// </summary>
    public void ItemEagleClaw()
    {
        this.Gamepoint.Check("loc06_zm02_item_eagle_claw");
        base.AddTimer(0.6f, delegate
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
        });
    }

    /// <summary>
    /// Order of priority: bracelet parts while not taken, then the eagle claw once the rug is open,
    /// then the wretched key once it was picked up in loc08. If none applies, the player is told to
    /// close the zoom.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_06" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
        {
            if (!this.Gamepoint.Checked("loc06_zm02_item_bracelet_parts"))
            {
                UIHintController.Instance.Hint("ITEM_z2_bracelet_parts");
            }
            else if (!this.Gamepoint.Checked("loc06_zm02_item_eagle_claw") && this.Gamepoint.Checked("loc06_rug_opend"))
            {
                UIHintController.Instance.Hint("ITEM_z2_eagle_claw");
            }
            else if (!this.Gamepoint.Checked("loc06_rug_opend") && this.Gamepoint.Checked("loc08_1_item_wretched_key"))
            {
                UIHintController.Instance.HintInventory("Item_wretched_key", "USE_z2_wretched_key");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
