/// <summary>
/// 心跳
/// </summary>
public class HeartReq : Req
{
}

/// <summary>
/// 心跳
/// </summary>
public class HeartResp : Resp
{
}
