/*
 * Prepares a video for the MediaPlayerCtrl in mmt and drives its playback from Update.
 * InitPlayMovie picks a source by platform and either marks it ready at once or downloads an mp4
 * first. Complete sets the same ready flag, isDownMovie, that Update's first state waits on. The
 * two callbacks let a caller act just before autoplay starts and once playback reaches its end.
 */
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// Update runs a small state machine. State 0 waits until the file is ready, then loads it. State 2
/// calls onMovieComplete, if one is set, then autoplays. State 3 waits for playback to end. State 4
/// stays idle until InitPlayMovie is called again.
/// </summary>
public class GameVideoPlayCtrl : MonoBehaviour
{
    public const int PM_STATE_0 = 0;
    public const int PM_STATE_2 = 2;
    public const int PM_STATE_3 = 3;
    public const int PM_STATE_4 = 4;
    public const int PM_STATE_5 = 5;
    /// <summary>
    /// States 5 and 6 have no case in Update and fall to its default branch, which does nothing.
    /// </summary>
    public const int PM_STATE_6 = 6;

    public MediaPlayerCtrl mmt;
    private string saveFolder = string.Empty;
    private string savePath_Movie = string.Empty;
    private string loadPath_Movie = string.Empty;

    private bool isDownMovie = false;
    public OnMovieComplete onMovieComplete;

    public OnMovieEnd onMovieEnd;
    bool packagePath = false;
    /// <summary>
    /// 插入视频BaseTemplate
    /// </summary>
    /// <param name="videoURL">资源路径</param>
    /// <param name="videoStage">阶段</param>
    /// <param name="videoName">名字</param>
    /// <param name="_packagePath">是否读取streamingassets</param>
    /// <param name="_onMovieComplete">播放视频之前</param>
    /// <param name="_onMovieEnd">播放视频完毕后</param>
    public void InitPlayMovie(string videoURL, string videoStage, string videoName, bool _packagePath, OnMovieComplete _onMovieComplete = null, OnMovieEnd _onMovieEnd = null)
    {
        isDownMovie = false;
        packagePath = _packagePath;
        string localFolder = "/" + videoURL + "/" + videoStage;
        // Callbacks are replaced only when given, so passing null keeps the ones from an earlier
        // call.
        if (_onMovieComplete != null)
        {
            onMovieComplete = _onMovieComplete;
        }
        if (_onMovieEnd != null)
        {
            onMovieEnd = _onMovieEnd;
        }
        // Resetting to state 0 makes a repeated call load and play again, even after a previous
        // video has ended.
        playMovieState = PM_STATE_0;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            saveFolder = Application.streamingAssetsPath + localFolder;
            savePath_Movie = Application.streamingAssetsPath + localFolder + "/" + videoName + ".mp4";
            // In the editor the stream path is relative and marked ready at once; saveFolder and
            // savePath_Movie are set, but no download runs.
            loadPath_Movie = videoURL + "/" + videoStage + "/" + videoName + "/" + videoName + ".m3u8";
            isDownMovie = true;
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On Android and iOS with _packagePath set, the m3u8 under Config.localhost streams
            // directly and is ready at once. On platforms other than these and the editors,
            // isDownMovie is left false, so Update waits in state 0.
            if (_packagePath)
            {
                isDownMovie = true;
                loadPath_Movie = Config.localhost + videoURL + "/" + videoStage + "/" + videoName + "/" + videoName + ".m3u8";

            }
            else
            {
                isDownMovie = false;
                saveFolder = Application.persistentDataPath + localFolder;
                savePath_Movie = Application.persistentDataPath + localFolder + "/" + videoName + ".mp4";
                loadPath_Movie = "file://" + savePath_Movie;
                StartDownload2(Config.downLoadURL + localFolder + "/" + videoName + ".mp4", saveFolder, savePath_Movie);
            }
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
        string datetimeString = System.DateTime.Now.ToString("yyyymmddhhmmss");
        uri += "?v=" + datetimeString;
        if (!Directory.Exists(_folder))
        {
            Directory.CreateDirectory(_folder);
        }
        // An existing file skips the download and marks the video ready.
        if (File.Exists(saveFile))
        {
            isDownMovie = true;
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
            handle.RegisteCompleteBack(Complete);
        }
    }
    void Complete(string path)
    {
        // Update loads the file on its next frame in state 0.
        isDownMovie = true;
    }
    void Total(int length)
    {
    }
    void Progress1(float progress)
    {
    }
    public int playMovieState = PM_STATE_0;
    void Update()
    {
        switch (playMovieState)
        {
            case PM_STATE_0:
                if (isDownMovie)
                {
                    mmt.Load(loadPath_Movie);
                    playMovieState = PM_STATE_2;
                }
                break;
            case PM_STATE_2:
                // Without an onMovieComplete callback the video still autoplays.
                if (onMovieComplete != null)
                {
                    onMovieComplete();
                }
                mmt.m_bAutoPlay = true;
                playMovieState = PM_STATE_3;
                break;
            case PM_STATE_3:
                // Moving to state 4 before calling onMovieEnd means the callback fires once, and a
                // callback that calls InitPlayMovie keeps its reset to state 0.
                if (mmt.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
                {
                    playMovieState = PM_STATE_4;
                    if (onMovieEnd != null)
                    {
                        onMovieEnd();
                    }

                }
                break;
            case PM_STATE_4:
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 播放视频之前
    /// </summary>
    public delegate void OnMovieComplete();
    /// <summary>
    /// 播放视频完毕后
    /// </summary>
    public delegate void OnMovieEnd();
}
