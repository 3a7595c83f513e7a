/// <summary>
/// Rewards after a win: coins, golds, cue details, experience gains, bonus amounts and an upgrade
/// flag.
/// </summary>
public class WonInfo
{
    public int coins;
    public int golds;
    public int cueid;
    public string cuename;
    public int winexp;

    public int cuewinexp;//小蹩exp
    public int expAdd;//经验加成
    public int expCueAdd;//经验加成
    public int coinsAdd;//游戏币加成
    public bool isUpgrade;//是否升级

}
