/*
 * Checks the shop against the in-process server after a new player finishes the tutorial. Each
 * test buys with money, diamonds or an outside payment, then boots and logs in again so the
 * asserts read what the server saved rather than local state. The payment tests show that only an
 * order the server reports as paid is credited, and that a refused query closes the pay-loading
 * screen.
 */
using Xunit;

public class ShopTests
{
    const string Shop = "send Main/panel_newMainMenu OnClick_Shop";
    const string Item = "send Main/panel_shop/add_shopItem/Pfb_ShopItem";
    const string Coin = "send Main/panel_shop/add_shopCoin/Pfb_ShopCoin";
    const string AdWatched = "send AdsManager showVideoAdSuccess";

    /// <summary>
    /// Each test gets a fresh server, so user "u1" starts as a new player with 100 money.
    /// </summary>
    static GameSession PastTheTutorial()
    {
        return new GameSession().Boot().Login("u1").PlayTutorial();
    }

    static PlayerData Player => PlayerManager.Instance.playerData;
    static int Money => PlayerManager.Instance.SelfInfo.money;

    [Fact]
    public void AnItemIsBoughtWithCoinsAndSavedTooFewCoinsChangeNothing()
    {
        using GameSession game = PastTheTutorial();
        // Buying item 1 drops the top bar from 100 to 0, and the second try, with 0 money, shows
        // the not-enough-coins warning.
        game.Run(Shop, "wait 1", Item + "1 BuyButtonClick", "wait 2", "show Main/obj_topBar/text_money", Item + "1 BuyButtonClick", "wait 2", "show Canvas");
        string output = game.Output();
        Assert.Contains("text_money [text \"0\"]", output);
        Assert.Contains("[text \"金币不足\"]", output);
        Assert.Equal(0, Money);
        game.Boot().Login("u1");
        Assert.Equal(0, Money);
        // The one bought item is saved in the bag under id 9000 with count 1.
        Assert.Equal(1, ToolFunc.searchPlayerBagItem(9000).itemNum);
    }

    [Fact]
    public void AdsGiveSixDiamondsEachAndDiamondsBuyCoinsUntilTooFewAreLeft()
    {
        using GameSession game = PastTheTutorial();
        // Two watched ads give the diamonds: one after the item 0 buy, one after the coin 0 buy on
        // shop tab 3.
        game.Run(Shop, "wait 1", Item + "0 BuyButtonClick", "wait 1", AdWatched, "wait 40",
            "send Main/panel_shop PopShopLableButtonClick 3", "wait 1", Coin + "0 OnClick_Buy", "wait 1", AdWatched, "wait 2");
        // Two ads at 6 each make 12 diamonds, and money is untouched at 100.
        Assert.Equal(12, Player.diamond);
        Assert.Equal(100, Money);
        // The first coin-6 purchase takes 10 diamonds for 1000 coins (12 to 2, 100 to 1100); the
        // second finds only 2 diamonds and is refused.
        game.Run(Coin + "6 OnClick_Buy", "wait 2", Coin + "6 OnClick_Buy", "wait 2", "show Canvas");
        Assert.Contains("[text \"钻石不足\"]", game.Output());
        game.Boot().Login("u1");
        Assert.Equal(2, Player.diamond);
        Assert.Equal(1100, Money);
    }

    [Fact]
    public void AMoneyPurchaseStaysUnpaidAndCreditsOnlyAnOrderTheServerMarksPaid()
    {
        using GameSession game = PastTheTutorial();
        game.Run("send Main/panel_newMainMenu OnClick_SigleGift", "wait 1", "send Canvas/Panel_Pop_Package(Clone) OnClick_Buy", "wait 1",
            "send CommnSdk BuySuccessSend", "wait 65", "show Canvas");
        string output = game.Output();
        // The logged payment call names CommnSdk.BuySuccessSend as its callback and order1 as the
        // order id.
        Assert.Contains("startPay(CommnSdk, BuySuccessSend, 27, 思诺单品礼包, 30, order1,", output);
        // The callback alone credits nothing: the server never reports order1 as paid, so the
        // query gives up with a timeout warning within the 65 seconds.
        Assert.Contains("[text \"查询超时\"]", output);
        Assert.False(game.Shows("Canvas/panel_payloading(Clone)"));
        Assert.Equal(0, Player.si_nuo_sigle);
        Assert.Empty(Player.playerBag);

        game.Run("send Canvas/Panel_Pop_Package(Clone) OnClick_Buy", "wait 1");
        // The second purchase becomes order2, and marking it paid before the callback lets the
        // query succeed.
        game.Server.MarkPaid("order2");
        game.Run("send CommnSdk BuySuccessSend", "wait 2");
        Assert.False(game.Shows("Canvas/Panel_Pop_Package(Clone)"));
        game.Boot().Login("u1");
        // After a restart the gift pack is credited once: the pack flag is 1, with five of item
        // 9000 and two of item 9004.
        Assert.Equal(1, Player.si_nuo_sigle);
        Assert.Equal(5, ToolFunc.searchPlayerBagItem(9000).itemNum);
        Assert.Equal(2, ToolFunc.searchPlayerBagItem(9004).itemNum);
    }

    [Fact]
    public void APaymentQueryTheServerRefusesHidesThePayLoading()
    {
        using GameSession game = PastTheTutorial();
        game.Run("send Main/panel_newMainMenu OnClick_SigleGift", "wait 1", "send Canvas/Panel_Pop_Package(Clone) OnClick_Buy", "wait 1");
        // A restarted server has forgotten the login, so the query's header fails.
        game.Server.Stop();
        GameServer restarted = new GameServer();
        // Reusing the old port keeps Config.gameURL valid, so the game does not need a new boot.
        restarted.Start(new System.Uri(game.Server.Url).Port);
        game.Run("send CommnSdk BuySuccessSend", "wait 2", "show Canvas");
        restarted.Stop();
        Assert.Contains("[text \"登录已失效\"]", game.Output());
        Assert.False(game.Shows("Canvas/panel_payloading(Clone)"));
    }

    [Fact]
    public void UsingAnItemAddsItsStatsAndTakesOneTheLastOneLeavesTheBag()
    {
        using GameSession game = PastTheTutorial();
        // Item 12 is bought twice, then the first bag slot is used once, which should leave one in
        // the slot and raise knowledge to 1.
        game.Run(Shop, "wait 1", Item + "12 BuyButtonClick", "wait 2", Item + "12 BuyButtonClick", "wait 2",
            "send Main/obj_topBar OnClick_Back", "wait 1", "send Main/panel_newMainMenu OnClick_Bag", "wait 1",
            "send Main/panel_newBag/Content/Pfb_BagItem0 OnClick", "wait 1", "show Main/panel_newBag", "show Main/obj_topBar/text_Konwledge");
        string output = game.Output();
        Assert.Contains("Pfb_BagItem0/text_itemNum [text \"1\"]", output);
        Assert.Contains("text_Konwledge [text \"1\"]", output);
        // Using the last one removes the slot from the bag view.
        game.Run("send Main/panel_newBag/Content/Pfb_BagItem0 OnClick", "wait 1");
        Assert.False(game.Shows("Main/panel_newBag/Content/Pfb_BagItem0"));
        game.Boot().Login("u1");
        // Two uses give knowledge 2 after a restart, and the bag is saved empty.
        Assert.Equal(2, Player.knowledge);
        Assert.Empty(Player.playerBag);
    }
}
