/// <summary>
/// Item definition for the shop, with buy and sell prices, money type, level limit and a VIP flag.
/// Most members are auto-properties, but name and introduction are plain fields.
/// </summary>
public class ShopGoodsProp
{
    public long itemId { get; set; }

    public string itemName { get; set; }

    public string itemInfo { get; set; }

    public short type { get; set; }

    public short group { get; set; }

    public string value { get; set; }

    public short subGroup { get; set; }

    public string subGroupName { get; set; }

    public int buyPrice { get; set; }

    public int sellPrice { get; set; }

    public short moneytype { get; set; }

    public short limitLevel { get; set; }

    public bool isVip { get; set; }

    public string name;
    public string introduction;
}
