/// <summary>
/// 小游戏类型
/// </summary>
public enum MiniGameType
{
    JDSTBuGame = 0,//石头剪刀布
    CoinGame = 1,//猜硬币
    DiceGame = 2,//猜骰子
}
