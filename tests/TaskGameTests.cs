using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TaskGameTests
{
    const string Package = "Canvas/Panel_Pop_Package(Clone)";

    /// <summary>A player past the tutorial at the open task list (the second girl's tab).</summary>
    internal static GameSession AtTaskList()
    {
        return new GameSession().Boot().Login("u1").PlayTutorial().Run("send Main/panel_newMainMenu OnClick_NewTask", "wait 2");
    }

    /// <summary>Starts the task in that slot of the list, passes the guide and closes the package pop-up.</summary>
    internal static void Start(GameSession game, int slot, string panel)
    {
        game.Run("send Main/panel_newTask/content/Pfb_TaskItem" + slot + " Click", "wait 3", "send Main/" + panel + " ClickGuide", "wait 5");
        Assert.True(game.Shows(Package));
        game.Run("send " + Package + " OnClick_Close", "wait 1");
    }

    /// <summary>What the game printed since the last look, then the object shown.</summary>
    internal static string Show(GameSession game, string path)
    {
        return game.Run("show " + path).Output();
    }

    internal static int Seconds(string screen)
    {
        return int.Parse(Regex.Match(screen, @"text_Time \[text ""(\d+)秒").Groups[1].Value);
    }

    /// <summary>An item of the board on the screen, of the round's target type (as the log tells it) or not.</summary>
    static string Item(string screen, bool right)
    {
        string target = Regex.Matches(screen, @"===targetType:(\d)").Last().Groups[1].Value;
        return screen.Split('\n').First(l => l.Contains("(Clone) [image") && l.Contains("sprite_Item" + target) == right).Split(' ')[0];
    }

    /// <summary>Confirms the result pop-up, which shows the title and the coin reward, and checks the task list is back.</summary>
    internal static void Confirm(GameSession game, string panel, string title, int coins)
    {
        string popup = Show(game, "Main/" + panel + "/task");
        Assert.Contains("[text \"" + title + "\"]", popup);
        Assert.Contains("text_CoinValue [text \"+" + coins + "\"]", popup);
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
            int before = Seconds(screen);
            game.Run("click " + Item(screen, false), "wait 10.2");
            screen = Show(game, "Main/" + panel);
            Assert.InRange(before - Seconds(screen), 2, 3);
            Assert.Contains("0/10", screen);
            for (int tap = 0; tap < 12 && !screen.Contains("任务完成"); tap++)
            {
                game.Run("click " + Item(screen, true), "wait 2");
                screen = Show(game, "Main/" + panel);
            }
            Confirm(game, panel, "任务完成", 50);
            Start(game, slot, panel);
            game.Run("wait 45");
            Confirm(game, panel, "任务失败", 25);
        }
        game.Boot().Login("u1");
        Assert.Equal(250, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(3, PlayerManager.Instance.playerData.charm);
        Assert.Equal(3, PlayerManager.Instance.playerData.knowledge);
        Assert.Equal(60, PlayerManager.Instance.playerData.tili);
    }

    /// <summary>Taps each row of a Flower-like board as many times as it has empty slots (0..3).</summary>
    internal static void FillRows(GameSession game, string panel, string screen, params string[] rows)
    {
        foreach (string row in rows)
            for (int n = Regex.Matches(screen, "/Image_ItemsBg_" + row + "[0-3]$", RegexOptions.Multiline).Count; n > 0; n--)
                game.Run("send Main/" + panel + " Click_Button_" + row);
    }

    [Fact]
    public void FlowerScoresWhenEveryRowIsFullATapOnAFullRowCostsTwoSecondsAndAnAdDrawsACoinBonus()
    {
        using GameSession game = AtTaskList();
        const string panel = "panel_TaskGame_Flower";
        Start(game, 5, panel);
        game.Run("send Main/" + panel + " FinishOnClick", "wait 1");
        Assert.True(game.Shows(Package));
        game.Run("send " + Package + " OnClick_Close", "wait 1");
        string screen = Show(game, "Main/" + panel);
        FillRows(game, panel, screen, "A");
        game.Run("wait 1");
        int before = Seconds(Show(game, "Main/" + panel));
        game.Run("send Main/" + panel + " Click_Button_A", "wait 10.2");
        screen = Show(game, "Main/" + panel);
        Assert.InRange(before - Seconds(screen), 2, 3);
        for (int round = 0; round < 12 && !screen.Contains("任务完成"); round++)
        {
            FillRows(game, panel, screen, "A", "B", "C");
            screen = Show(game.Run("wait 1"), "Main/" + panel);
        }
        Confirm(game, panel, "任务完成", 50);
        Start(game, 5, panel);
        game.Run("wait 45", "send Main/" + panel + "/task OnClickAds_addMoney", "send AdsManager showVideoAdSuccess", "wait 2");
        int coins = int.Parse(Regex.Match(Show(game, "Main/" + panel + "/task"), @"text_CoinValue \[text ""\+(\d+)").Groups[1].Value);
        Assert.InRange(coins, 25 + 60, 25 + 89);
        Confirm(game, panel, "任务失败", coins);
        game.Boot().Login("u1");
        Assert.Equal(175, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(3, PlayerManager.Instance.playerData.knowledge);
    }
}
