/// <summary>
/// Settings for one game rule: ids, entry fee, win award, unlock limits and descriptive text.
/// </summary>
public class GameInfo
{
    public int ruleid;
    public int gametype;
    public int entryfee;
    public int winaward;
    public string wincuename;
    public string ruleInfo;
    public int openlevel;
    public int goldlimit;
    public string description;
    public int size;
}
