/// <summary>
/// 购买商品
/// </summary>
public class BuyGoodsReq : Req
{
    public int shopid;
    public int itemid;
}
