/*
 * Holds one shared set of difficulty settings that Easy, Advanced and Hard overwrite as presets.
 * Profile.LoadDifficilty runs one preset and copies these fields into the profile.
 * SwitchDifficulty then applies the current profile's copies, not these statics, to the task
 * button and the hint controller, and raises the profile's difficulty events.
 */
using UnityEngine;

public static class Difficulty
{
    // Set when the custom settings are taken before any difficulty was chosen.
    public const int Normal = (int)DifficultyTypes.Custom;
    public static bool _objectives;
    public static bool _tasks;
    public static bool _zt_plus;
    public static bool _glints;
    public static bool _ho_sparcles;
    public static bool _hint;
    public static bool _skip;
    public static float _hint_slider;
    public static float _skip_slider;

    /// <summary>
    /// Every flag is on, and both hint and skip cooldowns are 15.
    /// </summary>
    public static void Easy()
    {
        _objectives = true;
        _tasks = true;
        _zt_plus = true;
        _glints = true;
        _ho_sparcles = true;
        _hint = true;
        _skip = true;
        _hint_slider = 15f;
        _skip_slider = 15f;
    }

    /// <summary>
    /// Differs from Easy only in _objectives and _glints among the flags; the cooldowns rise from
    /// 15 to 20.
    /// </summary>
    public static void Advanced()
    {
        _objectives = false;
        _tasks = true;
        _zt_plus = true;
        _glints = false;
        _ho_sparcles = true;
        _hint = true;
        _skip = true;
        _hint_slider = 20f;
        _skip_slider = 20f;
    }

    /// <summary>
    /// Only _tasks and _zt_plus stay on, and both cooldowns are 40.
    /// </summary>
    public static void Hard()
    {
        _objectives = false;
        _tasks = true;
        _zt_plus = true;
        _glints = false;
        _ho_sparcles = false;
        _hint = false;
        _skip = false;
        _hint_slider = 40f;
        _skip_slider = 40f;
    }

    public static void SwitchDifficulty()
    {
        // Without a UIController instance, nothing is applied and no difficulty events fire.
        if (UIController.Instance == null)
        {
            return;
        }

        UIController.Instance.UiButtons._buttonTasks.SetActive(ProfileManager.Instance.CurrentProfile._objectives);
        UIHintController.Instance._hintBtn.DeactivateButton(ProfileManager.Instance.CurrentProfile._hint);
        UIHintController.Instance._hintBtn.DeactivateButtonSkip(ProfileManager.Instance.CurrentProfile._skip);
        UIHintController.Instance._hintCooldownTime = ProfileManager.Instance.CurrentProfile._hint_slider;
        UIHintController.Instance._skipCooldownTime = ProfileManager.Instance.CurrentProfile._skip_slider;

        // Raised last, after the button and cooldown fields have been set.
        ProfileManager.Instance.CurrentProfile.SwitchDifficulty();
    }
}
