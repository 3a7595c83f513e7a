/*
 * Drives one video tile in the collection list. Init sets the lock overlay, name and price, and
 * SetImage loads the thumbnail from a local file. Play builds a minimal story-video record from
 * the tile's url, stage, name and text, then opens Main's movie panel and hides the list, main
 * menu and top bar. Buying follows the same confirm, balance check, and sync-or-local paths as the
 * photo and voice tiles, re-running Init once the item is unlocked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Prefab_VideoScript : MonoBehaviour
{
    public Image image_Load;
    public Image image_Play;
    public Image image_bottom;
    public Text text_VideoName;
    public Image image_Mask;
    public Image image_Lock;
    public Image image_Coin;
    public Text text_Coin;

    /// <summary>
    /// False while LoadIcon reads the thumbnail; true once the sprite is assigned.
    /// </summary>
    public bool loadImageOK;

    private string iconSavePath;
    private Sprite spr_img;
    private int unLockPrice;

    PlayerZhenCangUIData curPlayerZhenCangUIData;
    int curGirlId;
    /// <summary>
    /// Unlike the photo tile, name, price and unLockPrice are set in both branches. The play icon
    /// appears only when the item is unlocked.
    /// </summary>
    public void Init(PlayerZhenCangUIData pzcud, int girlId)
    {
        curGirlId = girlId;
        // When locked, the thumbnail, bottom bar and name stay visible, play is hidden and the
        // lock overlay is shown.
        if (pzcud.isLock)
        {
            image_Load.gameObject.SetActive(true);
            image_Play.gameObject.SetActive(false);
            image_bottom.gameObject.SetActive(true);
            text_VideoName .gameObject.SetActive(true);
            image_Mask.gameObject.SetActive(true);
            image_Lock.gameObject.SetActive(true);
            image_Coin .gameObject.SetActive(true);
            text_Coin.gameObject.SetActive(true);
        }
        else
        {
            image_Load.gameObject.SetActive(true);
            image_Play.gameObject.SetActive(true);
            image_bottom.gameObject.SetActive(true);
            text_VideoName .gameObject.SetActive(true);
            image_Mask.gameObject.SetActive(false);
            image_Lock.gameObject.SetActive(false);
            image_Coin.gameObject.SetActive(false);
            text_Coin.gameObject.SetActive(false);
        }

        text_VideoName.text = pzcud.text;
        text_Coin.text = pzcud.price.ToString();
        unLockPrice = pzcud.price;

        curPlayerZhenCangUIData = pzcud;
    }

    public void SetImage(string _savePath)
    {
        iconSavePath = _savePath;
        Debug.Log("_savePath " + _savePath);
        StartCoroutine(LoadIcon());
    }

    IEnumerator LoadIcon()
    {
        loadImageOK = false;
        WWW www = new WWW("file://" + iconSavePath);
        
        while (!www.isDone)
        {
            yield return 0;
        }
        Texture2D newTexture = www.texture;
        spr_img = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero);
        image_Load.overrideSprite = spr_img;
        loadImageOK = true;
        Debug.Log("LoadPhotoListIcon end " + loadImageOK);
    }

    /// <summary>
    /// Only url, stage, name and title come from the tile. type is 1, canPlay is false and every
    /// other field is empty or zero. The panel is opened in MOVIE_TYPE_2 mode.
    /// </summary>
    public void OnClick_Play()
    {
        Debug.Log("点击play");

        NewStoryVideoInfo phVideoInfo = new NewStoryVideoInfo();

        phVideoInfo.id = 0;
        phVideoInfo.nextName = string.Empty;
        phVideoInfo.text = string.Empty;
        phVideoInfo.choice = string.Empty;
        phVideoInfo.branch = string.Empty;
        phVideoInfo.dialog = string.Empty;
        phVideoInfo.price = 0;
        phVideoInfo.url = curPlayerZhenCangUIData.url;
        phVideoInfo.stage = curPlayerZhenCangUIData.stage;
        phVideoInfo.name = curPlayerZhenCangUIData.name;
        phVideoInfo.title = curPlayerZhenCangUIData.text;
        phVideoInfo.type = 1;
        phVideoInfo.girlId = 0;
        phVideoInfo.item = 0;
        phVideoInfo.time = 0;
        phVideoInfo.canPlay = false;
        Main.instance.ShowPanelMovie(phVideoInfo, Panel_Movie.MOVIE_TYPE_2);

        // These three are hidden after the movie panel is shown; this method does not show them
        // again.
        Main.instance.panel_zhenCangList.gameObject.SetActive(false);
        Main.instance.panel_newMainMenu.gameObject.SetActive(false);
        Main.instance.obj_topBar.gameObject.SetActive(false);
    }

    public void OnClick_Buy()
    {
        PopUpManager.instance.ShowPopUp("解锁", "解锁视频需要花费<color=#f1b741>" + unLockPrice + "</color>钻石，是否继续？", OnYes, OnNo, false);
    }

    /// <summary>
    /// Needs at least unLockPrice diamonds. The sync path leaves the balance to PlayerManager. The
    /// local path deducts the price and marks the item in the collection data before sending
    /// SelfInfo.
    /// </summary>
    void OnYes()
    {
        if (PlayerManager.Instance.playerData.diamond >= unLockPrice)
        {
            if (CommnSdk.syncPlayerInfo)
            {
                PlayerManager.Instance.netCallback = new PlayerManager.DelegateNetSuccessCallBack(OnBuyItemComplete);

                string _tmpMsg = string.Empty;
                // This uses the same "id|girlId" format and SyncPlayerCmd.unlockvoicelist command
                // as the photo and voice tiles.
                _tmpMsg = curPlayerZhenCangUIData.id + "|" + curGirlId;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.unlockvoicelist, _tmpMsg, PlayerManager.Instance.updatePlayerInfo);
            }
            else
            {
                PlayerManager.Instance.playerData.diamond -= unLockPrice;
                ToolFunc.UpdateZhenCangData(curPlayerZhenCangUIData.id, curGirlId, true);
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyItemComplete);
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_DIAMOND);
        }
    }

    void OnNo()
    {
        Debug.Log("ClickNO");
    }

    /// <summary>
    /// Called through PlayerManager.netCallback on the sync path. It unlocks without checking any
    /// reply code.
    /// </summary>
    void OnBuyItemComplete()
    {
        Main.instance.UpdateTopBar();

        curPlayerZhenCangUIData.isLock = false;
        Init(curPlayerZhenCangUIData, curGirlId);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
    }
    /// <summary>
    /// The reply to ChangePlayerInfo on the local path; a non-zero header code leaves the tile
    /// unchanged and silent.
    /// </summary>
    void OnBuyItemComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            // A data value of 0 is the only result treated as success; header code 0 alone does
            // not unlock.
            if (resp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.UpdateTopBar();

                curPlayerZhenCangUIData.isLock = false;
                Init(curPlayerZhenCangUIData, curGirlId);
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
    }


}
