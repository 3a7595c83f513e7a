/*
 * Checks the rock-paper-scissors game reached from the game list. Starting a game costs 5 energy;
 * a draw returns it and a win adds 20 money, saved at once. An ad taken before a round doubles
 * that round's win, and the clip number restarts at 1 whenever the result changes. With too little
 * energy, diamonds refill it at a price that rises with each purchase, and the game refuses when
 * the diamonds run short.
 */
using System.Text.RegularExpressions;
using UnityEngine.Internal;
using UnityEngine.UI;
using Xunit;

public class StaminaGameTests
{
    const string Play = "send Main/panel_GameVideoPlay ";
    const string PopUp = "send Canvas/Panel_PopUp(Clone) ";

    static PlayerData Data => PlayerManager.Instance.playerData;

    static GameSession PlayerAtTheGameList()
    {
        GameSession game = new GameSession();
        game.Boot().Login("u1").PlayTutorial().Run("send Main/panel_newMainMenu OnClick_GameList", "wait 2");
        return game;
    }

    [Fact]
    public void RockPaperScissorsTakesEnergyGivesItBackOnADrawAndSavesAWinsMoneyAtOnce()
    {
        using GameSession game = PlayerAtTheGameList();
        // StartGame_One takes 5 energy, so 100 becomes 95.
        game.Run("send Main/panel_Game StartGame_One", "wait 8");
        Assert.Equal(95, Data.stamina);
        bool drawn = false, won = false;
        // Outcomes are random, so the loop plays up to 60 rounds until it has seen both a draw and
        // a win.
        for (int round = 0; round < 60 && !(drawn && won); round++)
        {
            // PlayAgain takes the next round's energy before the round's values are read.
            if (round > 0) game.Run(Play + "PlayAgain", "wait 7");
            int stamina = Data.stamina, money = PlayerManager.Instance.SelfInfo.money;
            game.Output();
            // Each round picks, declines the ad, and confirms.
            game.Run(Play + "ClickST", Play + "OnAdsClick_no", Play + "Confirm_JDSTBu", "wait 7");
            // The log's video name has the form j<digit>_<result><digit>; the first group is the
            // result word.
            string clip = Regex.Match(game.Output(), @"videoName:j\d_([a-z]+)\d").Groups[1].Value;
            string title = Loop.Resolve("Main/panel_GameVideoPlay/text_Title").GetComponent<Text>().text;
            // The title text must agree with the clip: win, draw, or lose for anything else.
            Assert.Equal(clip, title == "获胜" ? "win" : title == "平局" ? "draw" : "lose");
            won = clip == "win";
            drawn |= clip == "draw";
            // Only a draw returns the 5 energy, and only a win adds 20 money.
            Assert.Equal(stamina + (clip == "draw" ? 5 : 0), Data.stamina);
            Assert.Equal(money + (won ? 20 : 0), PlayerManager.Instance.SelfInfo.money);
        }
        Assert.True(drawn && won);
        int held = PlayerManager.Instance.SelfInfo.money, energy = Data.stamina;
        game.Run(Play + "PlayReturn", "wait 2");
        Assert.True(game.Shows("Main/panel_Game"));

        // After a restart, money and energy match what they were before, so each round's result
        // was saved at once.
        game.Boot().Login("u1");
        Assert.Equal(held, PlayerManager.Instance.SelfInfo.money);
        Assert.Equal(energy, Data.stamina);
    }

    [Fact]
    public void RockPaperScissorsStartsEachStreakAtItsFirstClipAndDoublesOnlyTheWinOfARoundWithTheAd()
    {
        using GameSession game = PlayerAtTheGameList();
        game.Run("send Main/panel_Game StartGame_One", "wait 8");
        string last = null;
        bool adWon = false, plainWonAfterAd = false;
        for (int round = 0; round < 40 && !(adWon && plainWonAfterAd); round++)
        {
            // Energy is reset each round so up to 40 starts never run short of it.
            Data.stamina = 100;
            if (round > 0) game.Run(Play + "PlayAgain", "wait 7");
            // Rounds alternate between taking the ad and playing plain.
            bool ad = round % 2 == 0;
            int money = PlayerManager.Instance.SelfInfo.money;
            game.Output();
            game.Run(Play + "ClickST");
            // Accepting the ad and then reporting it watched applies the ad to this round only.
            if (ad) game.Run(Play + "OnAdsClick_yes", "send AdsManager showVideoAdSuccess");
            game.Run(Play + "Confirm_JDSTBu", "wait 7");
            Match video = Regex.Match(game.Output(), @"videoName:j\d_([a-z]+)(\d)");
            string clip = video.Groups[1].Value;
            // When the result differs from the last round, the clip must be number 1; for example,
            // win, win, lose must end on lose1.
            if (clip != last) Assert.Equal("1", video.Groups[2].Value);
            last = clip;
            // A win pays 40 with the ad and 20 without it.
            Assert.Equal(money + (clip == "win" ? (ad ? 40 : 20) : 0), PlayerManager.Instance.SelfInfo.money);
            adWon |= ad && clip == "win";
            // A plain win after an ad round shows the doubling does not carry into later rounds.
            plainWonAfterAd |= !ad && clip == "win" && round > 0;
        }
        Assert.True(adWon && plainWonAfterAd);
    }

    [Fact]
    public void TooLittleEnergyOffersItForDiamondsAtTheCountedPriceAndRefusesWhenTooFew()
    {
        using GameSession game = PlayerAtTheGameList();
        game.UseGiftCode("DIAMOND88");
        // each purchase costs 20 more than the last: 88 diamonds pay 20 and 40, not 60
        foreach (var (stamina, diamond) in new[] { (100, 68), (100, 28), (3, 28) })
        {
            // With 3 energy, a start cannot pay its 5, so the refill offer pops up.
            Data.stamina = 3;
            game.Run("send Main/panel_Game StartGame_One", "wait 1");
            Assert.Equal("是否花费20钻石补满精力", Loop.Resolve("Canvas/Panel_PopUp(Clone)/text_tisp").GetComponent<Text>().text);
            game.Run(PopUp + "OnClick_OK", "wait 1");
            // Each accepted offer fills energy to 100: 88 diamonds become 68, then 28, and the
            // third offer costs more than 28, so energy stays at 3.
            Assert.Equal((stamina, diamond), (Data.stamina, Data.diamond));
        }
        // The refusal shows a warning, and the game screen does not open.
        Assert.True(game.Shows("Canvas/Add_Warning(Clone)/Panel_Pop_Warning(Clone)"));
        Assert.False(game.Shows("Main/panel_GameVideoPlay"));

        game.Boot().Login("u1");
        // The 3 set directly is never saved, so a restart reads back the 100 from the second
        // refill and 28 diamonds.
        Assert.Equal((100, 28), (Data.stamina, Data.diamond));
    }
}
