/*
 * Shows or hides a sprite and its child sprites once at Start, from the current profile's checked
 * gamepoints. Start registers the object with LocationBase or, failing that, HOBase, and only then
 * fetches its own SpriteRenderer into image. It then sets the starting state and fills imagesList
 * with child sprites. CheckImageForVisibility enables everything when all enable gamepoints are
 * checked and disables it when all disable gamepoints are; the disable rule runs second, so it
 * wins when both are complete. A GamepointManager is created afterwards if missing, and no change
 * events are subscribed.
 */
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;

public class ImageVisibility : MonoBehaviour
{
    private GamepointManager _gamepoint;

    [SerializeField]
    private bool _dontUseChecked = false;

    [SerializeField]
    private System.Collections.Generic.List<string> _enableGamepoints;

    [SerializeField]
    private System.Collections.Generic.List<string> _disableGamepoints;

    /// <summary>
    /// Stays null when neither LocationBase nor HOBase exists, and the checks then touch only child
    /// sprites.
    /// </summary>
    public SpriteRenderer image;

    /// <summary>
    /// Filled in Start with direct children only, because iterating a Transform yields its
    /// immediate children.
    /// </summary>
    public List<SpriteRenderer> imagesList = new List<SpriteRenderer>();

    void Start()
    {
        if (LocationBase.Instance)
        {
            LocationBase.Instance.imagesList.Add(gameObject);
            image = GetComponent<SpriteRenderer>();
        }
        else
        {
            if (HOBase.Instance)
            {
                HOBase.Instance.imagesList.Add(gameObject);
                image = GetComponent<SpriteRenderer>();
            }
        }
        if (_dontUseChecked == false)
        {
            // Visible start: the own sprite and each child sprite get alpha 1, while their enabled
            // flags are left as they were.
            if (_enableGamepoints.Count == 0)
            {
                if (GetComponent<SpriteRenderer>())
                {
                    Color c = GetComponent<SpriteRenderer>().color;
                    c.a = 1f;
                    GetComponent<SpriteRenderer>().color = c;
                }
                foreach (Transform child in transform)
                {
                    // Children without a SpriteRenderer are skipped, as in the branch below.
                    if (child.GetComponent<SpriteRenderer>())
                    {
                        imagesList.Add(child.GetComponent<SpriteRenderer>());
                        Color c = child.GetComponent<SpriteRenderer>().color;
                        c.a = 1f;
                        child.GetComponent<SpriteRenderer>().color = c;
                    }
                }
            }
            else
            {
                // Hidden start: alpha 0 and renderer disabled, so the enable rule has to restore
                // both, which it does.
                foreach (Transform child in transform)
                {
                    if (child.GetComponent<SpriteRenderer>())
                    {
                        Color c = child.GetComponent<SpriteRenderer>().color;
                        c.a = 0;
                        child.GetComponent<SpriteRenderer>().color = c;
                        imagesList.Add(child.GetComponent<SpriteRenderer>());
                        child.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }
                if (GetComponent<SpriteRenderer>())
                {
                    Color c = GetComponent<SpriteRenderer>().color;
                    c.a = 0;
                    GetComponent<SpriteRenderer>().color = c;
                    GetComponent<SpriteRenderer>().enabled = false;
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
    /// Sets the own sprite's alpha to 1 without touching its enabled flag; requires a
    /// SpriteRenderer on the object.
    /// </summary>
    public void Hide()
    {
        Color c = GetComponent<SpriteRenderer>().color;
        c.a = 1f;
        GetComponent<SpriteRenderer>().color = c;
    }
    void CheckImageForVisibility()
    {
        int enableCount = 0;

        if (_enableGamepoints.Count > 0)
        {
            foreach (string gamepointName in _enableGamepoints)
            {
                foreach (string checkedName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
                {
                    if (checkedName == gamepointName)
                    {
                        // Counts matching pairs, not distinct names. With the enable list {a,b}
                        // and checked {b,a}, the count reaches 2 on the second match and
                        // everything is shown.
                        enableCount++;
                        if (enableCount == _enableGamepoints.Count)
                        {
                            // GetComponent returns the first ImageVisibility on the object, which
                            // is this instance unless several are attached.
                            foreach (var child in GetComponent<ImageVisibility>().imagesList)
                            {
                                Color c = child.color;
                                c.a = 1f;
                                child.color = c;
                                child.enabled = true;
                            }
                            if (GetComponent<ImageVisibility>().image != null)
                            {
                                GetComponent<ImageVisibility>().image.enabled = true;
                                Color c = GetComponent<ImageVisibility>().image.color;
                                c.a = 1f;
                                GetComponent<ImageVisibility>().image.color = c;
                            }
                        }
                    }
                }
            }
        }

        int disableCount = 0;

        if (_disableGamepoints.Count > 0)
        {
            foreach (string gamepointName in _disableGamepoints)
            {
                foreach (string checkedName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
                {
                    if (checkedName == gamepointName)
                    {
                        disableCount++;
                        if (disableCount == _disableGamepoints.Count)
                        {
                            // Children get alpha 0 and are disabled; the own sprite is disabled as
                            // well.
                            foreach (var child in GetComponent<ImageVisibility>().imagesList)
                            {
                                Color c = child.color;
                                c.a = 0;
                                child.color = c;
                                child.enabled = false;
                            }
                            if (GetComponent<ImageVisibility>().image != null)
                            {
                                GetComponent<ImageVisibility>().image.enabled = false;
                                Color c = GetComponent<ImageVisibility>().image.color;
                                c.a = 1f;
                                GetComponent<ImageVisibility>().image.color = c;
                            }
                        }
                    }
                }
            }
        }
    }
}
