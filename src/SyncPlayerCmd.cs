/// <summary>
/// Commands of SyncPlayerInfo, sent to the server by name.
/// </summary>
public static class SyncPlayerCmd
{
    /// <summary>
    /// Each value is the exact text sent as the cmd of a SyncPlayerInfoReq and equals the
    /// constant's own name, so changing a value changes the command the server receives.
    /// </summary>
    public const string OnYes = "OnYes";
    public const string PutOnClothes = "PutOnClothes";
    public const string StartGame = "StartGame";
    public const string UnLockClothes = "UnLockClothes";
    /// <summary>
    /// addDiamon and adddiamond differ in spelling and case, so they are two separate command
    /// strings, not aliases of one command.
    /// </summary>
    public const string addDiamon = "addDiamon";
    public const string addJl = "addJl";
    public const string adddiamond = "adddiamond";
    public const string adsTaskAddMoney = "adsTaskAddMoney";
    /// <summary>
    /// adsTaskAddVaule is sent with exactly this spelling, so correcting it here would change the
    /// command text.
    /// </summary>
    public const string adsTaskAddVaule = "adsTaskAddVaule";
    public const string buyGiftSuccess = "buyGiftSuccess";
    public const string buyPackageSuccess = "buyPackageSuccess";
    public const string buyTeHuiSuccess = "buyTeHuiSuccess";
    public const string buyshopItems = "buyshopItems";
    public const string buyvideo = "buyvideo";
    public const string endSms = "endSms";
    public const string gameDraw = "gameDraw";
    public const string gamewindouble = "gamewindouble";
    public const string getNoLimit = "getNoLimit";
    public const string packagecode = "packagecode";
    public const string refreshTime = "refreshTime";
    public const string restore = "restore";
    /// <summary>
    /// stamina and tili are likewise separate commands with different text.
    /// </summary>
    public const string stamina = "stamina";
    public const string task = "task";
    public const string taskcleanroom = "taskcleanroom";
    public const string tili = "tili";
    public const string tljl = "tljl";
    public const string unlockvoicelist = "unlockvoicelist";
    public const string useItemaddvalue = "useItemaddvalue";
    public const string usediamondaddmoney = "usediamondaddmoney";
    public const string useitem = "useitem";
}
