// The scenes and prefabs that the game loads by name, registered with the host.
using System;
using System.Collections.Generic;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Main calls this before Host.LoadScene("Menu"), so the "Menu" name must already map to its
    /// builder by then.
    /// </summary>
    public static void Register()
    {
        // The builder is passed by reference and runs only when the host loads the scene. The name
        // must match the string Main loads.
        Host.RegisterScene("Menu", Menu);
        RegisterGame();
    }

    /// <summary>
    /// The main menu: the main buttons, the profile, options, difficulty and quit dialogs of
    /// UIMenuController (one open at a time, each over a shade that keeps the clicks off the rest),
    /// the screen fader, the cursor preset, the audio manager with its mixer, the localization and
    /// the event system. Positions are screen pixels from the lower left; no two clickables share one.
    /// </summary>
    public static void Menu()
    {
        GameObject camera = Build.Object("Main Camera");
        // The tag is what Camera.main looks up, so a camera without it would not count as the main
        // one.
        camera.tag = "MainCamera";
        Build.Add<Camera>(camera);
        Build.Add<CursorAnimation>(camera);

        // The event system is kept here so it can be handed to the menu as _currentEventSystem at
        // the end.
        EventSystem events = Build.Add<EventSystem>(Build.Object("EventSystem"));
        LocalizationManager localization = Build.Add<LocalizationManager>(Build.Object("LocalizationManager"));
        // The fields are set by name. The mixer's four groups carry the same names as the four
        // volume sliders built in OptionsDialog, and the playlist holds one menu track.
        Build.Add<AudioManager>(Build.Object("AudioManager"),
            ("audioMixer", new AudioMixer("Music", "Effects", "Voice", "Ambient")),
            ("_playlist", new List<string> { "audio/music_menu" }), ("_musicChangeFadeTime", 2f),
            ("ambientAudioSources", new List<AmbientAudioSource>()), ("soundAudioSources", new List<SoundAudioSource>()));

        // The preset is created in memory, not loaded as an asset. Its only default cursor is a
        // blank 32 by 32 texture.
        CursorsPreset cursors = ScriptableObject.CreateInstance<CursorsPreset>();
        Build.Set(cursors, "_cursorDefault", new List<Texture2D> { new Texture2D(32, 32) { name = "cursor_default" } });

        Transform canvas = Build.Canvas("Canvas").transform;
        UIMenuController menu = Build.Add<UIMenuController>(canvas.gameObject);
        // This text shows the current player's name; it is handed to the menu as
        // _currentPlayerNameText.
        Text playerName = Build.Text("PlayerName", canvas, 150, 620, width: 200);
        Build.Button("ButtonPlay", canvas, 150, 520, menu.ButtonPlay);
        Build.Button("ButtonOptions", canvas, 150, 470, menu.ButtonOptions);
        Build.Button("ButtonProfile", canvas, 150, 420, menu.ButtonProfile);
        Build.Button("ButtonExit", canvas, 150, 370, menu.ButtonExit);

        Transform list = Dialog("ProfilesListDialog", canvas, "id_menu_profiles");
        var group = Build.Add<ToggleGroup>(list.gameObject);
        var profiles = new List<Toggle>();
        // There are six profile slots, from y 590 for i = 1 to y 340 for i = 6. The shared
        // ToggleGroup turns the others off when one is chosen, and each listener ignores the bool
        // and calls ToggleProfile. So one click can fire it for the toggle turned on and again for
        // the one turned off.
        for (int i = 1; i <= 6; i++)
        {
            Toggle t = Build.Toggle("Profile" + i, list, 500, 640 - 50 * i);
            t.group = group;
            t.onValueChanged.AddListener(on => menu.ToggleProfile());
            Build.Text("Profile" + i + "Name", t.transform, 130, 0, width: 200);
            profiles.Add(t);
        }
        // The profile buttons stand at x 900, clear of the toggle column at x 500.
        Build.Button("ButtonNewProfile", list, 900, 590, menu.ButtonNewProfile);
        Build.Button("ButtonSelectProfile", list, 900, 540, menu.ButtonSelectProfile);
        Build.Button("ButtonDeleteProfile", list, 900, 490, menu.ButtonDeleteProfile);

        Transform profile = Dialog("ProfileDialog", canvas, "id_menu_new_profile");
        GameObject fieldObject = Build.UI("InputFieldProfile", profile, 683, 600, 200, 30);
        Build.Add<Image>(fieldObject);
        InputField field = Build.Add<InputField>(fieldObject);
        // Typed characters go into this child Text, so Print reports the field's content under the
        // name InputFieldProfileText. The field starts with "Player".
        field.textComponent = Build.Text("InputFieldProfileText", fieldObject.transform, 0, 0, width: 200);
        field.text = "Player";
        Build.Button("ButtonProfileOk", profile, 610, 540, menu.ButtonProfileOk);
        // The cancel button is kept so the menu gets it as _buttonNewProfileCancel.
        Button profileCancel = Build.Button("ButtonProfileCancel", profile, 760, 540, menu.ButtonProfileCancel);

        Transform bad = Dialog("BadProfileDialog", canvas, "id_menu_bad_profile");
        // Each OK and Cancel pair sits on its own y, which keeps every clickable at a distinct
        // position.
        Build.Button("ButtonBadProfileOk", bad, 683, 300, menu.ButtonBadProfileOk);
        Transform max = Dialog("ProfilesMaxDialog", canvas, "id_menu_profiles_max");
        Build.Button("ButtonProfilesMaxOk", max, 683, 250, menu.ButtonProfilesMaxOk);
        Transform delete = Dialog("DeleteDialog", canvas, "id_menu_delete_profile");
        Build.Button("ButtonDeleteOk", delete, 610, 200, menu.ButtonDeleteOk);
        Build.Button("ButtonDeleteCancel", delete, 760, 200, menu.ButtonDeleteCancel);
        Transform quit = Dialog("QuitDialog", canvas, "id_menu_quit");
        Build.Button("ButtonQuitOk", quit, 610, 150, menu.ButtonQuitOk);
        Build.Button("ButtonQuitCancel", quit, 760, 150, menu.ButtonQuitCancel);

        // An empty prefix gives names such as ToggleFullscreen and ButtonOptionsOk. Program's
        // click uses GameObject.Find, so names must be unique among active objects for it to hit
        // the intended one.
        Options options = OptionsDialog(canvas, "");

        // The selectors are lambdas because the UIDifficulty and UIDifficultyCustom instances only
        // exist inside DifficultyDialogs. Each picks its component's SelectMenu.
        var (difficultyDialog, customDialog) = DifficultyDialogs(canvas, "", menu.ButtonOpenDifficultyCustom,
            d => d.SelectMenu, c => c.SelectMenu);
        // Cancel belongs to the menu only, so it is added here beside the OK button, which stands
        // at x 1140 on the same row.
        Build.Button("ButtonDifficultyCancel", difficultyDialog, 1280, 460, menu.ButtonDifficultyCancel);

        Canvas faderCanvas = Build.Canvas("FaderCanvas", 10);
        Image black = Build.Image("ScreenFader", faderCanvas.transform, 683, 384, Screen.width, Screen.height);
        black.color = Color.black;
        // The fader's group neither blocks raycasts nor is interactable, so the black image never
        // swallows clicks, even when fully opaque.
        CanvasGroup fade = Build.Add<CanvasGroup>(black.gameObject, ("blocksRaycasts", false), ("interactable", false));
        ScreenFader fader = Build.Add<ScreenFader>(black.gameObject, ("_canvasGroup", fade));

        // These Build.Set calls fill UIMenuController's fields by their string names. A renamed
        // field there must be renamed here too.
        Build.Set(menu, "_cursorsPreset", cursors);
        Build.Set(menu, "_screenFader", fader);
        Build.Set(menu, "_profileDialog", profile.gameObject);
        Build.Set(menu, "_profilesListDialog", list.gameObject);
        Build.Set(menu, "_optionsDialog", options);
        Build.Set(menu, "_difficultyDialog", difficultyDialog.gameObject);
        Build.Set(menu, "_difficultyCustomDialog", customDialog.gameObject);
        Build.Set(menu, "_quitDialog", quit.gameObject);
        Build.Set(menu, "_deleteDialog", delete.gameObject);
        Build.Set(menu, "_badProfileDialog", bad.gameObject);
        Build.Set(menu, "_profilesMaxDialog", max.gameObject);
        Build.Set(menu, "_currentPlayerNameText", playerName);
        Build.Set(menu, "_currentEventSystem", events);
        Build.Set(menu, "_buttonNewProfileCancel", profileCancel);
        Build.Set(menu, "_inputFieldNewProfile", field);
        Build.Set(menu, "_toggleProfiles", profiles);
        // The localization manager goes in through a property rather than by field name.
        menu.LocalizationManager = localization;
    }

    /// <summary>The difficulty dialog (Easy/Advanced/Hard/Custom) and the custom one (switches and the
    /// hint and skip sliders); names carry the prefix after their kind, as in OptionsDialog.</summary>
    static (Transform difficulty, Transform custom) DifficultyDialogs(Transform parent, string prefix, UnityAction openCustom,
        Func<UIDifficulty, UnityAction> select, Func<UIDifficultyCustom, UnityAction> customSelect)
    {
        Transform difficultyDialog = Dialog(prefix + "DifficultyDialog", parent, "id_menu_difficulty");
        UIDifficulty difficulty = Build.Add<UIDifficulty>(difficultyDialog.gameObject);
        string[] levels = { "Easy", "Advanced", "Hard", "Custom" };
        ToggleGroup levelGroup = Build.Add<ToggleGroup>(difficultyDialog.gameObject);
        for (int i = 0; i < levels.Length; i++)
        {
            // The four levels land at y 640, 600, 560 and 520. Their fields are "_easy",
            // "_advanced", "_hard" and "_custom", from the lower-cased level name.
            Toggle t = Build.Toggle("Toggle" + prefix + levels[i], difficultyDialog, 1180, 640 - 40 * i);
            t.group = levelGroup;
            Build.Set(difficulty, "_" + levels[i].ToLowerInvariant(), t);
        }
        Build.Button("Button" + prefix + "DifficultyCustom", difficultyDialog, 1290, 520, openCustom);
        // The OK button is both wired to the chosen select action and stored as the dialog's
        // _select.
        Build.Set(difficulty, "_select", Build.Button("Button" + prefix + "DifficultyOk", difficultyDialog, 1140, 460, select(difficulty)));

        Transform customDialog = Dialog(prefix + "DifficultyCustomDialog", parent, "id_menu_difficulty_custom");
        UIDifficultyCustom custom = Build.Add<UIDifficultyCustom>(customDialog.gameObject);
        // switches and fields are parallel arrays paired by index. Both hold seven entries, and
        // adding to one needs the same slot in the other.
        string[] switches = { "Objectives", "Tasks", "ZtPlus", "Glints", "HoSparcles", "Hint", "Skip" };
        string[] fields = { "_objectives", "_tasks", "_zt_plus", "_glints", "_ho_sparcles", "_hint", "_skip" };
        for (int i = 0; i < switches.Length; i++)
            Build.Set(custom, fields[i], Build.Toggle("Toggle" + prefix + switches[i], customDialog, 400, 640 - 40 * i));
        foreach (string s in new[] { "Hint", "Skip" })
        {
            // Hint sits on y 300 and Skip on y 260, below the last switch.
            float y = s == "Hint" ? 300 : 260;
            Slider slider = Build.Slider("Slider" + prefix + s, customDialog, 520, y);
            slider.maxValue = 60f;
            slider.minValue = 5f;
            // Each move of either slider calls UpdateSliderText, which keeps the seconds texts at
            // x 760 in step.
            slider.onValueChanged.AddListener(v => custom.UpdateSliderText());
            // This gives "_hint_slider"/"_hint_text" and "_skip_slider"/"_skip_text".
            Build.Set(custom, "_" + s.ToLowerInvariant() + "_slider", slider);
            Build.Set(custom, "_" + s.ToLowerInvariant() + "_text", Build.Text(prefix + s + "Seconds", customDialog, 760, y, width: 150));
        }
        Build.Button("Button" + prefix + "CustomOk", customDialog, 520, 200, customSelect(custom));
        return (difficultyDialog, customDialog);
    }

    /// <summary>The options dialog with its toggles, volume sliders and buttons; names carry the prefix
    /// ("" in the menu, "Game" in play) after their kind: "Toggle" + prefix + "Fullscreen".</summary>
    static Options OptionsDialog(Transform parent, string prefix)
    {
        Transform dialog = Dialog(prefix + "OptionsDialog", parent, "id_menu_options");
        Options options = Build.Add<Options>(dialog.gameObject);
        Toggle fullscreen = Build.Toggle("Toggle" + prefix + "Fullscreen", dialog, 1000, 600);
        // The listeners drop the bool and call the Options method with no argument.
        fullscreen.onValueChanged.AddListener(on => options.Fullscreen());
        Toggle hardwareCursor = Build.Toggle("Toggle" + prefix + "HardwareCursor", dialog, 1000, 560);
        hardwareCursor.onValueChanged.AddListener(on => options.HardwareCursor());
        Build.Set(options, "fullscreen", fullscreen);
        Build.Set(options, "hardwareCursor", hardwareCursor);
        // The volume sliders run down from y 520 to y 400, 40 apart.
        Build.Set(options, "musicVolume", Volume("Slider" + prefix + "Music", dialog, 520, options.SetMusicVolume));
        Build.Set(options, "effectsVolume", Volume("Slider" + prefix + "Effects", dialog, 480, options.SetEffectsVolume));
        Build.Set(options, "voiceVolume", Volume("Slider" + prefix + "Voice", dialog, 440, options.SetVoiceVolume));
        Build.Set(options, "ambientVolume", Volume("Slider" + prefix + "Ambient", dialog, 400, options.SetAmbientVolume));
        // The three buttons share y 340, 140 apart at x 860, 1000 and 1140.
        Build.Set(options, "okBtn", Build.Button("Button" + prefix + "OptionsOk", dialog, 860, 340, options.ButtonOptionsOk));
        Build.Set(options, "difficultBtn", Build.Button("Button" + prefix + "OptionsDifficulty", dialog, 1000, 340, options.ButtonOptionsDifficulty));
        Build.Set(options, "cancelBtn", Build.Button("Button" + prefix + "OptionsCancel", dialog, 1140, 340, options.ButtonOptionsCancel));
        return options;
    }

    /// <summary>A hidden dialog: a shade over the whole screen and its localized title.</summary>
    static Transform Dialog(string name, Transform parent, string titleKey)
    {
        Transform dialog = Build.Dialog(name, parent).transform;
        // The shade is added first, so later siblings such as the title and buttons are drawn over
        // it. Only the shade covers the rest of the screen.
        Build.Image("Shade", dialog, 683, 384, Screen.width, Screen.height);
        Text title = Build.Text(name + "Title", dialog, 683, 700, width: 600);
        // The title's text comes from the localization key, not from a literal.
        Build.Add<LocalizedText>(title.gameObject, ("localizedKey", titleKey));
        return dialog;
    }

    /// <summary>A volume slider in decibels, -40 (muted) to 0, wired to its Options setter.</summary>
    static Slider Volume(string name, Transform parent, float y, UnityEngine.Events.UnityAction<float> set)
    {
        Slider slider = Build.Slider(name, parent, 1000, y, 0f);
        slider.minValue = -40f;
        slider.maxValue = 0f;
        // The listener receives the raw slider value in decibels, from -40 to 0, with no
        // conversion.
        slider.onValueChanged.AddListener(set);
        return slider;
    }
}
