/*
 * Runs a four-tab shop whose tabs are items, special offers, packages and coins, indexed 0–3 by
 * the SHOP_TYPE constants into scrollRect_panel and button_Bg. Init hides every tab, highlights
 * the chosen button, clears that tab's container and nulls its cached cell array so the matching
 * Init* method rebuilds the cells from GameInfoManager data. Each Init* method sizes the container
 * for its layout, instantiates one prefab per entry and registers it with ToolFunc for scroll and
 * click handling. When video ads are available, the items and coins tabs get an extra free-diamond
 * entry with id -99 at the front.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_Shop : MonoBehaviour
{
    /// <summary>
    /// 类型1：道具
    /// </summary>
    public static int SHOP_TYPE_ITEMS = 0;
    /// <summary>
    /// 类型2：特惠
    /// </summary>
    public static int SHOP_TYPE_TEHUI = 1;
    /// <summary>
    /// 类型3：包
    /// </summary>
    public static int SHOP_TYPE_PACKAGE = 2;

    /// <summary>
    /// Together with the three constants above, this indexes scrollRect_panel and button_Bg, which
    /// therefore need at least four entries.
    /// </summary>
    public static int SHOP_TYPE_COIN = 3;

    public string buttonname;
    public Button[] button_lable;
    public Button button_Privilege;//我的优惠特权
    public Image[] button_Bg;

    public ScrollRect[] scrollRect_panel;

    #region 道具常量定义

    /// <summary>
    /// Layout constants in pixels; SHOP_ITEM_X and SHOP_ITEM_WIDTH are also used as the vertical
    /// padding and per-row height of the item list.
    /// </summary>
    private const int ITEM_CUE_Y = 10;//线索方向位置
    private const int ITEM_CUE_HIGHT = 101;
    private const int SHOP_ITEM_X = 20;
    private const int SHOP_ITEM_WIDTH = 160;
    private const int ITEM_TABLE_Y = 30;//桌面道具方向
    private const int ITEM_TABLE_HIGHT = 346;
    private const int ITEM_TABLE_COL_NUM = 4;//桌面道具每行数量值
    #endregion

    #region 道具定义
    private GoodsItem[] goodsCue;//线索
    private GoodsItem[] goodsTable;//桌面道具
    private GoodsItem[] goodsItem;//转盘获取的道具


    private GoodsItem_Cue[] simulation_Cue;
    private GoodsItem_Table[] simulation_Table;
    private GoodsItem_Item[] simulation_Item;

    #endregion

    #region 道具
    public Transform add_shopItem;
    public GameObject pfb_shopItem;
    /// <summary>
    /// Cached cells for each tab: a null array means "build", and a non-null array skips rebuilding
    /// and only re-targets ToolFunc.staticSR.
    /// </summary>
    private Pop_ShopItem[] go_shopItem;
    #endregion

    #region 特惠
    public Transform add_shopTehui;
    public GameObject pfb_shopTehui;
    private Pfb_ShopTehui[] go_shopTehui;
    #endregion

    #region 礼包
    public Transform add_shopPackage;
    public GameObject pfb_shopPackage;
    private Pfb_ShopPackage[] go_shopPackage;
    private List<NewGiftInfo> shopPlayerPackageData;
    #endregion

    #region 钻石
    public Transform add_shopCoin;
    public GameObject pfb_shopCoin;
    private Pfb_ShopCoin[] go_shopCoin;
    #endregion


    public GameObject btn_restore;

    public GameObject ads_tips;

    bool isToPakcage;

    void Awake()
    {
        isToPakcage = false;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the privilege button hides as soon as nolimit_Package becomes 1
        // and shows for any other value.
        if (PlayerManager.Instance.playerData.nolimit_Package == 1)
        {
            button_Privilege.gameObject.SetActive(false);
        }
        else
        {
            button_Privilege.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化道具商店
    /// </summary>
    public void Init(int _index)
    {
        Main.instance.obj_topBar.showQuan(false);
        // Hides all tab scroll views first, so only the tab built below ends up visible.
        CloseAllPanel();
        for (int i = 0; i < button_lable.Length; i++)
        {
            Text t_lable = button_lable[i].transform.Find("Text_Lable" + i).gameObject.GetComponent<Text>();

        }
        ShowButtonBg(_index);

        // Tutorial hook: the introduction step 28 is shown only while the main-menu tutorial is
        // running at progress 125.
        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 125)
        {
            Main.instance.ShowIntroduce(28, null);
        }
        #region 开始初始化
        switch (_index)
        {
            case 0:
                ToolFunc.ClearTransform(add_shopItem);
                // Nulling the cache forces InitShopItemData or InitShopItemDataAds to rebuild the
                // cells into the container that was just cleared.
                go_shopItem = null;

                List<NewItemInfo> listItems = new List<NewItemInfo>();
                for (int i = 0; i < GameInfoManager.ItemData.Length; i++)
                {
                    // Item entries of type 1 are left out of the shop list.
                    if (GameInfoManager.ItemData[i].type != 1)
                    {
                        listItems.Add(GameInfoManager.ItemData[i]);
                    }
                }
                ads_tips.SetActive(false);
                if (AdsManager.instance.canShowVideoAds_shop())
                {
                    InitShopItemDataAds(listItems.ToArray());
                }
                else
                {
                    InitShopItemData(listItems.ToArray());
                }
                scrollRect_panel[SHOP_TYPE_ITEMS].gameObject.SetActive(true);
                RectTransform rect_scrollarea0 = add_shopItem.gameObject.GetComponent<RectTransform>();
                float x0 = rect_scrollarea0.anchoredPosition.x;
                // Keeps x and sets y to 0, so the list opens at its start each time the tab is
                // shown.
                rect_scrollarea0.anchoredPosition = new Vector2(x0, 0);
                break;
            case 1:
                ToolFunc.ClearTransform(add_shopTehui);
                go_shopTehui = null;
                // The ads tip shows only when ads can be shown and the player has not paid; the
                // items tab always hides it.
                if (AdsManager.instance.canShowAds() && !AdsManager.instance.getHasPayed())
                {
                    ads_tips.SetActive(true);
                }
                else
                {
                    ads_tips.SetActive(false);
                }
                Debug.Log("GameInfoManager.GiftTehuiData.Count : " + GameInfoManager.GiftTehuiData.Count);
                InitShopTehuiData(GameInfoManager.GiftTehuiData);
                scrollRect_panel[SHOP_TYPE_TEHUI].gameObject.SetActive(true);
                RectTransform rect_scrollarea1 = add_shopTehui.gameObject.GetComponent<RectTransform>();
                float x1 = rect_scrollarea1.anchoredPosition.x;
                rect_scrollarea1.anchoredPosition = new Vector2(x1, 0);
                break;
            case 2:
                ToolFunc.ClearTransform(add_shopPackage);
                go_shopPackage = null;
                if (AdsManager.instance.canShowAds() && !AdsManager.instance.getHasPayed())
                {
                    ads_tips.SetActive(true);
                }
                else
                {
                    ads_tips.SetActive(false);
                }
                // The package list comes from ToolFunc.getShowGiftPackageData, not from
                // shopPlayerPackageData.
                InitShopPakcageData(ToolFunc.getShowGiftPackageData());
                scrollRect_panel[SHOP_TYPE_PACKAGE].gameObject.SetActive(true);
                RectTransform rect_scrollarea2 = add_shopPackage.gameObject.GetComponent<RectTransform>();
                float x2 = rect_scrollarea2.anchoredPosition.x;
                rect_scrollarea2.anchoredPosition = new Vector2(x2, 0);
                break;
            case 3:
                if (AdsManager.instance.canShowAds() && !AdsManager.instance.getHasPayed())
                {
                    ads_tips.SetActive(true);
                }
                else
                {
                    ads_tips.SetActive(false);
                }
                ToolFunc.ClearTransform(add_shopCoin);
                go_shopCoin = null;
                // The video-ads variant puts the free-diamond entry first, so real coin gifts
                // start at cell index 1.
                if (AdsManager.instance.canShowVideoAds_shop())
                {
                    InitShopCoinDataAds(GameInfoManager.GiftCoinData);
                }
                else
                {
                    InitShopCoinData(GameInfoManager.GiftCoinData);
                }
                scrollRect_panel[SHOP_TYPE_COIN].gameObject.SetActive(true);
                RectTransform rect_scrollarea3 = add_shopCoin.gameObject.GetComponent<RectTransform>();
                float x3 = rect_scrollarea3.anchoredPosition.x;
                rect_scrollarea3.anchoredPosition = new Vector2(x3, 0);
                break;
        }
        #endregion
    }

    /// <summary>
    /// Fills shopPlayerPackageData with only the type-2 entries of GiftPackageData, and each call
    /// replaces the previous list.
    /// </summary>
    private void InitPlayerPackageData()
    {
        shopPlayerPackageData = new List<NewGiftInfo>();
        for (int i = 0; i < GameInfoManager.GiftPackageData.Count; i++)
        {
            if (GameInfoManager.GiftPackageData[i].type == 2)
            {
                shopPlayerPackageData.Add(GameInfoManager.GiftPackageData[i]);
            }
        }
    }

    #region 外部 内部事件EVENT

    /// <summary>
    /// POPCANVAS按钮点击响应
    /// </summary>
    /// <param name="_index"></param>
    public void PopShopLableButtonClick(int _index)
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        Init(_index);
        ShowButtonBg(_index);
    }

    private void ShowButtonBg(int _index)
    {
        // Hides all four highlights and then shows one, so _index must be between 0 and 3 or the
        // array access throws.
        button_Bg[0].gameObject.SetActive(false);
        button_Bg[1].gameObject.SetActive(false);
        button_Bg[2].gameObject.SetActive(false);
        button_Bg[3].gameObject.SetActive(false);

        button_Bg[_index].gameObject.SetActive(true);
    }

    #region 道具相关
    private void InitShopItemDataAds(NewItemInfo[] _data)
    {

        // The array is one longer than the input so a free-diamond entry (id -99, price 6) fits at
        // index 0, and the real items shift up by one.
        NewItemInfo[] newItemInfo = new NewItemInfo[_data.Length + 1];
        NewItemInfo item = new NewItemInfo();
        item.icon = "dm0";
        item.des = "快点领取，免费钻石";
        item.name = "钻石x6";
        item.price = 6;
        item.id = -99;
        newItemInfo[0] = item;
        for (int i = 0; i < _data.Length; i++)
        {
            newItemInfo[i + 1] = _data[i];
        }
        int number = newItemInfo.Length;
        if (go_shopItem == null)
        {
            go_shopItem = new Pop_ShopItem[number];
            RectTransform group_shopItem = add_shopItem.transform.GetComponent<RectTransform>();
            float x = group_shopItem.sizeDelta.x;
            // Vertical list height is 20 + 160 per entry; for example, 5 real items plus the ads
            // entry give 20 + 160 × 6 = 980.
            float y = SHOP_ITEM_X + SHOP_ITEM_WIDTH * newItemInfo.Length;
            group_shopItem.sizeDelta = new Vector2(x, y);
            for (int i = 0; i < go_shopItem.Length; i++)
            {
                GameObject go_child = GameObject.Instantiate(pfb_shopItem);

                go_shopItem[i] = go_child.GetComponent<Pop_ShopItem>();
                ToolFunc.AddChild(go_child.transform, add_shopItem);
                go_child.name = "Pfb_ShopItem" + i;
                go_shopItem[i].UpdateItem(newItemInfo[i], i);
                // Each cell is registered with its index, so ShopItemClick receives that index and
                // in the ads variant index 0 is the free entry.
                ToolFunc.setScrollRectItem(go_child, scrollRect_panel[SHOP_TYPE_ITEMS], i, ShopItemClick);
            }
        }
        else
        {
            // When the cells already exist, only the shared scroll-rect target is switched to this
            // tab.
            ToolFunc.staticSR = scrollRect_panel[SHOP_TYPE_ITEMS];
        }
    }
    private void InitShopItemData(NewItemInfo[] _data)
    {
        int number = _data.Length;
        if (go_shopItem == null)
        {
            go_shopItem = new Pop_ShopItem[number];
            RectTransform group_shopItem = add_shopItem.transform.GetComponent<RectTransform>();
            float x = group_shopItem.sizeDelta.x;
            float y = SHOP_ITEM_X + SHOP_ITEM_WIDTH * _data.Length;
            group_shopItem.sizeDelta = new Vector2(x, y);
            for (int i = 0; i < go_shopItem.Length; i++)
            {
                GameObject go_child = GameObject.Instantiate(pfb_shopItem);

                go_shopItem[i] = go_child.GetComponent<Pop_ShopItem>();
                ToolFunc.AddChild(go_child.transform, add_shopItem);
                go_child.name = "Pfb_ShopItem" + i;
                go_shopItem[i].UpdateItem(_data[i], i);
                ToolFunc.setScrollRectItem(go_child, scrollRect_panel[SHOP_TYPE_ITEMS], i, ShopItemClick);
            }
        }
        else
        {
            ToolFunc.staticSR = scrollRect_panel[SHOP_TYPE_ITEMS];
        }
    }
    public void ShopItemClick(int _index)
    {
        if (ToolFunc.canClick)
        {
           
        }
    }
    #endregion

    #region 特惠相关
    private void InitShopTehuiData(List<NewGiftInfo> _data)
    {
        int number = _data.Count;
        if (go_shopTehui == null)
        {
            go_shopTehui = new Pfb_ShopTehui[number];
            RectTransform group_shopTehui = add_shopTehui.transform.GetComponent<RectTransform>();
            float x = group_shopTehui.sizeDelta.x;
            float y = group_shopTehui.sizeDelta.y;
            group_shopTehui.sizeDelta = new Vector2(x, y);
            for (int i = 0; i < go_shopTehui.Length; i++)
            {
                GameObject go_child = GameObject.Instantiate(pfb_shopTehui);

                go_shopTehui[i] = go_child.GetComponent<Pfb_ShopTehui>();
                ToolFunc.AddChild(go_child.transform, add_shopTehui);
                go_child.name = "Pfb_ShopTehui" + i;
                go_shopTehui[i].Init(_data[i]);
                ToolFunc.setScrollRectItem(go_child, scrollRect_panel[SHOP_TYPE_TEHUI], i, ShopTehuiClick);
            }
        }
        else
        {
            ToolFunc.staticSR = scrollRect_panel[SHOP_TYPE_TEHUI];
        }
    }
    public void ShopTehuiClick(int _index)
    {
        if (ToolFunc.canClick)
        {

        }
    }
    #endregion

    #region 礼包相关
    private void InitShopPakcageData(List<NewGiftInfo> _data)
    {
        int number = _data.Count;
        if (go_shopPackage == null)
        {
            go_shopPackage = new Pfb_ShopPackage[number];
            RectTransform group_shopPackage = add_shopPackage.transform.GetComponent<RectTransform>();
            float y = group_shopPackage.sizeDelta.y;
            // Packages are laid out horizontally: width is 20 + 180 per entry, for example 4
            // packages give 740, and the height is kept.
            group_shopPackage.sizeDelta = new Vector2(SHOP_ITEM_X + 180 * number, y);
            for (int i = 0; i < go_shopPackage.Length; i++)
            {
                GameObject go_child = GameObject.Instantiate(pfb_shopPackage);

                go_shopPackage[i] = go_child.GetComponent<Pfb_ShopPackage>();
                ToolFunc.AddChild(go_child.transform, add_shopPackage);
                go_child.name = "Pfb_ShopPackage" + i;
                go_shopPackage[i].Init(_data[i]);
                ToolFunc.setScrollRectItem(go_child, scrollRect_panel[SHOP_TYPE_PACKAGE], i, ShopPackageClick);
            }
        }
        else
        {
            ToolFunc.staticSR = scrollRect_panel[SHOP_TYPE_PACKAGE];
        }
    }
    public void ShopPackageClick(int _index)
    {
        if (ToolFunc.canClick)
        {

        }
    }
    #endregion

    #region 钻石相关
    private void InitShopCoinDataAds(List<NewGiftInfo> _data)
    {
        List<NewGiftInfo> data = new List<NewGiftInfo>();
        NewGiftInfo item = new NewGiftInfo();
        item.id = -99;
        item.info = "快点领取，免费钻石";
        item.icon = "dm0";
        item.name = "钻石x6";
        // priceType 5 marks the free-diamond entry, which has no price set.
        item.priceType = 5;
        data.Add(item);
        for (int i = 0; i < _data.Count; i++)
        {
            data.Add(_data[i]);
        }
        int number = data.Count;
        if (go_shopCoin == null)
        {
            go_shopCoin = new Pfb_ShopCoin[number];
            RectTransform group_shopCoin = add_shopCoin.transform.GetComponent<RectTransform>();
            float x = group_shopCoin.sizeDelta.x;
            // Coins sit two per row, so rows are rounded up; for example, 5 entries give 3 rows
            // and a height of 5 + 255 × 3 = 770.
            int rows = number % 2 == 0 ? number / 2 : number / 2 + 1;
            float y = 5 + 255 * rows;
            group_shopCoin.sizeDelta = new Vector2(x, y);
            for (int j = 0; j < go_shopCoin.Length; j++)
            {
                GameObject go_child = GameObject.Instantiate(pfb_shopCoin);

                go_shopCoin[j] = go_child.GetComponent<Pfb_ShopCoin>();
                ToolFunc.AddChild(go_child.transform, add_shopCoin);
                go_child.name = "Pfb_ShopCoin" + j;
                go_shopCoin[j].Init(data[j]);
                ToolFunc.setScrollRectItem(go_child, scrollRect_panel[SHOP_TYPE_COIN], j, ShopCoinClick);
            }
        }
        else
        {
            ToolFunc.staticSR = scrollRect_panel[SHOP_TYPE_COIN];
        }
    }

    private void InitShopCoinData(List<NewGiftInfo> _data)
    {
        int number = _data.Count;
        if (go_shopCoin == null)
        {
            go_shopCoin = new Pfb_ShopCoin[number];
            RectTransform group_shopCoin = add_shopCoin.transform.GetComponent<RectTransform>();
            float x = group_shopCoin.sizeDelta.x;
            int rows = number % 2 == 0 ? number / 2 : number / 2 + 1;
            float y = 5 + 255 * rows;
            group_shopCoin.sizeDelta = new Vector2(x, y);
            for (int j = 0; j < go_shopCoin.Length; j++)
            {
                GameObject go_child = GameObject.Instantiate(pfb_shopCoin);

                go_shopCoin[j] = go_child.GetComponent<Pfb_ShopCoin>();
                ToolFunc.AddChild(go_child.transform, add_shopCoin);
                go_child.name = "Pfb_ShopCoin" + j;
                go_shopCoin[j].Init(_data[j]);
                ToolFunc.setScrollRectItem(go_child, scrollRect_panel[SHOP_TYPE_COIN], j, ShopCoinClick);
            }
        }
        else
        {
            ToolFunc.staticSR = scrollRect_panel[SHOP_TYPE_COIN];
        }
    }
    public void ShopCoinClick(int _index)
    {
        if (ToolFunc.canClick)
        {

        }
    }
    #endregion
    /// <summary>
    /// 关闭所有面板
    /// </summary>
    public void CloseAllPanel()
    {
        // The loop runs over button_lable.Length but indexes scrollRect_panel, so scrollRect_panel
        // needs at least as many entries as there are label buttons.
        for (int i = 0; i < button_lable.Length; i++)
        {
            scrollRect_panel[i].gameObject.SetActive(false);
        }
    }

    public void OnClick_restore()
    {
        CommnSdk.instance.restore();
    }
   
    public void OnClick_Back()
    {
        gameObject.SetActive(false);
        Main.instance.obj_topBar.ShowInPanel(false);
        Main.instance.ShowPanelMainMenu();
        // Reads a per-user counter that defaults to 1, and the extra gift popup appears only when
        // it is a multiple of 3 (3, 6, 9…). This method never changes the counter.
        int shopShown = PlayerPrefs.GetInt(Panel_Login.userId + "_shopSigle", 1);
        if (shopShown%3 == 0)
        {
            Main.instance.ShowSigileGift();
        }
    }
    public void EveryDayGetClick()
    {
        // Opens the package popup for gift id 23.
        PackageManager.instance.ShowPopPackage(23);
    }
    public void PopShopToPackage()
    {
        // Only sets the flag; Awake resets it to false.
        isToPakcage = true;
    }
    public void PopShopCloseEvent()
    {
        gameObject.SetActive(false);
        Main.instance.ShowPanelMainMenu();
    }
    #endregion
}
