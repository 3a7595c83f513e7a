/*
 * Drives the game through GameSession to check login. A first quick login creates a player with a
 * generated name, 100 money and progress 0, and that player resumes on a later start. The
 * create-player form refuses bad names with an on-screen warning and keeps the form open. When the
 * server is down, a request is retried three times and then the loading pop-up closes.
 */
using Xunit;

public class LoginTests
{
    [Fact]
    public void ANewPlayerGetsARandomNameAndResumesOnTheNextStart()
    {
        using GameSession game = new GameSession();
        game.Boot();
        Assert.True(game.Shows("Main/panel_login"));
        // Booting points Config.gameURL at the in-process server's loopback port, with the /Game
        // path appended.
        Assert.Equal("http://127.0.0.1:" + new System.Uri(game.Server.Url).Port + "/Game", Config.gameURL);

        game.Login("u1");
        Assert.False(game.Shows("Main/panel_login"));
        string name = PlayerManager.Instance.SelfInfo.nickname;
        Assert.NotEmpty(name);
        Assert.Equal(100, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(0, PlayerManager.Instance.playerData.gameProgress);
        Assert.True(game.Shows("Main/panel_newMainMenu"));
        // A new player lands on the first tutorial page over the main menu.
        Assert.True(game.Shows("Main/panel_introduce/Obj_Intro_0"));

        // A second boot with the same user id brings back the saved name and money, and the
        // tutorial is still on its first page because nothing advanced it.
        game.Boot().Login("u1");
        Assert.False(game.Shows("Main/panel_login"));
        Assert.Equal(name, PlayerManager.Instance.SelfInfo.nickname);
        Assert.Equal(100, PlayerManager.Instance.SelfInfo.money);
        Assert.True(game.Shows("Main/panel_introduce/Obj_Intro_0"));
    }

    [Fact]
    public void NamesThatAreEmptyTooLongOrHoldAnInvalidCharacterAreRefused()
    {
        using GameSession game = new GameSession();
        // ShowCreatePlayer opens the name form directly, so each bad name can be typed into it.
        game.Boot().Login("u2").Run("send Main/panel_login ShowCreatePlayer");
        // Each pair is a name to type and the warning it must produce: an empty name, one with
        // '@', and seven characters against a limit of six.
        foreach (var (name, warning) in new[] { ("", "名字为空"), ("a@b", "名字有非法字符"), ("一二三四五六七", "名字不能超过6位") })
        {
            game.Run("type Main/panel_login/input_name " + name, "send Main/panel_login OnClick_CreatePlayer", "wait 1", "show Canvas");
            // "show Canvas" prints the canvas tree, where the warning appears as a text node.
            Assert.Contains("[text \"" + warning + "\"]", game.Output());
            Assert.True(game.Shows("Main/panel_login/obj_panelCreatePlayer"));
        }
        game.Run("type Main/panel_login/input_name 小明", "send Main/panel_login OnClick_CreatePlayer", "wait 5");
        Assert.Equal("小明", PlayerManager.Instance.SelfInfo.nickname);
        Assert.False(game.Shows("Main/panel_login"));
        Assert.True(game.Shows("Main/panel_introduce/Obj_Intro_0"));
    }

    [Fact]
    public void AFailedRequestIsRetriedThreeTimesThenGivenUp()
    {
        using GameSession game = new GameSession();
        game.Boot();
        // With the server stopped after boot, every login request fails.
        game.Server.Stop();
        game.Login("u3");
        Assert.True(game.Shows("Canvas/Obj_Loading(Clone)/pop_loading"));
        game.Run("wait 20");
        string output = game.Output();
        // The log prints one "retry N" line per attempt, so finding "retry 3" but not "retry 4"
        // caps the retries at three.
        Assert.Contains("retry 3", output);
        Assert.DoesNotContain("retry 4", output);
        Assert.False(game.Shows("Canvas/Obj_Loading(Clone)/pop_loading"));
        Assert.False(game.Shows("Main/panel_login/obj_panelCreatePlayer"));
    }
}
