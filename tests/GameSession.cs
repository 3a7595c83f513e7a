using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start joins it (GameStart.Boot), against the stand-in server in this process,
/// driven through the console.
/// </summary>
public class GameSession : IDisposable
{
    public readonly GameServer Server = new GameServer();
    public readonly string RunDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();

    public GameSession()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server.Start(port);
        Loop.Out = output;
    }

    /// <summary>Starts the game (again) and waits through the title video to the login screen.</summary>
    public GameSession Boot()
    {
        GameStart.Boot(Server.Url, RunDir);
        return Run("wait 10");
    }

    public GameSession Run(params string[] lines)
    {
        foreach (string line in lines) Shell.Execute(line);
        return this;
    }

    /// <summary>Everything printed since the last call.</summary>
    public string Output()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public bool Shows(string path)
    {
        GameObject go = Loop.Resolve(path);
        return go != null && go.activeInHierarchy;
    }

    public GameSession Login(string user)
    {
        return Run("send CommnSdk setUserId " + user, "send Main/panel_login OnClick_QuickLogin", "wait 5");
    }

    const string Tap = "send Main/panel_introduce Event_PointerClick";
    const string Story = "send Main/panel_newMainMenu OnClickJuQingButton";
    const string ChooseFirst = "send Main/panel_chooseText/tf_addPfb/pfb_chooseText(Clone) OnClick_Text";

    /// <summary>
    /// The tutorial as a player goes through it, one entry a saved step: the taps through its pages,
    /// then its story watched to the end (the first choice taken at a branch); the last entry only taps.
    /// </summary>
    public static readonly string[][] TutorialSteps =
    {
        new[] { Tap, Tap, Tap, Story, "wait 12", ChooseFirst, "wait 8" },
        new[] { Tap, Tap, Story, "wait 20" },
        new[] { Tap, Tap, Story, "wait 15" },
        new[] { Tap, Tap, Story, "wait 12", ChooseFirst, "wait 8" },
        new[] { Tap, Tap, Tap, Tap, Story, "wait 20" },
        new[] { Tap, Tap, Tap, Tap, "wait 2" },
    };

    /// <summary>A new player through the whole tutorial, to the open main menu.</summary>
    public GameSession PlayTutorial()
    {
        foreach (string[] step in TutorialSteps) Run(step);
        return this;
    }

    /// <summary>Enters a gift code in the top bar's panel, as a player types it.</summary>
    public GameSession UseGiftCode(string code)
    {
        return Run("send Main/obj_topBar OnClick_PackageCode", "type Main/obj_topBar/panel_packagecode/inputFiled " + code,
            "send Main/obj_topBar/panel_packagecode OnClick_Send", "wait 3");
    }

    public void Dispose()
    {
        Server.Stop();
        Loop.Out = Console.Out;
        Directory.Delete(RunDir, true);
    }
}
