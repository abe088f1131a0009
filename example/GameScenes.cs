// The in-game part: the persistent UI prefab (Prefabs/UI/UI) that GamepointManager instantiates
// when a location loads, the item prefabs it restores, and the first location, Loc_01. Positions of
// UI objects are screen pixels from the lower left; scene objects are in world units (the main
// camera shows 17.8 x 10 around the origin). No two clickables share a place.
using System.Collections.Generic;
using System.Reflection;
using Dijkstra;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The locations of the map, in its button order, and of the teleport previews.</summary>
    static readonly string[] MapLocations =
        { "Loc_01", "Loc_02", "Loc_03", "Loc_04", "Loc_05", "Loc_05_1", "Loc_06", "Loc_07", "Loc_08", "Loc_08_1", "Loc_09", "Loc_10" };

    /// <summary>Registers the in-game UI prefab, the item and cutscene prefabs of Loc_01 and the Loc_01 scene.</summary>
    public static void RegisterGame()
    {
        // GameUI is passed as a factory, not called here.
        Host.RegisterPrefab("Prefabs/UI/UI", GameUI);
        // The path ends in the item's name, which is the form ItemPrefab builds when Loc_01 looks
        // an item up.
        Host.RegisterPrefab("Prefabs/Items/Item_orb_key", () => Item("Item_orb_key").gameObject);
        Host.RegisterPrefab("Prefabs/Items/Item_charged_crystal", () => Item("Item_charged_crystal").gameObject);
        Host.RegisterPrefab("Prefabs/Cutscenes/LightSpell", LightSpell);
        Host.RegisterScene("Loc_01", Loc_01);
    }

    /// <summary>
    /// The first location: the hall with Archie's close-up (zm_02: curtain and stone cleared, Archie
    /// stands up and his dialog gives the light spell), the book close-up (zm_01: the stamp gives the
    /// orb key, the crystal is taken, the dark corner takes the light spell) and the niche close-up
    /// (zm_03: the orb key opens it, which opens the way to the minigame). Tutorial steps 1-3 end as a
    /// close-up opens, a close-up closes and Archie is talked to.
    /// </summary>
    public static void Loc_01()
    {
        Loc_01 hall = Location<Loc_01>("Loc_01", "audio/music_game");
        Transform zones = hall.transform.Find("Zones");

        zm_02 archie = Zoom<zm_02>("zm_02", hall.transform);
        Transform archieZones = archie.transform.Find("Zones");
        Zone<ActionZoneBase>("CLICK_curtain", archieZones, -2f, 0f, archie.CLICK_curtain, ("_cursor", CursorType.Hand),
            ("_disableGamepoints", new List<string> { "loc01_zm02_curtain" }));
        Zone<ActionZoneBase>("CLICK_stone", archieZones, 2f, 0f, archie.CLICK_stone, ("_cursor", CursorType.Hand),
            ("_disableGamepoints", new List<string> { "loc01_zm02_stone" }));
        Build.Set(archie, "_fadeOut", new List<ObjectFader> { Build.Add<ObjectFader>(Build.Object("ArchieSitting", archie.transform)) });
        // ArchieStanding goes under the hall rather than the close-up, so it shows in the location
        // itself.
        Build.Set(archie, "_fadeIn", new List<ObjectFader> { Build.Add<ObjectFader>(Build.Object("ArchieStanding", hall.transform)) });
        GameObject dialog = Build.Object("DIALOG_archie", zones);
        dialog.transform.localPosition = new Vector3(0f, 1f, 0f);
        // This zone is built by hand with a PolygonCollider2D instead of Zone()'s box. Both the
        // collider and the zone start off. On a click, tutorial step 3 is marked before the movie
        // starts.
        Build.Add<PolygonCollider2D>(dialog).enabled = false;
        ((Button.ButtonClickedEvent)Build.Get(Build.Add<ActionZoneBase>(dialog, ("_active", false), ("_cursor", CursorType.Question)), "_zoneMethod"))
            .AddListener(() => { hall.TutorStep(3); archie.StartMovie(); });
        archie._dialogArchieZone = dialog;
        Build.Set(hall, "_zm02", archie);

        zm_01 book = Zoom<zm_01>("zm_01", hall.transform);
        Transform bookZones = book.transform.Find("Zones");
        Zone<ActionZoneBase>("CLICK_stamp", bookZones, -2f, 0f, book.CLICK_stamp, ("_cursor", CursorType.Hand));
        Zone<ItemBase>("ITEM_stamp", bookZones, 0f, 0f, book.ITEM_stamp, ("_cursor", CursorType.Hand), ("_active", false),
            ("_enableGamepoints", new List<string> { "loc01_zoom_book" }), ("_disableGamepoints", new List<string> { "loc01_zoom_item_orbkey" }),
            ("_item", ItemPrefab("Item_orb_key")));
        Zone<ItemBase>("CLICK_zone_crystall", bookZones, 0f, -2f, book.CLICK_zone_crystall, ("_cursor", CursorType.Hand),
            ("_disableGamepoints", new List<string> { "loc01_zoom_item_crystal" }), ("_item", ItemPrefab("Item_charged_crystal")));
        Zone<ActionZoneBase>("SPELL_dark", bookZones, 2f, 0f, book.SPELL_dark, ("_cursor", CursorType.Use),
            ("_activeItemsString", new List<string> { "first" }), ("_disableGamepoints", new List<string> { "loc01_zm01_dark" }), ("_activeBBT", true));

        zm_03 niche = Zoom<zm_03>("zm_03", hall.transform);
        niche._zoomAnimator = Build.Add<Animator>(niche.gameObject);
        // The clip's only event calls AnimEndMethod at 1 s.
        niche._zoomAnimator.clips.Add(new AnimationClip { name = "Loc_01_zm_03_Stamp", events = new[] { new AnimationEvent { time = 1f, functionName = "AnimEndMethod" } } });
        niche._itmKey = Zone<ActionZoneBase>("USE_orb_key", niche.transform.Find("Zones"), 0f, 0f, niche.UseKey, ("_cursor", CursorType.Use),
            ("_activeItems", new List<DraggableObjectBase> { ItemPrefab("Item_orb_key") }), ("_activeBBT", true),
            ("_disableGamepoints", new List<string> { "loc01_zm03_usekey" }));
        niche._loc01NishaClosed = Build.Add<ObjectFader>(Build.Object("NicheClosed", niche.transform));
        // GO_minigame and LocationSwitcher_2 both start inactive. They list under
        // _enableGamepoints the same gamepoint that USE_orb_key lists under _disableGamepoints, so
        // one gamepoint ties the key to both ways into Loc_01_minigame.
        Zone<LocationSwitcher>("GO_minigame", niche.transform.Find("Zones"), 0f, -2f, null, ("_locationName", "Loc_01_minigame"), ("_cursor", CursorType.Up),
            ("_active", false), ("_enableGamepoints", new List<string> { "loc01_zm03_usekey" }));
        // All three close-ups send the same TutorStep(2) call when they finish.
        foreach (ZoomBase zoom in new ZoomBase[] { archie, book, niche }) zoom._zoomFinishedActions.AddListener(() => hall.TutorStep(2));

        // Each hall zone opens its close-up and calls TutorStep(1). The zones' x of -4 to 4 lies
        // inside the ±8.9 the camera shows.
        Zone<ZoomSwitcher>("zn_01", zones, -4f, 1f, () => hall.TutorStep(1), ("_zoom", book), ("_cursor", CursorType.Zoom), ("_popupText", "loc01_popup_book"));
        Zone<ZoomSwitcher>("zn_02", zones, 0f, 3f, () => hall.TutorStep(1), ("_zoom", archie), ("_cursor", CursorType.Zoom), ("_popupText", "loc01_popup_archie"));
        Zone<ZoomSwitcher>("zn_03", zones, 4f, 1f, () => hall.TutorStep(1), ("_zoom", niche), ("_cursor", CursorType.Zoom), ("_popupText", "loc01_popup_niche"));
        Zone<LocationSwitcher>("LocationSwitcher_2", zones, 4f, -1.5f, null, ("_locationName", "Loc_01_minigame"), ("_cursor", CursorType.Up),
            ("_active", false), ("_activeBBT", true), ("_enableGamepoints", new List<string> { "loc01_zm03_usekey" }));
    }

    /// <summary>The cutscene of Archie's dialog that gives the light spell: it opens from the black screen; the
    /// clip of its step shows his line, then lets a click end it.</summary>
    static GameObject LightSpell()
    {
        GameObject cutscene = Build.Object("LightSpell");
        Animator anim = Build.Add<Animator>(cutscene);
        // The clip name ends in the index of the only step, 0. SetText fires at 0.5 s and
        // StartTaking at 1 s, so the line is shown before a click can end the step.
        anim.clips.Add(new AnimationClip { name = "stepIndex=0", events = new[] {
            new AnimationEvent { time = 0.5f, functionName = "SetText" }, new AnimationEvent { time = 1f, functionName = "StartTaking" } } });
        Build.Add<Cutscene>(cutscene, ("_anim", anim), ("_startsWithFade", true), ("_ActiveText", true),
            ("_cutsceneSteps", new List<Cutscene.CutsceneStep> { new Cutscene.CutsceneStep { CharacterName = "Archie", TextId = "loc01_cs_light_spell" } }));
        return cutscene;
    }

    /// <summary>
    /// What every location scene holds: the main camera that sends the mouse to 2D colliders, an event
    /// system, the gamepoint manager (which brings the UI), the audio manager with the location's
    /// playlist, and the location's root with its script T; zones go under its child "Zones".
    /// </summary>
    public static T Location<T>(string name, string music) where T : LocationBase
    {
        GameObject camera = Build.Object("Main Camera");
        camera.tag = "MainCamera";
        // At z -10 the camera stays in front of the zones, which sit at z 0.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Build.Add<Camera>(camera);
        // The raycaster lets the EventSystem below send pointer events to the zones' 2D colliders.
        Build.Add<Physics2DRaycaster>(camera);
        Build.Add<AudioListener>(camera);
        Build.Add<CursorAnimation>(camera);
        Build.Add<EventSystem>(Build.Object("EventSystem"));
        Build.Add<GamepointManager>(Build.Object("GamepointManager"));
        // The location's music is its only playlist entry, and music changes fade over 2 s.
        Build.Add<AudioManager>(Build.Object("AudioManager"), ("_playlist", new List<string> { music }), ("_musicChangeFadeTime", 2f),
            ("audioMixer", new AudioMixer("Music", "Effects", "Voice", "Ambient") { name = "MainMixer" }));

        GameObject root = Build.Object(name);
        Build.Object("Zones", root.transform);
        return Build.Add<T>(root);
    }

    /// <summary>A hidden close-up of type T on the "Zoom" layer under the location; its zones go under its child "Zones".</summary>
    public static T Zoom<T>(string name, Transform location, ZoomType type = ZoomType._640x480) where T : ZoomBase
    {
        GameObject zoom = Build.Object(name, location);
        zoom.layer = LayerMask.NameToLayer("Zoom");
        // The zones child carries the "Zoom" layer because Zone() copies its parent's layer onto
        // each zone.
        Build.Object("Zones", zoom.transform).layer = zoom.layer;
        T script = Build.Add<T>(zoom, ("Type", type));
        // Close-ups start hidden, and the zones built under them later stay hidden with them.
        zoom.SetActive(false);
        return script;
    }

    /// <summary>A clickable scene zone: a 1.5 x 1.5 collider at a local position, on its parent's layer, with its
    /// script T, the inspector values given and its zone method.</summary>
    public static T Zone<T>(string name, Transform parent, float x, float y, UnityAction method,
        params (string field, object value)[] values) where T : ActionZoneBase
    {
        GameObject zone = Build.Object(name, parent);
        // Zones take their parent's layer, so those under a close-up's "Zones" child end up on
        // "Zoom".
        zone.layer = parent.gameObject.layer;
        zone.transform.localPosition = new Vector3(x, y, 0f);
        // Boxes are 1.5 wide, so zones under the same parent need centres at least 1.5 apart on x
        // or y to keep clickables apart. Loc_01 keeps them 2 or more apart.
        Build.Add<BoxCollider2D>(zone, ("size", new Vector2(1.5f, 1.5f)));
        T script = Build.Add<T>(zone, values);
        // A null method adds no listener, as for the location switchers.
        if (method != null) ((Button.ButtonClickedEvent)Build.Get(script, "_zoneMethod")).AddListener(method);
        return script;
    }

    /// <summary>The registered item prefab of that name.</summary>
    static UIInventoryItem ItemPrefab(string name)
    {
        // Resources.Load gives null when nothing is at the path. The names used in Loc_01 match
        // the paths RegisterGame registers.
        return Resources.Load<UIInventoryItem>("Prefabs/Items/" + name);
    }

    /// <summary>
    /// An inventory item as its prefab is built: an image with its small, highlighted and large
    /// sprites and a stack counter; a zoom tool opens the given close-up.
    /// </summary>
    public static UIInventoryItem Item(string name, ZoomBase zoomTool = null)
    {
        GameObject go = Build.UI(name, null, 0, 0, 64, 64);
        Build.Add<Image>(go);
        // At (20, -20) from the icon's centre, the counter sits near the lower right corner. It
        // starts hidden.
        Text count = Build.Text("Count", go.transform, 20, -20, "", 40);
        count.gameObject.SetActive(false);
        UIInventoryItem item = Build.Add<UIInventoryItem>(go, ("_countText", count), ("_cursor", CursorType.Hand),
            ("_sprite64", Sprite(name + "_64")), ("_sprite64NonHighlighted", Sprite(name + "_64_dark")), ("_sprite250", Sprite(name + "_250")));
        if (zoomTool != null)
        {
            // Plus and PlusDisabled overlap at the upper right of the 64 px icon; only
            // PlusDisabled starts shown.
            GameObject plus = Picture("Plus", go.transform, 25, 25, 16, 16).gameObject;
            GameObject plusDisabled = Picture("PlusDisabled", go.transform, 25, 25, 16, 16).gameObject;
            plus.SetActive(false);
            Build.Set(item, "_zoomToolItem", true);
            Build.Set(item, "_zoomToolPrefab", zoomTool);
            Build.Set(item, "_zoomToolPlus", plus);
            Build.Set(item, "_zoomToolPlusDisabled", plusDisabled);
        }
        return item;
    }

    static Sprite Sprite(string name)
    {
        // The sprite covers the whole 64 x 64 texture, which is named after it. Its pivot
        // (Vector2.zero) is the lower left corner.
        return UnityEngine.Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), Vector2.zero);
    }

    /// <summary>An image that only shows: it lets the clicks through to what lies under it.</summary>
    static Image Picture(string name, Transform parent, float x, float y, float width = 64, float height = 64, float alpha = 1f)
    {
        Image image = Build.Image(name, parent, x, y, width, height);
        image.raycastTarget = false;
        image.color = new Color(1f, 1f, 1f, alpha);
        return image;
    }

    static CanvasGroup Group(string name, Transform parent, float alpha, bool blocks = true)
    {
        // interactable follows blocksRaycasts, so a group that doesn't block is also not
        // interactable.
        return Build.Add<CanvasGroup>(Build.UI(name, parent, 0, 0, 0, 0), ("alpha", alpha), ("blocksRaycasts", blocks), ("interactable", blocks));
    }

    /// <summary>
    /// The persistent in-game UI: UIController on the root with the path graph, the event system and
    /// the localization, the zoom controller's world objects, and the canvas with the HUD (hint
    /// button, inventory bar, spells, minigame and hidden-object panels), the popup, speech bubble,
    /// tutorial, cutscene layer, dialogs, effects that scripts clone, pause and screen faders.
    /// </summary>
    static GameObject GameUI()
    {
        GameObject root = Build.Object("UI");
        UIController ui = Build.Add<UIController>(root);
        ui.pathfind = Build.Add<Pathfind>(root);
        ui.EventSystem = Build.Add<EventSystem>(Build.Object("EventSystem", root.transform));
        ui.LocalizationManager = Build.Add<LocalizationManager>(Build.Object("Localization", root.transform));
        ui.CursorsPreset = Cursors("cursor");
        ui.CursorsHardwarePreset = Cursors("hardware");
        ui.UiZoomController = ZoomController(root.transform);
        ui.UIFROGController = Build.Add<UIFROGController>(Build.Object("FROG", root.transform));

        ui.canvas = Build.Canvas("Canvas");
        Transform canvas = ui.canvas.transform;
        // With worldPositionStays false, the canvas keeps its own local position, rotation and
        // scale under the UI root.
        canvas.SetParent(root.transform, false);
        ui.glint = Picture("Glint", canvas, 683, 384, 100, 100).rectTransform;
        // Zero scale hides the glint while it stays active.
        ui.glint.localScale = Vector3.zero;

        CanvasGroup hud = Group("Hud", canvas, 1f);
        ui.Hud = hud.gameObject;
        Transform left = Build.UI("Left", hud.transform, 0, 0, 0, 0).transform, right = Build.UI("Right", hud.transform, 0, 0, 0, 0).transform;
        // This is created before the HUD buttons because their click methods come from it.
        ui.UIDialogsController = Build.Add<UIDialogsController>(Build.UI("Dialogs", canvas, 0, 0, 0, 0));
        UIDialogsController dialogs = ui.UIDialogsController;
        Build.Button("ButtonMenu", left, 70, 40, dialogs.ButtonOpenMenuDialog);
        GameObject map = Build.Button("ButtonMap", left, 70, 90, dialogs.ButtonOpenMapDialog).gameObject;
        GameObject tasks = Build.UI("Tasks", left, 250, 740, 400, 40);
        ui.UITaskController = Build.Add<UITaskController>(tasks, ("_taskText", Build.Text("TaskText", tasks.transform, 0, 0, "", 400)));
        Image zoneBack = Picture("ZoneBack", hud.transform, 683, 120, 200, 60, 0f);
        Build.Add<Animation>(zoneBack.gameObject);
        ui.UiButtons = Build.Add<UIButtons>(hud.gameObject, ("_buttonMap", map), ("_left", left.gameObject), ("_right", right.gameObject),
            ("_buttonTasks", tasks), ("_zoneBack", zoneBack.GetComponent<Animation>()),
            ("_zoneBackHighlight", Picture("ZoneBackHighlight", hud.transform, 683, 120, 200, 60, 0f).gameObject));

        UIHintController hint = Build.Add<UIHintController>(hud.gameObject, ("_hintStartPos", Build.UI("HintStart", right, 1290, 50, 0, 0).transform));
        Button hintButton = Build.Button("ButtonHint", right, 1290, 50, () => hint.ButtonHint(false));
        // This widens the button to 100 x 60. HintStart sits on its centre at (1290, 50).
        hintButton.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 60);
        Transform h = hintButton.transform;
        hint._hintBtn = Build.Add<HintBtn>(hintButton.gameObject, ("color", Picture("HintColor", h, 0, 0)), ("level", Picture("HintLevel", h, 0, -41)),
            ("shine", Picture("HintShine", h, 0, 0, alpha: 0f)), ("particle", Picture("HintParticle", h, 0, 0, alpha: 0f)),
            ("hint", Picture("HintIcon", h, 0, 0)), ("skip", Picture("SkipIcon", h, 0, 0, alpha: 0f)));
        // This is a hidden template handed to the hint controller as _hintPrefab.
        GameObject marker = Build.UI("HintMarker", hud.transform, 0, 0, 40, 40);
        Build.Add<Animator>(marker);
        Build.Add<ParticleSystem>(Build.Object("HintParticles", marker.transform));
        marker.SetActive(false);
        Build.Set(hint, "_hintPrefab", marker.transform);

        ui.UIInventoryController = Inventory(hud.transform);
        ui.UIMagicController = Magic(hud.transform, ui.UIInventoryController);
        ui.UIMGController = Minigame(hud.transform, hint, dialogs);
        HiddenObjectPanels(ui, hud.transform);
        GameObject close = Build.Button("ButtonCloseZoom", canvas, 1100, 640, ui.UiZoomController.ButtonCloseZoom).gameObject;
        GameObject closeDone = Build.Button("ButtonCloseZoomDone", canvas, 1100, 600, ui.UiZoomController.ButtonCloseZoom).gameObject;
        close.SetActive(false);
        closeDone.SetActive(false);
        Build.Set(ui.UiZoomController, "_closeBtn", new List<GameObject> { close });
        Build.Set(ui.UiZoomController, "_closeBtnSpecial", new List<GameObject> { closeDone });

        GameObject popup = Build.UI("Popup", canvas, 0, 0, 150, 40);
        Build.Set(ui, "_popupRectTransform", popup.transform);
        Build.Set(ui, "_popupImage", Picture("PopupBack", popup.transform, 0, 0, 150, 40));
        Build.Set(ui, "_popupText", Build.Text("PopupText", popup.transform, 0, 0, "", 150));
        popup.SetActive(false);

        GameObject bubble = Build.UI("BBTController", canvas, 683, 220, 0, 0);
        CanvasGroup bbt = Group("BBT", bubble.transform, 0f);
        Picture("BBTBack", bbt.transform, 0, 0, 500, 80);
        ui.UIBBTController = Build.Add<UIBBTController>(bubble, ("bbt", bbt), ("_bbtText", Build.Text("BBTText", bbt.transform, 0, 0, "", 480)));

        ui.UITutorial = Tutorial(canvas, dialogs);
        ui.UICutsceneController = Cutscenes(canvas, hud);
        GameDialogs(dialogs);
        dialogs.transform.SetAsLastSibling(); // over the HUD, tutorial and cutscenes; under the pause and screen faders
        // This comes after the dialogs' SetAsLastSibling, so the teleport window is drawn over the
        // dialogs.
        TeleportWindow(canvas);

        Transform effects = Build.Object("Effects", canvas).transform;
        foreach (string effect in new[] { "MagicLight", "MagicLightRight", "MagicMemory", "Skip" })
        {
            GameObject e = Build.Object(effect, effects);
            if (effect.StartsWith("MagicLight")) Build.Add<UIMagicLightSound>(e);
            e.SetActive(false);
        }

        // This is made after the dialogs, teleport window and effects, so its shade covers them.
        // It shows nothing and takes no clicks while its alpha is 0.
        CanvasGroup pause = Group("PauseFader", canvas, 0f, false);
        // The shade is sized from Screen.width and Screen.height as they are when the prefab is
        // built.
        Build.Image("PauseShade", pause.transform, 683, 384, Screen.width, Screen.height).color = new Color(0f, 0f, 0f, 0.7f);
        Build.Button("ButtonResume", pause.transform, 683, 384, ui.TogglePause);
        Build.Set(ui, "_pauseFader", pause.gameObject);

        // This is made last on the canvas, so it is drawn over everything, the pause fader
        // included.
        Image black = Picture("ScreenFader", canvas, 683, 384, Screen.width, Screen.height);
        black.color = Color.black;
        // The group's alpha stays at its default of 1, so the fader starts opaque black. With
        // blocksRaycasts off, clicks pass through it even while it is fully black.
        CanvasGroup fade = Build.Add<CanvasGroup>(black.gameObject, ("blocksRaycasts", false), ("interactable", false));
        ui.ScreenFader = Build.Add<ScreenFader>(black.gameObject, ("_canvasGroup", fade));
        return root;
    }

    /// <summary>A cursor preset with a texture (one frame for the animated ones) for every cursor type.</summary>
    static CursorsPreset Cursors(string name)
    {
        CursorsPreset preset = ScriptableObject.CreateInstance<CursorsPreset>();
        preset.name = name;
        foreach (FieldInfo f in typeof(CursorsPreset).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            // Every non-public instance field of CursorsPreset needs a name of at least seven
            // characters, or Substring throws. The first seven characters are cut and the rest is
            // lower-cased. A field "_cursorHand" in preset "hardware" would name its texture
            // "hardware_hand".
            var texture = new Texture2D(32, 32) { name = name + "_" + f.Name.Substring(7).ToLowerInvariant() };
            // Fields of any other type are left unset.
            if (f.FieldType == typeof(Texture2D)) f.SetValue(preset, texture);
            else if (f.FieldType == typeof(List<Texture2D>)) f.SetValue(preset, new List<Texture2D> { texture });
        }
        return preset;
    }

    /// <summary>The zoom controller with its world objects: the dimmer behind close-ups and the two borders
    /// with their frames; its close buttons are on the canvas.</summary>
    static UIZoomController ZoomController(Transform root)
    {
        GameObject zoom = Build.Object("ZoomController", root);
        SpriteRenderer fader = Build.Add<SpriteRenderer>(Build.Object("ZoomFader", zoom.transform));
        fader.color = new Color(0f, 0f, 0f, 0f);
        var borders = new List<GameObject>();
        GameObject Border(string name)
        {
            GameObject border = Build.Object(name, zoom.transform), frame = Build.Object("Frame", border.transform);
            Build.Add<SpriteRenderer>(frame);
            borders.Add(frame);
            border.SetActive(false);
            return border;
        }
        // C# evaluates these arguments left to right, so both Border calls have filled the frames
        // list before Build.Add receives it.
        return Build.Add<UIZoomController>(zoom, ("_zoomFader", fader), ("_border640x480", Border("Border640x480")),
            ("_border300x300", Border("Border300x300")), ("_borders", borders));
    }

    /// <summary>
    /// The inventory bar: ten slots (eight in view, 112 apart) in the collected-items holder, the
    /// holder of items in flight or in hand (screen pixels), the scroll arrows, the lock toggle, the
    /// flight particles and the zoom-tool light that items clone.
    /// </summary>
    static UIInventoryController Inventory(Transform hud)
    {
        GameObject bar = Build.UI("Inventory", hud, 0, 0, 0, 0);
        Build.Add<Animator>(bar);
        RectTransform collected = (RectTransform)Build.UI("Collected", bar.transform, 683, 50, 900, 80).transform;
        var slots = new List<UIInventoryController.InventorySlot>();
        for (int i = 0; i < 10; i++)
        {
            // Slot i sits -392 + 112 i from the holder's centre. Slots 0 (-392) through 7 (392)
            // stay within the 900 px holder, since 392 plus the 32 px half-width is 424, under
            // 450. Slots 8 (504) and 9 (616) lie wholly outside it.
            RectTransform slot = (RectTransform)Build.UI("Slot" + i, collected, -392 + 112 * i, 0, 64, 64).transform;
            Image effect = Picture("Effect", slot, 0, 0, 80, 80);
            effect.gameObject.SetActive(false);
            slots.Add(new UIInventoryController.InventorySlot { SlotTransform = slot, Effect = effect });
        }
        GameObject particles = Build.Object("FlyParticle", bar.transform);
        Build.Add<ParticleSystem>(Build.Object("Sparks", particles.transform));
        var inventory = Build.Add<UIInventoryController>(bar, ("_inventoryAnim", bar.GetComponent<Animator>()), ("_slots", slots),
            ("_collectedItemsHolder", collected), ("_uncollectedItemsHolder", Build.UI("Uncollected", bar.transform, 0, 0, 0, 0).transform),
            ("_middlePoint", Build.UI("MiddlePoint", bar.transform, 683, 384, 0, 0).transform), ("_flyParticle", particles));
        // The holder spans x 233-1133 on screen (683 ± 450). The 40 px arrows at 205 and 1160 sit
        // just outside it on either side.
        Button arrowLeft = Build.Button("ArrowLeft", bar.transform, 205, 50, inventory.MoveLeft);
        Button arrowRight = Build.Button("ArrowRight", bar.transform, 1160, 50, inventory.MoveRight);
        // One chained assignment gives both arrows a size of 40 x 60.
        arrowLeft.GetComponent<RectTransform>().sizeDelta = arrowRight.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 60);
        Build.Set(inventory, "_arrowButtons", new List<Button> { arrowLeft, arrowRight });
        Toggle lockToggle = Build.Toggle("ToggleLock", bar.transform, 1160, 110);
        lockToggle.onValueChanged.AddListener(on => inventory.Locked = on);
        Build.Set(inventory, "_lockBtn", lockToggle);
        Build.Set(inventory, "_lockBtnOn", Picture("LockOn", lockToggle.transform, 0, 0, 30, 30).gameObject);
        Build.Set(inventory, "_lockBtnOff", Picture("LockOff", lockToggle.transform, 0, 0, 30, 30).gameObject);
        GameObject light = Picture("ZtLight", bar.transform, 0, 0, 80, 80).gameObject;
        Build.Add<ZtLight>(light);
        light.SetActive(false);
        inventory._ztlight = light;
        return inventory;
    }

    /// <summary>The two spell slots above the hint button: empty placeholders, their highlight effects, and the
    /// spells themselves, held as magic inventory items named "first" and "second" until their gamepoints.</summary>
    static UIMagicController Magic(Transform hud, UIInventoryController inventory)
    {
        GameObject holder = Build.UI("Magic", hud, 0, 0, 0, 0);
        inventory._magicHolder = (RectTransform)holder.transform;
        UIMagicController magic = Build.Add<UIMagicController>(holder);
        var spells = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The spell slots sit at x 1230 and 1300, y 160, above the hint button at (1290, 50).
            float x = 1230 + 70 * i;
            magic.emptySlots.Add(Picture("EmptySlot" + (i + 1), holder.transform, x, 160));
            Image effect = Picture("SpellEffect" + (i + 1), holder.transform, x, 160, 90, 90);
            Build.Add<SpinMagic>(effect.gameObject, ("img", effect));
            effect.gameObject.SetActive(false);
            magic.effects.Add(effect);
            // These names are matched as strings elsewhere, as in SPELL_dark's _activeItemsString
            // in Loc_01.
            GameObject spell = Build.UI(i == 0 ? "first" : "second", holder.transform, x, 160, 64, 64);
            Build.Add<Image>(spell);
            Build.Add<Animator>(spell).enabled = false;
            Build.Add<MagicAnimator>(spell, ("anim", spell.GetComponent<Animator>()));
            Text count = Build.Text("Count", spell.transform, 20, -20, "", 40);
            count.gameObject.SetActive(false);
            Build.Add<UIInventoryItem>(spell, ("magic", true), ("_currentCount", 1), ("_countText", count),
                ("_cursor", i == 0 ? CursorType.Magic1 : CursorType.Magic2));
            spell.SetActive(false);
            spells[i] = spell;
        }
        magic.first = spells[0];
        magic._second = spells[1];
        return magic;
    }

    /// <summary>The minigame panel: the standard layout (reset, help and the charging skip button) and the
    /// story layout (text, skip with its charge, help and four page checks).</summary>
    static UIMGController Minigame(Transform hud, UIHintController hint, UIDialogsController dialogs)
    {
        GameObject panel = Build.UI("MG", hud, 0, 0, 0, 0);
        UIMGController mg = Build.Add<UIMGController>(panel);
        GameObject standard = Build.UI("Standard", panel.transform, 0, 0, 0, 0);
        mg._standartResetBtn = Build.Button("ButtonMGReset", standard.transform, 850, 150, mg.ResetButton);
        mg._standartHelpBtn = Build.Button("ButtonMGHelp", standard.transform, 990, 150, dialogs.ButtonOpenMgHelp);
        Button skip = Build.Button("ButtonMGSkip", standard.transform, 1130, 150, mg.Skip);
        // The minigame skip button is handed to the hint controller, not to mg.
        Build.Set(hint, "_skipBtn", Build.Add<MGSkipBtn>(skip.gameObject));
        GameObject story = Build.UI("Story", panel.transform, 0, 0, 0, 0);
        mg._storyText = Build.Text("StoryText", story.transform, 683, 700, "", 600);
        mg._storySkipBtn = Build.Button("ButtonStorySkip", story.transform, 1130, 250, mg.StorySkip);
        mg._storySkipBtnSlider = Picture("StorySkipCharge", mg._storySkipBtn.transform, 0, 0, 120, 30);
        mg._storyHelpBtn = Build.Button("ButtonStoryHelp", story.transform, 990, 250, dialogs.ButtonOpenMgHelp);
        var pages = new Toggle[4];
        for (int i = 0; i < 4; i++)
        {
            // The page checks sit at x 500, 560, 620 and 680. They are not interactable, so clicks
            // don't tick them.
            pages[i] = Build.Toggle("PageCheck" + (i + 1), story.transform, 500 + 60 * i, 640);
            pages[i].interactable = false;
        }
        mg._storyPagecheck1 = pages[0];
        mg._storyPagecheck2 = pages[1];
        mg._storyPagecheck3 = pages[2];
        mg._storyPagecheck4 = pages[3];
        Build.Set(mg, "_pageCheckGameobject", System.Array.ConvertAll(pages, p => p.gameObject));
        Build.Set(mg, "_standartGameobject", standard);
        Build.Set(mg, "_storyGameobject", story);
        // Both layouts and the panel start hidden.
        standard.SetActive(false);
        story.SetActive(false);
        panel.SetActive(false);
        return mg;
    }

    /// <summary>The hidden-object panels, hidden until a hidden-object scene shows its own: the list of
    /// items to find (the difference counter lies inside it), the riddle text and the pair counter.</summary>
    static void HiddenObjectPanels(UIController ui, Transform hud)
    {
        GameObject list = Build.UI("HO", hud, 683, 50, 900, 80);
        var labels = new List<UIHOItemSlot>();
        for (int i = 0; i < 8; i++)
        {
            GameObject slot = Build.UI("HOSlot" + i, list.transform, -336 + 96 * i, 0, 90, 30);
            labels.Add(Build.Add<UIHOItemSlot>(slot, ("_anim", Build.Add<Animator>(slot)),
                ("_itemNameText", Build.Text("HOSlotText", slot.transform, 0, 0, "", 90))));
        }
        GameObject pick = Build.Object("HOPickEffect", list.transform);
        pick.SetActive(false);
        ui.UIHOController = Build.Add<UIHOController>(list, ("_group", Build.Add<GridLayoutGroup>(list)), ("_textLabels", labels),
            ("PickEffect", pick), ("PickParticle", Build.Add<ParticleSystem>(Build.Object("HOPickParticle", list.transform))));

        GameObject riddle = Build.UI("HOText", hud, 683, 50, 900, 80);
        ui.UIHOTextController = Build.Add<UIHOTextController>(riddle, ("_anim", Build.Add<Animator>(riddle)),
            ("_textField", Build.Text("HORiddle", riddle.transform, 0, 0, "", 900)),
            ("PickParticle", Build.Add<ParticleSystem>(Build.Object("HOTextParticle", riddle.transform))));
        GameObject pairs = Build.UI("HOPair", hud, 683, 50, 900, 80);
        ui.UIHOPairController = Build.Add<UIHOPairController>(pairs, ("_textField", Build.Text("HOPairText", pairs.transform, 0, 0, "", 900)),
            ("_firstTextPart", "id_ho_pairs_find"), ("_secondTextPart", "id_ho_pairs_left"));
        GameObject diff = Build.UI("HODiff", list.transform, 0, 0, 900, 80);
        ui.UIHODiffController = Build.Add<UIHODiffController>(diff, ("_textField", Build.Text("HODiffText", diff.transform, 0, 0, "", 900)),
            ("_firstTextPart", "Find "), ("_secondTextPart", " differences."));
        // HODiff is a child of HO and is also hidden on its own. Showing the HO list alone
        // therefore leaves the difference counter hidden.
        foreach (GameObject panel in new[] { list, riddle, pairs, diff }) panel.SetActive(false);
    }

    /// <summary>The tutorial overlay: two arrows, the step's text box, the highlighted zone, the skip button
    /// (it asks for confirmation) and the steps 0-19, each checking tutorial_stepNN when it ends.</summary>
    static UITutorial Tutorial(Transform canvas, UIDialogsController dialogs)
    {
        GameObject overlay = Build.UI("Tutorial", canvas, 0, 0, 0, 0);
        CanvasGroup box = Group("TutorialDialog", overlay.transform, 0f, false);
        Picture("TutorialBack", box.transform, 0, 0, 400, 100);
        Text text = Build.Text("TutorialText", box.transform, 0, 0, "", 380);
        GameObject zone = Picture("TutorialZone", overlay.transform, 0, 0, 120, 120, 0.3f).gameObject;
        zone.SetActive(false);
        CanvasGroup skip = Group("TutorialSkip", overlay.transform, 0f, false);
        Build.Button("ButtonTutorialSkip", skip.transform, 1250, 700, dialogs.ButtonTutorialConfimShow);
        // Where each step points: the book zone of Loc_01, the close-up's cross, Archie, the hint
        // button, the inventory, the minigame help and skip buttons, the map button.
        var arrows = new Dictionary<int, Vector2>
        {
            [1] = new Vector2(380, 500), [2] = new Vector2(1100, 680), [3] = new Vector2(683, 520), [4] = new Vector2(1290, 120),
            [8] = new Vector2(291, 130), [14] = new Vector2(990, 200), [15] = new Vector2(1130, 200), [17] = new Vector2(70, 150),
        };
        // Each arrow sits above its target. Arrow 2 is 40 px over the close button at (1100, 640),
        // and arrow 4 is 70 px over the hint button at (1290, 50). Arrow 8 is 80 px over inventory
        // slot 0 at 683 - 392 = 291. Arrows 14 and 15 are 50 px over the minigame help and skip
        // buttons at y 150, and arrow 17 is 60 px over the map button at (70, 90). Moving one of
        // these buttons needs its arrow moved too.
        var steps = new List<TutorialStep>();
        for (int i = 0; i < 20; i++)
        {
            // A step with no entry leaves arrow at Vector2.zero, which then means "no arrow" and
            // gets the default (683, 300). An entry placed exactly at (0, 0) would be replaced the
            // same way.
            arrows.TryGetValue(i, out Vector2 arrow);
            // Step 0 checks "tutorial_step0", not "tutorial_step00". From step 1 on, the number
            // has two digits, so 7 gives "tutorial_step07". The text ids keep two digits
            // throughout, from "id_tutorial_00".
            steps.Add(new TutorialStep(arrow == Vector2.zero ? new Vector2(683, 300) : arrow, Vector2.zero, new Vector2(683, 450), "id_tutorial_" + i.ToString("00"))
            {
                checkGamepointOnEnd = i == 0 ? "tutorial_step0" : "tutorial_step" + i.ToString("00")
            });
        }
        return Build.Add<UITutorial>(overlay, ("_arrow1", Picture("TutorialArrow1", overlay.transform, 0, 0, alpha: 0f).gameObject),
            ("_arrow2", Picture("TutorialArrow2", overlay.transform, 0, 0, alpha: 0f).gameObject), ("_dialog", box.gameObject),
            ("_dialogText", text), ("_zone", zone), ("_skipBtn", skip), ("list", steps));
    }

    /// <summary>The cutscene layer over the HUD: the video, the subtitle box coloured per character, the
    /// click-to-continue line, the step-forward and skip buttons.</summary>
    static UICutsceneController Cutscenes(Transform canvas, CanvasGroup hud)
    {
        CanvasGroup layer = Group("Cutscene", canvas, 0f, false);
        GameObject video = Build.Add<RawImage>(Build.UI("Video", layer.transform, 683, 384, Screen.width, Screen.height)).gameObject;
        video.GetComponent<RawImage>().raycastTarget = false;
        video.SetActive(false);
        CanvasGroup subtitles = Group("Subtitles", layer.transform, 0f, false);
        Text line = Build.Text("SubtitleText", subtitles.transform, 683, 100, "", 800);
        var colors = Build.Add<CharactersTextColorsPreset>(layer.gameObject, ("CharactersColors", new List<CharactersTextColorsPreset.CharacterColor>
        {
            new CharactersTextColorsPreset.CharacterColor { CharacterName = "Hero", TextColor = new Color32(255, 255, 255, 255) },
            new CharactersTextColorsPreset.CharacterColor { CharacterName = "Archie", TextColor = new Color32(255, 220, 120, 255) },
        }));
        UICutsceneController cutscenes = Build.Add<UICutsceneController>(layer.gameObject, ("_textColorsPreset", colors), ("_rawImage", video.GetComponent<RawImage>()),
            ("_textBack", subtitles), ("_text", line), ("_hudCanvas", hud), ("_cutsceneCanvas", layer));
        cutscenes._clickToContinue = Build.Text("ClickToContinue", layer.transform, 683, 40, "", 300);
        cutscenes._clickToContinue.enabled = false;
        Build.Add<LocalizedText>(cutscenes._clickToContinue.gameObject, ("localizedKey", "id_click_to_continue"));
        Build.Button("ButtonCutsceneNext", layer.transform, 1250, 110, cutscenes.NextStep);
        GameObject skip = Build.Button("ButtonCutsceneSkip", layer.transform, 1250, 730, cutscenes.Skip).gameObject;
        skip.SetActive(false);
        Build.Set(cutscenes, "_skipButton", skip);
        return cutscenes;
    }

    /// <summary>The dialogs of UIDialogsController, each hidden over its shade.</summary>
    static void GameDialogs(UIDialogsController dialogs)
    {
        Transform parent = dialogs.transform;
        Transform menu = Dialog("MenuDialog", parent, "id_game_menu");
        Build.Button("ButtonMenuResume", menu, 683, 500, dialogs.ButtonCloseMenuDialog);
        Build.Button("ButtonMenuOptions", menu, 683, 450, dialogs.ButtonOpenOptionsDialog);
        Build.Button("ButtonMenuQuit", menu, 683, 400, dialogs.ButtonOpenQuitDialog);

        Options options = OptionsDialog(parent, "Game");

        var (difficultyDialog, customDialog) = DifficultyDialogs(parent, "Game", dialogs.ButtonOpenDifficultyCustom,
            d => d.Select, c => c.Select);

        Transform quit = Dialog("GameQuitDialog", parent, "id_game_quit");
        Build.Button("ButtonGameQuitOk", quit, 610, 300, dialogs.ButtonQuit);
        Build.Button("ButtonGameQuitCancel", quit, 760, 300, dialogs.ButtonCloseQuitDialog);

        Transform item = Dialog("ItemDialog", parent, "id_item_dialog");
        // This is a transparent full-screen image that still catches clicks. Picture would not
        // work here because it turns raycastTarget off.
        GameObject around = Build.Add<Image>(Build.UI("ItemClickAround", item, 683, 384, Screen.width, Screen.height)).gameObject;
        around.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        Image itemImage = Picture("ItemImage", item, 683, 420, 250, 250);
        // It is built after ItemClickAround and the non-clicking ItemImage, so it lies over both
        // and takes clicks on the item itself.
        GameObject click = Build.Add<Image>(Build.UI("ItemClick", item, 683, 420, 250, 250)).gameObject;
        click.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        // Both zones close the item dialog with the same call, so a click on the item or anywhere
        // around it ends the dialog.
        foreach (GameObject zone in new[] { around, click })
            ((Button.ButtonClickedEvent)Build.Get(Build.Add<ItemBase>(zone, ("_cursor", CursorType.Hand)), "_zoneMethod"))
                .AddListener(() => dialogs.ButtonCloseDialogItem(true));

        CanvasGroup end = Dialog("EndDialog", parent, "id_game_end").GetComponent<CanvasGroup>();
        end.alpha = 0f;
        Build.Button("ButtonEndQuit", end.transform, 683, 300, dialogs.ButtonQuitAndDeleteProfile);

        Transform help = Dialog("MGHelpDialog", parent, "id_mg_help");
        Build.Add<MinigameHelpDialog>(help.gameObject).text = Build.Text("MGHelpText", help, 683, 450, "", 600);
        Build.Button("ButtonMGHelpClose", help, 683, 300, dialogs.ButtonCloseMgHelp);

        Transform mapDialog = Dialog("MapDialog", parent, "id_map");
        UIMap map = Build.Add<UIMap>(mapDialog.gameObject);
        map.buttons = new List<LocBtn>();
        for (int i = 0; i < MapLocations.Length; i++)
        {
            // The name is copied into a local on every pass because the lambda below would
            // otherwise capture the loop's single i. Run after the loop ends, it would read
            // MapLocations[12], which is out of range.
            string location = MapLocations[i];
            // Buttons go six to a row, 160 px apart, with rows stepping down from y 520. Index 7
            // (Loc_07) lands at x 200 + 160 = 360, y 520 - 160 = 360. The twelve locations fill
            // two rows; a thirteenth would start a third row at y 200.
            float x = 200 + 160 * (i % 6), y = 520 - 160 * (i / 6);
            Button go = Build.Button("Map" + location, mapDialog, x, y, () => map.SelectLevel(location));
            // This is added after the select action, so it runs second on each click.
            go.onClick.AddListener(map.TutorialStep18);
            map.buttons.Add(new LocBtn
            {
                LevelName = location, LevelButton = go, arrow = Picture("Map" + location + "Here", mapDialog, x, y + 40, 30, 30),
                task = Picture("Map" + location + "Task", mapDialog, x + 50, y + 30, 20, 20),
                checkMark = Picture("Map" + location + "Done", mapDialog, x - 50, y + 30, 20, 20)
            });
        }
        // The zone spans x 290-590 on the first map row, covering the buttons of Loc_02 (x 360)
        // and Loc_03 (x 520).
        map.tutorialZone = Picture("MapTutorialZone", mapDialog, 440, 520, 300, 60, 0.3f).gameObject;
        map.tutorialZone.SetActive(false);
        Build.Button("ButtonMapClose", mapDialog, 1250, 700, dialogs.ButtonCloseMapDialog);

        Transform teleport = Dialog("TeleportDialog", parent, "id_teleport");
        GameObject previews = Build.UI("TeleportLevels", teleport, 0, 0, 0, 0);
        // There is one hidden preview per map location, each named after its location and all
        // placed at the same spot.
        foreach (string location in MapLocations) Picture(location, previews.transform, 683, 450, 400, 250, 0f).gameObject.SetActive(false);
        UITeleport teleporter = Build.Add<UITeleport>(teleport.gameObject, ("_levels", previews));
        Build.Button("ButtonTeleportGo", teleport, 610, 250, teleporter.SelectLevel);
        Build.Button("ButtonTeleportClose", teleport, 760, 250, dialogs.ButtonCloseTeleport);

        Transform ask = Dialog("TutorialAskDialog", parent, "id_tutorial_ask");
        Build.Button("ButtonTutorialYes", ask, 610, 350, dialogs.ButtonTutorialAskYes);
        Build.Button("ButtonTutorialNo", ask, 760, 350, dialogs.ButtonTutorialAskNo);
        Transform confirm = Dialog("TutorialConfirmDialog", parent, "id_tutorial_confirm");
        Build.Button("ButtonTutorialConfirmYes", confirm, 610, 350, dialogs.ButtonTutorialAskConfimYes);
        Build.Button("ButtonTutorialConfirmNo", confirm, 760, 350, dialogs.ButtonTutorialAskConfimNo);

        Build.Set(dialogs, "_menuDialog", menu.gameObject);
        Build.Set(dialogs, "_optionsDialog", options);
        Build.Set(dialogs, "_quitDialog", quit.gameObject);
        Build.Set(dialogs, "_difficultyDialog", difficultyDialog.gameObject);
        Build.Set(dialogs, "_difficultyCustomDialog", customDialog.gameObject);
        Build.Set(dialogs, "_dialogItems", item.gameObject);
        Build.Set(dialogs, "_itemImage", itemImage);
        Build.Set(dialogs, "_itemImageObj", itemImage.gameObject);
        Build.Set(dialogs, "_itemClick", click);
        Build.Set(dialogs, "_click", around);
        Build.Set(dialogs, "_endDialog", end);
        Build.Set(dialogs, "_mgHelp", help.gameObject);
        Build.Set(dialogs, "_map", mapDialog.gameObject);
        Build.Set(dialogs, "_teleport", teleport.gameObject);
        Build.Set(dialogs, "_tutorialAsk", ask.gameObject);
        Build.Set(dialogs, "_tutorialAskConfim", confirm.gameObject);
    }

    /// <summary>The teleport window: a shade that blocks the scene, the location's picture and the zone that
    /// goes there, all hidden until OpenWindow; a click on the shade or the zone closes it.</summary>
    static void TeleportWindow(Transform canvas)
    {
        CanvasGroup window = Group("TeleportWindow", canvas, 0f, false);
        // Build.Image is used rather than Picture so the shade catches clicks. The Button added at
        // the end turns those clicks into CloseWindow.
        GameObject block = Build.Image("TeleportBlock", window.transform, 683, 384, Screen.width, Screen.height).gameObject;
        block.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        Image picture = Picture("TeleportPicture", window.transform, 683, 450, 400, 250);
        // An Image, unlike Picture, leaves raycastTarget on, so this zone can be clicked.
        GameObject go = Build.Add<Image>(Build.UI("TeleportGo", window.transform, 683, 250, 120, 40)).gameObject;
        LocationSwitcher travel = Build.Add<LocationSwitcher>(go, ("_cursor", CursorType.Hand));
        block.SetActive(false);
        go.SetActive(false);
        UITeleportWindow teleport = Build.Add<UITeleportWindow>(window.gameObject, ("locationSwitcher", travel), ("locationImage", picture),
            ("blockZone", block), ("goZone", go));
        Build.Add<Button>(block).onClick.AddListener(teleport.CloseWindow);
        ((Button.ButtonClickedEvent)Build.Get(travel, "_zoneMethod")).AddListener(teleport.CloseWindow);
    }
}
