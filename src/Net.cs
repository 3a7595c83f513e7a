using System.Collections.Generic;

/// <summary>
/// State of one request: Http fills it while posting, NetGameRequest reads it when done.
/// </summary>
public class Net
{
    public bool isDone;
    public bool isError;
    public string error;
    public byte[] data;
    public Dictionary<string, string> headers;
    public string cookie;
}
