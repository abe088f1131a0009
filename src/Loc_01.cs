using System;
using UnityEngine;

/// <summary>
/// The first location, the hall: Archie's close-up (zm_02) gives the light spell, the book close-up
/// (zm_01) the orb key, and the niche close-up (zm_03) opens the way to the minigame.
/// </summary>
public class Loc_01 : LocationBase
{
    [SerializeField]
    private zm_02 _zm02;

    private void Start()
    {
        base.Start();
        AddTimer(0.05f, () =>
        {
            AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_01_back", 0f, 0f, 0f, 1f);
        });
        // A new game opens with the tutorial question; its answer gives the first task and remark.
        if (!Gamepoint.Checked("tutorial_step0"))
        {
            UIController.Instance.UIDialogsController.ButtonTutorialAskShow();
        }
        // Archie stood up but was not talked to before leaving: he and his dialog zone come back.
        if (_zm02 != null && Gamepoint.Checked("Loc01_archi_standup") && !Gamepoint.Checked("loc01_cs01"))
        {
            _zm02.FadeInArchi();
        }
    }

    /// <summary>
    /// Ends tutorial step 1, 2 or 3 when the player does what it asks (a close-up opened, a close-up
    /// closed, Archie talked to) and starts the next of these steps half a second later.
    /// </summary>
    public void TutorStep(int step)
    {
        if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off && UIController.Instance.UITutorial.CurrentTutorialStep == step)
        {
            UIController.Instance.UITutorial.EndCurrentTutorialStep();
            if (step < 3)
            {
                AddTimer(0.5f, () => UIController.Instance.UITutorial.StartTutorialStep(step + 1));
            }
        }
    }

    /// <summary>
    /// Called when the light spell cutscene ends: tutorial step 4 (the hint button) follows after 1
    /// second, unless the tutorial is off or the step is done.
    /// </summary>
    public void Tutor4()
    {
        if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off && !Gamepoint.Checked("tutorial_step04"))
        {
            AddTimer(1f, () =>
            {
                UIController.Instance.UITutorial.StartTutorialStep(4);
            });
        }
    }

    /// <summary>
    /// Only with no zoom open. In story order: Archie's close-up, then Archie's dialog, the book
    /// close-up, the niche, the way to the minigame, and the map last.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_01" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
        {
            if (!Gamepoint.Checked("Loc01_archi_standup"))
            {
                UIHintController.Instance.Hint("zn_02");
            }
            else if (!Gamepoint.Checked("loc01_cs01") && _zm02 != null)
            {
                UIHintController.Instance.Hint(_zm02._dialogArchieZone.name);
            }
            else if (HintZm01())
            {
                UIHintController.Instance.Hint("zn_01");
            }
            else if (Gamepoint.Checked("loc01_zoom_item_orbkey") && !Gamepoint.Checked("loc01_zm03_usekey"))
            {
                UIHintController.Instance.Hint("zn_03");
            }
            else if (Gamepoint.Checked("loc01_zm03_usekey") && !Gamepoint.Checked("loc01_minigame_finish"))
            {
                // The exit to Loc_01_minigame that the pathfinding graph names.
                UIHintController.Instance.Hint("LocationSwitcher_2");
            }
            else
            {
                MapHint.HintMap("Loc_01");
            }
        }
    }

    /// <summary>
    /// Mirrors zm_01's own hint: the dark corner once the spell is given, then book, orb key and
    /// crystal.
    /// </summary>
    private bool HintZm01()
    {
        return (Gamepoint.Checked("loc01_cs01") && !Gamepoint.Checked("loc01_zm01_dark")) || !Gamepoint.Checked("loc01_zoom_book") || !Gamepoint.Checked("loc01_zoom_item_orbkey") || !Gamepoint.Checked("loc01_zoom_item_crystal");
    }
}
