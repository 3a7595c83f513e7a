/*
 * Drives one photo tile in the collection list. Init shows or hides the lock overlay and price,
 * and SetImage loads the tile's thumbnail from a local file. Buying confirms through a popup,
 * checks the diamond balance, and then either sends an "id|girlId" sync command or deducts
 * diamonds locally and sends the whole player info. Either success path clears isLock and re-runs
 * Init. Play downloads the full photo into persistentDataPath and hands the loaded sprite to
 * Main's photo panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Prefab_PhotoScript : MonoBehaviour
{
    public Image image_Load;
    public Image image_Mask;
    public Image image_Lock;
    public Image image_Coin;
    public Text text_CoinNum;

    /// <summary>
    /// False while LoadIcon reads the thumbnail; true once the sprite is assigned.
    /// </summary>
    public bool loadImageOK;
    Sprite spr_img;

    private string iconSavePath;
    private int unLockPrice;
    private int curGirlId;
    private PlayerZhenCangUIData curPzcud;

    private DownFile _downFile;

    public void Init(PlayerZhenCangUIData pzcud, int girlId)
    {
        if (pzcud.isLock)
        {
            image_Mask.gameObject.SetActive(true);
            image_Lock.gameObject.SetActive(true);
            image_Coin .gameObject.SetActive(true);
            text_CoinNum.gameObject.SetActive(true);
            // The price is stored only in the locked branch, so unLockPrice keeps its previous
            // value when an unlocked item is shown.
            unLockPrice = pzcud.price;
            text_CoinNum.text = unLockPrice.ToString();
        }
        else
        {
            image_Mask.gameObject.SetActive(false);
            image_Lock.gameObject.SetActive(false);
            image_Coin.gameObject.SetActive(false);
            text_CoinNum.gameObject.SetActive(false);
        }
        // These are kept so the buy callbacks can re-run Init and build the "id|girlId" unlock
        // message.
        curGirlId = girlId;
        curPzcud = pzcud;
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
        // The sprite covers the whole texture, with its pivot at the bottom-left corner
        // (Vector2.zero).
        spr_img = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero);
        image_Load.overrideSprite = spr_img;
        loadImageOK = true;
        Debug.Log("LoadPhotoListIcon end " + loadImageOK);
    }

    public void OnClick_Play()
    {
        DownLoadPhoto(curPzcud);
    }

    public void OnClick_Buy()
    {
        PopUpManager.instance.ShowPopUp("解锁", "解锁照片需要花费<color=#f1b741>" + unLockPrice + "</color>钻石，是否继续？", OnYes, OnNo, false);
    }

    /// <summary>
    /// There are two purchase paths. When CommnSdk.syncPlayerInfo is set, PlayerManager gets the
    /// parameterless OnBuyItemComplete and the unlock is sent as a command. Otherwise diamonds are
    /// deducted and the collection data is updated locally, then SelfInfo is sent and the
    /// two-argument overload handles the reply.
    /// </summary>
    void OnYes()
    {
        if (PlayerManager.Instance.playerData.diamond >= unLockPrice)
        {
            if (CommnSdk.syncPlayerInfo)
            {
                PlayerManager.Instance.netCallback = new PlayerManager.DelegateNetSuccessCallBack(OnBuyItemComplete);

                string _tmpMsg = string.Empty;
                _tmpMsg = curPzcud.id + "|" + curGirlId;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.unlockvoicelist, _tmpMsg, PlayerManager.Instance.updatePlayerInfo);
            }
            else
            {
                // The balance is reduced before the request is sent; the reply handler does not
                // change it.
                PlayerManager.Instance.playerData.diamond -= unLockPrice;
                ToolFunc.UpdateZhenCangData(curPzcud.id, curGirlId, true);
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

    void OnBuyItemComplete()
    {
        Main.instance.UpdateTopBar();

        curPzcud.isLock = false;
        Init(curPzcud, curGirlId);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
    }
    /// <summary>
    /// Unlocks only when both header.code and the reply's data are 0; any other result leaves the
    /// item locked and shows nothing.
    /// </summary>
    void OnBuyItemComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                // The header's server time goes to DateTimeUtils before the top bar is refreshed.
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.UpdateTopBar();

                curPzcud.isLock = false;
                Init(curPzcud, curGirlId);
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
    }

    /// <summary>
    /// Builds the remote location "/url/stage/name.jpg" under Config.downLoadURL and hands it to
    /// DownManager. OnDownOneComplete loads the result.
    /// </summary>
    public void DownLoadPhoto(PlayerZhenCangUIData pzcud)
    {
        _downFile = new DownFile();
        _downFile.downIndex = 0;
        _downFile.downUrl = Config.downLoadURL;

        _downFile.downFolder = "/" + pzcud.url + "/" + pzcud.stage;
        _downFile.downFileName = pzcud.name + ".jpg";

        DownManager.instance.InitDown(_downFile.downUrl, _downFile.downFolder, _downFile.downFileName, OnDown, OnDownOneComplete, false);
    }

    void OnDown(string _s, float _f)
    {
        Debug.Log("_s:" + _s + "_f:" + _f);
    }

    void OnDownOneComplete()
    {
        string _loadPath = string.Empty;
        // The local path mirrors the remote folder under persistentDataPath. For example, url "a",
        // stage "b" and name "c" give persistentDataPath + "/a/b/c.jpg".
        _loadPath = Application.persistentDataPath + _downFile.downFolder + "/" + _downFile.downFileName;
        StartCoroutine(LoadIcon(_loadPath));
    }

    /// <summary>
    /// This path overload leaves loadImageOK alone and sends the sprite to Main's photo panel
    /// instead of this tile's image.
    /// </summary>
    IEnumerator LoadIcon(string path)
    {
        WWW www = new WWW("file://" + path);

        while (!www.isDone)
        {
            yield return 0;
        }
        Texture2D newTexture = www.texture;
        Sprite s = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero);

        Main.instance.ShowPanelShowPhoto(s);
    }

}
