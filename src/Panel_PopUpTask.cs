/*
 * Shows a task reward popup with an attribute reward and a coin reward, and lets the player watch
 * a video ad to raise either one. Init fills the texts and layout once per showing; isShowing
 * blocks further Init calls until ClickOk, ClickExit or setIsHide clears it. An ad button hands
 * AdsManager a success callback, which picks a random bonus and syncs it through Messager with
 * PlayerManager's netCallback set. That callback hides the used ad button and counts the reward
 * text up from the old value to the new one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_PopUpTask : MonoBehaviour {
  public delegate void OnYes();
  public delegate void OnNo();

  public OnYes onYes;
  public OnNo onNo;
  public Text text_Title;
  public Sprite[] sprite;
  public Image image_Shuxing;
  public Text text_Shuxing;

  public Text text_CoinValue;

  public GameObject FX;
  public GameObject img_txt_bg1;
  public GameObject img_txt_bg2;

  public GameObject btn_ads;
  public GameObject btn_ads_vaule;
  public GameObject btn_ads_money;

  NewTaskInfo taskInfo;
  int oldValue;
  int oldMoney;
  int randAddMoney;
  int randAddValue;
  bool isShowing = false;

  public void Init(int type, NewTaskInfo tif, string title, int rewardType, int rewardValue, int coinValue, bool showFX, OnYes yes = null, OnNo no = null) {
    if (isShowing) {
      return;
    }
    isShowing = true;
    taskInfo = tif;
    // Without a video ad, the ad button is hidden and both text backgrounds are moved per layout
    // type 0 to 5; any other type keeps their positions. With an ad, the positions are left as
    // they are.
    if (!AdsManager.instance.canShowVideoAds()) {
      btn_ads.SetActive(false);
      if (type == 0) {
        img_txt_bg1.transform.localPosition = new Vector3(0, 46);
        img_txt_bg2.transform.localPosition = new Vector3(0, -63);
      } else if (type == 1) {
        img_txt_bg1.transform.localPosition = new Vector3(0, 51);
        img_txt_bg2.transform.localPosition = new Vector3(0, -59);
      } else if (type == 2) {
        img_txt_bg1.transform.localPosition = new Vector3(0, 47);
        img_txt_bg2.transform.localPosition = new Vector3(0, -62);
      } else if (type == 3) {
        img_txt_bg1.transform.localPosition = new Vector3(0, 37);
        img_txt_bg2.transform.localPosition = new Vector3(0, -72);
      } else if (type == 4) {
        img_txt_bg1.transform.localPosition = new Vector3(0, 46);
        img_txt_bg2.transform.localPosition = new Vector3(0, -64);
      } else if (type == 5) {
        img_txt_bg1.transform.localPosition = new Vector3(4, 47);
        img_txt_bg2.transform.localPosition = new Vector3(4, -62);
      }
    } else {
      btn_ads.SetActive(true);
      btn_ads_vaule.SetActive(true);
      btn_ads_money.SetActive(true);
    }
    this.onYes = yes;
    this.onNo = no;
    text_Title.text = title;
    // rewardType indexes the sprite array directly; oldValue and oldMoney keep the shown amounts
    // as the start of the count-up.
    image_Shuxing.sprite = sprite[rewardType];
    text_Shuxing.text = "+" + rewardValue;
    text_CoinValue.text = "+" + coinValue;
    oldValue = rewardValue;
    oldMoney = coinValue;
    if (showFX) {
      FX.SetActive(true);
    } else {
      FX.SetActive(false);
    }
  }

  /// <summary>
  /// Clears the guard so the next Init is accepted.
  /// </summary>
  public void setIsHide() {
    isShowing = false;
  }

  public void ClickOk() {
    this.gameObject.SetActive(false);
    // Either callback may be left out of Init; the popup is hidden and can show again all the same.
    if (onYes != null) {
      onYes();
    }
    setIsHide();
  }

  public void ClickExit() {
    this.gameObject.SetActive(false);
    if (onNo != null) {
      onNo();
    }
    setIsHide();
  }


  public void OnClickAds_addMoney() {
    AdsManager.instance.videoSuccessCallback = ShowVideoMoneySuccess;
    AdsManager.instance.showVideoAd_taskPop();

  }
  public void OnClickAds_addVaule() {
    AdsManager.instance.videoSuccessCallback = ShowVideoVauleSuccess;
    AdsManager.instance.showVideoAd_taskPop();
  }

  void ShowVideoMoneySuccess() {
    CommnSdk.instance.OnTDEvent("视频广告：任务 金币奖励随机", null);
    // The bonus is sent as the task id and amount joined by '|'; for example, task 12 with 70
    // coins sends 12|70.
    randAddMoney = ToolFunc.GetRandomNumberList(60, 90, 1)[0];
    PlayerManager player = PlayerManager.Instance;
    player.netCallback = addMoneySuc;
    Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.adsTaskAddMoney, taskInfo.id + "|" + randAddMoney, player.updatePlayerInfo);
  }
  void ShowVideoVauleSuccess() {
    CommnSdk.instance.OnTDEvent("视频广告：任务 属性奖励随机", null);
    randAddValue = ToolFunc.GetRandomNumberList(2, 3, 1)[0];
    PlayerManager player = PlayerManager.Instance;
    player.netCallback = addVauleSuc;
    Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.adsTaskAddVaule, taskInfo.id + "|" + randAddValue, player.updatePlayerInfo);
  }
  void addMoneySuc() {
    Debug.Log("------------addMoneySuc-------------");
    btn_ads_money.SetActive(false);
    // The sequence is kept alive after finishing so the tween can be appended to it after the
    // coroutine's short delay; it is killed once that tween completes.
    Sequence _mScoreSequence = DOTween.Sequence();
    _mScoreSequence.SetAutoKill(false);
    StartCoroutine(playTeXiao(_mScoreSequence, text_CoinValue, oldMoney, oldMoney + randAddMoney));
  }

  void addVauleSuc() {
    Debug.Log("-----");
    btn_ads_vaule.SetActive(false);
    Sequence _mScoreSequence = DOTween.Sequence();
    _mScoreSequence.SetAutoKill(false);
    StartCoroutine(playTeXiao(_mScoreSequence, text_Shuxing, oldValue, oldValue + randAddValue));
  }

  IEnumerator playTeXiao(Sequence mScoreSequence, Text currentScoreText, int mOldScore, int newScore) {
    yield return new WaitForSeconds(0.01f);
    mScoreSequence.Append(DOTween.To(
      (value) => {
        // Floor keeps the text whole during the one-second tween: from 50 to 120 it shows +50, +51
        // and so on up to +120.
        double wholeValue = System.Math.Floor(value);
        currentScoreText.text = "+" + wholeValue;
      },
      mOldScore,
      newScore, 1)).OnComplete(() => mScoreSequence.Kill());

  }
}
