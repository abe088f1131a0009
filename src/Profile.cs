/*
 * Holds one player's saved state, written to and read from an XML file named after the profile
 * under Constants.SavePath. LoadDifficilty copies a difficulty preset into the profile's own hint
 * fields. SwitchDifficulty passes _zt_plus and _ho_sparcles to subscribers through two events.
 * Checking or unchecking a gamepoint updates the checked and opened lists together, then snapshots
 * the inventory slots before writing the file. Glints, achievements, and Hog and Game entries
 * write the whole profile on each change.
 */
using Assets.Scripts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class Profile
{
    /// <summary>
    /// XmlSerializer writes only public fields and properties, so these subscriptions live only in
    /// memory.
    /// </summary>
    public event EventHandler DifficultyZT;
    public event EventHandler DifficultyHO;

    public string name;

    [XmlArray("AvaliableLocations")]
    [XmlArrayItem("Location")]
    public List<string> Locations = new List<string>();


    public string currentScene;

    public string currentTaskId;

    public int Difficulty;

    public bool SECompleted;

    [XmlArray("InventoryList")]
    [XmlArrayItem("Item")]
    public List<ProfileInventoryItem> InventoryList = new List<ProfileInventoryItem>();

    public bool InventoryLocked;

    public string current_slot;
    [XmlArray("OpenedGamepoints")]
    [XmlArrayItem("Gamepoint")]
    public List<string> openedGamepoints = new List<string>();
    [XmlArray("CheckedGamepoints")]
    [XmlArrayItem("Gamepoint")]
    public List<string> checkedGamepoints = new List<string>();
    [XmlArray("CheckedGlints")]
    [XmlArrayItem("Glint")]
    public List<string> checkedGlints = new List<string>();

    public int tutorial;
    public bool hintAvailable;
    public int hintDuration;
    public int hintDurationConfig;

    [XmlArray("HogsList")]
    [XmlArrayItem("Hog")]
    public List<Hog> Hogs = new List<Hog>();

    [XmlArray("GamesList")]
    [XmlArrayItem("Game")]
    public List<Game> Game = new List<Game>();

    [XmlArray("Achievments")]
    [XmlArrayItem("Achievment")]
    public List<string> achievments = new List<string>();
    public bool fullscreen;
    public bool use_default_cursor;
    public float effects_volume;
    public float ambients_volume;
    public float music_volume;
    public float voice_volume;

    public bool debug;
    //hint config
    public bool _objectives;
    public bool _tasks;
    public bool _zt_plus;
    public bool _glints;
    public bool _ho_sparcles;
    public bool _hint;
    public bool _skip;
    public float _hint_slider;
    public float _skip_slider;

    /// <summary>
    /// Reads both flags from ProfileManager's current profile rather than from this instance.
    /// </summary>
    public void SwitchDifficulty()
    {
        if (DifficultyZT != null)
        {
            DifficultyZT(this, new ZTEventArgs(ProfileManager.Instance.CurrentProfile._zt_plus));
        }

        if (DifficultyHO != null)
        {
            DifficultyHO(this, new HOEventArgs(ProfileManager.Instance.CurrentProfile._ho_sparcles));
        }
    }


    /// <summary>
    /// Any type other than Easy, Advanced or Hard runs no preset, so the profile gets whatever the
    /// static Difficulty fields last held.
    /// </summary>
    public void LoadDifficilty(DifficultyTypes type)
    {
        switch (type)
        {
            case DifficultyTypes.Easy:
                global::Difficulty.Easy();
                break;
            case DifficultyTypes.Advanced:
                global::Difficulty.Advanced();
                break;
            case DifficultyTypes.Hard:
                global::Difficulty.Hard();
                break;
        }
        this._objectives = global::Difficulty._objectives;
        this._tasks = global::Difficulty._tasks;
        this._zt_plus = global::Difficulty._zt_plus;
        this._glints = global::Difficulty._glints;
        this._ho_sparcles = global::Difficulty._ho_sparcles;
        this._hint = global::Difficulty._hint;
        this._skip = global::Difficulty._skip;
        this._hint_slider = global::Difficulty._hint_slider;
        this._skip_slider = global::Difficulty._skip_slider;
    }

    public void SaveXml()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(Profile));
        // FileMode.Create replaces an existing save with the same name.
        using (FileStream fs = new FileStream(Constants.SavePath + name + ".xml", FileMode.Create))
        {
            serializer.Serialize(fs, this);
        }
    }

    /// <summary>
    /// Loads a profile saved by SaveXml
    /// </summary>
    /// <param name="profile">Name of the profile</param>
    /// <returns>A Profile</returns>
    public static Profile LoadXML(string profile)
    {
        // FileMode.Open throws when no file exists for the name.
        XmlSerializer serializer = new XmlSerializer(typeof(Profile));
        using (FileStream fs = new FileStream(Constants.SavePath + profile + ".xml", FileMode.Open))
        {
            return serializer.Deserialize(fs) as Profile;
        }
    }

    /// <summary>
    /// The name is checked first, then its on-check targets are opened, then the inventory and
    /// profile are written once.
    /// </summary>
    public void SaveCheckedGamepoint(string name)
    {
        checkedGamepoints.Add(name);

        AddOpenedGamepoint(name);
        SaveInventory();
    }

    /// <summary>
    /// Replaces every occurrence of name in the opened list with that gamepoint's non-empty
    /// on-check targets; a name unknown to GamepointManager leaves the list unchanged. For example,
    /// opened {a,b,a} with a checked and an on-check list of {c} gives {b,c}.
    /// </summary>
    public void AddOpenedGamepoint(string name)
    {
        Gamepoint gamepoint = GamepointManager.Instance.GetGamepointByName(name);

        if (gamepoint == null)
        {
            return;
        }

        List<string> gamepoints = gamepoint.GetOnCheckList();

        List<string> newList = new List<string>();

        newList.Clear();
        foreach (string openedName in openedGamepoints)
        {
            if (openedName != name)
            {
                newList.Add(openedName);
            }
        }

        // Clear empties the old list object before the new one replaces it, so any other reference
        // to the old list sees it empty.
        openedGamepoints.Clear();
        openedGamepoints = newList;

        foreach (string onCheckName in gamepoints)
        {
            if (onCheckName != string.Empty)
            {
                openedGamepoints.Add(onCheckName);
            }
        }
    }

    /// <summary>
    /// Adds the name to both the saved list and the pathfinding graph; repeats are not filtered.
    /// </summary>
    public void MakeLocationAvaliable(string locName)
    {
        Locations.Add(locName);

        UIController.Instance.pathfind.MakeLocationAvaliable(locName);
    }

    /// <summary>
    /// Removes one occurrence of the name from the checked list and one occurrence of each on-check
    /// target from the opened list, because List.Remove drops only the first match. The name itself
    /// is not added back to the opened list. It must be known to GamepointManager.
    /// </summary>
    public void SaveUncheckedGamepoint(string name)
    {
        checkedGamepoints.Remove(name);

        Gamepoint gamepoint = GamepointManager.Instance.GetGamepointByName(name);

        List<string> gamepoints = gamepoint.GetOnCheckList();

        foreach (string onCheckName in gamepoints)
        {
            if (onCheckName != string.Empty)
            {
                openedGamepoints.Remove(onCheckName);
            }
        }

        SaveInventory();
    }

    /// <summary>
    /// Rebuilds InventoryList from the UI slots on each call, skipping empty slots, then writes the
    /// whole profile; requires UIController.Instance.
    /// </summary>
    public void SaveInventory()
    {
        InventoryList.Clear();
        {
            foreach (UIInventoryController.InventorySlot slot in UIController.Instance.UIInventoryController._slots)
            {
                if (slot.Item != null)
                {
                    InventoryList.Add(new ProfileInventoryItem(slot.Item.name, slot.Item._currentCount));
                }
            }
        }

        SaveXml();
    }

    public void AddCheckedGlint(string name)
    {
        checkedGlints.Add(name);
        SaveXml();
    }

    public void AddAchievment(string name)
    {
        achievments.Add(name);
        SaveXml();
    }

    /// <summary>
    /// Carries the _zt_plus value passed to DifficultyZT subscribers.
    /// </summary>
    public class ZTEventArgs : EventArgs
    {
        public bool enable;
        public ZTEventArgs(bool enable)
        {
            this.enable = enable;
        }
    }

    /// <summary>
    /// Carries the _ho_sparcles value passed to DifficultyHO subscribers.
    /// </summary>
    public class HOEventArgs : EventArgs
    {
        public bool enable;
        public HOEventArgs(bool enable)
        {
            this.enable = enable;
        }
    }
}

[XmlRoot]
public class ProfileInventoryItem
{
    public string itemName;
    public int count;
    public ProfileInventoryItem(string name, int _count)
    {
        itemName = name;
        count = _count;

    }

    private ProfileInventoryItem()
    {

    }
}

[XmlRoot]
public class Hog
{
    public string hogId;
    public List<string> itemsId;

    public Hog(string _hogId, List<string> _itemId)
    {
        hogId = _hogId;
        itemsId = _itemId;
    }

    private Hog()
    {

    }

    /// <summary>
    /// Saves through ProfileManager's current profile, so the change reaches disk only as part of
    /// that profile.
    /// </summary>
    public void AddToHog(string name)
    {
        itemsId.Add(name);
        ProfileManager.Instance.CurrentProfile.SaveXml();
    }
}

[XmlRoot]
public class Game
{
    public string gameId;
    public string data;

    public Game(string _gameId, string _data)
    {
        gameId = _gameId;
        data = _data;
    }

    private Game()
    {

    }

    /// <summary>
    /// Like AddToHog, the write goes through the current profile.
    /// </summary>
    public void UpdateData(string _data)
    {
        data = _data;
        ProfileManager.Instance.CurrentProfile.SaveXml();
    }
}
