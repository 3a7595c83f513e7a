/*
 * Drives one row of the new-task list for one of three girls. Init fills the row from a
 * NewTaskInfo and must run first, because every handler reads curNTI. Click compares stamina
 * (tili) with the task cost. When stamina is enough, the cost is either synced through
 * SyncPlayerInfo or taken locally and saved through ChangePlayerInfo. Either success path shows a
 * flying "-cost" label and then hands EnterGame to ToolFunc.FlyTo, which opens the minigame for
 * the task's gameType. When stamina is short, a popup offers a refill for diamonds, which OnYes
 * and OnBuySuccess handle.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class NewTaskItem : MonoBehaviour {
    public Text text_TaskName;
    public Image image_Icon;
    public Text NeedTiLi;
    public Text MakeMoneyValue;
    public Image Image_Bg;

    /// <summary>
    /// Indexed by nti.id, so it needs an entry for every task id that Init receives.
    /// </summary>
    public Sprite[] sprite;

    NewTaskInfo curNTI;

    public Image image_IconType;
    /// <summary>
    /// Indexed directly by girl id, so it needs entries 0 to 2.
    /// </summary>
    public Sprite[] sprite_Icon;

    /// <summary>
    /// Kept only for the analytics event sent from Click.
    /// </summary>
    int currentGirlId;
    float tempTime;
    bool isTime;

    public void Init(NewTaskInfo nti, int girlId) {
        this.curNTI = nti;
        this.currentGirlId = girlId;

        text_TaskName.text = nti.title;
        NeedTiLi.text = "-" + nti.NeedTiLi;

        // Only girl ids 0, 1 and 2 are handled. Any other id keeps the prefab's icon, value and
        // background. For example, girlId 1 shows "+" followed by the task's charm value.
        if (girlId == 0) {
            image_IconType.sprite = sprite_Icon[0];
            MakeMoneyValue.text = "+" + nti.commerce;
            Image_Bg.sprite = sprite[nti.id];
        }

        if (girlId == 1) {
            image_IconType.sprite = sprite_Icon[1];
            MakeMoneyValue.text = "+" + nti.charm;
            Image_Bg.sprite = sprite[nti.id];
        }

        if (girlId == 2) {
            image_IconType.sprite = sprite_Icon[2];
            MakeMoneyValue.text = "+" + nti.knowledge;
            Image_Bg.sprite = sprite[nti.id];
        }

        // Hides the shared fly label so a "-cost" from an earlier task is not left showing.
        Main.instance.panel_newTask.text_Fly.gameObject.SetActive(false);
    }

    public void Click() {


        Main.instance.obj_topBar.showTaskTips(false);

        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_CLICK, false);
        // Equal stamina is enough. With tili 10 and a cost of 10, the task goes ahead and leaves
        // 0.
        if (PlayerManager.Instance.playerData.tili >= curNTI.NeedTiLi) {    //体力足够可以做任务
            // Both callbacks are registered before the request is sent. Stamina is not deducted
            // locally on this path.
            if (CommnSdk.syncPlayerInfo) {
                PlayerManager.Instance.netCallback = OnCompleteChangeInfo;
                PlayerManager.Instance.netFailCallback = OnFail;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.task, curNTI.id + string.Empty, PlayerManager.Instance.updatePlayerInfo);

            } else {
                // The list is blocked and stamina is deducted before saving. The Header overload
                // of OnCompleteChangeInfo gives the stamina back if the save is rejected.
                Main.instance.panel_newTask.ShowBlock(true);
                Main.instance.panel_newTask.UpdateTiliUIWithFx();

                PlayerManager.Instance.playerData.tili = PlayerManager.Instance.playerData.tili - curNTI.NeedTiLi;
                PlayerManager.Instance.playerData.playerUpdateTime = DateTimeUtils.instance.getCurrentDateTimeLong();

                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnCompleteChangeInfo);
            }


            // This runs on both paths before any response arrives. The key is spelled "gilr_id"
            // exactly as written here.
            var glDic = new Dictionary<string, object>();
            glDic.Add("gilr_id", currentGirlId);
            CommnSdk.instance.OnTDEvent(CommnSdk.EVENT_FIRST_DO_TASK, glDic);

            return;

        } else { //体力不足，弹确认购买的PopUp

            // The popup price is the unit cost times tiliBuyCount. With a count of 2 and a unit
            // cost of 20, the popup asks for 40.
            int buyCount = PlayerManager.Instance.playerData.tiliBuyCount;

            int needDiamond = Config.TaskBuyTiLiUseDiamond * buyCount;

            PopUpManager.instance.ShowPopUp("体力不足", "是否花费" + needDiamond + "钻石补满体力", OnYes, OnNo, false);
            return;
        }
    }

    /// <summary>
    /// Only redraws the stamina UI when the sync request fails.
    /// </summary>
    void OnFail() {
        Debug.Log("刷新UI");
        Main.instance.panel_newTask.InitTiLiUI();
    }

    /// <summary>
    /// Handles a successful sync. The minigame opens only through EnterGame, which is passed to
    /// FlyTo after the label is set.
    /// </summary>
    void OnCompleteChangeInfo() {
        Main.instance.panel_newTask.ShowBlock(true);
        Main.instance.panel_newTask.UpdateTiliUIWithFx();

        Main.instance.panel_newTask.text_Fly.gameObject.SetActive(true);
        Main.instance.panel_newTask.text_Fly.text = "-" + curNTI.NeedTiLi;
        Main.instance.panel_newTask.InitTiLiUI();
        ToolFunc.FlyTo(Main.instance.panel_newTask.text_Fly, EnterGame);
    }

    /// <summary>
    /// Success needs both header.code 0 and data 0. Only then is the clock reset from header.time.
    /// A non-zero code shows header.desc. Both failure cases fall through to the refund below.
    /// </summary>
    public void OnCompleteChangeInfo(Header header, string s) {
        if (header.code == 0) {
            ChangePlayerInfoResp changePlayerInfoResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (changePlayerInfoResp.data == 0) {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.panel_newTask.text_Fly.gameObject.SetActive(true);
                Main.instance.panel_newTask.text_Fly.text = "-" + curNTI.NeedTiLi;
                Main.instance.panel_newTask.InitTiLiUI();
                ToolFunc.FlyTo(Main.instance.panel_newTask.text_Fly, EnterGame);
                return;
            }
        } else {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
        // Not saved: the stamina taken in Click is given back and the list unblocked.
        PlayerManager.Instance.playerData.tili += curNTI.NeedTiLi;
        Main.instance.panel_newTask.ShowBlock(false);
        Main.instance.panel_newTask.InitTiLiUI();
    }



    /// <summary>
    /// 任务进入
    /// </summary>
    void EnterGame() {
        // The list is unblocked first. A gameType outside 1 to 6 opens no panel.
        Main.instance.panel_newTask.ShowBlock(false);
        if (curNTI.gameType == 1) {
            Main.instance.ShowPanelTaskGame_CutVegetable(curNTI);
        }
        if (curNTI.gameType == 2) {
            Main.instance.ShowPanelTaskGame_LearnPerformance(curNTI);
        }
        if (curNTI.gameType == 3) {
            Main.instance.ShowPanelTaskGame_Worm(curNTI);
        }

        if (curNTI.gameType == 4) {
            Main.instance.ShowPanelTaskGame_PackClothes(curNTI);
        }

        if (curNTI.gameType == 5) {

            Main.instance.ShowPanelTaskGame_Reading(curNTI);
        }

        if (curNTI.gameType == 6) {

            Main.instance.ShowPanelTaskGame_Flower(curNTI);
        }
    }


    public void OnYes() {

        // The charge is the unit cost times the stored purchase count plus one, capped at 5. With
        // a stored count of 6, this gives min(7, 5) = 5 units.
        if (PlayerManager.Instance.playerData.diamond >= Config.TaskBuyTiLiUseDiamond * System.Math.Min(PlayerPrefs.GetInt(Panel_Login.userId + "buyTili") + 1, 5)) {
            // The sync path sends the current tiliBuyCount as its argument.
            if (CommnSdk.syncPlayerInfo) {
                PlayerManager.Instance.netCallback = OnBuySuccess;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.tili, string.Empty + PlayerManager.Instance.playerData.tiliBuyCount, PlayerManager.Instance.updatePlayerInfo);

            } else {
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuySuccess);
            }
        } else {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_DIAMOND);
        }

    }

    /// <summary>
    /// Redraws the stamina UI after a synced purchase.
    /// </summary>
    void OnBuySuccess() {
        Main.instance.panel_newTask.InitTiLiUI();
    }

    void OnBuySuccess(Header h, string s) {

        // The per-user counter in PlayerPrefs grows without bound. The cap of 5 limits only the
        // price below.
        int currentdaytimes = PlayerPrefs.GetInt(Panel_Login.userId + "buyTili") + 1;

        PlayerPrefs.SetInt(Panel_Login.userId + "buyTili", currentdaytimes);

        if (currentdaytimes >= 5) {
            currentdaytimes = 5;
        }

        // For example, a third purchase charges 3 times the unit cost.
        PlayerManager.Instance.playerData.diamond -= Config.TaskBuyTiLiUseDiamond * currentdaytimes;
        // The refill always sets stamina to exactly 100.
        PlayerManager.Instance.playerData.tili = 100;
        Main.instance.panel_newTask.InitTiLiUI();

        //记录已经购买的次数
        PlayerManager.Instance.playerData.tiliBuyCount++;


        if (PlayerManager.Instance.playerData.tiliBuyCount > 5) {    //每天最多购买5次
            PlayerManager.Instance.playerData.tiliBuyCount = 5;
        }

        // No callback is given, so the result of this save goes unhandled.
        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
    }

    /// <summary>
    /// Declining leaves all state unchanged.
    /// </summary>
    public void OnNo() {
    }
	/// <summary>
	/// While isTime is set, elapsed frame time is added up. Once it exceeds 5 seconds, both the
	/// flag and the counter are cleared.
	/// </summary>
	void Update () {
        if (isTime) {
            tempTime += Time.deltaTime;
            if (tempTime > 5f) {
                isTime = false;
                tempTime = 0;
            }
        }
	}
}
