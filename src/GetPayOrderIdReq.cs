/// <summary>
/// 获取订单号
/// </summary>
public class GetPayOrderIdReq : Req
{
    public string channelId;
    public string productId;
    public string productName;
    public string money;
    /// <summary>
    /// uid is a long here, while PayOrderReq carries it as a string.
    /// </summary>
    public long uid;
    public string token;
}
