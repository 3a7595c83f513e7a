/// <summary>
/// 同步玩家数据: a SyncPlayerCmd name and its '|'-separated parameter.
/// </summary>
public class SyncPlayerInfoReq : Req
{
    public string cmd;
    public string param;
}
