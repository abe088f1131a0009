/*
 * Shows tutorial steps with two arrows, a highlight zone, a localized dialog and a skip button,
 * set up per step in list, which is indexed by step number. The profile's tutorial value controls
 * this: 0 shows nothing, 1 skips steps marked isFeature, and 2 shows every step. StartTutorialStep
 * records and displays a step. EndCurrentTutorialStep checks the step's end gamepoint, hides the
 * step, and chains step 14 into 15. HideCurrentTutorialStep hides the step without checking any
 * gamepoint. Other classes read CurrentTutorialStep to decide whether skip presses count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using System.Collections.Generic;

/// <summary>
/// For the arrows and the zone, a Transform takes priority over a Vector2 position. A zero vector
/// means that element is not shown.
/// </summary>
[System.Serializable]
public class TutorialStep {
    public bool isFeature = false;

    public Vector2 arrow1 = new Vector2();
    public Vector3 arrow1Rot = new Vector3();
    public Vector2 arrow2 = new Vector2();
    public Vector3 arrow2Rot = new Vector3();

    public Transform transform1 = null;
    public Transform transform2 = null;

    public Vector2 dialogPos = new Vector2();
    public string dialogTextId;

    public Vector2 zonePosition = new Vector2();
    public Transform zoneTransformPosition = null;
    public float zoneScale = 1;

    public string checkGamepointOnEnd;

    /// <summary>
    /// Rotations, zone, feature flag and end gamepoint keep their defaults in both constructors.
    /// </summary>
    public TutorialStep(Transform _transform1, Transform _transform2, Vector2 _dialogPos, string _dialogTextId) {
        transform1 = _transform1;
        transform2 = _transform2;
        dialogPos = _dialogPos;
        dialogTextId = _dialogTextId;
    }

    public TutorialStep(Vector2 _arrow1, Vector2 _arrow2, Vector2 _dialogPos, string _dialogTextId) {        
        arrow1 = _arrow1;
        arrow2 = _arrow2;
        dialogPos = _dialogPos;
        dialogTextId = _dialogTextId;
    }
}

public class UITutorial : MonoBehaviourEx {
    [SerializeField]
    GameObject _arrow1;

    [SerializeField]
    GameObject _arrow2;

    [SerializeField]
    GameObject _dialog;
    [SerializeField]
    Text _dialogText;

    [SerializeField]
    GameObject _zone;

    /// <summary>
    /// Null means no step is current.
    /// </summary>
    int? _currentTutorialStep = null;
    public int? CurrentTutorialStep {
        get { return _currentTutorialStep; }
        set { _currentTutorialStep = value; }
    }

    [SerializeField]
    CanvasGroup _skipBtn;

    public List<TutorialStep> list;

    void Start() {
        UIController.Instance.UITutorial.CurrentTutorialStep = null;
    }

    public void StartTutorialStep(int step) {
        // The step is recorded before the mode checks, so it counts as current even when nothing
        // is displayed. list must have an entry at this index.
        CurrentTutorialStep = step;

        if (ProfileManager.Instance.CurrentProfile.tutorial == 0)
            return;

        if (ProfileManager.Instance.CurrentProfile.tutorial != 2 && list[step].isFeature)
            return;

        // An arrow with neither a Transform nor a position is not faded in, so it keeps the alpha
        // from the last end or hide, which is 0.
        if (list[step].transform1 != null) {
            _arrow1.GetComponent<RectTransform>().anchoredPosition = list[step].transform1.GetComponent<RectTransform>().anchoredPosition;
            _arrow1.transform.localRotation = Quaternion.Euler(list[step].arrow1Rot);
            _arrow1.GetComponent<Image>().DOFade(1, 0.2f);
        } else
        if (list[step].arrow1 != Vector2.zero) {
            _arrow1.GetComponent<RectTransform>().anchoredPosition = list[step].arrow1;
            _arrow1.transform.localRotation = Quaternion.Euler(list[step].arrow1Rot);
            _arrow1.GetComponent<Image>().DOFade(1, 0.2f);
        }

        if (list[step].transform2 != null) {
            _arrow2.GetComponent<RectTransform>().anchoredPosition = list[step].transform2.GetComponent<RectTransform>().anchoredPosition;
            _arrow2.transform.localRotation = Quaternion.Euler(list[step].arrow2Rot);
            _arrow2.GetComponent<Image>().DOFade(1, 0.2f);
        } else
        if (list[step].arrow2 != Vector2.zero) {
            _arrow2.GetComponent<RectTransform>().anchoredPosition = list[step].arrow2;
            _arrow2.transform.localRotation = Quaternion.Euler(list[step].arrow2Rot);
            _arrow2.GetComponent<Image>().DOFade(1, 0.2f);
        }

        if (list[step].zoneTransformPosition != null) {
            _zone.GetComponent<RectTransform>().anchoredPosition = list[step].zoneTransformPosition.GetComponent<RectTransform>().anchoredPosition;
            _zone.GetComponent<RectTransform>().localScale = new Vector3(list[step].zoneScale, list[step].zoneScale, list[step].zoneScale);
            _zone.SetActive(true);
        } else
        if (list[step].zonePosition != Vector2.zero) {
            _zone.GetComponent<RectTransform>().anchoredPosition = list[step].zonePosition;
            _zone.GetComponent<RectTransform>().localScale = new Vector3(list[step].zoneScale, list[step].zoneScale, list[step].zoneScale);
            _zone.SetActive(true);
        }

        _dialog.GetComponent<RectTransform>().anchoredPosition = list[step].dialogPos;
        _dialogText.text = LocalizationManager.languageManager.GetTextValue(list[step].dialogTextId);
        _dialog.GetComponent<CanvasGroup>().DOFade(1, 0.2f);

        // The skip button accepts input only after its 0.2 s fade-in finishes.
        _skipBtn.DOFade(1, 0.2f).OnComplete(delegate {
            _skipBtn.blocksRaycasts = true;
            _skipBtn.interactable = true;
        });

        // Step 8 re-aims the arrow, zone and dialog at the inventory slot holding
        // Item_zt_bubble_activator. The x comes from that slot, y is fixed at -335 for the arrow
        // and zone and -63 for the dialog, and the arrow is rotated 90°. If several slots match,
        // the last one wins.
        if (step == 8) {
            int i = 0;
            foreach (UIInventoryController.InventorySlot slot in UIController.Instance.UIInventoryController._slots) {
                i++;
                if (slot.Item != null) {
                    if (slot.Item.name == "Item_zt_bubble_activator") {
                        _arrow1.GetComponent<RectTransform>().anchoredPosition = new Vector3(slot.SlotTransform.anchoredPosition.x, -335, 0);
                        _arrow1.transform.localRotation = Quaternion.Euler(0, 0, 90);
                        _zone.GetComponent<RectTransform>().anchoredPosition = new Vector3(slot.SlotTransform.anchoredPosition.x, -335, 0);
                        _dialog.GetComponent<RectTransform>().anchoredPosition = new Vector3(slot.SlotTransform.anchoredPosition.x, -63, 0);
                    }
                }
            }
        }
    }

    public void EndCurrentTutorialStep() {
        if (ProfileManager.Instance.CurrentProfile.tutorial == 0)
            return;

        // In mode 1, a feature step is neither hidden nor marked done.
        if (CurrentTutorialStep != null)
            if (ProfileManager.Instance.CurrentProfile.tutorial != 2)
                if (list[_currentTutorialStep.Value].isFeature)
                    return;

        if (CurrentTutorialStep != null) {
            // An empty end gamepoint means nothing is checked.
            if (list[_currentTutorialStep.Value].checkGamepointOnEnd != string.Empty) {
                GamepointManager.Instance.Check(list[_currentTutorialStep.Value].checkGamepointOnEnd);
            }
        }

        _arrow1.GetComponent<Image>().DOFade(0, 0.2f);

        _arrow2.GetComponent<Image>().DOFade(0, 0.2f);

        _dialog.GetComponent<CanvasGroup>().DOFade(0, 0.2f);

        _skipBtn.DOFade(0, 0.2f).OnComplete(delegate {
            _skipBtn.blocksRaycasts = false;
            _skipBtn.interactable = false;
        });
        _zone.SetActive(false);

        // Ending step 14 clears it, then starts step 15 after 0.1 s, once the fade-out has begun.
        if (_currentTutorialStep == 14) {
            CurrentTutorialStep = null;
            AddTimer(0.1f, delegate {
                StartTutorialStep(15);
            });

            return;
        }

        CurrentTutorialStep = null;
    }

    /// <summary>
    /// Like EndCurrentTutorialStep, but it clears the step first, checks no gamepoint and chains
    /// nothing.
    /// </summary>
    public void HideCurrentTutorialStep() {
        if (ProfileManager.Instance.CurrentProfile.tutorial == 0)
            return;

        if (CurrentTutorialStep != null)
            if (ProfileManager.Instance.CurrentProfile.tutorial != 2)
                if (list[_currentTutorialStep.Value].isFeature)
                    return;

        CurrentTutorialStep = null;

        _arrow1.GetComponent<Image>().DOFade(0, 0.2f);

        _arrow2.GetComponent<Image>().DOFade(0, 0.2f);

        _dialog.GetComponent<CanvasGroup>().DOFade(0, 0.2f);

        _skipBtn.DOFade(0, 0.2f).OnComplete(delegate {
            _skipBtn.blocksRaycasts = false;
            _skipBtn.interactable = false;
        });

        _zone.SetActive(false);
    }

    public void EnableTutorial(bool justFeatures = false) {
        if (justFeatures)
            ProfileManager.Instance.CurrentProfile.tutorial = 2;
        else
            ProfileManager.Instance.CurrentProfile.tutorial = 1;
    }

    public void DisableTutorial() {
        // The hide runs while the mode is still non-zero, because HideCurrentTutorialStep returns
        // at once in mode 0.
        HideCurrentTutorialStep();

        ProfileManager.Instance.CurrentProfile.tutorial = 0;
    }

    public void DisableTutorialConfim() {
        UIController.Instance.UIDialogsController.ButtonShowTutorialConfim();
    }
}
