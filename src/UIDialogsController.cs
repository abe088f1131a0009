/*
 * Tracks one modal dialog at a time and sends the menu, map, options, quit, item, minigame help
 * and tutorial prompt buttons through SwitchDialog. SwitchDialog fades CanvasGroups over 0.5 s
 * each way and switches their interactable and blocksRaycasts flags together with the fade. During
 * these transitions it also turns UIController's controlEnabled off and back on.
 * CurrentOpenedDialog is the shared state, and its setter activates the new GameObject and
 * deactivates the old one. Many handlers first check the profile's tutorial flag, the current
 * tutorial step and GamepointManager points, so one button can open a dialog, end a tutorial step
 * or do nothing, depending on tutorial progress.
 */
using DG.Tweening;
using SmartLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

public class UIDialogsController : MonoBehaviourEx {

    [SerializeField] private GameObject _menuDialog;
    public GameObject GetMenuDilaog() {
        return _menuDialog;
    }

    [SerializeField] private Options _optionsDialog;
    [SerializeField] private GameObject _quitDialog;
    [SerializeField] private GameObject _difficultyDialog;
    [SerializeField] private GameObject _difficultyCustomDialog;
    [SerializeField] private GameObject _dialogItems;
    [SerializeField] private Image _itemImage;
    [SerializeField] private GameObject _itemImageObj;
    [SerializeField] private GameObject _itemClick;
    [SerializeField] private GameObject _click;
    [SerializeField] private CanvasGroup _endDialog;
    [SerializeField] private GameObject _mgHelp;
    [SerializeField] private GameObject _map;
    [SerializeField] private GameObject _teleport;
    [SerializeField] private GameObject _tutorialAsk;
    [SerializeField] private GameObject _tutorialAskConfim;

    private GameObject _currentOpenedDialog;
    /// <summary>
    /// Assigning a dialog hides the previously tracked one and activates the new one, while null
    /// only hides. The setter does not change alpha or input flags; SwitchDialog sets those around
    /// the assignment.
    /// </summary>
    public GameObject CurrentOpenedDialog {
        get {
            return _currentOpenedDialog;
        }
        set {
            if (_currentOpenedDialog != null) {
                _currentOpenedDialog.SetActive(false);
            }
            if (value != null) {
                value.SetActive(true);
            }
            _currentOpenedDialog = value;
        }
    }

    private Action _endAction;
    /// <summary>
    /// Holds the tutorial step that was hidden when the confirm prompt opened, so that answering No
    /// can resume it. It is null when ButtonShowTutorialConfim opened the prompt, and then No
    /// resumes nothing.
    /// </summary>
    private int? step;

    public GameObject GetDifficultyDilaog() {
        return _difficultyDialog;
    }

    public void ButtonTutorialAskShow() {
        SwitchDialog(_tutorialAsk);
    }
    public void ButtonTutorialConfimShow() {
        step = UIController.Instance.UITutorial.CurrentTutorialStep;
        UIController.Instance.UITutorial.HideCurrentTutorialStep();
        SwitchDialog(_tutorialAskConfim);
    }
    /// <summary>
    /// Answering Yes enables the tutorial, marks tutorial_step0 and closes the prompt. Step 1
    /// starts 0.5 s later, once the fade ends, and at 2 s the first task and its start text are
    /// added. ButtonTutorialAskNo schedules the same task at 2 s but clears the step instead of
    /// starting one.
    /// </summary>
    public void ButtonTutorialAskYes() {
        UIController.Instance.UITutorial.EnableTutorial(false);
        GamepointManager.Instance.Check("tutorial_step0");
        SwitchDialog();
        AddTimer(0.5f, () => { UIController.Instance.UITutorial.StartTutorialStep(1); });
        AddTimer(2f, () => {
            UIController.Instance.UITaskController.AddTask("id_Task_01");
            UIController.Instance.UIBBTController.ShowBBT("loc01_bbt_on_start");
        });
    }
    public void ButtonTutorialAskNo() {
        UIController.Instance.UITutorial.DisableTutorial();
        GamepointManager.Instance.Check("tutorial_step0");
        UIController.Instance.UITutorial.CurrentTutorialStep = null;
        SwitchDialog();
        AddTimer(2f, () => {
            UIController.Instance.UITaskController.AddTask("id_Task_01");
            UIController.Instance.UIBBTController.ShowBBT("loc01_bbt_on_start");
        });
    }
    /// <summary>
    /// Leaves the tutorial with the same end state as answering No at the start: tutorial disabled,
    /// tutorial_step0 marked and current step cleared. It does not add the first task again.
    /// </summary>
    public void ButtonTutorialAskConfimYes() {
        UIController.Instance.UITutorial.DisableTutorial();
        GamepointManager.Instance.Check("tutorial_step0");
        UIController.Instance.UITutorial.CurrentTutorialStep = null;
        SwitchDialog();
    }
    public void ButtonTutorialAskConfimNo() {
        SwitchDialog();
        if (step != null) {
            UIController.Instance.UITutorial.StartTutorialStep((int)step);
        }        
    }

