/// <summary>
/// 角色信息
/// </summary>
public class PlayerInfoReq : Req
{
    /// <summary>
    /// 角色ID
    /// </summary>
    public long uid;
}

/// <summary>
/// 角色信息
/// </summary>
public class PlayerInfoResp : Resp
{
    public PlayerInfoRespData data;
}

/// <summary>
/// Shared by the player-info and character-creation responses.
/// </summary>
public class PlayerInfoRespData
{
    /// <summary>
    /// 角色信息
    /// </summary>
    public PlayerInfo role;

    /// <summary>
    /// 玩家成就数组
    /// </summary>
    public AchievementsAcquired[] achievement;

    /// <summary>
    /// 商品列表
    /// </summary>
    public GoodsItem[] goods;
}

/// <summary>
/// Holds only the id of an acquired achievement, with no progress or reward data.
/// </summary>
public class AchievementsAcquired
{
    /// <summary>
    /// 成就ID
    /// </summary>
    public int achievementid;
}
