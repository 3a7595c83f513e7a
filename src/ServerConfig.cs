/// <summary>
/// 服务器配置: game URL, download URL and online video URL.
/// </summary>
public class ServerConfig
{
    public string url;
    public string videoUrl;
    public string onlineVideoUrl;
}
