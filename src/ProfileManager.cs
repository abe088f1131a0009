using Assets.Scripts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

/// <summary>
/// Keeps the saved profiles in Constants.SavePath and the one in play. The name of the last
/// selected profile is kept in Constants.ConfigPath as &lt;LastProfile&gt;name&lt;/LastProfile&gt;.
/// </summary>
public class ProfileManager
{
    public static ProfileManager Instance { get; } = new ProfileManager();

    private Profile _currentProfile;
    private bool _loaded;

    /// <summary>
    /// Loaded on first use: the last selected profile, else the first saved one, else null.
    /// Setting it records its name in the config file; null removes the record.
    /// </summary>
    public Profile CurrentProfile
    {
        get
        {
            if (!_loaded)
            {
                _currentProfile = LoadStartProfile();
                _loaded = true;
            }
            return _currentProfile;
        }
        set
        {
            _currentProfile = value;
            _loaded = true;
            SaveLastProfileName(value == null ? null : value.name);
        }
    }

    /// <summary>
    /// Names of the saved profiles (&lt;SavePath&gt;&lt;name&gt;.xml), without the config file, in
    /// ordinal order.
    /// </summary>
    public List<string> GetAllProfilesNames()
    {
        List<string> names = new List<string>();
        if (!Directory.Exists(Constants.SavePath))
        {
            return names;
        }
        string config = Path.GetFullPath(Constants.ConfigPath);
        foreach (string file in Directory.GetFiles(Constants.SavePath, "*.xml"))
        {
            if (Path.GetFullPath(file) != config)
            {
                names.Add(Path.GetFileNameWithoutExtension(file));
            }
        }
        names.Sort(StringComparer.Ordinal);
        return names;
    }

    /// <summary>
    /// Saves and returns a profile at the start of the game, with no difficulty chosen yet, the
    /// tutorial on, full volumes, the game's cursor and full screen. It does not select it.
    /// </summary>
    public Profile CreateNewProfile(string name)
    {
        Profile profile = new Profile();
        profile.name = name;
        profile.currentScene = "start";
        profile.Difficulty = 0;
        profile.tutorial = TutorialType.On;
        profile.music_volume = 0f;
        profile.effects_volume = 0f;
        profile.voice_volume = 0f;
        profile.ambients_volume = 0f;
        profile.use_default_cursor = false;
        profile.fullscreen = true;

        Directory.CreateDirectory(Constants.SavePath);
        profile.SaveXml();
        return profile;
    }

    /// <summary>
    /// Removes the profile's file. Deleting the current profile selects the first one left, or
    /// null when none is.
    /// </summary>
    public void DeleteProfile(string name)
    {
        string path = Constants.SavePath + name + ".xml";
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        if (CurrentProfile == null || CurrentProfile.name == name)
        {
            CurrentProfile = LoadFirstProfile(GetAllProfilesNames());
        }
    }

    private Profile LoadStartProfile()
    {
        List<string> names = GetAllProfilesNames();
        string last = LoadLastProfileName();
        // The last selected profile is tried first.
        if (last != null && names.Remove(last))
        {
            names.Insert(0, last);
        }
        return LoadFirstProfile(names);
    }

    /// <summary>
    /// Files that cannot be read as a profile are skipped.
    /// </summary>
    private static Profile LoadFirstProfile(List<string> names)
    {
        foreach (string name in names)
        {
            try
            {
                Profile profile = Profile.LoadXML(name);
                if (profile != null)
                {
                    return profile;
                }
            }
            catch (IOException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }
        return null;
    }

    private static string LoadLastProfileName()
    {
        if (!File.Exists(Constants.ConfigPath))
        {
            return null;
        }
        try
        {
            return XElement.Load(Constants.ConfigPath).Value;
        }
        catch (XmlException)
        {
            return null;
        }
    }

    private static void SaveLastProfileName(string name)
    {
        if (name == null)
        {
            if (File.Exists(Constants.ConfigPath))
            {
                File.Delete(Constants.ConfigPath);
            }
            return;
        }
        Directory.CreateDirectory(Constants.SavePath);
        new XElement("LastProfile", name).Save(Constants.ConfigPath);
    }
}
