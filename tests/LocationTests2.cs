// Locations Loc_07 to Loc_10 and the zoom tools (jobs J45-J49): each scene built with only what its scripts
// touch on the tested path, played through the in-game UI as a player would (clicks, items in hand, hints).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays locations Loc_07 to Loc_10 and the zoom-tool panels end to end. Each test hands Play a
/// scene builder, and Play creates a fresh profile with the chosen gamepoints and inventory, loads
/// a bare "Before" scene and walks into the tested scene through UI.GoTo, so the HUD, inventory and
/// hint controller are already running. Builders such as Loc07 assemble the location, its zooms and
/// the zones the path uses, and set inspector fields by name through Build.Set. Tests then drive
/// the game with Click, Use, Refused, Says and HintPointsAt, each of which advances simulated time,
/// and check gamepoints, held items, fader alphas and the open zoom. OpenTool keeps the tool item's
/// name in the static s_tool so that ToolDone can later check the item is gone.
/// </summary>
public class LocationTests2
{
    /// <summary>
    /// These properties are read again on every use, so after TestHost.Reset or a scene load they
    /// return whichever instance is current at that moment.
    /// </summary>
    static UIController UI { get { return UIController.Instance; } }
    static GamepointManager Points { get { return GamepointManager.Instance; } }
    /// <summary>
    /// Asks GamepointManager whether the named gamepoint is checked.
    /// </summary>
    static bool Done(string point) { return Points.Checked(point); }

    /// <summary>
    /// Overload without a setup step, for scenes whose item prefabs Play and the builder register
    /// themselves.
    /// </summary>
    static void Play(string scene, Action build, string[] items, params string[] points) { Play(null, scene, build, items, points); }

    /// <summary>A new Easy profile (no tutorial) with those gamepoints and items, walking into the scene from another
    /// location, so the in-game UI already runs as in play; setup registers prefabs first.</summary>
    static void Play(Action setup, string scene, Action build, string[] items, params string[] points)
    {
        // Reset runs first and setup second, so setup's registrations are made after the reset and
        // before Prefab looks up item prefabs in the loop below.
        TestHost.Reset();
        setup?.Invoke();
        Profile p = ProfileManager.Instance.CreateNewProfile("Anna");
        p.Difficulty = 1;
        p.LoadDifficilty(DifficultyTypes.Easy);
        p.tutorial = TutorialType.Off;
        // Seeded gamepoints put the profile in the state the test starts from, for example the
        // five fixed-rune points in the portal test.
        p.checkedGamepoints.AddRange(points);
        // Each item gets a prefab under Prefabs/Items before it goes into the inventory with a
        // count of 1.
        foreach (string item in items)
        {
            Prefab(item);
            p.InventoryList.Add(new ProfileInventoryItem(item, 1));
        }
        p.SaveXml();
        ProfileManager.Instance.CurrentProfile = p;
        // The scene under test is only registered here; its builder runs when UI.GoTo loads it.
        Host.RegisterScene(scene, build);
        // This mimics arriving from elsewhere: the bare Before scene loads and runs for a second,
        // GoTo then moves to the tested scene as a player's move would, and 2.5 seconds pass
        // before the test acts.
        Scene("Before");
        Host.LoadScene("Before");
        Host.RunSeconds(1f);
        UI.GoTo(scene);
        Host.RunSeconds(2.5f);
    }

    /// <summary>The item prefab of that name, registered on first use.</summary>
    static UIInventoryItem Prefab(string name)
    {
        string path = "Prefabs/Items/" + name;
        // A builder is registered only when nothing loads at that path yet, so an earlier
        // registration is kept, such as the panel-carrying tool item from OpenTool's setup. The
        // second Load returns the registered object as a UIInventoryItem.
        if (Resources.Load(path) == null) Host.RegisterPrefab(path, () => Scenes.Item(name).gameObject);
        return Resources.Load<UIInventoryItem>(path);
    }

    /// <summary>
    /// Collects the names into a List, the form the list fields in the inspector values take.
    /// </summary>
    static List<string> L(params string[] values) { return values.ToList(); }
    /// <summary>Inspector values of a zone that accepts that item.</summary>
    static (string, object) Takes(string item) { return ("_activeItems", new List<DraggableObjectBase> { Prefab(item) }); }
    /// <summary>Inspector values of an item zone that gives that item once the gamepoint is checked.</summary>
    static (string, object)[] Gives(string item, string after) { return new (string, object)[] { ("_item", Prefab(item)), ("_active", false), ("_enableGamepoints", L(after)) }; }

    /// <summary>
    /// Applies each (field, value) pair by field name through Build.Set, in the order given.
    /// </summary>
    static void Set(object target, params (string field, object value)[] values) { foreach (var v in values) Build.Set(target, v.field, v.value); }
    /// <summary>Hidden sprites the script fades, each named after its field.</summary>
    static void Faders(Component script, params string[] fields) { foreach (string f in fields) Build.Set(script, f, Fader(f, script.transform)); }

    /// <summary>A zone placed after its siblings along a row (scene zones at y 2, zoom zones at the zoom's middle).</summary>
    static T Zone<T>(string name, Transform parent, UnityAction method, params (string, object)[] values) where T : ActionZoneBase
    {
        // X steps by 2 from -6 with the parent's child count, which is read before the zone is
        // made. So the third zone, with two siblings already present, sits at x -2, and the order
        // of calls sets the row. Y is 0 when the parent's parent has a ZoomBase (a zoom's Zones)
        // and 2 otherwise.
        return Scenes.Zone<T>(name, parent, -6f + 2f * parent.childCount, parent.parent.GetComponent<ZoomBase>() ? 0f : 2f, method, values);
    }

    static T Location<T>(string name, out Transform zones) where T : LocationBase
    {
        // Every location gets the same music path, and its child named Zones is returned for the
        // builder to fill.
        T loc = Scenes.Location<T>(name, "audio/music_game");
        zones = loc.transform.Find("Zones");
        return loc;
    }

    static T Zoom<T>(string name, Component loc, out Transform zones) where T : ZoomBase
    {
        // The zoom is made under the location's transform, and its Zones child is handed back
        // through the out parameter.
        T zoom = Scenes.Zoom<T>(name, loc.transform);
        zones = zoom.transform.Find("Zones");
        return zoom;
    }

    /// <summary>
    /// Application.loadedLevelName is the name of the level loaded last.
    /// </summary>
    static void In(string scene) { Assert.Equal(scene, Application.loadedLevelName); }
    /// <summary>
    /// Passes when the zoom controller reports no open zoom.
    /// </summary>
    static void Closed() { Assert.Null(UI.UiZoomController.CurrentOpenedZoom); }

