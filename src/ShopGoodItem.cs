/// <summary>
/// Data for one shop listing: ids, image, title, type, price, count and level.
/// </summary>
public class ShopGoodItem
{
    public long goodsuuid;
    public long goodsid;
    public string img;
    public string title;
    public short mtype;
    public int price;
    public int count;
    public int level;
}
