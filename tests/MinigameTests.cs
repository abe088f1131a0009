// The minigames (jobs J29-J38): each scene is built here as small as its scripts allow (wrapper, controller, a
// few elements, the in-game UI through GamepointManager), entered from a location and played as the player
// would: zones and buttons clicked, items taken in hand, the skip button of the minigame panel.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Plate = LoveringBridgeMGPlate.PlateShape;
using Fish = FishMGFish.FishState;
using Dir = SafeMGButton.PressedButtonState;
using Colour = ScoopMGBrick.BrickState;
using Slot = LoveringBridgeMGController.PlateSlot;

/// <summary>
/// Each test goes through Play, which resets the host, saves an Easy profile and walks from a bare
/// location into the scene a builder method sets up. The second test of a job usually starts from
/// saved gamepoints and ends with a skip.
/// </summary>
public class MinigameTests
{
    /// <summary>
    /// The music resource passed to every location the builders create.
    /// </summary>
    const string M = "audio/music_game";
    static UIController UI => UIController.Instance;
    static bool Done(string point) => GamepointManager.Instance.Checked(point);
    static bool Shown(string name) => GameObject.Find(name) != null;
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static List<string> L(params string[] values) => values.ToList();
    /// <summary>
    /// Applies each (field, value) pair through Build.Set in order, so a later pair for the same
    /// field overwrites an earlier one.
    /// </summary>
    static void Set(object target, params (string, object)[] values) { foreach (var (f, v) in values) Build.Set(target, f, v); }

