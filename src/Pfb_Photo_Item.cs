/*
 * Represents one photo inside an album. It shows the photo's price, a lock overlay and tinted
 * material while locked, and a thumbnail loaded from disk. InitData records the album and photo
 * indexes, and OnYes later uses them to mark the matching entry in PlayerManager's photo lists as
 * unlocked. Buying deducts money locally, shows the spend on the top bar and sends the player
 * info. The server reply then clears the lock in the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Pfb_Photo_Item : MonoBehaviour {
    public Image img_icon;
    public Image img_lock;
    public Text text_moviePrice;
    public Material myMaterial;

    int playerPhotoListIndex;
    int playerPhotoIndex;
    private string iconSavePath;

    private PlayerPhotoData playerPhoto;
    private NewPhotoInfo photoData;

    private Sprite spr_img;

    public bool loadImageOK = false;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void InitData(PlayerPhotoData _playerData, NewPhotoInfo _photoData, int _photoListIndex, int _photoIndex) {
        playerPhoto = _playerData;
        photoData = _photoData;
        playerPhotoListIndex = _photoListIndex;
        playerPhotoIndex = _photoIndex;
        text_moviePrice.text = "" + photoData.price;
        if (playerPhoto.isUnLock) {
            img_icon.material = null;
            img_lock.gameObject.SetActive(false);
        } else {
            img_icon.material = myMaterial;
            img_lock.gameObject.SetActive(true);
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

        while ( !www.isDone ) {
            yield return 0;
        }
        Texture2D newTexture = www.texture;
        www.Dispose();
        // The sprite is kept in spr_img so OnClick_Play can show the full photo. Until loading
        // finishes it is null, and a click shows nothing.
        spr_img = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero);
        img_icon.overrideSprite = spr_img;
        // Locked photos get myMaterial again once the sprite is set.
        if (!playerPhoto.isUnLock) {
            img_icon.material = myMaterial;
        }
        loadImageOK = true;
    }

    public void OnClick_Play() {
        Debug.Log("" + photoData.id);
        if (spr_img != null) {
            Main.instance.ShowPanelShowPhoto(spr_img);
        }
        // Advances the tutorial at one specific main-progress step after the photo is opened.
        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 45) {
            Main.instance.panel_introduce.Event_PointerClick();
        }
    }

    public void OnClick_Buy() {
        Debug.Log("OnClick_Buy");
        PopUpManager.instance.ShowPopUp("解锁", "解锁照片需要花费<color=#f1b741>" + photoData.price + "</color>金币，是否继续？", OnYes, OnNo, false);
    }

    private void OnYes() {
        if (PlayerManager.Instance.SelfInfo.money >= photoData.price) {
            // The top bar is made visible before ShowMoneyEffect so the negative amount appears on
            // it: a price of 50 shows -50.
            Main.instance.obj_topBar.gameObject.SetActive(true);
            PlayerManager.Instance.SelfInfo.money -= photoData.price;
            Main.instance.obj_topBar.ShowMoneyEffect(-photoData.price);
            // Unlocks the photo locally before the server reply arrives, using the indexes stored
            // by InitData.
            PlayerManager.Instance.playerData.playerPhotoList[playerPhotoListIndex].photoData[playerPhotoIndex].isUnLock = true;
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyItemComplete);
        } else {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_MONEY);
        }
    }

    private void OnNo() {

    }

    void OnBuyItemComplete(Header header, string s) {
        // The lock is removed from the UI only when the header code and the response data are both
        // 0.
        if (header.code == 0) {
            ChangePlayerInfoResp _r = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (_r.data == 0) {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.UpdateTopBar();
                img_lock.gameObject.SetActive(false);
                img_icon.material = null;
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_BUY_OK);
            }
        }
    }
}
