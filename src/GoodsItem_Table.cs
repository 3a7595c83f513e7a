/// <summary>
/// Empty type: nothing is stored in or done by an instance.
/// </summary>
public class GoodsItem_Table
{
}
