/*
 * Keeps a custom cursor preset in use unless the current profile asks for the system cursor. The
 * preset comes from the menu controller when one exists, otherwise from the in-game UI controller;
 * a default-cursor profile resets the cursor to the system one instead. The lookup runs in Start,
 * again 0.1 seconds later in the Menu scene, and every frame in Update, which also advances the
 * shared CursorsPreset.cursor_dt counter.
 */
using System.Collections;
using UnityEngine;

public class CursorAnimation : MonoBehaviour
{
    private int count;
    private CursorsPreset _preset;

    void Start()
    {
        // In the Menu scene the lookup repeats after a 0.1 second wait, so a controller instance
        // that appears after this Start is still picked up.
        if (Application.loadedLevelName == "Menu")
        {
            StartCoroutine(GetCursorsPreset(0.1f));
        }
        // The menu controller takes priority; the UI controller is checked only when no menu
        // instance exists, and with neither present _preset is left unchanged.
        if (UIMenuController.Instance)
        {
            if (ProfileManager.Instance.CurrentProfile != null && ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                _preset = UIMenuController.Instance._cursorsPreset;
            }
        }
        else if (UIController.Instance)
        {
            if (ProfileManager.Instance.CurrentProfile != null && ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                _preset = UIController.Instance.CursorsPreset;
            }
        }

    }

    IEnumerator GetCursorsPreset(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (UIMenuController.Instance)
        {
            if (ProfileManager.Instance.CurrentProfile != null && ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                _preset = UIMenuController.Instance._cursorsPreset;
            }
        }
        else if (UIController.Instance)
        {
            if (ProfileManager.Instance.CurrentProfile != null && ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                _preset = UIController.Instance.CursorsPreset;
            }
        }
    }

    /// <summary>
    /// The same lookup as the coroutine, without the wait; Update calls it every frame.
    /// </summary>
    private void GetCursorsPreset()
    {
        if (UIMenuController.Instance)
        {
            if (ProfileManager.Instance.CurrentProfile != null && ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                _preset = UIMenuController.Instance._cursorsPreset;
            }
        }
        else if (UIController.Instance)
        {
            if (ProfileManager.Instance.CurrentProfile != null && ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                _preset = UIController.Instance.CursorsPreset;
            }
        }
    }

    void Update()
    {
        // Nothing happens with no profile or with a default-cursor profile.
        if (ProfileManager.Instance.CurrentProfile != null && !ProfileManager.Instance.CurrentProfile.use_default_cursor)
        {
            GetCursorsPreset();

            // The counter is static, so every CursorAnimation instance adds one to it per frame.
            count = CursorsPreset.cursor_dt;
            count++;
            CursorsPreset.cursor_dt = count;
            if (_preset != null)
                _preset.CurrentCursorType = _preset.CurrentCursorType;
        }
    }


}
