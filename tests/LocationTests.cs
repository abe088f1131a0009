// Locations Loc_01 to Loc_06 (jobs J39-J44): each test builds its location scene with the in-game UI
// prefab and only the zones, zooms and objects the scripts touch on the played path, then plays a
// step as the player would: zones clicked, an inventory item taken in hand and clicked on a zone.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocationTests
{
    /// <summary>
    /// A property rather than a cached field, so each use reads the instance that the latest Enter
    /// brought up, not one left from an earlier test.
    /// </summary>
    static UIController UI { get { return UIController.Instance; } }
    static GamepointManager Points { get { return GamepointManager.Instance; } }

    /// <summary>An Easy profile without tutorial, with these items in the inventory and gamepoints checked,
    /// entering the location built by <paramref name="build"/>.</summary>
    static void Enter(string location, Action build, string[] items, params string[] checkedPoints)
    {
        // Everything below builds on the reset host, so this must stay the first step of every
        // test.
        TestHost.Reset();
        Profile profile = ProfileManager.Instance.CreateNewProfile("Anna");
        profile.Difficulty = 1;
        profile.LoadDifficilty(DifficultyTypes.Easy);
        profile.tutorial = TutorialType.Off;
        profile.checkedGamepoints.Add("tutorial_step0");
        profile.checkedGamepoints.AddRange(checkedPoints);
        // Going through ItemPrefab registers each prefab before the profile lists it by name, so
        // the inventory can be built from the profile.
        foreach (string item in items) profile.InventoryList.Add(new ProfileInventoryItem(ItemPrefab(item).name, 1));
        // Saved before it becomes current, so reading the profile back by name (J40 checks the
        // saved inventory) finds the file.
        profile.SaveXml();
        ProfileManager.Instance.CurrentProfile = profile;
        // Arriving from another place, as in play: the in-game UI is up before the location starts.
        Host.RegisterScene("Road", () => Scenes.Location<LocationBase>("Road", "audio/music_game"));
        Host.LoadScene("Road");
        // Two frames let the in-game UI come up before the next scene load replaces the road.
        Host.RunFrames(2);
        Host.RegisterScene(location, build);
        Host.LoadScene(location);
        // Gives the location's start time to run, including the gamepoints it checks on its own
        // (J43 expects "loc05_1_firs_ttime" right after entering).
        Host.RunSeconds(1.5f);
    }

    /// <summary>The item prefab Prefabs/Items/NAME, registered the first time it is asked for.</summary>
    static UIInventoryItem ItemPrefab(string name)
    {
        string path = "Prefabs/Items/" + name;
        // Registers only while the path loads nothing, so asking for the same item twice registers
        // it once.
        if (Resources.Load(path) == null) Host.RegisterPrefab(path, () => Scenes.Item(name).gameObject);
        // The prefab must carry a UIInventoryItem; the item name in the profile and the slot
        // lookups both come from this object's name.
        return Resources.Load<UIInventoryItem>(path);
    }

    /// <summary>
    /// The zones' accepted-item lists hold DraggableObjectBase, so each inventory prefab is cast up
    /// to that type.
    /// </summary>
    static List<DraggableObjectBase> Accepts(params string[] items) { return items.Select(i => (DraggableObjectBase)ItemPrefab(i)).ToList(); }
    static List<string> Ids(params string[] ids) { return ids.ToList(); }
    static Transform ZonesOf(Component c) { return c.transform.Find("Zones"); }

    /// <summary>A sprite the scripts fade in or out, shown at the given alpha.</summary>
    static ObjectFader Fader(string name, Transform parent, float alpha = 1f)
    {
        GameObject go = Build.Object(name, parent);
        Build.Add<SpriteRenderer>(go).color = new Color(1f, 1f, 1f, alpha);
        return Build.Add<ObjectFader>(go);
    }

    /// <summary>
    /// GameObject.Find sees active objects only; a hidden fader ends in a null reference here
    /// rather than reading alpha 0.
    /// </summary>
    static float Alpha(string name) { return GameObject.Find(name).GetComponent<SpriteRenderer>().color.a; }

    static void Click(string name, float seconds = 1f)
    {
        GameObject target = GameObject.Find(name);
        // Find returns null for inactive objects too, so a zone that is built but switched off
        // also fails here, with its name.
        Assert.True(target != null, name + " is not shown");
        Host.Click(target);
        Host.RunSeconds(seconds);
    }

    /// <summary>Takes the item from the inventory bar, carries it over for a moment and clicks it on the zone.</summary>
    static void UseOn(string item, string zone, float seconds = 1f)
    {
        Host.Click(Slot(item).Item.gameObject);
        // The item needs this moment to come into hand; the next line fails if it has not.
        Host.RunSeconds(0.6f);
        Assert.Equal(item, UI.UIInventoryController.CurrentPickedObject.name);
        Click(zone, seconds);
    }

    static UIInventoryController.InventorySlot Slot(string item)
    {
        // Null when no slot holds the item. Callers that go on to .Item expect the item to be in
        // the inventory.
        return UI.UIInventoryController._slots.FirstOrDefault(s => s.Item != null && s.Item.name == item);
    }

    static bool Has(string item) { return Slot(item) != null; }

    /// <summary>The wrong item on the zone: back in its slot, not in hand, with a wrong-item bubble.</summary>
    static void Refused(string item, string zone)
    {
        // 1.2 s leaves time for the item to go back to its slot and for the bubble text to be set.
        UseOn(item, zone, 1.2f);
        Assert.Null(UI.UIInventoryController.CurrentPickedObject);
        Assert.Equal(InventoryItemState.None, Slot(item).Item.State);
        // Only the prefix is fixed; the rest of the key differs between refusals.
        Assert.StartsWith("id_ShowWrongItemBBT_", BubbleKey());
    }

    /// <summary>The language key of the text in the speech bubble.</summary>
    static string BubbleKey()
    {
        string text = GameObject.Find("BBTText").GetComponent<Text>().text;
        // The key is found from the shown text. First throws if the text is in no entry. If two
        // keys share a text, the first wins, so an exact key check (J42) needs that text to be
        // unique.
        return SmartLocalization.LocalizationManager.languageManager.RawTextDatabase.First(p => p.Value == text).Key;
    }

    /// <summary>Presses the charged hint button; the hint markers come to rest on these objects.</summary>
    static void HintLandsOn(params string[] targets)
    {
        // Setting the last hint a minute back makes the button count as charged. This holds only
        // while the recharge time is under a minute. The frame after it lets the controller see
        // the change.
        UIHintController.Instance._lastHintTime = DateTime.UtcNow.AddMinutes(-1);
        Host.RunFrames(1);
        // 3.5 s is the time the markers get to fly to their targets and stop.
        Click("ButtonHint", 3.5f);
        // Only active clones directly under the HUD count, so markers switched off after an
        // earlier press are ignored.
        List<Transform> markers = UI.Hud.transform.Cast<Transform>().Where(t => t.name == "HintMarker(Clone)" && t.gameObject.activeSelf).ToList();
        foreach (string target in targets)
        {
            Vector3 at = GameObject.Find(target).transform.position;
            // The positions are compared as Vector2, so z is dropped and only x and y must agree
            // within 0.01.
            Assert.True(markers.Any(m => Vector2.Distance(m.position, at) < 0.01f), "no hint on " + target);
        }
        // Together with the loop, an equal count means no marker rests anywhere else, as long as
        // the targets given are distinct.
        Assert.Equal(targets.Length, markers.Count);
    }

    // ---- Loc_01: the hall, as the start builds it ----

    /// <summary>The spell given, the dark corner lit, the orb key taken from the book close-up.</summary>
    static readonly string[] Loc01KeyTaken = { "Loc01_archi_standup", "loc01_cs01", "loc01_zm01_dark", "loc01_zoom_book", "loc01_zoom_item_orbkey" };

    [Fact]
    public void J39_Loc01_TheOrbKeyOpensTheNiche_ItsAnimationGivesControlBack_TheWayToTheMinigameOpens()
    {
        Enter("Loc_01", Scenes.Loc_01, new[] { "Item_orb_key" }, Loc01KeyTaken);
        // The minigame scene is registered before GO_minigame is clicked so that its load can find
        // it.
        Host.RegisterScene("Loc_01_minigame", () => Scenes.Location<LocationBase>("Loc_01_minigame", "audio/music_game"));
        Click("zn_03");
        UseOn("Item_orb_key", "USE_orb_key", 0.5f);
        Assert.True(Points.Checked("loc01_zm03_usekey"));
        Assert.False(Has("Item_orb_key"));
        Assert.False(GameObject.Find("USE_orb_key").GetComponent<ActionZoneBase>().Active);
        Assert.Equal("Loc_01_zm_03_Stamp", GameObject.Find("zm_03").GetComponent<Animator>().CurrentState);
        // The niche animation holds control for the rest of its run: off at 0.5 s after the click,
        // back one second later.
        Assert.False(UI.controlEnabled);
        Host.RunSeconds(1f);
        Assert.True(UI.controlEnabled);

        Click("GO_minigame", 2.5f);
        Assert.Equal("Loc_01_minigame", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J39_Loc01_HintGoesToTheCrystal_ThenTheNicheAndTheKey_WrongItemRefused_ThenToTheWayOut()
    {
        Enter("Loc_01", Scenes.Loc_01, new[] { "Item_orb_key" }, Loc01KeyTaken);
        HintLandsOn("zn_01");
        Click("zn_01");
        HintLandsOn("CLICK_zone_crystall");
        Click("CLICK_zone_crystall", 2f);
        Assert.True(Has("Item_charged_crystal"));
        Assert.Null(UI.UiZoomController.CurrentOpenedZoom);
        HintLandsOn("zn_03");
        Click("zn_03");
        Refused("Item_charged_crystal", "USE_orb_key");
        Assert.False(Points.Checked("loc01_zm03_usekey"));
        HintLandsOn("Item_orb_key", "USE_orb_key");
        // The key use itself is played in the test above; here the point is checked directly to
        // reach the next hint.
        Points.Check("loc01_zm03_usekey");
        HintLandsOn("GO_minigame");
        Click("ButtonCloseZoom");
        HintLandsOn("LocationSwitcher_2");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J39_Loc01_ArchieStoodUpButWasNotTalkedTo_IsBackOnReturn_HintGoesToHimThenToTheBook_IntroSkipLoadsTheMenu()
    {
        // Archie has stood up but "loc01_cs01" is not checked, which is the state that must bring
        // his dialog zone back.
        Enter("Loc_01", Scenes.Loc_01, new string[0], "loc01_zm02_curtain", "loc01_zm02_stone", "Loc01_archi_standup");
        Assert.True(GameObject.Find("DIALOG_archie").GetComponent<ActionZoneBase>().Active);
        HintLandsOn("DIALOG_archie");
        Click("DIALOG_archie", 2.5f);
        // Clicking the subtitle ends the dialog, and ending it checks "loc01_cs01".
        Click("SubtitleText", 1.5f);
        Assert.True(Points.Checked("loc01_cs01"));
        HintLandsOn("zn_01");
        Assert.Empty(Host.Errors);

        // The intro is built on its own object and skipped directly, with no scene for it;
        // skipping must still end on the menu.
        Build.Add<intro_0>(Build.Object("Intro")).Skip();
        Host.RunSeconds(2f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    // ---- Loc_02: the street ----

    static void Loc02()
    {
        Loc_02 loc = Scenes.Location<Loc_02>("Loc_02", "audio/music_game");
        Transform zones = ZonesOf(loc);
        Loc_02_z1_Oil oil = Scenes.Zoom<Loc_02_z1_Oil>("Loc_02_z1", loc.transform);
        Build.Set(oil, "_narrativeVarClose", "loc02_zm01_newspaper_closed");
        // Checking "loc02_zm01_used_item" is what switches this zone off once the chain is broken.
        Scenes.Zone<ActionZoneBase>("USE_wrench", ZonesOf(oil), -2f, 0f, oil.UseWrench, ("_activeItems", Accepts("Item_wrench")),
            ("_disableGamepoints", Ids("loc02_zm01_used_item")));
        // Starts inactive and is switched on by the same point that switches the wrench zone off;
        // J40 checks both sides of that switch.
        Scenes.Zone<ItemBase>("ITEM_oil_02_z3", ZonesOf(oil), 2f, 0f, oil.AddItemOil, ("_active", false), ("_item", ItemPrefab("Item_oil")),
            ("_enableGamepoints", Ids("loc02_zm01_used_item")), ("_disableGamepoints", Ids("loc02_zm02_add_Item_oil")));
        Loc_02_z2_Locker locker = Scenes.Zoom<Loc_02_z2_Locker>("Loc_02_z2", loc.transform);
        Build.Set(locker, "_animator", Build.Add<Animator>(locker.gameObject));
        Scenes.Zone<ActionZoneBase>("USE_metalBar", ZonesOf(locker), 0f, 0f, locker.UseMetalBar, ("_activeItems", Accepts("Item_metal_bar")));
        Scenes.Zone<ZoomSwitcher>("zn_01", zones, -4f, 1f, null, ("_zoom", oil), ("_cursor", CursorType.Zoom));
        Scenes.Zone<ZoomSwitcher>("zn_02", zones, 4f, 1f, null, ("_zoom", locker), ("_cursor", CursorType.Zoom));
    }

    /// <summary>After the balcony video, with the wrench and the metal bar: the chain in the oil close-up is next.</summary>
    static readonly string[] Loc02Start = { "loc02_zm02_add_Item_wrench", "loc02_zm02_start_video_Balcony", "loc02_zmm04_add_Item_MetalBar", "loc02_zm01_newspaper_closed" };

    [Fact]
    public void J40_Loc02_TheWrenchBreaksTheChain_TheOilIsTakenAndTheCloseUpCloses()
    {
        Enter("Loc_02", Loc02, new[] { "Item_wrench", "Item_metal_bar" }, Loc02Start);
        Click("zn_01");
        ItemBase oilZone = GameObject.Find("ITEM_oil_02_z3").GetComponent<ItemBase>();
        Assert.False(oilZone.Active);
        UseOn("Item_wrench", "USE_wrench");
        Assert.True(Points.Checked("loc02_zm01_used_item"));
        Assert.False(Has("Item_wrench"));
        Assert.True(oilZone.Active);

        Click("ITEM_oil_02_z3", 1.5f);
        Assert.True(Points.Checked("loc02_zm02_add_Item_oil"));
        Assert.True(Has("Item_oil"));
        // Taking the oil must also reach the saved profile, not only the bar, so the file is read
        // back.
        Assert.Contains(Profile.LoadXML("Anna").InventoryList, i => i.itemName == "Item_oil");
        Assert.Null(UI.UiZoomController.CurrentOpenedZoom);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J40_Loc02_WrongItemRefused_HintGoesToTheOilCloseUpThenToTheBarForTheLocker()
    {
        Enter("Loc_02", Loc02, new[] { "Item_wrench", "Item_metal_bar" }, Loc02Start);
        HintLandsOn("zn_01");
        Click("zn_01");
        Refused("Item_metal_bar", "USE_wrench");
        Assert.False(Points.Checked("loc02_zm01_used_item"));
        HintLandsOn("Item_wrench", "USE_wrench");

        // These two points stand for the oil close-up being played out, so the hint moves on to
        // the locker.
        Points.Check("loc02_zm01_used_item");
        Points.Check("loc02_zm02_add_Item_oil");
        Click("ButtonCloseZoom");
        HintLandsOn("zn_02");
        Click("zn_02");
        HintLandsOn("Item_metal_bar", "USE_metalBar");
        Assert.Empty(Host.Errors);
    }

    // ---- Loc_03: the town square ----

    static void Loc03()
    {
        Loc_03 loc = Scenes.Location<Loc_03>("Loc_03", "audio/music_game");
        Loc_03_z1_PostOffice post = Scenes.Zoom<Loc_03_z1_PostOffice>("Loc_03_z1", loc.transform);
        Transform zones = ZonesOf(post);
        post._item_nails = ItemPrefab("Item_nails");
        Build.Set(post, "_itNailsZone", Scenes.Zone<ItemBase>("ITEM_nails", zones, 3f, -2f, null, ("_active", false)));
        Scenes.Zone<ActionZoneBase>("USE_hammer", zones, 0f, 0f, post.UseHammer, ("_activeItems", Accepts("Item_hammer")),
            ("_disableGamepoints", Ids("loc03_zm01_use_hammer")));
        Scenes.Zone<ItemBase>("ITEM_wooden_planks", zones, -2f, 0f, post.ITEM_wooden_planks, ("_active", false), ("_item", ItemPrefab("Item_wooden_planks")),
            ("_enableGamepoints", Ids("loc03_zm01_use_hammer")), ("_disableGamepoints", Ids("loc03_zm01_item_wooden_plank")));
        Scenes.Zone<ZoomSwitcher>("zn_01", ZonesOf(loc), -4f, 1f, null, ("_zoom", post), ("_cursor", CursorType.Zoom));
    }

    /// <summary>Back from the crane with the hammer; the cart and the parcel are done.</summary>
    static readonly string[] Loc03Start = { "loc03_into_chek", "loc03_zm02_add_Item_board", "loc03_zm02_item_magic_part_bubble",
        "loc03_zm01_add_Item_ZT_Parcel_01", "loc03_zm01_item_ship_element_1", "loc03_zm01_item_lens", "loc04_z3_itm_Hummer" };

    [Fact]
    public void J41_Loc03_TheHammerFreesTheNails_TheyComeToTheInventoryAndThePlanksCanBeTaken()
    {
        Enter("Loc_03", Loc03, new[] { "Item_hammer", "Item_lens" }, Loc03Start);
        Click("zn_01");
        UseOn("Item_hammer", "USE_hammer", 1.2f);
        Assert.True(Points.Checked("loc03_zm01_use_hammer"));
        // The hammer is not used up: it goes back to its slot with no state.
        Assert.Equal(InventoryItemState.None, Slot("Item_hammer").Item.State);
        Assert.False(Has("Item_nails"));
        Assert.True(GameObject.Find("ITEM_wooden_planks").GetComponent<ItemBase>().Active);
        // The nails arrive with a delay after the hammer; before it they are not in the inventory.
        Host.RunSeconds(5.5f);
        Assert.True(Points.Checked("loc03_zm01_got_nails"));
        Assert.True(Has("Item_nails"));

        Click("ITEM_wooden_planks", 1.5f);
        Assert.True(Points.Checked("loc03_zm01_item_wooden_plank"));
        Assert.True(Has("Item_wooden_planks"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J41_Loc03_WrongItemRefused_HintGoesToThePostOfficeAndTheHammer_ThenToThePlanks()
    {
        Enter("Loc_03", Loc03, new[] { "Item_hammer", "Item_lens" }, Loc03Start);
        HintLandsOn("zn_01");
        Click("zn_01");
        Refused("Item_lens", "USE_hammer");
        Assert.False(Points.Checked("loc03_zm01_use_hammer"));
        HintLandsOn("Item_hammer", "USE_hammer");
        Points.Check("loc03_zm01_use_hammer");
        Points.Check("loc03_zm01_got_nails");
        HintLandsOn("ITEM_wooden_planks");
        Assert.Empty(Host.Errors);
    }

    // ---- Loc_04 ----

    static void Loc04()
    {
        Loc_04 loc = Scenes.Location<Loc_04>("Loc_04", "audio/music_game");
        Loc_04_z5_Ship ship = Scenes.Zoom<Loc_04_z5_Ship>("Loc_04_z5", loc.transform);
        Transform zones = ZonesOf(ship);
        // The "on" sprite starts hidden and the "off" one shown; the switch click flashes "on" to
        // full and back to 0.
        Build.Set(ship, "_switcherOn", Fader("SwitcherOn", ship.transform, 0f));
        Build.Set(ship, "_switcherOff", Fader("SwitcherOff", ship.transform));
        Scenes.Zone<ActionZoneBase>("USE_zm5_crystal", zones, -2f, 0f, ship.USE_zm5_crystal, ("_activeItems", Accepts("Item_empty_crystal")),
            ("_disableGamepoints", Ids("loc04_z5_use_crystal")));
        Scenes.Zone<ActionZoneBase>("CLICK_zm5_switcher", zones, 0f, -2f, ship.CLICK_zm5_switcher);
        Scenes.Zone<ItemBase>("ITEM_zm5_crystal_charged", zones, 2f, 0f, ship.ITEM_zm5_crystal_charged, ("_active", false),
            ("_item", ItemPrefab("Item_charged_crystal_loc_04")), ("_enableGamepoints", Ids("loc04_z5_z5_cristall_charged")));
        Scenes.Zone<ZoomSwitcher>("zn_05", ZonesOf(loc), 4f, 1f, null, ("_zoom", ship), ("_cursor", CursorType.Zoom));

        Loc_04_z4_Bench bench = Scenes.Zoom<Loc_04_z4_Bench>("Loc_04_z4", loc.transform);
        // The hammer is an accepted item here, so the bench script answers it with its own bubble
        // instead of the generic refusal, and the corkscrew point stays unchecked.
        Scenes.Zone<ActionZoneBase>("USE_z4_corkscrew", ZonesOf(bench), 0f, 0f, bench.Use_corkscrew, ("_activeItems", Accepts("Item_corkscrew_zt", "Item_hammer")));
        Scenes.Zone<ZoomSwitcher>("zn_04", ZonesOf(loc), -4f, 1f, null, ("_zoom", bench), ("_cursor", CursorType.Zoom));

        Loc_04_z1_Tree01 tree = Scenes.Zoom<Loc_04_z1_Tree01>("Loc_04_z1", loc.transform);
        Build.Set(tree, "_animator", Build.Add<Animator>(tree.gameObject));
        Scenes.Zone<ActionZoneBase>("USE_hummer", ZonesOf(tree), 0f, 0f, tree.USE_hammer, ("_activeItems", Accepts("Item_hammer")));
        Scenes.Zone<ZoomSwitcher>("zn_01", ZonesOf(loc), 0f, 3f, null, ("_zoom", tree), ("_cursor", CursorType.Zoom));

        Loc_04_z1_Tree_02 top = Scenes.Zoom<Loc_04_z1_Tree_02>("Loc_04_z2", loc.transform);
        Build.Set(top, "_zm2_zoom_up", Fader("ZoomUp", top.transform, 0f));
        Build.Set(top, "_zone_bracelet", Scenes.Zone<ItemBase>("ITEM_stone_bracelet", ZonesOf(top), 2f, 0f, top.ITEM_Stone_bracelet));
        Scenes.Zone<ActionZoneBase>("CLICK_zm2_telescope", ZonesOf(top), -2f, 0f, top.CLICK_zm2_telescope);
        Scenes.Zone<ActionZoneBase>("CLICK_symbols", ZonesOf(top), 0f, -2f, () => top.CLICK_symbols("loc04_z2_click_symbols"));
        Scenes.Zone<ZoomSwitcher>("zn_02", ZonesOf(loc), 0f, -3f, null, ("_zoom", top), ("_cursor", CursorType.Zoom));
    }

    /// <summary>The ship's hatch is open, the dark cleared, the fuse in and the glass cutter taken; the crane, bag and fuses are done.</summary>
    static readonly string[] Loc04Start = { "loc04_z3_itm_Hummer", "loc04_z4_bottle_fly_anim", "loc04_item_fuses_loc07", "loc04_z5_item_ship_emblem_1",
        "loc04_z5_item_ship_emblem_2", "loc04_z5_use_first", "loc04_z5_use_fuse", "loc04_z5_item_glass_cutter" };

    [Fact]
    public void J42_Loc04_TheEmptyCrystalIsChargedByTheSwitch_TheChargedCrystalIsTaken_TheHammerOnTheTreeClosesItsCloseUp()
    {
        // "loc04_z1_use_nails" is added only for this test; the tree accepts the hammer after it.
        Enter("Loc_04", Loc04, new[] { "Item_empty_crystal", "Item_hammer" }, Loc04Start.Concat(new[] { "loc04_z1_use_nails" }).ToArray());
        Click("zn_05");
        UseOn("Item_empty_crystal", "USE_zm5_crystal");
        Assert.True(Points.Checked("loc04_z5_use_crystal"));
        Assert.False(Has("Item_empty_crystal"));
        // 0.3 s falls inside the flash, while "on" is at full; one more second and it is back to
        // 0.
        Click("CLICK_zm5_switcher", 0.3f);
        Assert.Equal(1f, Alpha("SwitcherOn"));
        Assert.True(Points.Checked("loc04_z5_z5_cristall_charged"));
        Host.RunSeconds(1f);
        Assert.Equal(0f, Alpha("SwitcherOn"));

        Click("ITEM_zm5_crystal_charged", 1.5f);
        Assert.True(Points.Checked("loc04_z5_z5_item_cristall_charged"));
        Assert.True(Has("Item_charged_crystal_loc_04"));
        Assert.Null(UI.UiZoomController.CurrentOpenedZoom);

        Click("zn_01");
        UseOn("Item_hammer", "USE_hummer");
        Assert.True(Points.Checked("loc04_z1_use_hammer") && !Has("Item_hammer") && !UI.controlEnabled);
        // Nothing here plays the tree animation to its end, so its end callback is called by hand;
        // control and the close-up depend on it.
        GameObject.Find("Loc_04_z1").GetComponent<Loc_04_z1_Tree01>().AnimEndMethod();
        Host.RunSeconds(1.2f);
        Assert.Null(UI.UiZoomController.CurrentOpenedZoom);
        Assert.True(UI.controlEnabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J42_Loc04_SwitchWithoutTheCrystalAndWrongItemsRefused_HintGoesToTheShipTheCrystalThenTheSwitch()
    {
        Enter("Loc_04", Loc04, new[] { "Item_empty_crystal", "Item_hammer" }, Loc04Start);
        Click("zn_04");
        UseOn("Item_hammer", "USE_z4_corkscrew", 1.2f);
        Assert.Equal("bbt_loc04_zm04_wrong_useHammer", BubbleKey());
        Assert.Equal(InventoryItemState.None, Slot("Item_hammer").Item.State);
        Assert.False(Points.Checked("loc04_z4_use_corkscrew"));
        Click("ButtonCloseZoom");

        HintLandsOn("zn_05");
        Click("zn_05");
        // Without the crystal in place the switch must not charge anything.
        Click("CLICK_zm5_switcher");
        Assert.False(Points.Checked("loc04_z5_z5_cristall_charged"));
        Refused("Item_hammer", "USE_zm5_crystal");
        HintLandsOn("Item_empty_crystal", "USE_zm5_crystal");
        Points.Check("loc04_z5_use_crystal");
        HintLandsOn("CLICK_zm5_switcher");

        Click("ButtonCloseZoom");
        // With the fish gem checked, the telescope leads the hint on to the symbols.
        Points.Check("loc04_z2_item_fish_gem");
        Click("zn_02");
        Click("CLICK_zm2_telescope");
        HintLandsOn("CLICK_symbols");
        Assert.Empty(Host.Errors);
    }

    // ---- Loc_05: the bridge, and Loc_05_1: the statue ----

    static void Loc05()
    {
        Loc_05 loc = Scenes.Location<Loc_05>("Loc_05", "audio/music_game");
        loc_05_zm02 fire = Scenes.Zoom<loc_05_zm02>("loc_05_zm02", loc.transform);
        Transform zones = ZonesOf(fire);
        Build.Set(fire, "_animator", Build.Add<Animator>(fire.gameObject));
        Scenes.Zone<ActionZoneBase>("USE_item_torch", zones, -2f, 0f, () => fire.UseItemTorch("Item_torch"), ("_activeItems", Accepts("Item_torch")),
            ("_disableGamepoints", Ids("loc05_zm02_use_torch")));
        Build.Set(fire, "_torch_zone", Scenes.Zone<ItemBase>("ITEM_lit_torch", zones, 2f, 0f, fire.ItemLitTorch, ("_active", false),
            ("_item", ItemPrefab("Item_lit_torch")), ("_enableGamepoints", Ids("loc05_zm02_use_torch")), ("_disableGamepoints", Ids("loc05_zm02_item_lit_torch"))));
        // The location keeps the fire's zoom switcher; using the torch switches it off (J43 checks
        // Active).
        Build.Set(loc, "_torch_zoom", Scenes.Zone<ZoomSwitcher>("zn_02", ZonesOf(loc), -4f, 1f, null, ("_zoom", fire), ("_cursor", CursorType.Zoom)));
        Scenes.Zone<ZoomSwitcher>("zn_03", ZonesOf(loc), 4f, 1f, null, ("_zoom", Scenes.Zoom<loc_05_zm03>("loc_05_zm03", loc.transform)), ("_cursor", CursorType.Zoom));
    }

    /// <summary>After the bridge intro, with the torch brought down by the long hook.</summary>
    static readonly string[] Loc05Start = { "loc05_after_wow_moment", "loc05_zm04_use_long_hook", "loc05_zm04_item_torch" };

    [Fact]
    public void J43_Loc05_TheTorchIsLitAtTheFire_TheLitTorchIsHandedOverAndTheFireClosed()
    {
        Enter("Loc_05", Loc05, new[] { "Item_torch", "Item_sword" }, Loc05Start);
        Click("zn_02");
        UseOn("Item_torch", "USE_item_torch", 0.5f);
        Assert.True(Points.Checked("loc05_zm02_use_torch"));
        Assert.False(Has("Item_torch"));
        Assert.False(UI.controlEnabled);
        Assert.False(GameObject.Find("zn_02").GetComponent<ZoomSwitcher>().Active);
        Host.RunSeconds(3.5f);
        Assert.True(Points.Checked("loc05_zm02_item_lit_torch"));
        Assert.True(Has("Item_lit_torch"));
        // Find sees only active objects, so null means the fire close-up is closed or hidden.
        Assert.False(GameObject.Find("loc_05_zm02") != null);
        Assert.True(UI.controlEnabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J43_Loc05_WrongItemRefused_ATorchLitButNotTakenIsOfferedOnReturn_HintGoesOnToTheGlobe()
    {
        Enter("Loc_05", Loc05, new[] { "Item_torch", "Item_sword" }, Loc05Start);
        HintLandsOn("zn_02");
        Click("zn_02");
        Refused("Item_sword", "USE_item_torch");
        Assert.False(Points.Checked("loc05_zm02_use_torch"));
        HintLandsOn("Item_torch", "USE_item_torch");

        Click("ButtonCloseZoom");
        // The torch counts as lit but is not taken. Entering the location again must offer it in
        // an item dialog.
        Points.Check("loc05_zm02_use_torch");
        UI.GoTo("Loc_05");
        Host.RunSeconds(3f);
        Assert.Equal("ItemDialog", UI.UIDialogsController.CurrentOpenedDialog.name);
        Click("ItemClick", 1.5f);
        Assert.True(Points.Checked("loc05_zm02_item_lit_torch"));
        Assert.True(Has("Item_lit_torch"));
        HintLandsOn("zn_03");
        Assert.Empty(Host.Errors);
    }

    static void Loc05_1()
    {
        Loc_05_1 loc = Scenes.Location<Loc_05_1>("Loc_05_1", "audio/music_game");
        loc_05_1_zm01 statue = Scenes.Zoom<loc_05_1_zm01>("loc_05_1_zm01", loc.transform);
        GameObject video = Build.Object("StatueVideo", statue.transform);
        // The video object starts inactive; Find locates it after the bracelet is used, so that
        // use turns it on.
        video.SetActive(false);
        Build.Set(statue, "_video", video);
        // Must match the zone's disable list character for character, spelling included.
        Build.Set(statue, "_useItemGamepoint", "loc05_1_zm05_use_item_brcelet");
        Build.Set(statue, "_fadeInObject", Fader("StatueAwake", statue.transform, 0f));
        Scenes.Zone<ActionZoneBase>("USE_brcelet", ZonesOf(statue), 0f, 0f, () => statue.UseItem("Item_stone_braclet"),
            ("_activeItems", Accepts("Item_stone_braclet")), ("_disableGamepoints", Ids("loc05_1_zm05_use_item_brcelet")));
        Scenes.Zone<ZoomSwitcher>("zn_01", ZonesOf(loc), -4f, 1f, null, ("_zoom", statue), ("_cursor", CursorType.Zoom));
        Scenes.Zone<LocationSwitcher>("GO_HO", ZonesOf(loc), 4f, -1f, null, ("_locationName", "Loc_05_1_HO"), ("_cursor", CursorType.Zoom));
    }

    [Fact]
    public void J43_Loc05_1_WrongItemRefused_TheBraceletWakesTheStatue_HintGoesFromTheStatueToTheSearchScene()
    {
        // Only the bracelet pickup is given; the location's start checks its own first-time point.
        Enter("Loc_05_1", Loc05_1, new[] { "Item_stone_braclet", "Item_sword" }, "loc04_z2_item_stone_bracelet");
        Assert.True(Points.Checked("loc05_1_firs_ttime"));
        HintLandsOn("zn_01");
        Click("zn_01");
        Refused("Item_sword", "USE_brcelet");
        HintLandsOn("Item_stone_braclet", "USE_brcelet");

        UseOn("Item_stone_braclet", "USE_brcelet");
        Assert.True(Points.Checked("loc05_1_zm05_use_item_brcelet"));
        Assert.False(Has("Item_stone_braclet"));
        Assert.Equal(1f, Alpha("StatueAwake"));
        Assert.NotNull(GameObject.Find("StatueVideo"));
        Assert.False(UI.controlEnabled);
        // 7.5 s covers the statue's video, after which control returns and the close-up is closed.
        Host.RunSeconds(7.5f);
        Assert.True(UI.controlEnabled);
        Assert.Null(UI.UiZoomController.CurrentOpenedZoom);
        HintLandsOn("GO_HO");
        Assert.Empty(Host.Errors);
    }

    // ---- Loc_06 ----

    static void Loc06()
    {
        Loc_06 loc = Scenes.Location<Loc_06>("Loc_06", "audio/music_game");
        Loc_06_z04 shelf = Scenes.Zoom<Loc_06_z04>("Loc_06_z04", loc.transform);
        Transform zones = ZonesOf(shelf);
        shelf._itemPowderPink = ItemPrefab("Item_powder_pink");
        // Each fader is named after its field and starts hidden.
        foreach (string f in new[] { "_scoop", "_pink_powder_1", "_pink_powder_2" }) Build.Set(shelf, f, Fader(f, shelf.transform, 0f));
        // The dust sits on the location, not the shelf, shown at full; the scoop takes it to 0.
        Build.Set(shelf, "_dustLoc", Fader("DustOnLocation", loc.transform));
        Build.Set(shelf, "_powderItembaseZone", Scenes.Zone<ItemBase>("ITEM_powder_pink", zones, 2f, -2f, null, ("_active", false)));
        Scenes.Zone<ActionZoneBase>("USE_z4_scoop", zones, 0f, 0f, shelf.UseScoop, ("_activeItems", Accepts("Item_scoop")),
            ("_disableGamepoints", Ids("loc06_zm04_using_item_scoop")));
        Scenes.Zone<ZoomSwitcher>("zn_04", ZonesOf(loc), -4f, 1f, null, ("_zoom", shelf), ("_cursor", CursorType.Zoom));
        Loc_06_z05 book = Scenes.Zoom<Loc_06_z05>("Loc_06_z05", loc.transform);
        // The zone accepts the spell named "second"; clicking the object of that name selects it.
        Scenes.Zone<ActionZoneBase>("SPELL_memory", ZonesOf(book), 0f, 0f, book.Spell_memory, ("_activeItemsString", Ids("second")));
        Scenes.Zone<ZoomSwitcher>("zn_05", ZonesOf(loc), 4f, 1f, null, ("_zoom", book), ("_cursor", CursorType.Zoom));
        Scenes.Zone<ItemBase>("ITEM_parcel_2", ZonesOf(loc), 0f, -3f, () => loc.ItemParcel2("loc06_item_parcel_2"), ("_item", ItemPrefab("Item_parcel_2")));
    }

    /// <summary>The bracelet parts and the empty bottle taken, the scoop brought from the cellar.</summary>
    static readonly string[] Loc06Start = { "loc06_first_time", "loc06_zm02_item_bracelet_parts", "loc06_zm04_item_empty_bottle", "loc07_zm04_item_scoop" };

    [Fact]
    public void J44_Loc06_TheScoopTakesThePinkPowder_ItComesToTheInventoryAndTheScoopIsKeptForTheGreen_TheMemorySpellLeadsToTheStorybook()
    {
        Enter("Loc_06", Loc06, new[] { "Item_scoop", "Item_key_loc06" }, Loc06Start.Concat(new[] { "loc06_zm05_add_item_second_spell" }).ToArray());
        Host.RegisterScene("Loc_06_mg01", () => Scenes.Location<LocationBase>("Loc_06_mg01", "audio/music_game"));
        Click("zn_04");
        UseOn("Item_scoop", "USE_z4_scoop", 1.2f);
        Assert.True(Points.Checked("loc06_zm04_using_item_scoop"));
        Assert.Equal(InventoryItemState.None, Slot("Item_scoop").Item.State);
        Assert.Equal(0f, Alpha("DustOnLocation"));
        Assert.False(UI.controlEnabled);
        Host.RunSeconds(2.5f);
        Assert.True(Points.Checked("loc06_zm04__item_powder_pink_get"));
        Assert.True(Has("Item_powder_pink"));
        Assert.True(UI.controlEnabled);
        Assert.Null(UI.UiZoomController.CurrentOpenedZoom);

        Click("zn_05");
        // Host.Click with no wait: the spell only needs to be selected before the zone is clicked.
        Host.Click(GameObject.Find("second"));
        Click("SPELL_memory", 2.5f);
        Assert.True(Points.Checked("loc06_zm05_use_spell_second") && !UI.controlEnabled);
        Host.RunSeconds(1f);
        Assert.Equal("Loc_06_mg01", Application.loadedLevelName);
        Assert.Null(UI.UiZoomController.CurrentOpenedZoom);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J44_Loc06_WrongItemRefused_TheScoopsLastUseUsesItUp_HintGoesFromTheShelfToTheParcel()
    {
        // With the green powder already taken, this scoop use is the last one and the scoop leaves
        // the inventory. In J44's first test it stays.
        Enter("Loc_06", Loc06, new[] { "Item_scoop", "Item_key_loc06" }, Loc06Start.Concat(new[] { "loc06_zm05_item_powder_green", "loc06_zm05_item_powder_green_get" }).ToArray());
        HintLandsOn("zn_04");
        Click("zn_04");
        Refused("Item_key_loc06", "USE_z4_scoop");
        HintLandsOn("Item_scoop", "USE_z4_scoop");
        // 3.5 s covers the powder arriving and the scoop being removed.
        UseOn("Item_scoop", "USE_z4_scoop", 3.5f);
        Assert.False(Has("Item_scoop"));
        Assert.True(Has("Item_powder_pink"));
        HintLandsOn("ITEM_parcel_2");
        Assert.Empty(Host.Errors);
    }
}
