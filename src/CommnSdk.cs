/*
 * Connects the game to the Android bridge class and to the TalkingData analytics library, and runs
 * in-app payment. StartPay stores the purchase details, asks the game server for an order, and
 * OnCreateOrderComplete hands that order to the native payment call. The native side is given this
 * GameObject's name and the method name BuySuccessSend, which then polls the server every two
 * seconds until payment is confirmed, refused or timed out. On confirmation the delegate stored by
 * StartPay runs. Since buyId, pPrice, serverOrderId, userRoleId and payCallBack are single fields,
 * only one purchase can be in flight at a time. The class also keeps per-user story progress in
 * PlayerPrefs under keys prefixed with userIds, replays supplementary and restored orders, and
 * saves screenshots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class CommnSdk : MonoBehaviour
{

    /// <summary>
    /// TalkingData event ids. OnTDEvent compares actionId against these strings by value to decide
    /// whether an event is sent on every call or only once per user.
    /// </summary>
    public static readonly string EVENT_FIRST_AX = "第一次购买的道具是爱心早餐";
    public static readonly string EVENT_BUY_ID = "计费点购买次数";

    public static readonly string EVENT_HOME_TEQUAN = "主界面购买特权礼包";
    public static readonly string EVENT_SHOP_TEQUAN = "商城购买特权礼包";
    public static readonly string EVENT_FIRST_BUY_ITEM = "首次买的道具";
    public static readonly string EVENT_FIRST_DO_TASK = "首次点击的任务";
    public static readonly string EVENT_TOTAL_TASK = "当前关卡";

    /// <summary>
    /// Suffixes appended to userIds to form per-user PlayerPrefs flags, such as the home, shop and
    /// task "already sent" markers read in OnTDEvent.
    /// </summary>
    public static readonly string FIRST_BUY_ITME = "firstBuyItem";
    public static readonly string FIRST_BUY_HOME = "firstBuyHome";
    public static readonly string FIRST_BUY_SHOP = "firstBuyShop";
    public static readonly string FIRST_DO_TASK = "firstDoTask";

    /// <summary>
    /// Chooses the path in supplementOrder and restoreCallback. When true, the server applies the
    /// grant through SyncPlayerInfo. When false, the grant is applied to local player data and the
    /// whole player info is uploaded afterwards.
    /// </summary>
    public static bool syncPlayerInfo = true;

    /// <summary>
    /// Set by each StartPay and invoked by OnQueryOrderComplete once the server reports code 200. A
    /// second StartPay before confirmation replaces it.
    /// </summary>
    private DelegatePaySuccessCallBack payCallBack;
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened component.
    /// </summary>
    public static CommnSdk instance;
    /// <summary>
    /// Replaced with the real id by setTalkDataId, which initTalkData calls with the string
    /// returned by the native side.
    /// </summary>
    String talkdataId = "YOUR_TALKINGDATA_APP_ID";
    /// <summary>
    /// Stays -1 until setNeedPayOrder or the local branch of supplementOrder parses a pay id into
    /// it.
    /// </summary>
    private int currentPayId = -1;
    public bool isYsdk = false;// ysdk开关
    public string channlType;// 渠道类型
    /// <summary>
    /// buyId, pInfo, pPrice, pObjname and Pmethed describe the purchase started by the latest
    /// StartPay. The order callbacks, BuySuccessSend and BuySuccess read them later, so they must
    /// not change while a payment is pending.
    /// </summary>
    private string buyId;
    private string pInfo;
    private double pPrice;
    private string pObjname;
    private string Pmethed;
    /// <summary>
    /// serverOrderId and userRoleId are filled only when the server returns an order in
    /// OnCreateOrderComplete. They are reused by every poll in BuySuccessSend and by
    /// notifyServerBuySuccess.
    /// </summary>
    private string serverOrderId;
    private string userRoleId;
    /// <summary>
    /// Counts the re-queries made after a 404 "not yet paid" reply. It is set back to 0 when the
    /// 30-retry limit is reached.
    /// </summary>
    private int sendcount = 0;

    /// <summary>
    /// Created by setTDAccount. setTDLevel, setTDGameSever and setTDNickName dereference it, so
    /// setTDAccount must run before them.
    /// </summary>
    private TDGAAccount account;
    /// <summary>
    /// Holds the order id last passed to OnTDChargeRequest, so that OnTDChargeSuccess reports the
    /// same order.
    /// </summary>
    private String orderIds;
    /// <summary>
    /// Prefix for every PlayerPrefs key in this class. It is written by setUserId, setTDAccount and
    /// setPlayerProcess. While it is null, string concatenation yields the bare key, so keys are
    /// not separated per user.
    /// </summary>
    public string userIds = null;
    /// <summary>
    /// Set by setNeedPayOrder and cleared by logout and by the local branch of supplementOrder.
    /// </summary>
    public bool isNeedPayOrder = false;//是否话费补单


    /// <summary>
    /// Parameterless callback run after a payment is confirmed by the server.
    /// </summary>
    public delegate void DelegatePaySuccessCallBack();

    void Awake()
    {
        // No duplicate check is made, so a second CommnSdk in a scene takes over the static
        // reference.
        instance = this;
    }

    void initDebugLogin()
    {

    }
    /// <summary>
    /// 开始ysdk游登陆
    /// </summary>
    public void StartLogin()
    {
        // Passes this GameObject's name and the method name setUserId, so the Java side can hand
        // the user id back to setUserId on this object.
        AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
        jc.CallStatic("startLogin", gameObject.name, "setUserId");
    }

    public void setPackageCodeShow()
    {
        // The button is hidden only for the exact strings "google" and "IOS". Any other value,
        // including null before setTalkDataId has run, shows it.
        if (channlType == "google" || channlType == "IOS")
        {
            Main.instance.obj_topBar.btn_packageCode.SetActive(false);
        }
        else
        {
            Main.instance.obj_topBar.btn_packageCode.SetActive(true);
        }
    }

    public void setUserId(string id)
    {
        // Keeps the id for PlayerPrefs keys and forwards it to the login panel.
        userIds = id;
        Panel_Login.instance.setUserId(id);
    }


    /// 设置talkdataId,information:talkdataId#渠道
    public void setTalkDataId(string infos)
    {
        // Expects "appId#channel". For example, "abc#chan" gives talkdataId "abc" and channlType
        // "chan". Extra '#' parts are ignored. Input with no '#' makes dataitems[1] throw
        // IndexOutOfRangeException before TalkingData is started.
        var dataitems = infos.Split('#');

        talkdataId = dataitems[0];
        channlType = dataitems[1];
        TalkingDataGA.OnStart(talkdataId, channlType);        

    }
    /// <summary>
    /// 支付sdk
    /// </summary>
    /// <param name="objname">预支付回掉方法的物体名称</param>
    /// <param name="methed">预支付回掉方法</param>
    /// <param name="id">商品id</param>
    /// <param name="info">商品名称</param>
    /// <param name="price">商品价格</param>
	public void StartPay(String objname, String methed, string id, string info, string price, DelegatePaySuccessCallBack paySuccessCallback)
	{

		string time = System.DateTime.Now.ToString("yyyymmddhhmmss");
		// This local id is used only for the TalkingData charge request. The server's own order id
		// arrives later in OnCreateOrderComplete.
		string pOrderIds = time + userIds + this.buyId;
        // The purchase fields are stored before the server request because the asynchronous
        // callbacks read them instead of receiving them as parameters.
        this.payCallBack = paySuccessCallback;
        this.pObjname = objname;
        this.Pmethed = methed;
        this.buyId = id;
        this.pInfo = info;
		// Products "21" and "23" on the google or IOS channel have their price forced to "28"
		// before parsing. The server request and TalkingData both then see 28.
		if (id == "21" || id == "23") {
			if (this.channlType == "google" || this.channlType == "IOS") {
				price = "28";
			}
		}

        // double.Parse throws FormatException on a non-numeric price. That happens before any
        // order is requested.
        this.pPrice = double.Parse(price);
        //获取订单提交到服务器
        GetPayOrderIdReq payOrder = new GetPayOrderIdReq();
        payOrder.channelId = channlType;
        payOrder.productId = id;
        payOrder.productName = info;
        payOrder.money = price;
        payOrder.uid = PlayerManager.Instance.SelfInfo.id;
        payOrder.token = PlayerManager.token;
        // The reply is handled asynchronously in OnCreateOrderComplete.
        Messager.Instance.GetPayOrderId(payOrder, OnCreateOrderComplete);

        //talkingdata
        OnTDChargeRequest (pOrderIds, this.pInfo, this.pPrice,getPurchId(this.buyId), this.channlType);
    }


    /**
     * 服务器返回订单信息
     */
    private void OnCreateOrderComplete(Header header, string s)
    {
        // A header code of 0 means the request itself succeeded. The body is then parsed and the
        // native payment is launched with the server order id.
        if (header.code == 0)
        {
            GetPayOrderIdRsp res = JsonParser.ToObject<GetPayOrderIdRsp>(s);
            // 1.拉起预支付
            String orderid = res.order_id;
            string uid = PlayerManager.Instance.SelfInfo.id + "";
            serverOrderId = orderid;
            userRoleId = uid;
            AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
            // The native side receives the price as text made by concatenation, so a price of 6.5
            // is sent as "6.5" and 28 as "28". "BuySuccessSend" names the method it calls back on
            // this GameObject when payment finishes.
            jc.CallStatic("startPay", this.gameObject.name, "BuySuccessSend", buyId, pInfo, this.pPrice + "", orderid, uid, res.id + "");
        }
        else
        {
            // On a failed request no native payment is started, and the server's description is
            // shown.
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }


	/// <summary>
	/// Called by the native side after payment, and re-invoked by name from OnQueryOrderComplete
	/// while the server still answers 404. Renaming it breaks both callers. The loading panel stays
	/// up until OnQueryOrderComplete hides it.
	/// </summary>
	public void BuySuccessSend()
	{
        Main.instance.ShowPanelPayLoading();
        Debug.Log("查询订单是否已经支付成功了");
        PayOrderReq payReq = new PayOrderReq();
        payReq.orderId = serverOrderId;
        payReq.uid = userRoleId;
        payReq.money = pPrice + "";
        payReq.prodctId = buyId;
        payReq.channlId = channlType;
        // The verdict is handled in OnQueryOrderComplete.
        Messager.Instance.queryPayOrderIdSuccess(payReq, OnQueryOrderComplete);

    }

    private void OnQueryOrderComplete(Header header, string s)
    {
        // Outer check is the transport header. Inner res.code values: 200 means paid, 404 means
        // not paid yet, anything else is an error whose message is shown.
        if (header.code == 0)
        {
            PayOrderRsp res = JsonParser.ToObject<PayOrderRsp>(s);
            if (res.code == 200)
            {
                Main.instance.HidePanelPayLoading();
                //已经支付成功了修改玩家的数据再回调游戏
                AdsManager.instance.setUserHasPay(true);
                    payCallBack();
  
            }
            else if (res.code == 404)
            {
                //支付还没有成功在查询一下
                if (sendcount < 30)
                {
                    // Worked case: the first query returns 404 with sendcount 0. Retries happen at
                    // sendcount 0 through 29, giving 30 retries two seconds apart. The 31st 404
                    // finds sendcount at 30 and reports the timeout, about a minute after payment.
                    sendcount++;
                    // Invoke looks the method up by its string name on this MonoBehaviour.
                    Invoke("BuySuccessSend", 2f);
                }
                else
                {
                    // Resetting here gives the next purchase the full retry budget.
                    sendcount = 0;
                    Main.instance.HidePanelPayLoading();
                    WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "查询超时");
                }

            }
            else
            {
                Main.instance.HidePanelPayLoading();
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, res.msg);
            }
        }
        else
        {
            // Every exit except the 404 retry hides the loading panel, so it cannot stay on
            // screen.
            Main.instance.HidePanelPayLoading();
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    /// <summary>
    /// 购买成功回调
    /// </summary>
    public void BuySuccess()
    {
        // Reports to the server, then to TalkingData using the orderIds kept from
        // OnTDChargeRequest, then logs the buy id as an event.
        notifyServerBuySuccess();
        OnTDChargeSuccess();
        //talkingdata
        Dictionary<string, object> paramters = new Dictionary<string, object>();
        paramters.Add("buy_id", buyId);
        OnTDEvent(EVENT_BUY_ID, paramters);
    }

    private void notifyServerBuySuccess()
    {
        QueryOrderReq payReq = new QueryOrderReq();
        payReq.orderId = serverOrderId;
        payReq.uid = userRoleId;
        // The reply goes to OnChangleOrderComplete, which resends this request when the header
        // reports failure.
        Messager.Instance.changleIsSuccess(payReq, OnChangleOrderComplete);
    }

    /**
     * 服务器返回订单信息
     */
    private void OnChangleOrderComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            QueryOrderRsp res = JsonParser.ToObject<QueryOrderRsp>(s);
            // A successful reply shows nothing. Only a non-200 code surfaces the server message.
            if (res.code != 200)
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, res.msg);
            }
        }
        else
        {
            // A transport-level failure triggers an immediate resend with the same order and user
            // ids.
            notifyServerBuySuccess();
        }
    }

    public void setPlayerInfo(string eventType)
    {
        // Gathers the role's server id, id, name, money and level, plus six named balances. They
        // are sent in one native playerInfo call tagged with eventType.
        PlayerManager playerManager = PlayerManager.Instance;
        PlayerData playerData = PlayerManager.Instance.playerData;
        String serverid = playerManager.RuleId + "";
        String roleId = playerManager.SelfInfo.id + "";
        String roleName = playerManager.SelfInfo.nickname;
        String roleBalance = playerManager.SelfInfo.money + "";
        String rolelevel = playerManager.SelfInfo.level + "";

        // The list keeps a fixed order: tili, jingli, diamond, charm, knowledge, commerce. All
        // numbers are stored as strings.
        List<Balance> list = new List<Balance>();
        Balance tiBalance = new Balance();
        tiBalance.balanceid = "tili";
        tiBalance.balancenum = playerData.tili + "";
        tiBalance.balancename = "体力";
        list.Add(tiBalance);
        Balance jiBalance = new Balance();
        jiBalance.balanceid = "jingli";
        jiBalance.balancename = "精力";
        jiBalance.balancenum = playerData.stamina + "";
        list.Add(jiBalance);
        Balance diaBalance = new Balance();
        diaBalance.balanceid = "diamond";
        diaBalance.balancename = "钻石";
        diaBalance.balancenum = playerData.diamond + "";
        list.Add(diaBalance);
        Balance charmBalance = new Balance();
        charmBalance.balanceid = "charm";
        charmBalance.balancename = "颜值";
        charmBalance.balancenum = playerData.charm + "";
        list.Add(charmBalance);
        Balance knovBalance = new Balance();
        knovBalance.balanceid = "knowledge";
        knovBalance.balancename = "学识";
        knovBalance.balancenum = playerData.knowledge + "";
        list.Add(knovBalance);
        Balance comBalance = new Balance();
        comBalance.balanceid = "commerce";
        comBalance.balancename = "商业";
        comBalance.balancenum = playerData.commerce + "";
        list.Add(comBalance);

        // The balance list reaches the native side as a single JSON string.
        String roleBalanceList = JsonParser.ToString(list);

        AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
        jc.CallStatic("playerInfo", eventType, serverid, roleId, roleName, roleBalance, rolelevel, roleBalanceList);
    }

    public void hideSplash()
    {
        if (Main.instance.isShowProcess == false)
        {
            // Both branches make the same native hideSplash call.
            AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
            jc.CallStatic("hideSplash");
        }
        else
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
            jc.CallStatic("hideSplash");

        }
    }

    public void setProcess(int process)
    {
        // Forwards the integer as is to the native setProcess method.
        AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
        jc.CallStatic("setProcess", process);
    }

    public void setPlayerProcess(NewStoryVideoInfo video)
    {
        int id = video.girlId;
        // userIds is refreshed from the login panel before any key is built, so progress is stored
        // for the current login.
        userIds = Panel_Login.userId;
        // Progress counts only the first play of each video name. For example, a video named "v1"
        // with girlId 1 raises "<user>girl1_pro" from 0 to 1 and marks "<user>v1". Replaying "v1"
        // leaves the count alone.
        if (!(isExites(video.name)))
        {
            if (id == 0)
            {
                int girl0Index = PlayerPrefs.GetInt(userIds + "girl0_pro", 0);
                girl0Index++;
                PlayerPrefs.SetInt(userIds + "girl0_pro", girl0Index);
            }
            else if (id == 1)
            {
                int girl1Index = PlayerPrefs.GetInt(userIds + "girl1_pro", 0);
                girl1Index++;
                PlayerPrefs.SetInt(userIds + "girl1_pro", girl1Index);
            }
            else if (id == 2)
            {
                int girl2Index = PlayerPrefs.GetInt(userIds + "girl2_pro", 0);
                girl2Index++;
                PlayerPrefs.SetInt(userIds + "girl2_pro", girl2Index);
            }
            // Any girlId other than 0, 1 or 2 still marks the video as played but raises no
            // counter.
            setVideoName(video.name);
        }
        // Sent on every call, replays included. Because parameters are null, OnTDEvent attaches
        // the progress string.
        OnTDEvent(CommnSdk.EVENT_TOTAL_TASK, null);
    }

    private bool isExites(String key)
    {
        // A missing key returns -1. setVideoName stores 1, so only marked videos count as played.
        int playedMark = PlayerPrefs.GetInt(userIds + key, -1);
        if (playedMark > 0)
        {
            return true;
        }
        return false;
    }

    private void setVideoName(String key)
    {
        PlayerPrefs.SetInt(userIds + key, 1);
    }
    /*
     * 获取剧情进度
     * */
    public String getPlayerProcess()
    {
        //游戏进度
        int girl0Index = PlayerPrefs.GetInt(userIds + "girl0_pro", 0);
        
        int girl1Index = PlayerPrefs.GetInt(userIds + "girl1_pro", 0);
        
        int girl2Index = PlayerPrefs.GetInt(userIds + "girl2_pro", 0);
       
        // Gives the three per-girl counters joined by colons. For example, counters 3, 0 and 1
        // give "3:0:1". Counters never set read as 0.
        return girl0Index + ":" + girl1Index + ":" + girl2Index ;
    }

    public void initTalkData()
    {
        string info = talkdataId + "#" + channlType;
        AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
        // The native call must return the "appId#channel" form that setTalkDataId splits. A null
        // return throws there.
        info = jc.CallStatic<String>("initTalkData");
        setTalkDataId(info);
    }


    public void setTDAccount(String userId)
    {
        // A null or empty argument keeps the current userIds, so the TalkingData account falls
        // back to the id already known.
        if (userId != null && userId.Length > 0)
        {
            userIds = userId;
        }
        account = TDGAAccount.SetAccount(userIds);
    }

    public void setTDAccountType(AccountType type)
    {
    }

    public void setTDLevel(int level)
    {

        // Throws NullReferenceException if setTDAccount has not run yet.
        account.SetLevel(level);
    }

    public void setTDGameSever(String gameserver)
    {

        account.SetGameServer(gameserver);
    }

    public void setTDNickName(String name)
    {
        account.SetAccountName(name);
    }

    public void OnTDChargeRequest(string orderId, string iapId, double currencyAmount, double virtualCurrencyAmount, string paymentType)
    {
        // Remembered so that OnTDChargeSuccess can report the same order. StartPay passes
        // getPurchId(buyId) as the virtual currency amount.
        orderIds = orderId;
        TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, "CH", virtualCurrencyAmount, paymentType);
    }


    public void OnTDChargeSuccess()
    {
        TDGAVirtualCurrency.OnChargeSuccess(orderIds);
    }


    public void OnTDReward(double currencyAmount, string reason)
    {
        // OnTDReward through OnTDFailed forward their arguments unchanged to TalkingData's virtual
        // currency, item and mission calls.
        TDGAVirtualCurrency.OnReward(currencyAmount, reason);
    }

    public void OnTDPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }

    public void OnTDUse(string item, int itemNumber)
    {
        TDGAItem.OnUse(item, itemNumber);
    }

    public void OnTDBegin(string missionId)
    {
        TDGAMission.OnBegin(missionId);
    }

    public void OnTDCompleted(string missionId)
    {
        TDGAMission.OnCompleted(missionId);
    }

    public void OnTDFailed(string missionId, string cause)
    {
        TDGAMission.OnFailed(missionId, cause);
    }

    public void OnTDEvent(String actionId, Dictionary<string, object> parameters = null)
    {
        // When the caller gives no parameters, the only one sent is "process", the progress string
        // from getPlayerProcess.
        if (parameters == null)
        {

            parameters = new Dictionary<string, object>();
            parameters.Add("process", getPlayerProcess());
        }
        // The breakfast and first-item events are sent on every call. No "already sent" flag is
        // checked for them here.
        if (actionId == EVENT_FIRST_AX)//第一次买爱心早餐
        {
            TalkingDataGA.OnEvent(actionId, parameters);
            return;
        }
        else if (actionId == EVENT_HOME_TEQUAN)//主页买特权
        {
            // The home, shop and task events are sent only while their per-user flag is missing
            // (-1). The flag is then set to 1, so later calls send nothing. With userIds "u1" the
            // key is "u1firstBuyHome".
            int firstBuyItem = PlayerPrefs.GetInt(userIds + FIRST_BUY_HOME, -1);
            if (firstBuyItem < 0)
            {
                TalkingDataGA.OnEvent(actionId, parameters);//为-1为第一次买
            }
            PlayerPrefs.SetInt(userIds + FIRST_BUY_HOME, 1);
        }
        else if (actionId == EVENT_SHOP_TEQUAN)//商城买特权
        {
            int firstBuyShop = PlayerPrefs.GetInt(userIds + FIRST_BUY_SHOP, -1);
            if (firstBuyShop < 0)
            {
                TalkingDataGA.OnEvent(actionId, parameters);//为-1为第一次买
            }
            PlayerPrefs.SetInt(userIds + FIRST_BUY_SHOP, 1);
        }
        else if (actionId == EVENT_FIRST_BUY_ITEM)//首次买某个道具
        {
            TalkingDataGA.OnEvent(actionId, parameters);
        }
        else if (actionId == EVENT_FIRST_DO_TASK)//玩某个小游戏
        {
            int firstDoTask = PlayerPrefs.GetInt( userIds + FIRST_DO_TASK, -1);
            if (firstDoTask < 0)
            {
                TalkingDataGA.OnEvent(actionId, parameters);//为-1为第一次点击任务
            }
            PlayerPrefs.SetInt(userIds + FIRST_DO_TASK, 1);

        }
        else
        {
            // Any id not matched above, including EVENT_BUY_ID and EVENT_TOTAL_TASK, is sent every
            // time.
            TalkingDataGA.OnEvent(actionId, parameters);//其他的事件
        }

    }

	public void logout(){
    
        // Resets the UI to the login panel and clears login and pay-order state before telling the
        // server the player left.
        Main.instance.initView();
        Main.instance.ShowPanelLogin();
        Main.instance.panel_login.isLogined = false;
        isNeedPayOrder = false;
        Panel_Login.userId = null;
        Messager.Instance.ExitGame(PlayerManager.Instance.SelfInfo.id, null);
	}

	/// <summary>
	/// 开始截屏
	/// </summary>

	public void startScreent()
	{
		// Runs as a coroutine because the capture must wait for the end of the frame.
		StartCoroutine(getScreentshort());
	}
    
    public IEnumerator getScreentshort()
    {
		
		// Reading pixels only after rendering has finished makes the capture contain the complete
		// frame.
		yield return new WaitForEndOfFrame ();
        string imagePath = string.Empty;
        string filename = "/screencapture.png";
        // The folder depends on the platform. Mobile uses persistentDataPath, the Windows player
        // uses dataPath, and the editor uses the project root. Other platforms keep the empty
        // path.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			imagePath = Application.dataPath;
		}
        else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			imagePath = Application.dataPath;
			// In the editor dataPath ends in "/Assets". Removing it leaves the project folder.
			imagePath = imagePath.Replace("/Assets", "");
		}

        // RGB24 drops alpha, and the texture matches the current screen size.
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false); //纹理

        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		// The PNG bytes are taken from the uncompressed pixels read above.
		byte[] bytes = texture.EncodeToPNG();

        texture.Compress(false);

        string Path_save = imagePath + "/" + filename;
        // Every capture uses the same file name, so each one overwrites the last.
        File.WriteAllBytes(Path_save, bytes);

        // Only Android is given the file path through the bridge.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
            jc.CallStatic("setBitmapPath", Path_save);
        }
    }

	/**
     * 用户已经开始游戏
     */
    public void notifyGameing()
    {
        // On other platforms the call does nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
            jc.CallStatic("isLoginedGameing");
        }
    }

    /**
     * 通知支付已经到账
     */
    public void notifyBuySuccess()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log( "开始通知支付已经到账了");
            AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
            jc.CallStatic("gameBuySuccess");
        }
    }

    /// <summary>
    /// 设置是否需要话费补单
    /// </summary>
    /// <param name="payId">话费Id</param>
    public void setNeedPayOrder(string payId)
    {
        // int.Parse throws FormatException on a non-numeric id, leaving both fields unchanged.
        int pId = int.Parse(payId);
        this.isNeedPayOrder = true;
        this.currentPayId = pId;
    }

    /// <summary>
    /// 开始补单
    /// </summary>
    /// <param name="payId">补单的计费点</param>
    public void supplementOrder(string payId)
    {
        if (syncPlayerInfo)
        {
            PlayerManager instance = PlayerManager.Instance;
            // The parameterless OnSupComplete is stored as PlayerManager's netCallback, and
            // updatePlayerInfo handles the server reply.
            instance.netCallback = OnSupComplete;
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.buyGiftSuccess, payId, instance.updatePlayerInfo);
        }
        else
        {
                // The local path parses the pay id and uses it directly as the index into
                // GiftData. The id must be within that array's range.
                int pId = int.Parse(payId);
                this.currentPayId = pId;
                this.isNeedPayOrder = false;

                NewGiftInfo[] giftsInfo = GameInfoManager.GiftData;
                NewGiftInfo giftInfo = giftsInfo[this.currentPayId];
                // Ranges by pay id: below 10 adds diamonds; 11 to 16 goes to BuyTehuiComplete; 20
                // and up goes to BuyPakcageComplete; 10 and 17 to 19 go to BuySmsComplete. For
                // example, 12 gives the tehui path and 18 gives the SMS path.
                if (this.currentPayId < 10)
                {
                    PlayerManager.Instance.playerData.diamond += giftInfo.addDiamond;
                }
                else if (this.currentPayId > 10 && this.currentPayId <= 16)
                {
                    ToolFunc.BuyTehuiComplete(giftInfo);
                }
                else if (this.currentPayId >= 20)
                {
                    ToolFunc.BuyPakcageComplete(giftInfo);
                }
                else
                {
                    ToolFunc.BuySmsComplete(giftInfo);
                }


                // The modified SelfInfo is uploaded, and the reply goes to the two-argument
                // OnSupComplete overload.
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSupComplete);
        }
    }

    /// <summary>
    /// This overload serves as PlayerManager's netCallback in the sync path. The overload below
    /// handles the ChangePlayerInfo reply.
    /// </summary>
    private void OnSupComplete()
    {
        Main.instance.obj_topBar.UpdateTopBar();
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "补单成功");
    }

    private void OnSupComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp res = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            // A data value of 0 counts as success. Any other value, or a failed header, shows
            // nothing.
            if (res.data == 0)
            {
                // The server time from the header resets DateTimeUtils before the UI refresh.
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.obj_topBar.UpdateTopBar();
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "补单成功");
            }
        }
    }

    public void restore()
    {
      
    }

    public void restoreCallback(string prodectIds)
    {
        // An empty string shows the "nothing to restore" warning. A null argument throws on
        // Length.
        if (prodectIds.Length > 0)
        {

            if (syncPlayerInfo)
            {
                PlayerManager instance = PlayerManager.Instance;
                instance.netCallback = OnBuyPackageComplete;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.restore, prodectIds, instance.updatePlayerInfo);
            }
            else
            {
                // Ids are '#'-separated. For example, "5#7" grants the god and finish packages.
                // Unknown ids are skipped, but an empty part such as in "5#" makes int.Parse throw
                // before any upload.
                string[] product_ids = prodectIds.Split('#');
                for (int i = 0; i < product_ids.Length; i++)
                {
                    // Id 5 also sets charm, knowledge and commerce to 9999. Ids 6 and 7 only set
                    // their package flag.
                    int product_id = int.Parse(product_ids[i]);
                    if (product_id == 5)//超级玩家无限专属特权
                    {
                        PlayerManager.Instance.playerData.god_Package = 1;
                        PlayerManager.Instance.playerData.charm = 9999;
                        PlayerManager.Instance.playerData.knowledge = 9999;
                        PlayerManager.Instance.playerData.commerce = 9999;
                    }
                    if (product_id == 6)//超级玩家不限次数特权
                    {
                        PlayerManager.Instance.playerData.nolimit_Package = 1;

                    }
                    if (product_id == 7)//通关玩家专属特权
                    {
                        PlayerManager.Instance.playerData.finish_Package = 1;
                    }
                }
                // The upload reply goes to the two-argument OnBuyPackageComplete.
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnBuyPackageComplete);
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "没有需要恢复的产品");
        }
    }

    /// <summary>
    /// The parameterless overload is the netCallback for the sync path. Both overloads refresh the
    /// package shop and the top bar.
    /// </summary>
    private void OnBuyPackageComplete()
    {
        Main.instance.panel_shop.Init(Panel_Shop.SHOP_TYPE_PACKAGE);
        Main.instance.obj_topBar.UpdateTopBar();
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "恢复成功");
    }

    private void OnBuyPackageComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp res = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (res.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.panel_shop.Init(Panel_Shop.SHOP_TYPE_PACKAGE);
                Main.instance.obj_topBar.UpdateTopBar();
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "恢复成功");
            }
        }
    }

    public int getPurchId(String id)
    {
        // Maps product ids "0" to "4" to 60, 120, 300, 1280 and 6480. Any other id returns 1. For
        // example, "3" gives 1280 and "21" gives 1. StartPay sends this value to TalkingData as
        // the virtual currency amount.
        int money = 1;
        switch (id)
        {
            case "0":
                money = 60;
                break;
            case "1":
                money = 120;
                break;

            case "2":
                money = 300;
                break;

            case "3":
                money = 1280;
                break;
            case "4":
                money = 6480;
                break;



        }

        return money;
    }

    /// <summary>
    /// One named entry in the balance list that setPlayerInfo serializes to JSON. Every field is a
    /// string, numbers included.
    /// </summary>
    public class Balance
    {
        public String balanceid;
        public String balancename;
        public String balancenum;
    }
}
