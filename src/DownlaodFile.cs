/*
 * Runs resumable HTTP downloads through UnityWebRequest, one per save path, tracked in
 * listRequest. StartDownload reuses a pending request for the same path or creates one whose
 * handler writes to that path. Update removes finished requests each frame, and StopDownload or
 * application quit disposes them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;


/// <summary>
/// 下载类
/// </summary>
public class DownlaodFile : MonoBehaviour
{
    private static DownlaodFile instance;
    /// <summary>
    /// 下载类实例
    /// </summary>
    public static DownlaodFile _Instance
    {
        get
        {
            // Created on first access as a new GameObject, so no scene setup is needed.
            if (instance == null)
            {
                instance = new GameObject("Download").AddComponent<DownlaodFile>();
            }
            return instance;
        }
    }
    public static bool isDowning = false;
    /// <summary>
    /// 文件下载请求列表
    /// </summary>
    public Dictionary<string, UnityWebRequest> listRequest = new Dictionary<string, UnityWebRequest>();
    /// <summary>
    /// 开始文件下载
    /// </summary>
    /// <param name="url">文件下载地址</param>
    /// <param name="savePath">文件储存到本地路径</param>
    /// <returns>下载任务的下载处理类</returns>
    public _DownloadHandler StartDownload(string url, string savePath)
    {
        // 已在下载中就不再重新下载
        if (listRequest.ContainsKey(savePath))
        {
            // isDowning reports whether the last StartDownload call reused an in-progress request.
            isDowning = true;
            return listRequest[savePath].downloadHandler as _DownloadHandler;
        }
        // 新建下载处理类
        _DownloadHandler downloadHandler = new _DownloadHandler(savePath);
        isDowning = false;
        // 新建文件下载请求
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.chunkedTransfer = true;

        // 设置请求断点下载
        request.SetRequestHeader("Range", "bytes=" + downloadHandler.DownedLength + "-");
        request.downloadHandler = downloadHandler;
        // With this flag set, disposing the request in Update or StopDownload also disposes the
        // handler.
        request.disposeDownloadHandlerOnDispose = true;
        request.Send();
        // 存储下载请求
        listRequest.Add(savePath, request);
        return downloadHandler;
    }

    /// <summary>
    /// 停止文件下载
    /// </summary>
    /// <param name="savePath">文件储存到本地路径</param>
    public void StopDownload(string savePath)
    {
        // 若文件已下载完毕或不存在对应下载请求则返回
        UnityWebRequest request =null;
        // The key is the save path used in StartDownload.
        if (!listRequest.TryGetValue(savePath, out request))
        {
            return;
        }
        // The entry is removed from the map before aborting, so Update will not dispose it again.
        listRequest.Remove(savePath);
        (request.downloadHandler as _DownloadHandler).OnDispose();
        request.Abort();
        request.Dispose();
    }



    private void Update()
    {
        // 清除下载完成的下载请求

        List<string> listDone = new List<string>();
        // Finished keys are gathered first and removed afterwards, because removing entries while
        // enumerating Keys throws InvalidOperationException.
        foreach (string savePath in listRequest.Keys)
        {
            UnityWebRequest request = listRequest[savePath];
            if (request.isDone)
            {
                request.Dispose();
                listDone.Add(savePath);
            }
        }
        for (int i = 0; i < listDone.Count; i++)
        {
            listRequest.Remove(listDone[i]);
        }
        listDone.Clear();
    }

    private void OnApplicationQuit()
    {

        foreach (var key in listRequest.Keys)
        {
            (listRequest[key].downloadHandler as _DownloadHandler).OnDispose();
            listRequest[key].Dispose();
        }
        listRequest.Clear();
    }
}
