/*
 * Fills one shop entry for a cue from a ShopCueInfo. UpdateCue looks the item up through ToolFunc
 * and shows its name, a quality badge, the price with its currency icon and three stat values. It
 * then shows either the owned marker or the buy button. OnBuyItemComplete handles a purchase
 * reply: on code 0 it parses a BuyGoodsResp, replaces the player's own info with the returned role
 * and reports success; on any other code it shows the header's description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop_ShopPakcage : MonoBehaviour
{
    public Text text_cueName;
    public Button button_buy;
    public Image image_isHave;

    public GameObject obj_priceType;
    public Text text_price;
    public Image image_cueQuality;

    public Text[] text_cueInfoName;
    public Text text_cueInfo0;
    public Text text_cueInfo1;
    public Text text_cueInfo2;
    public ShopCueInfo shopCueInfo;

    void Start()
    {
    }

    void Update()
    {

    }



    /// <summary>
    /// The catalogue entry is found by shopCueInfo.item.itemid, and every label is rewritten, so
    /// one prefab can be reused for different cues.
    /// </summary>
    public void UpdateCue(ShopCueInfo _data)
    {
        shopCueInfo = _data;
        AllItemCueData _itemData = ToolFunc.searchCue(shopCueInfo.item.itemid);
        int _grade = ToolFunc.getGrade(_itemData.grade);
        // The sprite name is built from the mapped grade number, so a grade mapped to 3 loads
        // "p_quality_3".
        string _icon = "p_quality_" + _grade;
        image_cueQuality.overrideSprite = ToolFunc.loadSprite(_icon);
        image_cueQuality.SetNativeSize();
        text_cueName.text = _itemData.name;
        ToolFunc.addMoneyIcon(shopCueInfo.pricetype, obj_priceType);
        text_price.text = string.Empty + shopCueInfo.price;
        // Labels come from StaticText.SHOP_CUE_INFO by position, so that array must have at least
        // as many entries as text_cueInfoName.
        for (int i = 0; i < text_cueInfoName.Length; i++)
        {
            text_cueInfoName[i].text = StaticText.SHOP_CUE_INFO[i];
        }
        text_cueInfo0.text = string.Empty + _itemData.power;
        text_cueInfo1.text = string.Empty + _itemData.spin;
        text_cueInfo2.text = string.Empty + _itemData.line;
        // Both are hidden first so that exactly one of them ends up active, whatever the previous
        // entry showed.
        image_isHave.gameObject.SetActive(false);
        button_buy.gameObject.SetActive(false);
        if (shopCueInfo.isHave)
        {
            image_isHave.gameObject.SetActive(true);
        }
        else
        {
            button_buy.gameObject.SetActive(true);
        }
    }

    public void BuyButtonClick()
    {
    }

    void OnBuyItemComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            BuyGoodsResp resp = JsonParser.ToObject<BuyGoodsResp>(s);
            // The returned role replaces the whole local player info, not just the balance.
            PlayerManager.Instance.SelfInfo = resp.data.role;

            CommnSdk.instance.notifyBuySuccess();
            SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WRONG, false);
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }
}
