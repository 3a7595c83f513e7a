/*
 * Shop row that shows one goods entry and buys it from the server. UpdateItem looks up the goods
 * record and fills in the icon, name, description and price. The buy button sends a BuyGoods
 * request, and on success the returned role replaces the player's SelfInfo.
 */
using UnityEngine;
using UnityEngine.UI;
/*购买金币*/
public class Pop_ShopCoin : MonoBehaviour {

    public Image image_itemIcon;
    public Text text_itemName;
    public Text text_itemInfo;
    public Button button_buy;
    public GameObject obj_priceType;
    public Text text_price;

    private ShopItemInfo shopGoodsInfo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void UpdateItem(ShopItemInfo _data) {
        shopGoodsInfo = _data;

        AllItemGoodsData _info = ToolFunc.searchGoods(shopGoodsInfo.item.itemid);

        // The icon name uses the item id modulo 3000, e.g. 3003 gives 3 and loads "p_item_icon3".
        int _icon = shopGoodsInfo.item.itemid % 3000;
        string _s = "p_item_icon"+_icon;
        image_itemIcon.overrideSprite = ToolFunc.loadSprite(_s);
        text_itemName.text = _info.name;
        // The info text is picked by subtype, with subtype 1 reading index 0; item 3003 shows the
        // text without the add value.
        if (shopGoodsInfo.item.itemid == 3003) {
            //特殊
            text_itemInfo.text = StaticText.SHOP_ITEM_INFO[shopGoodsInfo.item.subtype - 1];
        } else {
            text_itemInfo.text = StaticText.SHOP_ITEM_INFO[shopGoodsInfo.item.subtype - 1] + _info.addvalue;
        }
        ToolFunc.addMoneyIcon(shopGoodsInfo.pricetype, obj_priceType);
        text_price.text = ""+shopGoodsInfo.price;

    }

    public void BuyButtonClick() {
        Messager.Instance.BuyGoods(shopGoodsInfo.shopid,shopGoodsInfo.item.itemid, new DelegateGameNetCallBack(OnBuyItemComplete));
    }

    private void OnBuyItemComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            BuyGoodsResp response = JsonParser.ToObject<BuyGoodsResp>(s);
            Debug.Log("购买 " + shopGoodsInfo.item.itemid + " 成功!!!");
            PlayerManager.Instance.SelfInfo = response.data.role;

            SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WRONG, false);
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
        }
        else {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

}