    /// <summary>A new Easy profile (no tutorial) with those items (Item_...) and gamepoints, in the bare location
    /// <paramref name="from"/> (where the minigame leaves to), walking into the scene.</summary>
    static void Play(string scene, Action build, string from, params string[] state)
    {
        TestHost.Reset();
        Profile p = ProfileManager.Instance.CreateNewProfile("Anna");
        // Difficulty 1 together with the Easy preset, and the tutorial off, so no tutorial step
        // interrupts the minigame.
        p.Difficulty = 1;
        p.LoadDifficilty(DifficultyTypes.Easy);
        p.tutorial = TutorialType.Off;
        // Strings starting with "Item_" each become one inventory item named after its prefab;
        // every other string is saved as a checked gamepoint. For example, "Item_fish_gem" gives
        // one fish gem in hand.
        p.checkedGamepoints.AddRange(state.Where(s => !s.StartsWith("Item_")));
        foreach (string item in state.Where(s => s.StartsWith("Item_"))) p.InventoryList.Add(new ProfileInventoryItem(Prefab(item).name, 1));
        // The profile is written before it becomes current, so the gamepoints and items are on
        // disk when the scenes read it.
        p.SaveXml();
        ProfileManager.Instance.CurrentProfile = p;
        // The place the minigame leaves to is registered as an empty location with the shared
        // music, and the minigame is registered under its own name with its builder.
        Host.RegisterScene(from, () => Scenes.Location<LocationBase>(from, M));
        Host.RegisterScene(scene, build);
        Host.LoadScene(from);
        Host.RunSeconds(1f);
        // The minigame is entered from the location as the player would; 2.5 seconds let the
        // transition end before the loaded scene is checked.
        UI.GoTo(scene);
        Host.RunSeconds(2.5f);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    static UIInventoryItem Prefab(string name)
    {
        string path = "Prefabs/Items/" + name;
        // The prefab is registered only when Resources.Load finds none, so later calls for the
        // same item reuse it.
        if (Resources.Load(path) == null) Host.RegisterPrefab(path, () => Scenes.Item(name).gameObject);
        return Resources.Load<UIInventoryItem>(path);
    }

    /// <summary>
    /// Builds the "_activeItems" pair that tells a zone which carried items it accepts, each prefab
    /// cast to DraggableObjectBase.
    /// </summary>
    static (string, object) Takes(params string[] items) => ("_activeItems", items.Select(i => (DraggableObjectBase)Prefab(i)).ToList());

    static void Click(string name, float seconds = 0.5f)
    {
        Assert.True(Shown(name), name + " is not shown");
        Host.Click(GameObject.Find(name));
        Host.RunSeconds(seconds);
    }

    static void UseOn(string item, string zone, float seconds = 1f)
    {
        // First fails the test if no slot holds the item. The click takes the item into hand, and
        // 0.6 seconds pass before the zone is clicked with it.
        Host.Click(UI.UIInventoryController._slots.First(s => s.Item != null && s.Item.name == item).Item.gameObject);
        Host.RunSeconds(0.6f);
        Click(zone, seconds);
    }

    static bool Has(string item) => UI.UIInventoryController._slots.Any(s => s.Item != null && s.Item.name == item);

    /// <summary>The skip charge (wall clock) made full, the panel's skip button pressed.</summary>
    static void Skip(string button = "ButtonMGSkip")
    {
        // Moving the last skip time 600 seconds into the past makes the charge read as full
        // whatever the wall clock shows. One frame lets the button update before it is pressed.
        UIHintController.Instance._lastSkipTime -= TimeSpan.FromSeconds(600);
        Host.RunFrames(1);
        Click(button, 0.2f);
    }

    /// <summary>The minigame panel gone, the player back in the location, nothing thrown.</summary>
    static void Back(string location)
    {
        // The panel must be gone at once; the 2.5 seconds then let the return to the location
        // finish.
        Assert.False(Shown("MG"));
        Host.RunSeconds(2.5f);
        Assert.Equal(location, Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A sprite the scripts fade, shown at the given alpha.</summary>
    static ObjectFader F(string name, Transform parent, float alpha = 0f) => Fade(Build.Object(name, parent), alpha);

    static ObjectFader Fade(GameObject go, float alpha = 0f)
    {
        // A white sprite at the given alpha, so Alpha reads back how far the fader has gone.
        Build.Add<SpriteRenderer>(go).color = new Color(1f, 1f, 1f, alpha);
        return Build.Add<ObjectFader>(go);
    }

    /// <summary>
    /// The BBT group at full alpha means the speech bubble is showing.
    /// </summary>
    static bool Bubble() => Get<CanvasGroup>("BBT").alpha == 1f;

    static float Alpha(string name) => Get<SpriteRenderer>(name).color.a;

    /// <summary>
    /// Inactive from the start, so Shown and Find miss it until a script turns it on.
    /// </summary>
    static GameObject Hidden(string name, Transform parent) { GameObject go = Build.Object(name, parent); go.SetActive(false); return go; }

    /// <summary>A UI button with script T, wired to the handler in the inspector.</summary>
    static T Button<T>(string name, Transform parent, float x, float y, Action<T> handler, params (string, object)[] values) where T : Component
    {
        Button b = Build.Button(name, parent, x, y);
        T script = Build.Add<T>(b.gameObject, values);
        // The listener closes over this button's own script, so the handler receives the button
        // that was clicked.
        b.onClick.AddListener(() => handler(script));
        return script;
    }

    static Transform Canvas(string name) => Build.Canvas(name).transform;

    /// <summary>Two rows of six slots (zones that also light up) with their planks; only slots 0 and 1 of
    /// each row hold the wrong plank. The charged crystal starts the puzzle.</summary>
    static void Loc01Mg()
    {
        loc_01_mg_base loc = Scenes.Location<loc_01_mg_base>("Loc_01_minigame", M);
        Transform t = loc.transform, zones = t.Find("Zones");
        // The plank controller lives on "Planks", holding the finish object and the scene's
        // GamepointManager.
        loc_01_Minigame mg = Build.Add<loc_01_Minigame>(Build.Object("Planks", t), ("finObject", F("Finished", t)),
            ("Gamepoint", Get<GamepointManager>("GamepointManager")));
        var lights = new List<ObjectFader>();
        var planks = new Dictionary<string, List<ObjectFader>> { ["Big"] = new(), ["Small"] = new() };
        for (int i = 0; i < 6; i++)
        {
            foreach (string row in planks.Keys)
            {
                // Slots stand at x = -5 + 2i, so slot 0 is at -5 and slot 5 at 5, with the Big row
                // at y 1 and Small at -1. A zone has no action of its own; it carries its id, type
                // and the controller.
                var slot = Scenes.Zone<loc_01_mg_slot>(row + i, zones, -5f + 2f * i, row == "Big" ? 1f : -1f, null, ("_slotId", i), ("_curMinigame", mg),
                    ("_slotType", row == "Big" ? loc_01_mg_slot.SlotType.big : loc_01_mg_slot.SlotType.small));
                // The fader on the slot lets a selected slot show at full alpha.
                Fade(slot.gameObject);
                ObjectFader plank = F(row + "Plank" + i, t, 1f);
                planks[row].Add(plank);
                (row == "Big" ? mg.BigPlankPosition : mg.SmallPlankPosition)[i] = slot.gameObject;
                (row == "Big" ? mg.BigPlankObj : mg.SmallPlankObj)[i] = plank.gameObject;
            }
            lights.Add(F("Light" + i, t));
            (mg.tWinLight[i] = lights[i].gameObject).SetActive(false);
        }
        // Both rows share one start order; J29 solves each row by swapping its slots 0 and 1.
        mg.startPositionBig = new[] { 5, 4, 3, 2, 0, 1 };
        mg.startPositionSmall = new[] { 5, 4, 3, 2, 0, 1 };
        Set(mg, ("objectsToFadeOnBig", planks["Big"]), ("objectsToFadeSmall", planks["Small"]), ("tWinLightToFade", lights));
        loc._curMinigame = mg;
        loc._crystal = F("Crystal", t);
        Build.Set(loc, "_dark_light", F("DarkLight", t, 1f));
        // The crystal zone accepts only the charged crystal and turns itself off once
        // loc01_minigameStart is set.
        Scenes.Zone<ActionZoneBase>("USE_Crystal_zone", zones, 0f, 3.5f, loc.UseCrystall, Takes("Item_charged_crystal"),
            ("_disableGamepoints", L("loc01_minigameStart")));
    }

    static bool Lit(int slot) => Shown("Light" + slot);
    /// <summary>
    /// Exact world-position equality: a plank counts as on a slot only after its move has ended.
    /// </summary>
    static bool On(string plank, string slot) => GameObject.Find(plank).transform.position == GameObject.Find(slot).transform.position;

    [Fact]
    public void J29_Loc01Minigame_TheCrystalStartsIt_TwoSwapsLightEverySlot_TheWinOpensLoc02AndGoesBack()
    {
        Play("Loc_01_minigame", Loc01Mg, "Loc_01", "Item_charged_crystal", "loc01_minigame_oldcrystal", "loc01_minigame_dark_zone");
        loc_01_Minigame mg = Get<loc_01_Minigame>("Planks");
        // Before the crystal is used, a slot click selects nothing and _curSlot_ID stays -1.
        Click("Big0");
        Assert.Equal(-1, mg._curSlot_ID);
        UseOn("Item_charged_crystal", "USE_Crystal_zone");
        // The crystal sets the start gamepoint, is consumed, shows on the board, brings up the
        // skip button and hides the inventory.
        Assert.True(Done("loc01_minigameStart") && !Has("Item_charged_crystal") && Alpha("Crystal") == 1f && Shown("ButtonMGSkip") && !Shown("Inventory"));

        Click("Big0", 0.4f);
        Assert.Equal(1f, Alpha("Big0"));
        Click("Big1", 1f);
        // Swapping Big0 and Big1 exchanges planks 4 and 5 and gives control back. Range(2, 4)
        // covers slots 2 to 5, which are lit while 0 and 1 wait for the small row.
        Assert.True(On("BigPlank4", "Big1") && On("BigPlank5", "Big0") && UI.controlEnabled && !Lit(0) && !Lit(1) && Enumerable.Range(2, 4).All(Lit));
        Assert.False(Done("loc01_minigame_finish"));
        Click("Small1", 0.2f);
        Click("Small0", 1f);
        // The small swap completes both rows: slots 0 and 1 light, the finish gamepoint is set and
        // Loc_02 becomes reachable.
        Assert.True(On("SmallPlank4", "Small1") && Lit(0) && Lit(1) && Done("loc01_minigame_finish") && UI.pathfind.CheckLocationAvaliable("Loc_02"));
        Back("Loc_01");
    }

    [Fact]
    public void J29_Loc01Minigame_OnReturn_ASwapThatDoesNotWin_MixedRowsAndLitSlotsRefused_SkipWins()
    {
        // With the start gamepoint already saved, the puzzle is open on arrival without the
        // crystal.
        Play("Loc_01_minigame", Loc01Mg, "Loc_01", "loc01_minigame_oldcrystal", "loc01_minigame_dark_zone", "loc01_minigameStart");
        loc_01_Minigame mg = Get<loc_01_Minigame>("Planks");
        Assert.True(Shown("ButtonMGSkip"));
        // A slot picked in each row is refused: no plank moves and the selection is cleared.
        Click("Big0", 0.2f);
        Click("Small1", 1f);
        Assert.True(On("BigPlank4", "Big0") && On("SmallPlank4", "Small0") && mg._curSlot_ID == -1);
        Click("Small0", 0.2f);
        // Fixing only the small row leaves slot 0 dark, because its big plank is still wrong,
        // while slot 2 stays lit.
        Click("Small1", 1f);
        Assert.True(On("SmallPlank4", "Small1") && !Lit(0) && Lit(2));
        // A lit slot cannot be selected.
        Click("Big2", 0.2f);
        Assert.True(mg._curSlot_ID == -1 && !Done("loc01_minigame_finish"));

        Skip();
        // Skip sets the finish gamepoint and spawns the skip effect without moving the planks.
        Assert.True(Done("loc01_minigame_finish") && Shown("Skip(Clone)") && On("BigPlank4", "Big0"));
        Back("Loc_01");
    }

    /// <summary>Two fish (hidden until the gem is placed), each with its four tilt marks and its left and right
    /// buttons; the first must lean left, the second fully right.</summary>
    static void Loc03Fish()
    {
        Loc_03_MG_01 loc = Scenes.Location<Loc_03_MG_01>("Loc_03_MG_01", M);
        Transform c = Canvas("FishCanvas");
        // The canvas group takes no clicks until the gem is placed.
        CanvasGroup group = Build.Add<CanvasGroup>(c.gameObject, ("interactable", false));
        FishMGController mg = Build.Add<FishMGController>(c.gameObject);
        var fishes = new List<FishMGFish>();
        for (int f = 0; f < 2; f++)
        {
            // Fish f stands at x = 400 + 500f, so at 400 and 900, with its left button 70 to the
            // left and its right button 70 to the right.
            GameObject holder = Build.UI("Fishes" + f, c, 0, 0, 0, 0), fish = Build.UI("Fish" + f, holder.transform, 400 + 500 * f, 500, 100, 60);
            // Every fish starts at Mid, and its four marks are set as fields in the order llState,
            // lState, rState, rrState.
            var marks = new List<(string, object)> { ("fishIndex", f), ("currentFishState", Fish.Mid) };
            foreach (string mark in new[] { "llState", "lState", "rState", "rrState" })
            {
                GameObject m = Build.Object(mark, fish.transform);
                // Each mark has a Normal child and an inactive Active child; Marked reads the
                // Active child to see which tilt is shown.
                marks.Add((mark, Build.Add<FishMGButtonState>(m, ("normalState", Build.Object("Normal", m.transform)), ("activeState", Hidden("Active", m.transform)))));
            }
            FishMGFish script = Build.Add<FishMGFish>(fish, marks.ToArray());
            Build.Button("Fish" + f + "Left", holder.transform, 330 + 500 * f, 400, () => mg.LeftButtonHandler(script));
            Build.Button("Fish" + f + "Right", holder.transform, 470 + 500 * f, 400, () => mg.RightButtonHandler(script));
            // The holders start inactive, which keeps the fish hidden until the gem is used.
            holder.SetActive(false);
            fishes.Add(script);
        }
        // The win needs fish 0 at Left and fish 1 at RightRight.
        Set(mg, ("fishes", fishes), ("targetStates", new List<Fish> { Fish.Left, Fish.RightRight }));
        c.gameObject.SetActive(false);
        // The location gets the holders, the fish's parents, as the objects to show.
        Set(loc, ("_CanvasMG", group), ("_Fish", fishes.Select(x => x.transform.parent.gameObject).ToArray()), ("canvas", c.gameObject));
        Scenes.Zone<ActionZoneBase>("USE_fish", loc.transform.Find("Zones"), 0f, 3f, loc.UseFish, Takes("Item_fish_gem"),
            ("_disableGamepoints", L("loc03_mg_use_fish_gem")));
    }

    static Fish Tilt(int fish) => Get<FishMGFish>("Fish" + fish).CurrentFishState;
    static bool Marked(int fish, string mark) => GameObject.Find("Fish" + fish).transform.Find(mark + "/Active").gameObject.activeSelf;

    [Fact]
    public void J30_Loc03FishFountain_TheGemShowsTheFish_ThreeTiltsSolveIt_WinGoesBackToLoc03()
    {
        Play("Loc_03_MG_01", Loc03Fish, "Loc_03", "Item_fish_gem");
        Assert.False(Shown("Fish0"));
        UseOn("Item_fish_gem", "USE_fish");
        Assert.True(Done("loc03_mg_use_fish_gem") && !Has("Item_fish_gem") && Shown("Fish0") && Shown("Fish1") && Shown("ButtonMGSkip"));

        // One right tilt moves fish 1 from Mid to Right and marks rState.
        Click("Fish1Right");
        Assert.True(Tilt(1) == Fish.Right && Marked(1, "rState"));
        Click("Fish0Left");
        // Fish 0 is on its target, but fish 1 is one step short, so there is no win yet.
        Assert.True(Tilt(0) == Fish.Left && Marked(0, "lState") && !Done("loc03_mg_win"));
        // The second right tilt puts fish 1 on RightRight and meets both targets.
        Click("Fish1Right", 0.1f);
        Assert.True(Tilt(1) == Fish.RightRight && Marked(1, "rrState") && Done("loc03_mg_win"));
        Back("Loc_03");
    }

    [Fact]
    public void J30_Loc03FishFountain_OnReturnTheFishAreBack_ATiltStopsAtItsEnd_SkipWins()
    {
        // With the gem gamepoint saved, the fish show on arrival without the item.
        Play("Loc_03_MG_01", Loc03Fish, "Loc_03", "loc03_mg_use_fish_gem");
        Assert.True(Shown("Fish0") && Shown("ButtonMGSkip"));
        // Three left clicks from Mid give Left, then LeftLeft, then no change, since LeftLeft is
        // the end.
        for (int i = 0; i < 3; i++) Click("Fish0Left", 0.1f);
        Assert.True(Tilt(0) == Fish.LeftLeft && Marked(0, "llState") && !Done("loc03_mg_win"));

        Skip();
        Assert.True(Done("loc03_mg_win"));
        Back("Loc_03");
    }

    static readonly Vector2[] Spots = { new(400, 500), new(550, 500), new(700, 500) };

    /// <summary>A circle on spot 0 and a square on spot 1; the circle must reach spot 2 and the square spot 0.
    /// Button A turns spots 0-1, button B spots 1-2. The canvas takes clicks once the code is placed.</summary>
    static void Loc03Bridge()
    {
        Loc03_MG_02 loc = Scenes.Location<Loc03_MG_02>("Loc_03_MG_02", M);
        Transform c = Canvas("BridgeCanvas");
        // The canvas neither takes clicks nor blocks raycasts until the code is used.
        CanvasGroup group = Build.Add<CanvasGroup>(c.gameObject, ("interactable", false), ("blocksRaycasts", false));
        LoveringBridgeMGController mg = Build.Add<LoveringBridgeMGController>(c.gameObject);
        LoveringBridgeMGPlate PlateAt(string name, Vector2 at, Plate shape)
        {
            GameObject go = Build.UI(name, c, at.x, at.y, 60, 60);
            return Build.Add<LoveringBridgeMGPlate>(go, ("shape", shape), ("normalState", Build.Object("Normal", go.transform)), ("activeState", Hidden("Lit", go.transform)));
        }
        Build.Set(mg, "plates", new List<LoveringBridgeMGPlate> { PlateAt("Circle", Spots[0], Plate.circle), PlateAt("Square", Spots[1], Plate.square) });
        // The circle belongs on spot 2 and the square on spot 0.
        Build.Set(mg, "targetSlots", new List<Slot> { new Slot { position = Spots[2], shape = Plate.circle }, new Slot { position = Spots[0], shape = Plate.square } });
        // Button A exchanges whatever stands on spots 0 and 1; button B does the same for spots 1
        // and 2.
        Button<LoveringBridgeMGButton>("ButtonA", c, 450, 350, mg.ButtonHandler, ("rotatePlates", new[] { Spots[0], Spots[1] }));
        Button<LoveringBridgeMGButton>("ButtonB", c, 650, 350, mg.ButtonHandler, ("rotatePlates", new[] { Spots[1], Spots[2] }));
        CanvasGroup symbols = Build.Add<CanvasGroup>(Build.UI("HelpSymbols", c, 550, 650, 200, 50));
        symbols.alpha = 0f;
        Set(loc, ("canvas", group), ("_helpSymbols", symbols), ("_curMg", mg),
            ("actionZone", Scenes.Zone<ActionZoneBase>("USE_notes", loc.transform.Find("Zones"), 0f, 3f, loc.UseNotes, Takes("Item_symbol_code"))));
    }

    static Vector2 At(string plate) => Get<RectTransform>(plate).anchoredPosition;
    /// <summary>
    /// A plate counts as lit only when IsActive holds and its Lit child is shown.
    /// </summary>
    static bool PlateLit(string plate) => Get<LoveringBridgeMGPlate>(plate).IsActive && GameObject.Find(plate).transform.Find("Lit").gameObject.activeSelf;

    [Fact]
    public void J31_Loc03Bridge_TheCodeOpensThePuzzle_TwoButtonsBringThePlatesHome_WinGoesBackToLoc03()
    {
        Play("Loc_03_MG_02", Loc03Bridge, "Loc_03", "Item_symbol_code");
        // Before the code is placed, the button moves nothing.
        Click("ButtonA");
        Assert.Equal(Spots[0], At("Circle"));
        UseOn("Item_symbol_code", "USE_notes");
        // Placing the code sets its gamepoint, consumes the item, turns off the zone and shows the
        // skip button and the help symbols.
        Assert.True(Done("loc03_mg02_use_notes") && !Has("Item_symbol_code") && !Get<ActionZoneBase>("USE_notes").Active && Shown("ButtonMGSkip"));
        Assert.Equal(1f, Get<CanvasGroup>("HelpSymbols").alpha);

        Click("ButtonA");
        // Button A swaps the plates: the square reaches its home and lights, while the circle on
        // spot 1 does not.
        Assert.True(At("Circle") == Spots[1] && At("Square") == Spots[0] && PlateLit("Square") && !PlateLit("Circle") && !Done("loc03_mg02_win"));
        // Button B carries the circle from spot 1 to spot 2, so both plates are home and the
        // puzzle is won.
        Click("ButtonB", 0.1f);
        Assert.True(At("Circle") == Spots[2] && PlateLit("Circle") && Done("loc03_mg02_win"));
        Back("Loc_03");
    }

    [Fact]
    public void J31_Loc03Bridge_OnReturn_AMoveThatDoesNotWin_ResetPutsThePlatesBack_SkipWins()
    {
        Play("Loc_03_MG_02", Loc03Bridge, "Loc_03", "loc03_mg02_use_notes");
        Assert.True(Shown("ButtonMGSkip") && !Get<ActionZoneBase>("USE_notes").Active);
        // From the start, B moves only the square, from spot 1 to 2. The circle on spot 0 is
        // untouched, and nothing is home.
        Click("ButtonB");
        Assert.True(At("Circle") == Spots[0] && At("Square") == Spots[2] && !PlateLit("Square") && !Done("loc03_mg02_win"));
        // Reset returns the square to its start spot.
        Click("ButtonMGReset");
        Assert.Equal(Spots[1], At("Square"));

        Skip();
        Assert.True(Done("loc03_mg02_win"));
        // After the win, the buttons no longer move the plates.
        Click("ButtonA", 0.1f);
        Assert.Equal(Spots[0], At("Circle"));
        Back("Loc_03");
    }

    /// <summary>Four pages, one find per round: chicken, flame; book, candle; bat, rune; the chest. The pages come
    /// before the scene's script, so their zones start before it hides page 1 on a resume (their OnDestroy needs it).</summary>
    static void Loc06Book()
    {
        Transform t = Build.Object("Book").transform;
        var scripts = new List<pageBase>();
        string[][] finds = { new[] { "chicken1", "flame1" }, new[] { "book1", "candle1" }, new[] { "bat1", "rune1" }, new[] { "chest1" } };
        GameObject next = null;
        // Pages are built from 4 down to 1, so each page can be given the one built before it as
        // _nextPage. Insert(0) below restores the order 1 to 4.
        for (int n = 4; n >= 1; n--)
        {
            GameObject page = Build.Object("StoryPage" + n, t);
            pageBase script = n == 1 ? Build.Add<loc_06_mgPage_1>(page) : n == 2 ? Build.Add<loc_06_mgPage_2>(page)
                : n == 3 ? (pageBase)Build.Add<loc_06_mgPage_3>(page) : Build.Add<loc_06_mgPage_4>(page);
            ObjectFader[] Zone(int round)
            {
                // Page 4 has a single find, so its second list is empty.
                if (round >= finds[n - 1].Length) return new ObjectFader[0];
                string name = finds[n - 1][round];
                // Round 0 stands at x -3 and round 1 at x 3, and only round 0 starts active. On
                // pages 1 to 3, round 0 turns off once that page's first gamepoint is saved. Each
                // zone calls FindObj(0).
                var zone = Scenes.Zone<ActionZoneBase>(name, page.transform, -3f + 6f * round, 0f, () => script.FindObj(0), ("_active", round == 0),
                    ("_disableGamepoints", round == 0 && n < 4 ? L("loc06_mg_page" + n + "_1") : L()));
                return new[] { Fade(zone.gameObject, 1f) };
            }
            Set(script, ("_listToFind1", Zone(0)), ("_listToFind2", Zone(1)));
            // The page script's two finish events are read from its fields and given the
            // page-specific handlers below.
            var first = (Button.ButtonClickedEvent)Build.Get(script, "_method_1");
            var second = (Button.ButtonClickedEvent)Build.Get(script, "_method_2");
            // Page 4 has only the win gamepoint; pages 1 to 3 get two round gamepoints, the next
            // page, a back fader and an audio source.
            if (n == 4) Build.Set(script, "_gamepoint1", "loc06_mg_win");
            else Set(script, ("_gamepoint1", "loc06_mg_page" + n + "_1"), ("_gamepoint2", "loc06_mg_page" + n + "_2"), ("_nextPage", next),
                ("_pageBack", F("PageBack" + n, page.transform, 1f)), ("_audio", Build.Add<AudioSource>(page)));
            if (script is loc_06_mgPage_1 p1)
            {
                Set(p1, ("_flamesGroup", F("Flames", page.transform)), ("_smoke", Hidden("Smoke", page.transform)));
                first.AddListener(p1.FinishChicken);
                second.AddListener(() => p1.FinishFlames());
            }
            if (script is loc_06_mgPage_2 p2) { first.AddListener(p2.FinishBooks); second.AddListener(() => p2.FinishCandle()); }
            if (script is loc_06_mgPage_3 p3) { first.AddListener(p3.FinishBats); second.AddListener(() => p3.FinishRunes()); }
            if (script is loc_06_mgPage_4 p4) first.AddListener(p4.FinishChest);
            scripts.Insert(0, script);
            next = page;
        }
        Loc_06_mg_01 mg = Scenes.Location<Loc_06_mg_01>("Loc_06_mg01", M);
        // The book goes under the location's Zones once the location exists; passing false keeps
        // its local layout.
        t.SetParent(mg.transform.Find("Zones"), false);
        for (int n = 1; n <= 4; n++)
        {
            Build.Set(scripts[n - 1], "_curMinigame", mg);
            Set(mg, ("_page" + n, scripts[n - 1]), ("_page" + n + "Obj", scripts[n - 1].gameObject));
            // Only page 1 is active at first; on a resume the location's script picks the page.
            scripts[n - 1].gameObject.SetActive(n == 1);
        }
    }

    [Fact]
    public void J32_Loc06Storybook_OneFindPerRoundTurnsThePages_StorySkipWinsAndGoesBackToLoc06()
    {
        Play("Loc_06_mg01", Loc06Book, "Loc_06");
        // The story text and page checks are up, there is no minigame skip button, and the second
        // find of page 1 is still off.
        Assert.True(Shown("StoryText") && Shown("PageCheck3") && !Shown("PageCheck4") && !Shown("ButtonMGSkip") && !Get<ActionZoneBase>("flame1").Active);
        Click("chicken1", 0.2f);
        // The chicken sets round 1, ticks the first check, shows the smoke and turns on the flame;
        // half a second later the tick is cleared.
        Assert.True(Done("loc06_mg_page1_1") && Get<Toggle>("PageCheck1").isOn && Shown("Smoke") && Get<ActionZoneBase>("flame1").Active);
        Assert.False(Get<ActionZoneBase>("chicken1").Active);
        Host.RunSeconds(0.5f);
        Assert.False(Get<Toggle>("PageCheck1").isOn);
        Click("flame1", 1.5f);
        // The flame sets round 2 and turns to page 2.
        Assert.True(Done("loc06_mg_page1_2") && !Shown("StoryPage1") && Shown("StoryPage2"));
        // Four finds finish pages 2 and 3 and reach page 4, whose chest is the last find.
        foreach (string find in new[] { "book1", "candle1", "bat1", "rune1" }) Click(find, 1.5f);
        Assert.True(Done("loc06_mg_page2_2") && Done("loc06_mg_page3_2") && Shown("StoryPage4") && !Shown("StoryPage3") && !Done("loc06_mg_win"));
        Skip("ButtonStorySkip");
        Assert.True(Done("loc06_mg_win"));
        Back("Loc_06");
    }

    /// <summary>
    /// Rounds in play order, two for each of pages 1 to 3 and then the win. With done rounds saved,
    /// Loc06Rounds[done] is the one still open.
    /// </summary>
    static readonly string[] Loc06Rounds = { "loc06_mg_page1_1", "loc06_mg_page1_2", "loc06_mg_page2_1", "loc06_mg_page2_2", "loc06_mg_page3_1",
        "loc06_mg_page3_2", "loc06_mg_win" };

    /// <summary>With the first <paramref name="done"/> rounds saved, the book opens on the next round and its one find ends it.</summary>
    [Theory]
    [InlineData(3, "StoryPage2", "candle1", "StoryPage3")]
    [InlineData(4, "StoryPage3", "bat1", "StoryPage3")]
    [InlineData(5, "StoryPage3", "rune1", "StoryPage4")]
    [InlineData(6, "StoryPage4", "chest1", "StoryPage4")]
    public void J32_Loc06Storybook_ResumesOnTheFirstRoundNotDone_ItsFindEndsIt(int done, string page, string find, string next)
    {
        // For example, done 4 saves both rounds of pages 1 and 2, so the book opens on page 3 with
        // bat1 active. The bat ends round page3_1, and page 3 stays shown.
        Play("Loc_06_mg01", Loc06Book, "Loc_06", Loc06Rounds.Take(done).ToArray());
        Assert.True(!Shown("StoryPage1") && Shown(page) && Get<ActionZoneBase>(find).Active && !Done(Loc06Rounds[done]));
        Click(find, 1.5f);
        // Only the chest, with all six rounds saved, sets the win.
        Assert.True(Done(Loc06Rounds[done]) && Shown(next) && Done("loc06_mg_win") == (done == 6));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_Loc06BraceletPart_EmptyHandsAndWrongItemDoNothing_ThePartGivesTheSecondSpell()
    {
        Play("Loc_06_mg02", () =>
        {
            Loc_06_mg02 loc = Scenes.Location<Loc_06_mg02>("Loc_06_mg02", M);
            ObjectFader part = F("BraceletPart", loc.transform);
            Scenes.Zone<ActionZoneBase>("USE_braclet_part", loc.transform.Find("Zones"), 0f, 1f, () => loc.UseBraslerPart(part), Takes("Item_braclet_part"));
        }, "Loc_06", "Item_braclet_part", "Item_scoop");
        Click("USE_braclet_part", 1f);
        Assert.True(Bubble());
        UseOn("Item_scoop", "USE_braclet_part", 1.2f);
        Assert.True(Has("Item_scoop") && Has("Item_braclet_part") && !Done("loc06_mg02_win") && !Shown("second"));

        UseOn("Item_braclet_part", "USE_braclet_part", 0.1f);
        Assert.True(Done("loc06_mg02_win") && Done("loc06_zm05_add_item_second_spell") && !Has("Item_braclet_part"));
        Assert.True(Shown("second") && UI.UIMagicController.emptySlots[1].color.a == 0f);
        Host.RunSeconds(0.5f);
        Assert.Equal(1f, Alpha("BraceletPart"));
        Host.RunSeconds(2.5f);
        Assert.Equal("Loc_06", Application.loadedLevelName);
        Assert.True(Shown("second"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>A 2 x 2 grid: A (1,0) to (0,1), B (0,0) to (1,0), C fixed on (1,1), D (0,1) to (0,0); buttons Left row 0,
    /// Right row 1, Down column 0. The rune page behind the door opens with the win.</summary>
    static void Loc07Safe()
    {
        Loc_07_MG loc = Scenes.Location<Loc_07_MG>("Loc_07_MG", M);
        Transform c = Canvas("SafeCanvas");
        // A two by two grid whose cell (0,0) is at (500, 600).
        SafeMGController mg = Build.Add<SafeMGController>(c.gameObject, ("columns", 2), ("rows", 2), ("firstCellPosition", new Vector2(500, 600)));
        SafeMGTile Tile(string name, int x, int y, int tx, int ty, bool movable = true) => Build.Add<SafeMGTile>(Build.UI(name, c, 0, 0, 90, 90),
            ("currentX", x), ("currentY", y), ("targetX", tx), ("targetY", ty), ("isMovable", movable));
        // Each tile carries its current and target cell; C cannot move.
        Build.Set(mg, "tiles", new List<SafeMGTile> { Tile("TileA", 1, 0, 0, 1), Tile("TileB", 0, 0, 1, 0), Tile("TileC", 1, 1, 1, 1, false), Tile("TileD", 0, 1, 0, 0) });
        CanvasGroup buttons = Build.Add<CanvasGroup>(Build.UI("SafeButtons", c, 0, 0, 0, 0));
        // Left0 shifts row 0, Right1 shifts row 1 and Down0 shifts column 0.
        Button<SafeMGButton>("Left0", buttons.transform, 300, 600, mg.ButtonHandler, ("state", Dir.Left), ("index", 0));
        Button<SafeMGButton>("Right1", buttons.transform, 300, 500, mg.ButtonHandler, ("state", Dir.Right), ("index", 1));
        Button<SafeMGButton>("Down0", buttons.transform, 500, 350, mg.ButtonHandler, ("state", Dir.Down), ("index", 0));
        CanvasGroup win = Build.Add<CanvasGroup>(Build.UI("WinAnim", c, 0, 0, 0, 0)), open = Build.Add<CanvasGroup>(Build.UI("SafeOpen", c, 0, 0, 0, 0));
        win.alpha = open.alpha = 0f;
        Set(loc, ("winAnim", win), ("safeOpen", open), ("lockImage", Build.Image("Lock", c, 900, 600, 50, 50)), ("buttons", buttons), ("_curMG", mg));
        // The rune page starts off, turns on with the win gamepoint and turns off again once
        // taken.
        Scenes.Zone<ItemBase>("ITEM_rune_page", loc.transform.Find("Zones"), 4f, 1f, loc.ItemRunePage, ("_item", Prefab("Item_paper_rune_5")),
            ("_active", false), ("_enableGamepoints", L("loc07_Win_MG")), ("_disableGamepoints", L("loc07_MG_item_paper_rune_5")));
    }

    static Vector2 Cell(string tile) => Get<RectTransform>("Tile" + tile).anchoredPosition;
    /// <summary>
    /// Cells are 100 apart with y growing downward: (1,0) is (600, 600) and (0,1) is (500, 500).
    /// </summary>
    static Vector2 CellAt(int x, int y) => new Vector2(500 + 100 * x, 600 - 100 * y);

    static void SafeOpens()
    {
        Assert.True(Done("loc07_Win_MG") && !Shown("MG"));
        Host.RunSeconds(2.5f);
        // By 2.5 seconds after the win, the lock is almost unfilled, the open safe and win
        // animation are shown and the buttons take no clicks.
        Assert.True(Get<Image>("Lock").fillAmount < 0.05f && Get<CanvasGroup>("SafeOpen").alpha == 1f && Get<CanvasGroup>("WinAnim").alpha == 1f);
        Assert.False(Get<CanvasGroup>("SafeButtons").interactable);
        Assert.True(Get<ItemBase>("ITEM_rune_page").Active);
    }

    [Fact]
    public void J34_Loc07Safe_TwoSlidesSolveIt_TheSafeOpens_ThePageIsTakenAndLeadsBackToLoc07()
    {
        Play("Loc_07_MG", Loc07Safe, "Loc_07");
        Assert.True(Shown("ButtonMGSkip") && Cell("A") == CellAt(1, 0) && !Get<ItemBase>("ITEM_rune_page").Active);
        Click("Left0");
        // Left on row 0 takes A from (1,0) to (0,0) and wraps B from (0,0) to (1,0), its target; D
        // in row 1 is untouched.
        Assert.True(Cell("A") == CellAt(0, 0) && Cell("B") == CellAt(1, 0) && Cell("D") == CellAt(0, 1) && !Done("loc07_Win_MG"));
        Click("Down0", 0.1f);
        // Down on column 0 exchanges A and D, putting every movable tile on its target.
        Assert.True(Cell("A") == CellAt(0, 1) && Cell("D") == CellAt(0, 0));
        SafeOpens();

        Click("ITEM_rune_page", 0.2f);
        Assert.True(Done("loc07_MG_item_paper_rune_5"));
        Host.RunSeconds(3f);
        Assert.Equal("Loc_07", Application.loadedLevelName);
        // The page taken is saved in the profile's inventory.
        Assert.Contains(Profile.LoadXML("Anna").InventoryList, i => i.itemName == "Item_paper_rune_5");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J34_Loc07Safe_AFixedTileHoldsItsRow_SkipOpensTheSafe_OnReturnItIsOpenWithoutThePanel()
    {
        Play("Loc_07_MG", Loc07Safe, "Loc_07");
        Click("Right1");
        // Row 1 holds the fixed tile C, so Right1 moves nothing in it.
        Assert.True(Cell("C") == CellAt(1, 1) && Cell("D") == CellAt(0, 1) && !Done("loc07_Win_MG"));
        Skip();
        // Skip puts each tile on its target.
        Assert.True(Cell("A") == CellAt(0, 1) && Cell("B") == CellAt(1, 0) && Cell("D") == CellAt(0, 0));
        SafeOpens();

        // Entering the scene again after the win shows the open safe and the page, with no panel.
        UI.GoTo("Loc_07_MG");
        Host.RunSeconds(4f);
        Assert.True(!Shown("MG") && Get<CanvasGroup>("SafeOpen").alpha == 1f && Get<ItemBase>("ITEM_rune_page").Active);
        Assert.Empty(Host.Errors);
    }

    /// <summary>Two phases of three rune buttons, the first of each correct (the start moves it elsewhere).</summary>
    static void Loc08Shadow()
    {
        Loc_08_mg loc = Scenes.Location<Loc_08_mg>("Loc_08_MG", M);
        Transform c = Canvas("ShadowCanvas");
        ShadowMGController mg = Build.Add<ShadowMGController>(c.gameObject);
        var phases = new List<ShadowMGRunePhase>();
        for (int p = 0; p < 2; p++)
        {
            GameObject phase = Build.UI("Phase" + p, c, 0, 0, 0, 0);
            // Rune pr stands at x 400 + 200r, y 550 - 150p; only r 0 of each phase is correct.
            var runes = Enumerable.Range(0, 3).Select(r => Button<ShadowMGRune>("Rune" + p + r, phase.transform, 400 + 200 * r, 550 - 150 * p, mg.RuneHandler,
                ("isCorrect", r == 0))).ToList();
            phases.Add(Build.Add<ShadowMGRunePhase>(phase, ("runeList", runes)));
        }
        Build.Set(mg, "phases", phases);
        Build.Set(loc, "_curMG", mg);
    }

    static bool Open(string rune) => Get<Button>(rune).interactable;

    [Fact]
    public void J35_Loc08ShadowFight_RightRunesMoved_OnlyTheCurrentPhaseTakesClicks_TwoRightRunesWin()
    {
        Play("Loc_08_MG", Loc08Shadow, "Loc_08");
        // Only phase 0 takes clicks at the start.
        Assert.True(Shown("ButtonMGSkip") && Open("Rune01") && !Open("Rune11"));
        // The correct runes have been moved from where they were built.
        Assert.NotEqual(new Vector3(400, 550, 0), GameObject.Find("Rune00").transform.position);
        Assert.NotEqual(new Vector3(400, 400, 0), GameObject.Find("Rune10").transform.position);
        Click("Rune10");
        // A click on the closed phase changes nothing.
        Assert.True(Open("Rune00") && !Open("Rune10"));
        Click("Rune00");
        // The right rune closes phase 0 and opens phase 1.
        Assert.True(!Open("Rune00") && !Open("Rune02") && Open("Rune10") && Open("Rune12") && !Done("loc08_win_mg"));
        Click("Rune10", 0.1f);
        Assert.True(Done("loc08_win_mg") && !Open("Rune11"));
        Back("Loc_08");
    }

    [Fact]
    public void J35_Loc08ShadowFight_AWrongRuneLocksThePhaseThenMovesTheRightOne_SkipWins()
    {
        Play("Loc_08_MG", Loc08Shadow, "Loc_08");
        // A wrong rune locks its whole phase.
        Click("Rune02", 0.1f);
        Assert.False(Open("Rune00") || Open("Rune01"));
        Vector3 before = GameObject.Find("Rune00").transform.position;
        Click("Rune00", 0.1f);
        Assert.False(Open("Rune10"));
        Host.RunSeconds(0.5f);
        // Half a second later the phase opens again, and its right rune stands somewhere new.
        Assert.True(Open("Rune00") && !Open("Rune10") && GameObject.Find("Rune00").transform.position != before);

        Skip();
        // After the skip, both phases are closed.
        Assert.True(Done("loc08_win_mg") && !Open("Rune00") && !Open("Rune10"));
        Back("Loc_08");
    }

    static readonly string[] Page1 = { "stone", "book", "entrance" }, Page5 = { "bridge", "line", "rose" };

    /// <summary>Five pages (before the script, as in Loc06Book). Page 1: three draggables (name_1) to drop on their
    /// spots (name_2); page 5: three scene items to take and use on their zones.</summary>
    static void Loc08Book()
    {
        // The lambdas below read mg when invoked, by which time it holds the location script
        // assigned further down.
        Loc_08_mg2 mg = null;
        Transform t = Build.Object("Mg2Book").transform;
        ObjectFader[] pages = Enumerable.Range(1, 5).Select(n => F("Mg2Page" + n, t, 1f)).ToArray();
        loc08PageBase first = Build.Add<loc08PageBase>(pages[0].gameObject, ("_gamepointPage", "loc08_mg2_page1_fin"));
        ((Button.ButtonClickedEvent)Build.Get(first, "_winPageMethod")).AddListener(() => mg.WinPage1());
        var spots = new List<ObjectFader>();
        for (int i = 0; i < 3; i++)
        {
            // Draggables stand at x -5, 0 and 5, at y 2 above their drop spots at y -2, tagged
            // DragObject and given an active DragAndDrop.
            var drag = Fade(Scenes.Zone<ActionZoneBase>(Page1[i] + "_1", pages[0].transform, -5f + 5f * i, 2f, null).gameObject, 1f);
            drag.tag = "DragObject";
            Build.Add<DragAndDrop>(drag.gameObject, ("Active", true));
            // Each spot calls UseItmTorightSpot with its own draggable.
            spots.Add(Fade(Scenes.Zone<ActionZoneBase>(Page1[i] + "_2", pages[0].transform, -5f + 5f * i, -2f, () => first.UseItmTorightSpot(drag)).gameObject));

            DraggableItem item = Scenes.Zone<DraggableItem>(Page5[i] + "_01", pages[4].transform, -5f + 5f * i, 2f, null);
            Build.Add<SpriteRenderer>(item.gameObject);
            // The name is copied for each item, so each zone's lambda passes its own item.
            string name = item.name;
            UnityAction use = i == 0 ? () => mg.Page5Bridge(name) : i == 1 ? () => mg.Page5Line(name) : (UnityAction)(() => mg.Page5Rose(name));
            // Each zone accepts only its own item and calls the page 5 handler that matches it.
            Scenes.Zone<ActionZoneBase>(Page5[i] + "_zone", pages[4].transform, -5f + 5f * i, -2f, use, ("_activeItems", new List<DraggableObjectBase> { item }));
        }
        Build.Set(first, "_itmsToUse", spots.ToArray());
        // Only page 1 starts active.
        for (int n = 1; n < 5; n++) pages[n].gameObject.SetActive(false);
        mg = Scenes.Location<Loc_08_mg2>("Loc_08_MG2", M);
        t.SetParent(mg.transform.Find("Zones"), false);
        Set(mg, ("_pages", pages.Select(p => p.gameObject).ToArray()), ("_pagesToFade", pages), ("_gamepointWin", "loc08_mg2_win_mg"),
            ("_texPage", Enumerable.Range(1, 5).Select(n => "mg2_page" + n).ToArray()));
    }

    [Fact]
    public void J36_Loc08Storybook2_ResumesOnPage5_ItsThreeItemsWin_BackToLoc08()
    {
        // The first four page gamepoints make the book open on page 5, showing the story skip
        // button rather than the minigame one.
        Play("Loc_08_MG2", Loc08Book, "Loc_08", "loc08_mg2_page1_fin", "loc08_mg2_page2_fin", "loc08_mg2_page3_fin", "loc08_mg2_page4_fin");
        Assert.True(Shown("Mg2Page5") && !Shown("Mg2Page1") && Shown("ButtonStorySkip") && !Shown("ButtonMGSkip"));
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Done("loc08_mg2_page5_fin"));
            Click(Page5[i] + "_01", 0.1f);
            // A click takes the item into hand as CurrentPickedObject. The zone then uses it, sets
            // its gamepoint, hides it and ticks its page check.
            Assert.Equal(Page5[i] + "_01", UI.UIInventoryController.CurrentPickedObject.name);
            Click(Page5[i] + "_zone", 0.1f);
            Assert.True(Done("loc08_mg2_page5_" + Page5[i]) && !Shown(Page5[i] + "_01") && Get<Toggle>("PageCheck" + (i + 1)).isOn);
        }
        Host.RunSeconds(0.5f);
        // Half a second after the third item, page 5 and the whole minigame are won.
        Assert.True(Done("loc08_mg2_page5_fin") && Done("loc08_mg2_win_mg"));
        Back("Loc_08");
    }

    [Fact]
    public void J36_Loc08Storybook2_AnEmptyDropDoesNothing_ThreeDragsTurnPage1_StorySkipWins()
    {
        Play("Loc_08_MG2", Loc08Book, "Loc_08");
        Assert.True(Shown("Mg2Page1") && !Shown("Mg2Page2"));
        // Clicking a drop spot with nothing in hand shows the bubble and sets no gamepoint.
        Click("stone_2", 0.7f);
        Assert.True(Bubble() && !Done("loc08_mg02_stone_2"));
        Click("stone_1", 0.1f);
        TestHost.HoldOnCarried("stone_1", 0.8f);
        for (int i = 0; i < 3; i++)
        {
            Click(Page1[i] + "_1", 0.1f);
            // The draggable becomes the page's cursorItem, and dropping it on its spot sets that
            // spot's gamepoint, hides it and ticks a check.
            Assert.Equal(Page1[i] + "_1", Get<loc08PageBase>("Mg2Page1").cursorItem.name);
            Click(Page1[i] + "_2", 0.1f);
            Assert.True(Done("loc08_mg02_" + Page1[i] + "_2") && !Shown(Page1[i] + "_1") && Get<Toggle>("PageCheck" + (i + 1)).isOn);
            Host.RunSeconds(0.7f);
        }
        // The third drop finishes page 1, turns to page 2 and clears the checks, without winning
        // the minigame.
        Assert.True(Done("loc08_mg2_page1_fin") && Shown("Mg2Page2") && !Shown("Mg2Page1") && !Get<Toggle>("PageCheck1").isOn && !Done("loc08_mg2_win_mg"));

        Skip("ButtonStorySkip");
        Assert.True(Done("loc08_mg2_win_mg"));
        Back("Loc_08");
    }

    /// <summary>Loc_08 with its portal and column 5's close-up: the paper zone, three rune images (the third wins).</summary>
    static void Loc08Columns()
    {
        Loc_08 loc = Scenes.Location<Loc_08>("Loc_08", M);
        Transform t = loc.transform;
        // The portal and its two effects start hidden.
        foreach (string part in new[] { "Portal", "PortalPS1", "PortalPS2" }) Build.Set(loc, part, Hidden(part, t));
        Loc_08_z2_Columns_5 column = Scenes.Zoom<Loc_08_z2_Columns_5>("zm_02_column_5", t);
        // The main zone takes the paper and also reacts to plain clicks.
        column.zone = Scenes.Zone<ActionZoneBase>("zm_02_MainZone_5", column.transform.Find("Zones"), 0f, 0f, () => column.UsePaper("Item_paper_rune_5"),
            Takes("Item_paper_rune_5"));
        // Three rune images, with only the first shown at start.
        Build.Set(column, "_runesImg", Enumerable.Range(0, 3).Select(i => F("Rune" + i, column.transform, i == 0 ? 1f : 0f)).ToList());
        foreach (string f in new[] { "_paperImage", "_paper_icon", "_WinImage" }) Build.Set(column, f, F(f, column.transform));
        Build.Set(column, "_column_icon", F("_column_icon", column.transform, 1f));
        foreach (string f in new[] { "_WinImageLocation", "_WinImage2Location" }) Build.Set(column, f, F(f, t));
        Set(column, ("_WinNum", 3), ("_gamepointPaperName", "loc08_zm02_using_paper5"), ("_gamepointOnWin", "loc08_zm02_fix_rune5"),
            ("_bbtWithOutPaper", "bbt_loc08_column_no_paper"), ("_curLoc", loc));
        // Clicking this zone opens the column close-up with the zoom cursor.
        Scenes.Zone<ZoomSwitcher>("zn_02_column_5", t.Find("Zones"), 4f, 1f, null, ("_zoom", column), ("_cursor", CursorType.Zoom));
    }

    /// <summary>After the shadow fight, the paper in hand, columns 1 to n fixed.</summary>
    static string[] Fixed(int n) => new[] { "loc08_first_time", "loc08_start_mg", "loc08_win_mg", "loc08_after_death", "Item_paper_rune_5" }
        .Concat(Enumerable.Range(1, n).Select(i => "loc08_zm02_fix_rune" + i)).ToArray();

    [Fact]
    public void J37_Loc08RuneColumns_ThePaperThenTwoRuneClicksFixTheLastColumn_AllFiveOpenThePortal()
    {
        // Four columns are fixed and the paper is in hand, with Loc_07 registered as the place to
        // leave to.
        Play("Loc_08", Loc08Columns, "Loc_07", Fixed(4));
        Assert.False(Shown("Portal"));
        Click("zn_02_column_5");
        UseOn("Item_paper_rune_5", "zm_02_MainZone_5");
        // Using the paper sets its gamepoint, consumes it and shows the paper image without fixing
        // the column yet.
        Assert.True(Done("loc08_zm02_using_paper5") && !Has("Item_paper_rune_5") && Alpha("_paperImage") == 1f && !Done("loc08_zm02_fix_rune5"));
        // Each click after the paper shows the next rune image; the second click reaches the third
        // image and fixes the column.
        Click("zm_02_MainZone_5");
        Assert.True(Alpha("Rune0") == 0f && Alpha("Rune1") == 1f && !Done("loc08_zm02_fix_rune5"));
        Click("zm_02_MainZone_5", 0.3f);
        Assert.True(Done("loc08_zm02_fix_rune5") && Alpha("Rune2") == 1f);
        Host.RunSeconds(1f);
        // A second later, the win images are shown and the zoom is closed.
        Assert.True(Alpha("_WinImageLocation") == 1f && Alpha("_WinImage2Location") == 1f && UI.UiZoomController.CurrentOpenedZoom == null);
        // With all five columns fixed, the portal opens, loc08_runes_win is set and Loc_08_1
        // becomes reachable.
        Assert.True(Shown("Portal") && Shown("PortalPS1") && Shown("PortalPS2") && Done("loc08_runes_win") && UI.pathfind.CheckLocationAvaliable("Loc_08_1"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J37_Loc08RuneColumns_NoWinWithoutPaper_PaperOnTheRightRuneWins_AMissingColumnKeepsThePortalShut()
    {
        Play("Loc_08", Loc08Columns, "Loc_07", Fixed(3));
        Click("zn_02_column_5");
        // Two clicks without the paper reach the third image but only bring up the bubble.
        for (int i = 0; i < 2; i++) Click("zm_02_MainZone_5");
        Assert.True(Alpha("Rune2") == 1f && !Done("loc08_zm02_fix_rune5") && Bubble());
        // Using the paper while the third image shows fixes the column at once and closes the
        // zoom.
        UseOn("Item_paper_rune_5", "zm_02_MainZone_5", 1.5f);
        Assert.True(Done("loc08_zm02_using_paper5") && Done("loc08_zm02_fix_rune5") && UI.UiZoomController.CurrentOpenedZoom == null);
        // With column 4 unfixed, the portal stays shut.
        Assert.True(!Shown("Portal") && !Done("loc08_runes_win") && !UI.pathfind.CheckLocationAvaliable("Loc_08_1"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>Two tiles (B left of A, both red) that must stand A, B in one colour, once for each colour; one swap
    /// button between them; a lamp per colour.</summary>
    static void Loc10Scoop()
    {
        Loc_10_mg loc = Scenes.Location<Loc_10_mg>("Loc_10_MG", M);
        Transform c = Canvas("ScoopCanvas");
        ScoopMGController mg = Build.Add<ScoopMGController>(c.gameObject, ("deltaX", 150f));
        // Three 4 x 4 sprites named after the colours, in the order red, green, violet.
        var sprites = new[] { "red", "green", "violet" }.Select(s => Sprite.Create(new Texture2D(4, 4) { name = s }, new Rect(0, 0, 4, 4), Vector2.zero)).ToList();
        // B stands at x 500 and A at 650, so the row starts B, A while the target wants A, B.
        ScoopMGBrick second = Button<ScoopMGBrick>("BrickB", c, 500, 500, b => b.ButtonHandler(), ("sprites", sprites));
        ScoopMGBrick first = Button<ScoopMGBrick>("BrickA", c, 650, 500, b => b.ButtonHandler(), ("sprites", sprites));
        foreach (ScoopMGBrick brick in new[] { first, second }) Build.Add<Animator>(brick.gameObject);
        Button swap = Build.Button("ButtonSwap", c, 575, 400);
        // The swap button passes itself to the controller.
        swap.onClick.AddListener(() => mg.ButtonHandler(swap));
        // One lamp per colour, hidden at first; Lamp finds each by the colour's enum name.
        Set(mg, ("brickList", new List<ScoopMGBrick> { second, first }), ("targetList", new List<ScoopMGBrick> { first, second }),
            ("buttons", new List<Button> { swap }), ("lights", new[] { "Red", "Green", "Violet" }.Select(l => Hidden("Lamp" + l, c)).ToList()));
        Build.Set(loc, "_curMGController", mg);
    }

    /// <summary>A click turns the tile's colour; its rotation clip ends by calling EndCheck.</summary>
    static void Turn(ScoopMGBrick brick) { Host.Click(brick.gameObject); brick.EndCheck(); }

    static List<ScoopMGBrick> Row() => (List<ScoopMGBrick>)Build.Get(ScoopMGController.Instance, "brickList");
    static bool Lamp(Colour colour) => Shown("Lamp" + colour);

    [Fact]
    public void J38_Loc10ScoopTiles_EachColourLinedUpLightsItsLampAndReshuffles_TheThirdWins()
    {
        Play("Loc_10_MG", Loc10Scoop, "Loc_10");
        ScoopMGBrick a = Get<ScoopMGBrick>("BrickA");
        Assert.True(Shown("ButtonMGSkip") && !Lamp(Colour.Red));
        // One swap gives A, B, both red, which lights the red lamp; A takes B's old place at (500,
        // 500).
        Click("ButtonSwap", 0.6f);
        Assert.True(Row()[0] == a && Lamp(Colour.Red) && a.GetComponent<Image>().sprite.name == "red" && !Done("loc10_mg_win"));
        Assert.Equal(new Vector3(500, 500, 0), a.transform.position);
        // The pause lets the row reshuffle after the lamp.
        Host.RunSeconds(1.5f);
        for (int moves = 0; !Done("loc10_mg_win"); moves++)
        {
            // Caps the loop at twelve moves.
            Assert.True(moves < 12, "the tiles do not come home");
            // The loop first brings A to the front, then lines both tiles up on the first colour
            // whose lamp is still off.
            if (Row()[0] != a) Host.Click(GameObject.Find("ButtonSwap"));
            else
            {
                Colour colour = new[] { Colour.Red, Colour.Green, Colour.Violet }.First(s => !Lamp(s));
                List<ScoopMGBrick> row = Row().ToList();
                // If both tiles already show that colour, the second tile is turned three times,
                // each turn ending in EndCheck, before the lining-up below.
                if (row.All(brick => brick.CurrentState == colour)) for (int i = 0; i < 3; i++) Turn(row[1]);
                foreach (ScoopMGBrick brick in row)
                    for (int i = 0; i < 3 && brick.CurrentState != colour; i++) Turn(brick);
            }
            // Two seconds let the lamp and the reshuffle settle before the next move.
            Host.RunSeconds(2f);
        }
        Assert.True(Lamp(Colour.Green) && Lamp(Colour.Violet));
        Back("Loc_10");
    }

    [Fact]
    public void J38_Loc10ScoopTiles_OneColourInTheWrongOrderDoesNotWin_SkipWins()
    {
        Play("Loc_10_MG", Loc10Scoop, "Loc_10");
        // One turn each takes both tiles from red to green, but in B, A order.
        foreach (string name in new[] { "BrickB", "BrickA" }) Turn(Get<ScoopMGBrick>(name));
        Host.RunSeconds(2f);
        Assert.True(Row().All(b => b.CurrentState == Colour.Green) && Get<Animator>("BrickA").CurrentState == "RotateToGreen");
        // The right colour in the wrong order lights no lamp.
        Assert.False(Lamp(Colour.Green) || Done("loc10_mg_win"));

        Skip();
        Assert.True(Done("loc10_mg_win"));
        Back("Loc_10");
    }
}
