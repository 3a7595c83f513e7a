/// <summary>
/// 活动信息. Times are epoch milliseconds; -1 means no limit.
/// </summary>
public class ActiviteInfo
{
    public string apkpackagename;
    public int showall;
    public long beginActiviteTime;
    public long endActiviteTime;
    public long dayStartTime;
    public long dayEndTime;
    public string downUrl;
}
