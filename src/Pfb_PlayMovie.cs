/*
 * Drives one video panel through a state machine that Update polls every frame. InitPlayMovie
 * chooses a packaged path or starts a download. Update then moves playMovieState from 0 (waiting
 * for the file) to 2 (file loaded into mmt) to 3 (playing) and 6 (ended); PauseMovie and
 * ResumeMovie switch between 4 and 3. Readiness is the isDownMovie flag, set by the Complete
 * callback, by StartDownload2 when the file already exists, or by Update when a file saved while
 * the downloader was busy appears on disk. When isDownNext is set, the files in downFileList are
 * fetched one by one through DownManager, each waiting for OnDownOneComplete to mark the previous
 * one done. UnInit clears the callbacks and stops downloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.IO;
//视频播放

public class Pfb_PlayMovie : MonoBehaviour
{
    //播放状态机
    public const int PM_STATE_0 = 0; //问题场景
    public const int PM_STATE_1 = 1; //空闲状态
    public const int PM_STATE_2 = 2; //播放视频
    public const int PM_STATE_3 = 3; //播放视频进行中
    public const int PM_STATE_4 = 4; //视频暂停
    public const int PM_STATE_5 = 5; //准备开始播放
    public const int PM_STATE_6 = 6; //播放视频结束

    /// <summary>
    /// Starts at 0, where Update waits for the file. InitPlayMovie resets it to 0 on each call, or
    /// sets it straight to 2 for the packaged clip named 0start.
    /// </summary>
    public int playMovieState = PM_STATE_0;

    public GameObject obj_panelMovie;   //黑幕
    /// <summary>
    /// Update loads it with loadPath_Movie and polls it for the END state; PauseMovie, ResumeMovie
    /// and UnInit also drive it.
    /// </summary>
    public MediaPlayerCtrl mmt;
    /// <summary>
    /// True once the file can be loaded; Update's state 0 branch checks it every frame.
    /// </summary>
    private bool isDownMovie;

    public delegate void OnClick();  //回调委托
    public OnClick onClick;

    public delegate void OnMovieComplete();  //回调委托
    public OnMovieComplete onMovieComplete;  

    public delegate void OnMovieEnd();  //回调委托
    public OnMovieEnd onMovieEnd;

    /// <summary>
    /// Progress text written by Progress1 or by Update's state 0 branch.
    /// </summary>
    public string s_downMovie = string.Empty;

    private bool firstPlay = false;//播放片头
    /// <summary>
    /// When true, the video is read from the packaged path and no download is started.
    /// </summary>
    private bool isPackagePath;

    private bool isDownNext = false;//同时下载
    List<DownFile> downFileList;
    /// <summary>
    /// downOK[i] becomes true when file i of downFileList finishes. downIndex is the file being
    /// fetched, and downMaxIndex equals the list count, or 0 when no next downloads are wanted.
    /// </summary>
    bool[] downOK;
    int downIndex;
    int downMaxIndex;
    /// <summary>
    /// Set when StartDownload2 finds the shared downloader already busy. Update then reads progress
    /// from handler and watches tempPathFile, because no completion callback was registered.
    /// </summary>
    bool isDowning = false;


    
    [DllImport("__Internal")]
    static extern string getIPv6(string host);//ios回调

    //下载类
    private _DownloadHandler handler = null;


    private string saveFolder = string.Empty;
    private string savePath_Movie = string.Empty;
    private string loadPath_Movie = string.Empty;
    /// <summary>
    /// Save path watched by Update while isDowning is set.
    /// </summary>
    private string tempPathFile = string.Empty;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        switch (playMovieState)
        {
            case PM_STATE_0:   //占位
                if (isDowning)
                {
                    Debug.Log("downLen" + handler.DownedLength);
                    Debug.Log("totalLen" + handler.ContentLength);
                    // Ratio of bytes received to total: 2,500,000 of 10,000,000 gives 0.25, shown
                    // as 25.00%.
                    float progress = (float)handler.DownedLength / (float)handler.ContentLength;
                    s_downMovie = "努力加载中:" + (progress * 100).ToString("0.00") + "%";

                    // On this path the file appearing on disk is the only completion signal; the
                    // flag moves to isDownMovie so the block below loads it in the same frame.
                    if (File.Exists(tempPathFile))//正在下载的时候判断是否存在
                    {
                        isDownMovie = true;
                        isDowning = false;
                    }
                }

                // Loading switches to state 2, so the load is not repeated on later frames.
                if (isDownMovie)
                {
                    Debug.Log("loadPath_Movie : " + loadPath_Movie);
                    mmt.Load(loadPath_Movie);
                    playMovieState = PM_STATE_2;
                }
                break;
            case PM_STATE_1:     //空闲状态
                break;
            case PM_STATE_2: //播放视频
                // With a callback set, the state is left at 2 here and moves on only when
                // StartPlayMovie or another state setter runs. Without one, playback goes straight
                // to state 3.
                if (onMovieComplete != null)
                {
                    onMovieComplete.Invoke();     //黑幕关闭回调
                }
                else
                {
                    StartPlayMovie();
                }
                if (isDownNext)//下一个视频下载
                {
                    // Starts the first queued file (index 0) with the last argument true; later
                    // files are started from state 3 with false.
                    if (downMaxIndex > 0)
                    {
                        DownManager.instance.InitDown(downFileList[downIndex].downUrl, downFileList[downIndex].downFolder, downFileList[downIndex].downFileName, new DownManager.OnDown(OnDown), new DownManager.OnDownComplete(OnDownOneComplete), true);
                    }
                }
                break;
            case PM_STATE_3: //播放视频进行中
                // State 6 does nothing in Update, so onMovieEnd fires once per playback.
                if (mmt.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
                {
                    playMovieState = PM_STATE_6;
                    if (onMovieEnd != null)
                    {
                        onMovieEnd.Invoke();     //视频播放结束回调
                    }
                }
                if (isDownNext)//下一个视频下载
                {
                    // Advances only after OnDownOneComplete has marked the current file done, and
                    // stops at the last index. With 3 files the index moves 0, 1, 2 and then
                    // stays.
                    if (downIndex < downMaxIndex - 1 && downOK[downIndex])
                    {
                        downIndex++;
                        DownManager.instance.InitDown(downFileList[downIndex].downUrl, downFileList[downIndex].downFolder, downFileList[downIndex].downFileName, new DownManager.OnDown(OnDown), new DownManager.OnDownComplete(OnDownOneComplete), false);
                    }
                }
                break;
            case PM_STATE_4: //视频暂停
                break;
            case PM_STATE_5: //准备开始播放
                break;
            case PM_STATE_6: //播放视频结束
                break;
        }
    }

    /// <summary>
    /// Receives per-file progress from DownManager; the value is not used.
    /// </summary>
    public void OnDown(string _s, float _f)
    {
    }

    /// <summary>
    /// Marks the file at the current downIndex done, which lets Update's state 3 branch start the
    /// next one. It needs downOK to have been sized by InitPlayMovie.
    /// </summary>
    public void OnDownOneComplete()
    {
        Debug.Log("OnDownOneComplete " + downIndex + " downMaxIndex " + downMaxIndex);
        downOK[downIndex] = true;
    }

    /// <summary>
    /// Resets the panel for one video and decides where it comes from. _downPath is /url/stage, so
    /// url "story", stage "2" and name "a" give /story/2 with a.mp4 beneath it. Callbacks are
    /// replaced only when a non-null one is passed, so earlier ones stay in effect otherwise.
    /// </summary>
    public void InitPlayMovie(NewStoryVideoInfo _video, bool _isPackagePath,bool _isDownNext,List<DownFile> downFileLists=null, OnClick _onClick = null, OnMovieComplete _onMovieComplete = null, OnMovieEnd _onMovieEnd = null,bool isBackgroud = false)
    {
        string _movieName = _video.name;
        string _downPath = "/" + _video.url + "/" + _video.stage;
        isPackagePath = _isPackagePath;
        isDownNext = _isDownNext;

        if (isDownNext)
        {
            isDownNext = true;
            downIndex = 0;
            // Without a list, the next files come from ToolFunc.GetDownStoryVideoNext for this
            // video's id. downOK gets one false entry per file.
            if (downFileLists != null)
            {
                downFileList = downFileLists;
            }
            else
            {
                downFileList = new List<DownFile>();
                downFileList = ToolFunc.GetDownStoryVideoNext(_video.id);
            }

            downOK = new bool[downFileList.Count];
            for (int i = 0; i < downFileList.Count; i++)
            {
                downOK[i] = false;
            }
            downMaxIndex = downFileList.Count;
        }
        else
        {
            downFileList = null;
            downMaxIndex = 0;
        }

        if (_onClick != null)
            onClick = _onClick;
        if (_onMovieComplete != null)
            onMovieComplete = _onMovieComplete;
        if (_onMovieEnd != null)
            onMovieEnd = _onMovieEnd;

        Debug.Log("InitPlayMovie " + _movieName + " " + (onClick != null) + " " + (onMovieEnd != null));
        firstPlay = false;
        playMovieState = PM_STATE_0;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // 立即下载视频
            saveFolder = Application.streamingAssetsPath + _downPath;
            savePath_Movie = Application.streamingAssetsPath + _downPath + "/" +_movieName + ".mp4";
            loadPath_Movie = _video.url +"/"+ _video.stage+"/"+ _video.name+".mp4";
            if (isPackagePath)
            {
                isDownMovie = true;
                Debug.Log("saveFolder : " + saveFolder);
                Debug.Log("savePath_Movie : " + savePath_Movie);
                // Only the packaged clip named 0start goes straight to state 2. Other packaged
                // clips reach state 2 through Update, since isDownMovie is already true.
                if (_video.name.Equals("0start"))
                {
                    firstPlay = true;
                    playMovieState = PM_STATE_2;
                    Debug.Log("片头");
                }
            }
            else
            {
                Debug.Log("下载播放");
                isDownMovie = false;
                saveFolder = Application.persistentDataPath + _downPath;
                savePath_Movie = Application.persistentDataPath + _downPath + "/" + _movieName + ".mp4";
                loadPath_Movie = "file://" + savePath_Movie;
                // The remote URL mirrors the local layout: Config.downLoadURL followed by
                // /url/stage/name.mp4.
                StartDownload2((string.Empty + Config.downLoadURL) + _downPath + "/" + _movieName + ".mp4", saveFolder, savePath_Movie);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            // 立即下载视频
            if (isPackagePath)//播放本地视频
            {
                isDownMovie = true;
                saveFolder = Application.streamingAssetsPath + _downPath;
                // For packaged videos on this platform, the save and load paths are the same
                // relative path.
                savePath_Movie = _video.url + "/" + _video.stage + "/" + _movieName + ".mp4";
                loadPath_Movie = savePath_Movie;
                if (_video.name.Equals("0start"))
                {
                    firstPlay = true;
                    playMovieState = PM_STATE_2;
                }
            }
            else//下载播放
            {
                isDownMovie = false;
                saveFolder = Application.persistentDataPath + _downPath;
                savePath_Movie = Application.persistentDataPath + _downPath + "/" + _movieName + ".mp4";
                loadPath_Movie = "file://" + savePath_Movie;
                StartDownload2((string.Empty + Config.downLoadURL) + _downPath + "/" + _movieName + ".mp4", saveFolder, savePath_Movie);
            }
        }
    }

    /// <summary>
    /// Clearing the callbacks matters because InitPlayMovie keeps old ones unless new ones are
    /// passed. Coroutines are stopped only when Main.instance.downFirst is set; DownManager
    /// downloads are stopped in every case.
    /// </summary>
    public void UnInit()
    {
        Debug.Log("Pfb_PlayMovie UnInit!!!");
        onClick = null;
        onMovieComplete = null;
        onMovieEnd = null;
        mmt.UnLoad();
        if (Main.instance.downFirst)
        {
            StopAllCoroutines();
        }
        DownManager.instance.StopAll();
    }

    /// <summary>
    /// Changes only the state; Update's state 3 branch then polls mmt for the end.
    /// </summary>
    public void StartPlayMovie()
    {
        Debug.Log("StartPlayMovie!!!" + firstPlay);
        playMovieState = PM_STATE_3;
    }

    public void PauseMovie()
    {
        mmt.Pause();
        // In state 4, Update neither checks for the end nor starts queued downloads, until
        // ResumeMovie returns to state 3.
        playMovieState = PM_STATE_4;
    }

    public void ResumeMovie()
    {
        mmt.Play();
        playMovieState = PM_STATE_3;
    }

    public void OnClick_Movie()
    {
        Debug.Log("Pfb_PlayMovie OnClick_Movie!!!!!!!!!!!!!!!!!!!!!!!");
        if (onClick != null)
            onClick.Invoke();     //回调
    }

    // 立即下载视频
    public IEnumerator StartDownload1(string uri,string _folder, string saveFile)
    {
        var timeStamp = System.DateTime.Now.ToString("yyyymmddhhmmss");
        // A time value is appended as a query parameter, so each request URL differs.
        uri = uri + "?v=" + timeStamp;
        if (!Directory.Exists(_folder))
        {
            Directory.CreateDirectory(_folder);
        }
        //若存在，跳出协程
        if (File.Exists(saveFile))
        {
            // An existing file counts as done, so nothing is fetched.
            isDownMovie = true;
            yield break;
        }
        // Unlike StartDownload2, the handler is kept in a local, and the callbacks are registered
        // whenever one is returned.
        var downloadHandler = DownlaodFile._Instance.StartDownload(uri, saveFile);
        if (downloadHandler == null)
        {
            yield break;
        }
        downloadHandler.RegisteProgressBack(Progress1);
        downloadHandler.RegisteReceiveTotalLengthBack(Total);
        downloadHandler.RegisteCompleteBack(Complete);
    }

    // 同时开启多个下载 而且下载速度不受影响
    public void StartDownload2(string uri, string _folder, string saveFile)
    {
        var timeStamp = System.DateTime.Now.ToString("yyyymmddhhmmss");
        uri = uri + "?v=" + timeStamp;
        if (!Directory.Exists(_folder))
        {
            Directory.CreateDirectory(_folder);
        }
        //若存在，直接返回
        if (File.Exists(saveFile))
        {
            isDownMovie = true;
            return;
        }
        // Kept in the field so Update can read its byte counts.
        handler = DownlaodFile._Instance.StartDownload(uri, saveFile);
        // If the downloader reports it is busy, no callbacks are registered. Completion is then
        // detected by Update through tempPathFile.
        if (DownlaodFile.isDowning)
        {
            isDowning = true;
            tempPathFile = saveFile;
        }
        else
        {
            handler.RegisteProgressBack(Progress1);
            handler.RegisteReceiveTotalLengthBack(Total);
            handler.RegisteCompleteBack(Complete);
        }
    }

    private void Complete(string path)
    {
        Debug.Log("下载完成，文件路径=>" + path);
        // Sets the flag that Update's state 0 branch waits on; the path is only logged.
        isDownMovie = true;
    }

    private void Total(int length)
    {
        Debug.Log("要下载的文件总大小=>" + length + "字节");
    }
                 
    private void Progress1(float progress)
    {
        Debug.Log("进度:" + (progress*100).ToString("0.00") + "%");
        // progress is a fraction from 0 to 1, so 0.5 shows 50.00%.
        s_downMovie = "努力加载中:" + (progress * 100).ToString("0.00") + "%";
    }

    /// <summary>
    /// 判断文件是否被占用
    /// </summary>
    /// <param name="fileFullName">文件完全名(绝对路径)</param>
    /// <returns>是否被占用</returns>
    public bool FileIsUsed(string fileFullName)
    {
        bool result = false;
        // A missing file is reported as not in use.
        if (!System.IO.File.Exists(fileFullName))
        {
            result = false; //说明文件不存在
        }
        else
        {
            System.IO.FileStream fileStream = null;
            try
            {
                // Opening for read-write with FileShare.None fails while another handle is open,
                // and that failure is how being in use is detected. Any exception counts as in
                // use.
                fileStream = System.IO.File.Open(fileFullName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
                result = false;//说明文件未被占用
            }
            catch (System.IO.IOException)
            {
                result = true;//说明文件已被其它程序占用
            }
            catch (System.Exception)
            {
                result = true;//在访问中发生了其他错误
            }
            finally
            {
                if (fileStream != null)
                {
                    // Closes the probe stream so the check itself does not keep the file open.
                    fileStream.Close();
                }
            }
        }
        return result;
    }
}
