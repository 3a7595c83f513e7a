/*
 * Shop row for one item, with the buy path chosen when it is clicked. An entry with id -99 plays a
 * rewarded video ad and grants 6 diamonds after a server sync. With CommnSdk.syncPlayerInfo set,
 * other items are bought through a server sync command. Otherwise ToolFunc.BuyItem spends the
 * price locally, first-purchase analytics are recorded, and the player data is saved with
 * ChangePlayerInfo. Clicks are ignored for about a second after each accepted one, through the
 * isSpenTime flag that Update clears.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Timers;
public class Pop_ShopItem : MonoBehaviour {

    public Image image_itemIcon;
    public Text text_itemName;
    public Text text_heroInfo;
    public Button button_buy;
    public Image image_IsBuy;
    public Button button_Buy;
    public Text text_price;
    public Text text_priceBg;
    public GameObject image_tips;
    public GameObject text_ads;
    
    public NewItemInfo shopGoodsInfo;
    /// <summary>
    /// Seconds counted since the last accepted click; reset to 0 when the lock lifts.
    /// </summary>
    float tempTime = 0;
    bool isSpenTime = false;
    int curIndex = 0;
    // Use this for initialization
    void Start () {

    }

    void Update() {
        if (isSpenTime) {
            tempTime += Time.deltaTime;
            // The lock lifts on the first frame past one second, e.g. at 60 frames per second
            // after about 61 frames.
            if (tempTime > 1.0f) {
                isSpenTime = false;
                tempTime = 0;
            }
        }
    }

    public void UpdateItem(NewItemInfo _data,int _index) {
        shopGoodsInfo = _data;
        curIndex = _index;

        image_itemIcon.overrideSprite = ToolFunc.loadSprite(_data.icon);
        text_itemName.text = shopGoodsInfo.name;
        text_heroInfo.text = shopGoodsInfo.des;
        text_price.text = shopGoodsInfo.price.ToString();
        text_priceBg.text = shopGoodsInfo.price.ToString();

        // An id of -99 marks the ad entry, which shows the ad label in place of the tips image.
        if (shopGoodsInfo.id == -99) {
            image_tips.SetActive(false);
            text_ads.SetActive(true);
        } else {
            text_ads.SetActive(false);
            image_tips.SetActive(true);
        }
        // Type 1 items are bought once: after isBuy is set, the bought marker replaces the buy
        // button.
        if (_data.type == 1 && _data.isBuy) {
            image_IsBuy.gameObject.SetActive(true);
            button_Buy.gameObject.SetActive(false);
        } else {
            image_IsBuy.gameObject.SetActive(false);
            button_Buy.gameObject.SetActive(true);
        }


    }

    public void BuyButtonClick() {
        if (!isSpenTime) {
            isSpenTime = true;
            SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
            // The ad entry takes this branch even when sync mode is off.
            if (CommnSdk.syncPlayerInfo || shopGoodsInfo.id == -99)
            {
                if (shopGoodsInfo.id == -99) {
                    AdsManager.instance.videoSuccessCallback = playVideoAdSuc;
                    AdsManager.instance.showVideoAd_shop();
                } else {
                    PlayerManager pm = PlayerManager.Instance;
                    pm.netCallback = OnBuyItemComplete;
                    Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.buyshopItems, shopGoodsInfo.id + "", new DelegateGameNetCallBack(pm.updatePlayerInfo));
                }

            }
            else
            {
                // BuyItem returning false is reported as not enough money.
                if (ToolFunc.BuyItem(shopGoodsInfo, 1))
                {
                    if (shopGoodsInfo.type == 1)
                    {
                        // The bought flag is set on the item info this row holds, and the row is
                        // redrawn so the buy button disappears at once.
                        shopGoodsInfo.isBuy = true;
                        UpdateItem(shopGoodsInfo, curIndex);
                    }
                    RecodBuyInfo(shopGoodsInfo);
                    Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, new DelegateGameNetCallBack(OnBuyItemComplete));
                }
                else
                {
                    WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_MONEY);
                }
            }
           
        }
    }
    void playVideoAdSuc() {
        CommnSdk.instance.OnTDEvent("视频广告：商城 播放奖励6个钻石", null);
        // Ads watched are counted per day and user in PlayerPrefs, keyed by the day string plus
        // user id; the time of the ad is stored as well.
        int playerVideoNum = PlayerPrefs.GetInt(DateTimeUtils.instance.getDayString() + Panel_Login.userId, 0);
        playerVideoNum++;
        PlayerPrefs.SetInt(DateTimeUtils.instance.getDayString() + Panel_Login.userId, playerVideoNum);
        PlayerPrefs.SetString(AdsManager.ads_videoshop_time + Panel_Login.userId, DateTimeUtils.getCurrentDateTimeLongStatic() + "");

        // On exactly the tenth view that day, the shop item list is rebuilt.
        if (playerVideoNum == 10) {
            Main.instance.panel_shop.Init(Panel_Shop.SHOP_TYPE_ITEMS);
        }
        PlayerManager pm = PlayerManager.Instance;
        pm.netCallback = serverCallback;
        Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.addDiamon, "ads", new DelegateGameNetCallBack(pm.updatePlayerInfo));
    }
    void serverCallback() {
        // The 6 diamonds are added locally only once the sync callback runs, then saved without a
        // result handler.
        PlayerManager.Instance.playerData.diamond += 6;
        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
        Main.instance.UpdateTopBar();
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "视频播放成功");
    }
    void RecodBuyInfo(NewItemInfo shopGoodsInfo) {
        // A stored value of -1 means no purchase has been recorded on this device for this user.
        // Item 9000 then sends its own first-purchase event, and other items send one with the
        // name and progress. The per-item event fires on every purchase, and the flag is then set
        // to 1.
        int iscometo = PlayerPrefs.GetInt(Panel_Login.userId + CommnSdk.FIRST_BUY_ITME, -1);
        if (iscometo < 0) {
            if (shopGoodsInfo.id == 9000) {
                CommnSdk.instance.OnTDEvent(CommnSdk.EVENT_FIRST_AX, null);
            } else {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("item_name", shopGoodsInfo.name);
                dic.Add("process", CommnSdk.instance.getPlayerProcess());
                CommnSdk.instance.OnTDEvent(CommnSdk.EVENT_FIRST_BUY_ITEM, dic);
            }
        }
        CommnSdk.instance.OnTDEvent("购买道具：" + shopGoodsInfo.name, null);
        PlayerPrefs.SetInt(Panel_Login.userId + CommnSdk.FIRST_BUY_ITME, 1);
    }
    /// <summary>
    /// Sync-path callback: shows the top bar and plays the price as a negative money effect.
    /// </summary>
    private void OnBuyItemComplete()
    {
        Main.instance.obj_topBar.gameObject.SetActive(true);
        Main.instance.obj_topBar.ShowMoneyEffect(-shopGoodsInfo.price);
        Main.instance.UpdateTopBar();
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
    }
    private void OnBuyItemComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp response = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (response.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.UpdateTopBar();
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }
}
