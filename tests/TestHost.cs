// What every test shares: one engine stand-in, so tests run one at a time; profiles are saved under
// a folder of the test run's own, not the user's.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
    [ModuleInitializer]
    internal static void UseOwnSaveFolder()
    {
        string home = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        Environment.SetEnvironmentVariable("APPDATA", home);
    }

    /// <summary>A clean engine with the game's scenes registered, and no saved profile.</summary>
    public static void Reset()
    {
        string saves = Assets.Scripts.Constants.SavePath;
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
        Restart();
    }

    /// <summary>
    /// The program started again: a clean engine with the game's scenes registered, the saved
    /// profiles kept, and ProfileManager reading them anew on first use, as in a new process.
    /// </summary>
    public static void Restart()
    {
        Host.Reset();
        Host.LogHandler = s => { };
        typeof(ProfileManager).GetField("_loaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ProfileManager.Instance, false);
        Scenes.Register();
    }

    /// <summary>
    /// A press held for a few frames on the piece carried: it goes back once, its collider on again
    /// after the given time, and no callback fails.
    /// </summary>
    public static void HoldOnCarried(string piece, float seconds)
    {
        Host.SetMouseButton(0, true);
        Host.RunFrames(4);
        Host.SetMouseButton(0, false);
        Host.RunSeconds(seconds);
        Assert.True(GameObject.Find(piece).GetComponent<Collider2D>().enabled);
        Assert.Empty(Host.Errors);
    }
}
