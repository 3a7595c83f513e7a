/*
 * Runs login and character creation: a quick-login tap registers the stored user id, the returned
 * token is saved and used to fetch the character, and the reply either enters the game or leads to
 * making a character. Two branches run throughout, chosen by CommnSdk.syncPlayerInfo: with it,
 * server data is applied directly; without it, a missing character gets a random name and
 * new-player data is built locally and saved back before the game starts. The static userId must
 * be set before quick login, and RegInfo must hold the token before any character request.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Login : MonoBehaviour
{

    /// <summary>
    /// Static, so it is shared by every instance; null means no account yet, and quick login then
    /// starts the SDK login instead of registering.
    /// </summary>
    public static string userId = null;

    /// <summary>
    /// Any name containing one of these substrings is refused by OnClick_CreatePlayer.
    /// </summary>
    private static readonly string[] InvalidCustomChars = new string[]
    {
        "'", "\"",
        "~",
        "`",
        "!",
        "@",
        "#",
        "$",
        "%",
        "^",
        "&",
        "*",
        "(",
        ")",
        "+",
        "=",
        ">",
        "<",
        "|",
        "{",
        "}",
        "/",
        "\\",
        ":",
        ";",
        ",",
        "?"
    };

    public bool toggle_nickname;
    public Text nickname;
    public Text password;

    public GameObject obj_panelCreatePlayer;

    public Text text_introduce;
    /// <summary>
    /// Picks the progress step used when the intro countdown ends: 0 goes to 10, 1 to 20, and any
    /// other value only hides the panel.
    /// </summary>
    public int introType;

    public Button btn_quickLogin;
    public Button btn_changeName;
    public Image img_head;
    public Button btn_createPlayer;

    public InputField input_name;
    public static Panel_Login instance;

    public Text text1;
    public Text text2;
    private int headIndex;

    private bool isShowIntroduce;
    private int _time;

    public bool isLogined;


    void Awake()
    {
        instance = this;
        // The create panel starts hidden, and within this class only ShowCreatePlayer opens it.
        obj_panelCreatePlayer.SetActive(false);
        isShowIntroduce = false;
    }

    void Start()
    {
        SoundManager.instance.PlayBackground(0);
    }

    void Update()
    {
        // _time counts frames, not seconds: it drops by one each Update, so at 60 frames per
        // second a value of 120 lasts about two seconds.
        if (isShowIntroduce)
        {
            _time -= 1;
            if (_time <= 0)
            {
                gameObject.SetActive(false);
                switch (introType)
                {
                    case 0:
                        Main.instance.SetGameMainProgress(10);
                        break;
                    case 1:
                        Main.instance.SetGameMainProgress(20);
                        break;
                }
            }
        }
    }

    public void setUserId(string id)
    {
        userId = id;
    }

    public void OnClick_QuickLogin()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        //	第三方示例sdk的登陆相关。第三方请按同样逻辑处理。
        if (userId == null)
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "登陆账号不能为空");
            CommnSdk.instance.StartLogin();
        }
        else
        {
            Debug.Log("channel:" + CommnSdk.instance.channlType);
            // The tap is dropped while Config.downLoadURL is empty; the config request is started
            // and the player has to tap again.
            if (Config.downLoadURL.Length < 1)
            {
                StartCoroutine(Main.instance.getServerConfig());
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "正在请求服务器");
                return;
            }
            // The device's unique id and the channel type go along with the user id, and
            // QuickLoginComplete handles the reply.
            Messager.Instance.Register(userId, SystemInfo.deviceUniqueIdentifier, CommnSdk.instance.channlType, QuickLoginComplete);
        }
    }

    void QuickLoginComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            RegisterResp resp = JsonParser.ToObject<RegisterResp>(s);
            // The token is kept in two places: the static PlayerManager.token and RegInfo, which
            // the later character calls read.
            PlayerManager.token = resp.data;
            QuickLoginInfo quick = new QuickLoginInfo();
            quick.token = resp.data;
            quick.msg = string.Empty;
            PlayerManager.Instance.RegInfo = quick;
            Messager.Instance.InitCharacter(PlayerManager.Instance.RegInfo.token, OnInitPlayerComplete);
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    void OnInitPlayerComplete(Header header, string s)
    {
        Debug.Log("OnInitPlayerComplete: " + s);
        ActiviteManager.instance.getCurrentInfo(CommnSdk.instance.channlType);
        // Whichever branch runs, the activity-info request above has already gone out, even when
        // the reply is a failure.
        if (CommnSdk.syncPlayerInfo)
        {
            // Code 0 means a character exists; code 1 means none does, so the create panel opens
            // for the player to choose a name and head.
            if (header.code == 0)
            {
                InitCharacterResp resp = JsonParser.ToObject<InitCharacterResp>(s);
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                PlayerManager.Instance.setNewPlayerInfoData(resp.data);
                CommnSdk.instance.setUserId(userId);
                gameObject.SetActive(false);
                CommnSdk.instance.notifyGameing();
                CommnSdk.instance.setTDAccount(userId);
                CommnSdk.instance.setTDGameSever("恋爱进行时");
                CommnSdk.instance.setTDNickName(PlayerManager.Instance.SelfInfo.nickname);
                isLogined = true;
                Main.instance.UpdateTopBar();
                Main.instance.startTimer();
                // The game resumes at the progress step stored in the player's data; newly created
                // characters start at step 0 instead.
                Main.instance.SetGameMainProgress(PlayerManager.Instance.playerData.gameProgress);
                CommnSdk.instance.setPlayerInfo("enterServer");
                CommnSdk.instance.setPackageCodeShow();
            }
            else if (header.code == 1)
            {
                ShowCreatePlayer();
            }
            else
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
            }
            return;
        }
        // Without sync, code 1 (no character yet) makes a character with a random name, with no
        // chance to choose; any other non-zero code shows the server's message.
        if (header.code == 0)//-------------------------------这里代表是老玩家，已经创建了角色，直接进入游戏
        {
            InitCharacterResp resp = JsonParser.ToObject<InitCharacterResp>(s);
            DateTimeUtils.instance.initDefaultDateTime(header.time);
            // Unlike the sync path, the player data is parsed here from the character's JSON
            // string, and SetPlayerInfo also updates the top bar.
            SetPlayerInfo(resp);
            CommnSdk.instance.setUserId(userId);
            gameObject.SetActive(false);
            CommnSdk.instance.notifyGameing();
            Main.instance.startTimer();
            Main.instance.SetGameMainProgress(PlayerManager.Instance.playerData.gameProgress);
        }
        else if (header.code == 1)//------------------------------这里是新玩家，需要创建角色，名字，随机生成
        {
            // headIndex is whatever Event_ChangeHead last set, or 0 if no head was ever picked.
            Messager.Instance.GenerateCharacter(PlayerManager.Instance.RegInfo.token, ToolFunc.CreateName(), 0, headIndex, new DelegateGameNetCallBack(OnCreatePlayerComplete));
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    public void OnClick_ChangeHead()
    {
    }

    public void Event_ChangeHead(int _index)
    {
       
        headIndex = _index;
        // Example: index 3 loads sprite login_head3; overrideSprite changes what is shown without
        // replacing the Image's own sprite.
        img_head.overrideSprite = ToolFunc.loadSprite("login_head" + (_index));

    }


    public void OnClick_ChangeName()
    {
        input_name.text = ToolFunc.CreateName();
    }

    public void ShowLogin()
    {
        CommnSdk.instance.StartLogin();
        gameObject.SetActive(true);
        // Brings back the quick-login button that ShowCreatePlayer hides.
        btn_quickLogin.gameObject.SetActive(true);
    }

    public void ChangeAccount()
    {
        CommnSdk.instance.StartLogin();
    }

    public void ShowCreatePlayer()
    {
        text1.gameObject.SetActive(false);
        text2.gameObject.SetActive(false);
        gameObject.SetActive(true);
        btn_quickLogin.gameObject.SetActive(false);
        obj_panelCreatePlayer.SetActive(true);
    }

    public void OnClick_CreatePlayer()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        // Checks run in order (empty, forbidden characters, then length), and the first one that
        // fails shows its warning and sends nothing.
        if (input_name.text != null && input_name.text.Length > 0)
        {
            bool hasInvalidChar = false;
            for (int i = 0; i < InvalidCustomChars.Length; i++)
            {
                if (input_name.text.Contains(InvalidCustomChars[i]))
                {
                    hasInvalidChar = true;
                    break;
                }
            }
            // 自定义角色名非法
            if (hasInvalidChar)
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "名字有非法字符");
                return;
            }
            // Length counts UTF-16 chars, so a six-character Chinese name passes while a
            // seven-letter one is refused.
            if (input_name.text.Length > 6)
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "名字不能超过6位");
                return;
            }
            Messager.Instance.GenerateCharacter(PlayerManager.Instance.RegInfo.token, input_name.text, 0, headIndex, new DelegateGameNetCallBack(OnCreatePlayerComplete));
        }
        else {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "名字为空");
        }
    }

    /// <summary>
    /// Both branches hide the panel; the sync path starts the game now, the other only after the
    /// new data is saved, and shows the create panel again if the save fails.
    /// </summary>
    void OnCreatePlayerComplete(Header header, string _s)
    {
        if (header.code == 0)
        {
            InitCharacterResp resp = JsonParser.ToObject<InitCharacterResp>(_s);
            Debug.Log("-----resp.data------"+resp.data);
            DateTimeUtils.instance.initDefaultDateTime(header.time);
            obj_panelCreatePlayer.SetActive(false);
            gameObject.SetActive(false);
            if (CommnSdk.syncPlayerInfo)
            {
                //【同步完整信息】
                //覆盖前端创建RoleInfo数据。
                PlayerManager.Instance.setNewPlayerInfoData(resp.data);
                obj_panelCreatePlayer.SetActive(false);
                CommnSdk.instance.setPlayerInfo("createRole");
                Main.instance.SetGameMainProgress(0);
                
                Main.instance.startTimer();
                CommnSdk.instance.setPlayerInfo("enterServer");
                isLogined = true;
                Main.instance.UpdateTopBar();
            }
            else {
                 PlayerManager.Instance.SelfInfo = resp.data;
                 // New characters get 100 money on the client, and SelfInfo is then sent with
                 // ChangePlayerInfo; the game starts only when that save reports success.
                 PlayerManager.Instance.SelfInfo.money = 100;
                 PlayerManager.Instance.InitNewPlayerData();
                 // Stamps the new player data with the server time from the create reply.
                 PlayerManager.Instance.playerData.playerUpdateTime = header.time;
                 Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnUpdateNewPlayerDataComplete);
            }
            // These run for both branches straight after the create reply, before the save in the
            // non-sync branch has finished.
            CommnSdk.instance.setTDAccount(userId);
            CommnSdk.instance.setTDGameSever("恋爱进行时");
            CommnSdk.instance.setTDNickName(PlayerManager.Instance.SelfInfo.nickname);
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    void OnUpdateNewPlayerDataComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            // data 0 means the save worked; otherwise a warning shows and the character can be
            // created again.
            if (resp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                obj_panelCreatePlayer.SetActive(false);
                CommnSdk.instance.setPlayerInfo("createRole");
                Main.instance.SetGameMainProgress(0);
                Main.instance.startTimer();
                isLogined = true;
            }
            else
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "创建角色失败");
                // Reopening the create panel hides the quick-login button and both texts, so the
                // player can only try creating again.
                ShowCreatePlayer();
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
            ShowCreatePlayer();
        }
    }
    private void SetPlayerInfo(InitCharacterResp _resp)
    {
        PlayerManager.Instance.SelfInfo = _resp.data;
        // playerData arrives as a JSON string inside the character data and is parsed into its own
        // object here.
        PlayerManager.Instance.playerData = JsonParser.ToObject<PlayerData>(_resp.data.playerData);
        isLogined = true;
        Main.instance.addLoginAutoTiLi(-1);
        Main.instance.UpdateTopBar();
    }
}
