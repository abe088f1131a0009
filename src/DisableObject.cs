/*
 * Hides its GameObject once every id in _disableGamepoints is checked in the current profile. The
 * test runs at Start and again on each CheckGamepoint event.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DisableObject : MonoBehaviour
{
    private GamepointManager _gamepoint;

    [SerializeField]
    List<string> _disableGamepoints;

    private void Start()
    {
        if (GamepointManager.Instance == null)
        {
            // AddComponent runs the new manager's Awake, which sets Instance before the next line
            // reads it.
            new GameObject("GamepointManager").AddComponent<GamepointManager>();
        }
        _gamepoint = GamepointManager.Instance;
        // Removing the handler before adding it keeps a single subscription.
        _gamepoint.CheckGamepoint -= OnCheck;
        _gamepoint.CheckGamepoint += OnCheck;

		LocationBase.Instance.particlesList.Add(this.gameObject);

        CheckForVisibility();
    }

    private void OnCheck(object sender, EventArgs e)
    {
        CheckForVisibility();
    }

    private void OnUncheck(object sender, EventArgs e)
    {
        CheckForVisibility();
    }

    private void OnDestroy()
    {
        // Unsubscribes so the manager no longer calls into a destroyed object.
        _gamepoint.CheckGamepoint -= OnCheck;
    }

    public void CheckForVisibility()
    {
        // Counts matches across all listed points. A duplicate entry in either list adds to matchCount more
        // than once.
        int matchCount = 0;
        foreach (var disableGamepoint in _disableGamepoints)
        {
            foreach (var checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if(checkedGamepoint == disableGamepoint)
                {
                    matchCount++;
                    // With _disableGamepoints {a, b} and both a and b checked, matchCount reaches
                    // 2 and the object is deactivated. Nothing in this class reactivates it.
                    if(matchCount == _disableGamepoints.Count)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
