/*
 * Turns each game action into a typed request, wraps it with a command number and queues it on
 * NetManager. Each action method fills one Req subclass and hands it to SendGameMsg, which
 * attaches the caller's callback and goes through AddGameNet. That method UTF-8 encodes the JSON
 * of the wrapped message and posts it, and the request's own EndGameNet coroutine handles the
 * reply. Init must be called before Instance is used, and NetManager and LoadingManager must
 * already exist.
 */
using System.Text;

/// <summary>
/// Builds the game messages and posts them to Config.gameURL through NetManager.
/// </summary>
public class Messager
{
    //命令号
    public const int CMD_REGISTER = 1;
    public const int CMD_INIT_CHARACTER = 2;
    public const int CMD_GENERATE_CHARACTER = 3;
    public const int CMD_CHANGE_PLAYER_INFO = 4;
    public const int CMD_SYNC_PLAYER_INFO = 5;
    public const int CMD_GET_ACTIVITE_INFO = 6;
    public const int CMD_SET_ACTIVITE_DOWNED = 7;
    public const int CMD_SET_ACTIVITE_UPLOADED = 8;
    public const int CMD_GET_PAY_ORDER_ID = 9;
    public const int CMD_QUERY_PAY_ORDER = 10;
    public const int CMD_CHANGLE_IS_SUCCESS = 11;
    public const int CMD_EXIT_GAME = 12;
    public const int CMD_BUY_GOODS = 13;

    private static Messager instance;

