/// <summary>
/// 界面文字
/// </summary>
public class StaticText
{
    public static readonly string TIPS_BUY_OK = "购买成功";
    public static readonly string TIPS_NOT_ENOUGH_MONEY = "金币不足";
    public static readonly string TIPS_NOT_ENOUGH_DIAMOND = "钻石不足";
    public static readonly string TIPS_UNLOCK = "未达到解锁条件";
    public static readonly string TIPS_TASK_ADDTIME_OVER = "今日增加次数已用完";
    public static readonly string TIPS_JOB_LVUP = "恭喜你，职业升级了！";
    /// <summary>
    /// Two fragments kept apart so other text can sit between them when they are joined.
    /// </summary>
    public static readonly string[] TIPS_TASK_ToUse = { "已使用", "，继续观看剧情" };
    public static readonly string[] TIPS_TASK_NEEDITEM = { "需要道具", "，是否前往商城购买？" };

    public static readonly string GAME_0 = "新的剧情已解锁";
    public static readonly string GAME_GOTOLOOKGIRL = "快去看看她在干什么吧";
    public static readonly string GAME_4_1 = "她好像有话想对你说";
    public static readonly string GAME_1 = "任务功能已解锁";
    public static readonly string GAME_2 = "相册功能已解锁";
    public static readonly string GAME_4 = "手机功能已解锁";
    public static readonly string GAME_5 = "短信功能已解锁";
    public static readonly string GAME_6 = "好友功能已解锁";
    public static readonly string GAME_7 = "职业功能已解锁";
    public static readonly string GAME_8 = "剧情回放功能已解锁";
    public static readonly string GAME_9 = "商城功能已解锁";
    public static readonly string GAME_10 = "背包功能已解锁";
    public static readonly string GAME_11 = "签到功能已解锁";

    /// <summary>
    /// 第 and 天 bracket a day numeral, e.g. 第 + DAY_NUM[2] + 天 gives 第三天.
    /// </summary>
    public static readonly string[] DAY_INFO = { "第", "天" };
    /// <summary>
    /// Seven numerals, where index 0 to 6 stands for day one to seven; an index of 7 or more is out
    /// of range.
    /// </summary>
    public static readonly string[] DAY_NUM = { "一", "二", "三", "四", "五", "六", "七" };
    /// <summary>
    /// Label prefixes by index: 0 reward, 1 cost, 2 remaining count; each ends with a colon so a
    /// value can follow.
    /// </summary>
    public static readonly string[] TASK_INFO = { "奖励：", "消耗：", "剩余次数：" };
    /// <summary>
    /// Indexed labels 0 魅力+, 1 知识+, 2 商业+; each ends with + so a number can be appended.
    /// </summary>
    public static readonly string[] SHOP_ITEM_INFO = { "魅力+", "知识+", "商业+" };
    public static readonly string[] SHOP_CUE_INFO = { "力量", "旋转", "瞄准" };
}
