// The main menu as the start builds it (example/Scenes.cs), driven through clicks and typing:
// profiles, options, difficulty, play and quit (jobs J1-J6), then the rules they rest on.
using System.IO;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests begin with TestHost.Reset, after which the menu finds no profile (J2 expects the
/// first-start dialog at once). Profiles written before TestHost.Restart and StartMenu are what the
/// menu reads back as at a fresh launch.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Loads the menu and lets a second run so the start-up fades settle before the first
    /// assertion. Tests that restart call it again.
    /// </summary>
    static void StartMenu()
    {
        Host.LoadScene("Menu");
        Host.RunSeconds(1f);
    }

    /// <summary>As a player would: the mouse on the object, a click, then a second for the fades.</summary>
    static void Click(string name)
    {
        // GameObject.Find returns only active objects, so a hidden or closed button fails here
        // with its name instead of a null reference inside Host.Click.
        GameObject target = GameObject.Find(name);
        Assert.True(target != null, "no active object named " + name);
        Host.Click(target);
        // The extra second lets dialog fades finish, so each later assertion sees the UI after the
        // click has fully taken effect.
        Host.RunSeconds(1f);
    }

    static void Type(string text)
    {
        EventSystem.Type(text);
        Host.RunFrames(1);
    }

    static bool Shown(string name) { return GameObject.Find(name) != null; }
    static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static T Control<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    /// <summary>
    /// Profile files sit under Constants.SavePath as the name plus ".xml"; a profile named C is
    /// checked at SavePath + "C.xml".
    /// </summary>
    static string SaveFile(string name) { return Constants.SavePath + name + ".xml"; }

    static float Mixer(string parameter)
    {
        // GetFloat returns false for a parameter the mixer does not expose. The assert turns that
        // into a named failure instead of reading the default 0.
        Assert.True(AudioManager.Instance.audioMixer.GetFloat(parameter, out float value), parameter + " was never set");
        return value;
    }

    /// <summary>A profile made by the first start's dialog.</summary>
    static void NewFirstProfile(string name)
    {
        // Needs the first-start dialog open with its field focused, so it is called right after
        // StartMenu on an empty save folder.
        Type(name);
        Click("ButtonProfileOk");
    }

    [Fact]
    public void J1_Start_ShowsTheCurrentPlayerAndListsTheProfiles()
    {
        TestHost.Reset();
        ProfileManager.Instance.CreateNewProfile("Anna");
        // Two profiles are written and the second is made current before the restart, so the menu
        // must restore both from disk.
        ProfileManager.Instance.CurrentProfile = ProfileManager.Instance.CreateNewProfile("Bob");
        TestHost.Restart();

        StartMenu();
        Assert.Equal("Bob", TextOf("PlayerName"));
        // A zero fader alpha after one second means the opening fade has ended. MusicVolume 0 is
        // the untouched music level of a profile.
        Assert.Equal(0f, Control<CanvasGroup>("ScreenFader").alpha);
        Assert.False(Shown("ProfilesListDialog") || Shown("ProfileDialog"));
        // The custom cursor is set while the hardware-cursor option is off, as it is for a new
        // profile; J3 shows that turning the option on clears Cursor.texture.
        Assert.Equal("cursor_default", Cursor.texture.name);
        Assert.Equal(0f, Mixer("MusicVolume"));

        Click("ButtonProfile");
        Assert.Equal("Profiles", TextOf("ProfilesListDialogTitle"));
        // Rows are numbered from 1 in the order the names are listed. Only the current profile's
        // toggle is on, and two profiles give no third row.
        Assert.Equal(new[] { "Anna", "Bob" }, new[] { TextOf("Profile1Name"), TextOf("Profile2Name") });
        Assert.True(Control<Toggle>("Profile2").isOn);
        Assert.False(Control<Toggle>("Profile1").isOn);
        Assert.False(Shown("Profile3"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J2_Profiles_NewOkSelectDelete_RefusalsAndTheLastSelectedAtTheNextStart()
    {
        TestHost.Reset();
        StartMenu();
        // With no profile at all, the dialog opens by itself, cannot be cancelled and comes
        // prefilled with a default name.
        Assert.True(Shown("ProfileDialog"));
        Assert.False(Control<Button>("ButtonProfileCancel").interactable);
        Assert.Equal("Player", TextOf("InputFieldProfileText"));

        // A backspace on the prefilled name. The OK that follows is refused with the bad-name
        // dialog, which must be closed before typing again.
        Type("\b");
        Click("ButtonProfileOk");
        Assert.True(Shown("BadProfileDialog"));
        Assert.Equal("Type a name that no other profile has.", TextOf("BadProfileDialogTitle"));
        Click("ButtonBadProfileOk");
        NewFirstProfile("Anna");
        Assert.True(File.Exists(SaveFile("Anna")));
        Assert.Equal("Anna", TextOf("PlayerName"));
        Assert.False(Shown("ProfileDialog"));

        Click("ButtonProfile");
        Click("ButtonNewProfile");
        // Opened from the profile list, the same dialog can be cancelled, unlike at first start; a
        // name already taken gets the same refusal.
        Assert.True(Control<Button>("ButtonProfileCancel").interactable);
        Type("Anna");
        Click("ButtonProfileOk");
        Assert.True(Shown("BadProfileDialog"));
        Click("ButtonBadProfileOk");
        Type("Bob");
        Click("ButtonProfileOk");
        Assert.Equal("Bob", ProfileManager.Instance.CurrentProfile.name);
        Assert.Equal(new[] { "Anna", "Bob" }, ProfileManager.Instance.GetAllProfilesNames());

        Click("ButtonProfile");
        // Clicking a row's toggle only marks it. ButtonSelectProfile makes that row current and
        // closes the list.
        Click("Profile1");
        Click("ButtonSelectProfile");
        Assert.Equal("Anna", TextOf("PlayerName"));
        Assert.False(Shown("ProfilesListDialog"));

        Click("ButtonProfile");
        Click("Profile2");
        // Deleting the non-current row asks first, removes its file and keeps the list open,
        // renumbered so the remaining profile is row 1.
        Click("ButtonDeleteProfile");
        Assert.Equal("Delete this profile?", TextOf("DeleteDialogTitle"));
        Click("ButtonDeleteOk");
        Assert.False(File.Exists(SaveFile("Bob")));
        Assert.True(Shown("ProfilesListDialog"));
        Assert.Equal("Anna", TextOf("Profile1Name"));
        Assert.False(Shown("Profile2"));

        // Five more names bring the total to six, the limit checked next. Each OK closes the list,
        // so it is reopened at the end of every round.
        foreach (string name in new[] { "C", "D", "E", "F", "G" })
        {
            Click("ButtonNewProfile");
            Type(name);
            Click("ButtonProfileOk");
            Click("ButtonProfile");
        }
        Assert.Equal(6, ProfileManager.Instance.GetAllProfilesNames().Count);
        // At six profiles, ButtonNewProfile shows the limit dialog instead of the name dialog, and
        // closing it returns to the list.
        Click("ButtonNewProfile");
        Assert.True(Shown("ProfilesMaxDialog"));
        Click("ButtonProfilesMaxOk");
        Assert.True(Shown("ProfilesListDialog"));
        // Selecting row 1 again makes the last selected profile differ from the last created one,
        // which the restart then tells apart.
        Click("Profile1");
        Click("ButtonSelectProfile");
        Assert.Empty(Host.Errors);

        TestHost.Restart();
        StartMenu();
        Assert.Equal("Anna", TextOf("PlayerName"));
        Assert.Equal(6, ProfileManager.Instance.GetAllProfilesNames().Count);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J3_Options_TogglesAndSlidersSetTheProfileAndTheMixer_OkSavesAndCancelDoesNot()
    {
        TestHost.Reset();
        StartMenu();
        NewFirstProfile("Anna");

        Click("ButtonOptions");
        Assert.True(Control<Toggle>("ToggleFullscreen").isOn);
        Assert.False(Control<Toggle>("ToggleHardwareCursor").isOn);
        Click("ToggleFullscreen");
        Click("ToggleHardwareCursor");
        // Toggles act at once, before OK: turning on the hardware cursor clears the custom cursor
        // texture.
        Assert.Null(Cursor.texture);
        // The clicked music slider reads -20 in both the mixer and later the file. Effects set to
        // -40 saves -40 but puts -80 in the mixer, so the bottom value mutes instead of passing
        // through.
        Click("SliderMusic");
        Control<Slider>("SliderEffects").value = -40f;
        Assert.Equal(-20f, Mixer("MusicVolume"));
        Assert.Equal(-80f, Mixer("EffectsVolume"));
        Click("ButtonOptionsOk");
        Assert.False(Shown("OptionsDialog"));
        Profile saved = Profile.LoadXML("Anna");
        Assert.False(saved.fullscreen);
        Assert.True(saved.use_default_cursor);
        Assert.Equal(-20f, saved.music_volume);
        Assert.Equal(-40f, saved.effects_volume);
        Assert.Equal(0f, saved.voice_volume);
        Assert.False(Screen.fullScreen);
        // OK writes every option to the file and applies the window mode; leaving fullscreen gives
        // a 1366 x 768 window in the host.
        Assert.Equal((1366, 768), (Screen.width, Screen.height));

        Click("ButtonOptions");
        Assert.Equal(-20f, Control<Slider>("SliderMusic").value);
        Click("SliderVoice");
        // Cancel does not roll back the mixer: the voice slider's -20 stays live in VoiceVolume
        // while the file keeps 0.
        Click("ButtonOptionsCancel");
        Assert.False(Shown("OptionsDialog"));
        Assert.Equal(-20f, Mixer("VoiceVolume"));
        Assert.Equal(0f, Profile.LoadXML("Anna").voice_volume);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J4_Difficulty_PresetsAndCustomSetTheProfile()
    {
        TestHost.Reset();
        StartMenu();
        NewFirstProfile("Anna");
        Click("ButtonOptions");

        // Each preset sets Difficulty, hints and hint seconds: Hard 3, no hints, 40; Advanced 2,
        // hints, 20; Easy 1, hints, 15. Easy is last, so the custom dialog below opens from its
        // values.
        foreach (var (level, value, hint, hintSeconds) in new[] { ("Hard", 3, false, 40f), ("Advanced", 2, true, 20f), ("Easy", 1, true, 15f) })
        {
            Click("ButtonOptionsDifficulty");
            Assert.True(Shown("DifficultyDialog"));
            Click("Toggle" + level);
            Click("ButtonDifficultyOk");
            Assert.True(Shown("OptionsDialog"));
            Profile profile = ProfileManager.Instance.CurrentProfile;
            Assert.Equal((value, hint, hintSeconds), (profile.Difficulty, profile._hint, profile._hint_slider));
        }
        Assert.True(ProfileManager.Instance.CurrentProfile._objectives);

        Click("ButtonOptionsDifficulty");
        Click("ButtonDifficultyCustom");
        Assert.Equal(" 15 sec )", TextOf("HintSeconds"));
        Assert.True(Control<Toggle>("ToggleObjectives").isOn);
        Click("ToggleObjectives");
        // Clicking the hint slider stores 32.5 seconds while the label shows 32.
        Click("SliderHint");
        Assert.Equal(" 32 sec )", TextOf("HintSeconds"));
        // Custom OK only returns to the difficulty dialog. ToggleCustom and the difficulty OK
        // apply the custom values as Difficulty 4, and the skip time keeps Easy's 15.
        Click("ButtonCustomOk");
        Assert.True(Shown("DifficultyDialog"));
        Click("ToggleCustom");
        Click("ButtonDifficultyOk");
        Assert.True(Shown("OptionsDialog"));

        Profile current = ProfileManager.Instance.CurrentProfile;
        Assert.Equal((4, false, 32.5f), (current.Difficulty, current._objectives, current._hint_slider));
        Profile saved = Profile.LoadXML("Anna");
        Assert.Equal((false, 32.5f, 15f), (saved._objectives, saved._hint_slider, saved._skip_slider));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J5_Play_AsksForADifficultyFirst_ANewProfileStartsAtLoc01_ASavedOneAtItsScene()
    {
        TestHost.Reset();
        StartMenu();
        NewFirstProfile("Anna");
        Click("ButtonPlay");
        // A profile with no difficulty chosen gets the difficulty dialog on Play, and the menu
        // scene stays loaded until the dialog is closed.
        Assert.True(Shown("DifficultyDialog"));
        Assert.Equal("Menu", Application.loadedLevelName);
        Click("ToggleAdvanced");
        Assert.Empty(Host.Errors);
        Click("ButtonDifficultyOk");
        Host.RunSeconds(1f);
        Assert.Equal("Loc_01", Application.loadedLevelName);
        Assert.Equal(2, ProfileManager.Instance.CurrentProfile.Difficulty);

        // A second Reset in the same test starts clean. This profile is saved with a difficulty
        // and a current scene before the restart, so Play skips the dialog and loads that scene.
        TestHost.Reset();
        Profile profile = ProfileManager.Instance.CreateNewProfile("Bob");
        profile.Difficulty = 3;
        profile.currentScene = "Loc_04";
        profile.SaveXml();
        TestHost.Restart();
        StartMenu();
        Click("ButtonPlay");
        Host.RunSeconds(1f);
        Assert.Equal("Loc_04", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J6_Quit_AsksFirst_ThenOpensTheSurveyLinkOnce()
    {
        TestHost.Reset();
        StartMenu();
        NewFirstProfile("Anna");

        Click("ButtonExit");
        Assert.Equal("Quit the game?", TextOf("QuitDialogTitle"));
        // Cancelling closes the dialog without quitting and without opening any URL.
        Click("ButtonQuitCancel");
        Assert.False(Shown("QuitDialog"));
        Assert.False(Host.QuitRequested);
        Assert.Empty(Host.OpenedUrls);

        Click("ButtonExit");
        Click("ButtonQuitOk");
        Assert.True(Host.QuitRequested);
        // The link is read from link.txt under StreamingAssets when the test runs, and quitting
        // must open exactly that one URL.
        string link = File.ReadAllText(Application.streamingAssetsPath + "/link.txt");
        Assert.StartsWith("https://example.org/", link);
        Assert.Equal(new[] { link }, Host.OpenedUrls);
        Assert.Empty(Host.Errors);
    }

    // The rules under the jobs ------------------------------------------------------------------

    [Fact]
    public void Start_SkipsAMissingLastProfileAndUnreadableFiles()
    {
        TestHost.Reset();
        ProfileManager.Instance.CreateNewProfile("Bob");
        // The current profile's file is then deleted, and content that is not a profile is written
        // under a third name.
        ProfileManager.Instance.CurrentProfile = ProfileManager.Instance.CreateNewProfile("Zed");
        File.Delete(SaveFile("Zed"));
        File.WriteAllText(SaveFile("Anna"), "not a profile");
        TestHost.Restart();

        StartMenu();
        // The menu falls back to a readable profile, passing over the unreadable one even though
        // its name is listed first. Config never appears among profile names.
        Assert.Equal("Bob", TextOf("PlayerName"));
        Assert.Equal(new[] { "Anna", "Bob" }, ProfileManager.Instance.GetAllProfilesNames());
        Assert.DoesNotContain("Config", ProfileManager.Instance.GetAllProfilesNames());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Delete_TheCurrentProfileSelectsTheFirstLeft_TheLastOneAsksForANewProfile()
    {
        TestHost.Reset();
        StartMenu();
        NewFirstProfile("Anna");
        Click("ButtonProfile");
        Click("ButtonNewProfile");
        Type("Bob");
        Click("ButtonProfileOk");

        Click("ButtonProfile");
        // With no row clicked, delete acts on the current profile, the one created last; the first
        // remaining profile then becomes current.
        Click("ButtonDeleteProfile");
        Click("ButtonDeleteOk");
        Assert.Equal("Anna", TextOf("PlayerName"));
        Assert.Equal("Anna", ProfileManager.Instance.CurrentProfile.name);

        // Deleting the only profile left clears the current profile, removes the config file,
        // closes the list and reopens the first-start dialog, which cannot be cancelled.
        Click("ButtonDeleteProfile");
        Click("ButtonDeleteOk");
        Assert.Null(ProfileManager.Instance.CurrentProfile);
        Assert.False(File.Exists(Constants.ConfigPath));
        Assert.True(Shown("ProfileDialog"));
        Assert.False(Shown("ProfilesListDialog"));
        Assert.False(Control<Button>("ButtonProfileCancel").interactable);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Volume_AtTheBottomMutes_AndASavedMutedVolumeIsMutedAtTheNextStart()
    {
        TestHost.Reset();
        StartMenu();
        NewFirstProfile("Anna");
        Click("ButtonOptions");
        // One step above the bottom passes unchanged into the mixer. Only -40 mutes, and after the
        // restart the saved -40 is applied as -80 again.
        Control<Slider>("SliderAmbient").value = -39f;
        Assert.Equal(-39f, Mixer("AmbientVolume"));
        Control<Slider>("SliderMusic").value = -40f;
        Click("ButtonOptionsOk");

        TestHost.Restart();
        StartMenu();
        Assert.Equal(-80f, Mixer("MusicVolume"));
        Assert.Equal(-39f, Mixer("AmbientVolume"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CustomDifficulty_ClosedBeforeAnyDifficultyWasChosen_TakesNormalAndPlays()
    {
        TestHost.Reset();
        StartMenu();
        NewFirstProfile("Anna");
        // Cancelling the difficulty dialog opened by Play leaves the options dialog open, so that
        // is cancelled too.
        Click("ButtonPlay");
        Click("ButtonDifficultyCancel");
        Click("ButtonOptionsCancel");

        Click("ButtonProfile");
        Click("ButtonNewProfile");
        Type("Bob");
        Click("ButtonProfileOk");
        // A new profile has Difficulty 0, none chosen yet, so Play opens the difficulty dialog
        // again.
        Assert.Equal(0, ProfileManager.Instance.CurrentProfile.Difficulty);
        Click("ButtonPlay");
        Click("ButtonDifficultyCustom");
        // Custom OK reached straight from Play, without picking Custom, saves Normal and starts
        // the game at Loc_01.
        Click("ButtonCustomOk");
        Host.RunSeconds(1f);

        Assert.Equal(Difficulty.Normal, Profile.LoadXML("Bob").Difficulty);
        Assert.Equal("Loc_01", Application.loadedLevelName);
    }
}
