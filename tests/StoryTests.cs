/*
 * Checks story videos: subtitles timed to the video, choices that pick the next branch, and what
 * is saved at the end. After the tutorial, a girl's next story opens only when her chat has ended
 * and any charm it asks for is reached. Watched videos can be unlocked in the movie list for money
 * and replayed, covers load into the right girl's list even when tabs change mid-download, and a
 * replay that fails to load can still be closed. Most checks read "show" dumps or log lines with
 * GameSession and boot again to read saved data.
 */
using UnityEngine;
using UnityEngine.Internal;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    const string Tap = "send Main/panel_introduce Event_PointerClick";
    const string Item = "Main/panel_movieList/tr_addMovie0/Pfb_MovieList_Item";
    const string Yes = "send Canvas/Panel_PopUp(Clone) OnClick_OK";

    static string Text(string path)
    {
        // Reads the text of the Text component on the object at that path.
        return Loop.Resolve(path).GetComponent<Text>().text;
    }

    [Fact]
    public void AStoryShowsItsSubtitlesPlaysTheChosenBranchAndSavesItsEnd()
    {
        using GameSession game = new GameSession();
        // A new player taps through three tutorial pages and opens the first story; 1.5 seconds
        // in, the first subtitle is up.
        game.Boot().Login("u1").Run(Tap, Tap, Tap, "send Main/panel_newMainMenu OnClickJuQingButton", "wait 1.5");
        Assert.True(game.Shows("Main/panel_movie/img_dialogBg1"));
        Assert.Equal("你好，我是刚搬来的，以后就是邻居了。", Text("Main/panel_movie/text_dialog1"));
        // 2.5 seconds later the first subtitle box has gone, and the other box shows the next
        // line.
        game.Run("wait 2.5");
        Assert.False(game.Shows("Main/panel_movie/img_dialogBg1"));
        Assert.True(game.Shows("Main/panel_movie/img_dialogBg0"));
        Assert.Equal("你好，欢迎欢迎。", Text("Main/panel_movie/text_dialog0"));

        game.Output();
        // 8 more seconds reach the branch, where the choice buttons are cloned into tf_addPfb.
        game.Run("wait 8", "show Main/panel_chooseText/tf_addPfb");
        string output = game.Output();
        // Girl 0's video 1 played before the choice; "#1" marks the second clone.
        Assert.Contains("/Story/Girl0/1/1.m3u8", output);
        Assert.Contains("(Clone)/text_choose [text \"帮她搬箱子\"]", output);
        Assert.Contains("(Clone)#1/text_choose [text \"在一旁看着\"]", output);
        // Taking the second choice plays Girl0/3.
        game.Run("send Main/panel_chooseText/tf_addPfb/pfb_chooseText(Clone)#1 OnClick_Text", "wait 8");
        Assert.Contains("/Story/Girl0/3/3.m3u8", game.Output());

        game.Boot().Login("u1");
        PlayerData saved = PlayerManager.Instance.playerData;
        // After a restart: progress 15, one played video entry for girl 0, video 0 with state 1,
        // and four video ids listed in playerVideoNames.
        Assert.Equal(15, saved.gameProgress);
        PlayerVideoItemData end = Assert.Single(saved.playerVideo);
        Assert.Equal((0, 0, true, 1), (end.girlID, end.videoName, end.isPlayed, end.State));
        Assert.Equal(new[] { 4, 53, 90, 94 }, saved.playerVideoNames);
    }

    /// <summary>That girl's chat played to its end (the second reply), then back to the main menu.</summary>
    static string[] Chat(int girl)
    {
        const string sms = "send Main/panel_newSms ";
        // Sends her first line, then reply 1, and waits 13 seconds so her answer arrives before
        // the chat is left.
        return new[] { "send Main/panel_newMainMenu OnClick_Sms", sms + "ClickChooseGirl " + girl, "wait 0.2", sms + "OnClick_SendSms",
            sms + "OnClick_InputBar", sms + "OnClick_ChooseSms 1", sms + "OnClick_SendSms", "wait 13", sms + "OnClick_BackToMainMenu", "wait 1" };
    }

    [Fact]
    public void PastTheTutorialAGirlsNextStoryWaitsForHerChatToEndAndAnotherForTheCharmATaskGameGives()
    {
        using GameSession game = new GameSession();
        const string story = "send Main/panel_newMainMenu OnClickJuQingButton";
        // The story button's object name is built from Panel_NewMainMenu.btn_juQing.
        string button = "Main/panel_newMainMenu/obj_btn" + Panel_NewMainMenu.btn_juQing;
        game.Boot().Login("u1").PlayTutorial().Run(story, "wait 1");
        // Right after the tutorial, the story button is hidden and tapping story opens no movie,
        // because girl 0's chat has not ended.
        Assert.False(game.Shows(button));
        Assert.False(game.Shows("Main/panel_movie"));

        game.Run(Chat(0));
        // Ending girl 0's chat shows the story button again.
        Assert.True(game.Shows(button));
        game.Run(story, "wait 1.5");
        Assert.Equal("我做了三明治，快尝尝。", Text("Main/panel_movie/text_dialog1"));
        game.Output();
        game.Run("wait 12", "show Main/panel_chooseText/tf_addPfb");
        string output = game.Output();
        // This story's branch offers two new choices.
        Assert.Contains("(Clone)/text_choose [text \"帮她洗碗\"]", output);
        Assert.Contains("(Clone)#1/text_choose [text \"夸她做饭好吃\"]", output);
        // Taking the second choice plays Girl0/10, and the button hides again after the story.
        game.Run("send Main/panel_chooseText/tf_addPfb/pfb_chooseText(Clone)#1 OnClick_Text", "wait 8");
        Assert.Contains("/Story/Girl0/10/10.m3u8", game.Output());
        Assert.False(game.Shows(button));

        // girl 1's next level asks for charm 2; a timed-out cleaning task gives 1
        game.Run(Chat(1));
        // Each pass runs the cleaning task in slot 2 into its timeout, raising charm by one, so
        // the button stays hidden at 0 and 1.
        for (int charm = 0; charm < 2; charm++)
        {
            Assert.Equal(charm, PlayerManager.Instance.playerData.charm);
            Assert.False(game.Shows(button));
            // 46 seconds outlast the task's clock, so the result that is confirmed is a timeout.
            game.Run("send Main/panel_newMainMenu OnClick_NewTask", "wait 2", "send Main/panel_newTask/content/Pfb_TaskItem2 Click", "wait 3",
                "send Main/panel_TaskGame_CleanRoom ClickGuide", "wait 5", "send Canvas/Panel_Pop_Package(Clone) OnClick_Close", "wait 46",
                "send Main/panel_TaskGame_CleanRoom/task ClickOk", "wait 3", "send Main/panel_newTask OnClick_Back", "wait 2");
        }
        // At charm 2, girl 1's next story is open, and it plays Girl1/56.
        Assert.True(game.Shows(button));
        game.Run(story, "wait 12");
        Assert.Contains("/Story/Girl1/56/56.m3u8", game.Output());

        game.Boot().Login("u1");
        // After a restart the played videos are saved in order; the ids 4, 53, 90 and 94, which
        // the first test finds in playerVideoNames, are here in playerVideo, and playerVideoNames
        // is empty.
        Assert.Equal(new[] { 0, 4, 53, 90, 94, 7, 55 }, PlayerManager.Instance.playerData.playerVideo.ConvertAll(v => v.videoName));
        Assert.Empty(PlayerManager.Instance.playerData.playerVideoNames);
    }

    [Fact]
    public void AWatchedVideoUnlocksForItsPriceOnlyWithEnoughMoneyThenReplays()
    {
        using GameSession game = new GameSession();
        // The movie list opens on girl 0's tab, where the first watched video shows its cover but
        // is locked, with no play button.
        game.Boot().Login("u1").PlayTutorial().Run("send Main/panel_newMainMenu OnClick_MovieList", "wait 2", "show " + Item + "0");
        Assert.Contains("img_icon [image cover_0]", game.Output());
        Assert.True(game.Shows(Item + "0/img_lock"));
        Assert.False(game.Shows(Item + "0/btn_play"));

        game.Run("send " + Item + "0 OnClick_Buy", "wait 1");
        // The unlock prompt names a price of 50 money.
        Assert.Equal("解锁视频需要花费<color=#f1b741>50</color>金币，是否继续？", Text("Canvas/Panel_PopUp(Clone)/text_tisp"));
        game.Run(Yes, "wait 2");
        // 100 minus 50 leaves 50, and the item flips from locked to playable.
        Assert.Equal(50, PlayerManager.Instance.SelfInfo.money);
        Assert.False(game.Shows(Item + "0/img_lock"));
        Assert.True(game.Shows(Item + "0/btn_play"));
        // Unlocking the second item costs the other 50, leaving 0.
        game.Run("send " + Item + "1 OnClick_Buy", Yes, "wait 2");
        Assert.Equal(0, PlayerManager.Instance.SelfInfo.money);

        const string girl1 = "Main/panel_movieList/tr_addMovie1/Pfb_MovieList_Item0";
        // On girl 1's tab, an unlock with 0 money shows the not-enough-coins warning, and the item
        // stays locked.
        game.Run("send Main/panel_movieList InitMovieList 1", "wait 1", "send " + girl1 + " OnClick_Buy", Yes, "wait 2", "show Canvas");
        Assert.Contains("[text \"金币不足\"]", game.Output());
        Assert.True(game.Shows(girl1 + "/img_lock"));

        game.Boot().Login("u1");
        Assert.Equal(0, PlayerManager.Instance.SelfInfo.money);
        // The two unlocked videos are saved with state 2, and the other three keep state 1.
        Assert.Equal(new[] { 2, 2, 1, 1, 1 }, PlayerManager.Instance.playerData.playerVideo.ConvertAll(v => v.State));
        game.Run("send Main/panel_newMainMenu OnClick_MovieList", "wait 2", "send " + Item + "0 OnClick_Play", "wait 1");
        // Replay streams the unlocked video from the online path and opens the movie panel.
        Assert.Contains("/online/Story/Girl0/0/0.m3u8", game.Output());
        Assert.True(game.Shows("Main/panel_movie"));
        // Once the video ends, the list is back with the play button.
        game.Run("wait 6");
        Assert.True(game.Shows(Item + "0/btn_play"));
    }

    [Fact]
    public void ThumbnailsOfTwoGirlsDownloadingAtOnceEachReachTheirOwnList()
    {
        using GameSession game = new GameSession();
        // Switching to girl 2's tab 0.04 seconds after opening leaves girl 0's covers still
        // downloading while girl 2's start.
        game.Boot().Login("u1").PlayTutorial().Run("send Main/panel_newMainMenu OnClick_MovieList", "wait 0.04",
            "send Main/panel_movieList InitMovieList 2", "wait 2", "show Main/panel_movieList");
        string output = game.Output();
        // Each cover must land in its own girl's list: girl 0's cover_4 in list 0, and girl 2's
        // cover_90 in list 2.
        Assert.Contains("tr_addMovie0/Pfb_MovieList_Item1/img_icon [image cover_4]", output);
        Assert.Contains("tr_addMovie2/Pfb_MovieList_Item0/img_icon [image cover_90]", output);
    }

    [Fact]
    public void CoversLoadAfterAGirlTabIsLeftAndTakenAgainAndAReplayThatFailsToLoadCanBeClosed()
    {
        using GameSession game = new GameSession();
        // Girl 1's tab is taken and left before its covers load; girl 0's tab is taken again, and
        // its covers must still appear.
        game.Boot().Login("u1").PlayTutorial().Run("send Main/panel_newMainMenu OnClick_MovieList",
            "send Main/panel_movieList InitMovieList 1", "send Main/panel_movieList InitMovieList 0", "wait 2", "show " + Item + "1");
        Assert.Contains("img_icon [image cover_4]", game.Output());

        game.Run("send " + Item + "0 OnClick_Buy", Yes, "wait 2", "send " + Item + "0 OnClick_Play");
        // The player's error callback is called directly so the replay fails to load.
        Loop.Resolve("Main/panel_movie/mp").GetComponent<MediaPlayerCtrl>().OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN,
            MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_TIMED_OUT);
        // The failed replay shows a close button, and closing it returns to the list with play
        // still offered.
        Assert.True(game.Shows("Main/panel_movie/btn_Close"));
        game.Run("send Main/panel_movie OnClick_CloseMov", "wait 2");
        Assert.True(game.Shows(Item + "0/btn_play"));
    }
}
