/*
 * One bag entry: UpdateItem looks up the item definition by ID and fills in the icon, name and
 * count, leaving _index unused. SetScaleDown enlarges the background to 1.05 and SetScaleUp
 * restores it to 1, which gives a press effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pfb_BagItem : MonoBehaviour
{
    public Image image_bg;
    public Image image_itemIcon;
    public Text text_itemName;
    public Text text_itemNum;
    public Text text_heroInfo;
    public Button button_buy;
    public Image image_isHave;
    public Text text_price;
    public Image image_heroName;
    public GameObject obj_priceType;

    public NewItemInfo bagItemInfo;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateItem(PlayerBagItemData _data, int _index)
    {
        bagItemInfo = ToolFunc.searchNewItem(_data.itemID);
        image_itemIcon.overrideSprite = ToolFunc.loadSprite(bagItemInfo.icon);
        text_itemName.text = bagItemInfo.name;
        // Concatenation turns the count into text, e.g. 3 → "3".
        text_itemNum.text= string.Empty + _data.itemNum;
    }

    public void BuyButtonClick()
    {

    }

    void OnBuyHeroComplete(Header header, string s)
    {

    }

    public void SetScaleDown()
    {
        RectTransform rt = image_bg.transform.GetComponent<RectTransform>();
        rt.localScale = new Vector3(1.05f, 1.05f, 1.05f);
    }

    public void SetScaleUp()
    {
        RectTransform rt = image_bg.transform.GetComponent<RectTransform>();
        rt.localScale = new Vector3(1, 1, 1);
    }
}
