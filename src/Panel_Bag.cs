/*
 * Backpack panel that lays out playerData.playerBag as a four-column grid inside a scroll view.
 * Tapping an item opens a detail box, and using an item lowers its count, removes it at zero and
 * saves player info unless an SDK sync flag is set. Several steps branch on the tutorial at
 * gameMainProgress 120, where they show introductions and advance progress. Init always clears and
 * rebuilds the grid, so it is also how the panel refreshes after a change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_Bag : MonoBehaviour
{
	public ScrollRect scrollRect_panel;

	private const int ITEM_HERO_COL_NUM = 4;	//每行放几个Item
	private const int ITEM_HERO_X = 30;
	private const int ITEM_HERO_Y = 30;
	private const int ITEM_HERO_HIGHT = 240;	//每一行的高度
	private const int ITEM_HERO_WIDTH = 240;

    public Button btn_toShop;
    public Transform add_bagItem;
	public GameObject pfb_bagItem;
	private Pfb_BagItem[] go_bagItem;

    public GameObject obj_itemInfo;
    public Image img_useItemIcon;
    public Text text_useItemName;
    public Text text_useItemInfo;
    public Text text_useItemNum;
    public Button btn_useItem;

    private NewItemInfo[] shopItemData;

    public Text text_coinNum;
    public Text text_diamondNum;

    private bool isToShop = false;//是否跳转商店

    private int useItemIndex;
    private NewItemInfo useItemInfo;

    private bool deleteBagItem = false;

    void Awake()
    {
        isToShop = false;
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Panel_Bag Start!!!");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        // Clearing first sets go_bagItem to null, which makes InitBagItemData rebuild every item.
        ClearBagItemData();

        obj_itemInfo.SetActive(false);


        // During the tutorial at progress 120 the shop button is hidden, and the scroll-view
        // introduction appears only at sub progress 0.
        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 120)
        {
            if (Main.instance.gameSubProgress == 0)
            {
                Main.instance.ShowIntroduce((int)ENUM_INTRODUCE_TYPE.TYPE_BAG_OBJ_SCROLLVIEW, null);
            }

            btn_toShop.gameObject.SetActive(false);

        }else
        {
            btn_toShop.gameObject.SetActive(true);
        }

        InitBagItemData(PlayerManager.Instance.playerData.playerBag);
    }

    private void ClearBagItemData()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop and every child index is visited.
        for (int i = 0; i < add_bagItem.transform.childCount; i++)
        {
            GameObject delObj = add_bagItem.transform.GetChild(i).gameObject;
            Destroy(delObj);
        }

        go_bagItem = null;
    }


    private void OnGetShopHeroComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            var _getShopHeroResp = JsonParser.ToObject<GetShopHeroResp>(s);

            InitBagItemData(PlayerManager.Instance.playerData.playerBag);

            scrollRect_panel.gameObject.SetActive(true);
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    private void InitBagItemData(List<PlayerBagItemData> _data)
    {
        int goLength = _data.Count;
        if (go_bagItem == null)
        {
            go_bagItem = new Pfb_BagItem[goLength];

            RectTransform rtContent = add_bagItem.transform.GetComponent<RectTransform>();
            float rtSelfW = rtContent.sizeDelta.x;
            // Row count is the item count divided by four, rounded up. With 9 items, 9 % 4 = 1
            // gives 2 + 1 = 3 rows and a height of 30 + 270 * 3 = 840. With 8 items there are 2
            // rows and a height of 570, and with none the height is 30. The width is kept.
            int _row = (goLength % ITEM_HERO_COL_NUM) == 0 ? (goLength / ITEM_HERO_COL_NUM) : (goLength / ITEM_HERO_COL_NUM)+1;
            float rtSelfH = ITEM_HERO_Y + (ITEM_HERO_HIGHT+30)* _row;

            Debug.Log("_row " + _row + " rtRealH " + rtSelfH);
            rtContent.sizeDelta = new Vector2(rtSelfW, rtSelfH);

            for (int i = 0; i < go_bagItem.Length; i++)
            {
                GameObject childObj = GameObject.Instantiate(pfb_bagItem);
                go_bagItem[i] = childObj.GetComponent<Pfb_BagItem>();

                ToolFunc.AddChild(childObj.transform, add_bagItem);
                childObj.name = "Pfb_BagItem" + i;
                // The loop index is also the item's position in playerBag, which BagItemClick
                // later uses to look the item up.
                go_bagItem[i].UpdateItem(_data[i], i);


                // Binds the click for index i to BagItemClick.
                ToolFunc.setScrollRectItem(childObj, scrollRect_panel, i, BagItemClick);
                
            }

        }
        else
        {
            // Taken only when items already exist: the scroll view is registered with ToolFunc and
            // the items are left as they are.
            ToolFunc.staticSR = scrollRect_panel;
        }

    }

    //设置bagitem点击事件
    public void BagItemClick(int _index)
    {
        // Clicks count only while ToolFunc.canClick is true. useItemInfo must be looked up before
        // ShowItemInfo, which reads it.
        if (ToolFunc.canClick)
        {
            useItemIndex = _index;
            useItemInfo = ToolFunc.searchNewItem(PlayerManager.Instance.playerData.playerBag[useItemIndex].itemID);
           
            ShowItemInfo(_index);
        }
    }

    private void ShowItemInfo(int _index)
    {
        obj_itemInfo.SetActive(true);

        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 120)
        {
          
            // Moves the tutorial to sub progress 1 before showing the use-button introduction.
            Main.instance.gameSubProgress = 1;
            Main.instance.ShowIntroduce((int)ENUM_INTRODUCE_TYPE.TYPE_BAG_USE_ITEM_BTN, null);
        }

        int itemID = PlayerManager.Instance.playerData.playerBag[_index].itemID;
        int totalNum = PlayerManager.Instance.playerData.playerBag[_index].itemNum;

        img_useItemIcon.overrideSprite = ToolFunc.loadSprite(useItemInfo.icon);
        text_useItemName.text = useItemInfo.name;
        text_useItemInfo.text = useItemInfo.des;
        text_useItemNum.text = string.Empty + totalNum;
    }

    //使用道具接口
    public void OnClick_UseItem()
    {
        Debug.Log("itemID " + PlayerManager.Instance.playerData.playerBag[useItemIndex].itemID);
        Debug.Log("itemNum " + PlayerManager.Instance.playerData.playerBag[useItemIndex].itemNum);

        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 120)
        {
            Main.instance.panel_introduce.Event_PointerClick();
        }

        // Reset on each use so OnUseItemComplete knows whether useItemIndex still points at this
        // item.
        deleteBagItem = false;

        // Nothing happens when the count is already 0.
        if (PlayerManager.Instance.playerData.playerBag[useItemIndex].itemNum > 0)
        {
            PlayerManager.Instance.playerData.playerBag[useItemIndex].itemNum--;
            // When the count reaches zero, the entry is removed, the detail box closes and Init
            // rebuilds the grid, so useItemIndex no longer refers to the used item.
            if (PlayerManager.Instance.playerData.playerBag[useItemIndex].itemNum == 0)
            {
                deleteBagItem = true;

                PlayerManager.Instance.playerData.playerBag.Remove(PlayerManager.Instance.playerData.playerBag[useItemIndex]);

                obj_itemInfo.gameObject.SetActive(false);

                Init();
            }

            // The server save is sent only when CommnSdk.syncPlayerInfo is false.
            if (!CommnSdk.syncPlayerInfo)
            {
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnUseItemComplete);
            }

        }
        
    }

    private void OnUseItemComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            var changePlayerInfoResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (changePlayerInfoResp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);

                // The count text is updated only when the item still exists, since after a removal
                // the index may point at another entry or past the end.
                if (!deleteBagItem)
                {
                    text_useItemNum.text = string.Empty + PlayerManager.Instance.playerData.playerBag[useItemIndex].itemNum;
                }
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    public void OnClick_CloseUseItem()
    {
        obj_itemInfo.SetActive(false);

        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 120)
        {
            Main.instance.panel_introduce.Event_PointerClick();
        }

        // Closing the detail box always rebuilds the grid.
        Init();
    }


    //顶部条的返回按钮
    public void OnClick_Back()
    {
        isToShop = false;

        // During the tutorial at progress 120, going back advances main progress to 125 instead of
        // showing the main menu.
        if(Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 120)
        {
            gameObject.SetActive(false);
            Main.instance.panel_introduce.Event_PointerClick();
            Main.instance.SetGameMainProgress(125);
        }
        else
        {
            gameObject.SetActive(false);
            Main.instance.ShowPanelMainMenu();
        }
        
    }

    public void OnClick_ToShop()
    {
        gameObject.SetActive(false);
        Main.instance.ShowPanelShop(Panel_Shop.SHOP_TYPE_ITEMS);
    }

    //背包界面的open事件
    public void Event_Open()
    {
        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 120)
        {
            Main.instance.ShowIntroduce((int)ENUM_INTRODUCE_TYPE.TYPE_BAG_OBJ_SCROLLVIEW, null);
        }
    }


    //背包界面的Close事件
    public void Event_Close()
    {
        gameObject.SetActive(false);

        // Opens the item shop after closing, but only when isToShop is true.
        if (isToShop)
        {
            Main.instance.ShowPanelShop(Panel_Shop.SHOP_TYPE_ITEMS);
        }
    }
}
