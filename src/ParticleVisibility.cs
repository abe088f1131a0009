/*
 * Plays or stops particle systems from the current profile's checked gamepoints and keeps them
 * updated. Start makes sure a GamepointManager exists, subscribes to its CheckGamepoint event,
 * registers with LocationBase and runs the first check. Objects flagged with _isHoSparcles also
 * follow the profile's DifficultyHO event. Each event reruns CheckForVisibility. There, a
 * switched-off _ho_sparcles setting stops the object outright, and the disable rule runs after the
 * enable rule, so it wins when both are satisfied.
 */
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;

public class ParticleVisibility : MonoBehaviour
{
    private GamepointManager _gamepoint;

    [SerializeField]
    private System.Collections.Generic.List<string> _enableGamepoints;

    [SerializeField]
    private System.Collections.Generic.List<string> _disableGamepoints;

    [SerializeField]
    private bool _isHoSparcles = false;


    void Start()
    {
        if (!GamepointManager.Instance)
        {
            new GameObject("GamepointManager").AddComponent<GamepointManager>();
        }
        _gamepoint = GamepointManager.Instance;

        // Removing before adding means the handler is never attached twice.
        _gamepoint.CheckGamepoint -= OnCheck;
        _gamepoint.CheckGamepoint += OnCheck;

        // Requires LocationBase.Instance, with no HOBase fallback.
        LocationBase.Instance.particlesList.Add(gameObject);

        CheckForVisibility();

        if (_isHoSparcles)
        {
            ProfileManager.Instance.CurrentProfile.DifficultyHO += DifficultySwitchHO;
        }
    }

    private void DifficultySwitchHO(object sender, System.EventArgs e)
    {
        // The profile raises this with its _ho_sparcles value. CheckForVisibility then
        // re-evaluates, stopping the system again if sparkles are off or the disable rule holds.
        Profile.HOEventArgs args = e as Profile.HOEventArgs;

        if (args.enable)
        {
            GetComponent<ParticleSystem>().Play();
        }
        else
        {
            GetComponent<ParticleSystem>().Stop();
        }

        CheckForVisibility();
    }

    void OnCheck(object sender, System.EventArgs e)
    {
        CheckForVisibility();
    }

    void OnUncheck(object sender, System.EventArgs e)
    {
        CheckForVisibility();
    }

    /// <summary>
    /// Detaches from both sources so neither calls into a destroyed object; removing a handler that
    /// was never added does nothing.
    /// </summary>
    void OnDestroy()
    {
        _gamepoint.CheckGamepoint -= OnCheck;

        ProfileManager.Instance.CurrentProfile.DifficultyHO -= DifficultySwitchHO;

    }

    public void CheckForVisibility()
    {
        // This setting overrides the gamepoint rules, and only this object's own system is
        // stopped, not its children.
        if (ProfileManager.Instance.CurrentProfile._ho_sparcles == false && _isHoSparcles == true)
        {
            GetComponent<ParticleSystem>().Stop();
            return;
        }

        int enableCount = 0;
        foreach (string gamepointName in _enableGamepoints)
        {
            foreach (string checkedName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (checkedName == gamepointName)
                {
                    enableCount++;
                    // Fires when the matching pairs reach the list's size; an empty enable list
                    // never fires, so nothing plays from it.
                    if (enableCount == _enableGamepoints.Count)
                    {
                        if (transform == null)
                        {
                            return;
                        }
                        // Plays each child's system, then this object's own when it has one.
                        foreach (Transform child in transform)
                        {
                            child.GetComponent<ParticleSystem>().Play();
                        }
                        if (GetComponent<ParticleSystem>())
                        {
                            GetComponent<ParticleSystem>().Play();
                        }
                    }
                }
            }
        }

        int disableCount = 0;
        foreach (string gamepointName in _disableGamepoints)
        {
            foreach (string checkedName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (checkedName == gamepointName)
                {
                    disableCount++;
                    // Stops each child's system and then its own, mirroring the enable branch.
                    if (disableCount == _disableGamepoints.Count)
                    {
                        foreach (Transform child in transform)
                        {
                            child.GetComponent<ParticleSystem>().Stop();
                        }
                        if (GetComponent<ParticleSystem>())
                        {
                            GetComponent<ParticleSystem>().Stop();
                        }
                    }
                }
            }
        }

    }
}
