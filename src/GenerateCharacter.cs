/// <summary>
/// 生成角色（创建角色）
/// </summary>
public class GenerateCharacterReq : Req
{
    public string token;
    public string nickname;
    public int sex;
    public int face;
}

/// <summary>
/// 生成角色（创建角色）
/// </summary>
public class GenerateCharacterResp : Resp
{
    /// <summary>
    /// Same payload type as the player-info response, so one data class serves both calls.
    /// </summary>
    public PlayerInfoRespData data;
}
