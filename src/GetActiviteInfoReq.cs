/// <summary>
/// 获取用户参与活动信息
/// </summary>
public class GetActiviteInfoReq : Req
{
    public string channel;
}
