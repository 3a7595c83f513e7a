using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class WardrobeTests
{
    const string Menu = "send Main/panel_newMainMenu ";
    const string Cos = "send Main/panel_Cos ";
    const string Back = "send Main/obj_topBar OnClick_Back";

    [Fact]
    public void ATouchPlaysThatPartThenIdleASecondTouchWithinTheLockIsIgnoredAndTheGirlSwitchWrapsAndIsSaved()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial().Output();
        // The leg touch comes one second after the face touch, inside the lock, so touch_5102_4
        // never loads. After six seconds the face clip has ended and the idle clip has loaded.
        game.Run(Menu + "OnClick_TouchFace", "wait 1", Menu + "OnClick_TouchLeg", "wait 6");
        string log = game.Output();
        Assert.Matches("Load Touch/Girl1/touch_5102_1.mp4[\\s\\S]*Load Idle/Girl1/idle_5102.mp4", log);
        Assert.DoesNotContain("touch_5102_4", log);
        // Once the lock has passed, the same leg touch plays part 4.
        game.Run(Menu + "OnClick_TouchLeg", "wait 1");
        Assert.Contains("Load Touch/Girl1/touch_5102_4.mp4", game.Output());

        // From Girl1, two steps right reach Girl2 and then wrap to Girl0. One step left from Girl0
        // wraps back to Girl2.
        game.Run(Menu + "OnClickCheckRight", "wait 1", Menu + "OnClickCheckRight", "wait 1");
        Assert.Contains("Load Idle/Girl0/idle_5000.mp4", game.Output());
        game.Run(Menu + "OnClickCheckLeft", "wait 1");
        Assert.Contains("Load Idle/Girl2/idle_5200.mp4", game.Output());
        game.Boot().Login("u1");
        // The last girl and her outfit 5200 are saved and reloaded.
        Assert.Equal(2, PlayerManager.Instance.playerData.curGirlId);
        Assert.Equal(5200, PlayerManager.Instance.playerData.curClothesId);
    }

    [Fact]
    public void AnOutfitIsUnlockedDownloadedAndWornWhileTooLowStatsOrTooFewDiamondsChangeNothing()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial();
        game.Run("send Main/obj_topBar DeBug_AddYouWant 0");
        for (int i = 0; i < 6; i++) game.Run("send Main/obj_topBar DeBug_AddYouWant 4");
        game.Run("wait 2", Menu + "OnClick_ChangeClothes");
        Assert.True(game.Shows("Main/panel_Choose/imageRedPointGirl0"));

        game.Run("send Main/panel_Choose ClickYuJie", Cos + "UnLockClothes", Back);
        game.Run("send Main/panel_Choose ClickLuoLi", Cos + "ClickRight", Cos + "UnLockClothes", Cos + "ClickRight", Cos + "UnLockClothes", "wait 1");
        // The log is read and dropped so the next Output holds only the shown Canvas.
        game.Output();
        game.Run("show Canvas");
        string shown = game.Output();
        // The two tips show that unlock attempts were refused. Money and diamonds are then pinned
        // at 900 and 0 and checked again after reloading.
        Assert.Contains("[text \"" + StaticText.TIPS_UNLOCK + "\"]", shown);
        Assert.Contains("[text \"" + StaticText.TIPS_NOT_ENOUGH_DIAMOND + "\"]", shown);
        Assert.Equal(900, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(0, PlayerManager.Instance.playerData.diamond);

        // ClickLeft returns to outfit 5001, whose idle and touch videos must be downloaded under
        // persistentDataPath.
        game.Run(Cos + "ClickLeft", Cos + "ByClothesIdTODownLoadIdelAndTouchVideos", "wait 3");
        Assert.True(File.Exists(Application.persistentDataPath + "/Idle/Girl0/idle_5001.mp4"));
        Assert.True(File.Exists(Application.persistentDataPath + "/Touch/Girl0/touch_5001_4.mp4"));
        // a downloaded outfit's videos play from where they were downloaded, also after a touch
        string idle = "Load file://" + Application.persistentDataPath + "/Idle/Girl0/idle_5001.mp4";
        // Wearing it and pressing Back twice returns to the main menu, which must load the idle
        // clip from the downloaded file. Nothing may be written into streamingAssetsPath.
        game.Run(Cos + "PutOnClothes", "wait 1", Back, Back, "wait 2");
        Assert.Contains(idle, game.Output());
        Assert.False(File.Exists(Application.streamingAssetsPath + "/Idle/Girl0/idle_5001.mp4"));
        // Switching away and back must load the downloaded idle again. After a touch, the idle
        // that follows must also be the downloaded one.
        game.Run(Menu + "OnClickCheckLeft", "wait 1", Menu + "OnClickCheckRight", "wait 1");
        Assert.Contains(idle, game.Output());
        game.Run(Menu + "OnClick_TouchFace", "wait 6");
        Assert.Matches("Load file://.*/Touch/Girl0/touch_5001_1.mp4[\\s\\S]*" + Regex.Escape(idle), game.Output());

        game.Boot().Login("u1");
        Assert.Equal(900, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(5001, PlayerManager.Instance.playerData.curClothesId);
        int[] owned = PlayerManager.Instance.playerData.playerClothesDataList.Select(c => c.indexId).ToArray();
        // Owned outfits reload in order, with the new 5001 after the three held before it.
        Assert.Equal(new[] { 5000, 5102, 5200, 5001 }, owned);
    }
}
