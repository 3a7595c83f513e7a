/*
 * Decides whether to show a promotion built around installing another app, then uploading, and
 * which of those steps the player has reached. getCurrentInfo starts a coroutine that loads the
 * activity config into result and may replace downUrl. canShowActiviteWithUser then checks that
 * config. If the check passes, it asks the server for the player's record through Messager; the
 * reply fills resp, getActiviteType classifies it, and the stored callback receives true or false.
 * canShowActivite copies the package name from the config, so it must run before getAppIsExistes
 * is used. Init creates the one shared instance on a GameObject that survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ActiviteManager : MonoBehaviour
{

    /// <summary>
    /// The steps run in order: download, claim the download reward, upload, claim the upload
    /// reward; NONE means no step is left.
    /// </summary>
    public enum ActiviteType
    {
        /// <summary>
        /// 没有下载
        /// </summary>
        NODOWN,
        /// <summary>
        /// 下载没有领取
        /// </summary>
        DOWNNOREWARD,
        /// <summary>
        /// 没有上传
        /// </summary>
        NOUPLOAD,
        /// <summary>
        /// 上传没有领取
        /// </summary>
        UPLOADNOREWARD,
        /// <summary>
        /// 表示已经结束
        /// </summary>
        NONE
    }


    /// <summary>
    /// Receives true when the activity should be shown and false when it should not.
    /// </summary>
    public delegate void DelegateCallBack(bool isShow);
    public static ActiviteManager instance;
    /// <summary>
    /// Stays null until getActiviteInfo parses a 200 response; canShowActivite treats null as
    /// showable.
    /// </summary>
    private ResultBean<ActiviteInfo> result;
    /// <summary>
    /// Stays null until OnGetActiviteInfoFinish parses the player's record; getActiviteType reads
    /// it without a null check, so it must be set first.
    /// </summary>
    private ActiviteRecodeResp resp;

    public ActiviteType currentType;

    /// <summary>
    /// Stored so the asynchronous server reply can reach the caller; each canShowActiviteWithUser
    /// call replaces it.
    /// </summary>
    private DelegateCallBack callBack;

    public string appPackageName = "com.quavilor.lajxs";
    public string downUrl = "http://downloads.example/partner.apk";
    /// <summary>
    /// Calling it again after the first time keeps the existing instance and creates nothing.
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            GameObject instanceObject = new GameObject("ActiviteManager");
            DontDestroyOnLoad(instanceObject);
            instance = instanceObject.AddComponent<ActiviteManager>();
        }
    }

    /// <summary>
    /// Calls a custom Android Java class, so it only works on Android. It checks appPackageName,
    /// which canShowActivite takes from the loaded config; before that it is the default.
    /// </summary>
    public bool getAppIsExistes()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
        return jc.CallStatic<bool>("getAppIsExistes", appPackageName);
    }

    /// <summary>
    /// Checks run top to bottom and the first match wins. With downed=0 and the app installed, the
    /// result is DOWNNOREWARD, so an installed app counts as downloaded. With downed=1,
    /// downReward=1 and uploaded=0, the result is NOUPLOAD. Every other combination, including all
    /// flags at 1 or any value other than 0 and 1, falls through to NONE.
    /// </summary>
    public ActiviteType getActiviteType()
    {
        bool isInstalled = getAppIsExistes();
        if (resp.downed == 0 && isInstalled)
        {
            currentType = ActiviteType.DOWNNOREWARD;
        }
        else if (resp.downed == 0 && !isInstalled)
        {
            currentType = ActiviteType.NODOWN;
        }
        else if (resp.downed == 1 && resp.downReward == 0)
        {
            currentType = ActiviteType.DOWNNOREWARD;
        }
        else if (resp.downed == 1 && resp.downReward == 1 && resp.uploaded == 0)
        {
            currentType = ActiviteType.NOUPLOAD;
        }
        else if (resp.downed == 1 && resp.downReward == 1 && resp.uploaded == 1 && resp.uploadReward == 0)
        {
            currentType = ActiviteType.UPLOADNOREWARD;
        }
        else
        {
            currentType = ActiviteType.NONE;
        }
        return currentType;
    }

    /// <summary>
    /// 加载最新活动信息
    /// </summary>
    /// <param name="channelName"></param>
    public void getCurrentInfo(string channelName)
    {
        StartCoroutine(getActiviteInfo(channelName));
    }

    /// <summary>
    /// When the config check fails, the callback gets false at once and no server request is made.
    /// Otherwise the answer arrives later through OnGetActiviteInfoFinish.
    /// </summary>
    public void canShowActiviteWithUser(DelegateCallBack funCallBack)
    {
        callBack = funCallBack;
        if (!canShowActivite())
        {
            callBack(false);
            Debug.Log("不需要显示");
            return;
        }
        getActiviteUserInfo();
    }

    /// <summary>
    /// 是否可以显示活动按钮
    /// </summary>
    /// <returns>The show activite button.</returns>
    public bool canShowActivite()
    {
        if (result != null)
        {
            if (result.code != 200)
            {
                return false;
            }
            appPackageName = result.data.apkpackagename;
            // A nonzero showall skips both time windows entirely.
            if (result.data.showall == 0)
            {
                //活动已经在进行中才显示
                long current = DateTimeUtils.getCurrentDateTimeLongStatic();
                // A bound of -1 on either side disables that window. For example, begin 100, end
                // 200 and current 250 returns false.
                if (result.data.beginActiviteTime != -1 && result.data.endActiviteTime != -1)
                {
                    //表示有限定参与时间
                    if (current < result.data.beginActiviteTime || current > result.data.endActiviteTime)
                    {
                        return false;
                    }
                }

                //每天活动时间段
                if (result.data.dayStartTime != -1 && result.data.dayEndTime != -1)
                {
                    if (current < result.data.dayStartTime || current > result.data.dayEndTime)
                    {
                        Debug.Log("没到时间 current: " + current);
                        return false;
                    }
                }
            }
            //获取用户参与活动信息
            if (resp != null)
            {
                //当前用户没有这方面的领取
                if (getActiviteType() == ActiviteType.NONE)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    ///请求服务器，获取最新活动信息
    /// </summary>
    /// <returns>The activite info.</returns>
    /// <param name="channelName">Channel name.</param>
    public IEnumerator getActiviteInfo(string channelName)
    {
        string url = Config.gameURL + "/activite/getInfo?channelName=" + channelName;
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.Send();
        // On a network error or a non-200 status, a warning is shown and result keeps its previous
        // value.
        if (www.error != null)
        {
            Debug.Log(www.error);
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0,"连接服务器失败");
        }
        else if (www.responseCode == 200)
        {
            Debug.Log(www.downloadHandler.text);
            result = JsonParser.ToObject<ResultBean<ActiviteInfo>>(www.downloadHandler.text);
            // downUrl is replaced only by a non-empty value from a successful response; otherwise
            // the default stays.
            if (result.code == 200 && result.data.downUrl != null && result.data.downUrl.Length > 0)
            {
                downUrl = result.data.downUrl;
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0,"连接服务器失败");
        }
        www.Dispose();
    }

    /// <summary>
    /// 获取服务器用户参与活动信息
    /// </summary>
    public void getActiviteUserInfo()
    {
        Messager.Instance.GetActiviteInfo(CommnSdk.instance.channlType,OnGetActiviteInfoFinish);
    }

    /// <summary>
    /// A header code of 0 means success. On any other code only a warning is shown and the stored
    /// callback is never invoked.
    /// </summary>
    void OnGetActiviteInfoFinish(Header header, string s)
    {
        if (header.code == 0)
        {
            resp = JsonParser.ToObject<ActiviteRecodeResp>(s);
            ActiviteType type = getActiviteType();
            if (type != ActiviteType.NONE)
            {
                if (callBack != null)
                {
                    callBack(true);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(false);
                }
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    /// <summary>
    /// The button is always unlocked; the panel state is refreshed only when status is "1".
    /// </summary>
    public void refreshPanelActivite(string status)
    {
        Main.instance.panel_activite.UnlockedButton();
        if (status == "1")
        {
            Main.instance.panel_activite.refreshState();
        }        
    }
}
