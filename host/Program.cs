// Stand-in for the Unity player: starts the game at "00_logo" (or the scene named by the first
// argument), then plays one line of standard input at a time and prints what a player would see.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new GameHost(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"));
        host.Start(args.Length > 0 ? args[0] : "00_logo");
        Console.WriteLine(host.Line("!wait 0"));
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Console.WriteLine(host.Line(line));
    }
}