    /// <summary>A sprite with that alpha that the scripts fade in or out.</summary>
    static ObjectFader Fader(string name, Transform parent, float alpha = 0f)
    {
        // A white sprite at the given alpha. At 0 it stays unseen until a script fades it in; at
        // 1, as with Mud or HandleOff, it shows until a script fades it out.
        GameObject go = Build.Object(name, parent);
        Build.Add<SpriteRenderer>(go).color = new Color(1f, 1f, 1f, alpha);
        return Build.Add<ObjectFader>(go);
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so both helpers throw a null reference when the
    /// named object is inactive or missing.
    /// </summary>
    static SpriteRenderer Sprite(string name) { return GameObject.Find(name).GetComponent<SpriteRenderer>(); }
    static float Alpha(string name) { return Sprite(name).color.a; }

    /// <summary>
    /// Made inactive, so GameObject.Find cannot see it until a script activates it; the particle
    /// and portal asserts rely on this.
    /// </summary>
    static GameObject Hidden(string name, Transform parent) { GameObject go = Build.Object(name, parent); go.SetActive(false); return go; }

    /// <summary>A one-step cutscene prefab under that name.</summary>
    static void Cutscene(string name)
    {
        // The factory builds the cutscene only when the prefab is loaded: a single step with a
        // fixed speaker name and text id, plus an Animator in its _anim field.
        Host.RegisterPrefab("Prefabs/Cutscenes/" + name, () =>
        {
            GameObject go = Build.Object(name);
            Build.Add<Cutscene>(go, ("_anim", Build.Add<Animator>(go)),
                ("_cutsceneSteps", new List<Cutscene.CutsceneStep> { new Cutscene.CutsceneStep { CharacterName = "Hero", TextId = "id_Task_01" } }));
            return go;
        });
    }

    /// <summary>A bare location scene to arrive in.</summary>
    static void Scene(string name) { Host.RegisterScene(name, () => Scenes.Location<LocationBase>(name, "audio/music_game")); }

    static void Click(string name, float seconds = 1f)
    {
        // Fails with a message naming the object when no active object has that name. Otherwise it
        // clicks the object and advances simulated time, one second by default, so the click's
        // effects can run.
        GameObject target = GameObject.Find(name);
        Assert.True(target != null, "no active object named " + name);
        Host.Click(target);
        Host.RunSeconds(seconds);
    }

    /// <summary>The inventory item taken in hand, then a click on the zone.</summary>
    static void Use(string item, string zone, float seconds = 1f)
    {
        // Taking the item gets 0.6 seconds before the check that it is the object in hand. The
        // zone click then gets its own wait, which some tests shorten to check a state
        // mid-sequence.
        Click(item, 0.6f);
        Assert.Equal(item, UI.UIInventoryController.CurrentPickedObject.name);
        Click(zone, seconds);
    }

    /// <summary>
    /// True when any inventory slot holds an item of that name.
    /// </summary>
    static bool Held(string item) { return UI.UIInventoryController._slots.Any(s => s.Item != null && s.Item.name == item); }

    /// <summary>
    /// Reads the speech bubble's Text from the object named BBTText; this throws a null reference
    /// when no such active object exists.
    /// </summary>
    static string Bubble() { return GameObject.Find("BBTText").GetComponent<Text>().text; }
    /// <summary>
    /// The text for that key in SmartLocalization's current language, so asserts compare against
    /// whatever language is loaded.
    /// </summary>
    static string Line(string key) { return SmartLocalization.LocalizationManager.languageManager.GetTextValue(key); }

    /// <summary>A click on the zone with empty hands shows that line of the language data.</summary>
    static void Says(string zone, string key)
    {
        // The bubble must show exactly that key's text after Click's one-second wait.
        Click(zone);
        Assert.Equal(Line(key), Bubble());
    }

    /// <summary>A wrong item used on the zone flies back to its slot with the wrong-item bubble.</summary>
    static void Refused(string item, string zone)
    {
        // The 1.2-second wait lets the rejected item return. After it, nothing is in hand, the
        // item's state is None, and the bubble shows one of the lines id_ShowWrongItemBBT_1 to _5,
        // any of which passes.
        Use(item, zone, 1.2f);
        Assert.Null(UI.UIInventoryController.CurrentPickedObject);
        Assert.Equal(InventoryItemState.None, GameObject.Find(item).GetComponent<UIInventoryItem>().State);
        Assert.Contains(Bubble(), Enumerable.Range(1, 5).Select(i => Line("id_ShowWrongItemBBT_" + i)));
    }

    /// <summary>The hint button pressed once charged: markers land on each target (item, spell or zone).</summary>
    internal static void HintPointsAt(params string[] targets)
    {
        // Moving the last hint time back by 60 seconds makes the button charged. One frame runs
        // before the click so the controller sees the change.
        UIHintController.Instance._lastHintTime -= TimeSpan.FromSeconds(60);
        Host.RunFrames(1);
        // 3.2 seconds pass after the press before the markers are checked.
        Click("ButtonHint", 3.2f);
        // Each target needs an active HintMarker(Clone) directly under the HUD within 0.01 units
        // of it in x and y; z is not compared. With no targets the loop checks nothing, and the
        // caller checks the bubble instead.
        foreach (string target in targets)
        {
            Vector3 at = GameObject.Find(target).transform.position;
            Assert.Contains(UI.Hud.transform.Cast<Transform>(), m => m.name == "HintMarker(Clone)" && m.gameObject.activeSelf
                && Mathf.Abs(m.position.x - at.x) < 0.01f && Mathf.Abs(m.position.y - at.y) < 0.01f);
        }
    }

    // ---- J45 Loc_07, the cellar ----

    static void Loc07()
    {
        // The cellar: a torch spell zone, the hook, a lit-torch zone, the switch to the
        // hidden-object scene, and two zooms opened from the location's row.
        Loc_07 loc = Location<Loc_07>("Loc_07", out Transform zones);
        // The same particle and globe objects go into both the location and zm_03, so the test can
        // find either script's changes by name.
        GameObject particles = Hidden("HOparticles", loc.transform), globe = Build.Object("GlobeClosed", loc.transform);
        Set(loc, ("_HOparticles", particles), ("globe_close", globe));
        // This zone accepts the spell named first and is disabled once loc07_use_spell_first is
        // checked.
        Zone<ActionZoneBase>("SPELL_torch", zones, loc.UseSpellTorch, ("_activeItemsString", L("first")), ("_disableGamepoints", L("loc07_use_spell_first")));
        Zone<ItemBase>("Item_hook", zones, loc.Item_hook, Gives("Item_long_hook", "loc07_use_spell_first"));
        Zone<ActionZoneBase>("USE_item_lit_torch", zones, () => loc.UseItemTorch("Item_lit_torch"), Takes("Item_lit_torch"));
        // Go_HO starts inactive, the globe-part point enables it, and loc07_HO_WIN disables it
        // again, which the first test checks after the return.
        Zone<LocationSwitcher>("Go_HO", zones, null, ("_locationName", "Loc_07_HO"), ("_active", false),
            ("_enableGamepoints", L("loc07_zm03_use_globe_part")), ("_disableGamepoints", L("loc07_HO_WIN")));
        Loc_07_zm_03 globeZoom = Zoom<Loc_07_zm_03>("zm_03", loc, out Transform globeZones);
        Set(globeZoom, ("_hoParticles", particles), ("globe_close", globe));
        // The globe zoom's zone takes Item_globe_part and calls UseItemGlodeKey with that name.
        Zone<ActionZoneBase>("Use_item_globe_part", globeZones, () => globeZoom.UseItemGlodeKey("Item_globe_part"), Takes("Item_globe_part"));
        // Each ZoomSwitcher is made after its zoom so that it can point at it.
        Zone<ZoomSwitcher>("zn_03", zones, null, ("_zoom", globeZoom));
        Loc_07_zm_04 shelf = Zoom<Loc_07_zm_04>("zm_04", loc, out _);
        // The shelf zoom's _Stonesprite is a SpriteRenderer added to the zoom's own object.
        Set(shelf, ("_Stonesprite", Build.Add<SpriteRenderer>(shelf.gameObject)));
        Zone<ZoomSwitcher>("zn_04", zones, null, ("_zoom", shelf));
        // The chest key prefab is registered here because no zone this builder makes hands it out;
        // the test gets it from ItemClick after the hidden-object win.
        Prefab("Item_camp_chest_key_loc08");
        // Loc_07_HO is a bare scene; the test checks the win gamepoint itself instead of playing
        // it.
        Scene("Loc_07_HO");
    }

    [Fact]
    public void J45_Loc07_TheGlobePartOpensTheHiddenObjectScene_ItsWinGivesTheChestKeyOnReturn()
    {
        // No gamepoints are seeded, and entering checks loc07_first_time.
        Play("Loc_07", Loc07, new[] { "Item_globe_part" });
        Assert.True(Done("loc07_first_time"));
        Click("zn_03");
        // Only 0.5 seconds pass, so the checks run while control is still taken away.
        Use("Item_globe_part", "Use_item_globe_part", 0.5f);
        Assert.True(Done("loc07_zm03_use_globe_part") && !Held("Item_globe_part") && !UI.controlEnabled);
        // After 2.8 more seconds the zoom has closed, the particles show and the closed globe is
        // gone.
        Host.RunSeconds(2.8f);
        Closed();
        Assert.True(GameObject.Find("HOparticles") && !GameObject.Find("GlobeClosed"));

        // The globe-part point has enabled Go_HO, and the click loads Loc_07_HO. The test then
        // checks loc07_HO_WIN_Add_Item_key directly instead of playing the scene.
        Click("Go_HO", 2.5f);
        In("Loc_07_HO");
        Points.Check("loc07_HO_WIN_Add_Item_key");
        // Three seconds after returning, the particles are gone and the closed globe is back.
        // ItemClick is not made by this builder and is clicked by name.
        UI.GoTo("Loc_07");
        Host.RunSeconds(3f);
        Assert.True(!GameObject.Find("HOparticles") && GameObject.Find("GlobeClosed"));
        Click("ItemClick", 1.5f);
        // The click on ItemClick checks loc07_HO_WIN and gives the chest key.
        Assert.True(Done("loc07_HO_WIN") && Held("Item_camp_chest_key_loc08"));
        // loc07_HO_WIN is in Go_HO's disable list, so the switcher is inactive now.
        Assert.False(GameObject.Find("Go_HO").GetComponent<LocationSwitcher>().Active);
        // Each test ends by requiring Host.Errors to be empty.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J45_Loc07_WrongItemAndEmptyHandsRefused_HintLeadsFromTheTorchSpellToTheHook()
    {
        // loc01_cs01 is seeded here and in the light shield test, the other test that uses the
        // spell first.
        Play("Loc_07", Loc07, new[] { "Item_globe_part" }, "loc01_cs01");
        HintPointsAt("first", "SPELL_torch");
        // Neither the wrong item nor empty hands check loc07_item_lit_torch.
        Refused("Item_globe_part", "USE_item_lit_torch");
        Says("USE_item_lit_torch", "bbt_loc07_useTorch");
        Assert.False(Done("loc07_item_lit_torch"));

        // Selecting the spell first and then clicking its zone checks loc07_use_spell_first and
        // leaves nothing in hand.
        Click("first", 0.1f);
        Click("SPELL_torch", 1.7f);
        Assert.True(Done("loc07_use_spell_first") && UI.UIInventoryController.CurrentPickedObject == null);
        // That point has enabled Item_hook, so the next hint marks it.
        HintPointsAt("Item_hook");
        Click("Item_hook", 1.5f);
        Assert.True(Done("loc07_item_long_hook") && Held("Item_long_hook"));

        // The empty bottle is in the other close-up, the full one not yet taken: the shelf has nothing to hint.
        foreach (string point in new[] { "loc07_item_lit_torch", "loc07_zm04_item_scoop", "loc07_zm04_use_powder_pink", "loc07_zm04_use_powder_green", "loc07_zm02_use_item_empty_bottle" })
            Points.Check(point);
        // With these points checked and the shelf zoom open, the hint marks nothing, and the test
        // compares the bubble with the id_close_zoom line instead.
        Click("zn_04");
        HintPointsAt();
        Assert.Equal(Line("id_close_zoom"), Bubble());
        Assert.Empty(Host.Errors);
    }

    // ---- J46 Loc_08, the rune hall, and Loc_08_1 behind its portal ----

    static void Loc08()
    {
        // The fields Portal, PortalPS1 and PortalPS2 each get an inactive object of the same name.
        // The portal test expects all three to be active after the fixed runes.
        Loc_08 loc = Location<Loc_08>("Loc_08", out Transform zones);
        foreach (string name in new[] { "Portal", "PortalPS1", "PortalPS2" }) Build.Set(loc, name, Hidden(name, loc.transform));
        // GO_loc_08_1 is a plain action zone whose method plays the teleport effect towards
        // Loc_08_1. It starts inactive, and loc08_runes_win enables it.
        GameObject teleport = Build.Object("Teleport", loc.transform);
        Build.Add<Animator>(teleport);
        TeleportEffect effect = Build.Add<TeleportEffect>(teleport);
        Zone<ActionZoneBase>("GO_loc_08_1", zones, () => effect.Play("Loc_08_1"), ("_active", false), ("_enableGamepoints", L("loc08_runes_win")));
        // The first test uses zn_01 only as a hint target, and z1 gets no fields here.
        Zone<ZoomSwitcher>("zn_01", zones, null, ("_zoom", Zoom<Loc_08_z1>("z1", loc, out _)));
        Loc_08_z3 bag = Zoom<Loc_08_z3>("z3", loc, out Transform bagZones);
        Zone<ItemBase>("ITEM_card", bagZones, bag.ITEM_card, ("_item", Prefab("Item_card")));
        Zone<ItemBase>("ITEM_z3_key", bagZones, bag.ITEM_key, ("_item", Prefab("Item_key_loc_08")));
        // The fishing-set zone is also the bag's _bagzone field, and the first test expects it
        // gone once the rune page is given.
        Build.Set(bag, "_bagzone", Zone<ActionZoneBase>("USE_fishing_set", bagZones, () => bag.UseItemFishingSet("Item_fishing_set"),
            Takes("Item_fishing_set")).gameObject);
        Zone<ActionZoneBase>("USE_item_brush", bagZones, () => bag.UseItemBrush("Item_bursh_loc08"), Takes("Item_bursh_loc08"));
        // Mud starts at alpha 1, so the brush can fade it to 0 while _itmBrush goes from 0 to 1.
        Build.Set(bag, "_mud", Fader("Mud", bag.transform, 1f));
        Faders(bag, "_itmBrush");
        // _itemAdd is the rune page the fishing set brings up, and _emptyItembaseZone is an extra
        // ItemBase on a RunePageFrom child.
        Set(bag, ("_itemAdd", Prefab("Item_paper_rune_4")), ("_emptyItembaseZone", Build.Add<ItemBase>(Build.Object("RunePageFrom", bag.transform))));
        Zone<ZoomSwitcher>("zn_03", zones, null, ("_zoom", bag));
        // Loc_08_1 is registered so the teleport can load it; its builder runs only on that load.
        Host.RegisterScene("Loc_08_1", Loc081);
    }

    static void Loc081()
    {
        Loc_08_1 loc = Location<Loc_08_1>("Loc_08_1", out Transform zones);
        // The portal test expects loc08_1_wow_moment to be checked after both cutscenes are
        // skipped.
        Build.Set(loc, "_afterWowMomentGamepoint", "loc08_1_wow_moment");
        Zone<ItemBase>("ITEM_wretched_key", zones, () => loc.ItemWretchetKey("loc08_1_item_wretched_key"), ("_item", Prefab("Item_wretched_key")));
        loc_08_1_zm01 tent = Zoom<loc_08_1_zm01>("zm01", loc, out Transform tentZones);
        // The fuse zone built inside this call is also the tent's _itemFuse, and it gives
        // Item_fuse_loc_10 once loc08_1_z1_use_wrench is checked.
        Build.Set(tent, "_itemFuse", Zone<ItemBase>("ITEM_fuse", tentZones, tent.ITEM_fuse, Gives("Item_fuse_loc_10", "loc08_1_z1_use_wrench")));
        // One plug fader at alpha 1 in the tent's list, which the test expects to reach 0 after
        // the wrench.
        Build.Set(tent, "obj_zm_1_plugs", new List<ObjectFader> { Fader("Plug", tent.transform, 1f) });
        Zone<ActionZoneBase>("Use_item_wrench_2", tentZones, tent.UseItemWrench, Takes("Item_wrench_2"));
        Zone<ZoomSwitcher>("zn_01", zones, null, ("_zoom", tent));
        // Both cutscene prefabs are registered, and the portal test skips two cutscenes after the
        // first teleport.
        Cutscene("Veronica_Shadow");
        Cutscene("loc_8_dialog");
    }

    [Fact]
    public void J46_Loc08_HintFirstAtTheFountain_TheBagRefusesEmptyHands_ItsFishingSetGivesRunePage4_ItClosesOnceAllIsTaken()
    {
        // The bag test holds the fishing set and the brush, and it seeds the rune page 3 point.
        Play("Loc_08", Loc08, new[] { "Item_fishing_set", "Item_bursh_loc08" }, "loc08_zm03_item_paper_rune_3");
        // Entering with that point already checks loc08_deactive_mg.
        Assert.True(Done("loc08_deactive_mg"));
        HintPointsAt("zn_01");
        Click("zn_03");
        // Empty hands on the fishing-set zone bring up its own line, not a wrong-item line.
        Says("USE_fishing_set", "bbt_loc08_zm03_useFishingSet");
        Use("Item_bursh_loc08", "USE_item_brush");
        // Within Use's one second the brush fades Mud from 1 to 0 and _itmBrush from 0 to 1.
        Assert.True(Done("loc08_zm03_use_brush") && Alpha("Mud") == 0f && Alpha("_itmBrush") == 1f);
        Click("ITEM_card", 1.5f);
        Click("ITEM_z3_key", 1.5f);
        Assert.True(Done("loc08_zm03_item_card") && Done("loc08_zm03_item_key_loc_08") && Held("Item_card") && Held("Item_key_loc_08"));
        // 0.5 seconds after the fishing set is used it is gone but the page is not yet held. 1.8
        // seconds later Item_paper_rune_4 is held and its point is checked.
        Use("Item_fishing_set", "USE_fishing_set", 0.5f);
        Assert.True(Done("loc08_zm03_use_item_fishing_set") && !Held("Item_fishing_set") && !Held("Item_paper_rune_4"));
        Host.RunSeconds(1.8f);
        Assert.True(Held("Item_paper_rune_4") && Done("loc08_zm03_use_paper_rune_get"));
        // The zoom stays open briefly after the last take and closes within one more second.
        Assert.Null(GameObject.Find("USE_fishing_set"));
        Assert.NotNull(UI.UiZoomController.CurrentOpenedZoom);
        Host.RunSeconds(1f);
        Closed();
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J46_Loc08_FixedRunesOpenThePortal_TheFirstTeleportPlaysTheCutscenes_Loc08_1GivesTheFuseForTheWrench()
    {
        // Builds loc08_zm02_fix_rune1 to loc08_zm02_fix_rune5 and adds loc08_start_mg,
        // loc08_win_mg and loc08_after_death.
        string[] points = Enumerable.Range(1, 5).Select(i => "loc08_zm02_fix_rune" + i).Concat(new[] { "loc08_start_mg", "loc08_win_mg", "loc08_after_death" }).ToArray();
        Play("Loc_08", Loc08, new[] { "Item_wrench_2", "Item_card" }, points);
        // With those points seeded, entering shows the portal objects and checks loc08_runes_win,
        // and the pathfinder finds Loc_08_1 available.
        Assert.True(GameObject.Find("Portal") && GameObject.Find("PortalPS1") && GameObject.Find("PortalPS2"));
        Assert.True(Done("loc08_runes_win") && UI.pathfind.CheckLocationAvaliable("Loc_08_1"));
        // The pathfinder names GO_loc_08_1 as the zone from Loc_08 to Loc_08_1 and GO_loc_08 as
        // the zone back.
        Assert.Equal("GO_loc_08_1", UI.pathfind.GetPathfindingZoneName("Loc_08", "Loc_08_1"));
        Assert.Equal("GO_loc_08", UI.pathfind.GetPathfindingZoneName("Loc_08_1", "Loc_08"));
        // Half a second after the click, Loc_08_1 has loaded.
        Click("GO_loc_08_1", 0.5f);
        In("Loc_08_1");
        // Two skips end the two cutscenes. Afterwards the wow-moment point is checked, Loc_10 is
        // available, control is back and the profile's task id is id_Task_07.
        Click("ButtonCutsceneSkip");
        Click("ButtonCutsceneSkip");
        Assert.True(Done("loc08_1_wow_moment") && UI.pathfind.CheckLocationAvaliable("Loc_10") && UI.controlEnabled);
        Assert.Equal("id_Task_07", ProfileManager.Instance.CurrentProfile.currentTaskId);

        HintPointsAt("ITEM_wretched_key");
        Click("ITEM_wretched_key", 1.5f);
        Assert.True(Done("loc08_1_item_wretched_key") && Held("Item_wretched_key"));
        HintPointsAt("zn_01");
        Click("zn_01");
        // The renderer is taken while the plug is still findable, so its alpha can be read after
        // the wrench.
        SpriteRenderer plug = Sprite("Plug");
        // The card is refused before the wrench is used on the same zone.
        Refused("Item_card", "Use_item_wrench_2");
        Use("Item_wrench_2", "Use_item_wrench_2", 0.5f);
        Assert.True(Done("loc08_1_z1_use_wrench") && !Held("Item_wrench_2"));
        // Two seconds after the wrench the plug is at alpha 0, the fuse and lamp points are
        // checked, the fuse is held and the zoom has closed.
        Host.RunSeconds(2f);
        Assert.Equal(0f, plug.color.a);
        Assert.True(Done("loc08_1_z1_item_fuse_2") && Done("loc08_1_z1_lamp_get") && Held("Item_fuse_loc_10"));
        Closed();
        Assert.Empty(Host.Errors);
    }

    // ---- J47 Loc_09, the courtyard ----

    static void Loc09()
    {
        Loc_09 loc = Location<Loc_09>("Loc_09", out Transform zones);
        // _HOparticles starts inactive, and after the win the test expects it not to be found.
        Build.Set(loc, "_HOparticles", Hidden("HOparticles", loc.transform));
        Zone<ZoomSwitcher>("zn_01", zones, null, ("_zoom", Zoom<Loc_09_zm01>("zm01", loc, out _)));
        Loc_09_zm02 window = Zoom<Loc_09_zm02>("zm02", loc, out Transform windowZones);
        // _itmKey and _OpenWindow start at alpha 0, and using the key brings _OpenWindow to 1.
        Faders(window, "_itmKey", "_OpenWindow");
        Zone<ActionZoneBase>("USE_window_key", windowZones, () => window.UseItem("Item_window_key"), Takes("Item_window_key"));
        Zone<ZoomSwitcher>("zn_02", zones, null, ("_zoom", window));
        // Loc_09_HO is the bare scene the window key leads to, and the hook prefab is registered
        // for ItemClick's reward after the win.
        Scene("Loc_09_HO");
        Prefab("Item_fishing_hook");
    }

    [Fact]
    public void J47_Loc09_HintLeadsToTheWindow_WrongItemAndEmptyHandsRefused_ItsKeyOpensTheHiddenObjectScene_ItsWinGivesTheHook()
    {
        // Two points from elsewhere are seeded: the master key in zm01 and the window key from the
        // parcel tool.
        Play("Loc_09", Loc09, new[] { "Item_card", "Item_window_key" }, "loc09_zm01_item_master_key", "zt_parcel_item_window_key");
        Assert.True(Done("loc09_first_time"));
        HintPointsAt("zn_02");
        Click("zn_02");
        // Inside the zoom the hint marks both the held key and the zone it goes to.
        HintPointsAt("Item_window_key", "USE_window_key");
        Refused("Item_card", "USE_window_key");
        // Empty hands here bring up the line loc03_zm04_UseBoothKey_none.
        Says("USE_window_key", "loc03_zm04_UseBoothKey_none");
        Assert.False(Done("loc09_zm02_use_item_window_key"));
        // The renderer is taken before the key is used. After 0.3 seconds control is off, and 0.8
        // seconds later the open window is at alpha 1.
        SpriteRenderer open = Sprite("_OpenWindow");
        Use("Item_window_key", "USE_window_key", 0.3f);
        Assert.True(Done("loc09_zm02_use_item_window_key") && !Held("Item_window_key") && !UI.controlEnabled);
        Host.RunSeconds(0.8f);
        Assert.Equal(1f, open.color.a);
        // Two more seconds see Loc_09_HO loaded.
        Host.RunSeconds(2f);
        In("Loc_09_HO");

        // The win point is checked directly. Three seconds after returning the particles are gone,
        // and ItemClick gives Item_fishing_hook and checks loc05_1_item_fishing_root.
        Points.Check("loc09_HO1_WIN");
        UI.GoTo("Loc_09");
        Host.RunSeconds(3f);
        Assert.Null(GameObject.Find("HOparticles"));
        Click("ItemClick", 1.5f);
        Assert.True(Done("loc05_1_item_fishing_root") && Held("Item_fishing_hook"));
        Assert.Empty(Host.Errors);
    }

    // ---- J48 Loc_10, the rails and the ending ----

    static void Loc10()
    {
        // The lamp zoom gets faders for its lights, prisms, handle and hammer, its gamepoint
        // names, and _loc10 pointing back to the location.
        Loc_10 loc = Location<Loc_10>("Loc_10", out Transform zones);
        Loc_10_zm01 lamp = Zoom<Loc_10_zm01>("zm01", loc, out Transform lampZones);
        Faders(lamp, "_fadeInObject1ight1", "_fadeInObjectPrisms", "_fadeInSmallLightLeft", "_HandleOn", "_itmHammer_loc");
        // _HandleOff starts at alpha 1; the handle test expects it gone after the click and
        // _itmHammer_loc at 1.
        Set(lamp, ("_HandleOff", Fader("HandleOff", lamp.transform, 1f)), ("_useItemPrismsGamepoint", "loc10_zm01_use_item_prisms"),
            ("_useItemFuseGamepoint", "loc10_zm01_use_item_fuse"), ("_gamepointClickHandle", "loc10_zm01_click_handle"), ("_loc10", loc));
        Zone<ActionZoneBase>("Use_item_prism", lampZones, () => lamp.UseItemPrisms("Item_prisms"), Takes("Item_prisms"));
        Zone<ActionZoneBase>("Use_item_fuse", lampZones, () => lamp.UseItemFuse("Item_fuse_loc_10"), Takes("Item_fuse_loc_10"));
        // Click_handle starts inactive and is enabled by loc10_mg_win.
        Zone<ActionZoneBase>("Click_handle", lampZones, lamp.ClickHandle, ("_active", false), ("_enableGamepoints", L("loc10_mg_win")));
        // The switcher zn_1 is also the location's _zoom field; the lamp test expects zm01 open
        // straight after returning from Loc_10_MG.
        Build.Set(loc, "_zoom", Zone<ZoomSwitcher>("zn_1", zones, null, ("_zoom", lamp)));

        Loc_10_zm03 rails = Zoom<Loc_10_zm03>("zm03", loc, out Transform railZones);
        Faders(rails, "_fadeInObjectLever", "_fadeInObjectBolt");
        Set(rails, ("_useItemLeverGamepoint", "loc10_zm03_use_item_rail_lever"), ("_useItemBolt1Gamepoint", "loc10_zm03_use_item_bolts"));
        Zone<ActionZoneBase>("Use_rail_lever", railZones, () => rails.UseItemRailLever("Item_rail_lever"), Takes("Item_rail_lever"));
        Zone<ActionZoneBase>("Use_bolts", railZones, () => rails.UseItemBolt("Item_bolts"), Takes("Item_bolts"));
        // Click_lever is enabled by the bolts point, so the lever click comes after both items are
        // used.
        Zone<ActionZoneBase>("Click_lever", railZones, rails.ClickLever, ("_active", false), ("_enableGamepoints", L("loc10_zm03_use_item_bolts")));
        Zone<ZoomSwitcher>("zn_3", zones, null, ("_zoom", rails));
        // CliffHanger is the cutscene the rails test skips, and Loc_10_MG the bare scene the lamp
        // items load.
        Cutscene("CliffHanger");
        Scene("Loc_10_MG");
    }

    [Fact]
    public void J48_Loc10_LeverAndBoltsSwitchTheRails_TheCliffhangerEndsInTheEndDialog_AgainOnEveryReturn()
    {
        Play("Loc_10", Loc10, new[] { "Item_rail_lever", "Item_bolts" });
        // Entering with nothing seeded checks loc10_first_time, and Loc_10 is available to the
        // pathfinder.
        Assert.True(Done("loc10_first_time") && UI.pathfind.CheckLocationAvaliable("Loc_10"));
        Click("zn_3");
        // Lever and bolts each use the default one-second wait; after both, neither item is held.
        Use("Item_rail_lever", "Use_rail_lever");
        Assert.True(Done("loc10_zm03_use_item_rail_lever") && Alpha("_fadeInObjectLever") == 1f);
        Use("Item_bolts", "Use_bolts");
        Assert.True(Done("loc10_zm03_use_item_bolts") && !Held("Item_rail_lever") && !Held("Item_bolts"));
        // The lever click checks the rails point and takes control away. After 1.6 seconds the
        // zoom is closed and the cutscene skip button is there.
        Click("Click_lever", 0.5f);
        Assert.True(Done("loc10_zm03_rails_switch") && !UI.controlEnabled);
        Host.RunSeconds(1.6f);
        Closed();
        Click("ButtonCutsceneSkip");
        // Skipping leaves EndDialog's CanvasGroup at alpha 1.
        Assert.Equal(1f, GameObject.Find("EndDialog").GetComponent<CanvasGroup>().alpha);

        // Three seconds after coming back to Loc_10 the skip button is there again.
        UI.GoTo("Loc_10");
        Host.RunSeconds(3f);
        Assert.NotNull(GameObject.Find("ButtonCutsceneSkip"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J48_Loc10_WrongItemRefused_PrismsAndFuseInEitherOrderStartTheMinigame_ItsWinReopensTheZoomForTheHandle()
    {
        // The prism point from Loc_09 is seeded, and the card, prisms and fuse are held.
        Play("Loc_10", Loc10, new[] { "Item_card", "Item_prisms", "Item_fuse_loc_10" }, "loc09_zm03_item_prism");
        HintPointsAt("zn_1");
        Click("zn_1");
        HintPointsAt("Item_prisms", "Use_item_prism");
        Refused("Item_card", "Use_item_prism");
        // The fuse goes in first and the scene stays Loc_10, so the fuse alone does not load the
        // next scene.
        Use("Item_fuse_loc_10", "Use_item_fuse");
        Assert.True(Done("loc10_zm01_use_item_fuse") && Application.loadedLevelName == "Loc_10");
        // 2.5 seconds after the prisms are added, Loc_10_MG has loaded.
        Use("Item_prisms", "Use_item_prism", 2.5f);
        Assert.True(Done("loc10_zm01_use_item_prisms"));
        In("Loc_10_MG");

        // The win point is checked directly. 3.5 seconds after returning, loc10_item_droped is
        // checked and zm01 is open without a click.
        Points.Check("loc10_mg_win");
        UI.GoTo("Loc_10");
        Host.RunSeconds(3.5f);
        Assert.True(Done("loc10_item_droped"));
        Assert.Equal("zm01", UI.UiZoomController.CurrentOpenedZoom.name);
        // The handle click removes HandleOff and brings _itmHammer_loc to 1, and half a second
        // later the zoom closes.
        Click("Click_handle", 0.7f);
        Assert.True(Done("loc10_zm01_click_handle") && !GameObject.Find("HandleOff") && Alpha("_itmHammer_loc") == 1f);
        Host.RunSeconds(0.5f);
        Closed();
        Assert.Empty(Host.Errors);
    }

    // ---- J49 the zoom tools ----

    static string s_tool;

    /// <summary>Opens panel T (built by zones) by a click on its tool item, first in the inventory, in a bare location.</summary>
    static void OpenTool<T>(Action<T, Transform> zones, string[] items, params string[] points) where T : ZoomBase
    {
        // The tool item is named Item_ plus the panel's class name, and s_tool keeps that name for
        // ToolDone.
        s_tool = "Item_" + typeof(T).Name;
        // Play runs this setup before its item loop, so Prefab finds the tool item already
        // registered and keeps it. The factory builds the panel as a ZoomTool zoom with no parent,
        // lets the caller add zones under its Zones child, and makes the item with the panel. The
        // tool item comes first in the inventory, followed by the extra items.
        Play(() => Host.RegisterPrefab("Prefabs/Items/" + s_tool, () =>
        {
            T panel = Scenes.Zoom<T>(typeof(T).Name, null, ZoomType.ZoomTool);
            zones(panel, panel.transform.Find("Zones"));
            return Scenes.Item(s_tool, panel).gameObject;
        }), "Tools", () => Scenes.Location<LocationBase>("Tools", "audio/music_game"), new[] { s_tool }.Concat(items).ToArray(), points);
        // Clicking the tool item opens a clone of the panel, named after the class plus (Clone).
        Click(s_tool);
        Assert.Equal(typeof(T).Name + "(Clone)", UI.UiZoomController.CurrentOpenedZoom.name);
    }

    /// <summary>The panel's last zone clicked (if any): its gamepoint checked, the panel closed, the reward held, the tool item gone.</summary>
    static void ToolDone(string zone, string point, string reward)
    {
        // With a null zone, as for the Swiss knife, nothing is clicked and the point must already
        // be checked. After one second the panel must be closed, the reward held, the tool item
        // gone and control back.
        if (zone != null) Click(zone, 0.1f);
        Assert.True(Done(point));
        Host.RunSeconds(1f);
        Closed();
        Assert.True(Held(reward) && !Held(s_tool) && UI.controlEnabled);
        Assert.Empty(Host.Errors);
    }

    /// <summary>The item used in the panel: its gamepoint checked, the item gone, that sprite faded in.</summary>
    static void ToolUses(string item, string zone, string point, string fader)
    {
        // After Use's one-second wait the fader must already be at alpha 1.
        Use(item, zone);
        Assert.True(Done(point) && !Held(item) && Alpha(fader) == 1f);
    }

    /// <summary>
    /// A disabled Animator on the panel; the glass cutter test expects using the cutter to enable
    /// it.
    /// </summary>
    static Animator Off(ZoomBase panel) { Animator a = Build.Add<Animator>(panel.gameObject); a.enabled = false; return a; }

    /// <summary>A piece the panel drags with the mouse: a sprite tagged DragObject on the zoom layer, a zone for hints.</summary>
    static ObjectFader Piece(string name, Transform parent)
    {
        // The piece is also an action zone in the row so the hint can mark it. DragAndDrop starts
        // with Active true, and the fader is returned for fields that take one.
        GameObject piece = Zone<ActionZoneBase>(name, parent, null).gameObject;
        piece.tag = "DragObject";
        Build.Add<SpriteRenderer>(piece);
        Build.Add<DragAndDrop>(piece, ("Active", true));
        return Build.Add<ObjectFader>(piece);
    }

    [Fact]
    public void J49_Parcel01_TheGlassCutterCutsIt_TheFishGemIsTaken()
    {
        OpenTool<ZT_Parcel_01>((t, z) =>
        {
            // The fish sprite starts at alpha 1.
            Set(t, ("_animator", Off(t)), ("_itemFish", Fader("Fish", t.transform, 1f)));
            Zone<ActionZoneBase>("USE_glassCutter", z, t.UseGlassCutter, Takes("Item_glass_cutter"));
            Zone<ItemBase>("ITEM_fish_gem_1", z, t.Item_fish_gem, Gives("Item_fish_gem", "zt_parcel_use_glass_cutter"));
        }, new[] { "Item_glass_cutter" }, "loc04_z5_item_glass_cutter");
        HintPointsAt("Item_glass_cutter", "USE_glassCutter");
        // 0.2 seconds after the use, control is off and the animator is enabled. Half a second
        // later the gem zone is clicked by ToolDone.
        Use("Item_glass_cutter", "USE_glassCutter", 0.2f);
        Assert.True(Done("zt_parcel_use_glass_cutter") && !Held("Item_glass_cutter") && !UI.controlEnabled);
        Assert.True(GameObject.Find("ZT_Parcel_01(Clone)").GetComponent<Animator>().enabled);
        Host.RunSeconds(0.5f);
        ToolDone("ITEM_fish_gem_1", "zt_parcel_item_fish_gem", "Item_fish_gem");
    }

    [Fact]
    public void J49_Parcel02_TheDiamondRingCutsIt_TheHintedWindowKeyIsTakenThenTheFishingSetClosesIt()
    {
        // The fishing line zone and the window key zone are both enabled by the diamond ring
        // point.
        OpenTool<ZT_Parcel_02>((t, z) =>
        {
            Build.Set(t, "_animator", Off(t));
            Faders(t, "_glassHole", "_holeOver");
            Zone<ActionZoneBase>("USE_diamond_ring", z, () => t.UseDiamondRing("Item_diamond_ring"), Takes("Item_diamond_ring"));
            Zone<ItemBase>("ITEM_fishing_line", z, t.ItemFishingSet, Gives("Item_fishing_set", "zt_parcel_use_diamond_ring"));
            Zone<ItemBase>("ITEM_window_key", z, t.ItemWindowKey, Gives("Item_window_key", "zt_parcel_use_diamond_ring"));
        }, new[] { "Item_diamond_ring" });
        ToolUses("Item_diamond_ring", "USE_diamond_ring", "zt_parcel_use_diamond_ring", "_glassHole");
        // The window key is taken first and the panel stays open; taking the fishing set then
        // closes it.
        HintPointsAt("ITEM_window_key");
        Click("ITEM_window_key", 1.5f);
        Assert.True(Done("zt_parcel_item_window_key") && Held("Item_window_key"));
        Assert.NotNull(UI.UiZoomController.CurrentOpenedZoom);
        ToolDone("ITEM_fishing_line", "zt_parcel_item_fishing_set", "Item_fishing_set");
    }

    [Fact]
    public void J49_Parcel03_TheRawDiamondFitsIt_TheWrenchIsTaken()
    {
        OpenTool<ZT_Parcel_03>((t, z) =>
        {
            // The diamond group starts at alpha 0 and is faded in by the use; the wrench fader is
            // also made at alpha 0.
            Faders(t, "_fadeInObjectDiamondGroup", "_fadeOutObjectWrench");
            Set(t, ("_animator", Off(t)), ("_useItemdiamondGamepoint", "zt_use_item_raw_diamond"));
            Zone<ActionZoneBase>("Use_raw_diamond", z, () => t.UseItemRawDiamond("Item_raw_diamond"), Takes("Item_raw_diamond"));
            // Item_wrench_2 names both the zone and the reward item it gives.
            Zone<ItemBase>("Item_wrench_2", z, () => t.ItemWrench("zt_item_wrench_2"), Gives("Item_wrench_2", "zt_use_item_raw_diamond"));
        }, new[] { "Item_raw_diamond" });
        ToolUses("Item_raw_diamond", "Use_raw_diamond", "zt_use_item_raw_diamond", "_fadeInObjectDiamondGroup");
        ToolDone("Item_wrench_2", "zt_item_wrench_2", "Item_wrench_2");
    }

    [Fact]
    public void J49_Sledgehammer_TheHandleFitsTheHead_TheHammerIsTaken()
    {
        OpenTool<ZT_Sledgehammer>((t, z) =>
        {
            Faders(t, "_fadeInObjectHandle", "_fadeOutObjectHHead");
            // The handle point is set by field so the hammer zone, enabled by the same point,
            // wakes after the handle is used.
            Build.Set(t, "_useItemHandleGamepoint", "zt_sledgehammer_use_handle");
            Zone<ActionZoneBase>("USE_handle", z, () => t.UseItemHandle("Item_handle"), Takes("Item_handle"));
            Zone<ItemBase>("ITEM_hammer", z, () => t.ItemHammer("zt_sledgehammer_item_hammer"), Gives("Item_hammer_loc10", "zt_sledgehammer_use_handle"));
        }, new[] { "Item_handle" });
        ToolUses("Item_handle", "USE_handle", "zt_sledgehammer_use_handle", "_fadeInObjectHandle");
        ToolDone("ITEM_hammer", "zt_sledgehammer_item_hammer", "Item_hammer_loc10");
    }

    [Fact]
    public void J49_FishingSet_LineAndHookFitted_TheSetIsTaken()
    {
        // The set zone is enabled by two points, the line and the hook, both listed in
        // _enableGamepoints.
        string line = "zt_fishing_set_use_fishing_line", hook = "zt_fishing_set_use_fishing_hook";
        OpenTool<ZT_Fishing_Set>((t, z) =>
        {
            Set(t, ("_gamepointUseLine", line), ("_gamepointUseHook", hook), ("_gamepointItemSet", "zt_fishing_set_item_fishing_set"));
            Faders(t, "_fishLine", "_fishHook");
            Zone<ActionZoneBase>("Use_item_fishing_line", z, () => t.UseFishingLine("Item_fishing_line"), Takes("Item_fishing_line"));
            Zone<ActionZoneBase>("Use_item_fishing_hook", z, () => t.UseFishingHook("Item_fishing_hook"), Takes("Item_fishing_hook"));
            Zone<ItemBase>("Item_fishing_set", z, t.ItemFishingSet, ("_item", Prefab("Item_fishing_set")), ("_active", false), ("_enableGamepoints", L(line, hook)));
        }, new[] { "Item_fishing_line", "Item_fishing_hook" }, "zt_parcel_item_fishing_set");
        HintPointsAt("Item_fishing_line", "Use_item_fishing_line");
        ToolUses("Item_fishing_line", "Use_item_fishing_line", line, "_fishLine");
        ToolUses("Item_fishing_hook", "Use_item_fishing_hook", hook, "_fishHook");
        ToolDone("Item_fishing_set", "zt_fishing_set_item_fishing_set", "Item_fishing_set");
    }

    [Fact]
    public void J49_RunePage1_TheGlueMendsThePage_ThePageIsTaken()
    {
        OpenTool<ZT_RunePage1>((t, z) =>
        {
            // The glue prefab is looked up once and passed to UseItemGlue as an object rather than
            // by name.
            UIInventoryItem glue = Prefab("Item_glue");
            Faders(t, "_pageWin", "_glue");
            // The torn page is the _pageFalse fader, starting at alpha 1.
            Build.Set(t, "_pageFalse", Fader("PageTorn", t.transform, 1f));
            Zone<ActionZoneBase>("USE_glue", z, () => t.UseItemGlue(glue), Takes("Item_glue"));
            Zone<ItemBase>("ITEM_rune_page_1", z, t.ItemRunePage, Gives("Item_paper_rune_1", "loc08_zt_use_item_glue"));
        }, new[] { "Item_glue" });
        // 0.6 seconds after the glue, its sprite is at 1 and the item is gone. 0.6 seconds later
        // the mended page is at 1 and both the torn page and the glue are at 0.
        Use("Item_glue", "USE_glue", 0.6f);
        Assert.True(Done("loc08_zt_use_item_glue") && Alpha("_glue") == 1f && !Held("Item_glue"));
        Host.RunSeconds(0.6f);
        Assert.True(Alpha("_pageWin") == 1f && Alpha("PageTorn") == 0f && Alpha("_glue") == 0f);
        ToolDone("ITEM_rune_page_1", "loc08_zt_item_rune_page_1", "Item_paper_rune_1");
    }

    [Fact]
    public void J49_GarbagePaper_ThePaperIsClickedAway_TheForkIsTaken()
    {
        OpenTool<ZT_garbage_paper>((t, z) =>
        {
            // ClickPaper receives the paper fader itself. The paper starts at alpha 1, and the
            // click must bring it to 0.
            ObjectFader paper = Fader("Paper", t.transform, 1f);
            Zone<ActionZoneBase>("CLICK_paper", z, () => t.ClickPaper(paper));
            Zone<ItemBase>("ITEM_magic_part_fork", z, t.ItemMagicPartFork, Gives("Item_magic_part_fork", "zt_garbage_paper_taked_away"));
        }, new string[0]);
        Click("CLICK_paper");
        Assert.True(Done("zt_garbage_paper_taked_away") && Alpha("Paper") == 0f);
        ToolDone("ITEM_magic_part_fork", "zt_garbage_paper_item_magic_part_fork", "Item_magic_part_fork");
    }

    [Fact]
    public void J49_LightShield_ReopenedAfterTheClickItsSpellZoneWakes_TheLightSpellLightsIt_TheShieldIsTaken()
    {
        string spell = "zt_light_shield_use_spell";
        OpenTool<ZT_Light_Shield>((t, z) =>
        {
            // The spell zone starts inactive and becomes the panel's _lightzone.
            Faders(t, "_fadeInObjectlightShield", "_fadeOutShield", "_fadeInShield");
            Set(t, ("_useSpellLight", spell),
                ("_lightzone", Zone<ActionZoneBase>("SPELL_light", z, () => t.UseLightSpell("first"), ("_activeItemsString", L("first")), ("_active", false))));
            Zone<ItemBase>("ITEM_light_shield", z, () => t.ItemLightShield("zt_light_shield_item_light_shield"), Gives("Item_light_shield", spell));
        }, new string[0], "loc01_cs01", "zt_light_shield_click_light_shield");
        Assert.True(GameObject.Find("SPELL_light").GetComponent<ActionZoneBase>().Active);
        HintPointsAt("first", "SPELL_light");
        Click("first", 0.1f);
        // The spell checks its point, takes control and makes a MagicLight(Clone). Two seconds
        // later the shield sprite is at alpha 1.
        Click("SPELL_light", 0.2f);
        Assert.True(Done(spell) && !UI.controlEnabled && GameObject.Find("MagicLight(Clone)"));
        Host.RunSeconds(2f);
        Assert.Equal(1f, Alpha("_fadeInObjectlightShield"));
        Host.RunSeconds(1f);
        ToolDone("ITEM_light_shield", "zt_light_shield_item_light_shield", "Item_light_shield");
    }

    [Fact]
    public void J49_SwissKnife_TheClickPlaysTheChange_ItsEndGivesTheScrewdriver()
    {
        OpenTool<ZT_Swiss_knife>((t, z) =>
        {
            // _zoneitem is an ItemBase on a Knife child, and _item_2 is the screwdriver prefab.
            Set(t, ("_anim", Build.Add<Animator>(t.gameObject)), ("_item_2", Prefab("Item_screwdriver")), ("_zoneitem", Build.Add<ItemBase>(Build.Object("Knife", t.transform))));
            // The animation-end component's _endMethod event gets AddItemOnEndAnim, so the test's
            // EndAnim call runs it.
            Zone<ActionZoneBase>("CLICK_change_tool", z, t.ZoomToolChose);
            ((Button.ButtonClickedEvent)Build.Get(Build.Add<ZT_swissknifeAnimEnd>(t.gameObject), "_endMethod")).AddListener(t.AddItemOnEndAnim);
        }, new string[0]);
        HintPointsAt("CLICK_change_tool");
        Click("CLICK_change_tool", 0.5f);
        GameObject knife = GameObject.Find("ZT_Swiss_knife(Clone)");
        // The click puts the animator in anim_everything and takes control. EndAnim checks
        // zt_swiss_knife_corcscrew and zt_swiss_knife_knife, and ToolDone then runs with no zone.
        Assert.Equal("anim_everything", knife.GetComponent<Animator>().CurrentState);
        Assert.False(UI.controlEnabled);
        knife.GetComponent<ZT_swissknifeAnimEnd>().EndAnim();
        Assert.True(Done("zt_swiss_knife_corcscrew") && Done("zt_swiss_knife_knife"));
        ToolDone(null, "zt_swiss_knife_screwdriver", "Item_screwdriver");
    }

    [Fact]
    public void J49_Bracelet_ThePartsAreUsed_TheLastPieceDraggedHome_TheClosedBraceletGivesTheSecondSpell()
    {
        // Points for parts 1 to 4 are seeded, and part 5 is dragged in the test.
        string[] placed = Enumerable.Range(1, 4).Select(i => "zt_bracelet_part_fin" + i).ToArray();
        OpenTool<ZT_Bracelet>((t, z) =>
        {
            Faders(t, "_fadeInOpen", "_fadeInBurned", "_finalCloseOk");
            // _gamePointsZt holds five points: the four seeded ones plus zt_bracelet_part_fin5.
            // The three Parts faders and five Placed faders all start at alpha 0.
            Set(t, ("_useBraceleParts", "zt_bracelete_use_parts"), ("_gamePointsZt", placed.Append("zt_bracelet_part_fin5").ToArray()),
                ("_fadeInAllParts", Enumerable.Range(0, 3).Select(i => Fader("Parts" + i, t.transform)).ToArray()),
                ("_finPosParts", Enumerable.Range(1, 5).Select(i => Fader("Placed" + i, t.transform)).ToArray()));
            Zone<ActionZoneBase>("USE_item_bracelet_parts", z, () => t.UseBraceletParts("Item_bracelet_parts"), Takes("Item_bracelet_parts"));
            // zt_f5 is the draggable piece, and zt_o5 is its target, whose method receives the
            // piece's fader.
            ObjectFader piece = Piece("zt_f5", z);
            Zone<ActionZoneBase>("zt_o5", z, () => t.UsePart5(piece));
            // OnCloseZT is added to the panel's finish event.
            t._zoomFinishedActions.AddListener(t.OnCloseZT);
            Cutscene("Archi_dialog_06");
        }, new[] { "Item_bracelet_parts" }, placed.Append("zt_bracelete_click_open").Append("zt_bracelet_part_burn").ToArray());
        ToolUses("Item_bracelet_parts", "USE_item_bracelet_parts", "zt_bracelete_use_parts", "Parts0");
        HintPointsAt("zt_f5", "zt_o5");
        SpriteRenderer home = Sprite("Placed5");
        // The piece is clicked, carried for half a second, clicked again, and then zt_o5 is
        // clicked, after which fin5 is checked.
        Click("zt_f5", 0.2f);
        TestHost.HoldOnCarried("zt_f5", 0.5f);
        Click("zt_f5", 0.2f);
        Click("zt_o5", 0.2f);
        Assert.True(Done("zt_bracelet_part_fin5"));
        // 1.5 seconds later the panel is closed with Placed5 at alpha 1. Skipping the cutscene
        // then checks the second-spell point and shows an object named second.
        Host.RunSeconds(1.5f);
        Assert.True(UI.UiZoomController.CurrentOpenedZoom == null && home.color.a == 1f);
        Click("ButtonCutsceneSkip");
        Assert.True(Done("loc06_zm05_add_item_second_spell") && GameObject.Find("second"));
        Assert.True(!Held(s_tool) && UI.controlEnabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J49_BubbleActivator_BothPartsDraggedIn_TheActivatorIsTaken()
    {
        OpenTool<ZT_Bubble_Activator>((t, z) =>
        {
            // Two draggable pieces share a single target zone, Use_i2.
            Piece("i1_dragable", z);
            Piece("i2_dragable", z);
            Zone<ActionZoneBase>("Use_i2", z, t.UseItem);
            // ITEM_activator starts inactive and is the panel's item_collider.
            Set(t, ("_pointTakeActivatorBub", "zt_bubble_activator_item_activ"),
                ("item_collider", Zone<ItemBase>("ITEM_activator", z, t.ItemActivatorBubble, ("_item", Prefab("Item_bubble_activator")), ("_active", false))));
        }, new string[0]);
        HintPointsAt("i2_dragable", "Use_i2");
        // The first piece is carried onto Use_i2, which checks the fork point and removes that
        // piece.
        Click("i1_dragable", 0.2f);
        TestHost.HoldOnCarried("i1_dragable", 0.5f);
        Click("i1_dragable", 0.2f);
        Click("Use_i2");
        Assert.True(Done("zt_bubble_activator_use_fork") && !GameObject.Find("i1_dragable"));
        // The second piece only needs a click before the target; afterwards Use_i2 itself is gone.
        Click("i2_dragable", 0.2f);
        Click("Use_i2");
        Assert.True(Done("zt_bubble_activator_use_bubble") && !GameObject.Find("Use_i2"));
        ToolDone("ITEM_activator", "zt_bubble_activator_item_activ", "Item_bubble_activator");
    }
}
