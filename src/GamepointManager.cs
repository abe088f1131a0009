/*
 * Keeps the list of progress points and records which ones the current profile has checked. Awake
 * makes this manager the shared instance, creates the UI prefab when no UIController exists, and
 * loads point definitions from the gamepoints text resource as XML. Check and Uncheck update the
 * profile's checkedGamepoints through ProfileManager, then raise CheckGamepoint or
 * UnheckGamepoint. Listeners such as DisableObject use these events to refresh themselves. Start
 * only sets the cursor, preferring the menu UI over the in-game UI when both exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using Assets.Scripts;

[Serializable]
public class Gamepoint
{
    public string id;
    public string on_check;

    /// <summary>
    /// Splits on commas only when the text contains a comma followed by a space, then strips every
    /// space. For example, "a, b" gives [a, b], "a,b" stays one entry "a,b", and an empty string
    /// gives an empty list.
    /// </summary>
    public List<string> GetOnCheckList()
    {
        List<string> points = new List<string>();
        if (this.on_check.Contains(", "))
        {
            string[] onChecks = this.on_check.Split(Convert.ToChar(","));
            foreach (string check in onChecks)
            {
                if (check != null)
                    points.Add(check.Replace(" ", String.Empty));
            }
        }
        else if (this.on_check != String.Empty)
        {
            points.Add(this.on_check);
        }
        return points;
    }
}

public class GamepointManager : MonoBehaviour
{
    #region Class EventArgs

    /// <summary>
    /// Carries the id of the point that was checked or unchecked.
    /// </summary>
    public class CheckEventArgs : EventArgs
    {
        public readonly string point;
        public CheckEventArgs(string point)
        {
            this.point = point;
        }
    }
    #endregion

    #region EventHandler

    /// <summary>
    /// Raised only when Check records an id that was not yet checked.
    /// </summary>
    public event EventHandler CheckGamepoint;
    public event EventHandler UnheckGamepoint;
    #endregion

    public List<Gamepoint> Gamepoints = new List<Gamepoint>();

    private static GamepointManager _instance;
    public static GamepointManager Instance
    {
        get
        {
            // Awake sets _instance. Before that, the getter finds the scene's manager, or gives null
            // when the scene has none.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GamepointManager>();
            }
            return _instance;
        }
        set { _instance = value; }
    }

    private void Start()
    {
        // The profile chooses either the system cursor (a null texture) or the preset's Default
        // cursor. The menu UI is tried before the in-game UI.
        if (ProfileManager.Instance.CurrentProfile.use_default_cursor)
        {
            if (UIMenuController.Instance)
            {
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else if(UIController.Instance)
            {
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }
        else
        {
            if (UIMenuController.Instance)
            {
                UIMenuController.Instance._cursorsPreset.CurrentCursorType = CursorType.Default;
            }
            else if (UIController.Instance)
            {
                UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
            }
        }
    }

    List<Gamepoint> LoadXml()
    {
        XmlSerializer formatter = new XmlSerializer(typeof(List<Gamepoint>));

        TextAsset text = Resources.Load("gamepoints") as TextAsset;
        // The resource bytes are read from memory, and a result that is not a List<Gamepoint>
        // comes back as null.
        using (Stream stream = new MemoryStream(text.bytes))
        {
            return formatter.Deserialize(stream) as List<Gamepoint>;
        }
    }

    public void SaveXml()
    {
        XmlSerializer formatter = new XmlSerializer(typeof(List<Gamepoint>));
        // FileMode.Create replaces any earlier file of this name under SavePath.
        using (FileStream fs = new FileStream(Constants.SavePath + "lol.xml", FileMode.Create))
        {
            formatter.Serialize(fs, Gamepoints);
        }
    }

    private void Awake()
    {
        // Set before the UI is created and before points load, so Instance returns this manager
        // from then on.
        _instance = this;

        if (!UIController.Instance)
        {
            Instantiate(Resources.Load("Prefabs/UI/UI"));
        }

        Gamepoints = LoadXml();
    }

    /// <summary>
    /// Returns the first definition whose id matches, skipping null entries, or null when nothing
    /// matches.
    /// </summary>
    public Gamepoint GetGamepointByName(string gamepointName)
    {
        foreach (var gamepoint in Gamepoints)
        {
            if (gamepoint != null && gamepoint.id == gamepointName)
                return gamepoint;
        }
        return null;
    }
    /// <summary>
    /// Is point checked
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool Checked(string name)
    {
        // Searches the profile's checked list in order and returns true on the first exact match.
        foreach (var gamepointName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
        {
            if (gamepointName == name)
                return true;
        }
        return false;
    }
    /// <summary>
    /// add point
    /// </summary>
    /// <param name="name"></param>
    public void Check(string name)
    {
        // An id that is already checked goes to AddOpenedGamepoint once per occurrence and raises
        // no event. A new id is saved and announced to CheckGamepoint listeners.
        bool isChecked = false;

        foreach (var gamepointName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
        {
            if (gamepointName == name)
            {
                ProfileManager.Instance.CurrentProfile.AddOpenedGamepoint(name);
                isChecked = true;
            }
        }

        if (!isChecked)
        {
            ProfileManager.Instance.CurrentProfile.SaveCheckedGamepoint(name);
            // The null test skips raising the event when nothing is subscribed.
            if (CheckGamepoint != null)
                CheckGamepoint(this, new GamepointManager.CheckEventArgs(name));
        }
    }

    public void Uncheck(string name)
    {
        // Acts only on an id already present in the list. It then saves the removal and raises
        // UnheckGamepoint.
        bool isChecked = false;

        foreach (var gamepointName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
        {
            if (gamepointName == name)
            {
                isChecked = true;
            }
        }

        if (isChecked)
        {
            ProfileManager.Instance.CurrentProfile.SaveUncheckedGamepoint(name);
            if (UnheckGamepoint != null)
                UnheckGamepoint(this, new GamepointManager.CheckEventArgs(name));
        }
    }
}
