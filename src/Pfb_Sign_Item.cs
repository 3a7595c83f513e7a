/*
 * Shows one day of a sign-in reward list and lets the player claim it. InitData fills the day
 * label, two item rewards and a gold amount from a NewSignInfo, and shows one of three state
 * markers. OnClick_Get adds the rewards to local player data, marks playerSign received with the
 * current time, advances signID and sends ChangePlayerInfo. On success, the reply handler swaps
 * the button for the received image, moves the top bar out and opens the main menu. Tutorial
 * progress 115 is special-cased in both steps.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class Pfb_Sign_Item : MonoBehaviour {
	
	/// <summary>
	/// These values match InitData's _buttonState: 0 shows img_receive, 1 shows btn_get and 2 shows
	/// img_unReceive. Any other value leaves all three hidden.
	/// </summary>
	public static int BUTTON_ST_0 = 0;
	public static int BUTTON_ST_1 = 1;
	public static int BUTTON_ST_2 = 2;

	public Text text_day;
	public Image img_item0_icon;
	public Image img_item1_icon;
	public Image img_coin_icon;
	public Text text_item0;
	public Text text_item1;
	public Text text_gold;
	public Image img_receive;
	public Image img_unReceive;
	public Button btn_get;

	private NewSignInfo signData;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}
	
	public void InitData(NewSignInfo _data, int _buttonState) {
		signData = _data;
		NewItemInfo _itemInfo0 = ToolFunc.searchNewItem(signData.items[0]);
		NewItemInfo _itemInfo1 = ToolFunc.searchNewItem(signData.items[1]);
		// day is 1-based, so day 1 reads DAY_NUM[0]. items and count must each hold at least two
		// entries.
		text_day.text = StaticText.DAY_INFO[0]+StaticText.DAY_NUM[_data.day-1]+StaticText.DAY_INFO[1];
		img_item0_icon.overrideSprite = ToolFunc.loadSprite(ToolFunc.searchNewItem(signData.items[0]).icon);
		img_item1_icon.overrideSprite = ToolFunc.loadSprite(ToolFunc.searchNewItem(signData.items[1]).icon);
		text_item0.text = ""+_itemInfo0.name+"*"+signData.count[0];
		text_item1.text = ""+_itemInfo1.name+"*"+signData.count[1]; 
		text_gold.text = "金币*"+signData.gold;
		img_receive.gameObject.SetActive(false);
		img_unReceive.gameObject.SetActive(false);
		btn_get.gameObject.SetActive(false);
		switch (_buttonState)
		{
		case 0:
			img_receive.gameObject.SetActive(true);
			break;
		case 1:
			btn_get.gameObject.SetActive(true);
			break;
		case 2:
			img_unReceive.gameObject.SetActive(true);
			break;
		}
	}
	
	public void OnClick_Get() {
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE);

		if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 115) {
			Main.instance.panel_introduce.Event_PointerClick();
		}

		// Rewards go into local data before the request, so ChangePlayerInfo sends totals that
		// already include them. For example, money 500 plus gold 100 sends 600.
		PlayerManager.Instance.SelfInfo.money += signData.gold;
		EffectManager.instance.ShowCoinMove(img_coin_icon.GetComponent<RectTransform>(),
		                                    Main.instance.obj_topBar.obj_moneyEffect.GetComponent<RectTransform> (),
		                                    signData.gold);
		NewItemInfo _itemInfo = ToolFunc.searchNewItem(signData.items[0]);
		ToolFunc.AddItem(_itemInfo, signData.count[0]);
		_itemInfo = ToolFunc.searchNewItem(signData.items[1]);
		ToolFunc.AddItem(_itemInfo, signData.count[1]);
		PlayerManager.Instance.playerData.playerSign.isReceive = true;
		PlayerManager.Instance.playerData.playerSign.time = DateTimeUtils.instance.getCurrentDateTimeLong();
		// signID steps up while below 6, so 5 becomes 6; any value of 6 or more becomes -1.
		if (PlayerManager.Instance.playerData.playerSign.signID < 6) {
		    PlayerManager.Instance.playerData.playerSign.signID++;
		}else {
		    PlayerManager.Instance.playerData.playerSign.signID = -1;
		}
		Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnGetSignComplete);
	}
	
	private void OnGetSignComplete(Header header, string s)
	{
		// A non-zero header.code shows header.desc as a warning, and a zero code with non-zero
		// data does nothing. At tutorial progress 115, success sets progress to 120 and returns
		// before the main menu opens.
		if (header.code == 0)
		{
			ChangePlayerInfoResp _resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (_resp.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime (header.time);
				btn_get.gameObject.SetActive(false);
				img_receive.gameObject.SetActive(true);
				Main.instance.obj_topBar.Move_Out ();
                if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 115) {
                    Main.instance.SetGameMainProgress(120);
                    return;
                }
                Main.instance.ShowPanelMainMenu();
			}
		}else{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
		}
	}
}
