/*
 * Plain data records for game content and settings: levels, sign-in rewards, gifts, items, jobs,
 * tasks, videos and their dialog lines, photo albums, touch and idle clips, clothes, mini games
 * and collectibles. The classes hold only public fields with no behaviour or validation. Nothing
 * in this file assigns them, so ints and bools start at 0 and false, and strings and arrays start
 * at null until set. CommnSdk uses NewGiftInfo and NewStoryVideoInfo.
 */
using UnityEngine;

/// <summary>
/// Declares no members.
/// </summary>
public class DataInfo {

}

public class NewLevelData
{
    public int id;
    public int girl;
    public int charm;
    public int knowledge;
    public int commerce;
    public int video;
    public string sms;
    public int album;
    public int collection;
    public int voice;
    /// <summary>
    /// Both flags default to false until set.
    /// </summary>
    public bool videoIsPlayed;
    public bool smsIsEnd;
}

public class NewSignInfo
{
    public int id;
    public int day;
    public int gold;
    public int[] items;
    public int[] count;
}

/// <summary>
/// CommnSdk.supplementOrder picks one gift by pay id from GameInfoManager.GiftData. It adds
/// addDiamond directly for ids below 10 and hands the whole record to ToolFunc helpers for other
/// ids. Prices are kept as text, not numbers.
/// </summary>
public class NewGiftInfo
{
    public int id;
    public string name;
    public int type;
    public string info;
    public int[] itemID;
    public int[] itemNum;
    public int addCoin;
    public int addDiamond;
    public int priceType;
    public string oldPrice;
    public string newPrice;
    public int limit;
    public string icon;
    public int charm;
    public int knowledge;
    public int commerce;
}

public class NewItemInfo
{
    public int id;
    public string name;
    public string icon;
    public int type;
    public string des;
    public int price;
    public int charm;
    public int knowledge;
    public int commerce;
    public int count;
    public int limit;
    public int queue;
    /// <summary>
    /// False by default, so an item counts as not bought until the flag is set.
    /// </summary>
    public bool isBuy;
}

public class NewJobInfo
{
    public int id;
    public string title;
    public int gold;
    public int num;
    public string icon;
    public int gameType;
    public int addMoney;
    public int promotion;
    public int[] photoID;
}

public class NewTaskInfo
{
    public int id;
    public string title;
    public string icon;
    public int gameType;
    public int knowledge;
    public int commerce;
    public int charm;
    public int addgold;
    public int girlID;//所属女孩
    public int NeedTiLi; //消耗体力
}

public class NewVideoInfo
{
    public int id;
    public string nextName;
    public string text;
    public string choice;
    public string branch;
    public string dialog;
    public int price;
    public string url;
    public string stage;
    public string name;
    public string title;
    public int main;
}


/// <summary>
/// CommnSdk.setPlayerProcess uses girlId 0 to 2 to pick a progress counter, and name as part of the
/// PlayerPrefs key marking the video as played. Two videos sharing a name count as one.
/// </summary>
public class NewStoryVideoInfo
{
    public int id;
    public string nextName;
    public string text;
    public string choice;
    public string branch;
    public string dialog;
    public int price;
    public string url;
    public string stage;
    public string name;
    public string title;
    public int type;//1-休闲，3-游戏
    public int girlId;
    public int item;
    public int time;
    public string cover;
    public bool canPlay;
    public int main;
    public string end;
}

public class NewVideoDialogInfo
{
    public int id;
    public string videoName;
    public int roleIndex;//0-玩家，1-女孩
    public float timeBegin;
    public float timeDuration;
    public string text;
}

public class NewPhotoListInfo
{
    public int id;
    public string title;
    public int level;
    public string name;
    public string url;
    /// <summary>
    /// Null until assigned. Code iterating it must check for that.
    /// </summary>
    public System.Collections.Generic.List<NewPhotoInfo> photoList;
}

public class NewPhotoInfo
{
    public int id;
    public int albumID;
    public string name;
    public int price;
    public string url;
}


public class NewTouchVideoData {
    public int id;
    public int charm;
    public int knowledge;
    public int commerce;
    public int girl;
    public int part;
    public int cloth;
    public string url;
    public string stage;
    public string videoName;
}


public class NewClothesData
{
    public int id;
    public int girl;
    public string name;
    public int charm;
    public int knowledge;
    public int commerce;
    public int money;
    public int diamond;
    /// <summary>
    /// False by default, meaning not yet bought.
    /// </summary>
    public bool isBuy;

}

public class NewIdleVideoData
{
    public int id;
    public int girl;
    public int cloth;
    public string url;
    public string stage;
    public string videoName;
}

public class NewGameData
{
    public int id;
    public string name;
    public int stamina;
    public int money;
    public int type;
    public string win;
    public string win2;
    public string win3;
    public string lose;
    public string lose2;
    public string lose3;
    /// <summary>
    /// The win, lose and draw fields each come in three numbered variants, all strings.
    /// </summary>
    public string draw;
    public string draw2;
    public string draw3;
    public string url;
    public string stage;
}


public class NewZhenCangData
{
    public int id;
    public int type;
    public int charm;
    public int knowledge;
    public int commerce;
    public string text;
    public int price;
    public string name;
    public string url;
    public string stage;
    public string cover;
    public string cd;
}


public class NewReplacementVideoData
{
    public int id;
    public int girl;
    public int cloth;
    public string url;
    public string stage;
    public string videoName;

    /// <summary>
    /// Each *_begin array has a matching *_end array for the same region. Both are plain int
    /// arrays, null until assigned.
    /// </summary>
    public int[] ideo_begin;
    public int[] ideo_end;

    public int[] touchFace_begin;
    public int[] touchFace_end;

    public int[] touchChest_begin;
    public int[] touchChest_end;

    public int[] touchHand_begin;
    public int[] touchHand_end;

    public int[] touchLeg_begin;
    public int[] touchLeg_end;
    /// <summary>
    /// 播放一切视频 全部一个帧数   以此帧数为视频分界点；点区域播点结局；别的视频不拖动，播放完毕
    /// </summary>
    public int allTime;


}
