/// <summary>
/// Has no fields or methods; an instance holds nothing of its own.
/// </summary>
public class GoodsItem_Item
{
}
