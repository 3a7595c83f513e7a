/*
 * Drives one voice tile in the collection list. Init sets the lock overlay and the
 * play/stop/loading icons, and SetImage loads the cover from a local file. Play first stops every
 * voice tile under the voice scroll content. It then plays name.mp3 from persistentDataPath if it
 * is there, or downloads it and plays it when the download completes. Buying follows the same
 * confirm, balance check, and sync-or-local paths as the photo and video tiles, re-running Init
 * once the item is unlocked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class Prefab_VoiceScript : MonoBehaviour
{
    public Image image_Cover;
    public Image image_Pan;
    public Image image_Play;
    public Image image_Stop;
    public Image image_Mask;
    public Image image_Lock;
    public Image image_Coin;
    public Text text_CoinValue;
    public GameObject Image_Loading;

    /// <summary>
    /// False while LoadIcon reads the cover; true once the sprite is assigned.
    /// </summary>
    public bool loadImageOK;

    private string iconSavePath;
    private Sprite spr_img;
    private int unLockPrice;

    private PlayerZhenCangUIData curPzcud;
    private int curGirlId;
    /// <summary>
    /// Set by IsHaveVoice as a side effect; OnClick_Play reads it right after that check.
    /// </summary>
    private string voicePath;
    /// <summary>
    /// Kept between DownLoadSound and OnDownOneComplete so the local path can be rebuilt.
    /// </summary>
    private DownFile downSoundFile;

    private void Update()
    {
    }

    /// <summary>
    /// When locked, only the cover and lock overlay show. When unlocked, the cover, pan and play
    /// show. Stop stays hidden in both cases.
    /// </summary>
    public void Init(PlayerZhenCangUIData pzcud, int girlId)
    {
        curGirlId = girlId;
        if (pzcud.isLock)
        {
            image_Cover.gameObject.SetActive(true);
            image_Pan.gameObject.SetActive(false);
            image_Play.gameObject.SetActive(false);
            image_Stop.gameObject.SetActive(false);
            image_Mask.gameObject.SetActive(true);
            image_Lock.gameObject.SetActive(true);
            image_Coin.gameObject.SetActive(true);
            text_CoinValue.gameObject.SetActive(true);
        }
        else
        {
            image_Cover.gameObject.SetActive(true);
            image_Pan.gameObject.SetActive(true);
            image_Play.gameObject.SetActive(true);
            image_Stop.gameObject.SetActive(false);
            image_Mask.gameObject.SetActive(false);
            image_Lock.gameObject.SetActive(false);
            image_Coin.gameObject.SetActive(false);
            text_CoinValue.gameObject.SetActive(false);
        }
        // The loading spinner is hidden on every Init, including the re-Init after an unlock.
        Image_Loading.SetActive(false);
        unLockPrice = pzcud.price;
        text_CoinValue.text = pzcud.price.ToString();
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
        spr_img = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero);
        image_Cover.overrideSprite = spr_img;
        loadImageOK = true;
        Debug.Log("LoadPhotoListIcon end " + loadImageOK);
    }

    /// <summary>
    /// Order matters. StopOtherVoice runs first and resets this tile too. IsHaveVoice must then run
    /// before LoadSound, because it fills voicePath.
    /// </summary>
    public void OnClick_Play()
    {
        StopOtherVoice();
        Debug.Log("点击play,下载音频文件");
        if (IsHaveVoice())
        {
            Debug.Log("存在音频文件");
            StartCoroutine(LoadSound(voicePath));
        }
        else
        {
            Debug.Log("不存在音频文件");
            Image_Loading.SetActive(true);
            DownLoadSound();
        }
    }
    /// <summary>
    /// Builds persistentDataPath + "/url/stage/" + "/" + "name.mp3" and returns true only if that
    /// file exists.
    /// </summary>
    bool IsHaveVoice()
    {
        string _loadPath = string.Empty;
        string _loadPath2 = "/" + curPzcud.url + "/" + curPzcud.stage + "/";
        string _loadPath3 = curPzcud.name + ".mp3";
        _loadPath = Application.persistentDataPath + _loadPath2 + "/" + _loadPath3;
        voicePath = _loadPath;
        if (!File.Exists(_loadPath))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// StopOtherVoice also calls this on every voice tile. It sets the icons back to play and calls
    /// SoundManager.StopDownSound.
    /// </summary>
    public void OnClick_Stop()
    {
        Debug.Log("点击停止，停止下载音频文件");
        image_Play.gameObject.SetActive(true);
        image_Stop.gameObject.SetActive(false);
        SoundManager.instance.StopDownSound();
    }

    public void OnClick_Buy()
    {
        PopUpManager.instance.ShowPopUp("解锁", "解锁音频需要花费<color=#f1b741>" + unLockPrice + "</color>钻石，是否继续？", OnYes, OnNo, false);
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
                _tmpMsg = curPzcud.id + "|" + curGirlId;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.unlockvoicelist, _tmpMsg, PlayerManager.Instance.updatePlayerInfo);
            }
            else
            {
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

    /// <summary>
    /// Called through PlayerManager.netCallback on the sync path. It unlocks without checking any
    /// reply code.
    /// </summary>
    void OnBuyItemComplete()
    {
        Main.instance.UpdateTopBar();

        curPzcud.isLock = false;
        Init(curPzcud, curGirlId);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
    }
    /// <summary>
    /// Unlocks only when both header.code and the reply's data are 0; any other result leaves the
    /// tile unchanged and silent.
    /// </summary>
    void OnBuyItemComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.UpdateTopBar();

                curPzcud.isLock = false;
                Init(curPzcud, curGirlId);
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
    }
    /// <summary>
    /// Remote location is folder "/url/stage" and file "name.mp3" under Config.downLoadURL. The
    /// spinner shown by OnClick_Play stays up until LoadSound finishes.
    /// </summary>
    void DownLoadSound()
    {
        downSoundFile = new DownFile();
        downSoundFile.downIndex = 0;
        downSoundFile.downUrl = Config.downLoadURL;

        downSoundFile.downFolder = "/" + curPzcud.url + "/" + curPzcud.stage;
        downSoundFile.downFileName = curPzcud.name + ".mp3";
        DownManager.instance.InitDown(downSoundFile.downUrl, downSoundFile.downFolder, downSoundFile.downFileName, OnDown, OnDownOneComplete, false);
    }

    void OnDown(string _s, float _f)
    {
    }

    /// <summary>
    /// Joins persistentDataPath, folder and file name. For example, url "a", stage "b" and name "c"
    /// give persistentDataPath + "/a/b/c.mp3".
    /// </summary>
    void OnDownOneComplete()
    {
        string _loadPath = string.Empty;
        _loadPath = Application.persistentDataPath + downSoundFile.downFolder + "/" + downSoundFile.downFileName;
        StartCoroutine(LoadSound(_loadPath));
    }
    /// <summary>
    /// Once the file is read, it plays the clip through SoundManager, hides the loading spinner and
    /// swaps the play icon for stop. It is reached both from a cached file and after a download.
    /// </summary>
    IEnumerator LoadSound(string _savePath)
    {
        Debug.Log("LoadSound " + _savePath);
        WWW www = new WWW("file://" + _savePath);
        while (!www.isDone)
        {
            yield return 0;
        }
        SoundManager.instance.PlayDownSound(www.GetAudioClip());
        Image_Loading.SetActive(false);
        image_Play.gameObject.SetActive(false);
        image_Stop.gameObject.SetActive(true);
    }

    /// <summary>
    /// Searches the voice scroll content for every Prefab_VoiceScript, this tile included, and
    /// calls OnClick_Stop on each one before a new clip starts.
    /// </summary>
    private void StopOtherVoice()
    {
        Prefab_VoiceScript[] _voiceScripts = Main.instance.panel_zhenCangList.ScrollView_Voice_Content.gameObject.GetComponentsInChildren<Prefab_VoiceScript>();
        if (_voiceScripts != null && _voiceScripts.Length > 0)
        {
            for (int i = 0; i < _voiceScripts.Length; i++)
            {
                _voiceScripts[i].OnClick_Stop();
            }
        }
    }
}
