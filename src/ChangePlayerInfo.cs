using UnityEngine;

/// <summary>
/// 修改角色个人信息
/// </summary>
public class ChangePlayerInfoReq : Req
{
    /// <summary>
    /// 角色id
    /// </summary>
    public long pid;
    /// <summary>
    /// 昵称
    /// </summary>
    public string nickname;
    /// <summary>
    /// 性别
    /// </summary>
    public int sex;
    /// <summary>
    /// Sent together with sex as part of the full profile update.
    /// </summary>
    public int face;
    /// <summary>
    /// 角色数据
    /// </summary>
    public string data;
    /// <summary>
    /// 拥有游戏币
    /// </summary>
    public int money;
    /// <summary>
    /// 经验值
    /// </summary>
    public int exp;
    /// <summary>
    /// 角色等级
    /// </summary>
    public int level;
}

/// <summary>
/// 修改角色个人信息
/// </summary>
public class ChangePlayerInfoResp : Resp
{
    /// <summary>
    /// Result value; the photo, video and voice unlock handlers unlock the item only when this is
    /// 0.
    /// </summary>
    public int data;
}
