/// <summary>
/// 角色  成就列表
/// </summary>
public class AchievementsListReq : Req
{
}


/// <summary>
/// 角色  成就列表
/// </summary>
public class AchievementsListResp : Resp
{
    public NewAchievementsTypeData data;
}

/// <summary>
/// Achievements split by type into three fixed arrays; a fourth type would have no field to land
/// in.
/// </summary>
public class NewAchievementsTypeData
{
    public NewOneAchievementsData[] type1;
    public NewOneAchievementsData[] type2;
    public NewOneAchievementsData[] type3;
}

/// <summary>
/// One achievement entry: progress is currentValue against the target in value, and completion
/// arrives separately in isComplete.
/// </summary>
public class NewOneAchievementsData
{
    /// <summary>
    /// 成就ID
    /// </summary>
    public int id;
    /// <summary>
    /// 成就类型
    /// </summary>
    public int type;
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
    /// <summary>
    /// 达标
    /// </summary>
    public int value;
    /// <summary>
    /// 奖励
    /// </summary>
    public string content;
    /// <summary>
    /// 是否完成
    /// </summary>
    public bool isComplete;
    /// <summary>
    /// 当前值
    /// </summary>
    public int currentValue;
    /// <summary>
    /// 图片ID
    /// </summary>
    public int image;
}
