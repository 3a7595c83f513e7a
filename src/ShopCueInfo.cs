/// <summary>
/// 商城球杆信息
/// </summary>
public class ShopCueInfo
{
    public GoodsItem item;
    public int price;
    /// <summary>
    /// pricetype is a raw int; its codes are not defined here.
    /// </summary>
    public int pricetype;
    public bool isHave;
}
