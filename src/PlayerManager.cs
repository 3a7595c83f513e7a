using System.Collections.Generic;

/// <summary>
/// The signed-in player: SelfInfo from the server, playerData parsed from its playerData JSON.
/// </summary>
public class PlayerManager
{
    public delegate void DelegateNetSuccessCallBack();

    private static PlayerManager instance;

    public static PlayerManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Session token given by Register.
    /// </summary>
    public static string token;

    public PlayerInfo SelfInfo;
    public PlayerData playerData;
    public QuickLoginInfo RegInfo;
    public int RuleId;

    /// <summary>
    /// Called by updatePlayerInfo after a sync succeeds or fails. They are not cleared after the
    /// call; callers set them before each sync.
    /// </summary>
    public DelegateNetSuccessCallBack netCallback;
    public DelegateNetSuccessCallBack netFailCallback;

    public static void Init()
    {
        if (instance == null)
        {
            instance = new PlayerManager();
        }
    }

    /// <summary>
    /// Reply of SyncPlayerInfo: the whole player as the server holds it.
    /// </summary>
    public void updatePlayerInfo(Header header, string s)
    {
        if (header.code == 0)
        {
            InitCharacterResp resp = JsonParser.ToObject<InitCharacterResp>(s);
            DateTimeUtils.instance.initDefaultDateTime(header.time);
            setNewPlayerInfoData(resp.data);
            if (netCallback != null)
            {
                netCallback();
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
            if (netFailCallback != null)
            {
                netFailCallback();
            }
        }
    }

    /// <summary>
    /// A character the server has just made has no player data yet; it gets a new player's data.
    /// </summary>
    public void setNewPlayerInfoData(PlayerInfo info)
    {
        SelfInfo = info;
        if (string.IsNullOrEmpty(info.playerData))
        {
            InitNewPlayerData();
        }
        else
        {
            playerData = JsonParser.ToObject<PlayerData>(info.playerData);
        }
    }

    /// <summary>
    /// 新玩家数据: full tili and stamina, the three starting outfits, every list empty.
    /// </summary>
    public void InitNewPlayerData()
    {
        playerData = new PlayerData();
        playerData.tili = 100;
        playerData.stamina = 100;
        playerData.curGirlId = 1;
        playerData.curClothesId = 5102;
        playerData.playerUpdateTime = DateTimeUtils.instance.getCurrentDateTimeLong();
        playerData.playerSet = string.Empty;
        playerData.playerSign = new PlayerSignData();
        playerData.playerBag = new List<PlayerBagItemData>();
        playerData.playerJob = new PlayerJobData();
        playerData.playerTask = new List<PlayerTaskData>();
        playerData.playerVideo = new List<PlayerVideoItemData>();
        playerData.playerPhotoList = new List<PlayerPhotoListData>();
        playerData.playerPhoneList = new List<PlayerPhoneData>();
        playerData.playerSmsList0 = new List<PlayerSmsData>();
        playerData.playerSmsList1 = new List<PlayerSmsData>();
        playerData.playerSmsList2 = new List<PlayerSmsData>();
        playerData.playerFriendList = new List<PlayerFriendData>();
        playerData.playerPackageList = new List<PlayerPakcageData>();
        playerData.playerZhenCangItemDataList = new List<PlayerZhenCangItemData>();
        playerData.playerClothesDataList = new List<PlayerClothesData>();
        playerData.playerPlotItemData = new List<PlayerPlotItemData>();
        playerData.playerVideoNames = new List<int>();
        playerData.playerStoryVideoData = new List<PlayerStoryVideoData>();
        playerData.playerBuyVideoItem = new List<int>();
        // 每个女主一个测试视频列表
        playerData.testPlayerSotryVideoData = new List<TestPlayerStoryVideoData>[3];
        for (int i = 0; i < 3; i++)
        {
            playerData.testPlayerSotryVideoData[i] = new List<TestPlayerStoryVideoData>();
        }
        // 初始服装: 5000, 5102, 5200, one for each girl
        int[] clothes = { 5000, 5102, 5200 };
        for (int i = 0; i < clothes.Length; i++)
        {
            PlayerClothesData item = new PlayerClothesData();
            item.indexId = clothes[i];
            item.isBuy = true;
            playerData.playerClothesDataList.Add(item);
        }
    }
}
