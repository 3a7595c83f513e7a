/// <summary>
/// code 0 means info holds the download URL.
/// </summary>
public class IosVerifyResult
{
    public int code;
    public string info;
}
