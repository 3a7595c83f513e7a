/// <summary>
/// 商城商品信息
/// </summary>
public class ShopItemInfo
{
    /// <summary>
    /// This is the same shopid and itemid pair that BuyGoodsReq carries.
    /// </summary>
    public int shopid;
    public GoodsItem item;
    public int price;
    public int pricetype;
}
