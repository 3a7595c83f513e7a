/*
 * Sets an icon image and a text label for different kinds of reward, chosen by which Init overload
 * is called. The overloads that take item or gift data load the sprite by its icon name. The
 * index-based overloads pick sprites from the icons array, which needs at least eight entries for
 * the fixed-reward case.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pfb_ItemIcon : MonoBehaviour {
    public Image img_icon;
    public Text text_info;

    public Sprite[] icons;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init(NewItemInfo _data, int _num) {
        img_icon.overrideSprite = ToolFunc.loadSprite(_data.icon);
        text_info.text = _data.name + "*" + _num;

    }

    public void Init(NewGiftInfo _data, int _num) {
        img_icon.overrideSprite = ToolFunc.loadSprite(_data.icon);
        text_info.text = "钻石" + "*" + _num;

    }

    /// <summary>
    /// Gift ids 11–13 and 14–16 map to the same three stat icons (slots 0, 1, 2) and the matching
    /// stat value; id 20 uses icons[3] with the gift's info text. Any other id leaves the icon and
    /// text unchanged.
    /// </summary>
    public void Init(NewGiftInfo _data) {
        switch (_data.id) {
            case 11:
                img_icon.overrideSprite = icons[0];
                text_info.text = "商业*" + _data.commerce;
                break;
            case 12:
                img_icon.overrideSprite = icons[1];
                text_info.text = "魅力*" + _data.charm;
                break;
            case 13:
                img_icon.overrideSprite = icons[2];
                text_info.text = "学识*" + _data.knowledge;
                break;
            case 14:
                img_icon.overrideSprite = icons[0];
                text_info.text = "商业*" + _data.commerce;
                break;
            case 15:
                img_icon.overrideSprite = icons[1];
                text_info.text = "魅力*" + _data.charm;
                break;
            case 16:
                img_icon.overrideSprite = icons[2];
                text_info.text = "学识*" + _data.knowledge;
                break;
            case 20:
                img_icon.overrideSprite = icons[3];
                text_info.text = _data.info;
                break;
        }

    }

    /// <summary>
    /// The index chooses both the icon slot and which stat of the gift is shown; values outside 0–2
    /// change nothing.
    /// </summary>
    public void Init(int index,NewGiftInfo _data) {
        if (index == 0) {
            img_icon.overrideSprite = icons[index];
            text_info.text = "商业*"+_data.commerce;
        } else if (index == 1) {
            img_icon.overrideSprite = icons[index];
            text_info.text = "魅力*" + _data.charm;
        } else if (index == 2) {
            img_icon.overrideSprite = icons[index];
            text_info.text = "学识*" + _data.knowledge;
        }
    }

    /// <summary>
    /// Shows one of four fixed rewards with hard-coded amounts, using icons[4] through icons[7];
    /// any other index changes nothing.
    /// </summary>
    public void Init(int index) {
        switch (index) {
            case 0:
                img_icon.overrideSprite = icons[4];
                text_info.text = "钻石*" + 100;
                break;
            case 1:
                img_icon.overrideSprite = icons[5];
                text_info.text = "金币*" + 10000;
                break;
            case 2:
                img_icon.overrideSprite = icons[6];
                text_info.text = "体力*" + 100;
                break;
            case 3:
                img_icon.overrideSprite = icons[7];
                text_info.text = "精力*" + 100;
                break;
        }
    }

}
