/// <summary>
/// 通知服务器订单已完成: code 200 means done.
/// </summary>
public class QueryOrderRsp : Resp
{
    public int code;
    public string msg;
}
