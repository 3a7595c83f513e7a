/// <summary>
/// 女孩类型，值即女孩编号（与 NewClothesData.girl 比较）
/// </summary>
public enum ChooseType
{
    LuoLi = 0,//萝莉 佳佳
    YuJie = 1,//御姐 娜美
    NvShen = 2,//女神 思诺
}
