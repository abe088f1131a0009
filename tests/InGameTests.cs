// The in-game UI and the systems under it (jobs J7-J23), through Loc_01 and the UI prefab as the
// start builds them (example/GameScenes.cs): clicks on zones and buttons, and the scripts' own calls
// where the game's scripts make them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InGameTests
{
    /// <summary>A new profile that chose Easy and no tutorial, playing Loc_01 with the in-game UI running.</summary>
    static Profile PlayLoc01(Action<Profile> setup = null)
    {
        TestHost.Reset();
        Profile profile = ProfileManager.Instance.CreateNewProfile("Anna");
        profile.Difficulty = 1;
        profile.LoadDifficilty(DifficultyTypes.Easy);
        profile.tutorial = TutorialType.Off;
        // Marks tutorial_step0 as checked, which is what declining the tutorial does in J16 and
        // J18, so no tutorial question is asked. J18 clears this list to bring the question back.
        profile.checkedGamepoints.Add("tutorial_step0");
        // The setup runs after the defaults are set but before SaveXml, so it can override any of
        // them. The scenes and prefabs it registers exist before Loc_01 loads.
        setup?.Invoke(profile);
        profile.SaveXml();
        ProfileManager.Instance.CurrentProfile = profile;
        Host.LoadScene("Loc_01");
        // Every test gets 1.5 seconds of game time in the scene before its first action.
        Host.RunSeconds(1.5f);
        return profile;
    }

    /// <summary>As a player would: the mouse on the object, a click, then time for what it starts.</summary>
    static void Click(string name, float seconds = 1f)
    {
        // A failed lookup is turned into an assertion that names the object, because otherwise a
        // bad name would surface as a null passed to Host.Click. The seconds afterwards are game
        // time for whatever the click starts, such as fades, zooms or scene loads.
        GameObject target = GameObject.Find(name);
        Assert.True(target != null, "no active object named " + name);
        Host.Click(target);
        Host.RunSeconds(seconds);
    }

    /// <summary>
    /// Unlike Click, this asserts nothing, so a name that is not found fails with an exception
    /// rather than a named message.
    /// </summary>
    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    static string TextOf(string name) { return Find<Text>(name).text; }
    /// <summary>
    /// Reloads the profile from its stored XML by the current profile's name. Assertions on it
    /// therefore check what was written to disk, not the in-memory object.
    /// </summary>
    static Profile Saved() { return Profile.LoadXML(ProfileManager.Instance.CurrentProfile.name); }
    static GamepointManager Gamepoints { get { return GamepointManager.Instance; } }
    static UIController UI { get { return UIController.Instance; } }

    [Fact]
    public void J7_Gamepoints_CheckAndUncheckKeepTheProfileListsSaved_AndZonesFollow()
    {
        // Only the default setup is used here, so the checked list starts with just
        // tutorial_step0. That is why each expected checked list below begins with it.
        Profile profile = PlayLoc01();
        Assert.Contains(Gamepoints.Gamepoints, g => g.id == "loc01_zm03_usekey");
        LocationSwitcher door = Find<LocationSwitcher>("LocationSwitcher_2");
        Assert.False(door.Active);

        // Checks loc01_zoom_book first and then the key gamepoint. After both, the door switcher,
        // inactive until now, must be active with its collider enabled.
        Gamepoints.Check("loc01_zoom_book");
        Gamepoints.Check("loc01_zm03_usekey");
        Assert.True(Gamepoints.Checked("loc01_zm03_usekey"));
        Assert.True(door.Active);
        Assert.True(door.GetComponent<Collider2D>().enabled);
        // Reads the opened list from the live profile, while the next assertion uses Saved() to
        // prove that the checked list reached the file in the order the checks were made.
        Assert.Equal(new[] { "loc01_zoom_item_orbkey", "loc01_minigameStart" }, profile.openedGamepoints);
        Assert.Equal(new[] { "tutorial_step0", "loc01_zoom_book", "loc01_zm03_usekey" }, Saved().checkedGamepoints);

        // Checking the orb key gamepoint removes it from the saved opened list, which now holds
        // loc01_minigameStart followed by the key-use gamepoint.
        Gamepoints.Check("loc01_zoom_item_orbkey");
        Assert.Equal(new[] { "loc01_minigameStart", "loc01_zm03_usekey" }, Saved().openedGamepoints);

        // Unchecking removes the id only from the checked list; the saved opened list keeps
        // loc01_zm03_usekey. Unchecking loc01_cs01, which was never checked, must change nothing
        // and log no error.
        Gamepoints.Uncheck("loc01_zm03_usekey");
        Gamepoints.Uncheck("loc01_cs01");
        Assert.False(Gamepoints.Checked("loc01_zm03_usekey"));
        Assert.Equal(new[] { "tutorial_step0", "loc01_zoom_book", "loc01_zoom_item_orbkey" }, Saved().checkedGamepoints);
        Assert.Equal(new[] { "loc01_zm03_usekey" }, Saved().openedGamepoints);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J14_Tasks_AddTaskShowsTheObjective_KeptInTheProfileForTheNextStart()
    {
        PlayLoc01();
        // GameObject.Find sees only active objects, so this asserts that the task panel is
        // showing.
        Assert.True(GameObject.Find("Tasks") != null);
        UI.UITaskController.AddTask("id_Task_01");
        Assert.Equal("Find a way out of the hall.", TextOf("TaskText"));
        Assert.Equal("id_Task_01", Saved().currentTaskId);

        // The restart and the plain scene load skip PlayLoc01, so the task text can only come back
        // from the currentTaskId the profile saved.
        TestHost.Restart();
        Host.LoadScene("Loc_01");
        Host.RunSeconds(1f);
        Assert.Equal("Find a way out of the hall.", TextOf("TaskText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J15_SpeechBubblesAndPopups_LocalizedText_HiddenAfterItsTime_NotWhilePaused()
    {
        PlayLoc01();
        // Hovering a zone for two frames is enough to show its localized popup name. Moving the
        // mouse to an empty spot must remove the popup object.
        Host.SetMouse(Host.ScreenPosition(GameObject.Find("zn_01")));
        Host.RunFrames(2);
        Assert.Equal("Bookcase", TextOf("PopupText"));
        Host.SetMouse(new Vector2(683, 700));
        Host.RunFrames(2);
        Assert.Null(GameObject.Find("Popup"));

        CanvasGroup bubble = Find<CanvasGroup>("BBT");
        UI.UIBBTController.ShowBBT("id_ShowWrongItemBBT_1");
        Assert.Equal("It doesn't fit.", TextOf("BBTText"));
        // The bubble's lifetime counts only unpaused time. It is still fully visible after 0.6 s,
        // after 5 s paused, and after the 1 s that Click runs once play resumes, but 1.6 s more
        // must hide it.
        Host.RunSeconds(0.6f);
        Assert.Equal(1f, bubble.alpha);
        UI.TogglePause();
        Host.RunSeconds(5f);
        Assert.Equal(1f, bubble.alpha);
        Click("ButtonResume");
        // Resuming through the button must put the time scale back to 1 before the bubble's
        // remaining time can run out.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, bubble.alpha);
        Host.RunSeconds(1.6f);
        Assert.Equal(0f, bubble.alpha);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J8_Zones_CursorOnHover_ZoneMethodWithEmptyHands_WrongItemAndInactiveZoneBubbles_AZoneWithoutItemsReturnsIt_GlintSaved()
    {
        PlayLoc01();
        Host.SetMouse(Host.ScreenPosition(GameObject.Find("zn_03")));
        Host.RunFrames(2);
        // Hovering zn_03 with empty hands shows the zoom cursor, and hovering the stamp's click
        // zone shows the hand cursor. Only the texture name is compared.
        Assert.Equal("cursor_zoom", Cursor.texture.name);
        Click("zn_01");
        ItemBase stamp = Find<ItemBase>("ITEM_stamp");
        Assert.False(stamp.Active);
        Host.SetMouse(Host.ScreenPosition(GameObject.Find("CLICK_stamp")));
        Host.RunFrames(2);
        Assert.Equal("cursor_hand", Cursor.texture.name);

        // Clicking the zone with empty hands runs its method: the book gamepoint is checked and
        // the stamp item appears. The glint is saved under the scene name joined directly to the
        // zone name, and it is switched off on the zone.
        Click("CLICK_stamp");
        Assert.True(Gamepoints.Checked("loc01_zoom_book"));
        Assert.True(stamp.Active);
        Assert.Contains("Loc_01CLICK_stamp", Saved().checkedGlints);
        Assert.False(Find<ActionZoneBase>("CLICK_stamp").glintEnabled);

        // Takes the stamp into slot 0, then Host.Click picks it up from the inventory without
        // waiting. The cursor over a spell zone while holding an item must be cursor_none.
        Click("ITEM_stamp", 1.5f);
        Host.Click(UI.UIInventoryController._slots[0].Item.gameObject);
        Host.SetMouse(Host.ScreenPosition(GameObject.Find("SPELL_dark")));
        Host.RunFrames(2);
        Assert.Equal("cursor_none", Cursor.texture.name);
        // Using the wrong item on SPELL_dark shows a bubble with one of the numbered wrong-item
        // keys and drops the held item. BubbleKey is compared only by prefix because more than one
        // key can carry that bubble.
        Click("SPELL_dark", 0.1f);
        Assert.StartsWith("id_ShowWrongItemBBT_", BubbleKey());
        Assert.Null(UI.UIInventoryController.CurrentPickedObject);
        Host.RunSeconds(1f);
        Host.Click(UI.UIInventoryController._slots[0].Item.gameObject);
        // A zone that takes no items, clicked while holding the stamp, returns it to the
        // inventory; after 1.1 s the slot item is back in state None.
        Click("CLICK_stamp", 1.1f);
        Assert.Equal(InventoryItemState.None, UI.UIInventoryController._slots[0].Item.State);

        // Checking the dark gamepoint makes SPELL_dark inactive, so a click on it shows a
        // disabled-zone bubble instead of running the zone.
        Gamepoints.Check("loc01_zm01_dark");
        Assert.False(Find<ActionZoneBase>("SPELL_dark").Active);
        Click("SPELL_dark");
        Assert.StartsWith("id_ShowDisabledZoneBBT_", BubbleKey());
        Assert.Empty(Host.Errors);
    }

    /// <summary>The language key of the text in the speech bubble.</summary>
    static string BubbleKey()
    {
        // Finds the key by searching the raw language data for an entry whose value equals the
        // shown text. First throws if no entry matches, and if several keys share the text it
        // returns the first one found, which is why callers check only a prefix.
        return SmartLocalization.LocalizationManager.languageManager.RawTextDatabase.First(pair => pair.Value == TextOf("BBTText")).Key;
    }

    [Fact]
    public void J9_LocationSwitching_WithAnItemInHand_FadesLoadsTheSceneAndGivesControlBack_TheSceneIsSaved()
    {
        // The orb key goes into the saved inventory before the scene loads, so it sits in slot 0
        // when play starts.
        PlayLoc01(p => p.InventoryList.Add(new ProfileInventoryItem("Item_orb_key", 1)));
        Host.RegisterScene("Loc_01_minigame", () => Scenes.Location<LocationBase>("Loc_01_minigame", "audio/music_game"));
        UIController ui = UI;
        CanvasGroup fader = ui.ScreenFader.GetComponent<CanvasGroup>();
        Assert.Equal(0f, fader.alpha);
        Assert.Equal("Loc_01", Saved().currentScene);
        // Checking this gamepoint activates LocationSwitcher_2, as J7 shows, so the click below
        // can use it.
        Gamepoints.Check("loc01_zm03_usekey");

        Host.Click(ui.UIInventoryController._slots[0].Item.gameObject);
        // Clicking the switcher while holding an item starts the switch. Half a second in, control
        // is off and the fader is partly opaque, strictly between 0.1 and 0.99.
        Click("LocationSwitcher_2", 0.5f);
        Assert.False(ui.controlEnabled);
        Assert.InRange(fader.alpha, 0.1f, 0.99f);
        Host.RunSeconds(0.6f);
        // After the load, the same UIController instance is still Instance while Loc_01's zones
        // are gone. The UI outlives the scene change and the location does not.
        Assert.Equal("Loc_01_minigame", Application.loadedLevelName);
        Assert.Same(ui, UI);
        Assert.Null(GameObject.Find("zn_01"));
        Host.RunSeconds(1.5f);
        // Control comes back and the fader clears only once the new scene has run for a while. By
        // then the profile is saved with the new scene and the held item is back in its slot.
        Assert.True(ui.controlEnabled);
        Assert.Equal(0f, fader.alpha);
        Assert.Equal("Loc_01_minigame", Saved().currentScene);
        Assert.Equal(InventoryItemState.None, ui.UIInventoryController._slots[0].Item.State);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J10_Inventory_RestoredSlotsScrollAndLock_DialogItemPickedUsedAndDestroyed()
    {
        // Registers a prefab for each of Item_0 to Item_8 and puts all nine into the saved
        // inventory, so slots 0 to 8 are filled in that order.
        Action<Profile> nineItems = p =>
        {
            for (int i = 0; i < 9; i++)
            {
                string name = "Item_" + i;
                Host.RegisterPrefab("Prefabs/Items/" + name, () => Scenes.Item(name).gameObject);
                p.InventoryList.Add(new ProfileInventoryItem(name, 1));
            }
        };
        // The first run starts at 1024×768 and switches to 1366×768 while playing. The scrolled
        // slot position is then checked against that resize, and the second run checks it without
        // the switch.
        PlayLoc01(p => { nineItems(p); Screen.SetResolution(1024, 768, false); });
        Screen.SetResolution(1366, 768, false);
        Click("ArrowRight", 2f);
        Assert.Equal(-242 + 32 - 84, UI.UIInventoryController._slots[0].SlotTransform.anchoredPosition.x, 0);

        // A second PlayLoc01 starts over from the reset, so the inventory below is a fresh one
        // with the same nine items.
        PlayLoc01(nineItems);
        UIInventoryController inventory = UI.UIInventoryController;
        Assert.Equal("Item_8", inventory._slots[8].Item.name);
        Button left = Find<Button>("ArrowLeft"), right = Find<Button>("ArrowRight");
        // At the start only the right arrow can be used. After one scroll to the right, only the
        // left arrow can be used, so the nine items take two scroll positions.
        Assert.True(right.interactable && !left.interactable);
        Click("ArrowRight", 2f);
        Assert.Equal(-392 - 112, inventory._slots[0].SlotTransform.anchoredPosition.x, 0);
        Assert.True(left.interactable && !right.interactable);
        Click("ArrowLeft", 2f);
        Click("ToggleLock");
        Assert.True(Saved().InventoryLocked);

        bool closed = false;
        // The dialog item is taken with its ItemClick. The callback must run, the dialog must
        // close, and the item must land in the first free slot, index 9, both in the UI and in the
        // saved inventory list.
        UI.UIDialogsController.ButtonOpenDialogItem("Item_orb_key", () => closed = true);
        Host.RunSeconds(1f);
        Click("ItemClick", 1.5f);
        Assert.True(closed);
        Assert.Null(GameObject.Find("ItemDialog"));
        UIInventoryItem key = inventory._slots[9].Item;
        Assert.Equal("Item_orb_key", key.name);
        Assert.Equal("Item_orb_key", Saved().InventoryList[9].itemName);

        Host.Click(key.gameObject);
        // A held item follows the mouse; after one frame its anchored position equals the mouse
        // position.
        Host.SetMouse(new Vector2(500, 300));
        Host.RunFrames(1);
        Assert.Same(key, inventory.CurrentPickedObject);
        Assert.Equal(new Vector2(500, 300), key.Rect.anchoredPosition);
        // A right-button press and release drops the held item. After 1.2 s it is back in state
        // None under CollectedItemsHolder.
        Host.SetMouseButton(1, true);
        Host.RunFrames(1);
        Host.SetMouseButton(1, false);
        Host.RunSeconds(1.2f);
        Assert.Equal(InventoryItemState.None, key.State);
        Assert.Same(inventory.CollectedItemsHolder, key.transform.parent);

        Click("zn_03");
        Host.Click(key.gameObject);
        // Using the key on its zone checks the gamepoint and deactivates the item object. It also
        // clears slot 9, removes the key from the saved inventory and shows the success bubble.
        Click("USE_orb_key");
        Assert.True(Gamepoints.Checked("loc01_zm03_usekey"));
        Assert.False(key.gameObject.activeSelf);
        Assert.Null(inventory._slots[9].Item);
        Assert.DoesNotContain(Saved().InventoryList, i => i.itemName == "Item_orb_key");
        Assert.Equal("The key fits!", TextOf("BBTText"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>The hint and skip charges run on the wall clock (DateTime.UtcNow): the seconds pass.</summary>
    static void WallClockPasses(float seconds)
    {
        // Moves both last-use timestamps back instead of waiting, because RunSeconds advances game
        // time and not DateTime.UtcNow. The one frame lets the controller read the new times.
        UIHintController.Instance._lastHintTime -= TimeSpan.FromSeconds(seconds);
        UIHintController.Instance._lastSkipTime -= TimeSpan.FromSeconds(seconds);
        Host.RunFrames(1);
    }

    static Transform Marker()
    {
        // Takes the last active marker clone among the HUD children, so a newer marker wins over
        // older ones. Last throws if no active marker exists.
        return UI.Hud.transform.Cast<Transform>().Last(t => t.name == "HintMarker(Clone)" && t.gameObject.activeSelf);
    }

    [Fact]
    public void J12_HintsAndSkip_PlayedFromTheMenu_TheHintFiresAndRecharges_MapHintFindsTheWay_SkipEndsAMinigame()
    {
        TestHost.Reset();
        Host.LoadScene("Menu");
        Host.RunSeconds(1f);
        // Goes through the menu as a player would: types the profile name, then confirms, plays
        // and chooses Easy. Loc_01 is expected to load from that path alone, without PlayLoc01.
        UnityEngine.EventSystems.EventSystem.Type("Anna");
        foreach (string button in new[] { "ButtonProfileOk", "ButtonPlay", "ToggleEasy", "ButtonDifficultyOk" }) Click(button);
        Host.RunSeconds(1f);
        Assert.Equal("Loc_01", Application.loadedLevelName);
        Click("ButtonTutorialNo", 2.5f);
        Assert.Equal("id_Task_01", ProfileManager.Instance.CurrentProfile.currentTaskId);
        UIHintController hint = UIHintController.Instance;
        Assert.True(hint.isReady());
        // Easy gives a 15 s hint cooldown, which is why the wall clock is moved by 15 s to
        // recharge it.
        Assert.Equal(15f, hint._hintCooldownTime);

        Click("ButtonHint", 2f);
        // The hint marker must sit at zn_02's height to three decimal places and play HintExplode.
        // The hint is then spent until the clock moves on.
        Assert.Equal(Find<Transform>("zn_02").position.y, Marker().position.y, 3);
        Assert.Equal("HintExplode", Marker().GetComponent<Animator>().CurrentState);
        Assert.False(hint.isReady());
        WallClockPasses(15f);
        Assert.True(hint.isReady());

        // Loc_03 is built with a GO_Loc_04 zone under its Zones child, as the way on towards
        // Loc_04.
        Host.RegisterScene("Loc_03", () => Scenes.Zone<ActionZoneBase>("GO_Loc_04",
            Scenes.Location<LocationBase>("Loc_03", "audio/music_game").transform.Find("Zones"), 6f, 0f, null));
        UI.GoTo("Loc_03");
        Host.RunSeconds(2.5f);
        // Both locations are made available and the hammer gamepoint is checked before HintMap
        // runs, so the map hint has a route. Its marker must land on the GO_Loc_04 zone.
        UI.pathfind.MakeLocationAvaliable("Loc_03");
        UI.pathfind.MakeLocationAvaliable("Loc_04");
        Gamepoints.Check("loc03_zm01_use_hammer");
        MapHint.HintMap("Loc_03");
        Host.RunSeconds(1.6f);
        Assert.Equal(Find<Transform>("GO_Loc_04").position.y, Marker().position.y, 3);

        Host.RegisterScene("Loc_01_minigame", () => Scenes.Location<MinigameBase>("Loc_01_minigame", "audio/music_game"));
        UI.GoTo("Loc_01_minigame");
        Host.RunSeconds(2.5f);
        MinigameBase minigame = MinigameBase.Instance;
        bool won = false;
        // Entering a minigame hides the inventory and starts the skip charge spent. The skip
        // callback finishes the minigame, and the assertions after the click check that the
        // callback ran, the skip is spent again, the minigame UI is gone and the inventory is
        // back.
        UI.UIMGController.MinigameEnter("id_mg_help", () => { won = true; minigame.Finish(); });
        Assert.Null(GameObject.Find("Inventory"));
        Assert.False(hint.skipIsReady());
        WallClockPasses(15f);
        Assert.True(hint.skipIsReady());
        Click("ButtonMGSkip");
        Assert.True(won && minigame.Finished);
        Assert.False(hint.skipIsReady());
        Assert.Null(GameObject.Find("MG"));
        Assert.NotNull(GameObject.Find("Inventory"));

        // With skip switched off in the profile, re-applying the difficulty must leave the hint
        // shine shown and remove the skip icon.
        ProfileManager.Instance.CurrentProfile._skip = false;
        Difficulty.SwitchDifficulty();
        Assert.True(GameObject.Find("HintShine") != null && GameObject.Find("SkipIcon") == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J11_Zooms_OpenAndCloseWithTheirFinishedActions_AZoomToolPanelIsSpawnedAndRecycled()
    {
        PlayLoc01(p =>
        {
            Host.RegisterPrefab("Prefabs/Items/Item_zt_box", () =>
            {
                // The box item carries a ZoomTool zoom, and its activate list holds an orb key
                // item.
                UIInventoryItem box = Scenes.Item("Item_zt_box", zoomTool: Scenes.Zoom<ZoomBase>("ZT_box", null, ZoomType.ZoomTool));
                box._zoomToolActivateList = new List<GameObject> { Scenes.Item("Item_orb_key").gameObject };
                return box.gameObject;
            });
            // The tool is added first so it takes slot 0; the orb key goes to slot 1.
            p.InventoryList.Add(new ProfileInventoryItem("Item_zt_box", 1));
            p.InventoryList.Add(new ProfileInventoryItem("Item_orb_key", 1));
        });
        UIZoomController zooms = UI.UiZoomController;
        ZoomBase book = GameObject.Find("Loc_01").transform.Find("zm_01").GetComponent<ZoomBase>();
        int finished = 0;
        // Counts the book zoom's finished actions, so the test can prove that closing fires them
        // exactly once.
        book._zoomFinishedActions.AddListener(() => finished++);
        Click("zn_01");
        Assert.Same(book, zooms.CurrentOpenedZoom);
        Assert.Equal(new Vector3(0f, 0.5f, 0f), book.transform.position);
        // While a zoom is open the fader is at 0.7 alpha and control stays enabled. A click on
        // zn_03 behind it does not change the open zoom.
        Assert.Equal(0.7f, zooms._zoomFader.color.a, 2);
        Assert.True(UI.controlEnabled);
        Click("zn_03");
        Assert.Same(book, zooms.CurrentOpenedZoom);

        Click("ButtonCloseZoom");
        Assert.Null(zooms.CurrentOpenedZoom);
        Assert.False(book.gameObject.activeSelf);
        Assert.Equal(1, finished);

        UIInventoryItem tool = UI.UIInventoryController._slots[0].Item;
        GameObject plus = tool.transform.Find("Plus").gameObject, glow = UI.UIInventoryController._slots[0].Effect.gameObject;
        // While the tool has something to open, its item shows Plus, its slot effect glows and a
        // ZtLight clone exists. Using the key in zm_03 removes all three.
        Assert.True(plus.activeSelf && glow.activeSelf && GameObject.Find("ZtLight(Clone)") != null);
        Click("zn_03");
        Assert.Equal("zm_03", zooms.CurrentOpenedZoom.name);
        Click("Item_orb_key");
        Click("USE_orb_key");
        Assert.False(plus.activeSelf || glow.activeSelf);
        Assert.Null(GameObject.Find("ZtLight(Clone)"));
        // Goes through the in-game menu to set the difficulty again. Afterwards the tool shows
        // PlusDisabled instead of Plus.
        foreach (string button in new[] { "ButtonMenu", "ButtonMenuOptions", "ButtonGameOptionsDifficulty", "ToggleGameEasy",
            "ButtonGameDifficultyOk", "ButtonGameOptionsOk", "ButtonMenuResume" }) Click(button);
        Assert.True(!plus.activeSelf && tool.transform.Find("PlusDisabled").gameObject.activeSelf);
        Click("ButtonCloseZoom");

        // Clicking the tool by its object name opens a clone of its ZoomTool panel, linked back to
        // the item and marking it Opened.
        Click(tool.name);
        ZoomBase panel = zooms.CurrentOpenedZoom;
        Assert.Equal("ZT_box(Clone)", panel.name);
        Assert.Same(tool, panel.ZoomToolItem);
        Assert.Equal(InventoryItemState.Opened, tool.State);
        Click("ButtonCloseZoom");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(InventoryItemState.None, tool.State);
        // Reopening after a close must return the same panel instance rather than spawn another
        // clone.
        Click(tool.name);
        Assert.Same(panel, zooms.CurrentOpenedZoom);

        // A fader in a close-up not yet opened, faded out and in again, shows its sprite again.
        GameObject closed = Build.Object("ClosedZoom");
        // The parent is made inactive before the lamp is built, so the fader works on an object
        // that has not been shown yet.
        closed.SetActive(false);
        GameObject lamp = Build.Object("Lamp", closed.transform);
        SpriteRenderer sprite = Build.Add<SpriteRenderer>(lamp);
        Build.Add<ImageVisibility>(lamp);
        ObjectFader fader = Build.Add<ObjectFader>(lamp);
        fader.FadeOutByTime(0.1f);
        Host.RunSeconds(0.2f);
        fader.FadeInByTime(0.1f);
        Host.RunSeconds(0.2f);
        Assert.Equal(1f, sprite.color.a);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J13_MapAndTeleport_AvailableLocationsCurrentAndPendingMarks_TravelByMapTeleportAndWindow()
    {
        PlayLoc01(p =>
        {
            // Loc_03 and Loc_04 become available locations. Tutorial step 17 is already checked
            // with the tutorial on, so the next step is 18, as asserted below.
            p.Locations.AddRange(new[] { "Loc_03", "Loc_04" });
            p.checkedGamepoints.AddRange(new[] { "loc03_into_chek", "tutorial_step17" });
            p._tasks = true;
            p.tutorial = TutorialType.On;
            foreach (string name in new[] { "Loc_03", "Loc_04" })
                Host.RegisterScene(name, () => Scenes.Location<LocationBase>(name, "audio/music_game"));
        });
        // Checking the hammer gamepoint in Loc_03 leaves Loc_04 as the place with a pending task:
        // the map shows the task mark on MapLoc_04 and not on MapLoc_03.
        Gamepoints.Check("loc03_zm01_use_hammer");
        Click("ButtonMap");
        // Of the first five map buttons, only the third and fourth are interactable.
        Assert.Equal(new[] { false, false, true, true, false }, UI.GetComponentInChildren<UIMap>().buttons.Take(5).Select(b => b.LevelButton.interactable));
        Assert.True(Find<Image>("MapLoc_01Here").enabled);
        Assert.False(Find<Image>("MapLoc_03Here").enabled);
        Assert.True(Find<Image>("MapLoc_04Task").enabled);
        Assert.False(Find<Image>("MapLoc_03Task").enabled);

        Assert.Equal(18, UI.UITutorial.CurrentTutorialStep);
        // Travelling by the map during step 18 checks tutorial_step18, turns the tutorial off and
        // closes the map dialog.
        Click("MapLoc_04", 2.5f);
        Assert.Equal("Loc_04", Application.loadedLevelName);
        Assert.True(Gamepoints.Checked("tutorial_step18"));
        Assert.Equal(TutorialType.Off, ProfileManager.Instance.CurrentProfile.tutorial);
        Assert.Null(GameObject.Find("MapDialog"));

        UI.UIDialogsController.ButtonOpenTeleport("Loc_03");
        Host.RunSeconds(1f);
        // The teleport dialog shows the target location's image fully opaque before Go is pressed.
        Assert.Equal(1f, Find<Image>("Loc_03").color.a, 2);
        Click("ButtonTeleportGo", 2.5f);
        Assert.Equal("Loc_03", Application.loadedLevelName);

        UI.GetComponentInChildren<UITeleportWindow>().OpenWindow("Loc_04");
        Host.RunSeconds(1f);
        Click("TeleportGo", 2.5f);
        Assert.Equal("Loc_04", Application.loadedLevelName);
        // After travelling, the window stops blocking raycasts and its Go button is gone.
        // TeleportBlock closes it without travel, so the level stays Loc_04.
        Assert.False(Find<CanvasGroup>("TeleportWindow").blocksRaycasts);
        Assert.Null(GameObject.Find("TeleportGo"));
        UI.GetComponentInChildren<UITeleportWindow>().OpenWindow("Loc_03");
        Click("TeleportBlock");
        Assert.False(Find<CanvasGroup>("TeleportWindow").blocksRaycasts);
        Assert.Equal("Loc_04", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J16_Dialogs_SwitchWithFades_CloseGivesControlBack_TutorialAnswerCallbacks_QuitToTheMenu()
    {
        PlayLoc01();
        UIDialogsController dialogs = UI.UIDialogsController;
        // Control is lost as soon as the menu button is clicked, 0.2 s in, while the dialog is
        // still fading in; by 0.7 s it is fully shown.
        Click("ButtonMenu", 0.2f);
        Assert.False(UI.controlEnabled);
        Host.RunSeconds(0.5f);
        Assert.Equal("MenuDialog", dialogs.CurrentOpenedDialog.name);
        Assert.Equal(1f, dialogs.CurrentOpenedDialog.GetComponent<CanvasGroup>().alpha);
        // Switching dialogs fades the old one out before the new one appears. At 0.3 s the menu is
        // mid-fade and the options dialog is not yet active, and by 1.1 s the menu is gone and the
        // options dialog is opaque.
        Click("ButtonMenuOptions", 0.3f);
        Assert.InRange(Find<CanvasGroup>("MenuDialog").alpha, 0.01f, 0.99f);
        Assert.Null(GameObject.Find("GameOptionsDialog"));
        Host.RunSeconds(0.8f);
        Assert.Null(GameObject.Find("MenuDialog"));
        Assert.Equal(1f, Find<CanvasGroup>("GameOptionsDialog").alpha);
        Click("ButtonGameOptionsCancel", 1.5f);
        Assert.Equal("MenuDialog", dialogs.CurrentOpenedDialog.name);
        Click("ButtonMenuResume");
        Assert.Null(dialogs.CurrentOpenedDialog);
        Assert.True(UI.controlEnabled);

        int closed = 0;
        dialogs.ButtonOpenDialogItem("Item_orb_key", () => closed++);
        Host.RunSeconds(1f);
        // The menu is clicked 0.2 s after the item was taken, while the item dialog is still
        // closing. Its close callback must still run exactly once and the menu must open.
        Click("ItemClick", 0.2f);
        Click("ButtonMenu", 1.5f);
        Assert.Equal(1, closed);
        Assert.Equal("MenuDialog", dialogs.CurrentOpenedDialog.name);
        Click("ButtonMenuResume");

        ProfileManager.Instance.CurrentProfile.tutorial = TutorialType.On;
        // Declining the tutorial from the question turns it off, checks tutorial_step0 and sets
        // the first task. The opening bubble is shown.
        dialogs.ButtonTutorialAskShow();
        Host.RunSeconds(1f);
        Click("ButtonTutorialNo", 2f);
        Assert.Equal(TutorialType.Off, ProfileManager.Instance.CurrentProfile.tutorial);
        Assert.True(Gamepoints.Checked("tutorial_step0"));
        Assert.Equal("Find a way out of the hall.", TextOf("TaskText"));
        Assert.Equal("Where am I?", TextOf("BBTText"));

        Click("ButtonMenu");
        // Quitting through the confirm dialog loads the Menu scene and destroys the in-game UI, so
        // Instance becomes null. The comparison is made with == because a destroyed Unity object
        // compares equal to null.
        Click("ButtonMenuQuit", 1.5f);
        Click("ButtonGameQuitOk", 3f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(UIController.Instance == null);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A press and release of the left button where the mouse is.</summary>
    static void Press()
    {
        // Unlike Host.Click, this aims at no object: it presses wherever the mouse already is,
        // down on one frame and up on the next.
        Host.SetMouseButton(0, true);
        Host.RunFrames(1);
        Host.SetMouseButton(0, false);
        Host.RunFrames(1);
    }

    [Fact]
    public void J17_CutscenesAndVideos_TheStepsClipShowsItsSubtitleInTheSpeakersColour_AClickOrSkipEndsIt_MoviesEnd()
    {
        PlayLoc01();
        UICutsceneController cutscenes = UI.UICutsceneController;
        int ended = 0;
        cutscenes.StartCutscene("LightSpell", () => ended++);
        Host.RunSeconds(0.6f);
        // While the cutscene plays, the HUD is hidden, the cutscene is opaque with a skip button
        // and control is off. The subtitle takes the speaker's colour, compared as Color32 to
        // avoid float rounding.
        Assert.Equal(0f, UI.Hud.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, Find<CanvasGroup>("Cutscene").alpha);
        Assert.NotNull(GameObject.Find("ButtonCutsceneSkip"));
        Assert.False(UI.controlEnabled);
        Assert.Equal("Take this light spell. It will show you the way.", TextOf("SubtitleText"));
        Assert.Equal(new Color32(255, 220, 120, 255), (Color32)Find<Text>("SubtitleText").color);

        Cutscene cutscene = cutscenes._currentCutscene;
        // The first click only moves the clip on. The second ends it; after 1 s the end callback
        // has run once, the cutscene object is destroyed and the HUD and control are back.
        Press();
        // The reference is checked with Unity's == and != so that a destroyed cutscene counts as
        // null.
        Assert.True(cutscene != null);
        Host.RunSeconds(0.5f);
        Press();
        Host.RunSeconds(1f);
        Assert.Equal(1, ended);
        Assert.True(cutscene == null);
        Assert.Equal(1f, UI.Hud.GetComponent<CanvasGroup>().alpha);
        Assert.True(UI.controlEnabled);

        cutscenes.StartCutscene("LightSpell", () => ended++);
        Host.RunSeconds(0.6f);
        // Skipping ends the cutscene through the same end callback, which brings the count to 2.
        Click("ButtonCutsceneSkip");
        Assert.Equal(2, ended);
        Assert.Null(GameObject.Find("ButtonCutsceneSkip"));

        // The movie lasts 2 s: at 1.9 s its end listener has not run, and by 2.1 s it has run
        // once.
        var movie = new MovieTexture { duration = 2f };
        GameObject screen = Build.Object("Movie", null, true);
        Build.Add<RawImage>(screen).texture = movie;
        Build.Add<StartMovie>(screen, ("curMovie", screen)).MethodOnEnd.AddListener(() => ended++);
        Host.RunSeconds(1.9f);
        Assert.Equal(2, ended);
        Host.RunSeconds(0.2f);
        Assert.Equal(3, ended);
        // With VideoPlay added to the same object, the clip is still playing 3 s later, past its 2
        // s duration.
        Build.Add<VideoPlay>(screen, ("curMovie", screen));
        Host.RunSeconds(3f);
        Assert.True(movie.isPlaying);

        // A film cutscene: each click moves two steps on, and the last click still ends it.
        Host.RegisterPrefab("Prefabs/Cutscenes/Film", () =>
        {
            GameObject go = Build.Object("Film");
            var steps = new List<Cutscene.CutsceneStep> { new Cutscene.CutsceneStep { Video = movie }, new Cutscene.CutsceneStep(), new Cutscene.CutsceneStep() };
            // The film has three steps, the first with the movie, and is not skippable, so it can
            // end only through clicks.
            Build.Add<Cutscene>(go, ("_anim", Build.Add<Animator>(go)), ("_cutsceneSteps", steps), ("_skippable", false));
            return go;
        });
        cutscenes.StartCutscene("Film", () => ended++);
        Host.RunSeconds(0.6f);
        for (int i = 0; i < 2; i++)
        {
            // StartTaking is called before each press so that the press is taken.
            cutscenes._currentCutscene.StartTaking();
            Press();
        }
        Host.RunSeconds(1f);
        // Two clicks are enough to end the three-step film, and its end callback brings the count
        // to 4.
        Assert.Equal(4, ended);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J18_Tutorial_Steps1To4EndOnWhatTheyAsk_TextAndArrows_EndingAStepChecksItsGamepoint_SkippingAsksToConfirm()
    {
        // With the checked list cleared, tutorial_step0 is not set, so the scene asks about the
        // tutorial.
        PlayLoc01(p => p.checkedGamepoints.Clear());
        UITutorial tutorial = UI.UITutorial;
        Click("ButtonTutorialYes");
        Assert.Equal("Click the glowing places to look closer.", TextOf("TutorialText"));
        // Each step ends on the action it asks for and checks its own gamepoint: zn_02 for step 1,
        // the two click zones for step 2, the dialog zone for step 3 and the subtitle for moving
        // on to step 4.
        Click("zn_02");
        Assert.True(Gamepoints.Checked("tutorial_step01"));
        Assert.Equal("Close-ups open in a frame; close them with the cross.", TextOf("TutorialText"));
        Click("CLICK_curtain");
        Click("CLICK_stone", 2f);
        Assert.True(Gamepoints.Checked("tutorial_step02"));
        Assert.Equal(3, tutorial.CurrentTutorialStep);
        Click("DIALOG_archie", 2.5f);
        Assert.True(Gamepoints.Checked("tutorial_step03"));
        Click("SubtitleText", 2f);
        Assert.Equal(4, tutorial.CurrentTutorialStep);
        Assert.Equal("Stuck? Press the hint button.", TextOf("TutorialText"));
        // Step 4 shows the first arrow fully opaque at its preset position and keeps the second
        // arrow hidden.
        Assert.Equal(1f, Find<Image>("TutorialArrow1").color.a);
        Assert.Equal(new Vector2(1290, 120), Find<RectTransform>("TutorialArrow1").anchoredPosition);
        Assert.Equal(0f, Find<Image>("TutorialArrow2").color.a);
        // The hint click ends step 4. No step is current afterwards, and the arrow and the
        // tutorial dialog are faded out.
        Click("ButtonHint");
        Assert.True(Gamepoints.Checked("tutorial_step04"));
        Assert.Null(tutorial.CurrentTutorialStep);
        Assert.Equal(0f, Find<Image>("TutorialArrow1").color.a);
        Assert.Equal(0f, Find<CanvasGroup>("TutorialDialog").alpha);

        tutorial.StartTutorialStep(17);
        Host.RunSeconds(0.3f);
        // Skip first asks to confirm, so the step is cleared while the question is open. Answering
        // no brings step 17 back with its text.
        Click("ButtonTutorialSkip");
        Assert.Null(tutorial.CurrentTutorialStep);
        Click("ButtonTutorialConfirmNo");
        Assert.Equal(17, tutorial.CurrentTutorialStep);
        Assert.Equal("The map shows where you can go.", TextOf("TutorialText"));
        Click("ButtonTutorialSkip");
        // Confirming the skip turns the tutorial off and checks tutorial_step0, but does not check
        // the step that was skipped.
        Click("ButtonTutorialConfirmYes");
        Assert.Equal(TutorialType.Off, ProfileManager.Instance.CurrentProfile.tutorial);
        Assert.True(Gamepoints.Checked("tutorial_step0"));
        Assert.False(Gamepoints.Checked("tutorial_step17"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J19_MagicSpells_TheSpellSlotShows_TheSpellIsHeldAndCastOnItsZone()
    {
        // Checking loc01_cs01 before the scene loads gives the first spell slot only: the first
        // spell is shown and its empty image hidden, while the second slot stays empty.
        PlayLoc01(p => p.checkedGamepoints.Add("loc01_cs01"));
        GameObject first = GameObject.Find("first");
        Assert.False(Find<Image>("EmptySlot1").enabled);
        Assert.Null(GameObject.Find("second"));
        Assert.True(Find<Image>("EmptySlot2").enabled);
        MagicAnimator animator = first.GetComponent<MagicAnimator>();
        // The magic animator takes control away while it runs and gives it back when it stops.
        animator.AnimatorOn();
        Assert.False(UI.controlEnabled);
        animator.AnimatorOff();
        Assert.True(UI.controlEnabled);

        Click("zn_01");
        Transform effect = Find<Transform>("SpellEffect1");
        // Opening the zoom starts the spell effect rotating, so within 5 frames its z angle is off
        // zero.
        Host.RunFrames(5);
        Assert.NotEqual(0f, effect.eulerAngles.z);
        Vector3 home = first.transform.position;
        // Picking the spell shows its own cursor. Casting it on SPELL_dark checks the zone's
        // gamepoint, takes control away, spawns the light and sends the spell back to its place in
        // state None.
        Click("first", 0.1f);
        Assert.Equal("cursor_magic1", Cursor.texture.name);
        Click("SPELL_dark", 0.2f);
        Assert.True(Gamepoints.Checked("loc01_zm01_dark"));
        Assert.False(UI.controlEnabled);
        Assert.NotNull(GameObject.Find("MagicLight(Clone)"));
        Assert.Equal(home, first.transform.position);
        Assert.Equal(InventoryItemState.None, first.GetComponent<UIInventoryItem>().State);
        // After 1.5 s the cast has finished: the bubble text is shown, the torch sound has been
        // created and the spell effect is gone.
        Host.RunSeconds(1.5f);
        Assert.Equal("The light drives the darkness away.", TextOf("BBTText"));
        Assert.Contains(AudioManager.Instance.soundAudioSources, s => s._audioName == "audio/Location_1_use_torch");
        Assert.Null(GameObject.Find("SpellEffect1"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J20_Audio_MusicFadesIn_SoundsAndAmbienceComeAndGo_MixerFromTheProfile_TheNextTrackWhenOneEnds_MusicInTheNextScene()
    {
        PlayLoc01(p =>
        {
            // The profile sets the mixer volumes before the scene loads. Loc_01 is registered
            // again so that its AudioManager gets a two-track playlist, and Loc_02 is added for
            // the scene change.
            p.music_volume = -20f;
            p.effects_volume = -50f;
            Host.RegisterScene("Loc_01", () =>
            {
                Scenes.Loc_01();
                Build.Set(UnityEngine.Object.FindObjectOfType<AudioManager>(), "_playlist", new List<string> { "audio/music_game", "audio/music_menu" });
            });
            Host.RegisterScene("Loc_02", () => Scenes.Location<LocationBase>("Loc_02", "audio/music_game"));
        });
        AudioManager audio = AudioManager.Instance;
        AudioSource music = audio.GetComponent<AudioSource>();
        Assert.Equal("music_game", music.clip.name);
        // Music fades in: it is partway up after the start-up time and at full volume 1 s later.
        Assert.InRange(music.volume, 0.1f, 0.99f);
        Host.RunSeconds(1f);
        Assert.Equal(1f, music.volume);
        Assert.True(audio.audioMixer.GetFloat("MusicVolume", out float musicVolume) && musicVolume == -20f);
        // Both mixer values come from the profile; the effects value read back from the mixer is
        // -80.
        Assert.True(audio.audioMixer.GetFloat("EffectsVolume", out float effectsVolume) && effectsVolume == -80f);

        audio.CreateSoundAudioSource("audio/item_take", 0.8f);
        // A second request for the same sound adds no second source, and the volume from the first
        // call stays.
        audio.CreateSoundAudioSource("audio/item_take");
        SoundAudioSource sound = audio.soundAudioSources.Single();
        Assert.True(sound._audioSource.isPlaying);
        Assert.Equal("Effects", sound._audioSource.outputAudioMixerGroup.name);
        Assert.Equal(0.8f, sound._audioSource.volume);
        AudioSource hall = audio.ambientAudioSources.Single()._audioSource;
        Assert.Equal("Loc_01_back", hall.clip.name);
        Assert.Equal("Ambient", hall.outputAudioMixerGroup.name);
        Assert.True(hall.loop && hall.isPlaying);
        audio.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 0f, 2f, 0f, 0.5f);
        AudioSource tension = audio.ambientAudioSources.Last()._audioSource;
        Host.RunSeconds(2.1f);
        // After 2.1 s the one-shot sound has been removed while the looping hall ambience and the
        // repeatable source remain. The repeatable source is at its last volume argument, 0.5, and
        // three AudioSources are on the manager.
        Assert.Empty(audio.soundAudioSources);
        Assert.Equal(0.5f, tension.volume);
        Assert.Equal(3, audio.GetComponents<AudioSource>().Length);
        // After long enough play the first track ends and the playlist moves on to the second,
        // which is then playing.
        Host.RunSeconds(56f, 0.1f);
        Assert.Equal("music_menu", music.clip.name);
        Assert.True(music.isPlaying);

        UI.GoTo("Loc_02");
        Host.RunSeconds(6f);
        Assert.Equal("Loc_02", Application.loadedLevelName);
        // After the scene change the same single AudioManager survives. Its ambient sources are
        // cleared, only the music AudioSource is left, and the music plays at full volume.
        Assert.Same(audio, AudioManager.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioManager>());
        Assert.Empty(audio.ambientAudioSources);
        Assert.Same(music, audio.GetComponents<AudioSource>().Single());
        Assert.True(music.isPlaying && music.volume == 1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J21_Localization_UITextsAndNotesComeFromTheLanguageData()
    {
        PlayLoc01();
        Assert.Equal("Click to continue", TextOf("ClickToContinue"));
        Click("ButtonMenu");
        Assert.Equal("Menu", TextOf("MenuDialogTitle"));

        GameObject note = Build.Object("Note");
        Build.Add<MeshRenderer>(note);
        Build.Add<TextMesh>(note);
        // The note takes its text from the language data by key. It stays hidden until its
        // enabling gamepoint is checked, and is shown at once afterwards.
        Build.Add<Note_text>(note, ("text_id", "loc01_popup_niche"), ("_enableGamepoints", new List<string> { "loc01_zm03_usekey" }));
        Host.RunFrames(1);
        Assert.Equal("Niche", note.GetComponent<TextMesh>().text);
        Assert.False(note.GetComponent<MeshRenderer>().enabled);
        Gamepoints.Check("loc01_zm03_usekey");
        Assert.True(note.GetComponent<MeshRenderer>().enabled);

        MeshRenderer gone = Build.Add<MeshRenderer>(Build.Object("GoneNote"));
        Build.Add<TextMesh>(gone.gameObject);
        Build.Add<Note_text>(gone.gameObject, ("text_id", "loc01_popup_niche"), ("_enableGamepoints", new List<string> { "loc01_zm02_curtain" }));
        Host.RunFrames(1);
        // The note is destroyed before its gamepoint is checked; checking it afterwards must log
        // no error.
        UnityEngine.Object.Destroy(gone.gameObject);
        Host.RunFrames(1);
        Gamepoints.Check("loc01_zm02_curtain");
        Assert.False(gone.enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J22_Cursors_SystemCursorWhenChosen_ThePresetPerZoneOnceTheOptionIsOff()
    {
        // With the system cursor chosen, hovering a zone sets no cursor texture.
        PlayLoc01(p => p.use_default_cursor = true);
        Host.SetMouse(Host.ScreenPosition(GameObject.Find("zn_03")));
        Host.RunFrames(2);
        Assert.Null(Cursor.texture);
        Click("ButtonMenu");
        Click("ButtonMenuOptions", 1.5f);
        Assert.True(Find<Toggle>("ToggleGameHardwareCursor").isOn);
        // Turning the option off applies the default cursor at once. Pressing OK saves the change,
        // and zones then show their own preset.
        Click("ToggleGameHardwareCursor");
        Assert.Equal("cursor_default", Cursor.texture.name);
        Click("ButtonGameOptionsOk", 1.5f);
        Assert.False(Saved().use_default_cursor);
        Click("ButtonMenuResume");
        Host.SetMouse(Host.ScreenPosition(GameObject.Find("zn_03")));
        Host.RunFrames(2);
        Assert.Equal("cursor_zoom", Cursor.texture.name);
        Host.SetMouse(new Vector2(683, 700));
        Host.RunFrames(2);
        Assert.Equal("cursor_default", Cursor.texture.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J23_AchievementsAndCollectibles_TheFrogGameIsSkipped_AnAchievementIsSaved()
    {
        PlayLoc01();
        Assert.NotNull(UI.UIFROGController);
        Build.Add<Achievments>(Build.Object("Achievments"));
        Build.Add<Frog>(Build.Object("Frog"));
        Host.RunFrames(1);
        // The scene name and Description call fill the private static text, which is read by
        // reflection because it has no public accessor.
        Frog.sceneName = "Loc_01";
        Frog.Description("frog");
        Assert.Equal("Find the frog hidden in the hall.", typeof(Frog).GetField("_curText", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));
        Assert.False(Frog.win);
        // A press near the top-right corner of the screen, 100 px in and 40 px down, is where the
        // frog is expected to be found.
        Host.SetMouse(new Vector2(Screen.width - 100, Screen.height - 40));
        Press();
        Assert.True(Frog.win);
        // The achievement is added to the current profile and must be in the saved file.
        ProfileManager.Instance.CurrentProfile.AddAchievment("frog");
        Assert.Equal(new[] { "frog" }, Saved().achievments);
        Assert.Empty(Host.Errors);
    }
}
