/// <summary>
/// 新音效序号（SoundManager.newAudio）
/// </summary>
public class NewSound
{
    public const int NewSound_clickClose = 1;
}
