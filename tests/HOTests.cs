// The hidden-object scenes (jobs J24-J28): each HO scene is built here as small as its scripts allow,
// entered from its location as the player walks in, and played to its finish by clicks on its items.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HOTests
{
    /// <summary>
    /// These read through Instance on every use, so after a scene load or a restart each test line
    /// reaches whichever controller and manager are current then.
    /// </summary>
    static UIController UI { get { return UIController.Instance; } }
    static GamepointManager Gamepoints { get { return GamepointManager.Instance; } }
    /// <summary>
    /// Loads the current profile back from its XML file by name, so asserts on it check what was
    /// saved, not only what the running profile holds.
    /// </summary>
    static Profile Saved() { return Profile.LoadXML(ProfileManager.Instance.CurrentProfile.name); }
    /// <summary>
    /// The HO list's text slots in order. Tests index them by position, and a slot with nothing to
    /// show is inactive.
    /// </summary>
    static List<UIHOItemSlot> Slots { get { return UI.UIHOController.TextLabels(); } }

    /// <summary>A new profile (Easy, no tutorial) playing the location, with the test's scenes registered.</summary>
    static void Play(string location, Action scenes, params string[] checkedGamepoints)
    {
        TestHost.Reset();
        scenes();
        Profile profile = ProfileManager.Instance.CreateNewProfile("Anna");
        profile.Difficulty = 1;
        profile.LoadDifficilty(DifficultyTypes.Easy);
        profile.tutorial = TutorialType.Off;
        profile.checkedGamepoints.AddRange(checkedGamepoints);
        profile.SaveXml();
        ProfileManager.Instance.CurrentProfile = profile;
        Host.LoadScene(location);
        Host.RunSeconds(1f);
    }

    /// <summary>The program started again with the saved profile, back in the location.</summary>
    static void Restart(string location, Action scenes)
    {
        // No new profile is made here: the location loads with the profile saved during the test,
        // which is how the tests show that found items are restored. The scenes must be registered
        // again after the restart and before the load.
        TestHost.Restart();
        scenes();
        Host.LoadScene(location);
        Host.RunSeconds(1f);
    }

    /// <summary>From the location into the HO scene, as its switcher takes the player there.</summary>
    static void Enter(string ho)
    {
        // The 2.5 seconds cover the move into the HO scene, and the assert fails the test if the
        // level did not change.
        UI.GoTo(ho);
        Host.RunSeconds(2.5f);
        Assert.Equal(ho, Application.loadedLevelName);
    }

    static void Click(string name, float seconds = 0.5f)
    {
        // GameObject.Find returns only active objects, so an item that is hidden or already
        // removed fails here with its name, rather than later with a null reference.
        GameObject target = GameObject.Find(name);
        Assert.True(target != null, "no active object named " + name);
        Click(target, seconds);
    }

    static void Click(GameObject target, float seconds = 0.5f)
    {
        // After the click, game time runs for the given seconds (half a second by default) so
        // animations and transitions started by the click can finish before the asserts.
        Host.Click(target);
        Host.RunSeconds(seconds);
    }

    /// <summary>Back in the location after the finish, the reward offered there is taken.</summary>
    static void TakeReward(string location, string item)
    {
        // Runs 2.5 seconds for the way back, then clicks ItemClick, the object in the location
        // that offers the reward. The item is checked in the saved inventory list, not in memory.
        Host.RunSeconds(2.5f);
        Assert.Equal(location, Application.loadedLevelName);
        Click("ItemClick", 1.5f);
        Assert.Contains(Saved().InventoryList, i => i.itemName == item);
    }

    /// <summary>
    /// A plain LocationBase scene with the game music, used as the place an HO returns to.
    /// </summary>
    static void Location(string name) { Host.RegisterScene(name, () => Scenes.Location<LocationBase>(name, "audio/music_game")); }

    static GameObject Inactive(string name, Transform parent)
    {
        // The object is built, then deactivated, so a test can tell whether the location's script
        // has shown it: GameObject.Find skips inactive objects.
        GameObject go = Build.Object(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// An HO scene as the game's are: the main camera that sends the mouse to 2D colliders, an event
    /// system, the gamepoint manager (which brings the UI), the audio manager, and the root that the
    /// items go under before HO gives it its script.
    /// </summary>
    static Transform HORoot(string name)
    {
        // The camera is tagged MainCamera so that Camera.main finds it. It carries the
        // Physics2DRaycaster because EventSystem.WorldHit sends the mouse to 2D colliders only
        // through that raycaster on the main camera; without it, no item zone would get a click.
        // The audio manager's playlist holds the same music the locations register.
        GameObject camera = Build.Object("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Build.Add<Camera>(camera);
        Build.Add<Physics2DRaycaster>(camera);
        Build.Add<EventSystem>(Build.Object("EventSystem"));
        Build.Add<GamepointManager>(Build.Object("GamepointManager"));
        Build.Add<AudioManager>(Build.Object("AudioManager"), ("_playlist", new List<string> { "audio/music_game" }), ("_musicChangeFadeTime", 2f),
            ("audioMixer", new AudioMixer("Music", "Effects", "Voice", "Ambient")));
        // The root comes back without any HO script, and callers build the items under it first.
        return Build.Object(name).transform;
    }

    /// <summary>The root's HO script T with its inspector values, and the finish switcher back to the
    /// location, whose zone method is the HO's Exit.</summary>
    static T HO<T>(Transform root, string location, string gamepoint, params (string field, object value)[] values) where T : HOBase
    {
        // The item lists in values are built as this call's arguments, before it runs, so the
        // items already sit under the root when the script is added. The finish switcher is a zone
        // at (7.5, -3) under the root that leads back to the location with the back cursor.
        T ho = Build.Add<T>(root.gameObject, values);
        ho.GamePointName = gamepoint;
        Build.Set(ho, "_finishSwitcher", Scenes.Zone<LocationSwitcher>("GO_back", root, 7.5f, -3f, ho.Exit,
            ("_locationName", location), ("_cursor", CursorType.Back)));
        return ho;
    }

    /// <summary>An HO item: a clickable zone with its sprite and animator.</summary>
    static T Item<T>(string name, Transform parent, float x, float y, params (string field, object value)[] values) where T : HOItemBase
    {
        // The zone gets no method (null). The SpriteRenderer and Animator are added because the
        // tests read sortingOrder and Animator.CurrentState from them.
        T item = Scenes.Zone<T>(name, parent, x, y, null, values);
        Build.Add<SpriteRenderer>(item.gameObject);
        Build.Add<Animator>(item.gameObject);
        return item;
    }

    /// <summary>HO_List: cup, lamp and key to find, then the box.</summary>
    static void ListScene()
    {
        Location("Loc_06");
        Host.RegisterScene("HO_List", () =>
        {
            Transform t = HORoot("HO_List");
            // The box starts with _active false and sits only in the final list, so it cannot be
            // found until the three listed items are.
            HO<HODefault>(t, "Loc_06", "ho_list_win", ("_hoItems", new List<HOItemDefault>
            {
                Item<HOItemDefault>("cup", t, -4f, 1f, ("_textId", "ho_cup")), Item<HOItemDefault>("lamp", t, 0f, 1f, ("_textId", "ho_lamp")),
                Item<HOItemDefault>("key", t, 4f, 1f, ("_textId", "ho_key")),
            }), ("_finalHoItems", new List<HOItemDefault> { Item<HOItemDefault>("box", t, 0f, -2f, ("_textId", "ho_box"), ("_active", false)) }));
        });
    }

    /// <summary>
    /// Takes one list HO through several steps in order: an early click on the inactive box, one
    /// find, a restart that must restore it, the remaining finds, the final item and the finish.
    /// </summary>
    [Fact]
    public void J24_HOList_FoundItemsLeaveTheList_ThenTheFinalList_TheFinishChecksItsGamepointAndGoesBack_FindsRestored()
    {
        Play("Loc_06", ListScene);
        Enter("HO_List");
        Assert.True(UI.UIHOController.gameObject.activeSelf);
        Assert.False(UI.UIInventoryController.gameObject.activeSelf);
        // Three items fill slots 0 to 2 with their texts, so slot 3 stays hidden.
        Assert.Equal(new[] { "Cup", "Lamp", "Key" }, Slots.Take(3).Select(s => s.Text().text));
        Assert.False(Slots[3].gameObject.activeSelf);
        Assert.Equal("HO_List", Saved().currentScene);

        // The box is not active yet, so clicking it saves no HO progress at all.
        Click("box");
        Assert.Empty(Saved().Hogs);
        GameObject lamp = GameObject.Find("lamp");
        // The 1.1 seconds let the pick play out: the lamp turns inactive, its slot (index 1)
        // hides, and the pick effect appears at that slot's position.
        Click(lamp, 1.1f);
        Assert.False(lamp.GetComponent<HOItemDefault>().Active);
        Assert.Equal("HOItem_defaultItemPick", lamp.GetComponent<Animator>().CurrentState);
        Assert.Equal("hoDefaultController_hide", Slots[1].GetComponent<Animator>().CurrentState);
        Assert.Equal(Slots[1].transform.position, GameObject.Find("HOPickEffect(Clone)").transform.position);
        // Progress is saved per HO under its gamepoint name, as a list of the found items' object
        // names.
        Assert.Equal(new[] { "lamp" }, Saved().Hogs.Single(h => h.hogId == "ho_list_win").itemsId);

        Restart("Loc_06", ListScene);
        Enter("HO_List");
        // After the restart the found lamp is not there and its slot keeps the hidden state. Cup
        // and key keep slots 0 and 2.
        Assert.Null(GameObject.Find("lamp"));
        Assert.Equal("hoDefaultController_hide", Slots[1].GetComponent<Animator>().CurrentState);
        Assert.Equal(new[] { "Cup", "Key" }, new[] { Slots[0].Text().text, Slots[2].Text().text });
        Click("cup");
        Click("key");
        // With the list done, the final list takes over: Box shows in slot 0 and slot 1 is hidden.
        // The win gamepoint still waits for the box.
        Assert.Equal("Box", Slots[0].Text().text);
        Assert.False(Slots[1].gameObject.activeSelf);
        Assert.False(Gamepoints.Checked("ho_list_win"));
        LocationTests2.HintPointsAt("box");

        // Only 0.2 seconds pass here, so the checks see the finish (gamepoint, HO UI off,
        // inventory back) before the return. One more second brings back Loc_06.
        Click("box", 0.2f);
        Assert.True(Gamepoints.Checked("ho_list_win"));
        Assert.False(UI.UIHOController.gameObject.activeSelf);
        Assert.True(UI.UIInventoryController.gameObject.activeSelf);
        Host.RunSeconds(1f);
        Assert.Equal("Loc_06", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    /// <summary>HO_Pairs: three pairs, and with final a box that opens on a last item to find.</summary>
    static void PairScene(bool final)
    {
        Location("Loc_06");
        Host.RegisterScene("HO_Pairs", () =>
        {
            Transform t = HORoot("HO_Pairs");
            var pairs = new List<HOPair.HOItemsPair>();
            // Pair i has its halves at x = -6 + 4i (y 1.5) and x = -4 + 4i (y -1.5). Pair 2, for
            // example, sits at 2 and 4, which leaves x 6 free for the box.
            for (int i = 0; i < 3; i++)
                pairs.Add(new HOPair.HOItemsPair { items = new List<HOItemPair> { Item<HOItemPair>("pair" + i + "a", t, -6f + 4 * i, 1.5f), Item<HOItemPair>("pair" + i + "b", t, -4f + 4 * i, -1.5f) } });
            HOItemDefault box = final ? Item<HOItemDefault>("box", t, 6f, 1.5f, ("_textId", "ho_box"), ("_active", false)) : null;
            HOPair ho = HO<HOPair>(t, "Loc_06", "ho_pairs_win", ("_pairs", pairs));
            // Without the final box the scene ends here, and the last pair finishes the HO.
            if (!final) return;
            // The last item's zone method ends the HO, as HOPair does not follow the final items.
            ((Button.ButtonClickedEvent)Build.Get(box, "_zoneMethod")).AddListener(ho.Finish);
            Build.Set(ho, "_finalHoItems", new List<HOItemDefault> { box });
            // These are two lids that the HO fades. The open one starts transparent (alpha 0) and
            // the closed one opaque; the test expects them swapped once the pairs are done.
            foreach (string lid in new[] { "box_close", "box_open" })
            {
                GameObject go = Build.Object(lid, t);
                Build.Add<SpriteRenderer>(go).color = new Color(1f, 1f, 1f, lid == "box_open" ? 0f : 1f);
                Build.Set(ho, lid, Build.Add<ObjectFader>(go));
            }
        });
    }

    static string PairText() { return UI.UIHOPairController.GetComponentInChildren<Text>().text; }

    /// <summary>
    /// Each pair found checks a gamepoint named after the scene and the pair's index (HO_Pairs0),
    /// and the counter falls by one.
    /// </summary>
    [Fact]
    public void J25_HOPairs_TwoItemsOfAPairAreFound_TheCountShowsThePairsLeft_TheLastPairFinishes()
    {
        Play("Loc_06", () => PairScene(false));
        Enter("HO_Pairs");
        Assert.True(UI.UIHOPairController.gameObject.activeSelf);
        Assert.Equal("Find <color=#FFEB04FF>3</color> pairs.", PairText());
        GameObject a = GameObject.Find("pair0a"), b = GameObject.Find("pair0b");
        Click(a);
        // A selected item is drawn on top, at sorting order 1000.
        Assert.Equal(1000, a.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal("HOItem_pairItemSelect", a.GetComponent<Animator>().CurrentState);
        Click(b);
        Assert.True(!a.GetComponent<HOItemPair>().Active && !b.GetComponent<HOItemPair>().Active);
        Assert.Equal("HOItem_defaultItemPick", b.GetComponent<Animator>().CurrentState);
        Assert.True(Gamepoints.Checked("HO_Pairs0"));
        Assert.Equal("Find <color=#FFEB04FF>2</color> pairs.", PairText());

        // Within a pair the order of clicks does not matter: pair 2 is found with its b half
        // first.
        foreach (string name in new[] { "pair1a", "pair1b", "pair2b", "pair2a" }) Click(name);
        Assert.True(Gamepoints.Checked("ho_pairs_win"));
        Assert.False(UI.UIHOPairController.gameObject.activeSelf);
        Host.RunSeconds(1f);
        Assert.Equal("Loc_06", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J25_HOPairRules_ASecondClickDeselects_AnotherItemTakesTheSelection_FoundPairsRestored_FinalItemsAfterThePairs()
    {
        Play("Loc_06", () => PairScene(true));
        Enter("HO_Pairs");
        GameObject a = GameObject.Find("pair0a"), other = GameObject.Find("pair1a");
        Click(a);
        // A second click on the selected item deselects it: its animator goes back to New State
        // and its sorting order to 0.
        Click(a);
        Assert.Equal("New State", a.GetComponent<Animator>().CurrentState);
        Assert.Equal(0, a.GetComponent<SpriteRenderer>().sortingOrder);
        Click(a);
        // A click on an item of another pair takes over the selection. pair0a stays active, and no
        // pair is counted.
        Click(other);
        Assert.Equal("New State", a.GetComponent<Animator>().CurrentState);
        Assert.Equal("HOItem_pairItemSelect", other.GetComponent<Animator>().CurrentState);
        Assert.True(a.GetComponent<HOItemPair>().Active);
        Assert.False(Gamepoints.Checked("HO_Pairs0") || Gamepoints.Checked("HO_Pairs1"));
        Click("pair1b");
        Assert.True(Gamepoints.Checked("HO_Pairs1"));

        Restart("Loc_06", () => PairScene(true));
        Enter("HO_Pairs");
        // On the restored run the found pair 1 is not there, and the counter starts at 2.
        Assert.Null(GameObject.Find("pair1b"));
        Assert.Equal("Find <color=#FFEB04FF>2</color> pairs.", PairText());
        foreach (string name in new[] { "pair0a", "pair0b", "pair2a" }) Click(name);
        // The box stays inactive while any pair is left.
        Assert.False(GameObject.Find("box").GetComponent<HOItemDefault>().Active);
        // The last pair (0.6 s) swaps the pair UI for the list UI showing Box, and it fades the
        // lids: open to 1, closed to 0. The win still waits for the box.
        Click("pair2b", 0.6f);
        Assert.False(UI.UIHOPairController.gameObject.activeSelf);
        Assert.True(UI.UIHOController.gameObject.activeSelf);
        Assert.Equal("Box", Slots[0].Text().text);
        Assert.Equal(1f, GameObject.Find("box_open").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0f, GameObject.Find("box_close").GetComponent<SpriteRenderer>().color.a);
        Assert.False(Gamepoints.Checked("ho_pairs_win"));
        Click("box");
        Assert.True(Gamepoints.Checked("ho_pairs_win"));
        Assert.False(UI.UIHOController.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>HO_Text: the riddle of the lamp and the key, then that of the box.</summary>
    static void TextScene() { TextScene(false); }

    static void TextScene(bool wordWithoutItem)
    {
        Location("Loc_06");
        Host.RegisterScene("HO_Text", () =>
        {
            Transform t = HORoot("HO_Text");
            // Builds one keyword entry. Its key is "ho_word_" plus the word, and its item is a
            // zone named after the word, which starts inactive when active is false.
            HOText.HOKeyWordItem Word(string word, float x, float y, bool active = true)
            {
                return new HOText.HOKeyWordItem { KeyWord = "ho_word_" + word, Item = Item<HOItemText>(word, t, x, y, ("_active", active)) };
            }
            // Stage 1 asks for the lamp and the key; stage 2's box starts inactive.
            var first = new List<HOText.HOKeyWordItem> { Word("lamp", -4f, 1f), Word("key", 4f, 1f) };
            // A keyword entry left without its item in the inspector.
            if (wordWithoutItem) first.Insert(0, new HOText.HOKeyWordItem { KeyWord = "ho_word_box" });
            HO<HOText>(t, "Loc_06", "ho_text_win", ("_autostartFromFirstStage", true), ("_stages", new List<HOText.HOTextStage>
            {
                new HOText.HOTextStage { Text = "ho_riddle_1", KeyWordItems = first },
                new HOText.HOTextStage { Text = "ho_riddle_2", KeyWordItems = new List<HOText.HOKeyWordItem> { Word("box", 0f, -2f, false) } },
            }));
        });
    }

    /// <summary>
    /// Runs the two-stage riddle to its end. A second Play then sets up a scene whose first stage
    /// begins with a keyword entry that has no item; there the hint must still point at the lamp,
    /// and no error may be logged.
    /// </summary>
    [Fact]
    public void J26_HOText_TheRiddleMarksItsKeywords_FoundOnesChangeStyle_TheNextStageFollows_TheLastFinishes()
    {
        Play("Loc_06", TextScene);
        Enter("HO_Text");
        Text riddle = UI.UIHOTextController.GetComponentInChildren<Text>();
        Assert.True(UI.UIHOTextController.gameObject.activeSelf);
        // Keywords not yet found are coloured #FFEB04FF; a found one turns #FFFFFFFF, as the next
        // assert shows.
        Assert.Equal("Light the <color=#FFEB04FF>lamp</color>, then find the <color=#FFEB04FF>key</color>.", riddle.text);
        Assert.Equal("hoTextController_next", UI.UIHOTextController.GetComponent<Animator>().CurrentState);

        // The box belongs to stage 2 and is inactive, so this click counts for nothing: only the
        // lamp is saved below.
        Click("box");
        Click("lamp");
        Assert.Equal("Light the <color=#FFFFFFFF>lamp</color>, then find the <color=#FFEB04FF>key</color>.", riddle.text);
        // The pick animation plays on an object named PickedItem.
        Assert.Equal("HOItem_defaultItemPick", GameObject.Find("PickedItem").GetComponent<Animator>().CurrentState);
        Assert.Equal(new[] { "lamp" }, Saved().Hogs.Single(h => h.hogId == "ho_text_win").itemsId);
        Click("key");
        // Finding the key ends stage 1, and the riddle switches to stage 2's text.
        Assert.Equal("Open the <color=#FFEB04FF>box</color>.", riddle.text);
        Assert.False(Gamepoints.Checked("ho_text_win"));

        Click("box");
        Assert.True(Gamepoints.Checked("ho_text_win"));
        Assert.False(UI.UIHOTextController.gameObject.activeSelf);
        Assert.True(UI.UIInventoryController.gameObject.activeSelf);
        Host.RunSeconds(1f);
        Assert.Equal("Loc_06", Application.loadedLevelName);
        Assert.Empty(Host.Errors);

        // A second Play resets the host and makes another new profile, so this part does not see
        // the first part's win.
        Play("Loc_06", () => TextScene(true));
        Enter("HO_Text");
        LocationTests2.HintPointsAt("lamp");
        Assert.Empty(Host.Errors);
    }

    /// <summary>HO_Diff: four differences, the last two open in phase two.</summary>
    static void DiffScene()
    {
        Location("Loc_06");
        Host.RegisterScene("HO_Diff", () =>
        {
            Transform t = HORoot("HO_Diff");
            // Four differences sit at x -6, -2, 2 and 6, and each gets the HO as its DiffLogic.
            List<HOItemDifferent> diffs = Enumerable.Range(0, 4).Select(i => Item<HOItemDifferent>("diff" + i, t, -6f + 4 * i, 0f)).ToList();
            HODifference ho = HO<HODifference>(t, "Loc_06", "ho_diff_win", ("_hoItems", diffs),
                ("CamAnim", Build.Add<Animator>(Build.Object("DiffCamera", t))));
            foreach (HOItemDifferent diff in diffs) Build.Set(diff, "DiffLogic", ho);
        });
    }

    static string DiffText() { return UI.UIHODiffController.GetComponentInChildren<Text>().text; }

    /// <summary>
    /// Two finds out of four make half, which opens phase two: the camera animator's phase becomes
    /// 1 and diff2 becomes active.
    /// </summary>
    [Fact]
    public void J27_HODifferences_EachFindCountsDown_HalfFoundOpensPhaseTwo_AllFoundFinishes()
    {
        Play("Loc_06", DiffScene);
        Enter("HO_Diff");
        Animator camera = GameObject.Find("DiffCamera").GetComponent<Animator>();
        Assert.True(UI.UIHODiffController.gameObject.activeSelf);
        Assert.Equal("Find <color=#FFEB04FF>4</color> differences.", DiffText());
        // diff2 is one of the last two differences and is not active yet, so this click leaves the
        // count at 4.
        Click("diff2");
        Assert.Equal("Find <color=#FFEB04FF>4</color> differences.", DiffText());
        GameObject first = GameObject.Find("diff0");
        Click(first);
        Assert.Equal("HOItem_diffItemFound", first.GetComponent<Animator>().CurrentState);
        Assert.Equal("Find <color=#FFEB04FF>3</color> differences.", DiffText());
        Click("diff1");
        Assert.Equal(1, camera.GetInteger("phase"));
        Assert.True(GameObject.Find("diff2").GetComponent<HOItemDifferent>().Active);
        Click("diff3");
        // The count text keeps the plural form, as in "1 differences".
        Assert.Equal("Find <color=#FFEB04FF>1</color> differences.", DiffText());
        Assert.False(Gamepoints.Checked("ho_diff_win"));

        Click("diff2");
        Assert.True(Gamepoints.Checked("ho_diff_win"));
        Assert.False(UI.UIHOController.gameObject.activeSelf);
        Assert.False(UI.UIHODiffController.gameObject.activeInHierarchy);
        Host.RunSeconds(1f);
        Assert.Equal("Loc_06", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Two differences are found before the restart. After it both are gone, the count starts at 2,
    /// and phase two opens at once because half were already found.
    /// </summary>
    [Fact]
    public void J27_HODifferencesRestored_FoundOnesAreGone_TheCountKeepsThem_PhaseTwoOpensAtOnce()
    {
        Play("Loc_06", DiffScene);
        Enter("HO_Diff");
        Click("diff1");
        Click("diff0");
        Restart("Loc_06", DiffScene);
        Enter("HO_Diff");
        Assert.Null(GameObject.Find("diff0"));
        Assert.Null(GameObject.Find("diff1"));
        Assert.Equal("Find <color=#FFEB04FF>2</color> differences.", DiffText());
        Assert.Equal(1, GameObject.Find("DiffCamera").GetComponent<Animator>().GetInteger("phase"));
        Click("diff3");
        Click("diff2");
        Assert.True(Gamepoints.Checked("ho_diff_win"));
        Assert.Empty(Host.Errors);
    }

    // Location HO scripts -------------------------------------------------------------------------

    static void Reward(string item) { Host.RegisterPrefab("Prefabs/Items/" + item, () => Scenes.Item(item).gameObject); }

    /// <summary>
    /// A cutscene prefab with its animator and a single step for Hero. Tests later look for its
    /// instance by the "(Clone)" name.
    /// </summary>
    static void Cutscene(string name)
    {
        Host.RegisterPrefab("Prefabs/Cutscenes/" + name, () =>
        {
            GameObject go = Build.Object(name);
            Build.Add<Cutscene>(go, ("_anim", Build.Add<Animator>(go)), ("_cutsceneSteps", new List<Cutscene.CutsceneStep> { new Cutscene.CutsceneStep { CharacterName = "Hero" } }));
            return go;
        });
    }

    /// <summary>Loc_02_HO, the balcony: the wheel and the pliers to take, the coach and the chain to use them
    /// on (dragged from the items below), and the way to Loc_03 that opens at the end.</summary>
    static void Loc02HOScene()
    {
        Location("Loc_03");
        Cutscene("loc_2_ho_Cart");
        Cutscene("square");
        Host.RegisterScene("Loc_02_HO", () =>
        {
            Loc_02_HO ho = Scenes.Location<Loc_02_HO>("Loc_02_HO", "audio/music_game");
            Transform zones = ho.transform.Find("Zones");
            ho.firstPhaseUI = Build.UI("FirstPhase", null, 0, 0, 600, 60);
            ho.secondPhaseUI = Build.Object("SecondPhase", ho.transform);
            ho.items = Build.Object("Items", ho.transform);
            Build.Set(ho, "_animator", Build.Add<Animator>(ho.gameObject));
            // From left to right the zones are wheel (-6), nippers (-3), coach (2) and chain (5),
            // all at y 2. The way on, at (7, -0.5), starts inactive and is enabled by the
            // gamepoint loc02_ho01_end.
            Scenes.Zone<ActionZoneBase>("wheel", zones, -6f, 2f, ho.Wheel);
            Scenes.Zone<ActionZoneBase>("nippers", zones, -3f, 2f, ho.PilersGet);
            Scenes.Zone<ActionZoneBase>("coach", zones, 2f, 2f, ho.Coach);
            Scenes.Zone<ActionZoneBase>("chain", zones, 5f, 2f, ho.Chain);
            Scenes.Zone<ActionZoneBase>("go_to_loc_03", zones, 7f, -0.5f, ho.GoToLoc03, ("_active", false),
                ("_enableGamepoints", new List<string> { "loc02_ho01_end" }));
            // These are the two tools in the items row, tagged DragObject. Each DragAndDrop is
            // enabled by the gamepoint for taking that tool; for example, _wheel is enabled by
            // loc02_ho01_wheel.
            foreach (var (name, x, gamepoint) in new[] { ("_wheel", -2f, "loc02_ho01_wheel"), ("_nippers", 2f, "loc02_ho01_pliers_get") })
            {
                GameObject tool = Build.Object(name, ho.items.transform);
                tool.tag = "DragObject";
                tool.transform.localPosition = new Vector3(x, 0f, 0f);
                Build.Add<SpriteRenderer>(tool);
                Build.Add<BoxCollider2D>(tool);
                Build.Add<DragAndDrop>(tool, ("_enableGamepoints", new List<string> { gamepoint }));
            }
        });
    }

    /// <summary>
    /// Takes both tools by their zones, drags each onto its target, waits for the end animation,
    /// then plays both cutscenes on the way to Loc_03.
    /// </summary>
    [Fact]
    public void J28_Loc02HO_ClicksTakeTheTools_DraggedOnTheCoachAndChain_TheEndOpensTheWayOn_TheCutsceneLeadsToLoc03()
    {
        Play("Loc_02_HO", Loc02HOScene);
        GameObject wheel = GameObject.Find("_wheel");
        Assert.Equal(-2.5f, wheel.transform.position.y);
        // Before any click the wheel is in place but cannot be dragged. Taking both tools through
        // their zones enables it.
        Assert.False(wheel.GetComponent<DragAndDrop>().Active);
        Click("wheel");
        Click("nippers");
        Assert.True(Gamepoints.Checked("loc02_ho01_wheel") && Gamepoints.Checked("loc02_ho01_pliers_get"));
        Assert.True(wheel.GetComponent<DragAndDrop>().Active);

        Vector3 home = wheel.transform.position;
        // A short click picks the wheel up. After the mouse moves and one frame runs, the wheel
        // follows the pointer exactly in screen space.
        Click(wheel, 0.1f);
        Host.SetMouse(new Vector2(300, 400));
        Host.RunFrames(1);
        Assert.Equal(new Vector2(300, 400), (Vector2)Camera.main.WorldToScreenPoint(wheel.transform.position));
        // Clicking the coach while the wheel is carried uses it: its gamepoint is checked, the
        // wheel goes back home and its collider is on again. The end still waits for the chain.
        Click("coach", 1f);
        Assert.True(Gamepoints.Checked("loc02_ho01_coach"));
        Assert.Equal(home, wheel.transform.position);
        Assert.True(wheel.GetComponent<Collider2D>().enabled);
        Assert.False(Gamepoints.Checked("loc02_ho01_end"));

        // The nippers are picked up, held and used on the chain in the same way.
        Click("_nippers", 0.1f);
        TestHost.HoldOnCarried("_nippers", 0.8f);
        Click("_nippers", 0.1f);
        Click("chain", 0.5f);
        Assert.True(Gamepoints.Checked("loc02_ho01_chain"));
        Assert.Equal("Loc_02_HO_Nippers", GameObject.Find("Loc_02_HO").GetComponent<Animator>().CurrentState);
        // Control is off during the nippers animation. After 1.8 s the end is checked, Loc_03 and
        // Loc_04 are saved as locations, and the cart cutscene plays.
        Assert.False(UI.controlEnabled);
        Host.RunSeconds(1.8f);
        Assert.True(Gamepoints.Checked("loc02_ho01_end"));
        Assert.Contains("Loc_03", Saved().Locations);
        Assert.Contains("Loc_04", Saved().Locations);
        Assert.Equal("loc_2_ho_Cart(Clone)", UI.UICutsceneController._currentCutscene.name);

        Click("ButtonCutsceneSkip", 1f);
        // After the skip, a second click on the coach starts no cutscene.
        Click("coach");
        Assert.False(UI.UICutsceneController._currentCutscene);
        // The way on plays the square cutscene. Skipping it checks loc02_ho01_cs and loads Loc_03.
        Click("go_to_loc_03", 1.5f);
        Assert.Equal("square(Clone)", UI.UICutsceneController._currentCutscene.name);
        Click("ButtonCutsceneSkip", 1f);
        Assert.True(Gamepoints.Checked("loc02_ho01_cs"));
        Assert.Equal("Loc_03", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    /// <summary>Loc_04 with its particles; Loc_04_HO: the bow behind the ribbon and a coin to find, then the
    /// knife; each find flies to the niche.</summary>
    static void Loc04Scenes()
    {
        Reward("Item_Zt_Swiss_knife");
        Host.RegisterScene("Loc_04", () =>
        {
            Loc_04 loc = Scenes.Location<Loc_04>("Loc_04", "audio/music_game");
            Build.Set(loc, "_hoParticles", Inactive("HOParticles", loc.transform));
            Build.Set(loc, "_riverParticles", Inactive("RiverParticles", loc.transform));
        });
        Host.RegisterScene("Loc_04_HO", () =>
        {
            Transform t = HORoot("Loc_04_HO");
            // Bow and knife start inactive: the ribbon reveals the bow, and the knife is the final
            // find.
            HOItemDefault bow = Item<HOItemDefault>("bow", t, -4f, 1f, ("_textId", "ho_bow"), ("_active", false));
            HOItemDefault coin = Item<HOItemDefault>("coin", t, 0f, 1f, ("_textId", "ho_coin"));
            HOItemDefault knife = Item<HOItemDefault>("knife", t, 4f, 1f, ("_textId", "ho_knife"), ("_active", false));
            foreach (HOItemDefault item in new[] { bow, coin, knife }) Build.Set(item, "_pivotPoint", item.transform);
            // The ribbon is a clickable collider at the bow's x (-4), and the HO fades it out when
            // clicked.
            GameObject ribbon = Build.Object("ribbon", t);
            ribbon.transform.localPosition = new Vector3(-4f, -2f, 0f);
            Build.Add<BoxCollider2D>(ribbon);
            Build.Add<SpriteRenderer>(ribbon);
            Build.Add<ImageVisibility>(ribbon);
            Build.Object("RibbonShade", ribbon.transform);
            GameObject niche = Build.Object("Niche", t);
            niche.transform.localPosition = new Vector3(6f, 3f, 0f);
            // The one ClickItemsInteractive entry ties a ribbon click to fading out the ribbon,
            // checking loc04_HO_bow_open and activating the bow. Found items fly as particles to
            // the niche at (6, 3).
            HO<Loc_04_HO>(t, "Loc_04", "loc04_HO_WIN_Add_Item_knife", ("_hoItems", new List<HOItemDefault> { bow, coin }),
                ("_finalHoItems", new List<HOItemDefault> { knife }), ("_knifeCollider", knife.GetComponent<BoxCollider2D>()),
                ("_nicheAnimator", Build.Add<Animator>(niche)), ("_foundParticleTargetPos", niche.transform),
                ("_foundParticle", Inactive("FoundParticle", t).transform), ("_foundParticleBoom", Inactive("FoundBoom", t).transform),
                ("_ClickItemsInteractive", new List<Loc_04_HO.ClickItemsInteractive> { new Loc_04_HO.ClickItemsInteractive { _clickObjName = "ribbon",
                    _interactiveSpFadeIn = new List<GameObject>(), _interactiveSpFadeOut = new List<GameObject> { ribbon }, _interactiveVar = "loc04_HO_bow_open", _item = bow } }));
        });
    }

    [Fact]
    public void J28_Loc04HO_TheRibbonRevealsTheBow_FindsFlyToTheNiche_TheKnifeLast_TheKnifeIsTheReward()
    {
        // loc03_mg_win starts checked, so the location shows its HO particles.
        Play("Loc_04", Loc04Scenes, "loc03_mg_win");
        Assert.NotNull(GameObject.Find("HOParticles"));
        Enter("Loc_04_HO");
        Animator niche = GameObject.Find("Niche").GetComponent<Animator>();
        Assert.Equal("HO_04_niche_0", niche.CurrentState);
        // Slot 0, the bow, starts in NotFoundWordColor while slot 1 is white; the ribbon click
        // turns slot 0 to FoundWordColor.
        Assert.Equal(UI.UIHOController.NotFoundWordColor, Slots[0].Text().color);
        Assert.Equal(Color.white, Slots[1].Text().color);

        Click("ribbon", 0.6f);
        Assert.True(Gamepoints.Checked("loc04_ho01_bow") && Gamepoints.Checked("loc04_HO_bow_open"));
        Assert.False(GameObject.Find("ribbon").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(UI.UIHOController.FoundWordColor, Slots[0].Text().color);
        // After the bow click the niche animator stays in state 0 for the 0.5 s, and it is in
        // state 1 after 0.6 s more, with a FoundBoom clone made.
        Click("bow", 0.5f);
        Assert.True(Gamepoints.Checked("loc04_HO_knife_active"));
        Assert.Equal("HO_04_niche_0", niche.CurrentState);
        Host.RunSeconds(0.6f);
        Assert.Equal("HO_04_niche_1", niche.CurrentState);
        Assert.NotNull(GameObject.Find("FoundBoom(Clone)"));

        Assert.False(Gamepoints.Checked("loc04_ho01_hidebbt"));
        Click("coin");
        Assert.True(Gamepoints.Checked("loc04_ho01_hidebbt"));
        // The knife, the final item, wins the HO. Taking its reward checks the _check gamepoint
        // and hides the location's HO particles.
        Click("knife", 0.1f);
        Assert.True(Gamepoints.Checked("loc04_HO_WIN_Add_Item_knife"));
        TakeReward("Loc_04", "Item_Zt_Swiss_knife");
        Assert.True(Gamepoints.Checked("loc04_HO_WIN_Add_Item_knife_check"));
        Assert.Null(GameObject.Find("HOParticles"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>Loc_05_1 with its particles; Loc_05_1_HO: the pair round (a ring's halves) until it is won,
    /// then the list round (a shell), both HO scripts on one object, each with its own gamepoint.</summary>
    static void Loc051Scenes()
    {
        Reward("Item_bracelet_parts");
        Reward("Item_Zt_fishing_root");
        Host.RegisterScene("Loc_05_1", () =>
        {
            Loc_05_1 loc = Scenes.Location<Loc_05_1>("Loc_05_1", "audio/music_game");
            Build.Set(loc, "_hoParticles", Inactive("HOParticles", loc.transform));
        });
        Host.RegisterScene("Loc_05_1_HO", () =>
        {
            Loc_05_1_HO loc = Scenes.Location<Loc_05_1_HO>("Loc_05_1_HO", "audio/music_game");
            GameObject hoObject = Build.Object("HOGame", loc.transform);
            // Both HO scripts sit on one object, told apart by InstanceIndex 0 (pairs) and 1
            // (list), and each has its own win gamepoint.
            HOPair pairs = Build.Add<HOPair>(hoObject, ("InstanceIndex", 0), ("GamePointName", "loc05_1_HO1_win"));
            HODefault list = Build.Add<HODefault>(hoObject, ("InstanceIndex", 1), ("GamePointName", "loc05_1_HO2_win"));
            // One switcher back to Loc_05_1 serves both scripts. Its zone method is pairs.Exit,
            // list.Exit is added as a listener, and both scripts finish through it.
            LocationSwitcher back = Scenes.Zone<LocationSwitcher>("GO_Loc_05_1", loc.transform.Find("Zones"), 7.5f, -3f, pairs.Exit, ("_locationName", "Loc_05_1"));
            ((Button.ButtonClickedEvent)Build.Get(back, "_zoneMethod")).AddListener(list.Exit);
            Build.Set(pairs, "_finishSwitcher", back);
            Build.Set(list, "_finishSwitcher", back);
            // Both rounds are saved hidden; Start shows the one to play.
            GameObject round0 = Inactive("Round_0", loc.transform), round1 = Inactive("Round_1", loc.transform);
            // The ring halves go under Round_1 and the shell under Round_0. The test expects
            // Round_0 hidden during the pair round and Round_1 hidden during the list round.
            Build.Set(pairs, "_pairs", new List<HOPair.HOItemsPair> { new HOPair.HOItemsPair { items = new List<HOItemPair>
                { Item<HOItemPair>("ring_left", round1.transform, -3f, 0f), Item<HOItemPair>("ring_right", round1.transform, 3f, 0f) } } });
            Build.Set(list, "_hoItems", new List<HOItemDefault> { Item<HOItemDefault>("shell", round0.transform, 0f, 1f) });
            foreach (var (field, value) in new[] { ("_round_0", round0), ("_round_1", round1), ("_hoItem", hoObject) }) Build.Set(loc, field, value);
        });
    }

    [Fact]
    public void J28_Loc051HO_ThePairRoundFirst_ItsWinGivesTheBraceletParts_ThenTheListRound_ItsWinTheFishingRoot()
    {
        // loc05_1_HO1_click starts checked, so the location shows its HO particles.
        Play("Loc_05_1", Loc051Scenes, "loc05_1_HO1_click");
        Assert.NotNull(GameObject.Find("HOParticles"));
        Enter("Loc_05_1_HO");
        Assert.Null(GameObject.Find("Round_0"));
        // In the pair round only HOPair is enabled, and its counter shows one pair.
        Assert.True(GameObject.Find("HOGame").GetComponent<HOPair>().enabled && !GameObject.Find("HOGame").GetComponent<HODefault>().enabled);
        Assert.Equal("Find <color=#FFEB04FF>1</color> pairs.", PairText());
        Click("ring_left");
        // The wait is 0.1 s, so the checks come before the way back: only the pair round's
        // gamepoint is checked.
        Click("ring_right", 0.1f);
        Assert.True(Gamepoints.Checked("loc05_1_HO1_win") && !Gamepoints.Checked("loc05_1_HO2_win"));
        TakeReward("Loc_05_1", "Item_bracelet_parts");
        Assert.True(Gamepoints.Checked("loc05_1_item_bracelet_parts"));
        Assert.Null(GameObject.Find("HOParticles"));

        Enter("Loc_05_1_HO");
        Assert.Null(GameObject.Find("Round_1"));
        // On the second entry only HODefault is enabled, and the list UI shows in place of the
        // pair UI.
        Assert.True(GameObject.Find("HOGame").GetComponent<HODefault>().enabled && !GameObject.Find("HOGame").GetComponent<HOPair>().enabled);
        Assert.True(UI.UIHOController.gameObject.activeSelf && !UI.UIHOPairController.gameObject.activeSelf);
        Click("shell", 0.1f);
        Assert.True(Gamepoints.Checked("loc05_1_HO2_win"));
        TakeReward("Loc_05_1", "Item_Zt_fishing_root");
        Assert.True(Gamepoints.Checked("loc05_1_item_fishing_hook"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>A location with the particles that mark its HO (and for Loc_07 the globe), and its HO with one
    /// item to find, whose win the location rewards.</summary>
    static void OneFindScenes<TLoc, THO>(string location, string gamepoint, string item, string reward) where TLoc : LocationBase where THO : HODefault
    {
        Reward(reward);
        Host.RegisterScene(location, () =>
        {
            TLoc loc = Scenes.Location<TLoc>(location, "audio/music_game");
            // These location classes name the field _HOparticles. Loc_07 also gets a closed globe
            // object, which the test finds only after the reward is taken.
            Build.Set(loc, "_HOparticles", Inactive("HOParticles", loc.transform));
            if (loc is Loc_07) Build.Set(loc, "globe_close", Build.Object("GlobeClosed", loc.transform));
        });
        Host.RegisterScene(location + "_HO", () =>
        {
            Transform t = HORoot(location + "_HO");
            HO<THO>(t, location, gamepoint, ("_hoItems", new List<HOItemDefault> { Item<HOItemDefault>(item, t, 0f, 1f) }));
        });
    }

    [Fact]
    public void J28_Loc07HO_TheFindWinsTheHO_BackInLoc07TheGlobeClosesAndTheChestKeyIsTheReward()
    {
        Play("Loc_07", () => OneFindScenes<Loc_07, Loc_07_HO>("Loc_07", "loc07_HO_WIN_Add_Item_key", "key_part", "Item_camp_chest_key_loc08"),
            "loc07_zm03_use_globe_part");
        // While the HO particles show, the globe is hidden. The find checks the HO's win
        // gamepoint, but loc07_HO_WIN waits until the reward is taken.
        Assert.True(GameObject.Find("HOParticles") != null && GameObject.Find("GlobeClosed") == null);
        Enter("Loc_07_HO");
        Click("key_part", 0.1f);
        Assert.True(Gamepoints.Checked("loc07_HO_WIN_Add_Item_key") && !Gamepoints.Checked("loc07_HO_WIN"));
        TakeReward("Loc_07", "Item_camp_chest_key_loc08");
        Assert.True(Gamepoints.Checked("loc07_HO_WIN"));
        Assert.True(GameObject.Find("HOParticles") == null && GameObject.Find("GlobeClosed") != null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J28_Loc09HO_TheFindWinsTheHO_BackInLoc09TheHookIsTheReward()
    {
        Play("Loc_09", () => OneFindScenes<Loc_09, Loc_09_HO>("Loc_09", "loc09_HO1_WIN", "hook", "Item_fishing_hook"), "loc09_zm02_use_item_window_key");
        Assert.NotNull(GameObject.Find("HOParticles"));
        Enter("Loc_09_HO");
        Click("hook", 0.1f);
        Assert.True(Gamepoints.Checked("loc09_HO1_WIN"));
        TakeReward("Loc_09", "Item_fishing_hook");
        // Taking the hook checks loc05_1_item_fishing_root, and the location's HO particles are
        // hidden.
        Assert.True(Gamepoints.Checked("loc05_1_item_fishing_root"));
        Assert.Null(GameObject.Find("HOParticles"));
        Assert.Empty(Host.Errors);
    }
}
