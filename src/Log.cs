/*
 * Writes a message to the Unity console only while the current profile's debug flag is set.
 */
using Assets.Scripts;
using UnityEngine;
public static class Log
{

    public static void Show(string msg)
    {
        if (ProfileManager.Instance.CurrentProfile.debug)
        {
            Debug.Log(msg);
        }
    }
}
