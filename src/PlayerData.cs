/*
 * Plain data classes for one player's saved state: the PlayerData root holds currencies, stats,
 * progress and purchase flags, plus lists of small record classes for bag items, tasks, messages,
 * photos, clothes and videos. They hold no logic; other classes read and change the fields
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerData{

    /** 钻石数量 */
    public int diamond;
    /// <summary>
    /// Raised by package-code grants and capped at 100 there.
    /// </summary>
    public int tili;
    /// <summary>
    /// Capped at 100 by the same grant code, which adds its JingLi amount here.
    /// </summary>
    public int stamina;
    public int tiliBuyCount;
    public int staminaBuyCount;

    /** 魅力 */
    public int charm;
    /** 知识 */
    public int knowledge;
    /** 商业 */
    public int commerce;

    
    /** 当前角色ID */
	public int curGirlId;
    /** 当前角色服装 */
    public int curClothesId;
    /** 游戏进度 */
    public int gameProgress;
	/** 洗手间触发记录1 */
    public int playerState0;
    /** 买礼物记录 */
    public int playerState1;
    /** 买奖品的记录 */
    public int playerState2;


    /** 玩家更新时间 */
    public long playerUpdateTime;

    /** 玩家设置 */
    public string playerSet;

    /** 司诺收集 */
    public int si_nuo_Collections;
    /** 娜美收集 */
    public int na_mei_Collections;
    /** 佳佳收集 */
    public int jia_jia_Collections;

    /** 通关 */
    public int finish_Package;
    /** 爽翻 */
    public int god_Package;
    /** 全无限 */
    public int nolimit_Package;

    /** 全无限结束时间 */
    public long getNolimitPackageTime;

    /** 司诺单品 */
    public int si_nuo_sigle;
    /** 娜美单品 */
    public int na_mei_sigle;
    /** 佳佳单品 */
    public int jia_jia_sigle;



    /** 签到数据 */
    public PlayerSignData playerSign;
    /** Item列表 */
    public List<PlayerBagItemData> playerBag;
    /** 主角的职业数据 */
    public PlayerJobData playerJob;
    /** 主页任务数据 */
    public List<PlayerTaskData> playerTask;
    /** 视频数据 */
    public List<PlayerVideoItemData> playerVideo;
    /** 女主相册数据 */
    public List<PlayerPhotoListData> playerPhotoList;
    /** 电话播放数据 */
    public List<PlayerPhoneData> playerPhoneList;
    /** 短信数据 */
    public List<PlayerSmsData> playerSmsList0;
    /** 动态短信数据 */
    public List<PlayerSmsData> playerSmsList1;
    /** 通知短信数据 */
    public List<PlayerSmsData> playerSmsList2;
    /** 聊天记录 */
    public List<PlayerFriendData> playerFriendList;
    /** 礼包数据 */
    public List<PlayerPakcageData> playerPackageList;

    /** 珍藏记录 */
    public List<PlayerZhenCangItemData> playerZhenCangItemDataList;
    /** 衣服数据 */
    public List<PlayerClothesData> playerClothesDataList;
    /** 道具数据 */
    public List<PlayerPlotItemData> playerPlotItemData;


    public List<int> playerVideoNames;


    //SG的剧情视频
    public List<PlayerStoryVideoData> playerStoryVideoData;
    //购买的视频
    public List<int> playerBuyVideoItem;
    //测试集
    public List<TestPlayerStoryVideoData>[] testPlayerSotryVideoData;

}

public class PlayerZhenCangItemData{
    public int id;
    public int girlID;
    public bool isBuy;

}

public class PlayerSmsData{
    public bool smsIsEnd;
    public long smsSendTime;
    public string smsStage;
    public List<int> smsData;
}

public class PlayerPhoneData {
    public string phoneStage;
    public List<int> phoneData;
}

public class PlayerFriendData {
    public string s_d;
    public int i_id;
    public long l_time;
    public bool r;
}

public class PlayerPakcageData{
    public int packageIndex;
    public bool isBuy;
}

public class PlayerSignData{
    public int signID;
    public long time;
    public bool isReceive;
}

/// <summary>
/// The task row treats a missing entry and a zero itemNum differently: only a missing entry opens
/// the shop prompt.
/// </summary>
public class PlayerBagItemData{
    public int itemID;
    public int itemNum;
}

public class PlayerPlotItemData {
    public int itemID;
    public bool isBuy;
}

public class PlayerJobData {
    public int jobIndex;
    public int jobNum;
}

/// <summary>
/// Each entry sits at the same index as its task in GameInfoManager.TaskData.
/// </summary>
public class PlayerTaskData {
    /// <summary>
    /// Lowered by one when a task starts and restored if the server returns an error header; at
    /// zero or below the task row shows the buy-time button.
    /// </summary>
    public int taskNum;
    /// <summary>
    /// A value of zero or below makes the buy-time button show a warning.
    /// </summary>
    public int taskAddNum;
}

public class PlayerVideoItemData{
    /** 女主ID */
    public int girlID;
    /** 天赋技能类型 */
    public int videoName;
    /** 是否已经播放过 */
    public bool isPlayed;
    /** 通关状态 */
    public int State;

}

public class PlayerPhotoListData {
    public int photoListID;
    public List<PlayerPhotoData> photoData;
}

public class PlayerPhotoData {
    public int photoID;
    public bool isUnLock;
}

public class PlayerClothesData {
    public int indexId;
    public bool isBuy;
}

public class PlayerStoryVideoData {
    public string storyVideoName;
    public bool canPlay;
}

public class TestPlayerStoryVideoData {
    public int videoIndex;
    public string storyVideoName;
    public bool isPlay;
    public long unLockTime;
}
