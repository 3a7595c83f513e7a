/// <summary>
/// 商品
/// </summary>
public class GoodsItem
{
    public int itemid;
    public int subtype;
}
