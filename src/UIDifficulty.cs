/*
 * Maps four difficulty toggles to the profile's Difficulty value: 1 Easy, 2 Advanced, 3 Hard and 4
 * Custom. The first three also load their preset. Select serves the in-game options and SelectMenu
 * the main menu, and both end with Difficulty.SwitchDifficulty. Start sets the static Instance and
 * sets the toggles to match the saved value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDifficulty : MonoBehaviour {

    [SerializeField] private Toggle _easy;
    [SerializeField] private Toggle _advanced;
    [SerializeField] private Toggle _hard;
    /// <summary>
    /// Public so that UIDialogsController can check whether Custom is selected.
    /// </summary>
    public Toggle _custom;
    public static UIDifficulty Instance;
    [SerializeField] private Button _select;

    /// <summary>
    /// The toggles are tested in order, so the first one that is on wins. Custom sets only the
    /// number and loads no preset. If no toggle is on, the dialog is not confirmed, but
    /// SwitchDifficulty still runs.
    /// </summary>
    public void Select() {
        if (_easy.isOn) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 1;
            ProfileManager.Instance.CurrentProfile.LoadDifficilty(DifficultyTypes.Easy);
            UIController.Instance.UIDialogsController.ButtonOkDifficultyDialog();
        } else if (_advanced.isOn) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 2;
            ProfileManager.Instance.CurrentProfile.LoadDifficilty(DifficultyTypes.Advanced);
            UIController.Instance.UIDialogsController.ButtonOkDifficultyDialog();
        } else if (_hard.isOn) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 3;
            ProfileManager.Instance.CurrentProfile.LoadDifficilty(DifficultyTypes.Hard);
            UIController.Instance.UIDialogsController.ButtonOkDifficultyDialog();
        } else if (_custom.isOn) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 4;
            UIController.Instance.UIDialogsController.ButtonOkDifficultyDialog();
        }

        Difficulty.SwitchDifficulty();
    }
    /// <summary>
    /// Same mapping as Select, but confirmation goes through the main menu controller.
    /// </summary>
    public void SelectMenu() {
        if (_easy.isOn) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 1;
            ProfileManager.Instance.CurrentProfile.LoadDifficilty(DifficultyTypes.Easy);
            UIMenuController.Instance.ButtonDifficultyOk();
        } else if (_advanced.isOn) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 2;
            ProfileManager.Instance.CurrentProfile.LoadDifficilty(DifficultyTypes.Advanced);
            UIMenuController.Instance.ButtonDifficultyOk();
        } else if (_hard.isOn) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 3;
            ProfileManager.Instance.CurrentProfile.LoadDifficilty(DifficultyTypes.Hard);
            UIMenuController.Instance.ButtonDifficultyOk();
        } else if (_custom.isOn) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 4;
            UIMenuController.Instance.ButtonDifficultyOk();
        }

        Difficulty.SwitchDifficulty();
    }

    /// <summary>
    /// The first UIDifficulty to start becomes Instance. diff is read before a stored 0 is
    /// rewritten to 1, and both 0 and 1 turn on Easy. A value outside 0 to 4 leaves the toggles
    /// unchanged.
    /// </summary>
    public void Start() {
        if (!Instance) {
            Instance = this;
        }
        int diff = ProfileManager.Instance.CurrentProfile.Difficulty;
        if (ProfileManager.Instance.CurrentProfile.Difficulty == 0) {
            ProfileManager.Instance.CurrentProfile.Difficulty = 1;
        }
        switch (diff) {
            case 0:
                _easy.isOn = true;
                break;
            case 1:
                _easy.isOn = true;
                break;
            case 2:
                _advanced.isOn = true;
                break;
            case 3:
                _hard.isOn = true;
                break;
            case 4:
                _custom.isOn = true;
                break;
        }
    }
}
