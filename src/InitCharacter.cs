/// <summary>
/// 初始化角色
/// </summary>
public class InitCharacterReq : Req
{
    public string token;
}

/// <summary>
/// 初始化角色
/// </summary>
public class InitCharacterResp : Resp
{
    /// <summary>
    /// Unlike the create-character reply, this reply carries a PlayerInfo directly rather than a
    /// PlayerInfoRespData wrapper.
    /// </summary>
    public PlayerInfo data;
}

/// <summary>
/// Flat reply of four integers, with no data wrapper object.
/// </summary>
public class ActiviteRecodeResp : Resp
{
    public int downed;
    public int downReward;
    public int uploaded;
    public int uploadReward;
}
