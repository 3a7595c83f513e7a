/// <summary>
/// 球杆数据
/// </summary>
public class AllItemCueData
{
    /// <summary>
    /// Display name; the four int fields below carry no range checks.
    /// </summary>
    public string name;
    public int grade;
    public int power;
    public int spin;
    public int line;
}
