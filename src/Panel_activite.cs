/*
 * Runs a two-step activity panel: the player first downloads an app, then uploads a screenshot,
 * and each finished step is reported to the server for a diamond reward. Init picks the download
 * or upload section and its plain or reward button from ActiviteManager.currentType, and the
 * server callbacks advance that state. isLocked lets only one report request run at a time and is
 * cleared in each callback, while isClickUpload blocks repeated upload launches until
 * UnlockedButton clears it. Both launch buttons call the Android bridge class.
 */
using DG.Tweening;
using UnityEngine;

public class Panel_activite : MonoBehaviour
{
    public GameObject panel_down = null;
    public GameObject panel_upload = null;

    public GameObject btn_down = null;
    public GameObject btn_down_reward = null;

    public GameObject btn_upload = null;
    public GameObject btn_upload_reward = null;

    private bool isLocked = false;

    private bool isClickUpload = false;

    public bool isOpen = false;

    public void Init()
    {
        isOpen = true;

        ActiviteManager.ActiviteType _type = ActiviteManager.instance.currentType;

        // Each of the four known states has its own layout; any other value, including NONE,
        // closes the panel and shows an error warning.
        if (_type == ActiviteManager.ActiviteType.NODOWN)
        {
            // 下载未完成
            panel_down.SetActive(true);
            btn_down.SetActive(true);
            btn_down_reward.SetActive(false);
            panel_upload.SetActive(false);
        }
        else if (_type == ActiviteManager.ActiviteType.DOWNNOREWARD)
        {
            // 下载已经完成 奖励未领取
            panel_down.SetActive(true);
            btn_down.SetActive(false);
            btn_down_reward.SetActive(true);
            panel_upload.SetActive(false);
        }
        else if (_type == ActiviteManager.ActiviteType.NOUPLOAD)
        {
            //下载已经完成
            panel_down.SetActive(false);
            panel_upload.SetActive(true);
            btn_upload.SetActive(true);
            btn_upload_reward.SetActive(false);
        }
        else if (_type == ActiviteManager.ActiviteType.UPLOADNOREWARD)
        {
            // 下载已经完成 且奖励已领取
            panel_down.SetActive(false);
            panel_upload.SetActive(true);
            btn_upload.SetActive(false);
            btn_upload_reward.SetActive(true);
        }
        else
        {
            OnClickClose();
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "获取活动错误");
        }
    }

    /// <summary>
    /// Same layout as the DOWNNOREWARD state in Init; currentType itself is not changed here.
    /// </summary>
    public void refreshDownState()
    {
        panel_down.SetActive(true);
        btn_down.SetActive(false);
        btn_down_reward.SetActive(true);
        panel_upload.SetActive(false);
    }

    /// <summary>
    /// Same layout as the UPLOADNOREWARD state in Init.
    /// </summary>
    public void refreshState()
    {
        panel_down.SetActive(false);
        panel_upload.SetActive(true);
        btn_upload.SetActive(false);
        btn_upload_reward.SetActive(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
        isOpen = false;
        Main.instance.ShowPanelMainMenu();
    }

    public void OnClick_down()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
        // On the "google" channel the bridge receives the app package name; on every other channel
        // it receives the download URL.
        if (CommnSdk.instance.channlType == "google")
        {
            jc.CallStatic("toGooglePay", ActiviteManager.instance.appPackageName);
        }
        else
        {
            jc.CallStatic("startDownload", ActiviteManager.instance.downUrl);
        }
    }

    public void OnDownFinish()
    {
        // A repeated call while a report is still pending is ignored.
        if (isLocked)
        {
            return;
        }

        isLocked = true;
        Messager.Instance.SetActiviteDowned(new DelegateGameNetCallBack(OnSetActiviteDownedFinish));
    }

    private void OnSetActiviteDownedFinish(Header header, string s)
    {
        // Cleared before the result is checked, so a failed report can be sent again.
        isLocked = false;
        if (header.code == 0)
        {
            // The balance is raised by 100 and saved, and the state moves on to the upload step.
            PlayerManager.Instance.playerData.diamond += 100;
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
            Main.instance.UpdateTopBar();
            ActiviteManager.instance.currentType = ActiviteManager.ActiviteType.NOUPLOAD;

            panel_down.SetActive(false);
            panel_upload.SetActive(true);
            btn_upload.SetActive(true);
            btn_upload_reward.SetActive(false);

            CommnSdk.instance.OnTDEvent("下载<乐舞团>完成获取奖励", null);
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    public void OnClick_upload()
    {
        // A null or empty token stops the upload before the click guard is set, so the player can
        // retry.
        if (PlayerManager.token == null || PlayerManager.token.Length <= 0)
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "token 无效");
            return;
        }

        //防止连续点击
        if (isClickUpload)
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "正在上传截图 请稍候");
            return;
        }
        // Stays set after the launch; only UnlockedButton clears it, so meanwhile a second tap
        // shows the wait warning.
        isClickUpload = true;

        AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
        //Game/activite/uploadImage
        jc.CallStatic("startToPhoto", PlayerManager.token,
        Config.gameURL + "/activite/uploadImage");
    }

    public void OnUploadFinish()
    {
        if(isLocked)
        {
            return;
        }

        isLocked = true;
        Messager.Instance.SetActiviteUploaded(new DelegateGameNetCallBack(OnSetActiviteUploadedFinish));
    }

    private void OnSetActiviteUploadedFinish(Header header,string s)
    {
        isLocked = false;
        if(header.code==0)
        {
            // Success ends the activity: state NONE, 66 diamonds saved and shown, the map's
            // activity entry hidden and the panel closed. A failure also closes the panel after
            // its warning.
            ActiviteManager.instance.currentType = ActiviteManager.ActiviteType.NONE;
            PlayerManager.Instance.playerData.diamond += 66;
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
            Main.instance.UpdateTopBar();

            CommnSdk.instance.OnTDEvent("上传<乐舞团>截图完成获取奖励", null);

            //地图界面去掉活动
            Main.instance.panel_newMainMenu.setActiviteHide();

            OnClickClose();
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
            OnClickClose();
        }
    }

    public void UnlockedButton()
    {
        isClickUpload = false;
    }
}
