/// <summary>
/// 购买商品
/// </summary>
public class BuyGoodsResp : Resp
{
    public PlayerInfoRespData data;
}
