/*
 * Downloads a file into the app's persistent data folder, handing the transfer to the DownlaodFile
 * singleton and reporting completion through an optional callback. InitDown stores the callbacks
 * and calls StopAll. If the file already exists, it reports completion at once; otherwise it
 * starts a download, either as a coroutine or as a direct call. Both download paths capture the
 * callback that is current at start, so the handler's completion reaches the caller that requested
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 从指定地址下载文件
/// </summary>
public class DownManager : MonoBehaviour
{
    public static DownManager instance;

    public string downInfo;
    public static float f_down;
    public OnDown onDown;
    public OnDownComplete onDownComplete;
    private FileStream fs;
    private Stream ns;

    public delegate void OnDown(string info, float progress);

    public delegate void OnDownComplete();

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 开始下载文件
    /// </summary>
    /// <param name="_url"></param>
    /// <param name="_folder"></param>
    /// <param name="_fileName"></param>
    public void InitDown(string _url, string _folder, string _fileName, OnDown _onDown = null, OnDownComplete _onDownComplete = null, bool isBackground = false)
    {
        // The callbacks are stored on the instance before StopAll and the path checks, so each
        // call replaces those of the previous call.
        onDown = _onDown;
        onDownComplete = _onDownComplete;
        StopAll();
        string saveFolder = string.Empty;
        string saveFile = string.Empty;
        saveFolder = Application.persistentDataPath + _folder;
        // Root, folder and name are joined without adding a separator after the root, so a folder
        // such as "/res" with name "a.bin" gives persistentDataPath/res/a.bin, and the URL becomes
        // _url + "/res/a.bin".
        saveFile = Application.persistentDataPath + _folder + "/" + _fileName;
        Main.instance.panel_Cos.textDownLoadTiShi.text = "DownLoadPath:" + saveFile;
        if (!File.Exists(saveFile))
        {

            if (isBackground)
            {
                StartCoroutine(
                     StartDownload1(_url + _folder + "/" + _fileName, saveFolder, saveFile));
            }
            else
            {
                StartDownload2(_url + _folder + "/" + _fileName, saveFolder, saveFile);

            }
        }
        else
        {
            // An existing file counts as done: completion fires synchronously inside InitDown and
            // no download is started.
            if (onDownComplete != null)
            {
                onDownComplete();
            }
        }
    }
    public void StopAll()
    {
        // Streams and coroutines are cleared only while Main.instance.downFirst is true; otherwise
        // earlier coroutines keep running.
        if (Main.instance.downFirst)
        {
            if (fs != null)
            {
                fs.Close();
            }
            if (ns != null)
            {
                ns.Close();
            }
            StopAllCoroutines();
        }
    }
    /// <summary>
    /// 热更资源下载使用
    /// </summary>
    /// <param name="uri"></param>
    /// <param name="_folder"></param>
    /// <param name="saveFile"></param>
    /// <returns></returns>
    public IEnumerator StartDownload1(string uri, string _folder, string saveFile)
    {
        // A time-based query value keeps caches from serving a stale copy.
        string datetimeString = DateTime.Now.ToString("yyyyMMddHHmmss");
        uri += "?v=" + datetimeString;
        if (!Directory.Exists(_folder))
        {
            Directory.CreateDirectory(_folder);
        }
        if (File.Exists(saveFile))
        {
            if (onDownComplete != null)
            {
                onDownComplete();
            }
            yield break;

        }
        else
        {
            _DownloadHandler handle = DownlaodFile._Instance.StartDownload(uri, saveFile);
            // A null handler ends the coroutine without calling completion.
            if (handle == null)
            {
                yield break;
            }
            handle.RegisteProgressBack(Progress1);
            handle.RegisteReceiveTotalLengthBack(Total);
            // Each download keeps the callback it was started with, so a later InitDown does not
            // take over its completion.
            OnDownComplete _onDownComplete = onDownComplete;
            handle.RegisteCompleteBack(path => Complete(_onDownComplete));
        }
    }
    /// <summary>
    /// 热更资源下载使用
    /// </summary>
    /// <param name="uri"></param>
    /// <param name="_folder"></param>
    /// <param name="saveFile"></param>
    public void StartDownload2(string uri, string _folder, string saveFile)
    {
        // Same steps as StartDownload1, run as a plain call; the yyyyMMddHHmmss query value
        // changes each second.
        string datetimeString = DateTime.Now.ToString("yyyyMMddHHmmss");
        uri += "?v=" + datetimeString;
        if (!Directory.Exists(_folder))
        {
            Directory.CreateDirectory(_folder);
        }
        if (File.Exists(saveFile))
        {
            if (onDownComplete != null)
            {
                onDownComplete();
            }
            return;

        }
        else
        {
            _DownloadHandler handle = DownlaodFile._Instance.StartDownload(uri, saveFile);
            if (handle == null)
            {
                return;
            }
            handle.RegisteProgressBack(Progress1);
            handle.RegisteReceiveTotalLengthBack(Total);
            OnDownComplete _onDownComplete = onDownComplete;
            handle.RegisteCompleteBack(path => Complete(_onDownComplete));
        }
    }
    /// <summary>
    /// Invokes the callback captured when the download started, not the field, which a later
    /// InitDown may have replaced.
    /// </summary>
    void Complete(OnDownComplete _onDownComplete)
    {
        if (_onDownComplete != null)
        {
            _onDownComplete();
        }
    }
    /// <summary>
    /// Length and progress reports are received but ignored.
    /// </summary>
    void Total(int length)
    {
    }
    void Progress1(float progress)
    {
    }

    /// <summary>
    /// The streams, when open, are closed before the move so the .tmp file is not held open while it
    /// is renamed to its final name.
    /// </summary>
    public void DownComplete(string saveFile)
    {
        if (ns != null)
        {
            ns.Close();
        }
        if (fs != null)
        {
            fs.Close();
        }
        // Expects the data in saveFile plus ".tmp". Completion here uses the current
        // onDownComplete field rather than a captured one.
        File.Move(saveFile + ".tmp", saveFile);

        if (onDownComplete != null)
        {
            onDownComplete();
        }
    }

}
