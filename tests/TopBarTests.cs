/*
 * Checks the top bar and main-menu extras on a booted, logged-in GameSession that has played the
 * tutorial: gift codes, the partner-app activity and stamina regeneration. Commands are sent as
 * strings to named UI objects. game.Output is read once after setup so that later reads hold only
 * the test's own steps. Each test ends with Boot and Login to show the rewards or stamina were
 * saved.
 */
using Xunit;

public class TopBarTests
{
    /// <summary>
    /// The expression is evaluated on each use, so after a reboot it gives whatever playerData is
    /// at that moment rather than an earlier reference.
    /// </summary>
    static PlayerData Data => PlayerManager.Instance.playerData;

    [Fact]
    public void AGiftCodeGivesItsGoodsOnceThenUsedAndUnknownCodesAreRefused()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial().Output();
        string[] send = { "send Main/obj_topBar OnClick_PackageCode", "type Main/obj_topBar/panel_packagecode/inputFiled LOVE666",
            "send Main/obj_topBar/panel_packagecode OnClick_Send", "wait 3", "show Canvas", "show Main/obj_topBar/text_diamond", "show Main/obj_topBar/text_money" };
        game.Run(send);
        string output = game.Output();
        Assert.Contains("[text \"领取成功\"]", output);
        // 100 diamonds of the code and 60 of its package; one comic from the code, one breakfast from the package
        Assert.Contains("text_diamond [text \"160\"]", output);
        // 100 coins of the player and 2000 of the package: the code's items are given, not bought
        Assert.Contains("text_money [text \"2100\"]", output);
        // Bag entries follow the order of granting: the code's item first, then the package's.
        Assert.Equal(new[] { (9003, 1), (9000, 1) }, Data.playerBag.ConvertAll(b => (b.itemID, b.itemNum)));

        // The same code sent again is refused as used, and an unknown code is refused as missing.
        // Diamonds must stay at 160 after both.
        game.Run(send);
        Assert.Contains("[text \"礼包码已使用\"]", game.Output());
        game.Run(send[0], "type Main/obj_topBar/panel_packagecode/inputFiled NOPE", send[2], "wait 3", "show Canvas");
        Assert.Contains("[text \"礼包码不存在\"]", game.Output());
        Assert.Equal(160, Data.diamond);

        game.Boot().Login("u1");
        Assert.Equal(160, Data.diamond);
        // After reloading there are still 160 diamonds and two bag entries, so the refused sends
        // granted nothing that was saved.
        Assert.Equal(2, Data.playerBag.Count);
    }

    [Fact]
    public void ThePartnerAppActivityRewardsItsDownloadAndUploadOnceEach()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial().Output();
        Assert.True(game.Shows("Main/panel_newMainMenu/btn_activite"));
        // OnDownFinish is sent twice. The first grants the download reward; the second must only
        // show the already-claimed text.
        game.Run("send Main/panel_newMainMenu ClickShowActivite", "send Main/panel_activite OnClick_down", "send Main/panel_activite OnDownFinish", "wait 2",
            "send Main/panel_activite OnDownFinish", "wait 2", "show Canvas");
        string output = game.Output();
        Assert.Contains("[text \"已经领取过下载奖励\"]", output);
        Assert.Contains("Android: com.raldabex.love.AndroidAPI.startDownload(" + game.Server.Url + "/down/partner.apk)", output);
        // Diamonds start from zero, as the gift-code test's 100 + 60 = 160 shows, so the 100 here
        // is the download reward alone. The upload panel is shown next.
        Assert.Equal(100, Data.diamond);
        Assert.True(game.Shows("Main/panel_activite/panel_upload"));

        game.Run("send Main/panel_activite OnClick_upload", "send Main/panel_activite OnUploadFinish", "wait 2",
            "send Main/panel_activite OnUploadFinish", "wait 2", "show Canvas");
        output = game.Output();
        Assert.Contains("[text \"已经领取过上传奖励\"]", output);
        Assert.Contains("AndroidAPI.startToPhoto(" + PlayerManager.token + ", " + Config.gameURL + "/activite/uploadImage)", output);
        // The upload reward adds 66: 100 + 66 = 166. With both rewards claimed, the panel and its
        // menu button are hidden, and they stay hidden after reloading.
        Assert.Equal(166, Data.diamond);
        Assert.False(game.Shows("Main/panel_activite"));
        Assert.False(game.Shows("Main/panel_newMainMenu/btn_activite"));

        game.Boot().Login("u1");
        Assert.Equal(166, Data.diamond);
        Assert.False(game.Shows("Main/panel_newMainMenu/btn_activite"));
    }

    [Fact]
    public void SpentTiliRisesByOneEvery360SecondsAndByTheTimeAwayAndIsSaved()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial();
        // Task 0 also costs 10, so a full 100 drops to 90.
        game.Run("send Main/panel_newMainMenu OnClick_NewTask", "send Main/panel_newTask/content/Pfb_TaskItem0 Click", "wait 5");
        Assert.Equal(90, Data.tili);
        // One 360-second step restores one point, and the label follows the data.
        game.Run("wait 360");
        Assert.Equal(91, Data.tili);
        Assert.Equal("91", UnityEngine.Internal.Loop.Resolve("Main/panel_newTask/Text_CurTiLi").GetComponent<UnityEngine.UI.Text>().text);

        // 1000 s away are 0.3 hours at the next tick: 3 points
        game.Run("focus false", "wait 1000", "focus true", "wait 2");
        // 91 + 3 = 94. The 2-second wait lets the tick after focus returns add the points for the
        // time away.
        Assert.Equal(94, Data.tili);

        game.Boot().Login("u1");
        Assert.Equal(94, Data.tili);
    }
}
