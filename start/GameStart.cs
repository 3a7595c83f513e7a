// The start: does the Unity player's part for this game and no more. It takes the settings,
// fills the Android side's answers, creates the scene's root objects that no code creates, then
// runs the frame loop and the console (stubs/Engine/Shell.cs) on standard input.
//   dotnet Game.dll --server URL [--run DIR]
using System;
using UnityEngine;
using UnityEngine.Internal;

public static class GameStart
{
    public static void Main(string[] args)
    {
        string server = Config.cpUrl, run = "run";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--server") server = args[i + 1];
            if (args[i] == "--run") run = args[i + 1];
        }
        Boot(server, run);
        Shell.Run(Console.In);
    }

    /// <summary>Opens the game's scene against the server at serverUrl, keeping its files in runDir.</summary>
    public static void Boot(string serverUrl, string runDir)
    {
        Loop.Reset();
        Loop.RunDir = System.IO.Path.GetFullPath(runDir);
        Config.cpUrl = serverUrl;
        // The stand-in server keeps no game rules, so the game applies its own (its local mode).
        CommnSdk.syncPlayerInfo = false;
        AndroidJavaClass.Answers["initTalkData"] = "stand-in#standin";
        AndroidJavaClass.Answers["hasAds"] = true;
        AndroidJavaClass.Answers["getAppIsExistes"] = false;
        GameObject canvas = Loop.NewPlaceholder("Canvas");
        canvas.tag = "_UICanvas";
        canvas.AddComponent<Canvas>();
        Loop.NewPlaceholder("CommnSdk").AddComponent<CommnSdk>();
        Loop.NewPlaceholder("DateTimeUtils").AddComponent<DateTimeUtils>();
        Loop.NewPlaceholder("DownManager").AddComponent<DownManager>();
        Loop.NewPlaceholder("PreConfig").AddComponent<PreConfig>();
        Loop.NewPlaceholder("Main").AddComponent<Main>();
        // The top bar's gift-code panel is the Pfb_packagecode prefab.
        global::Main.instance.obj_topBar.panel_packagecode.AddComponent<Pfb_packagecode>();
    }
}
