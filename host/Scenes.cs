// Stand-in for the Unity player's scenes: one builder per scene name, creating its objects and
// setting their inspector fields as the scene would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameHost
{
    /// <summary>
    /// The dictionary is cleared and refilled on every host construction. Each key is the name
    /// passed to SceneManager.LoadScene.
    /// </summary>
    void RegisterScenes()
    {
        var b = SceneManager.builders;
        b.Clear();
        b["00_logo"] = () => { Go("Logo").AddComponent<Logo>(); };
        b["01_2_language"] = BuildLanguage;
        b["02_intro"] = BuildIntro;
        b["03_main_menu"] = BuildMainMenu;
        b["04_lvl_map"] = BuildMap;
        b["05_slots"] = BuildSlots;
        b["06_options"] = BuildOptions;
        b["lvl_base"] = BuildLevel;
        b["de1"] = BuildDe1;
        b["end_scene"] = BuildEnd;
        b["mini_editor"] = BuildEditor;
    }

    /// <summary>
    /// Each call creates a new "ConsoleCoords" object, so each scene builder gets its own canvas.
    /// </summary>
    static Transform Canvas() => Go("ConsoleCoords").transform;

    static T Coord<T>(Transform canvas, string value, float x, float y) where T : Coordinate
    {
        // The coordinate's object is named by its value and placed on the Coords layer at (x, y).
        // Its two labels sit on the canvas at the same spot: one shows the value upper-cased
        // ("play" gives "PLAY"), the other starts empty.
        var c = Go(value, null, x, y, "Untagged", Coords).AddComponent<T>();
        c.value = value;
        // Portals start active. BuildMap overrides this for all but its first slot.
        c.portalIsActive = true;
        c.text = Label(value + "_text", canvas, value.ToUpper(), x, y);
        c.textOver = Label(value + "_over", canvas, "", x, y);
        return c;
    }

    static T Door<T>(Coordinate c, string goTo) where T : Door
    {
        // Marks the coordinate as a door before adding the door component of type T with its
        // target scene. SaveSlot passes "" as the target.
        c.isDoor = true;
        var d = c.gameObject.AddComponent<T>();
        d.GoTo = goTo;
        return d;
    }

    static LocalizedText Localized(Text t, string key)
    {
        var l = t.gameObject.AddComponent<LocalizedText>();
        l.key = key;
        return l;
    }

    static void Floor(float y, float width = 256)
    {
        // The ground object's centre is 4 below y and its box is 8 high, so its top surface lies
        // at y. Floor(-48) gives a centre at -52 and a top at -48.
        Box(Go("ground", null, 0, y - 4, "ground", Ground), width, 8);
    }

    /// <summary>A preload scene's ground, player, Level with its coordinates and Initializer.</summary>
    Player Preload(Player player, params Coordinate[] coords)
    {
        Floor(-48);
        // A scene that already made its own player passes it in, so no second player is
        // instantiated. Otherwise a new one stands at (0, -48) on the floor's top.
        if (player == null)
        {
            player = UnityEngine.Object.Instantiate(playerPrefab).GetComponent<Player>();
            player.transform.position = new Vector3(0, -48);
        }
        var level = Go("Level").AddComponent<Level>();
        level.layerCoords = level.gameObject.AddComponent<LayerCoords>();
        // Only the coordinates passed in are listed in the Level's LayerCoords.
        level.layerCoords.coordinates = coords.ToList();
        var init = Go("Initializer").AddComponent<Initializer>();
        init.isPreloadLevel = true;
        init.player = player;
        init.level = level;
        return player;
    }

    void BuildLanguage()
    {
        var selector = Go("LanguageSelector").AddComponent<LanguageSelector>();
        var canvas = Go("Canvas").transform;
        foreach (var (code, label) in new[] { ("en", "English"), ("es", "Español") })
        {
            // Each language button's object is named by its code, so "!ui en" picks English. The
            // foreach deconstruction gives each lambda its own code.
            Btn(code, canvas, () => selector.OnClickLanguageBtn(code));
            Label(code + "_label", canvas, label);
        }
    }

    void BuildMainMenu()
    {
        var canvas = Canvas();
        // The two doors sit at x = -32 and 32 on y = -32; each leads to its own scene.
        var play = Coord<Coordinate>(canvas, "play", -32, -32);
        Door<Door>(play, "05_slots");
        var options = Coord<Coordinate>(canvas, "options", 32, -32);
        Door<Door>(options, "06_options");
        var screen = Go("MainMenuScreen").AddComponent<MainMenuScreen>();
        screen.localizedtexts = new[] { Localized(play.text, "menu_play"), Localized(options.text, "menu_options") };
        // The localized title sits above the deaths count label that MainMenuScreen fills.
        Localized(Label("deaths_title", canvas, "", 0, 48), "deaths");
        screen.numDeaths = Label("deaths", canvas, "", 0, 40);
        Preload(null, play, options);
    }

    void BuildSlots()
    {
        var canvas = Canvas();
        var screen = Go("SlotsScreen").AddComponent<SlotsScreen>();
        var coords = new Coordinate[3];
        screen.slotsSave = new SaveSlot[3];
        // The three slots lie at x = -40, 0 and 40. Their names run from 1 to 3 while idSlot runs
        // from 0 to 2. Status and planet labels sit at y = 0 and y = -10 above each slot.
        for (int i = 0; i < 3; i++)
        {
            float x = -40 + 40 * i;
            coords[i] = Coord<Coordinate>(canvas, "slot" + (i + 1), x, -32);
            var slot = screen.slotsSave[i] = Door<SaveSlot>(coords[i], "");
            slot.idSlot = i;
            slot.statusTxt = Label("status" + (i + 1), canvas, "", x, 0);
            slot.exitNumTxt = Label("planet" + (i + 1), canvas, "", x, -10);
        }
        Preload(null, coords);
    }

    void BuildOptions()
    {
        var canvas = Canvas();
        var screen = Go("OptionsScreen").AddComponent<OptionsScreen>();
        var keys = new[] { "opt_fullscreen", "opt_english", "opt_spanish", "opt_x2", "opt_x4", "opt_x8" };
        var coords = new Coordinate[keys.Length];
        screen.localizedtexts = new LocalizedText[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            // x = -50 + 20i spreads six options from -50 to 50, and y alternates -24 and -8, so i
            // = 0 gives (-50, -24) and i = 1 gives (-30, -8). idSetting is the index into keys, so
            // reordering keys changes what each option sets.
            var c = Coord<OptionCoord>(canvas, keys[i], -50 + 20 * i, -24 + 16 * (i % 2));
            c.multipleUse = true;
            c.idSetting = i;
            c.optionsScreen = screen;
            coords[i] = c;
            screen.localizedtexts[i] = Localized(c.text, keys[i]);
        }
        Preload(null, coords);
    }

    void BuildMap()
    {
        var canvas = Canvas();
        Go("MapGame").AddComponent<MapGame>();
        var planets = Game.Instance.planetList.planets;
        // One slot per planet except the last: with three planets, lvl1 and lvl2 at x = -40 and 0.
        // Only lvl1's portal starts active, and each slot gets a lock object and a planet-name
        // label.
        var coords = new Coordinate[planets.Count - 1];
        for (int i = 0; i < coords.Length; i++)
        {
            float x = -40 + 40 * i;
            var c = coords[i] = Coord<Coordinate>(canvas, "lvl" + (i + 1), x, -32);
            c.portalIsActive = i == 0;
            c.forceShow = true;
            var slot = Door<LevelSlot>(c, "lvl_base");
            slot.idLevel = i;
            slot.lockSprite = Go("lock" + (i + 1), null, x, -24);
            Anim(slot.lockSprite);
            Label("planet" + (i + 1), canvas, planets[i].planetName, x, -16);
        }
        Preload(null, coords);
    }

    /// <summary>
    /// Builds no floor, player or coordinates. The Initializer is flagged as a game level.
    /// </summary>
    void BuildLevel()
    {
        var canvas = Canvas();
        var level = Go("Level");
        var lv = level.AddComponent<Level>();
        level.AddComponent<LoadLevel>().isGameLevel = true;
        lv.namePlanetTxt = Label("planet_name", canvas, "", 0, 60);
        var init = Go("Initializer").AddComponent<Initializer>();
        init.isGameLevel = true;
        init.level = lv;
    }

    /// <summary>
    /// The dialogue box and its "&gt;&gt;" marker are built and then hidden, so nothing shows until
    /// the manager opens them.
    /// </summary>
    DialogueManager Dialogue(Transform canvas)
    {
        var box = Go("dialog", canvas);
        var container = Go("container", box.transform).AddComponent<ContainerDialog>();
        container.portrait = Go("portrait", container.transform).AddComponent<SpriteRenderer>();
        container.title = Go("title", container.transform).AddComponent<SpriteRenderer>();
        container.nextDialog = Label("next", container.transform, ">>").gameObject;
        var dm = Go("DialogueManager").AddComponent<DialogueManager>();
        dm.dialog = box;
        dm.dialogueText = Label("dialogue", box.transform);
        dm.containerDialog = container;
        container.nextDialog.SetActive(false);
        box.SetActive(false);
        return dm;
    }

    static GameObject Speaker(GameObject g, string name)
    {
        // The player prefab already has a SpriteRenderer, so a second one is added only to bare
        // objects such as the king.
        if (g.GetComponent<SpriteRenderer>() == null) g.AddComponent<SpriteRenderer>();
        var t = g.AddComponent<DialogueTrigger>();
        t.nameChar = name;
        t.color = Color.white;
        return g;
    }

    GameObject ScenePlayer(float x, float y)
    {
        var player = UnityEngine.Object.Instantiate(playerPrefab);
        player.transform.position = new Vector3(x, y);
        return player;
    }

    void BuildIntro()
    {
        var canvas = Canvas();
        Dialogue(canvas);
        var player = Speaker(ScenePlayer(-60, -48), "player");
        player.AddComponent<HSVColor>();
        player.AddComponent<HSVBlink>();
        // The intro player starts inactive and is passed to Preload below, so no extra player is
        // created.
        player.SetActive(false);
        var king = Speaker(Go("king", null, 30, -48), "king");
        king.AddComponent<HSVColor>();
        king.AddComponent<HSVBlink>();

        var intro = Go("IntroScreen2").AddComponent<IntroScreen2>();
        intro.player = player;
        intro.king = king;
        intro.border_input = Go("border_input");
        intro.border_input.SetActive(false);
        intro.border_console = Go("border_console");
        intro.border_console.SetActive(false);
        intro.border_complete = Go("border_complete");
        intro.dialogFix = Label("dialogFix", canvas, "", 0, -56);
        intro.particlePower = Go("particlePower");
        intro.particlePower.SetActive(false);
        intro.image = Go("image", canvas).AddComponent<Image>();
        intro.image.gameObject.SetActive(false);

        var run = Go("RunIntoAnimation");
        var runInto = run.AddComponent<RunIntoAnimation>();
        runInto.player = player.GetComponent<Player>();
        runInto.intro = intro;
        // The run animation calls GenerateSmocke at 0.5 s and OnComplete at 1 s.
        Anim(run, (0.5f, "GenerateSmocke"), (1f, "OnComplete"));
        run.SetActive(false);
        intro.runintoAnimation = run;

        var exit = Coord<Coordinate>(canvas, "exit", 0, -40);
        Door<Door>(exit, "03_main_menu");
        Preload(player.GetComponent<Player>(), exit);
    }

    void BuildDe1()
    {
        var canvas = Canvas();
        Dialogue(canvas);
        var de1 = Go("De1").AddComponent<De1>();
        de1.player = Speaker(ScenePlayer(-30, -48), "player");
        de1.mod = Speaker(Go("mod", null, 30, -48), "mod");
        de1.dialogFix = Label("dialogFix", canvas, "", 0, -56);
        var exit = Coord<Coordinate>(canvas, "exit", 0, -40);
        Door<Door>(exit, "03_main_menu");
        Preload(de1.player.GetComponent<Player>(), exit);
        // Reactivates the persistent console object that holds CoordinateSystem.
        Game.Instance.coordinateSystem.gameObject.SetActive(true);
    }

    void BuildEnd()
    {
        var canvas = Canvas();
        var end = Go("EndScene").AddComponent<EndScene>();
        // The player is placed at (0, 40) and the end camera follows it.
        end.player = ScenePlayer(0, 40).GetComponent<Player>();
        end.question = Go("question");
        end.question.SetActive(false);
        end.glitch = Go("glitch");
        Anim(end.glitch);
        end.containerUI = Go("containerUI", canvas);
        end.thanks_txt = Label("thanks", end.containerUI.transform, "", 0, 20);
        end.numDeadths_title_txt = Label("deaths_title", end.containerUI.transform, "", 0, 0);
        Localized(end.numDeadths_title_txt, "deaths");
        end.numDeadths_txt = Label("deaths", end.containerUI.transform, "", 0, -10);
        end.numDeadths_title_txt.gameObject.SetActive(false);
        end.numDeadths_txt.gameObject.SetActive(false);
        // The UI container starts hidden along with the deaths texts inside it.
        end.containerUI.SetActive(false);

        var camera = Go("EndCamera");
        camera.AddComponent<Camera>().orthographicSize = 64;
        end.smothFollow = camera.AddComponent<SmothFollow2D>();
        end.smothFollow.target = end.player.transform;

        var cauldron = Go("cauldron", null, 0, -40);
        // The cauldron has a 16×8 trigger box raised by 4 and a 1 s clip on its own AudioSource.
        Box(cauldron, 16, 8, 0, 4, true);
        Anim(cauldron);
        cauldron.AddComponent<AudioSource>().clip = Clip("cauldron", 1);
        cauldron.AddComponent<Cauldron>().endScene = end;
    }

    static GameObject Popup(string name, Transform canvas)
    {
        var g = Go(name, canvas);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Adds an onValueChanged listener to a field built by the two-argument Field overload.
    /// </summary>
    static InputField Field(string name, Transform parent, UnityEngine.Events.UnityAction<string> onChange)
    {
        var f = Field(name, parent);
        f.onValueChanged.AddListener(onChange);
        return f;
    }

    void BuildEditor()
    {
        var canvas = Go("EditorCanvas").transform;
        var editorGo = Go("MiniEditor");
        var editor = editorGo.AddComponent<MiniEditor>();
        var grid = editorGo.AddComponent<Grid>();
        var draw = editorGo.AddComponent<DrawTile>();
        editor.actorCollection = Game.Instance.actorCollection;
        editor.groupTileset = Game.Instance.groupTileset;
        editor.prefabButtonSolidTile = buttonPrefab;
        grid.my_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        grid.gridMarker = Go("gridMarker");
        // The masks come out as ground 256, actors 1024 | 4096 = 5120 and coordinates 2048.
        draw.groundLayerMask = 1 << Ground;
        draw.actorsLayerMask = draw.actorsOnlyLayerMask = (1 << Actors) | (1 << MovibleLayer);
        draw.coordinatesMask = 1 << Coords;

        var settingsGo = Popup("settings", canvas);
        var settings = editor.settingsEditorPopup = settingsGo.AddComponent<SettingsEditorPopup>();
        settings.lvl_name_input = Field("name", settingsGo.transform, _ => settings.Upper1());
        settings.lvl_galaxy_input = Field("galaxy", settingsGo.transform, _ => settings.Upper2());
        for (int i = 0; i < Game.Instance.groupTileset.tilesets.Count; i++)
        {
            // The for variable i is shared by every lambda, so it is copied. Without the copy
            // every tileset button would pass the final value, 2.
            int id = i;
            Btn("tileset" + i, settingsGo.transform, () => settings.SetTileSet(id));
        }
        // Several popups reuse the names "GO", "Exit" and "Apply". Popups start inactive, so Click
        // matches only buttons whose popup is showing at that moment.
        Btn("GO", settingsGo.transform, settings.OnClickGO);
        Btn("Load", settingsGo.transform, settings.OnClickLoad);
        Btn("Exit", settingsGo.transform, settings.OnClickExit);

        var coordGo = Popup("coordinate", canvas);
        var coord = editor.coordPopup = coordGo.AddComponent<CoordPopup>();
        coord.coord_input = Field("code", coordGo.transform, _ => coord.Upper());
        Btn("GO", coordGo.transform, coord.OnClickGO);
        Btn("Exit", coordGo.transform, coord.OnClickExit);

        var directionGo = Popup("direction", canvas);
        var direction = editor.directionPopup = directionGo.AddComponent<DirectionPopup>();
        var directions = new[] { "Left", "Right", "Up", "Down" };
        for (int i = 0; i < directions.Length; i++)
        {
            // The same copy of the loop index applies here: Left, Right, Up and Down pass 0 to 3.
            int id = i;
            Btn(directions[i], directionGo.transform, () => direction.OnDirectionBtn(id));
        }

        var missileGo = Popup("missile", canvas);
        var missile = editor.missileEditorPopup = missileGo.AddComponent<GenericMissilePopup>();
        missile.freq_input = Field("frequency", missileGo.transform);
        missile.shotSpawn_toogle = Go("spawn", missileGo.transform).AddComponent<Toggle>();
        Btn("Apply", missileGo.transform, missile.OnClickApply);
        Btn("Exit", missileGo.transform, missile.OnClickExit);

        var movibleGo = Popup("movible", canvas);
        var movible = editor.moviblePopup = movibleGo.AddComponent<MoviblePopup>();
        movible.distanceTxt = Field("distance", movibleGo.transform);
        // Vertical passes 0 and Horizontal passes 1.
        Btn("Vertical", movibleGo.transform, () => movible.OnClickDirectionMovement(0));
        Btn("Horizontal", movibleGo.transform, () => movible.OnClickDirectionMovement(1));
        Btn("Apply", movibleGo.transform, movible.OnClickApply);
        Btn("Exit", movibleGo.transform, movible.OnClickExit);

        var layoutGo = Go("layoutMove", canvas);
        var layout = editor.layoutMove = layoutGo.AddComponent<LayoutMove>();
        Btn("Left", layoutGo.transform, layout.OnClickLeft);
        Btn("Right", layoutGo.transform, layout.OnClickRight);
        Btn("Up", layoutGo.transform, layout.OnClickUp);
        Btn("Down", layoutGo.transform, layout.OnClickDown);

        GameObject Group(string name)
        {
            var g = Go(name, canvas);
            g.SetActive(false);
            return g;
        }
        // The main, tile, actor and coordinate button groups all start hidden.
        var main = editor.mainButtons = Group("mainButtons");
        Btn("Tiles", main.transform, editor.ShowSolidTilesButtons);
        Btn("Actors", main.transform, editor.ShowActorsButtons);
        Btn("Coords", main.transform, editor.ShowCoordsButtons);
        Btn("Edit", main.transform, editor.OnClickEdit);
        Btn("Move", main.transform, editor.OnClickMove);
        Btn("Rotate", main.transform, editor.OnClickRotate);
        Btn("Save", main.transform, editor.OnClickSave);
        Btn("Play", main.transform, editor.OnClickPlay);
        Btn("Exit", main.transform, editor.ExitMiniEditor);
        editor.solidTilesButtons = Group("tileButtons");
        editor.actorButtons = Group("actorButtons");
        editor.coordsButtons = Group("coordsButtons");
        // The marker button passes 0 and the exit button passes 1.
        Btn("marker", editor.coordsButtons.transform, () => editor.OnClickCoordBtn(0));
        Btn("exit", editor.coordsButtons.transform, () => editor.OnClickCoordBtn(1));

        Go("ConsoleCoords");
        var level = Go("Level");
        var lv = level.AddComponent<Level>();
        level.AddComponent<LoadLevel>();
        level.AddComponent<SaveLevel>();
        var init = Go("Initializer").AddComponent<Initializer>();
        // The Initializer runs in editor mode with a Level that has both LoadLevel and SaveLevel.
        init.isEditor = true;
        init.level = lv;
    }
}
