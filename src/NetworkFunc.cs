using System.Text;

public class NetworkFunc
{
    /// <summary>
    /// The reply bytes as UTF-8 text.
    /// </summary>
    public static string GetDataFromNet(Net net)
    {
        return Encoding.UTF8.GetString(net.data);
    }
}
