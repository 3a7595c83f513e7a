/// <summary>
/// 新音效序号（SoundManager.newAudio）
/// </summary>
public enum SOUND_NEW_TYPE
{
    TYPE_CLOSE_DEFAULT = 1,
}
