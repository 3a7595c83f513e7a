/*
 * Checks the text-message chats after the tutorial. A player picks a girl, sends a line and
 * chooses a reply, and the girl's answer arrives after a delay counted on the game clock. The
 * tests read what is shown through Chat and what is kept in each girl's saved PlayerSmsData, and
 * they boot again to see the ended chat replay. They also cover an answer that is still pending
 * when the player switches chats or leaves.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SmsTests
{
    const string Sms = "send Main/panel_newSms ";
    const string Voice = "Main/panel_newSms/content/pfb_smsVoice_Left(Clone)";

    /// <summary>
    /// Output is drained first, so only the fresh dump of the chat content is parsed; every
    /// text_sms text is joined in screen order with '|'.
    /// </summary>
    static string Chat(GameSession game)
    {
        game.Output();
        game.Run("show Main/panel_newSms/content");
        return string.Join("|", Regex.Matches(game.Output(), "text_sms \\[text \"([^\"]*)\"\\]").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void TheChosenReplyIsAnsweredAfterTheDelayTheEndIsSavedAndReopeningReplaysIt()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial();
        // The reply delay counts on the game clock, which runs on game time from the server's last
        // answer: few waits before the reply.
        game.Run("send Main/panel_newMainMenu OnClick_Sms", Sms + "ClickChooseGirl 0", "wait 0.2", Sms + "OnClick_SendSms");
        Assert.Equal("邻居，今天真是谢谢你帮我搬家！", Chat(game));
        // Single() asserts that girl 0 has exactly one saved chat, and its record holds only the
        // first line so far.
        PlayerSmsData saved = PlayerManager.Instance.playerData.playerSmsList0.Single();
        Assert.Equal(new[] { 0 }, saved.smsData);

        // Reply 1 is chosen and sent, and 3 seconds bring the girl's text answer.
        game.Run(Sms + "OnClick_InputBar", Sms + "OnClick_ChooseSms 1", Sms + "OnClick_SendSms", "wait 3");
        Assert.Equal("邻居，今天真是谢谢你帮我搬家！|那你打算怎么谢我呀？", Chat(game));
        // The voice bubble has not come yet at this point.
        Assert.False(game.Shows(Voice));
        // After 10 more seconds the voice bubble is there; tapping it downloads its audio under
        // RunDir, and the record grows to [0, 1, 0].
        game.Run("wait 10", "send " + Voice + " OnClick", "wait 2");
        Assert.Equal(new[] { 0, 1, 0 }, saved.smsData);
        Assert.True(File.Exists(Path.Combine(game.RunDir, "persistent/Sms/s1007/s1007_01.mp3")));

        game.Boot().Login("u1");
        saved = PlayerManager.Instance.playerData.playerSmsList0.Single();
        // Once loaded again, the chat is saved as ended, and the girl's state is 3.
        Assert.True(saved.smsIsEnd);
        Assert.Equal(3, PlayerManager.Instance.playerData.playerState0);
        game.Run("send Main/panel_newMainMenu OnClick_Sms", "wait 1", Sms + "ClickChooseGirl 0", "wait 10");
        // Reopening an ended chat replays it in full with the voice bubble, leaves the record
        // unchanged, does not flag a new message, and sets the send bar to SMS_SEND_ST_WHITE.
        Assert.False(Main.instance.isNewSms0);
        Assert.Equal("邻居，今天真是谢谢你帮我搬家！|那你打算怎么谢我呀？", Chat(game));
        Assert.True(game.Shows(Voice));
        Assert.Equal(new[] { 0, 1, 0 }, PlayerManager.Instance.playerData.playerSmsList0.Single().smsData);
        Assert.Equal(Panel_NewSms.SMS_SEND_ST_WHITE, Main.instance.panel_newSms.currentState);
    }

    [Fact]
    public void AReplyPendingWhenAnotherChatOpensStaysWithItsChatWhoseStageIsSavedUnfinished()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial();
        // Girl 2's reply is sent, and the player goes back to the list and opens girl 0 before
        // girl 2's answer arrives.
        game.Run("send Main/panel_newMainMenu OnClick_Sms", Sms + "ClickChooseGirl 2", "wait 0.2", Sms + "OnClick_InputBar",
            Sms + "OnClick_ChooseSms 1", Sms + "OnClick_SendSms", Sms + "OnClick_BackToChooseGirl", Sms + "ClickChooseGirl 0", "wait 10");
        // Girl 0's chat shows only her own opening line, so girl 2's answer did not leak into it.
        Assert.Equal("邻居，今天真是谢谢你帮我搬家！", Chat(game));
        Assert.Equal(new[] { 0 }, PlayerManager.Instance.playerData.playerSmsList0.Single().smsData);

        // Girl 0's line saved the player while girl 2's answer was still to come; it comes when her chat opens.
        PlayerSmsData saved = PlayerManager.Instance.playerData.playerSmsList2.Single();
        Assert.False(saved.smsIsEnd);
        // Opening girl 2 again delivers the pending answer, which completes her three-line chat
        // and marks it ended.
        game.Run(Sms + "OnClick_BackToChooseGirl", Sms + "ClickChooseGirl 2", "wait 1");
        Assert.Equal("伞我洗干净了，什么时候还给你？|不用还了，送给你。|那怎么好意思……谢谢你。", Chat(game));
        Assert.Equal(new[] { 0, 1, 0 }, saved.smsData);
        Assert.True(saved.smsIsEnd);
    }

    [Fact]
    public void LeavingOnThePlayersTurnKeepsTheChatWhereItIsAndAPendingReplyIsGivenAndRecorded()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial();
        // Opening girl 1 and waiting half a second shows her first line and leaves the turn to the
        // player.
        string[] open = { "send Main/panel_newMainMenu OnClick_Sms", Sms + "ClickChooseGirl 1", "wait 0.5" };
        string[] leave = { Sms + "OnClick_BackToChooseGirl", Sms + "OnClick_BackToMainMenu", "wait 2" };
        // Leaving on the player's turn, and then reopening the list and leaving again, must not
        // change the saved chat.
        game.Run(open).Run(leave).Run("send Main/panel_newMainMenu OnClick_Sms", Sms + "OnClick_BackToMainMenu", "wait 2");
        PlayerSmsData saved = PlayerManager.Instance.playerData.playerSmsList1.Single();
        Assert.Equal(new[] { 0 }, saved.smsData);
        Assert.False(saved.smsIsEnd);

        // Leaving right after sending still records the answer: the record becomes [0, 0, 0],
        // ends, and girl 1's state becomes 3.
        game.Run(open).Run(Sms + "OnClick_InputBar", Sms + "OnClick_ChooseSms 0", Sms + "OnClick_SendSms").Run(leave);
        Assert.Equal(new[] { 0, 0, 0 }, saved.smsData);
        Assert.True(saved.smsIsEnd);
        Assert.Equal(3, PlayerManager.Instance.playerData.playerState1);
    }
}
