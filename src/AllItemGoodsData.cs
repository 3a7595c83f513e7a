/// <summary>
/// 道具数据
/// </summary>
public class AllItemGoodsData
{
    public string name;
    public int addvalue;
}
