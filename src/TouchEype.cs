/// <summary>
/// 触摸部位，值即 NewTouchVideoData.part
/// </summary>
public enum TouchEype
{
    FACE = 1,
    CHEST = 2,
    HAND = 3,
    LEG = 4,
}
