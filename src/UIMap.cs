/*
 * Builds the location map. Each LocBtn ties a scene name to its button, a current-location arrow,
 * a task marker and a check mark. Start sets each button's interactability from pathfinding,
 * points the arrow at the scene the player is in, marks locations that MapHint reports as having
 * tasks, and then locks the first two buttons. During the tutorial window between steps 17 and 18,
 * only buttons 2 and 3 stay usable, and TutorialStep18 closes that window. SelectLevel travels to
 * another scene, or shows a line if the player is already there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LocBtn {
    public string LevelName;
    public Button LevelButton;
    public Image arrow;
    public Image task;    
    public Image checkMark;

    /// <summary>
    /// The check mark lights when every listed gamepoint is checked. An empty list also lights it,
    /// since 0 equals a count of 0.
    /// </summary>
    public List<string> checkVarLoc = new List<string>();
}

public class UIMap : MonoBehaviourEx {
    public List<LocBtn> buttons;

    private bool blockGo;

    public GameObject tutorialZone;

    public void Start() {
        List<string> taskLocations = new List<string>();
        // Markers come only from the profile's _tasks flag; without it, the list stays empty and
        // no marker shows.
        if (ProfileManager.Instance.CurrentProfile._tasks)
            taskLocations = MapHint.MapExclamationMark();
        
        foreach (LocBtn locBtn in buttons) {
            locBtn.LevelButton.interactable = UIController.Instance.pathfind.CheckLocationAvaliable(locBtn.LevelName);
            locBtn.task.enabled = false;
            // The current scene name is split on underscores. The first two parts form the key,
            // and a third part is kept only if it is "1". For example, "Loc_05_1" stays
            // "Loc_05_1", while "Loc_05_2" becomes "Loc_05". Names with fewer than two parts throw
            // here.
            string[] levelNames = Application.loadedLevelName.Split(Convert.ToChar("_"));
            string loc = levelNames[0] + "_" + levelNames[1];
            if (levelNames.Length > 2 && levelNames[2] == "1")
                loc = levelNames[0] + "_" + levelNames[1] + "_" + levelNames[2];
            if (loc == locBtn.LevelName) {
                locBtn.arrow.enabled = true;
            } else {
                locBtn.arrow.enabled = false;
            }

            if (taskLocations != null)
                foreach (string taskLocation in taskLocations) {                    
                    // Matching is by substring, so a "Loc_05_1" task also contains "Loc_05". The
                    // two skips keep sub-location tasks from marking the parent button. Locked
                    // buttons never get a marker.
                    if (locBtn.LevelButton.interactable && taskLocation.Contains(locBtn.LevelName)) {
                        if (taskLocation.Contains("Loc_05_1") && locBtn.LevelName == "Loc_05")
                            continue;
                        if (taskLocation.Contains("Loc_08_1") && locBtn.LevelName == "Loc_08")
                            continue;
                        locBtn.task.enabled = true;
                    }
                }
            // These run on every pass of the loop but give the same result as running once.
            // Buttons 0 and 1 end up locked whatever pathfinding says, so at least two buttons
            // must exist.
            CheckMarkLevel();
            buttons[0].LevelButton.interactable = false;
            buttons[1].LevelButton.interactable = false;
        }

        // In this window, every button is locked, then buttons 2 and 3 are reopened and step 18 is
        // shown.
        if (ProfileManager.Instance.CurrentProfile.tutorial != 0 && GamepointManager.Instance.Checked("tutorial_step17") && !GamepointManager.Instance.Checked("tutorial_step18")) {
            foreach (LocBtn b in buttons) {
                b.LevelButton.interactable = false;
            }

            tutorialZone.SetActive(true);
            buttons[2].LevelButton.interactable = true;
            buttons[3].LevelButton.interactable = true;            

            UIController.Instance.UITutorial.StartTutorialStep(18);
        }
    }

    public void TutorialStep18() {
        // Outside the step 17 to 18 window this does nothing. Disabling the tutorial waits 0.5 s,
        // after the step is ended.
        if (ProfileManager.Instance.CurrentProfile.tutorial != 0 && GamepointManager.Instance.Checked("tutorial_step17") && !GamepointManager.Instance.Checked("tutorial_step18")) {
            tutorialZone.SetActive(false);
            UIController.Instance.UITutorial.EndCurrentTutorialStep();

            AddTimer(0.5f, delegate {
                UIController.Instance.UITutorial.DisableTutorial();
            });
        }
    }

    public void CheckMarkLevel() {
        foreach (LocBtn locBtn in buttons) {
            int checkedCount = 0;
            locBtn.checkMark.enabled = false;
            foreach (string gamepoint in locBtn.checkVarLoc) {
                if (GamepointManager.Instance.Checked(gamepoint)) {
                    checkedCount++;
                }
            }

            if (checkedCount == locBtn.checkVarLoc.Count) {
                locBtn.checkMark.enabled = true;
            }
        }
    }

    public void SelectLevel(string locationName) {
        // This is an exact comparison with the loaded scene name.
        if (Application.loadedLevelName != locationName) {
            UIController.Instance.GoTo(locationName);
            AddTimer(0.5f, delegate {
                UIController.Instance.UIDialogsController.SwitchDialog(null);
            });
        } else {
            UIController.Instance.UIBBTController.ShowBBT("id_im_here_map");
        }
    }
}
