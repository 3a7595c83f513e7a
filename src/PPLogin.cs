/// <summary>
/// ppLogin
/// </summary>
public class PPLoginReq : Req
{
    public string tokenKey;
}

/// <summary>
/// ppLogin
/// </summary>
public class PPLoginResp : Resp
{
    /// <summary>
    /// Same account record type that the fill-account response returns.
    /// </summary>
    public RegisterInfo data;
}
