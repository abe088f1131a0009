using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Shows the current objective in the tasks panel. Its id is kept in the profile, so a loaded game
/// shows the same objective again.
/// </summary>
public class UITaskController : MonoBehaviourEx
{
    [SerializeField] private Text _taskText;

    /// <summary>
    /// Replaces the shown objective with the localized text of id and saves the id as the current
    /// task.
    /// </summary>
    public void AddTask(string id)
    {
        ProfileManager.Instance.CurrentProfile.currentTaskId = id;
        ProfileManager.Instance.CurrentProfile.SaveXml();
        ShowTask(id);
    }

    private void ShowTask(string id)
    {
        _taskText.text = LocalizationManager.languageManager.GetTextValue(id);
    }

    void Start()
    {
        // Restores the task of the loaded profile; a new game has none until its first AddTask.
        string id = ProfileManager.Instance.CurrentProfile.currentTaskId;
        if (!string.IsNullOrEmpty(id))
        {
            ShowTask(id);
        }
    }
}
