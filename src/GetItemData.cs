/// <summary>
/// 获得的道具
/// </summary>
public class GetItemData
{
    public int itemID;
    public int itemNum;
}
