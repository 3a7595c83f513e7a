/*
 * Shows one gift card and handles buying it. Init stores the NewGiftInfo, points the static
 * instance at this card, picks background and price sprites from the id, and allocates
 * go_ItemIcon. OnClick_Buy runs CommnSdk.StartPay into buyTeHuiSuccess. That either syncs through
 * Messager.SyncPlayerInfo and finishes in the parameterless OnBuyTehuiComplete, or grants locally
 * through ToolFunc and finishes in the (Header, string) overload. Unlike the package card, neither
 * handler re-initialises the shop panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class Pfb_ShopTehui : MonoBehaviour {
	public Text text_title;
	public Text text_addCoin;
	public Text text_oldPrice;
	public Text text_newPrice;
	public Image img_Buy;
    public Sprite[] tehui_Sprite;
	public Sprite[] price_Sprite;

	//icon
	public Transform add_ItemIcon;
	public GameObject pfb_ItemIcon;
	private Pfb_ItemIcon[] go_ItemIcon;

	private NewGiftInfo buyGiftData;

	public static Pfb_ShopTehui instance;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}
	
	public void Init(NewGiftInfo _data) {
		buyGiftData = _data;
		instance = this;
        // Ids 11 to 16 map to tehui_Sprite[id - 11]. Ids 11 to 13 use price_Sprite[0] and 14 to 16
        // use price_Sprite[1], so id 15 gets tehui_Sprite[4] and price_Sprite[1]. Other ids change
        // neither sprite.
        switch (buyGiftData.id)
        {
            case 11:
                // Id 11 sets overrideSprite while ids 12 to 16 set sprite. An assigned
                // overrideSprite is drawn in place of sprite.
                transform.GetComponent<Image>().overrideSprite = tehui_Sprite[0];
                img_Buy.overrideSprite = price_Sprite[0];
                break;
            case 12:
                transform.GetComponent<Image>().sprite = tehui_Sprite[1];
                img_Buy.overrideSprite = price_Sprite[0];
                break;
            case 13:
                transform.GetComponent<Image>().sprite = tehui_Sprite[2];
                img_Buy.overrideSprite = price_Sprite[0];
                break;
            case 14:
                transform.GetComponent<Image>().sprite = tehui_Sprite[3];
                img_Buy.overrideSprite = price_Sprite[1];
                break;
            case 15:
                transform.GetComponent<Image>().sprite = tehui_Sprite[4];
                img_Buy.overrideSprite = price_Sprite[1];
                break;
            case 16:
                transform.GetComponent<Image>().sprite = tehui_Sprite[5];
                img_Buy.overrideSprite = price_Sprite[1];
                break;
        }
		
		ToolFunc.ClearTransform(add_ItemIcon);
		// Two slots more than the item ids, so three ids give an array of five.
		int _itemNum = buyGiftData.itemID.Length+2;
		// Reading itemID[0] needs at least one item id; an empty array throws
		// IndexOutOfRangeException here.
		Debug.Log("_itemNum : "+_itemNum+"buyGiftData.itemID[0]:"+buyGiftData.itemID[0]);
		go_ItemIcon = new Pfb_ItemIcon[_itemNum];
	}
	
	public void OnClick_Buy()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE);
		CommnSdk.instance.StartPay(gameObject.name, "buyTeHuiSuccess", buyGiftData.id+string.Empty, buyGiftData.name, buyGiftData.newPrice, buyTeHuiSuccess);
	}

	public void buyTeHuiSuccess()
	{
		// The local path calls BuySuccess itself, after ToolFunc.BuyTehuiComplete, while the sync
		// path leaves it to the parameterless handler.
		if (CommnSdk.syncPlayerInfo)
		{
			PlayerManager.Instance.netCallback = OnBuyTehuiComplete;
			Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.buyTeHuiSuccess, buyGiftData.id+string.Empty, PlayerManager.Instance.updatePlayerInfo);
		}
		else
		{
			ToolFunc.BuyTehuiComplete(buyGiftData);
			CommnSdk.instance.BuySuccess();
			
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyTehuiComplete);
		}
	}
	
	private void OnBuyTehuiComplete()
	{
		CommnSdk.instance.notifyBuySuccess();
		CommnSdk.instance.BuySuccess();
		//货币加成效果
		EffectManager.instance.ShowCoinMove(text_addCoin.GetComponent<RectTransform>(),
		                                    Main.instance.obj_topBar.obj_moneyEffect.GetComponent<RectTransform> (),
		                                    buyGiftData.addCoin);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
	}

	private void OnBuyTehuiComplete(Header header, string s)
	{
		// Only a zero header.code together with a zero data field triggers the effects; other
		// replies are ignored without a warning.
		if (header.code == 0)
		{
			ChangePlayerInfoResp _resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (_resp.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime (header.time);
				CommnSdk.instance.notifyBuySuccess();
				//货币加成效果
				EffectManager.instance.ShowCoinMove(text_addCoin.GetComponent<RectTransform>(),
				                                    Main.instance.obj_topBar.obj_moneyEffect.GetComponent<RectTransform> (),
				                                    buyGiftData.addCoin);
				WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
			}
		}
	}

}
