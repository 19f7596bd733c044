// Stand-in for the Unity player: the objects kept across scenes, the prefabs and assets (blank art
// and sound), the input lines and the printed screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameHost
{
    /// <summary>
    /// Layer numbers, used directly and as bit shifts for masks. For example, (1 &lt;&lt; Ground) |
    /// (1 &lt;&lt; MovibleLayer) is 256 | 4096 = 4352, the ground mask given to the player and the
    /// crusher.
    /// </summary>
    public const int Ground = 8, PlayerLayer = 9, Actors = 10, Coords = 11, MovibleLayer = 12;

    /// <summary>
    /// The player prefab and the editor's player_marker actor both show this one sprite.
    /// </summary>
    public Sprite playerSprite = new Sprite { name = "player" };
    public GameObject playerPrefab, buttonPrefab;

    /// <summary>
    /// The order matters. The engine is reset first, then the prefs path is set, and the scene
    /// builders are registered before CreatePersistent is handed to Engine.Build. The scene
    /// builders read playerPrefab and buttonPrefab, which stay null until CreatePersistent has run.
    /// </summary>
    public GameHost(string prefsPath = null)
    {
        Engine.Reset();
        if (prefsPath != null) PlayerPrefs.path = prefsPath;
        RegisterScenes();
        Engine.Build(CreatePersistent);
    }

    /// <summary>
    /// Only loads the scene; frames run later through Line or Run.
    /// </summary>
    public void Start(string scene = "00_logo") => SceneManager.LoadScene(scene);

    public static string Scene => SceneManager.GetActiveScene().name;

    public void Run(float seconds)
    {
        // Steps 60 frames per second of game time, so Run(1) is 60 steps and Run(0.5) is 30. The
        // loop stops early once the game asks to quit.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 60) && !Engine.QuitRequested; i++) Engine.Step();
    }

    /// <summary>Plays one input line, runs one second and returns what a player sees.</summary>
    public string Line(string line)
    {
        // Empty entries are dropped, so repeated spaces between arguments do no harm.
        var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Numbers are parsed with the invariant culture, so "1.5" reads the same on any machine
        // locale.
        float F(int i) => float.Parse(p[i], CultureInfo.InvariantCulture);
        // A blank line gives "" and falls to the default case: it types nothing and presses
        // Return.
        switch (p.Length > 0 ? p[0] : "")
        {
            case "!key":
                // The key name is matched ignoring case, so "!key space" works. A name that is not
                // a KeyCode throws from Enum.Parse.
                Input.PressKey(Enum.Parse<KeyCode>(p[1], true));
                Engine.Step();
                break;
            case "!click":
            case "!rclick":
                // The mouse moves one frame before the press, so the game sees the new position
                // before the button goes down. "!click" sends button 0 and "!rclick" sends button
                // 1.
                Input.mousePosition = new Vector3(F(1), F(2));
                Engine.Step();
                Input.PressMouse(p[0] == "!click" ? 0 : 1);
                Engine.Step();
                break;
            case "!ui":
                // "!ui name" clicks the first match; "!ui name 2" clicks the second.
                Click(p[1], p.Length > 2 ? int.Parse(p[2]) : 1);
                break;
            case "!wait":
                Run(F(1));
                break;
            case "!type":
                // "!type " is six characters, so the rest of the raw line is typed verbatim,
                // repeated spaces included, which the split array would lose. A bare "!type" types
                // nothing.
                Type(line.Length > 6 ? line.Substring(6) : "");
                break;
            default:
                // Any other line is typed in full, including its first word, and then submitted
                // with Return.
                Type(line);
                Input.PressKey(KeyCode.Return);
                Engine.Step();
                break;
        }
        // Every command is followed by one second (60 frames) before the screen is read. The list
        // of started sounds is cleared afterwards, so each screen lists only sounds started since
        // the previous one.
        Run(1);
        var screen = Screen();
        AudioSource.started.Clear();
        return screen;
    }

    /// <summary>Types into the focused field, a character a frame.</summary>
    public static void Type(string text)
    {
        // One Engine.Step per character, so "abc" costs three frames before anything else runs.
        foreach (char c in text) { InputField.Type(c); Engine.Step(); }
    }

    /// <summary>
    /// For each active object it takes the Button if there is one, else the InputField, else the
    /// Toggle. An object holding two of these is listed only under the first. Order follows
    /// Engine.Objects, which decides which match is "k-th" in Click.
    /// </summary>
    static IEnumerable<MonoBehaviour> Ui() => Engine.Objects.Where(g => g.activeInHierarchy)
        .Select(g => (MonoBehaviour)g.GetComponent<Button>() ?? (MonoBehaviour)g.GetComponent<InputField>() ?? g.GetComponent<Toggle>())
        .Where(u => u != null);

    /// <summary>Clicks the k-th active UI element of that name: a button's onClick, a field's focus, a toggle's flip.</summary>
    public void Click(string name, int k = 1)
    {
        // Skip(k - 1) picks the k-th match. A k of 0 or below skips nothing and acts like 1.
        var ui = Ui().Where(u => u.gameObject.name == name).Skip(k - 1).FirstOrDefault();
        // A missing element is reported on stderr and no frame is stepped.
        if (ui == null) { Console.Error.WriteLine("no active UI element " + name); return; }
        try
        {
            // An exception thrown by a handler is stored in Engine.Errors and printed instead of
            // ending the run. The frame below is still stepped.
            if (ui is Button b) b.onClick.Invoke();
            else if (ui is InputField f) f.ActivateInputField();
            else ((Toggle)ui).isOn = !((Toggle)ui).isOn;
        }
        catch (Exception e) { Engine.Errors.Add(e); Console.Error.WriteLine("Exception: " + e); }
        Engine.Step();
    }

    /// <summary>A text as the player sees it: hidden (fully transparent) parts left out, tags dropped.</summary>
    public static string Visible(string text) =>
        Regex.Replace(Regex.Replace(text ?? "", "<color=#0000>.*?</color>", ""), "<[^>]*>", "");

    /// <summary>
    /// Each active object can give up to two texts, from its Text and its InputField. A null text
    /// becomes "" through Visible, and blank results are dropped. For example
    /// "&lt;b&gt;Hi&lt;/b&gt;&lt;color=#0000&gt;x&lt;/color&gt;" yields "Hi".
    /// </summary>
    public static IEnumerable<string> Texts() => Engine.Objects.Where(g => g.activeInHierarchy)
        .SelectMany(g => new[] { g.GetComponent<Text>()?.text, g.GetComponent<InputField>()?.text })
        .Select(Visible).Where(t => t.Trim() != "");

    /// <summary>
    /// Builds the screen as prefixed lines. The scene, ui and window lines are always present. The
    /// player line appears only when Game.Instance has an active player, and the sounds line only
    /// when a sound has started.
    /// </summary>
    public string Screen()
    {
        var s = new StringBuilder("scene: " + Scene + "\n");
        foreach (var t in Texts()) s.Append("text: ").Append(t).Append('\n');
        s.Append("ui: ").Append(string.Join(", ", Ui().Select(u => u.gameObject.name))).Append('\n');
        var player = Game.Instance != null ? Game.Instance.player : null;
        if (player != null && player.gameObject.activeInHierarchy) s.Append("player: ").Append(player.transform.position).Append('\n');
        if (AudioSource.started.Count > 0) s.Append("sounds: ").Append(string.Join(", ", AudioSource.started)).Append('\n');
        s.Append("window: ").Append(UnityEngine.Screen.width).Append('x').Append(UnityEngine.Screen.height).Append(UnityEngine.Screen.fullScreen ? " full screen" : " windowed").Append('\n');
        return s.ToString();
    }

    // ---- building blocks ----

    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", int layer = 0)
    {
        // The parent is attached first, and x and y are then assigned to transform.position, the
        // world position.
        var g = new GameObject(name) { tag = tag, layer = layer };
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.position = new Vector3(x, y);
        return g;
    }

    public static GameObject Prefab(string name, string tag = "Untagged", int layer = 0)
    {
        // The object comes from Engine.Prefab; tag and layer are set on it afterwards.
        var g = Engine.Prefab(name);
        g.tag = tag;
        g.layer = layer;
        return g;
    }

    public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        var t = Go(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        var b = Go(name, parent).AddComponent<Button>();
        // The callback is added as a listener and runs when Click invokes onClick.
        b.onClick.AddListener(onClick);
        return b;
    }

    public static InputField Field(string name, Transform parent) => Go(name, parent).AddComponent<InputField>();

    public static BoxCollider2D Box(GameObject g, float w, float h, float ox = 0, float oy = 0, bool trigger = false)
    {
        // The offset shifts the box off the object's pivot. Actors use h/2 so the box's bottom
        // edge sits on the pivot.
        var b = g.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h);
        b.offset = new Vector2(ox, oy);
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>
    /// Each (time, message) pair becomes an AnimationEvent with that functionName. With no pairs
    /// the Animator carries no events.
    /// </summary>
    public static Animator Anim(GameObject g, params (float time, string message)[] events)
    {
        var a = g.AddComponent<Animator>();
        foreach (var e in events) a.events.Add(new AnimationEvent { time = e.time, functionName = e.message });
        return a;
    }

    /// <summary>
    /// Mono, 44100 Hz, with seconds * 44100 samples: a 0.25 s effect has 11025 samples and a 60 s
    /// theme has 2646000.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    // ---- the first scene's kept objects ----

    void CreatePersistent()
    {
        Go("I18N").AddComponent<I18N>();
        Go("DataManager").AddComponent<DataManager>();

        var game = Go("Game").AddComponent<Game>();
        // Twelve colours fading from (0, 1, 0.5) at i = 0 to (1, 0, 0.5) at i = 11.
        game.palette = Enumerable.Range(0, 12).Select(i => new Color(i / 11f, 1 - i / 11f, 0.5f)).ToArray();
        game.groupTileset = new GroupTileset { tilesets = new List<Tileset>() };
        // Two tilesets of four sprites each, named tileset0_0 through tileset1_3. BuildEditor
        // makes one button per tileset.
        for (int t = 0; t < 2; t++)
            game.groupTileset.tilesets.Add(new Tileset { name = "tileset" + t, tileSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "tileset" + t + "_" + i }).ToList() });
        // BuildMap makes planets.Count - 1 level slots, so with these three names END gets no
        // slot.
        game.planetList = new PlanetList { planets = new[] { "ALPHA", "BETA", "END" }.Select(n => new Planet { planetName = n }).ToList() };

        var sceneMan = Go("SceneMan").AddComponent<SceneMan>();
        sceneMan.prefabTransition = Prefab("transition");
        // The transition prefab's animator calls OnEndAnimation at 0.5 s.
        sceneMan.prefabTransition.AddComponent<EndTransition>();
        Anim(sceneMan.prefabTransition, (0.5f, "OnEndAnimation"));

        var audio = Go("AudioManager");
        audio.AddComponent<AudioSource>();
        var audioManager = audio.AddComponent<AudioManager>();
        // Thirty 0.25 s effect clips and two 60 s theme clips, all silent.
        audioManager.sfxClipCollection = Enumerable.Range(0, 30).Select(i => Clip("sfx" + i, 0.25f)).ToArray();
        audioManager.themesClipCollection = Enumerable.Range(0, 2).Select(i => Clip("theme" + i, 60)).ToArray();

        Go("PoolManager").AddComponent<PoolManager>();
        var trashMan = Go("TrashMan").AddComponent<TrashMan>();
        // CreatePooledPrefabs also assigns playerPrefab, which Preload and ScenePlayer instantiate
        // later.
        trashMan.prefabs = CreatePooledPrefabs();
        game.actorCollection = new ActorCollection { prefabs = CreateActorPrefabs() };

        Go("EventManager").AddComponent<EventManager>();
        Go("TestEditorData").AddComponent<TestEditorData>();

        var console = Go("Console");
        game.coordinateSystem = console.AddComponent<CoordinateSystem>();
        var userInput = console.AddComponent<UserInput>();
        game.commandsSystem = console.AddComponent<CommandsSystem>();
        // The console field's onValueChanged calls userInput.Lower on every change.
        userInput.inputCoordinate = Field("console", console.transform);
        userInput.inputCoordinate.onValueChanged.AddListener(_ => userInput.Lower());
        userInput.placeHolder = Label("placeholder", console.transform, "type here");

        var camera = Go("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        // The camera sits at z = -10 with orthographic size 64. BuildEditor finds it by the name
        // "Main Camera", so renaming it breaks the editor grid.
        camera.AddComponent<Camera>().orthographicSize = 64;
        camera.AddComponent<PixelCamera>();
        camera.AddComponent<CameraShakeV2>();
        UnityEngine.Object.DontDestroyOnLoad(camera);

        // The editor's solid-tile buttons are made from this prefab.
        buttonPrefab = Prefab("button");
        buttonPrefab.AddComponent<Image>();
        buttonPrefab.AddComponent<Button>();
    }

    List<GameObject> CreatePooledPrefabs()
    {
        var list = new List<GameObject>();
        // Eight effect prefabs, each with an animator event that calls ReturnToPool at 0.5 s.
        foreach (var name in new[] { "bullet_explosion", "onShot", "explowidow", "smoke", "explosion", "portal", "particles_transmit", "kill_actor" })
        {
            var fx = Prefab(name);
            fx.AddComponent<SpriteRenderer>();
            fx.AddComponent<AnimationUtil>();
            Anim(fx, (0.5f, "ReturnToPool"));
            list.Add(fx);
        }

        var sfx = Prefab("sfxGO");
        sfx.AddComponent<AudioSource>();
        sfx.AddComponent<SFXGo>();
        list.Add(sfx);

        // Ground tiles carry tag "ground" and layer Ground, and have an 8×8 solid box.
        var tile = Prefab("tile_base", "ground", Ground);
        tile.AddComponent<SpriteRenderer>();
        Box(tile, 8, 8);
        list.Add(tile);

        foreach (var name in new[] { "coordinate", "coordinateExitDoor" })
        {
            // Both coordinate prefabs sit on the Coords layer with 8×8 trigger boxes. Only the
            // exit-door variant is marked as a door and gets ExitDoor.
            var coord = Prefab(name, "Untagged", Coords);
            coord.AddComponent<SpriteRenderer>();
            Box(coord, 8, 8, 0, 0, true);
            var c = coord.AddComponent<Coordinate>();
            if (name == "coordinateExitDoor") { c.isDoor = true; coord.AddComponent<ExitDoor>(); }
            list.Add(coord);
        }

        foreach (var name in new[] { "coordinateUI", "coordinateUIOver" })
        {
            var ui = Prefab(name);
            ui.AddComponent<Text>();
            list.Add(ui);
        }

        playerPrefab = Prefab("player", "Player", PlayerLayer);
        playerPrefab.AddComponent<SpriteRenderer>().sprite = playerSprite;
        playerPrefab.AddComponent<Animator>();
        // A 6×8 box raised by 4, so its bottom edge sits on the pivot.
        Box(playerPrefab, 6, 8, 0, 4);
        // This mask is 4352, so the player stands on both ground tiles and movible platforms.
        playerPrefab.AddComponent<RaycastingBox>().groundMask = (1 << Ground) | (1 << MovibleLayer);
        playerPrefab.AddComponent<PlatformerController>();
        playerPrefab.AddComponent<PlayerTransmision>();
        playerPrefab.AddComponent<Player>();
        playerPrefab.AddComponent<HazardDetection>();
        playerPrefab.AddComponent<DetectVoid>();
        list.Add(playerPrefab);

        var bullet = Prefab("bullet", "Hazard");
        bullet.AddComponent<SpriteRenderer>();
        Box(bullet, 2, 2, 0, 0, true);
        bullet.AddComponent<Bullet>();
        list.Add(bullet);

        var laser = Prefab("laser", "Hazard");
        laser.AddComponent<SpriteRenderer>();
        // The laser's trigger box is 150 wide and 2 high.
        Box(laser, 150, 2, 0, 0, true);
        laser.AddComponent<Laser>().animator = laser.AddComponent<Animator>();
        list.Add(laser);
        return list;
    }

    /// <summary>One prefab per ActorCollection index, in the order of TypeActors.</summary>
    List<GameObject> CreateActorPrefabs()
    {
        // Builds an actor prefab with its own named sprite. The box offset is h/2, so spikes (8×4)
        // get offset 2 and stand on their pivot. The default layer is Actors.
        GameObject Actor(string name, float w, float h, bool trigger = false, string tag = "Untagged", int layer = Actors)
        {
            var g = Prefab(name, tag, layer);
            g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            Box(g, w, h, 0, h / 2, trigger);
            return g;
        }
        // Gives a turret an animator with no events and a "spawn" child placed at (-4, 4), which
        // becomes the missile component's spawnPosition.
        void Turret<T>(GameObject g) where T : MissilBase
        {
            Anim(g);
            g.AddComponent<T>().spawnPosition = Go("spawn", g.transform, -4, 4).transform;
        }

        var missile = Actor("base_missil", 8, 8);
        Turret<BulletMissil>(missile);
        var canon = Actor("canon", 8, 8);
        Turret<LaserMissil>(canon);
        var spikes = Actor("spikes", 8, 4, false, "Hazard");
        spikes.AddComponent<Spikes>();
        var marker = Actor("player_marker", 6, 8);
        marker.GetComponent<SpriteRenderer>().sprite = playerSprite;
        marker.AddComponent<Actor>();
        // Built without the Actor helper, so it uses the MovibleLayer layer and "Movible" tag
        // rather than Actors. Its 16×4 box is raised by 2.
        var movible = Prefab("movible", "Movible", MovibleLayer);
        movible.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "movible" };
        Box(movible, 16, 4, 0, 2);
        movible.AddComponent<Movible>();
        var crusher = Actor("aplastador", 8, 8, false, "Hazard");
        crusher.AddComponent<RaycastingBox>().groundMask = (1 << Ground) | (1 << MovibleLayer);
        crusher.AddComponent<ShakeObject>();
        crusher.AddComponent<Aplastador>().playerMask = 1 << PlayerLayer;
        var mine = Actor("widow_mine", 8, 4, true);
        Anim(mine);
        mine.AddComponent<WidowMine>().playermask = 1 << PlayerLayer;
        var skull = Actor("skull", 8, 8, true);
        skull.AddComponent<Skull>().playermask = 1 << PlayerLayer;
        // The list's positions are the collection indices, so reordering it changes which prefab
        // each index yields.
        return new List<GameObject> { missile, canon, spikes, marker, movible, crusher, mine, skull };
    }
}
