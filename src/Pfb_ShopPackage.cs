/*
 * Shows one shop package card and handles buying or claiming it. Init stores the NewGiftInfo that
 * the click handlers read, so it must run before any click. It also points the static instance at
 * this card and, from the package id and per-package flags in PlayerManager.Instance.playerData,
 * picks the card sprite and which of the buy button, bought image, get button and got image are
 * visible. buyPackageSuccess and OnClick_Get either sync through Messager.SyncPlayerInfo, ending
 * in a parameterless handler, or apply the change locally via ToolFunc and send ChangePlayerInfo,
 * ending in the (Header, string) handler.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class Pfb_ShopPackage : MonoBehaviour {
	public Text text_addCoin;
	public Button buy_Button;
	public Button get_Button;
	public Image img_Buy;
	public Image img_Get;
	/// <summary>
	/// Indexed by package: 0 for id 20, 1 or 4 for id 21 depending on channel, 2 for id 22 and 3
	/// for ids 25 to 27. It therefore needs at least five entries.
	/// </summary>
	public Sprite[] price_Sprite;
	public Sprite buy_6;
	public Sprite buy_648;
	
	public Sprite finish;
	//首席礼包sprite    
	public Sprite privilege;
	//传奇礼包sprite
	public Sprite god;
	//西里包sprite
	public Sprite sigile_girl0;
	//那美包sprite
	public Sprite sigile_girl1;
	//四诺包sprite
	public Sprite sigile_girl2;
	
	//道具icon
	public Transform add_ItemIcon;
	private Pfb_ItemIcon[] go_ItemIcon;

	/// <summary>
	/// Set by Init, so with several cards on screen it refers to the most recently initialised one.
	/// </summary>
	public static Pfb_ShopPackage instance;
	private NewGiftInfo buyPackageData;
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Init(NewGiftInfo _data) {
		buyPackageData = _data;
		instance = this;
		
		ToolFunc.ClearTransform(add_ItemIcon);
		// Defaults to the number of item ids. Ids 20, 21 and 22 replace it with 1, 4 and 3, while
		// 25 to 27 keep the default.
		int _itemNum = buyPackageData.itemID.Length;
		// Ids outside 20–22 and 25–27 match no case, so the card keeps whatever sprites and
		// visibility the prefab already had.
		switch (buyPackageData.id)
		{
		case 20:
			_itemNum = 1;
			Debug.Log("_itemNum : "+_itemNum);
            transform.GetComponent<Image>().overrideSprite = finish;
			get_Button.gameObject.SetActive(false);
			img_Get.gameObject.SetActive(false);
			Debug.Log("PlayerManager.Instance.playerData.finish_Package : "+PlayerManager.Instance.playerData.finish_Package);
            
            // A zero flag shows the buy button with price_Sprite[0]. Any other value hides it and
            // shows img_Buy with buy_6 instead.
            if (PlayerManager.Instance.playerData.finish_Package == 0)
            {
                buy_Button.gameObject.SetActive(true);
                buy_Button.transform.GetComponent<Image>().sprite = price_Sprite[0];
                img_Buy.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("dont buy");
                buy_Button.gameObject.SetActive(false);
				img_Buy.gameObject.SetActive(true);
				img_Buy.sprite = buy_6;
            }

			break;
		case 21:
			_itemNum = 4;
			Debug.Log("_itemNum : "+_itemNum);
            transform.GetComponent<Image>().overrideSprite = privilege;
            Debug.Log("PlayerManager.Instance.playerData.nolimit_Package : " + PlayerManager.Instance.playerData.nolimit_Package);
            // Id 21 has two stages. While nolimit_Package is 0, only the buy button shows. Once it
            // is non-zero, the buy button is hidden and either get_Button or img_Get shows,
            // depending on DateTimeUtils.isNewDay for getNolimitPackageTime.
            if (PlayerManager.Instance.playerData.nolimit_Package == 0)
            {
                Debug.Log("---0---");
                buy_Button.gameObject.SetActive(true);
                get_Button.gameObject.SetActive(false);
                // Only the exact, case-sensitive channel names "google" and "IOS" get
                // price_Sprite[4]; every other channel string gets price_Sprite[1].
                if (CommnSdk.instance.channlType == "google" || CommnSdk.instance.channlType == "IOS")
                {
                    buy_Button.transform.GetComponent<Image>().sprite = price_Sprite[4];
                }
                else {
                    buy_Button.transform.GetComponent<Image>().sprite = price_Sprite[1];
                }
                img_Get.gameObject.SetActive(false);
				img_Buy.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("---1---");
                buy_Button.gameObject.SetActive(false);
				img_Buy.gameObject.SetActive(false);
                if (DateTimeUtils.isNewDay(PlayerManager.Instance.playerData.getNolimitPackageTime))
                {
                    get_Button.gameObject.SetActive(true);
					img_Get.gameObject.SetActive(false);
                }
                else
                {
                    get_Button.gameObject.SetActive(false);
					img_Get.gameObject.SetActive(true);
                }
                Debug.Log(DateTimeUtils.isNewDay(PlayerManager.Instance.playerData.getNolimitPackageTime));
            }
			break;
		case 22:
			_itemNum = 3;
			Debug.Log("_itemNum : "+_itemNum);
            transform.GetComponent<Image>().overrideSprite = god;
            get_Button.gameObject.SetActive(false);
			img_Get.gameObject.SetActive(false);
            if (PlayerManager.Instance.playerData.god_Package == 0)
            {
                buy_Button.gameObject.SetActive(true);
                buy_Button.transform.GetComponent<Image>().sprite = price_Sprite[2];
                img_Buy.gameObject.SetActive(false);
            }
            else
            {               
                buy_Button.gameObject.SetActive(false);
				img_Buy.gameObject.SetActive(true);
				img_Buy.sprite = buy_648;
            } 
			break;
		// Ids 25, 26 and 27 share one layout. Each reads its own flag (jia_jia_sigle,
		// na_mei_sigle, si_nuo_sigle), but all use price_Sprite[3] and buy_648.
		case 25://西里
			transform.GetComponent<Image>().overrideSprite = sigile_girl0;
			get_Button.gameObject.SetActive(false);
			img_Get.gameObject.SetActive(false);
			if (PlayerManager.Instance.playerData.jia_jia_sigle == 0)
            {
				buy_Button.gameObject.SetActive(true);
				buy_Button.transform.GetComponent<Image>().sprite = price_Sprite[3];
				img_Buy.gameObject.SetActive(false);
            }
            else
            {               
				buy_Button.gameObject.SetActive(false);
				img_Buy.gameObject.SetActive(true);
				img_Buy.sprite = buy_648;
            } 
			break;
		case 26://那美说明
			transform.GetComponent<Image>().overrideSprite = sigile_girl1;
			get_Button.gameObject.SetActive(false);
			img_Get.gameObject.SetActive(false);
			if (PlayerManager.Instance.playerData.na_mei_sigle == 0)
			{
				buy_Button.gameObject.SetActive(true);
				buy_Button.transform.GetComponent<Image>().sprite = price_Sprite[3];
				img_Buy.gameObject.SetActive(false);
			}
			else
			{               
				buy_Button.gameObject.SetActive(false);
				img_Buy.gameObject.SetActive(true);
				img_Buy.sprite = buy_648;
			} 
			break;
		case 27://四诺说明
			transform.GetComponent<Image>().overrideSprite = sigile_girl2;
			get_Button.gameObject.SetActive(false);
			img_Get.gameObject.SetActive(false);
			if (PlayerManager.Instance.playerData.si_nuo_sigle == 0)
			{
				buy_Button.gameObject.SetActive(true);
				buy_Button.transform.GetComponent<Image>().sprite = price_Sprite[3];
				img_Buy.gameObject.SetActive(false);
			}
			else
			{               
				buy_Button.gameObject.SetActive(false);
				img_Buy.gameObject.SetActive(true);
				img_Buy.sprite = buy_648;
			} 
			break;
		}
	}
	
	public void OnClick_Buy()
	{
        Debug.Log("ShopPackager OnClick_Buy!!!");
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE);
		// The id is turned into a string for the payment call, so id 21 becomes "21".
		// buyPackageSuccess is passed both by name as a string and as a delegate.
		CommnSdk.instance.StartPay(gameObject.name, "buyPackageSuccess", buyPackageData.id+string.Empty, buyPackageData.name, buyPackageData.newPrice, buyPackageSuccess);
	}

	/// <summary>
	/// CommnSdk.syncPlayerInfo chooses the path. The sync path leaves BuySuccess and the
	/// EVENT_SHOP_TEQUAN event to the parameterless OnBuyPackageComplete. The local path raises
	/// both here and ends in the (Header, string) overload, which raises neither.
	/// </summary>
	public void buyPackageSuccess()
	{
		if (CommnSdk.syncPlayerInfo)
		{
			// Assigned before the request is sent. The method group binds to whichever
			// OnBuyPackageComplete overload fits the target delegate type.
			PlayerManager.Instance.netCallback = OnBuyPackageComplete; 
			Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.buyPackageSuccess, buyPackageData.id+string.Empty, PlayerManager.Instance.updatePlayerInfo);
		}
		else
		{
			CommnSdk.instance.BuySuccess();
			ToolFunc.BuyPakcageComplete(buyPackageData);
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyPackageComplete);

			CommnSdk.instance.OnTDEvent(CommnSdk.EVENT_SHOP_TEQUAN);
		}
	}
	
	/// <summary>
	/// get_Button is only activated by the id 21 branch of Init. The local path ends in the same
	/// (Header, string) handler as buying, so a successful claim shows the buy-success tip.
	/// </summary>
	public void OnClick_Get()
	{
		if (CommnSdk.syncPlayerInfo)
		{
			PlayerManager.Instance.netCallback = OnGetPackageComplete;
			Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.getNoLimit, buyPackageData.id+string.Empty, PlayerManager.Instance.updatePlayerInfo);
		}
		else
		{
			ToolFunc.GetPakcageComplete(buyPackageData);
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyPackageComplete);
		}

	}
	
	
	/// <summary>
	/// Runs after a synced claim. It starts the ShowCoinMove effect for addCoin, re-initialises the
	/// shop on its package tab, and refreshes stamina only on panels that are active and enabled.
	/// </summary>
	private void OnGetPackageComplete()
	{
		//货币加成效果
		EffectManager.instance.ShowCoinMove(text_addCoin.GetComponent<RectTransform>(),
		                                    Main.instance.obj_topBar.obj_moneyEffect.GetComponent<RectTransform> (),
		                                    buyPackageData.addCoin);
		Main.instance.panel_shop.Init(Panel_Shop.SHOP_TYPE_PACKAGE);
		WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "领取成功");
		if (Main.instance.panel_newTask.isActiveAndEnabled) {
			Main.instance.panel_newTask.UpdateTiliUIWithFx();
		}
		if (Main.instance.panel_Game.isActiveAndEnabled) {
			Main.instance.panel_Game.StaminaUIUpdate ();
		}

	}
	
	
	/// <summary>
	/// Runs after a synced purchase. The top bar is updated only when it is active and enabled.
	/// </summary>
	private void OnBuyPackageComplete()
	{
		//货币加成效果
		EffectManager.instance.ShowCoinMove(text_addCoin.GetComponent<RectTransform>(),
		                                    Main.instance.obj_topBar.obj_moneyEffect.GetComponent<RectTransform> (),
		                                    buyPackageData.addCoin);
		
		if (Main.instance.obj_topBar.isActiveAndEnabled)
		{
			Main.instance.obj_topBar.UpdateTopBar();
		}
		
		Main.instance.panel_shop.Init(Panel_Shop.SHOP_TYPE_PACKAGE);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
		CommnSdk.instance.BuySuccess();
		CommnSdk.instance.notifyBuySuccess();

		CommnSdk.instance.OnTDEvent(CommnSdk.EVENT_SHOP_TEQUAN);
	}

	/// <summary>
	/// Acts only when header.code is 0 and the parsed data field is 0; any other reply does nothing
	/// and shows no warning. DateTimeUtils is reset from header.time before the shop panel
	/// re-initialises.
	/// </summary>
	private void OnBuyPackageComplete(Header header, string s)
	{
		if (header.code == 0)
		{
			ChangePlayerInfoResp _resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (_resp.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime(header.time);

				Main.instance.panel_shop.Init(Panel_Shop.SHOP_TYPE_PACKAGE);
				//货币加成效果
				EffectManager.instance.ShowCoinMove(text_addCoin.GetComponent<RectTransform>(),
				                                    Main.instance.obj_topBar.obj_moneyEffect.GetComponent<RectTransform> (),
				                                    buyPackageData.addCoin);
				CommnSdk.instance.notifyBuySuccess();
				WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
			}
		}
	}
}
