/// <summary>
/// 获取订单号
/// </summary>
public class GetPayOrderIdRsp : Resp
{
    public int id;
    public string order_id;
}
