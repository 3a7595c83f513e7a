/*
 * Loads each static game table once from JSON text assets under Resources/Data and holds them in
 * static fields. Init must run before any field is read; until then every field is null. Load
 * parses one asset with JsonParser into the requested array type. The gift lists are not read from
 * files: Gifts picks rows out of GiftData by index, so GiftData must be loaded first, and the
 * lists share the same row objects as GiftData.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏表格。每张表在 Init 时从 Resources/Data/表名.json 读一次，之后一直用同一批行
/// （Main 会把 smsIsEnd、videoIsPlayed 写进关卡行）。
/// </summary>
public static class GameInfoManager
{
    public static NewLevelData[] LevelData0;
    public static NewLevelData[] LevelData1;
    public static NewLevelData[] LevelData2;

    public static NewStoryVideoInfo[] StoryVideoData;
    public static NewVideoDialogInfo[] VideoDialogData;
    public static NewIdleVideoData[] IdleVideoData;
    public static NewTouchVideoData[] TouchVideoData;
    /// <summary>
    /// 换装视频段，行号即女孩编号
    /// </summary>
    public static NewReplacementVideoData[] ReplacementVideoData;

    public static NewClothesData[] ClothesData;
    public static NewGameData[] GameData;
    public static NewTaskInfo[] TaskData;
    public static NewItemInfo[] ItemData;

    /// <summary>
    /// 礼包，行号即礼包编号
    /// </summary>
    public static NewGiftInfo[] GiftData;
    public static List<NewGiftInfo> GiftCoinData;//钻石、金币 0-9
    public static List<NewGiftInfo> GiftTehuiData;//特惠 11-16
    public static List<NewGiftInfo> GiftPackageData;//礼包 20-27
    /// <summary>
    /// Row 21 is also in GiftPackageData; both lists point at the same object, so a change to it
    /// shows in both.
    /// </summary>
    public static List<NewGiftInfo> GiftSmsData;//兑换码 jjzc nmzc slzc bjlb ljwc 的顺序：珍藏 17-19，白金礼包 21，立即完成 20

    public static NewZhenCangData[] ZhenCangData0;
    public static NewZhenCangData[] ZhenCangData1;
    public static NewZhenCangData[] ZhenCangData2;

    public static void Init()
    {
        LevelData0 = Load<NewLevelData[]>("LevelData0");
        LevelData1 = Load<NewLevelData[]>("LevelData1");
        LevelData2 = Load<NewLevelData[]>("LevelData2");

        StoryVideoData = Load<NewStoryVideoInfo[]>("StoryVideoData");
        VideoDialogData = Load<NewVideoDialogInfo[]>("VideoDialogData");
        IdleVideoData = Load<NewIdleVideoData[]>("IdleVideoData");
        TouchVideoData = Load<NewTouchVideoData[]>("TouchVideoData");
        ReplacementVideoData = Load<NewReplacementVideoData[]>("ReplacementVideoData");

        ClothesData = Load<NewClothesData[]>("ClothesData");
        GameData = Load<NewGameData[]>("GameData");
        TaskData = Load<NewTaskInfo[]>("TaskData");
        ItemData = Load<NewItemInfo[]>("ItemData");

        GiftData = Load<NewGiftInfo[]>("GiftData");
        GiftCoinData = Gifts(0, 1, 2, 3, 4, 5, 6, 7, 8, 9);
        GiftTehuiData = Gifts(11, 12, 13, 14, 15, 16);
        GiftPackageData = Gifts(20, 21, 22, 23, 24, 25, 26, 27);
        // Argument order sets list order: index 3 of GiftSmsData is row 21 and index 4 is row 20.
        GiftSmsData = Gifts(17, 18, 19, 21, 20);

        ZhenCangData0 = Load<NewZhenCangData[]>("ZhenCangData0");
        ZhenCangData1 = Load<NewZhenCangData[]>("ZhenCangData1");
        ZhenCangData2 = Load<NewZhenCangData[]>("ZhenCangData2");
    }

    /// <summary>
    /// Resources.Load returns null for a missing asset, so .text then throws; there is no fallback.
    /// </summary>
    static T Load<T>(string tableName)
    {
        return JsonParser.ToObject<T>(Resources.Load<TextAsset>("Data/" + tableName).text);
    }

    /// <summary>
    /// Every id must be a valid index in GiftData or the lambda throws; e.g. Gifts(11, 12) yields
    /// [GiftData[11], GiftData[12]].
    /// </summary>
    static List<NewGiftInfo> Gifts(params int[] ids)
    {
        return new List<int>(ids).ConvertAll(id => GiftData[id]);
    }
}
