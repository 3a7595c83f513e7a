/// <summary>
/// 通知服务器订单已完成
/// </summary>
public class QueryOrderReq : Req
{
    public string orderId;
    public string uid;
}
