/*
 * Sets the alpha or colour of a UI Text once at Start, from the current profile's checked
 * gamepoint list. Start registers the object with LocationBase or, failing that, HOBase, and only
 * then fetches the Text; with neither present, text keeps whatever the Inspector assigned. It sets
 * a starting alpha, then CheckImageForVisibility applies the yellow rule, the enable rule and the
 * disable rule in that order, so a later rule overrides an earlier one. A GamepointManager is
 * created after the checks if none exists, and no change events are subscribed.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class HOFontVisibility : MonoBehaviour
{
    private GamepointManager _gamepoint;

    [SerializeField]
    private Color _yellowColor;

    [SerializeField]
    private bool _dontUseChecked = false;

    [SerializeField]
    private System.Collections.Generic.List<string> _enableGamepoints;

    [SerializeField]
    private System.Collections.Generic.List<string> _disableGamepoints;

    [SerializeField]
    private System.Collections.Generic.List<string> _disableYellowGamepoints;

    public Text text;

    void Start()
    {
        if (LocationBase.Instance)
        {
            LocationBase.Instance.textList.Add(gameObject);
            text = GetComponent<Text>();
        }
        else
        {
            if (HOBase.Instance)
            {
                HOBase.Instance.imagesList.Add(gameObject);
                text = GetComponent<Text>();
            }
        }

        // The starting alpha is overwritten by any rule below that completes.
        if (_dontUseChecked == false)
        {
            if (_enableGamepoints.Count == 0)
            {
                if (text)
                {
                    Color c = text.color;
                    c.a = 0.3f;
                    text.color = c;
                }
            }
            else
            {
                if (text)
                {
                    Color c = text.color;
                    c.a = 1.0f;
                    text.color = c;
                }
            }
        }
        CheckImageForVisibility();

        if (!GamepointManager.Instance)
        {
            new GameObject("GamepointManager").AddComponent<GamepointManager>();
        }
    }

    /// <summary>
    /// Uses the same 0.3 alpha as the checks and requires text to be set.
    /// </summary>
    public void Hide()
    {
        Color c = text.color;
        c.a = 0.3f;
        text.color = c;
    }
    void CheckImageForVisibility()
    {
        int yellowCount = 0;

        if (_disableYellowGamepoints.Count > 0)
        {
            // Yellow is set first and becomes white only when the matches reach the list's size.
            // For example, with the list {a,b} and checked {b,a}, the count hits 2 on the second
            // match.
            text.color = _yellowColor;
            foreach (string gamepoint in _disableYellowGamepoints)
            {
                foreach (string checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
                {
                    if (checkedGamepoint == gamepoint)
                    {
                        // Counts matching pairs, not distinct names, so a name checked twice adds
                        // two.
                        yellowCount++;
                        if (yellowCount == _disableYellowGamepoints.Count)
                        {
                            if (text != null)
                            {
                                text.color = Color.white;
                            }
                        }
                    }
                }
            }
        }

        // When every enable gamepoint is matched, only the alpha drops to 0.3, so yellow or white
        // from above keeps its RGB.
        int enableCount = 0;

        if (_enableGamepoints.Count > 0)
        {
            foreach (string gamepoint in _enableGamepoints)
            {
                foreach (string checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
                {
                    if (checkedGamepoint == gamepoint)
                    {
                        enableCount++;
                        if (enableCount == _enableGamepoints.Count)
                        {
                            if (text != null)
                            {
                                Color c = text.color;
                                c.a = 0.3f;
                                text.color = c;
                            }
                        }
                    }
                }
            }
        }

        // Same dimming as the enable rule, triggered by the disable list; an empty list never
        // triggers it.
        int disableCount = 0;

        if (_disableGamepoints.Count > 0)
        {
            foreach (string gamepoint in _disableGamepoints)
            {
                foreach (string checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
                {
                    if (checkedGamepoint == gamepoint)
                    {
                        disableCount++;
                        if (disableCount == _disableGamepoints.Count)
                        {
                            if (text != null)
                            {
                                Color c = text.color;
                                c.a = 0.3f;
                                text.color = c;
                            }
                        }
                    }
                }
            }
        }
    }
}
