/*
 * Drives the minigame overlay, which shows either a standard panel (reset and help buttons) or a
 * story panel (text, skip button and up to four page toggles). MinigameEnter opens the overlay,
 * stores the win callback, hides the inventory and map button, and may queue tutorial step 14 or
 * 15; MinigameExit undoes this. Skip and StorySkip route skip presses either to the win callback
 * or MinigameBase.StorySkip, or, inside the tutorial, to ending the current tutorial step. The
 * _isStandartMG flag is shared state: the IsStandartMG setter swaps panels at once, and
 * MinigameEnter reads it to pick the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using System;

public class UIMGController : MonoBehaviourEx {
    /// <summary>
    /// Invoked by Skip when a skip is ready. It is only replaced when MinigameEnter gets a non-null
    /// callback, so an earlier callback stays in place across entries that pass none.
    /// </summary>
    protected Action _winEvent;

    [SerializeField]
    private GameObject _standartGameobject;

    public Button _standartResetBtn;
    public Button _standartHelpBtn;

    private bool _isStandartMG = true;

    /// <summary>
    /// Choosing the story panel also hides the main UI buttons through UiButtons.HideButtons.
    /// </summary>
    public bool IsStandartMG {
        get {
            return _isStandartMG;
        }
        set {
            _isStandartMG = value;
            if (_isStandartMG) {
                _standartGameobject.SetActive(true);
                _storyGameobject.SetActive(false);
            } else {
                UIController.Instance.UiButtons.HideButtons();
                _storyGameobject.SetActive(true);
                _standartGameobject.SetActive(false);
            }
        }
    }

    [SerializeField]
    private GameObject _storyGameobject;

    public Text _storyText;
    public Button _storySkipBtn;
    public Image _storySkipBtnSlider;
    public Button _storyHelpBtn;

    public Toggle _storyPagecheck1;
    public Toggle _storyPagecheck2;
    public Toggle _storyPagecheck3;
    public Toggle _storyPagecheck4;

    [SerializeField]
    private GameObject[] _pageCheckGameobject;

    /// <summary>
    /// Turns on the toggle for pages 1 to 4; any other number changes nothing. Other toggles are
    /// left as they are.
    /// </summary>
    public void CheckPage(int page) {
        switch (page) {
            case 1:
                _storyPagecheck1.isOn = true;
                break;
            case 2:
                _storyPagecheck2.isOn = true;
                break;
            case 3:
                _storyPagecheck3.isOn = true;
                break;
            case 4:
                _storyPagecheck4.isOn = true;
                break;
        }
    }

    /// <summary>
    /// Turns on the first toggle that is off, in order 1 to 4. For example, with pages 1 and 2 on,
    /// page 3 is set. When all four are on, nothing changes.
    /// </summary>
    public void AutoCheckPage() {
        if (!_storyPagecheck1.isOn) {
            _storyPagecheck1.isOn = true;
            return;
        }
        if (!_storyPagecheck2.isOn) {
            _storyPagecheck2.isOn = true;
            return;
        }
        if (!_storyPagecheck3.isOn) {
            _storyPagecheck3.isOn = true;
            return;
        }
        if (!_storyPagecheck4.isOn) {
            _storyPagecheck4.isOn = true;
            return;
        }
    }

    /// <summary>
    /// Mirror of CheckPage; numbers outside 1 to 4 are ignored.
    /// </summary>
    public void UncheckPage(int page) {
        switch (page) {
            case 1:
                _storyPagecheck1.isOn = false;
                break;
            case 2:
                _storyPagecheck2.isOn = false;
                break;
            case 3:
                _storyPagecheck3.isOn = false;
                break;
            case 4:
                _storyPagecheck4.isOn = false;
                break;
        }
    }

    /// <param name="winEvent">Event to do after mg win</param>
    /// <param name="countCheck">Count of check</param>
    public virtual void MinigameEnter(string text = "", Action winEvent = null, int countCheck = 4) {
        if (winEvent != null) {
            _winEvent = winEvent;
        }
        UIController.Instance.UiButtons.ButtonShowMap(false);

        // Tutorial hints only run after loc01_minigameStart is checked. Step 14 is queued if its
        // gamepoint is unset; otherwise step 15 is queued if that one is unset. Either starts 0.5
        // s later.
        if (ProfileManager.Instance.CurrentProfile.tutorial != 0) {
            if (!GamepointManager.Instance.Checked("tutorial_step14") && GamepointManager.Instance.Checked("loc01_minigameStart")) {
                AddTimer(0.5f, delegate {
                    UIController.Instance.UITutorial.StartTutorialStep(14);
                });
            } else
            if (GamepointManager.Instance.Checked("tutorial_step14") && !GamepointManager.Instance.Checked("tutorial_step15") && GamepointManager.Instance.Checked("loc01_minigameStart")) {
                AddTimer(0.5f, delegate {
                    UIController.Instance.UITutorial.StartTutorialStep(15);
                });
            }
        }

        // The help text is assigned even when it is the empty default.
        MinigameBase.Instance.HelpText = text;

        UIController.Instance.ScreenFader.FadeOut(null);
        UIHintController.Instance.SetSkip(true);
        UIController.Instance.UIInventoryController.gameObject.SetActive(false);
        UIController.Instance.UIMGController.gameObject.SetActive(true);
        if (_isStandartMG) {
            _standartGameobject.SetActive(true);
            _storyGameobject.SetActive(false);
        } else {
            UIController.Instance.UiButtons.HideButtons();
            _storyGameobject.SetActive(true);
            _standartGameobject.SetActive(false);
            for (int i = 0; i < _pageCheckGameobject.Length; i++) {
                // Page objects at index countCheck or higher are hidden. For example, countCheck 2
                // with four objects hides indices 2 and 3. Lower indices are not re-enabled here.
                if (i > countCheck - 1) {
                    _pageCheckGameobject[i].SetActive(false);
                }
            }
        }
        UIHintController.Instance.Skip();
    }

    public virtual void ResetButton() {
        MinigameBase.Instance.ButtonReset();
    }

    /// <summary>
    /// With the tutorial off, the story skip runs only when the hint controller reports _skipReady.
    /// Otherwise a press is ignored while any tutorial step other than 15 is current. Between the
    /// step 14 and step 15 gamepoints it ends the current tutorial step (ending 14 queues 15).
    /// Outside that window it skips only if skip is ready.
    /// </summary>
    public virtual void StorySkip() {
        if (ProfileManager.Instance.CurrentProfile.tutorial == 0 && UIHintController.Instance._skipReady)
            MinigameBase.Instance.StorySkip();
        else {
            if (UIController.Instance.UITutorial.CurrentTutorialStep != null && UIController.Instance.UITutorial.CurrentTutorialStep != 15)
                return;            

            if (ProfileManager.Instance.CurrentProfile.tutorial != 0 && GamepointManager.Instance.Checked("tutorial_step14") && !GamepointManager.Instance.Checked("tutorial_step15")) {
                UIController.Instance.UITutorial.EndCurrentTutorialStep();
            } else if (UIHintController.Instance._skipReady) {
                MinigameBase.Instance.StorySkip();
            }
        }
    }

    /// <summary>
    /// Uses the win callback when one is stored and skipIsReady() is true. The tutorial fallback
    /// matches StorySkip, except its last branch calls MinigameBase.StorySkip without a readiness
    /// check.
    /// </summary>
    public void Skip() {
        if (_winEvent != null & UIHintController.Instance.skipIsReady()) {
            UIHintController.Instance.Skip();
            _winEvent();
        } else {
            if (UIController.Instance.UITutorial.CurrentTutorialStep != null && UIController.Instance.UITutorial.CurrentTutorialStep != 15)
                return;

            if (ProfileManager.Instance.CurrentProfile.tutorial != 0 && GamepointManager.Instance.Checked("tutorial_step14") && !GamepointManager.Instance.Checked("tutorial_step15")) {
                UIController.Instance.UITutorial.EndCurrentTutorialStep();
            } else {
                MinigameBase.Instance.StorySkip();
            }
        }
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void HelpBtn() {
    }

    public virtual void MinigameExit() {
        // The map button comes back only once loc03_into_chek has been checked.
        if (GamepointManager.Instance.Checked("loc03_into_chek"))
            UIController.Instance.UiButtons.ButtonShowMap(true);

        gameObject.SetActive(false);
        UIHintController.Instance.SetSkip(false);
        UIController.Instance.UIInventoryController.gameObject.SetActive(true);
        // Both panels are hidden, so the next MinigameEnter decides which one shows.
        _standartGameobject.SetActive(false);
        _storyGameobject.SetActive(false);
        UIController.Instance.UiButtons.ShowButtons();
    }
}
