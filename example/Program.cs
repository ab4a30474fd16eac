// The start: does what Unity and the first scene would do. It builds the first scene (the root
// GameObject Main with its child UIManager and the objects beside it, see FirstScene), and runs
// the stand-in's frame loop in real time until the game quits or the frame count given as --frames N runs out.
// --press KEY@N presses a key or pad button (a KeyCode name) for frame N, as a player would.
// --update-server VERSION FILE starts the update server's stand-in offering FILE as version VERSION
// and points the proxy setting at it, so the version check reaches it.
// Other arguments reach the game through Environment.GetCommandLineArgs, as a player's command
// line does.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 0;
        int at = Array.IndexOf(args, "--frames");
        if (at >= 0 && at + 1 < args.Length) int.TryParse(args[at + 1], out frames);

        var presses = new System.Collections.Generic.List<(KeyCode key, int frame)>();
        for (int i = 0; i + 1 < args.Length; i++)
        {
            string[] press = args[i + 1].Split('@');
            if (args[i] == "--press" && press.Length == 2 && Enum.TryParse(press[0], out KeyCode key) && int.TryParse(press[1], out int frame))
                presses.Add((key, frame));
        }

        int update = Array.IndexOf(args, "--update-server");
        if (update >= 0 && update + 2 < args.Length)
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(new UpdateServerStandIn.UpdateServer(args[update + 1], args[update + 2]).Address);

        FirstScene.Build();

        // The music volume setting, printed as the run reads it at its start and as it ends.
        void PrintMusicVolume() =>
            Console.WriteLine("[Settings] music volume " + SettingData.Instance.GetSettingData("AudioSetting").one + " of 10");

        // Prints each logic state the game enters, as a run's log of the flow.
        LogicManager.LogicType state = LogicManager.LogicType.LT_MAX;
        int ran = Engine.Run(frames, () =>
        {
            foreach (var (key, frame) in presses) Input.SetKey(key, Time.frameCount + 1 == frame);
            if (LogicManager.Instance.getCurrent() == null || LogicManager.Instance.getCurrentType() == state) return;
            if (state == LogicManager.LogicType.LT_MAX)
                PrintMusicVolume();
            state = LogicManager.Instance.getCurrentType();
            Console.WriteLine("[Logic] entered " + state);
        });
        Console.WriteLine($"Ran {ran} frames.");
        PrintMusicVolume();
        return 0;
    }
}
