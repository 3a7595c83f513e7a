/*
 * Displays one photo album entry: its title, a day label built from the album level, a download
 * text and a thumbnail loaded from a local file. Clicking opens the photo panel for the album's
 * ID. SetScaleDown enlarges the background to 105% and SetScaleUp restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Pfb_PhotoList_Item : MonoBehaviour {
    public Image img_bg;
    public Image img_icon;
    public Text text_photoListName;
    public Text text_day;
    public Text text_downNum;

    int index;
    private string iconSavePath;

    private PlayerPhotoListData playerPhotoList;
    private NewPhotoListInfo photoData;

    public bool loadImageOK = false;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void InitData(PlayerPhotoListData _playerData, NewPhotoListInfo _photoData, int _index) {
        playerPhotoList = _playerData;
        photoData = _photoData;
        index = _index;
        text_photoListName.text = _photoData.title;
        // The level goes between two fixed text parts: level 3 gives DAY_INFO[0] + 3 +
        // DAY_INFO[1].
        text_day.text = StaticText.DAY_INFO[0] + _photoData.level + StaticText.DAY_INFO[1];
    }

    public void SetImage(string _savePath) {
        iconSavePath = _savePath;
        StartCoroutine(LoadIcon());
    }

    public void SetDownNum(string _s) {
        text_downNum.text = _s;
    }

    IEnumerator LoadIcon() {
        Debug.Log("LoadPhotoListIcon " + index + " " + iconSavePath);
        loadImageOK = false;
        WWW www = new WWW("file://" + iconSavePath);

        // Polls each frame until the file load finishes. loadImageOK stays false until the sprite
        // is assigned, so callers can check it to know when the thumbnail is ready.
        while ( !www.isDone ) {
            yield return 0;
        }
        
        Texture2D newTexture = www.texture;
        img_icon.overrideSprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero);
        loadImageOK = true;
        Debug.Log("LoadPhotoListIcon end " + loadImageOK);
    }

    public void OnClick_Play() {
        Debug.Log("Pfb_PhotoList_Item OnClick_Play " + playerPhotoList.photoListID);
        Main.instance.ShowPanelPhoto(playerPhotoList.photoListID);
    }

    public void SetScaleDown() {
        RectTransform rt = img_bg.transform.GetComponent<RectTransform>();
        rt.localScale = new Vector3(1.05f,1.05f,1.05f);
    }

    public void SetScaleUp() {
        RectTransform rt = img_bg.transform.GetComponent<RectTransform>();
        rt.localScale = new Vector3(1, 1, 1);
    }
}
