/*
 * Fills a reward row from item data: the icon is found through the item ID, and the label shows
 * the item name, then "*", then the amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pfb_GetItem : MonoBehaviour {
    public Image img_icon;
    public Text text_info;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void updateItem(GetItemData _data) {
        var tmpIcon = ToolFunc.getItemIcon(_data.itemID);
        img_icon.overrideSprite = ToolFunc.loadSprite(tmpIcon);
        Debug.Log("updateItem : " + _data.itemID + " " + tmpIcon +" "+_data.itemNum);
        text_info.text = ToolFunc.getItemName(_data.itemID) + "*" + _data.itemNum;
    }
}
