// Stand-in for the Unity engine: time, input, saved preferences, files, screen, camera, logging,
// animation events, audio clocks and sprites. The host feeds the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Return, KeypadEnter, Escape, Space }

    /// <summary>A key or button is down in the one frame of its press and up in the frame after.</summary>
    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<int> pendingMouse = new HashSet<int>(), mouseDown = new HashSet<int>();
        public static Vector3 mousePosition;

        public static void PressKey(KeyCode key) => pending.Add(key);
        public static void PressMouse(int button) => pendingMouse.Add(button);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);

        internal static void BeginFrame()
        {
            up = down; down = pending; pending = new HashSet<KeyCode>();
            mouseDown = pendingMouse; pendingMouse = new HashSet<int>();
            // A single-line field gives its focus up on Return, as Unity's does.
            if (down.Contains(KeyCode.Return)) UI.InputField.focused = null;
        }

        internal static void Reset()
        {
            pending.Clear(); down.Clear(); up.Clear(); pendingMouse.Clear(); mouseDown.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Int and string keys kept in a file across runs.</summary>
    public static class PlayerPrefs
    {
        /// <summary>Where the keys are kept; the host may point it elsewhere.</summary>
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "playerprefs.json");
        static Dictionary<string, string> data;
        static string loadedFrom;

        static Dictionary<string, string> Data()
        {
            if (loadedFrom != path)
            {
                loadedFrom = path;
                data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            }
            return data;
        }

        static void Set(string key, string value)
        {
            Data()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            // Each set rewrites the whole file at once in this stub, while Unity keeps changes in
            // memory until PlayerPrefs.Save runs or the application quits.
            File.WriteAllText(path, JsonSerializer.Serialize(data));
        }

        public static bool HasKey(string key) => Data().ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data().TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data().TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetString(string key, string value) => Set(key, "s:" + value);

        public static void DeleteAll()
        {
            Data().Clear();
            if (File.Exists(path)) File.Delete(path);
        }
    }

    public static class Application
    {
        /// <summary>The repository's Assets folder.</summary>
        public static string dataPath = FindAssets();
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static int targetFrameRate;

        /// <summary>
        /// Only raises a flag for the host here, while Unity's Application.Quit shuts the running
        /// player down.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;

        static string FindAssets()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return Path.Combine(d.FullName, "Assets");
            return Path.GetFullPath("Assets");
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset() { text = ""; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Loads a text asset from Assets/Resources by its path without extension.</summary>
        public static Object Load(string path)
        {
            // Only text assets from .xml, .txt or .json files are found here, while Unity's
            // Resources.Load gives any type of asset.
            foreach (var ext in new[] { ".xml", ".txt", ".json" })
            {
                var file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width = 512, height = 512;
        public static bool fullScreen;
        /// <summary>The stand-in display.</summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>For an orthographic camera: the screen's height spans twice orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera's rotation is ignored and p.z comes back unchanged as the result's z,
            // unlike Unity, which takes p.z as a distance in front of the camera.
            float unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>Keeps its parameters and sends its clip's events, once each time it is enabled.</summary>
    public class Animator : Behaviour
    {
        public List<AnimationEvent> events = new List<AnimationEvent>();
        [NonSerialized] Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        [NonSerialized] float elapsed;
        [NonSerialized] int next;
        [NonSerialized] List<AnimationEvent> due = new List<AnimationEvent>();

        /// <summary>
        /// A trigger stays true here until it is set otherwise, while Unity clears a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;

        internal override void OnEnableInternal()
        {
            elapsed = 0;
            next = 0;
            due = events.OrderBy(e => e.time).ToList();
        }

        internal void Tick()
        {
            elapsed += Time.deltaTime;
            while (next < due.Count && due[next].time <= elapsed && go.activeInHierarchy)
                Engine.SendMessage(go, due[next++].functionName);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays nothing aloud; isPlaying turns false once a non-looping clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        /// <summary>The names of the clips started, in order, for the host to show; it clears them after each line, and Reset clears them too.</summary>
        public static readonly List<string> started = new List<string>();

        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);
        public void Play() { playing = true; startedAt = Time.time; started.Add(clip?.name); }
        public void Stop() => playing = false;
        internal override void OnDisableInternal() => playing = false;
    }

    public class Sprite : Object { }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : default;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] Dictionary<string, Vector4> block = new Dictionary<string, Vector4>();

        public void GetPropertyBlock(MaterialPropertyBlock b) => b.vectors = new Dictionary<string, Vector4>(block);
        public void SetPropertyBlock(MaterialPropertyBlock b) => block = new Dictionary<string, Vector4>(b.vectors);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
