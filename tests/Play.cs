using System;
using System.IO;
using System.Linq;
using UnityEngine;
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
        before?.Invoke();
    }

    /// <summary>Starts the program again on the same saved data.</summary>
    public void Restart(string scene = "00_logo")
    {
        host = new GameHost(prefs);
        host.Start(scene);
    }

    public string Line(string line) => host.Line(line);

    public void Wait(float seconds) => host.Run(seconds);

    public static string Scene => GameHost.Scene;

    public static bool Shows(string text) => GameHost.Texts().Any(t => t.Contains(text));

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
        File.Delete(prefs);
    }
}
