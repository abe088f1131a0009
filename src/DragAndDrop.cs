/*
 * Tracks whether a draggable sprite is Active from the gamepoints the current profile has checked.
 * Start caches the sprite's sorting order, subscribes to GamepointManager.CheckGamepoint and
 * evaluates once, and each later CheckGamepoint event evaluates again.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragAndDrop : MonoBehaviourEx
{
    public bool Active;

    public float _posLocX;
    public float _posLocY;
    public float _offsetX;
    public float _offsetY;
    public int _curSortOrder;

    private GamepointManager _gamepoint;

    public List<SpriteRenderer> _objectsToFadeOnPick;

    public int _setOrder = 200;

    [SerializeField]
    private List<string> _enableGamepoints;
    [SerializeField]
    private List<string> _disableGamepoints;

    private void Start()
    {
        _curSortOrder = GetComponent<SpriteRenderer>().sortingOrder;
        _gamepoint = GamepointManager.Instance;
        // Removing first avoids registering OnCheck a second time.
        _gamepoint.CheckGamepoint -= OnCheck;
        _gamepoint.CheckGamepoint += OnCheck;
        CheckForEnabled();
        // The disable rule runs after the enable rule, so when both lists are satisfied Active
        // ends false.
        CheckForDisabled();
    }

    private void OnDestroy()
    {
        _gamepoint.CheckGamepoint -= OnCheck;
    }

    private void OnCheck(object sender, System.EventArgs e)
    {
        CheckForEnabled();
        CheckForDisabled();
    }

    /// <summary>
    /// Sets Active true once the number of matches reaches the list length, e.g. [A, B] against
    /// checked [B, A] gives 2 matches. Matches are counted per pair, so a gamepoint checked twice
    /// counts twice; an empty list never changes Active, and Active is never set false here.
    /// </summary>
    private void CheckForEnabled()
    {
        int matchCount = 0;
        foreach (string gamepoint in _enableGamepoints)
        {
            foreach (string checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (checkedGamepoint == gamepoint)
                {
                    matchCount++;
                    if (matchCount == _enableGamepoints.Count)
                    {
                        Active = true;
                    }
                }
            }
        }
    }

    private void CheckForDisabled()
    {
        int matchCount = 0;
        foreach (string gamepoint in _disableGamepoints)
        {
            foreach (string checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (checkedGamepoint == gamepoint)
                {
                    matchCount++;
                    if (matchCount == _disableGamepoints.Count)
                    {
                        Active = false;
                    }
                }
            }
        }
    }
}
