/*
 * Checks the timed task games opened from the task list after the tutorial. Each game is started
 * with Start, played by parsing "show" dumps to find the right tap, drag or row, and ended with
 * Confirm. A win pays 50 money and a timeout 25, a wrong move costs two seconds, and rewards are
 * checked after a restart. The tests also cover a reward the server fails to save and a result
 * confirmed while an effect still plays.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Internal;
using UnityEngine.UI;
using Xunit;

public class TaskGameTests
{
    const string Package = "Canvas/Panel_Pop_Package(Clone)";

    /// <summary>A player past the tutorial at the open task list (the second girl's tab).</summary>
    internal static GameSession AtTaskList()
    {
        // Chains a fresh server, a new player "u1", the whole tutorial and the opened task list.
        return new GameSession().Boot().Login("u1").PlayTutorial().Run("send Main/panel_newMainMenu OnClick_NewTask", "wait 2");
    }

    /// <summary>Starts the task in that slot of the list, passes the guide and closes the package pop-up.</summary>
    static void Start(GameSession game, int slot, string panel)
    {
        // 3 seconds let the game panel open, and 5 let the guide pass before the package pop-up is
        // expected.
        game.Run("send Main/panel_newTask/content/Pfb_TaskItem" + slot + " Click", "wait 3", "send Main/" + panel + " ClickGuide", "wait 5");
        Assert.True(game.Shows(Package));
        game.Run("send " + Package + " OnClick_Close", "wait 1");
    }

    /// <summary>What the game printed since the last look, then the object shown.</summary>
    internal static string Show(GameSession game, string path)
    {
        // Because Output clears the buffer, the result holds both log lines and the dump of that
        // object.
        return game.Run("show " + path).Output();
    }

    static int Seconds(string screen)
    {
        // Takes the whole seconds from the first text_Time text in the screen dump.
        return int.Parse(Regex.Match(screen, @"text_Time \[text ""(\d+)秒").Groups[1].Value);
    }

    /// <summary>Makes a wrong move and checks it took 2 seconds off the clock (stopped for the effect); gives the screen after.</summary>
    static string Wrong(GameSession game, string panel, string screen, string move)
    {
        // 10.2 seconds outlast the stopped clock of the wrong-move effect, so the later reading
        // shows the penalty alone.
        game.Run(move, "wait 10.2");
        string after = Show(game, "Main/" + panel);
        // Between 2 and 3 seconds allows for a tick that may fall between the two readings.
        Assert.InRange(Seconds(screen) - Seconds(after), 2, 3);
        return after;
    }

    /// <summary>Makes the right moves on each board shown (the next one after that wait) until the result pop-up, and confirms the win.</summary>
    static void Win(GameSession game, string panel, string screen, System.Action<string> moves, string wait = "wait 2")
    {
        // At most 12 boards are played, so a game that never finishes fails in Confirm instead of
        // looping.
        for (int round = 0; round < 12 && !screen.Contains("任务完成"); round++)
        {
            moves(screen);
            screen = Show(game.Run(wait), "Main/" + panel);
        }
        // Every win is confirmed with a reward of 50.
        Confirm(game, panel, "任务完成", 50);
    }

    /// <summary>An item of the board on the screen, of the round's target type (as the log tells it) or not.</summary>
    static string Item(string screen, bool right)
    {
        // The log holds every round's targetType, so the last one is taken as the current round's.
        string target = Regex.Matches(screen, @"===targetType:(\d)").Last().Groups[1].Value;
        // The first item clone whose sprite does or does not match the target gives its path, the
        // first token of its dump line.
        return screen.Split('\n').First(l => l.Contains("(Clone) [image") && l.Contains("sprite_Item" + target) == right).Split(' ')[0];
    }

    /// <summary>Confirms the result pop-up, which shows the title and the coin reward, and checks the task list is back.</summary>
    static void Confirm(GameSession game, string panel, string title, int coins)
    {
        // The result pop-up is the game panel's "task" child.
        string popup = Show(game, "Main/" + panel + "/task");
        Assert.Contains("[text \"" + title + "\"]", popup);
        Assert.Contains("text_CoinValue [text \"+" + coins + "\"]", popup);
        // ClickOk claims the reward and closes the game, after which the task list must be
        // showing.
        game.Run("send Main/" + panel + "/task ClickOk", "wait 3");
        Assert.False(game.Shows("Main/" + panel));
        Assert.True(game.Shows("Main/panel_newTask"));
    }

    [Fact]
    public void CleanRoomAndReadingScoreTheTargetTypeAWrongTapCostsTwoSecondsAndATimeOutPaysHalf()
    {
        using GameSession game = AtTaskList();
        foreach (var (slot, panel) in new[] { (2, "panel_TaskGame_CleanRoom"), (4, "panel_TaskGame_Reading") })
        {
            Start(game, slot, panel);
            string screen = Show(game, "Main/" + panel);
            // A wrong tap costs two seconds and does not score: the count stays at 0/10.
            screen = Wrong(game, panel, screen, "click " + Item(screen, false));
            Assert.Contains("0/10", screen);
            Win(game, panel, screen, board => game.Run("click " + Item(board, true)));
            Start(game, slot, panel);
            // 45 seconds run the clock out, and a timeout pays half the win, 25.
            game.Run("wait 45");
            Confirm(game, panel, "任务失败", 25);
        }
        game.Boot().Login("u1");
        // 100 plus 50 and 25 for each of the two games makes 250.
        Assert.Equal(250, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(3, PlayerManager.Instance.playerData.charm);
        Assert.Equal(3, PlayerManager.Instance.playerData.knowledge);
        Assert.Equal(60, PlayerManager.Instance.playerData.tili);
    }

    [Fact]
    public void TheNextGamesClockRunsAfterAResultClosedWhileAnEffectStillPlays()
    {
        using GameSession game = AtTaskList();
        foreach (var (slot, panel, rows) in new[] { (4, "panel_TaskGame_Reading", false), (5, "panel_TaskGame_Flower", true) })
        {
            Start(game, slot, panel);
            Win(game, panel, Show(game, "Main/" + panel), board =>
            {
                // Flower is scored by filling rows, and Reading by tapping target items.
                if (rows) FillRows(game, panel, board, "A", "B", "C");
                else game.Run("click " + Item(board, true));
            }, "wait 0.6");
            Start(game, slot, panel);
            // The timeout still arrives within 45 seconds, so the new game's clock runs.
            game.Run("wait 45");
            Confirm(game, panel, "任务失败", 25);
        }
    }

    [Fact]
    public void ARewardTheServerDoesNotSaveIsTakenBackAndAClaimAgainPaysItOnce()
    {
        using GameSession game = AtTaskList();
        PlayerData data = PlayerManager.Instance.playerData;
        var held = (PlayerManager.Instance.SelfInfo.money, data.charm, data.commerce);
        foreach (var (slot, panel) in new[] { (2, "panel_TaskGame_CleanRoom"), (1, "panel_TaskGame_LearnPerformance") })
        {
            Start(game, slot, panel);
            game.Run("wait 45");
            string token = PlayerManager.token;
            // An invalid token makes the server refuse the reward save, and the real token is put
            // back before anything else is sent.
            PlayerManager.token = "expired";
            game.Run("send Main/" + panel + "/task ClickOk", "wait 3");
            PlayerManager.token = token;
            Assert.True(game.Shows("Canvas/Add_Warning(Clone)/Panel_Pop_Warning(Clone)"));
            // The refused claim shows a warning and rolls money, charm and commerce back to what
            // they were.
            Assert.Equal(held, (PlayerManager.Instance.SelfInfo.money, data.charm, data.commerce));
            // Claiming again pays the 25 once, and that becomes the new baseline.
            Confirm(game, panel, "任务失败", 25);
            held = (PlayerManager.Instance.SelfInfo.money, data.charm, data.commerce);
        }
        game.Boot().Login("u1");
        Assert.Equal(held, (PlayerManager.Instance.SelfInfo.money, PlayerManager.Instance.playerData.charm, PlayerManager.Instance.playerData.commerce));
        // Two claims of 25 on top of 100 make 150, as saved by the server.
        Assert.Equal(150, held.money);
    }

    [Fact]
    public void CleanRoomShowsTheRewardTheServerGivesInTheTopBar()
    {
        using GameSession game = AtTaskList();
        const string panel = "panel_TaskGame_CleanRoom";
        Start(game, 2, panel);
        // syncPlayerInfo is on only while a result is claimed, so the top bar's gain comes from
        // the server's answer.
        CommnSdk.syncPlayerInfo = true;
        Win(game, panel, Show(game, "Main/" + panel), board => game.Run("click " + Item(board, true)));
        Assert.Equal("+50", Loop.Resolve("Main/obj_topBar/text_moneyEffect").GetComponent<Text>().text);
        CommnSdk.syncPlayerInfo = false;
        Start(game, 2, panel);
        game.Run("wait 45");
        CommnSdk.syncPlayerInfo = true;
        Confirm(game, panel, "任务失败", 25);
        CommnSdk.syncPlayerInfo = false;
        // The timeout claim shows the half reward of 25.
        Assert.Equal("+25", Loop.Resolve("Main/obj_topBar/text_moneyEffect").GetComponent<Text>().text);
    }

    /// <summary>Taps each row of a Flower-like board as many times as it shows empty slots.</summary>
    static void FillRows(GameSession game, string panel, string screen, params string[] rows)
    {
        // Counts the dump lines that end at a row's Image_ItemsBg slot (Multiline lets $ match
        // each line end) and taps that row's button once per slot.
        foreach (string row in rows)
            for (int n = Regex.Matches(screen, "/Image_ItemsBg_" + row + @"\d$", RegexOptions.Multiline).Count; n > 0; n--)
                game.Run("send Main/" + panel + " Click_Button_" + row);
    }

    [Fact]
    public void FlowerScoresWhenEveryRowIsFullATapOnAFullRowCostsTwoSecondsAndAnAdDrawsACoinBonus()
    {
        using GameSession game = AtTaskList();
        const string panel = "panel_TaskGame_Flower";
        Start(game, 5, panel);
        // FinishOnClick on an unfinished board brings up the package pop-up, which is then closed.
        game.Run("send Main/" + panel + " FinishOnClick", "wait 1");
        Assert.True(game.Shows(Package));
        game.Run("send " + Package + " OnClick_Close", "wait 1");
        FillRows(game, panel, Show(game, "Main/" + panel), "A");
        // After row A is full, one more tap on it is a wrong move.
        string screen = Wrong(game, panel, Show(game.Run("wait 1"), "Main/" + panel), "send Main/" + panel + " Click_Button_A");
        Win(game, panel, screen, board => FillRows(game, panel, board, "A", "B", "C"));
        Start(game, 5, panel);
        game.Run("wait 45", "send Main/" + panel + "/task OnClickAds_addMoney", "send AdsManager showVideoAdSuccess", "wait 2");
        // The reward is read from the result pop-up after the ad bonus.
        int coins = int.Parse(Regex.Match(Show(game, "Main/" + panel + "/task"), @"text_CoinValue \[text ""\+(\d+)").Groups[1].Value);
        // The range is half pay of 25 plus a bonus of 60 to 90.
        Assert.InRange(coins, 25 + 60, 25 + 90);
        Confirm(game, panel, "任务失败", coins);
        game.Boot().Login("u1");
        Assert.Equal(175, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(3, PlayerManager.Instance.playerData.knowledge);
    }

    /// <summary>The drop target whose outline shows the shadow of that item's sprite.</summary>
    static string Target(string screen, string sprite)
    {
        // Finds the dump line whose image is that sprite's shadow and takes its path, swapping
        // CutVegetableTargetItem for its TargetImage0 child as the drop target.
        string line = screen.Split('\n').First(l => l.Contains("[image sprite_Shadow" + sprite + "]"));
        return line.Split(' ')[0].Replace("/CutVegetableTargetItem", "/TargetImage0");
    }

    [Fact]
    public void CutVegetableAndPackClothesTakeEachItemOnItsShadowAndAWrongDropCostsTwoSeconds()
    {
        using GameSession game = AtTaskList();
        foreach (var (slot, panel) in new[] { (0, "panel_TaskGame_CutVegetable"), (3, "panel_TaskGame_PackClothes") })
        {
            Start(game, slot, panel);
            string screen = Show(game, "Main/" + panel);
            // The tomato is dropped on sprite 1's shadow, the wrong one.
            screen = Wrong(game, panel, screen, "drag Main/" + panel + "/Drag0/tomato " + Target(screen, "1"));
            // The tomato still shows sprite 0 and stays on its drag slot.
            Assert.Contains("/Drag0/tomato [image sprite0]", screen);
            Win(game, panel, screen, board =>
            {
                // Each draggable's dump line gives its path and sprite digit, and it is dragged
                // onto the shadow of that sprite.
                foreach (Match item in Regex.Matches(board, @"^(\S+/Drag\d/\w+) \[image sprite(\d)\]", RegexOptions.Multiline))
                    game.Run("drag " + item.Groups[1].Value + " " + Target(board, item.Groups[2].Value));
            });
        }
        game.Boot().Login("u1");
        // Two wins on top of 100 make 200, with commerce and charm at 2 each.
        Assert.Equal(200, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(2, PlayerManager.Instance.playerData.commerce);
        Assert.Equal(2, PlayerManager.Instance.playerData.charm);
    }

    [Fact]
    public void LearnPerformanceScoresWhenEveryRowIsFullAndSavesItsRewardAndHalfOnATimeOut()
    {
        using GameSession game = AtTaskList();
        const string panel = "panel_TaskGame_LearnPerformance";
        Start(game, 1, panel);
        Win(game, panel, Show(game, "Main/" + panel), board => FillRows(game, panel, board, "A", "B", "C"));
        Start(game, 1, panel);
        game.Run("wait 45");
        Confirm(game, panel, "任务失败", 25);
        game.Boot().Login("u1");
        // 100 plus a win of 50 and a timeout of 25 make 175.
        Assert.Equal(175, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(3, PlayerManager.Instance.playerData.commerce);
    }
}
