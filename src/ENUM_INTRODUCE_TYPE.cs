/// <summary>
/// 引导页序号（背包解锁页 24 之后的两页）
/// </summary>
public enum ENUM_INTRODUCE_TYPE
{
    TYPE_BAG_OBJ_SCROLLVIEW = 25,
    TYPE_BAG_USE_ITEM_BTN = 26,
}
