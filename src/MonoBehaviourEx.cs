using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of most scripts: delayed calls and Actions, both run as coroutines of this behaviour. They
/// need no Update of their own (subclasses may declare theirs), run on scaled time so a timeScale
/// of 0 freezes them, and stop with this behaviour like any coroutine.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
    /// <summary>
    /// An action started here and not finished yet, kept so a later exclusive RunAction on the same
    /// target can stop it.
    /// </summary>
    private class RunningAction
    {
        public Actions.Action Action;
        public GameObject Target;
        public Coroutine Routine;
        public bool Stopped;
    }

    private readonly List<RunningAction> _runningActions = new List<RunningAction>();

    /// <summary>
    /// Calls action after the given scaled seconds, and again every interval when repeat is set.
    /// </summary>
    public void AddTimer(float seconds, Action action, bool repeat = false)
    {
        StartCoroutine(TimerRoutine(seconds, action, repeat));
    }

    private IEnumerator TimerRoutine(float seconds, Action action, bool repeat)
    {
        do
        {
            yield return new WaitForSeconds(seconds);
            if (action != null)
            {
                action();
            }
        }
        while (repeat);
    }

    /// <summary>
    /// Runs the action on this gameObject.
    /// </summary>
    public Actions.Action RunAction(Actions.Action action)
    {
        return RunAction(action, gameObject, false);
    }

    /// <summary>
    /// Runs the action on target, alongside any other actions already running on it.
    /// </summary>
    public Actions.Action RunAction(Actions.Action action, GameObject target)
    {
        return RunAction(action, target, false);
    }

    /// <summary>
    /// Runs the action on target. With exclusive set, the actions this behaviour is still running on
    /// that target are stopped first (without their callbacks), so the new one takes over.
    /// </summary>
    public Actions.Action RunAction(Actions.Action action, GameObject target, bool exclusive)
    {
        if (exclusive)
        {
            foreach (RunningAction other in _runningActions.ToArray())
            {
                if (other.Target == target)
                {
                    other.Stopped = true;
                    if (other.Routine != null)
                    {
                        StopCoroutine(other.Routine);
                    }
                    _runningActions.Remove(other);
                }
            }
        }

        var running = new RunningAction { Action = action, Target = target };
        _runningActions.Add(running);
        running.Routine = StartCoroutine(ActionRoutine(running));
        return action;
    }

    private IEnumerator ActionRoutine(RunningAction running)
    {
        IEnumerator steps = running.Action.Run(running.Target);
        while (steps.MoveNext())
        {
            yield return steps.Current;
        }
        _runningActions.Remove(running);
        // The callback runs after the action has left the list, so it may start an exclusive
        // action on the same target.
        if (!running.Stopped)
        {
            running.Action.Finish();
        }
    }
}
