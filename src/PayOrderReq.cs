/// <summary>
/// 查询订单是否支付成功
/// </summary>
public class PayOrderReq : Req
{
    public string orderId;
    public string uid;
    /// <summary>
    /// The amount is text, the same type as GetPayOrderIdReq.money.
    /// </summary>
    public string money;
    public string prodctId;
    public string channlId;
}