    public static Messager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Instance stays null until this runs; later calls keep the first instance.
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            instance = new Messager();
        }
    }

    /// <summary>
    /// 注册
    /// </summary>
    public void Register(string username, string macid, string channel, DelegateGameNetCallBack callBack)
    {
        RegisterReq req = new RegisterReq();
        req.username = username;
        // The password is always sent as an empty string.
        req.password = string.Empty;
        req.macid = macid;
        req.channel = channel;
        SendGameMsg(CMD_REGISTER, req, callBack);
    }

    /// <summary>
    /// 初始化角色
    /// </summary>
    public void InitCharacter(string token, DelegateGameNetCallBack callBack)
    {
        InitCharacterReq req = new InitCharacterReq();
        req.token = token;
        SendGameMsg(CMD_INIT_CHARACTER, req, callBack);
    }

    /// <summary>
    /// 生成角色
    /// </summary>
    public void GenerateCharacter(string token, string nickname, int sex, int face, DelegateGameNetCallBack callBack)
    {
        GenerateCharacterReq req = new GenerateCharacterReq();
        req.token = token;
        req.nickname = nickname;
        req.sex = sex;
        req.face = face;
        SendGameMsg(CMD_GENERATE_CHARACTER, req, callBack);
    }

    /// <summary>
    /// 修改角色信息. The player data sent is PlayerManager.Instance.playerData as JSON.
    /// </summary>
    public void ChangePlayerInfo(PlayerInfo info, DelegateGameNetCallBack callBack)
    {
        ChangePlayerInfoReq req = new ChangePlayerInfoReq();
        req.pid = info.id;
        req.nickname = info.nickname;
        // sex and exp are always sent as 0, whatever info holds; only id, nickname, face, money
        // and level come from info.
        req.sex = 0;
        req.face = info.face;
        // Needs PlayerManager.Init and a non-null playerData; JsonParser serialises whatever state
        // it holds at the time of the call.
        req.data = JsonParser.ToString(PlayerManager.Instance.playerData);
        req.money = info.money;
        req.exp = 0;
        req.level = info.level;
        SendGameMsg(CMD_CHANGE_PLAYER_INFO, req, callBack);
    }

    /// <summary>
    /// 同步玩家数据; the reply carries the whole player.
    /// </summary>
    public void SyncPlayerInfo(string cmd, string param, DelegateGameNetCallBack callBack)
    {
        SyncPlayerInfoReq req = new SyncPlayerInfoReq();
        req.cmd = cmd;
        req.param = param;
        SendGameMsg(CMD_SYNC_PLAYER_INFO, req, callBack);
    }

    public void GetActiviteInfo(string channel, DelegateGameNetCallBack callBack)
    {
        GetActiviteInfoReq req = new GetActiviteInfoReq();
        req.channel = channel;
        SendGameMsg(CMD_GET_ACTIVITE_INFO, req, callBack);
    }

    public void SetActiviteDowned(DelegateGameNetCallBack callBack)
    {
        // Both activity flags send a bare Req, and only the command number tells them apart.
        SendGameMsg(CMD_SET_ACTIVITE_DOWNED, new Req(), callBack);
    }

    public void SetActiviteUploaded(DelegateGameNetCallBack callBack)
    {
        SendGameMsg(CMD_SET_ACTIVITE_UPLOADED, new Req(), callBack);
    }

    /// <summary>
    /// The caller builds the whole request; nothing is filled in here.
    /// </summary>
    public void GetPayOrderId(GetPayOrderIdReq req, DelegateGameNetCallBack callBack)
    {
        SendGameMsg(CMD_GET_PAY_ORDER_ID, req, callBack);
    }

    public void queryPayOrderIdSuccess(PayOrderReq req, DelegateGameNetCallBack callBack)
    {
        SendGameMsg(CMD_QUERY_PAY_ORDER, req, callBack);
    }

    public void changleIsSuccess(QueryOrderReq req, DelegateGameNetCallBack callBack)
    {
        SendGameMsg(CMD_CHANGLE_IS_SUCCESS, req, callBack);
    }

    public void ExitGame(long uid, DelegateGameNetCallBack callBack)
    {
        PlayerInfoReq req = new PlayerInfoReq();
        req.uid = uid;
        SendGameMsg(CMD_EXIT_GAME, req, callBack);
    }

    public void BuyGoods(int shopid, int itemid, DelegateGameNetCallBack callBack)
    {
        BuyGoodsReq req = new BuyGoodsReq();
        req.shopid = shopid;
        req.itemid = itemid;
        SendGameMsg(CMD_BUY_GOODS, req, callBack);
    }

    private void SendGameMsg(int cmd, Req req, DelegateGameNetCallBack callBack)
    {
        NetGameRequest request = new NetGameRequest();
        // The command number and the body travel together, and the JSON of this wrapper is what
        // gets posted.
        request.msgGame = new RequestGameMsg(cmd, req);
        request.onCompleteGameDelegate = callBack;
        AddGameNet(request);
    }

    /// <summary>
    /// Posts the message on a fresh Http each time, so a retry does not see the failed one.
    /// </summary>
    public void AddGameNet(NetGameRequest request)
    {
        // The overlay shows as soon as the request is queued, so it is also up while earlier
        // queued requests finish.
        if (request.isShowLoading)
        {
            LoadingManager.instance.ShowLoading();
        }
        Http http = new Http();
        // Stored on the request so its reply coroutine can reach the state of this post.
        request.net = http;
        byte[] postData = Encoding.UTF8.GetBytes(JsonParser.ToString(request.msgGame));
        // Calling DoPost and EndGameNet only creates their iterators; neither body runs until
        // NetManager reaches this entry, and the post ends before the reply handling starts.
        NetManager.instance.StartNet(http.DoPost(Config.gameURL, postData), request.EndGameNet());
    }

    public void AddLoginNet(NetGameRequest request)
    {
        if (request.isShowLoading)
        {
            LoadingManager.instance.ShowLoading();
        }
        Http http = new Http();
        request.net = http;
        // Same path as AddGameNet, but it serialises msgLogin and posts to Config.loginURL;
        // msgGame is not used.
        byte[] postData = Encoding.UTF8.GetBytes(JsonParser.ToString(request.msgLogin));
        NetManager.instance.StartNet(http.DoPost(Config.loginURL, postData), request.EndLoginNet());
    }
}
