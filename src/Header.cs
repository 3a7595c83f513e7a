/// <summary>
/// Header for requests and replies; token starts as an empty string rather than null.
/// </summary>
public class Header
{
    public int cmd;
    public long uid;
    public string token = string.Empty;
    public long time;
    public string version;
    public int type;
    public int code;
    public string desc;
    public string channel;//登录渠道
}
