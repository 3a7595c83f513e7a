/// <summary>
/// 查询订单是否支付成功: code 200 paid, 404 not paid yet.
/// </summary>
public class PayOrderRsp : Resp
{
    public int code;
    public string msg;
}
