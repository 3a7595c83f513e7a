/*
 * Shows received items in a horizontal row with an OK button and a win sound. InitGetItemData
 * destroys the old row and builds one prefab item per entry. OK sets the Animator's
 * PopGetItemState to 1, and PopGetItemCloseEvent runs the OK callback once and deactivates the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Pop_GetItem : MonoBehaviour {
  //Animator
  public Button button_OK;

  private Animator anim_pop_mailContent;
  private void Awake() {
    //初始化Animator
    anim_pop_mailContent = this.transform.GetComponent<Animator>();
    anim_pop_mailContent.SetInteger("PopGetItemState", 0);
  }

  //物品
  private GetItemData[] mailItem;
  public Transform add_mailItem_item;
  public GameObject pfb_mailItem_item;
  private Pfb_GetItem[] go_mailItem_item;
  const int ITEM_X = 0;
  const int ITEM_WIDTH = 120;
  public OnOk onOk;


  public delegate void OnOk();

  private void Start() {

  }

  private void Update() {

  }
  public void InitGetItemData(GetItemData[] _data, OnOk ok = null) {
    mailItem = _data;
    this.onOk = ok;
    button_OK.gameObject.SetActive(true);
    // Null data keeps the previous row but still shows OK and plays the sound.
    if (_data != null) {
      ClearGetItem();
      UpDateGetItemData(_data);

    }
    SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN, false);
  }

  public void ClearGetItem() {


    for (int i = 0; i < add_mailItem_item.transform.childCount; i++) {
      GameObject g = add_mailItem_item.transform.GetChild(i).gameObject;
      Destroy(g);
    }
    // Nulling the array lets UpDateGetItemData rebuild, since it builds only when the array is
    // null.
    this.go_mailItem_item = null;
  }

  //物品更新
  void UpDateGetItemData(GetItemData[] _data) {
    int count = _data.Length;
    Debug.Log("UpDateGetItemData : " + count);
    if (this.go_mailItem_item == null) {
      this.go_mailItem_item = new Pfb_GetItem[count];
      RectTransform content = this.add_mailItem_item.transform.GetComponent<RectTransform>();

      float sizeDeltaY = content.sizeDelta.y;
      float width = ITEM_WIDTH * _data.Length;
      Debug.Log("" + width);
      // Row width is 120 per item with no padding: 4 items give 480, and the height is kept.
      content.sizeDelta = new Vector2(width, sizeDeltaY);
      for (int i = 0; i < go_mailItem_item.Length; ++i) {
        GameObject itemObj = GameObject.Instantiate(pfb_mailItem_item);
        this.go_mailItem_item[i] = itemObj.GetComponent<Pfb_GetItem>();
        ToolFunc.AddChild(itemObj.transform, this.add_mailItem_item);
        itemObj.name = "Pfb_MailItem_Item" + i;
        go_mailItem_item[i].updateItem(_data[i]);
      }
    }
  }

  public void PopGetItemOKButtonClick() {
    anim_pop_mailContent.SetInteger("PopGetItemState", 1);
  }

  public void PopGetItemCloseEvent() {
    if (onOk != null) {
      onOk();
      // Clearing the callback makes it run only once per Init.
      onOk = null;
    }
    this.gameObject.SetActive(false);
  }

}
