/// <summary>
/// 背景音乐序号
/// </summary>
public class BackGroundClip
{
    public const int BACKGROUND_MENU = 0;
}
