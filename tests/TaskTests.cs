/*
 * Drives the task list through a GameSession by sending UI commands as strings, then checks
 * stamina, diamonds, popups and panel visibility against PlayerManager's data and the shown text.
 * Each test starts from TaskGameTests.AtTaskList and reads panels with TaskGameTests.Show or
 * game.Shows. A Boot and Login in the middle reloads the saved player, so a value that survives it
 * was stored and not only held in memory.
 */
using Xunit;

public class TaskTests
{
    [Fact]
    public void TooLittleStaminaOffersAFullBarForDiamondsAndAStartTakesTheTaskStamina()
    {
        using GameSession game = TaskGameTests.AtTaskList();
        const string task = "send Main/panel_newTask/content/Pfb_TaskItem2 Click";
        const string popup = "Canvas/Panel_PopUp(Clone)";
        // Five points are below the task's cost, which is 10 as the drop from 100 to 90 at the end
        // shows, so the click opens the stamina popup instead of starting the task.
        PlayerManager.Instance.playerData.tili = 5;
        game.Run(task, "wait 1");
        Assert.Contains("[text \"体力不足\"]", TaskGameTests.Show(game, popup));
        game.Run("send " + popup + " OnClick_OK", "wait 1");
        Assert.Contains("[text \"钻石不足\"]", TaskGameTests.Show(game, "Canvas/Add_Warning(Clone)"));
        // Confirming the popup without enough diamonds must leave stamina at the 5 set above.
        Assert.Equal(5, PlayerManager.Instance.playerData.tili);

        // With the gift code's diamonds, the same click and confirm buy a full bar, and the label
        // must show 100.
        game.UseGiftCode("DIAMOND88").Run(task, "wait 1", "send " + popup + " OnClick_OK", "wait 1");
        Assert.Contains("Text_CurTiLi [text \"100\"]", TaskGameTests.Show(game, "Main/panel_newTask/Text_CurTiLi"));
        // the second purchase costs 40, the third 60: 28 diamonds are too few
        foreach (var (tili, diamond) in new[] { (100, 28), (5, 28) })
        {
            // Stamina is reset before each pass so the popup opens again. The first pass buys and
            // ends at (100, 28); the second cannot pay, so it ends at (5, 28).
            PlayerManager.Instance.playerData.tili = 5;
            game.Run(task, "wait 1", "send " + popup + " OnClick_OK", "wait 1");
            Assert.Equal((tili, diamond), (PlayerManager.Instance.playerData.tili, PlayerManager.Instance.playerData.diamond));
        }
        // Reloading gives 100 and 28, so the reset to 5 in memory was not saved but the last
        // purchase was.
        game.Boot().Login("u1");
        Assert.Equal(100, PlayerManager.Instance.playerData.tili);
        Assert.Equal(28, PlayerManager.Instance.playerData.diamond);

        game.Run("send Main/panel_newMainMenu OnClick_NewTask", "wait 2");
        Assert.Contains("[text \"帮娜美打扫房间\"]", TaskGameTests.Show(game, "Main/panel_newTask/content/Pfb_TaskItem2"));
        // Starting with a full bar takes 10, from 100 to 90, and replaces the list with the
        // clean-room game's guide.
        game.Run(task, "wait 3");
        Assert.Equal(90, PlayerManager.Instance.playerData.tili);
        Assert.True(game.Shows("Main/panel_TaskGame_CleanRoom/guide"));
        Assert.False(game.Shows("Main/panel_newTask"));
    }

    [Fact]
    public void ATaskStartTheServerRefusesGivesTheStaminaBackAndUnblocksTheList()
    {
        using GameSession game = TaskGameTests.AtTaskList();
        string token = PlayerManager.token;
        // With an invalid token the server refuses the start. The real token is kept so the retry
        // below can succeed.
        PlayerManager.token = "expired";
        game.Run("send Main/panel_newTask/content/Pfb_TaskItem2 Click", "wait 3");
        Assert.Contains("[text \"登录已失效\"]", TaskGameTests.Show(game, "Canvas/Add_Warning(Clone)"));
        // The stamina taken for the start must come back to 100 in both data and label. The list's
        // block overlay must also be gone, or the list could not be clicked again.
        Assert.Equal(100, PlayerManager.Instance.playerData.tili);
        Assert.Contains("Text_CurTiLi [text \"100\"]", TaskGameTests.Show(game, "Main/panel_newTask/Text_CurTiLi"));
        Assert.False(game.Shows("Main/panel_newTask/image_Block"));

        PlayerManager.token = token;
        game.Run("send Main/panel_newTask/content/Pfb_TaskItem2 Click", "wait 3");
        Assert.Equal(90, PlayerManager.Instance.playerData.tili);
        Assert.True(game.Shows("Main/panel_TaskGame_CleanRoom/guide"));
    }

    [Fact]
    public void TheListReopenedWhileItSlidesOutStaysOpen()
    {
        using GameSession game = TaskGameTests.AtTaskList();
        // the bottom button closes the list; a finished task game reopens it before the slide-out ends
        game.Run("send Main/panel_newMainMenu OnClick_NewTask", "wait 0.2", "send Main ShowPanelNewTask", "wait 2");
        // The wait outlasts the slide-out, so the reopen must win over the earlier close: the item
        // is still shown and isOpen is true.
        Assert.True(game.Shows("Main/panel_newTask/content/Pfb_TaskItem2"));
        Assert.True(Main.instance.panel_newTask.isOpen);
    }
}
