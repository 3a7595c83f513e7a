/*
 * Downloads a batch of videos one after another once Config.isGetUfileUrl is raised. Update picks
 * the batch: progress 110000 gets the touch-video set, and any other value gets the story-video
 * set. downPreVideo resolves each id through ToolFunc and starts the first download. Update then
 * starts the next file only after OnDownOneComplete marks the current one done. When the last file
 * completes, Main.instance.downFirst is set and the object destroys itself, but only if the
 * finished batch was the touch-video set.
 */
using System;
using UnityEngine;

public class PreConfig : MonoBehaviour
{
    bool isDownTouchVideo;
    bool firstFinish;
    bool touchVideoFinish;
    /// <summary>
    /// Index of the file now downloading; it moves forward only in Update, after that file's isDown
    /// is set.
    /// </summary>
    int downIndex;
    /// <summary>
    /// Number of files in the current batch; the last index is downMaxIndex - 1.
    /// </summary>
    int downMaxIndex;

    public System.Collections.Generic.List<DownFile> downFileList;
    bool canDown;
    /// <summary>
    /// Unix seconds at the start of the batch, used only for the elapsed-time log.
    /// </summary>
    long downBeginTime;

    private void Awake() {

    }

    void Start()
    {

    }

    void Update()
    {
        // touchVideoFinish is set only when a touch batch ends, so after a story-only batch this
        // object stays alive.
        if (firstFinish && touchVideoFinish) {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        // The flag is cleared at once, so each time it is raised exactly one batch starts.
        if (Config.isGetUfileUrl) {
            Config.isGetUfileUrl = false;
            if (Main.instance.gameMainProgress != 110000)
            {
                downPreVideo(new int[] { 0, 53, 90 }, false);
            }

            if (Main.instance.gameMainProgress == 110000) {
                isDownTouchVideo = true;
                downPreVideo(new int[] { 62, 65, 68, 71, 2, 5, 8, 11 }, true);
            }
        }

        // Starts at most one file per frame. With 3 files the index goes 0, 1, 2 as each
        // completes, and it stops at 2 because 2 < 3 - 1 is false.
        if (canDown && downIndex < downMaxIndex - 1 && downFileList[downIndex].isDown)
        {
            downIndex ++;
            DownManager.instance.InitDown(downFileList[downIndex].downUrl, downFileList[downIndex].downFolder, downFileList[downIndex].downFileName, OnDown, OnDownOneComplete, false);
        }
    }

    /// <summary>
    /// Replaces any previous list and restarts from index 0. Each entry becomes folder "/url/stage"
    /// and file "name.mp4" under Config.downLoadURL.
    /// </summary>
    public void downPreVideo(int[] videoIndexes, bool isTouch)
    {
        System.TimeSpan timeSpan = System.DateTime.UtcNow - new DateTime(1970, 1, 1,0,0,0,0);
        downBeginTime = Convert.ToInt64(timeSpan.TotalSeconds);

        downFileList = new System.Collections.Generic.List<DownFile>();
        canDown = true;
        downIndex = 0;
        downMaxIndex = videoIndexes.Length;

        for (int i = 0; i < videoIndexes.Length; i++)
        {
            DownFile downFile = new DownFile();
            downFile.downIndex = i;
            downFile.downUrl = Config.downLoadURL;

            if (isTouch)
            {
                NewTouchVideoData touchVideoData = ToolFunc.searchTouchVideoIndex(videoIndexes[i]);
                downFile.downFolder = "/" + touchVideoData.url + "/" + touchVideoData.stage;
                downFile.downFileName = touchVideoData.videoName + ".mp4";
            }
            else {
                NewStoryVideoInfo storyVideoInfo = ToolFunc.searchStoryVideoIndex(videoIndexes[i]);
                downFile.downFolder = "/" + storyVideoInfo.url + "/" + storyVideoInfo.stage;
                downFile.downFileName = storyVideoInfo.name + ".mp4";
            }

            downFile.isDown = false;
            downFileList.Add(downFile);
        }

        // An empty index array leaves the list empty and starts nothing.
        if (downFileList.Count > 0)
        {
            DownManager.instance.InitDown(downFileList[downIndex].downUrl, downFileList[downIndex].downFolder, downFileList[downIndex].downFileName, OnDown, OnDownOneComplete, true);
        }


    }

    void OnDown(string info, float progress)
    {
    }

    void OnDownOneComplete()
    {
        // Progress is downIndex over downMaxIndex - 1, so with 3 files the second completion logs
        // 50%.
        Debug.Log("文件：" + downFileList[downIndex].downFileName + "已下载完毕" + downIndex * 1f / (downMaxIndex -1));
        Debug.Log("下载：" + (downIndex * 1f / (downMaxIndex - 1)).ToString("0%"));
        downFileList[downIndex].isDown = true;
        // Only completion of the last index ends the batch and logs the seconds elapsed since
        // downBeginTime.
        if (downIndex == downMaxIndex - 1)
        {
            canDown = false;
            System.TimeSpan timeSpan = System.DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long elapsedSeconds = Convert.ToInt64(timeSpan.TotalSeconds) - downBeginTime;
            Debug.Log("下载完成需要：" + elapsedSeconds + "秒");

            Main.instance.downFirst = true;
            firstFinish = true;
            if (isDownTouchVideo)
            {
                touchVideoFinish = true;
            }
        }
    }
}
