/// <summary>
/// 礼包编号
/// </summary>
public enum PACKAGEID
{
    // The 25th package, the finish package (id 24) that the other task games show.
    ID_25 = 24,
}
