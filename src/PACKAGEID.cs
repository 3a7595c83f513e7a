/// <summary>
/// 礼包编号
/// </summary>
public enum PACKAGEID
{
    ID_25 = 25,
}
