using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game started by the host as a player starts it, with saved data of its own.</summary>
public sealed class Play : IDisposable
{
    public readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    public GameHost host;

    public Play(string scene = "00_logo", Action before = null)
    {
        host = new GameHost(prefs);
        host.Start(scene);
        Engine.Step();
        before?.Invoke();
    }

    /// <summary>Starts the program again on the same saved data.</summary>
    public void Restart(string scene = "00_logo")
    {
        host = new GameHost(prefs);
        host.Start(scene);
        Engine.Step();
    }

    public string Line(string line) => host.Line(line);

    public void Wait(float seconds) => host.Run(seconds);

    public static string Scene => GameHost.Scene;

    public void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Step();
    }

    /// <summary>The visible text of the active object of that name.</summary>
    public static string Text(string name) => GameHost.Visible(GameObject.Find(name)?.GetComponent<Text>()?.text);

    public static InputField Console => Game.Instance.coordinateSystem.GetComponent<UserInput>().inputCoordinate;

    public static Vector3 PlayerAt => Game.Instance.player.transform.position;

    /// <summary>Loads "lvl_base" in test mode with a level of the format LoadLevel reads: a floor on
    /// the two bottom rows unless told otherwise, then the given actor and coords elements.</summary>
    public void LoadTestLevel(string elements, bool floor = true)
    {
        var tiles = string.Concat(Enumerable.Range(0, 224).Select(i => (floor && i >= 192 ? "0" : "-1") + ","));
        TestEditorData.Instance.testLevel = "<TEST><datalvl tileset=\"0\" /><solid tiles=\"" + tiles + "\" />" + elements + "</TEST>";
        TestEditorData.Instance.nameTestLevel = "TEST";
        Game.Instance.isGameTest = true;
        SceneMan.Instance.GoToScene("lvl_base");
        Wait(1.05f);
        Assert.Equal("lvl_base", Scene);
    }

    public static bool Shows(string text) => GameHost.Texts().Any(t => t.Contains(text));

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
        File.Delete(prefs);
    }
}
