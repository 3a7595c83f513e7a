/*
 * Drives one entry in a video list: it shows the title, price and lock state, loads a thumbnail
 * from a local file, plays the video and handles buying it. InitData must run first, because every
 * other method reads the stored player and video records. There are two purchase paths. When
 * CommnSdk.syncPlayerInfo is set, the purchase goes out as a sync command and the parameterless
 * OnBuyItemComplete finishes the UI. Otherwise money is deducted and the video unlocked locally,
 * and the server reply reaches the (Header, string) overload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Pfb_Movie_Thumbnail : MonoBehaviour {
    public Image img_icon;
    public Button btn_play;
    public Image img_lock;
    public Text text_moviePrice;
    public Text text_movieName;
    public Material myMaterial;
    public GameObject FX_Parent;
    public GameObject FX_UnLock;

    int index;
    private string iconSavePath;

    private PlayerVideoItemData playerVideo;
    private NewStoryVideoInfo VideoData;

    public bool loadImageOK = false;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void InitData(PlayerVideoItemData _playerData, NewStoryVideoInfo _videoData, int _index) {
        playerVideo = _playerData;
        VideoData = _videoData;
        index = _index;
        text_movieName.text = "" + VideoData.title;
        text_moviePrice.text = "" + VideoData.price;
        // States 0 and 1 count as locked: the icon gets myMaterial, play is hidden and the lock is
        // shown. Any other state, such as the 2 set after buying, is playable.
        if (playerVideo.State == 0 || playerVideo.State == 1) {
            img_icon.material = myMaterial;
            btn_play.gameObject.SetActive(false);
            img_lock.gameObject.SetActive(true);
        } else {
            img_icon.material = null;
            btn_play.gameObject.SetActive(true);
            img_lock.gameObject.SetActive(false);
        }
    }

    public void SetImage(string _savePath) {
        iconSavePath = _savePath;
        StartCoroutine(LoadIcon());
    }

    public void SetDownNum(string _s) {
    }

    IEnumerator LoadIcon() {
        Debug.Log("LoadIcon " + iconSavePath);
        loadImageOK = false;
        WWW www = new WWW("file://" + iconSavePath);
        yield return www;

        Texture2D newTexture = www.texture;
        www.Dispose();
        if (newTexture != null) {
            img_icon.sprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero);
            // Only state 0 reapplies myMaterial after the sprite changes.
            if (playerVideo.State == 0) {
                img_icon.material = myMaterial;
            }
            loadImageOK = true;
        }
    }

    public void OnClick_Play() {
        // Advances the tutorial when it is at one specific main-progress step. This runs before
        // the canClick check, so it happens even when clicks are blocked.
        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 110) {
            Main.instance.gameSubProgress = 1;
            Main.instance.panel_introduce.Event_PointerClick();
        }
        if (!ToolFunc.canClick) {
            return;
        }
        Debug.Log("OnClick_Play " + VideoData.name);
        Main.instance.panel_movieList.gameObject.SetActive(false);
        Main.instance.ShowPanelMovie(VideoData, Panel_Movie.MOVIE_TYPE_3);
    }

    public void OnClick_Buy() {
        Debug.Log("OnClick_Buy");
        PopUpManager.instance.ShowPopUp("解锁", "解锁视频需要花费<color=#f1b741>" + VideoData.price + "</color>金币，是否继续？", OnYes, OnNo, false);
    }

    public void OnYes() {
        // The price check comes before either path, so an unaffordable purchase only shows a
        // warning.
        if (PlayerManager.Instance.SelfInfo.money >= VideoData.price) {
            if (CommnSdk.syncPlayerInfo) {
                // The sync path stores the completion callback on PlayerManager, and the unlock
                // effect and UI update come later from the parameterless OnBuyItemComplete.
                PlayerManager.Instance.netCallback = OnBuyItemComplete;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.buyvideo, VideoData.id + "", PlayerManager.Instance.updatePlayerInfo);
            } else {
                PlayerManager.Instance.SelfInfo.money -= VideoData.price;
                ChangePlayerVideoState(VideoData);
                // Clears earlier effects, then spawns an unlock effect that destroys itself after
                // the particle system's length.
                ToolFunc.RemoveAllChild(FX_Parent.transform);
                float fparticle_length = ToolFunc.ParticleSystemLength(FX_UnLock.transform);

                GameObject article_instance_particle = GameObject.Instantiate(FX_UnLock);
                article_instance_particle.transform.parent = FX_Parent.transform;
                article_instance_particle.transform.localPosition = Vector3.zero;
                article_instance_particle.transform.localScale = Vector3.one;
                Destroy(article_instance_particle, fparticle_length);
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyItemComplete);
            }

        } else {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_MONEY);
        }
    }

    public void OnNo() {

    }

    /// <summary>
    /// Finishes a sync-path purchase: plays the unlock effect, refreshes the top bar and switches
    /// the thumbnail to its playable look.
    /// </summary>
    private void OnBuyItemComplete() {
        ToolFunc.RemoveAllChild(FX_Parent.transform);
        float fparticle_length = ToolFunc.ParticleSystemLength(FX_UnLock.transform);

        GameObject article_instance_particle = GameObject.Instantiate(FX_UnLock);
        article_instance_particle.transform.parent = FX_Parent.transform;
        article_instance_particle.transform.localPosition = Vector3.zero;
        article_instance_particle.transform.localScale = Vector3.one;
        Destroy(article_instance_particle, fparticle_length);
        Main.instance.UpdateTopBar();
        img_lock.gameObject.SetActive(false);
        img_icon.material = null;
        btn_play.gameObject.SetActive(true);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
    }

    void OnBuyItemComplete(Header header, string s) {
        // Only a reply with header code 0 and response data 0 updates the UI.
        if (header.code == 0) {
            ChangePlayerInfoResp _r = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (_r.data == 0) {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.UpdateTopBar();
                img_lock.gameObject.SetActive(false);
                img_icon.material = null;
                btn_play.gameObject.SetActive(true);
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
    }

    private void ChangePlayerVideoState(NewStoryVideoInfo nsvi) {
        List<PlayerVideoItemData> plist = PlayerManager.Instance.playerData.playerVideo;
        if (plist != null && plist.Count > 0) {
            for (int i = 0; i < plist.Count; i++) {
                // Matches on both girl ID and video name, so every entry with that pair is set to
                // state 2.
                if (plist[i].girlID == nsvi.girlId && plist[i].videoName.ToString().Equals(nsvi.name)) {
                    plist[i].State = 2; //判断状态为已解锁
                    PlayerManager.Instance.playerData.playerVideo = plist;
                }
            }
        }
    }
}
