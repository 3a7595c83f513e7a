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
        // The scene's length of the array fields whose count the code fixes (others get 32).
        Placeholders.Lengths["Panel_TaskGame_CutVegetable.Drag"] = 3; // Panel_TaskGame_CutVegetable.cs:368 TargetName[i]
        Placeholders.Lengths["Panel_TaskGame_CutVegetable.Drop"] = 3; // Panel_TaskGame_CutVegetable.cs:379 result[i]
        Placeholders.Lengths["Panel_TaskGame_PackClothes.Drag"] = 3; // Panel_TaskGame_PackClothes.cs:397 TargetName[i]
        Placeholders.Lengths["Panel_TaskGame_PackClothes.Drop"] = 3; // Panel_TaskGame_PackClothes.cs:407 result[i]
        foreach (string row in new[] { "Image_ItemsBg_A", "Image_ItemsBg_B", "Image_ItemsBg_C", "Image_Items_A", "Image_Items_B", "Image_Items_C" })
        {
            Placeholders.Lengths["Panel_TaskGame_Flower." + row] = 4; // Panel_TaskGame_Flower.cs:537-565, slots of a row
            Placeholders.Lengths["Panel_TaskGame_LearnPerformance." + row] = 3; // Panel_TaskGame_LearnPerformance.cs:522-556
        }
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
