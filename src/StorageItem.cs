/// <summary>
/// Pairs an item id with a quantity, num.
/// </summary>
public class StorageItem
{
    public int item_id;
    public int num;
}
