/*
 * Draws the description board and a Skip label for a find-the-frog mini game with immediate-mode
 * GUI. Start loads the skin, the localization XML and the board texture from Resources.
 * Description looks up text for the static sceneName in that XML, and a left click released on
 * Skip sets the static win flag.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Mini игра "Find_the_Frog"
/// </summary>
public class Frog : MonoBehaviour
{
    private Texture2D board;

    private static TextAsset HoLoc;

    public GUISkin skin;

    public GUISkin skinSkip;

    public static string sceneName;

    private static string _curText = "Type Description Here :-)";

    public static bool win;

    // Use this for initialization
    private void Start()
    {
        win = false;

        // Skin
        skinSkip = Resources.Load("Common/HO_game/HoSkin") as GUISkin;

        // Multilanguage
        HoLoc = Resources.Load("Common/Localization/Localization_HO") as TextAsset;

        // Board
        board = Resources.Load("Common/HO_game/Graphics/HO_board") as Texture2D;
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnGUI()
    {
        // Description
        GUI.DrawTexture(new Rect(Screen.width / 2 - board.width/2, Screen.height - board.height, board.width, board.height), board);

        Rect desc = new Rect(Screen.width/2 -350, Screen.height - board.height / 2, 100, board.height);
        GUI.Label(desc, _curText, skinSkip.GetStyle("main"));

        // 'Skip' button
        Rect skipRect = new Rect(Screen.width - 150, 20, 100, 40);
        GUI.Label(skipRect, "Skip", skinSkip.GetStyle("Skip"));

        Event e = Event.current;

        // Only a left-button release counts, and only once until Start resets win.
        if (skipRect.Contains(e.mousePosition) && e.button == 0 && e.type == EventType.MouseUp && !win)
        {
            win = true;
            print("win Skip");
            return;
        }
    }

    /// <summary>
    /// Получить описание для мини-игры. Читается из XML файла
    /// </summary>
    public static void Description(string name = "Error: Can't find the Description")
    {
        // HoLoc is set by Start, so Start must have run before this is called.
        var textReader = new XmlTextReader(new StringReader(HoLoc.text));

        while (textReader.Read())
        {
            // Only elements named after sceneName count; the first with a matching id supplies the
            // description and ends the scan. Each non-matching one sets the text to name, so with
            // no match the label shows name, and with no sceneName element the text stays as it
            // was.
            if (textReader.Name == sceneName)
            {
                print("sceneName = " + sceneName);
                if (name == textReader.GetAttribute("id"))
                {
                    print("id = " + name);

                    _curText = textReader.GetAttribute("description");
                    print("_curText = " + _curText);

                    break;
                }
                else
                {
                    _curText = name;
                }
            }
        }
    }
}
