// The start: does what Unity and the first scene would do. It creates the root GameObject Main
// with its child UIManager, adds the Main script, and runs the stand-in's frame loop until the
// game quits or the frame count given as --frames N runs out. Other arguments reach the game
// through Environment.GetCommandLineArgs, as a player's command line does.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 0;
        int at = Array.IndexOf(args, "--frames");
        if (at >= 0 && at + 1 < args.Length) int.TryParse(args[at + 1], out frames);

        var root = new GameObject("Main");
        var ui = new GameObject("UIManager");
        ui.transform.SetParent(root.transform);
        Type uiManager = Type.GetType("FenteDor.UI.UIManager, FenteDor");
        if (uiManager != null) ui.AddComponent(uiManager);
        Type main = Type.GetType("Main, FenteDor");
        if (main != null) root.AddComponent(main);

        int ran = Engine.Run(frames);
        Console.WriteLine($"Ran {ran} frames.");
        return 0;
    }
}
