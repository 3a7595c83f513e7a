/*
 * Shows one shop offer and carries out its purchase. Init fills in the title, icon, price and info
 * from a NewGiftInfo and sets the static instance. OnClick_Buy branches on priceType: 0 buys
 * diamonds through a CommnSdk payment that returns to OnClickBack, 1 spends diamonds for coins,
 * and 5 plays a rewarded video ad. When CommnSdk.syncPlayerInfo is set, each path goes through
 * Messager.SyncPlayerInfo; otherwise it changes the local player data and sends it. The completion
 * handlers then update the top bar and show a message.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Pfb_ShopCoin : MonoBehaviour
{

    public Text text_title;
    public Image img_title;
    public Text text_price_money;
    public Text text_price_moneyBg;
    public Text text_price_diamond;
    public Text text_price_diamondBg;
    public Image Image_GetType;
    public Image Image_CostType;
    public Sprite[] Sprite_GetType;
    public Sprite[] Sprite_CostType;
    public Text text_Info;
    /// <summary>
    /// Set by Init, so it refers to the most recently initialised item.
    /// </summary>
    public static Pfb_ShopCoin instance;
    /// <summary>
    /// Offer shown and bought; every handler reads its priceType, id, newPrice or reward amounts.
    /// </summary>
    private NewGiftInfo buyCoinData;
    public GameObject ads_text;
    public GameObject money;
    public GameObject diamond;

    /// <summary>
    /// Set when a money payment starts and cleared by OnClickBack, so each started payment grants
    /// diamonds at most once.
    /// </summary>
    private bool isBuy;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(NewGiftInfo _data)
    {
        buyCoinData = _data;
        instance = this;
        text_title.text = buyCoinData.name;
        Image_GetType.overrideSprite = ToolFunc.loadSprite(buyCoinData.icon);
        Image_GetType.SetNativeSize();
        // priceType 0 shows a money price with a 元 suffix, and priceType 1 switches to the diamond
        // layout with the bare number. Other types, such as 5, leave both layouts as they are.
        if (_data.priceType==0)
        {
            money.SetActive(true);
            diamond.SetActive(false);
            img_title.sprite = Sprite_GetType[0];
            text_price_money.text = buyCoinData.newPrice + "元";
            text_price_moneyBg.text = buyCoinData.newPrice + "元";

        }  
        if (_data.priceType == 1)
        {
            money.SetActive(false);
            diamond.SetActive(true);
            Image_CostType.sprite = Sprite_CostType[1];
            img_title.sprite = Sprite_GetType[1];
            text_price_diamond.text = buyCoinData.newPrice;
            text_price_diamondBg.text = buyCoinData.newPrice;
        }
        // id -99 marks the ad item: the ad text is shown and the money price is hidden.
        if (_data.id==-99)
        {
            ads_text.SetActive(true);
            text_price_money.gameObject.SetActive(false);
            text_price_moneyBg.gameObject.SetActive(false);
           
        }
        text_Info.text = _data.info;
    }

    
    public void OnClick_Buy()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        if (buyCoinData.priceType==0)
        {
            Debug.Log("回掉");
            isBuy = true;
            // The payment result comes back to OnClickBack, passed both by method name on this
            // object and as a delegate.
            CommnSdk.instance.StartPay(gameObject.name, "OnClickBack", buyCoinData.id+string.Empty, buyCoinData.info, buyCoinData.newPrice, OnClickBack);
        }
        else if(buyCoinData.priceType == 5)
        {
            // The reward is granted only if AdsManager calls playVideoAdSuc.
            AdsManager.instance.videoSuccessCallback = playVideoAdSuc;
            AdsManager.instance.showVideoAd_shop();
        }
        else if (buyCoinData.priceType== 1)
        {
            // newPrice is a string parsed as a whole number of diamonds, so "30" needs at least
            // 30.
            if (PlayerManager.Instance.playerData.diamond >= int.Parse(buyCoinData.newPrice))
            {
                // With sync, the server applies the exchange for this id, and OnBuyCoinComplete
                // runs through PlayerManager.netCallback. Otherwise diamonds and money are changed
                // locally first and then sent.
                if (CommnSdk.syncPlayerInfo)
                {
                    PlayerManager playerInfoManager = PlayerManager.Instance;
                    playerInfoManager.netCallback = OnBuyCoinComplete;
                    Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.usediamondaddmoney,buyCoinData.id + string.Empty, playerInfoManager.updatePlayerInfo);
                }
                else
                {
                    PlayerManager.Instance.playerData.diamond -= int.Parse(buyCoinData.newPrice);
                    PlayerManager.Instance.SelfInfo.money += buyCoinData.addCoin;
                    Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyCoinComplete);
                }
            }
            else
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_DIAMOND);
            }
        }
    }
    /// <summary>
    /// Counts today's ad views for this user under a key made of the day string and user id, and
    /// stores the time of this view. On the tenth view of the day the shop panel is reopened on the
    /// coin page. The diamond grant goes through the server, and serverCallback then adds it
    /// locally.
    /// </summary>
    private void playVideoAdSuc() {
        CommnSdk.instance.OnTDEvent("视频广告：商城 播放奖励6个钻石", null);
        int playerVideoNum = PlayerPrefs.GetInt(DateTimeUtils.instance.getDayString() + Panel_Login.userId, 0);//视频播放数量
        playerVideoNum++;
        PlayerPrefs.SetInt(DateTimeUtils.instance.getDayString() + Panel_Login.userId, playerVideoNum);
        PlayerPrefs.SetString(AdsManager.ads_videoshop_time + Panel_Login.userId, DateTimeUtils.getCurrentDateTimeLongStatic() + string.Empty);
        if (playerVideoNum == 10)
        {
            Main.instance.panel_shop.Init(Panel_Shop.SHOP_TYPE_COIN);
        }

        PlayerManager playerInfoManager = PlayerManager.Instance;
        playerInfoManager.netCallback = serverCallback;
        Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.addDiamon, "ads", playerInfoManager.updatePlayerInfo);
    }
    void serverCallback() {
        // Adds the 6-diamond ad reward locally, sends the player info without a callback and
        // refreshes the top bar.
        PlayerManager.Instance.playerData.diamond += 6;
        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
        Main.instance.UpdateTopBar();
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "视频播放成功");
    }
    

    public void OnClickBack()
    {
        Debug.Log("OnClickBack!!!");
        // Ignored unless a money payment was started from this item. With sync, the server grants
        // the diamonds; otherwise addDiamond is added locally and sent.
        if (buyCoinData.priceType== 0&&isBuy)
        {
            isBuy = false;
            if (CommnSdk.syncPlayerInfo)
            {
                PlayerManager playerInfoManager = PlayerManager.Instance;
                playerInfoManager.netCallback = OnBuyDiamondComplete;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.adddiamond,buyCoinData.id + string.Empty, playerInfoManager.updatePlayerInfo);
            }
            else
            {
                CommnSdk.instance.BuySuccess();
                PlayerManager.Instance.playerData.diamond += buyCoinData.addDiamond;
                Debug.Log(buyCoinData.addDiamond + "购买的钻石");
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyDiamondComplete);
            }
        }
    }

    private void OnBuyCoinComplete()
    {
        Main.instance.obj_topBar.gameObject.SetActive(true);
        // The diamond effect is the negated price, so "30" shows -30.
        Main.instance.obj_topBar.ShowDiamondEffect(-int.Parse(buyCoinData.newPrice));
        Main.instance.obj_topBar.ShowMoneyEffect(buyCoinData.addCoin);

        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
    }

    /// <summary>
    /// Unlike the parameterless form, this one shows the effects only when header.code and the
    /// parsed response data are both 0, and it also sets the date from header.time.
    /// </summary>
    private void OnBuyCoinComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.obj_topBar.gameObject.SetActive(true);
                Main.instance.obj_topBar.ShowDiamondEffect(-int.Parse(buyCoinData.newPrice));
                Main.instance.obj_topBar.ShowMoneyEffect(buyCoinData.addCoin);

                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
    }

    /// <summary>
    /// Calls BuySuccess and refreshes the top bar. The Header form below does neither and only acts
    /// when the status codes are 0.
    /// </summary>
    private void OnBuyDiamondComplete()
    {
        CommnSdk.instance.BuySuccess();
        CommnSdk.instance.notifyBuySuccess();
        Main.instance.obj_topBar.ShowDiamondEffect(buyCoinData.addDiamond);
        Main.instance.UpdateTopBar();

        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
    }

    private void OnBuyDiamondComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                CommnSdk.instance.notifyBuySuccess();
                Main.instance.obj_topBar.ShowDiamondEffect(buyCoinData.addDiamond);


                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
    }
}
