using System;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// Resumable file download: bytes go to savePath + ".tmp", appended to what an earlier run left
/// there, and the file is renamed to savePath only when the whole content has arrived.
/// </summary>
public class _DownloadHandler : DownloadHandlerScript
{
    private FileStream fs;
    private string savePath;
    private string tempPath;

    private int downedLength = 0;
    private int contentLength = 0;

    private Action<float> eventProgress;
    private Action<int> eventTotalLength;
    private Action<string> eventComplete;

    /// <summary>
    /// Bytes on disk so far, including those of an earlier interrupted run.
    /// </summary>
    public int DownedLength
    {
        get { return downedLength; }
    }

    /// <summary>
    /// Size of the whole file: what the server still sends plus what was already on disk.
    /// </summary>
    public int ContentLength
    {
        get { return contentLength; }
    }

    public _DownloadHandler(string _savePath) : base(new byte[1024 * 200])
    {
        savePath = _savePath;
        tempPath = _savePath + ".tmp";
        fs = new FileStream(tempPath, FileMode.Append, FileAccess.Write);
        downedLength = (int)fs.Length;
    }

    public void RegisteProgressBack(Action<float> _back)
    {
        eventProgress = _back;
    }

    public void RegisteReceiveTotalLengthBack(Action<int> _back)
    {
        eventTotalLength = _back;
    }

    public void RegisteCompleteBack(Action<string> _back)
    {
        eventComplete = _back;
    }

    protected override void ReceiveContentLength(int _contentLength)
    {
        contentLength = _contentLength + downedLength;
        if (eventTotalLength != null)
        {
            eventTotalLength(contentLength);
        }
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        fs.Write(data, 0, dataLength);
        downedLength += dataLength;
        if (eventProgress != null)
        {
            eventProgress((float)downedLength / contentLength);
        }
        return true;
    }

    protected override void CompleteContent()
    {
        OnDispose();
        File.Move(tempPath, savePath);
        if (eventComplete != null)
        {
            eventComplete(savePath);
        }
    }

    /// <summary>
    /// Closes the .tmp file; what was written stays for the next run to resume from.
    /// </summary>
    public void OnDispose()
    {
        fs.Close();
    }
}