    public void ButtonShowTutorialConfim() {
        step = null;
        SwitchDialog(_tutorialAskConfim);
    }

    /// <summary>
    /// Any held inventory object is dropped first. The menu then opens only when the tutorial is
    /// off or no step is running, and no cutscene exists. A destroyed cutscene also counts as none,
    /// because Unity compares it equal to null.
    /// </summary>
    public void ButtonOpenMenuDialog() {
        if (UIController.Instance.UIInventoryController.CurrentPickedObject != null) {
            UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();
        }
        if (UIController.Instance.UITutorial.CurrentTutorialStep == null || ProfileManager.Instance.CurrentProfile.tutorial == 0) {
            if (UIController.Instance.UICutsceneController._currentCutscene == null) {
                SwitchDialog(_menuDialog);
            }
        }        
    }
    public void ButtonCloseMenuDialog() {
        if (UIController.Instance.paused) {
            UIController.Instance.paused = false;
        }
        SwitchDialog();
    }

    /// <summary>
    /// With the tutorial off, the map opens and any open zoom is closed first. With the tutorial
    /// on, the map opens when the step is 17 or 18, or when it is not true that a step runs and
    /// tutorial_step18 is checked. No step opens it, step 5 before tutorial_step18 opens it, and
    /// step 5 after that does nothing. The current step is ended even when a running cutscene then
    /// keeps the map shut.
    /// </summary>
    public void ButtonOpenMapDialog() {
        if (ProfileManager.Instance.CurrentProfile.tutorial == 0) {
            if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null) {
                SwitchDialog(_map);
            } else {
                UIController.Instance.UiZoomController.ButtonCloseZoom();
                SwitchDialog(_map);
            }
        } else {
            if (UIController.Instance.UITutorial.CurrentTutorialStep == 17 || UIController.Instance.UITutorial.CurrentTutorialStep == 18 ||
                !(UIController.Instance.UITutorial.CurrentTutorialStep != null && GamepointManager.Instance.Checked("tutorial_step18"))) {
                UIController.Instance.UITutorial.EndCurrentTutorialStep();
                if (UIController.Instance.UICutsceneController._currentCutscene == null) {
                    if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null) {
                        SwitchDialog(_map);
                    } else {
                        UIController.Instance.UiZoomController.ButtonCloseZoom();
                        SwitchDialog(_map);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closing is ignored while the tutorial is on and a step is running.
    /// </summary>
    public void ButtonCloseMapDialog() {
        if (ProfileManager.Instance.CurrentProfile.tutorial == 0 || (UIController.Instance.UITutorial.CurrentTutorialStep == null)) {
            SwitchDialog();
        }
    }

    /// <summary>
    /// The teleport panel is filled in for the named level before it fades in.
    /// </summary>
    public void ButtonOpenTeleport(string name) {
        _teleport.GetComponent<UITeleport>().ShowLevel(name);
        SwitchDialog(_teleport);
    }
    public void ButtonCloseTeleport() {
        _teleport.GetComponent<UITeleport>().Close();
        SwitchDialog();
    }

    /// <summary>
    /// Reads the shared UIDifficulty toggle, so the custom dialog opens only when Custom is
    /// selected.
    /// </summary>
    public void ButtonOpenDifficultyCustom() {
        if (UIDifficulty.Instance._custom.isOn) {
            SwitchDialog(_difficultyCustomDialog);
        }
    }
    public void ButtonCloseDifficultyCustom() {
        SwitchDialog(_optionsDialog.gameObject);
    }

    public void ButtonOpenOptionsDialog() {
        SwitchDialog(_optionsDialog.gameObject);
    }
    public void ButtonOkOptionsDialog() {
        SwitchDialog(_menuDialog);
    }

    public void ButtonOpenDifficultyDialog() {
        SwitchDialog(_difficultyDialog);
    }
    public void ButtonOkDifficultyDialog() {
        SwitchDialog(_optionsDialog.gameObject);
    }
    public void ButtonCancelOptionsDialog() {
        SwitchDialog(_menuDialog);
    }

    public void ToggleFullScreen() {
        Screen.fullScreen = !Screen.fullScreen;
    }
    public void ToggleCursor() {
    }

    public void ButtonOpenQuitDialog() {
        SwitchDialog(_quitDialog);
    }
    /// <summary>
    /// Fades the screen and loads the Menu scene in the fade's callback; the profile is kept.
    /// </summary>
    public void ButtonQuit() {
        UIController.Instance.ScreenFader.FadeIn(() => {
            UIController.Instance.GoTo("Menu");
        });
    }

    /// <summary>
    /// Waits for the request to complete, then opens the downloaded text as a URL.
    /// </summary>
    IEnumerator LoadLink(string url) {
        WWW data = new WWW(url);
        yield return data;
        Application.OpenURL(data.text);
    }
    /// <summary>
    /// When loc10_zm03_rails_switch is checked and surveypage is not, surveypage is marked and
    /// link.txt is read from streaming assets, and its text is then opened. The profile is deleted
    /// straight away, and the Menu scene loads after the fade whether or not the read has finished.
    /// </summary>
    public void ButtonQuitAndDeleteProfile() {
        GamepointManager gm = GamepointManager.Instance;
        if (gm.Checked("loc10_zm03_rails_switch") && !gm.Checked("surveypage")) {
            gm.Check("surveypage");
            string link = Constants.GetStreamingAssetsPath() + "/link.txt";
            StartCoroutine(LoadLink(link));
        }
        ProfileManager.Instance.DeleteProfile(ProfileManager.Instance.CurrentProfile.name);
        UIController.Instance.ScreenFader.FadeIn(() => {
            UIController.Instance.GoTo("Menu");
        });
    }
    public void ButtonCloseQuitDialog() {
        SwitchDialog(_menuDialog);
    }

    /// <summary>
    /// Loads the item prefab by name and spawns it at the origin, then names the instance after the
    /// given name with any "(Clone)" removed. The dialog shows the item's _sprite250, and both
    /// click targets become active and point at the item. The callback is kept for
    /// ButtonCloseDialogItem.
    /// </summary>
    public void ButtonOpenDialogItem(string name, Action callback = null) {
        SwitchDialog(_dialogItems);
        _endAction = callback;
        GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/Items/" + name), new Vector3(0, 0, 0), Quaternion.identity);
        item.name = name.Replace("(Clone)", string.Empty);
        _itemImage.GetComponent<Image>().sprite = item.GetComponent<UIInventoryItem>()._sprite250;
        _itemClick.GetComponent<ItemBase>().Active = true;
        _itemClick.GetComponent<ItemBase>()._item = item.GetComponent<UIInventoryItem>();
        _click.GetComponent<ItemBase>().Active = true;
        _click.GetComponent<ItemBase>()._item = item.GetComponent<UIInventoryItem>();
    }
    /// <summary>
    /// Runs the stored callback, then, unless justClose is set, spawns a copy of the item and drops
    /// it through the click target's ItemBase. Clearing both items marks the dialog as closed,
    /// which SwitchDialog checks so the item is not handed out twice. The dialog stops being
    /// tracked only after its 0.5 s fade.
    /// </summary>
    public void ButtonCloseDialogItem(bool justClose) {
        if (_endAction != null) {
            _endAction();
        }
        if (!justClose) {
            UIInventoryItem item = _itemClick.GetComponent<ItemBase>()._item.Spawn();
            item.name = _itemClick.GetComponent<ItemBase>()._item.name;
            item.Drop(_itemClick.GetComponent<ItemBase>());
        }
        UIController.Instance.controlEnabled = true;

        _itemClick.GetComponent<ItemBase>()._item = null;
        _click.GetComponent<ItemBase>()._item = null;

        _dialogItems.GetComponent<CanvasGroup>().interactable = false;
        _dialogItems.GetComponent<CanvasGroup>().blocksRaycasts = false;

        _dialogItems.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() => {
            CurrentOpenedDialog = null;
        });
    }

    /// <summary>
    /// Help opens when the tutorial is off or no step is running. During a step it opens only at
    /// step 14, before tutorial_step14 is checked, and then ends that step. The text is the
    /// localized HelpText of the current minigame, or a fixed fallback when there is no minigame or
    /// its HelpText is empty.
    /// </summary>
    public void ButtonOpenMgHelp() {

        if (ProfileManager.Instance.CurrentProfile.tutorial == 0) {
            SwitchDialog(_mgHelp);
            if (MinigameBase.Instance && MinigameBase.Instance.HelpText != string.Empty) {            
                _mgHelp.GetComponent<MinigameHelpDialog>().text.text = LocalizationManager.languageManager.GetTextValue(MinigameBase.Instance.HelpText);
            } else {
                _mgHelp.GetComponent<MinigameHelpDialog>().text.text = "ADD HELP TEXT";
            }

        } else if (UIController.Instance.UITutorial.CurrentTutorialStep == null) {
            SwitchDialog(_mgHelp);
            if (MinigameBase.Instance && MinigameBase.Instance.HelpText != string.Empty) {
                _mgHelp.GetComponent<MinigameHelpDialog>().text.text = LocalizationManager.languageManager.GetTextValue(MinigameBase.Instance.HelpText);
            } else {
                _mgHelp.GetComponent<MinigameHelpDialog>().text.text = "ADD HELP TEXT";
            }
        }
        else {
            if ((int)UIController.Instance.UITutorial.CurrentTutorialStep == 14 && ProfileManager.Instance.CurrentProfile.tutorial != 0 && !GamepointManager.Instance.Checked("tutorial_step14")) {
                UIController.Instance.UITutorial.EndCurrentTutorialStep();
                SwitchDialog(_mgHelp);
                if (MinigameBase.Instance && MinigameBase.Instance.HelpText != string.Empty) {
                    _mgHelp.GetComponent<MinigameHelpDialog>().text.text = LocalizationManager.languageManager.GetTextValue(MinigameBase.Instance.HelpText);
                } else {
                    _mgHelp.GetComponent<MinigameHelpDialog>().text.text = "ADD HELP TEXT";
                }
            }
        }
    }
    /// <summary>
    /// When step 14 is done and step 15 is not, closing the help starts step 15 0.5 s later, as the
    /// fade ends. In every branch the help dialog closes.
    /// </summary>
    public void ButtonCloseMgHelp() {
        if (ProfileManager.Instance.CurrentProfile.tutorial == 0 || UIController.Instance.UITutorial.CurrentTutorialStep == null) {
            if (GamepointManager.Instance.Checked("tutorial_step14") && !GamepointManager.Instance.Checked("tutorial_step15")) {
                AddTimer(0.5f, () => {
                    UIController.Instance.UITutorial.StartTutorialStep(15);
                });
                SwitchDialog();
            }
            SwitchDialog();
        } else {
            SwitchDialog();
        }        
    }

    /// <summary>
    /// Handles three cases. Replacing an open dialog blocks its input, fades it out in 0.5 s, then
    /// fades the new one in and tracks it, so a swap takes about a second and control stays off.
    /// Closing fades the open dialog out and turns control back on when the fade finishes. Opening
    /// with nothing open fades in and turns control back on after 0.5 s. Null with nothing open
    /// does nothing.
    /// </summary>
    public void SwitchDialog(GameObject dialog = null) {

        if (CurrentOpenedDialog != null) {
            if (dialog != null) {
                // Leaving the item dialog for another dialog first gives the item to the player,
                // as if closed normally, unless it was already closed and is only fading out.
                if (CurrentOpenedDialog == _dialogItems && _itemClick.GetComponent<ItemBase>()._item != null) {
                    ButtonCloseDialogItem(false);
                }
                // map workaround
                if (dialog == _map) {
                    _map.GetComponent<UIMap>().Start();
                }

                UIController.Instance.controlEnabled = false;
                CurrentOpenedDialog.GetComponent<CanvasGroup>().interactable = false;
                CurrentOpenedDialog.GetComponent<CanvasGroup>().blocksRaycasts = false;
                CurrentOpenedDialog.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() => {
                    dialog.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
                    dialog.GetComponent<CanvasGroup>().interactable = true;
                    dialog.GetComponent<CanvasGroup>().blocksRaycasts = true;

                    // Only now, after the old dialog has faded out, does the setter deactivate it
                    // and activate the new one.
                    CurrentOpenedDialog = dialog;
                });
            } else {
                CurrentOpenedDialog.GetComponent<CanvasGroup>().interactable = false;
                CurrentOpenedDialog.GetComponent<CanvasGroup>().blocksRaycasts = false;
                CurrentOpenedDialog.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() => {
                    UIController.Instance.controlEnabled = true;
                    CurrentOpenedDialog = null;

                    if (dialog == _teleport) {
                        UIController.Instance.controlEnabled = false;
                    }
                });
            }
        } else if (dialog != null) {
            // map workaround
            if (dialog == _map) {
                _map.GetComponent<UIMap>().Start();
            }

            UIController.Instance.controlEnabled = false;
            dialog.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
            dialog.GetComponent<CanvasGroup>().interactable = true;
            dialog.GetComponent<CanvasGroup>().blocksRaycasts = true;
            AddTimer(0.5f, () => {
                UIController.Instance.controlEnabled = true;
            });
            CurrentOpenedDialog = dialog;
        }
    }
    /// <summary>
    /// Bypasses SwitchDialog: the end dialog is activated and faded in directly and never becomes
    /// CurrentOpenedDialog.
    /// </summary>
    public void ButtonOpenEndDialog() {
        _endDialog.gameObject.SetActive(true);
        _endDialog.DOFade(1, 0.5f);
    }
}
