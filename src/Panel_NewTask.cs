/*
 * Slides a task panel in and out, listing the tasks of one of three selectable girls next to a
 * stamina bar. Init reads the last chosen girl from per-user PlayerPrefs, builds her task list
 * through a tab method, and tweens the background from StartPosition to EndPosition. Hide and
 * HideAndClose run the reverse tween and deactivate the panel when it ends. Each tab method saves
 * its choice, filters GameInfoManager.TaskData by girl, rebuilds the items under content and shows
 * only that girl's background. Stamina text and fill come from PlayerManager, and the with-effect
 * update also places and times a particle effect by the fill amount.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_NewTask : MonoBehaviour {
  public delegate void OnCloseEvnet();
  public delegate void OnHideComplete();

  /// <summary>
  /// Set true by Init and false only when a slide-out tween completes.
  /// </summary>
  public bool isOpen = false;
  public GameObject Image_Bg;
  public Transform StartPosition;
  public Transform EndPosition;
  public ScrollRect scrollRect_panel;

  public Transform content;

  public OnCloseEvnet onClose;
  public OnHideComplete onHideComplete;
  //体力
  public Text Text_CurTiLi;
  public Text Text_CurTiLiBg;//flash
  public Image Image_Tili;
  /// <summary>
  /// Each item takes ITEM_WIDTH plus 10 of content width, after ITEM_X of leading padding.
  /// </summary>
  const int ITEM_X = 10;
  const int ITEM_WIDTH = 320;

  public GameObject[] image_bg; //0林悠然1齐紫2白乔

  int curGirlId;
  public Text text_Fly; //加体力text
  public GameObject FX_Tili_Parent;
  public GameObject FX_Tili;//加体力特效 

  public Image image_Block;

  public GameObject til_btn;//红色体力
  public GameObject pfb_Item;


  public void Init() {
    isOpen = true;
    Main.instance.obj_topBar.showQuan(false);
    ClearList();
    InitTiLiUI();
    curGirlId = getOpenGirlId();
    if (curGirlId == 0) {
      TabGirl0();
    }
    if (curGirlId == 1) {
      TabGirl1();
    }
    if (curGirlId == 2) {
      TabGirl2();
    }

    // A hide still sliding out is killed, so its completion cannot close the reopened panel; the
    // panel is then snapped to StartPosition so the slide-in always begins off-screen.
    Image_Bg.transform.DOKill();
    Image_Bg.transform.position = StartPosition.position;
    // SetUpdate(true) runs the slide on unscaled time, so it moves even while Time.timeScale is
    // zero; both hide tweens do the same.
    Image_Bg.transform.DOMove(EndPosition.transform.position, Config.GameInitTime)
    .SetUpdate(true)
    .SetEase(Ease.OutCubic)
    .OnStepComplete(() => {

    });

  }
  public int getOpenGirlId() {
    // The key joins the user id with a fixed suffix, so each user keeps their own last tab; a
    // missing key gives -1 and falls to the default of 1.
    int id = PlayerPrefs.GetInt(Panel_Login.userId+"taskOpeNId", -1);
    if (id >= 0) {
      return id;
    } else {
      return 1;
    }
  }

  public void setOpenGirlId(int currentId) {
    PlayerPrefs.SetInt(Panel_Login.userId+"taskOpeNId", currentId);
  }

  public void InitTiLiUI() {
    Debug.Log("tili:" + PlayerManager.Instance.playerData.tili);
    Text_CurTiLi.text = PlayerManager.Instance.playerData.tili.ToString();
    Text_CurTiLiBg.text = PlayerManager.Instance.playerData.tili.ToString();
    // Stamina is read against 100: tili 45 gives fillAmount 0.45.
    Image_Tili.fillAmount = PlayerManager.Instance.playerData.tili * 1f / 100;
  }

  public void UpdateTiliUIWithFx() {
    Text_CurTiLi.text = PlayerManager.Instance.playerData.tili.ToString();
    Text_CurTiLiBg.text = PlayerManager.Instance.playerData.tili.ToString();
    Image_Tili.fillAmount = PlayerManager.Instance.playerData.tili * 1f / 100;

    SetFxPosition(Image_Tili);
  }
  void SetFxPosition(Image Image_Tili) {

    float fillAmount = Image_Tili.fillAmount;
    float sizeDeltaX = Image_Tili.GetComponent<RectTransform>().sizeDelta.x;
    // The x offset is bar width × (fill − 0.5): a 400-wide bar at fill 0.45 gives −20, at full
    // fill +200 and when empty −200.
    Vector3 position = new Vector3((sizeDeltaX * (fillAmount - 0.5f)), 0, 0);
    Debug.Log(position.x);
    FX_Tili_Parent.transform.localPosition = position;
    FX_Tili.SetActive(true);
    FX_Tili.GetComponentInChildren<ParticleSystem>().Play();
    // The effect is switched off only after the particle system's full length; a new call during
    // a running effect restarts it and replaces the earlier close coroutine.
    float length = ToolFunc.ParticleSystemLength(FX_Tili.GetComponentInChildren<ParticleSystem>().transform);
    StopAllCoroutines();
    StartCoroutine(CloseFX(length));
  }

  IEnumerator CloseFX(float time) {

    yield return new WaitForSeconds(time);
    FX_Tili.SetActive(false);
  }


  /// <summary>
  /// The callback is stored in a field; each tween's completion runs the callback given to its own
  /// Hide.
  /// </summary>
  public void Hide(OnHideComplete ohc = null) {
    this.onHideComplete = ohc;
    Debug.Log("隐藏游戏界面");
    // Snapping to EndPosition first makes the slide-out start from the open position every time.
    Image_Bg.transform.position = EndPosition.position;
    Image_Bg.transform.DOMove(StartPosition.transform.position, Config.GameHideTime)
    .SetUpdate(true)
    .SetEase(Ease.OutCubic)
    .OnStepComplete(() => {
      this.gameObject.SetActive(false);
      isOpen = false;
      Main.instance.panel_newMainMenu.AllImageBgHide();
      if (ohc != null) {
        ohc();
      }

    });
  }
  /// <summary>
  /// Same slide-out as Hide, plus a close sound and hidden task tips, but with no completion
  /// callback.
  /// </summary>
  public void HideAndClose() {
    SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
    Main.instance.obj_topBar.showTaskTips(false);
    Debug.Log("隐藏游戏界面");

    Image_Bg.transform.position = EndPosition.position;
    Image_Bg.transform.DOMove(StartPosition.transform.position, Config.GameHideTime)
    .SetUpdate(true)
    .SetEase(Ease.OutCubic)
    .OnStepComplete(() => {
      this.gameObject.SetActive(false);
      isOpen = false;
      Main.instance.panel_newMainMenu.AllImageBgHide();

    });
  }



  void ClearList() {
    // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop and
    // every child is visited.
    for (int i = 0; i < content.transform.childCount; i++) {
      GameObject g = content.transform.GetChild(i).gameObject;
      Destroy(g);
    }
  }

  void InitAllTaskByTaskData(NewTaskInfo[] newTaskInfo, int girlId) {

    ClearList();
    RectTransform contentRect = this.content.transform.GetComponent<RectTransform>();
    float sizeDeltaY = contentRect.sizeDelta.y;
    // Content width fits every item: 3 tasks give 10 + 330 × 3 = 1000, and the height is kept.
    contentRect.sizeDelta = new Vector2(ITEM_X + (ITEM_WIDTH + 10) * newTaskInfo.Length, sizeDeltaY);
    for (int i = 0; i < newTaskInfo.Length; i++) {
      GameObject item = GameObject.Instantiate(pfb_Item);
      ToolFunc.AddChild(item.transform, this.content);
      item.name = "Pfb_TaskItem" + i;
      item.GetComponent<NewTaskItem>().Init(newTaskInfo[i],girlId);
    }
  }

  //返回
  public void OnClick_Back() {
    this.gameObject.SetActive(false);
    Main.instance.ShowPanelMainMenu();
  }

  /// <summary>
  /// Each tab stores its choice for the next Init, rebuilds the list and turns on only its own
  /// image_bg entry; TabGirl1 leaves the top bar's task tips as they are.
  /// </summary>
  public void TabGirl0() {
    curGirlId = 0;
    setOpenGirlId(curGirlId);

    Main.instance.obj_topBar.showTaskTips(false);
    InitAllTaskByTaskData(GetNewTaskInfoByGirlID(curGirlId), curGirlId);
    image_bg[0].SetActive(true);
    image_bg[1].SetActive(false);
    image_bg[2].SetActive(false);
  }

  public void TabGirl1() {
    curGirlId = 1;
    setOpenGirlId(curGirlId);

    InitAllTaskByTaskData(GetNewTaskInfoByGirlID(curGirlId), curGirlId);
    image_bg[0].SetActive(false);
    image_bg[1].SetActive(true);
    image_bg[2].SetActive(false);
  }
  public void TabGirl2() {
    Main.instance.obj_topBar.showTaskTips(false);
    curGirlId = 2;
    setOpenGirlId(curGirlId);

    InitAllTaskByTaskData(GetNewTaskInfoByGirlID(curGirlId), curGirlId);
    image_bg[0].SetActive(false);
    image_bg[1].SetActive(false);
    image_bg[2].SetActive(true);

  }

  public NewTaskInfo[] GetNewTaskInfoByGirlID(int id) {
    List<NewTaskInfo> tempList = new List<NewTaskInfo>();
    NewTaskInfo[] newTaskInfo = GameInfoManager.TaskData;
    // Null or empty TaskData gives an empty array and a content width of ITEM_X alone.
    if (newTaskInfo != null && newTaskInfo.Length > 0) {
      for (int i = 0; i < newTaskInfo.Length; i++) {
        if (newTaskInfo[i].girlID==id) {
          tempList.Add(newTaskInfo[i]);
        }
      }
    }
    return tempList.ToArray();
  }

  public void ShowBlock(bool show) {
    image_Block.gameObject.SetActive(show);
  }

  public void showTips() {
    til_btn.SetActive(true);
    // Each call schedules its own hide two seconds later, so an earlier pending hide can cut a
    // repeated showing short.
    Invoke("hideTiLi",2f);
  }

  void hideTiLi() {
    til_btn.SetActive(false);
  }
}
