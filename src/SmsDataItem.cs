/// <summary>
/// 一条短信。一个章节的短信是一个数组，第 0 条是根，smsMap 是回复它的短信在同一数组中的序号（-1 为没有）。
/// </summary>
public class SmsDataItem
{
    public int roleIndex;//0-女孩，1-玩家
    public string smsData;//短信内容，含 s 的是语音文件名
    public int[] smsMap;
    public string url;
    public string stage;//章节名
}
