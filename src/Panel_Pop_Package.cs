/*
 * Drives a gift-package popup: InitData looks up a gift by index and stores it in giftData, which
 * every later step reads to choose the artwork, size and price badge and to report a purchase. The
 * loading view is shown and then replaced by the package view in the same call, so the popup opens
 * straight on the package. OnClick_Buy starts payment through CommnSdk, and its success callback
 * either syncs with the server or applies the reward locally. Both paths end by closing the popup,
 * refreshing the visible UI and showing a confirmation warning. OnDown and OnDownOneComplete form
 * a second path that shows progress for a downloaded image and then loads it from disk.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_Pop_Package : MonoBehaviour
{
    public GameObject panel_loading;
    public GameObject panel_package;
    public Text text_title;
    public Text text_loading;
    public Image img_loading;
    public Sprite img_jiajia;
    public Sprite img_namei;
    public Sprite img_sinuo;
    public Sprite img_Privilege;
    public Sprite img_Finish;

    public Sprite img_20;
    public Sprite img_28;
    public Sprite img_6;
    public Image img_Price;

    public Sprite img_pop_jiajia;
    public Sprite img_pop_namei;
    public Sprite img_pop_sinuo;

    public Image img_pakcage;
    public Button btn_buy;

    /// <summary>
    /// Set on each InitData call, so it points at the popup that was initialised most recently.
    /// </summary>
    public static Panel_Pop_Package instance;

    private DownFile downFile;
    /// <summary>
    /// Gift record for the open popup; it is null until InitData runs, and most methods here read
    /// it.
    /// </summary>
    private NewGiftInfo giftData;

    public GameObject tips;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 添加包的信息
    /// </summary>
    /// <param name="_packageIndex"></param>
    public void InitData(int _packageIndex)
    {
        // giftData must be set before ShowDonwPakcage, which reads giftData.id and giftData.name
        // right away.
        giftData = ToolFunc.searchNewGift(_packageIndex);
        instance = this;
        ShowDonwPakcage();
    }

    private void ShowDonwPakcage()
    {
        panel_loading.SetActive(true);
        panel_package.SetActive(false);
        text_title.text = giftData.name;
        // Resets the progress label to "0%" and the fill to empty before any progress arrives.
        text_loading.text = string.Empty + 0 + "%";
        img_loading.fillAmount = 0;
        Debug.Log("giftData.id : " + giftData.id);
        // Each known gift id picks a sprite and a panel size; ids 17–19 and 25–27 use 630x730, and
        // 23–24 use 600x650. Any other id keeps the sprite and size the image already had.
        if (giftData.id == 17)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_jiajia;
        }
        else if (giftData.id == 18)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_namei;
        }
        else if (giftData.id == 19)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_sinuo;
        }
        else if (giftData.id == 23)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(600, 650);
            // The price badge defaults to img_20 and switches to img_28 only when the channel
            // string is exactly "google" or "IOS". For example, gift 23 on the "google" channel
            // ends up at 600x650 with img_28.
            img_Price.sprite = img_20;
            if (CommnSdk.instance.channlType == "google" || CommnSdk.instance.channlType == "IOS")
            {
                img_Price.sprite = img_28;
            }
            img_pakcage.overrideSprite = img_Privilege;
        }
        else if (giftData.id == 24)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(600, 650);
            img_Price.sprite = img_6;
            img_pakcage.overrideSprite = img_Finish;
        }
        else if (giftData.id == 25)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_pop_jiajia;
        }
        else if (giftData.id == 26)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_pop_namei;
        }
        else if (giftData.id == 27)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_pop_sinuo;
        }
        // Called straight away, so the loading view is hidden again within the same call.
        ShowPackage();
    }

    private void ShowPackage()
    {
        panel_loading.SetActive(false);
        panel_package.SetActive(true);
        // The price badge is only relevant to gifts 23 and 24, the two ids whose branches above
        // set img_Price; every other id hides it.
        if (giftData.id == 23 || giftData.id == 24)
        {
            img_Price.gameObject.SetActive(true);
        }
        else
        {
            img_Price.gameObject.SetActive(false);
        }
    }

    public delegate void OnDownComplete();
    public OnDownComplete onDownComplete;
    /// <summary>
    /// Progress hook: _s is shown as given, and Unity clamps fillAmount to the 0–1 range, so _f is
    /// expected as a fraction.
    /// </summary>
    public void OnDown(string _s, float _f)
    {
        text_loading.text = _s;
        img_loading.fillAmount = _f;
    }

    public void OnDownOneComplete()
    {
        string imgFilePath = string.Empty;
        // The path is persistentDataPath + downFolder + "/" + downFileName, so downFolder needs
        // its own leading separator to form a valid path.
        imgFilePath = Application.persistentDataPath + downFile.downFolder + "/" + downFile.downFileName;
        StartCoroutine(LoadPakcageImage(imgFilePath));
    }

    /// <summary>
    /// Polls the WWW request once per frame until it finishes, then builds a sprite from the whole
    /// texture with its pivot at the bottom-left (Vector2.zero).
    /// </summary>
    IEnumerator LoadPakcageImage(string _imgSavePath)
    {
        WWW www = new WWW("file://" + _imgSavePath);
        while (!www.isDone)
        {
            yield return 0;
        }
        Texture2D newTexture = www.texture;
        // The texture is read before Dispose, because the request's data is released after this
        // call.
        www.Dispose();
        img_pakcage.gameObject.SetActive(true);
        img_pakcage.overrideSprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero);
        Debug.Log("giftData.id : " + giftData.id);
        // Same id table as ShowDonwPakcage: for the listed ids the bundled sprite replaces the one
        // just loaded, and only other ids keep the downloaded image.
        if (giftData.id == 17)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_jiajia;
        }
        else if (giftData.id == 18)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_namei;
        }
        else if (giftData.id == 19)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_sinuo;
        }
        else if (giftData.id == 23)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(600, 650);
            img_Price.sprite = img_20;
            if (CommnSdk.instance.channlType == "google" || CommnSdk.instance.channlType == "IOS")
            {
                img_Price.sprite = img_28;
            }
            img_pakcage.overrideSprite = img_Privilege;
        }
        else if (giftData.id == 24)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(600, 650);
            img_Price.sprite = img_6;
            img_pakcage.overrideSprite = img_Finish;
        }
        else if (giftData.id == 25)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_pop_jiajia;
        }
        else if (giftData.id == 26)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_pop_namei;
        }
        else if (giftData.id == 27)
        {
            img_pakcage.rectTransform.sizeDelta = new Vector2(630, 730);
            img_pakcage.overrideSprite = img_pop_sinuo;
        }

        ShowPackage();
    }

    public void OnClick_Close()
    {
        // Resets game time to normal speed along with hiding the popup, and the purchase-complete
        // path reuses this step.
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void OnClick_Buy()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        Debug.Log("OnClick_Buy " + giftData.type);
        string className = string.Empty;
        switch (giftData.type)
        {
            case 0://常规
                className = "zhenchang";
                break;
            case 1://特惠：
                className = "tehui";
                break;
            case 2://礼包
                className = "package";
                break;
        }
        // Passes this object's name and the method name "buyGiftSuccess" together with the
        // delegate itself, so the SDK has both a message target and a direct callback. The gift id
        // is sent as a string and the price as giftData.newPrice.
        CommnSdk.instance.StartPay(gameObject.name, "buyGiftSuccess", giftData.id + string.Empty, giftData.name, giftData.newPrice, buyGiftSuccess);
    }

    public void buyGiftSuccess()
    {
        // With server sync on, the reward is applied through SyncPlayerInfo, and
        // OnBuyPackageComplete is set as the PlayerManager callback. Without sync, the reward is
        // granted locally by gift type and the player info is then saved through ChangePlayerInfo.
        if (CommnSdk.syncPlayerInfo)
        {
            PlayerManager temp = PlayerManager.Instance;
            // The compiler picks the OnBuyPackageComplete overload that matches netCallback's
            // delegate type.
            temp.netCallback = OnBuyPackageComplete;
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.buyGiftSuccess, giftData.id + string.Empty, temp.updatePlayerInfo);
        }
        else
        {
            CommnSdk.instance.BuySuccess();
            // Type 0, 1 and 2 each route to a different ToolFunc completion routine; any other
            // type grants nothing here, but the player info is still sent afterwards.
            switch (giftData.type)
            {
                case 0://常规
                    ToolFunc.BuySmsComplete(giftData);
                    break;
                case 1://特惠：
                    ToolFunc.BuyTehuiComplete(giftData);
                    break;
                case 2://礼包
                    ToolFunc.BuyPakcageComplete(giftData);
                    break;
            }

            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyPackageComplete);
            CommnSdk.instance.OnTDEvent(CommnSdk.EVENT_HOME_TEQUAN, null);

        }
    }


    private void OnBuyPackageComplete()
    {
        OnClick_Close();
        // buySuccess runs through Invoke by name after 0.01 seconds instead of being called
        // directly, so a rename must keep this string in step.
        Invoke("buySuccess", 0.01f);
    }

    private void buySuccess()
    {
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
        CommnSdk.instance.BuySuccess();

        // Gifts 21 and 23 change stamina, so the stamina displays are refreshed, but only on
        // panels that are currently active.
        if (giftData.id == 21 || giftData.id == 23)
        {
            if (Main.instance.panel_newTask.isActiveAndEnabled)
            {
                Main.instance.panel_newTask.UpdateTiliUIWithFx();
            }

            if (Main.instance.panel_Game.isActiveAndEnabled)
            {
                Main.instance.panel_Game.StaminaUIUpdate();
            }
        }

        if (giftData.id == 25 || giftData.id == 26 || giftData.id == 27)
        {
            Main.instance.JudgeMainMenuVideo();
        }

        // The coin fly animation runs from the buy button to the top bar's money effect only when
        // the gift grants coins.
        if (giftData.addCoin != 0)
        {
            EffectManager.instance.ShowCoinMove(btn_buy.GetComponent<RectTransform>(), Main.instance.obj_topBar.obj_moneyEffect.GetComponent<RectTransform>(), giftData.addCoin);
        }

        if (Main.instance.obj_topBar.isActiveAndEnabled)
        {
            Main.instance.obj_topBar.UpdateTopBar();
        }
        if (Main.instance.panel_newSms.isActiveAndEnabled)
        {
            Main.instance.panel_newSms.hideBtnSigleActivite();
        }
        CommnSdk.instance.OnTDEvent(CommnSdk.EVENT_HOME_TEQUAN, null); 
        gameObject.SetActive(false);
        CommnSdk.instance.notifyBuySuccess();
        Debug.Log("购买成功" + giftData.id + string.Empty + giftData.addCoin);
    }

    /// <summary>
    /// Server-reply handler: it acts only when both header.code and resp.data are 0. It then syncs
    /// the local clock to header.time, closes the popup, animates the coins and shows the success
    /// warning; any other reply leaves the popup open with no message.
    /// </summary>
    private void OnBuyPackageComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                gameObject.SetActive(false);
                EffectManager.instance.ShowCoinMove(btn_buy.GetComponent<RectTransform>(), Main.instance.obj_topBar.obj_moneyEffect.GetComponent<RectTransform>(), giftData.addCoin);
                if (giftData.type == 0)
                {
                }
                else if (giftData.type == 2)
                {
                }
                CommnSdk.instance.notifyBuySuccess();
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
    }

    public void OnYes()
    {
        Debug.Log("click bg");
    }
}
