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
        _gamepoint.CheckGamepoint -= OnCheck;
        _gamepoint.CheckGamepoint += OnCheck;
        // Enabled is evaluated before disabled, so when both lists are satisfied the object ends
        // up inactive.
        CheckForEnabled();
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
    /// Sets Active only when every enable gamepoint is checked; an empty list never changes it, and
    /// Active is never cleared here.
    /// </summary>
    private void CheckForEnabled()
    {
        int countEn = 0;
        foreach (string strEn in _enableGamepoints)
        {
            foreach (string strCheckEn in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (strCheckEn == strEn)
                {
                    // Counts matches, so a gamepoint that appears twice in the profile's list is
                    // counted twice.
                    countEn++;
                    if (countEn == _enableGamepoints.Count)
                    {
                        Active = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets Active false only when every disable gamepoint is checked; an empty list never changes
    /// it.
    /// </summary>
    private void CheckForDisabled()
    {
        int countDis = 0;
        foreach (string strDis in _disableGamepoints)
        {
            foreach (string strCheckDis in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (strCheckDis == strDis)
                {
                    countDis++;
                    if (countDis == _disableGamepoints.Count)
                    {
                        Active = false;
                    }
                }
            }
        }
    }
}
