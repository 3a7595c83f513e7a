/*
 * Plays one girl's videos in the current clothes. InitVideoData filters the idle and touch clip
 * tables for the current girl and clothes and starts the first idle clip. Each InitPlayMovie call
 * resolves where that clip lives, downloads it if needed, and resets playMovieState to 0; Update
 * waits for isDownMovie and then loads the clip. When a clip ends, Event_OnMovieEnd moves on to
 * the next idle clip, wrapping around. PlayAnotherVideo swaps in a touch clip whose end hands
 * control back to the current idle clip through Event_OnTouchMovieEnd. In test-move mode a single
 * long video stays loaded, and segments are chosen by seeking to start times held in
 * curActionTime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

/// <summary>
/// Drives main-menu video playback through a small state machine in Update: load once the file is
/// available, fire the complete callback if one is set, then wait for END or, in test-move mode,
/// loop segments of one long video.
/// </summary>
public class MainMenuMovieCtrl : MonoBehaviour {
	public delegate void OnMovieComplete();
	public delegate void OnMovieEnd();
	private NewVideoInfo videoInfo;
	public MediaPlayerCtrl mmt;
	/// <summary>
	/// Gate for state 0 in Update. It turns true once the clip is found locally or its download
	/// completes.
	/// </summary>
	private bool isDownMovie;
	public OnMovieComplete onMovieComplete;
	public OnMovieEnd onMovieEnd;
	private bool packagePath; //视频是否内部取出

	///////////////////
	private string saveFolder = string.Empty;
	/// <summary>
	/// Unlike loadPath_Movie, this is not what the player loads. It is relative on some branches
	/// and absolute on others.
	/// </summary>
	private string savePath_Movie = string.Empty;
	private string loadPath_Movie = string.Empty;


	//MovieState状态值
	public int playMovieState;
	public const int PM_STATE_0 = 0;
	public const int PM_STATE_2 = 2;
	public const int PM_STATE_3 = 3;
	public const int PM_STATE_4 = 4;
	public const int PM_STATE_5 = 5;
	public const int PM_STATE_6 = 6;

	/// <summary>
	/// Counts Update frames in test-move mode; at least 36 must pass after a reset before the
	/// segment-end check applies.
	/// </summary>
	private int judgeVideoPlay;

	#region 初始化视频(初始化主界面视频播放)
	/// <summary>
	/// Resets playMovieState to 0 so Update loads the new clip. A null callback argument leaves the
	/// previous callback in place instead of clearing it. Example: videoURL "a", stage "b", name
	/// "c", packaged on Android gives "a/b/c/c.m3u8" when that file exists under
	/// streamingAssetsPath, and "a/b/c.mp4" when it does not.
	/// </summary>
	public void InitPlayMovie(string videoURL, string videoStage, string videoName, bool _packagePath, OnMovieComplete _onMovieComplete = null, OnMovieEnd _onMovieEnd = null)
	{
		isDownMovie = false;
		packagePath = _packagePath;
		string fileName = videoName;
		// Shared suffix of the folders and the download URL, such as "/a/b" for the example above.
		string tempPath="/"+videoURL+"/"+ videoStage;
		if (_onMovieComplete != null)
		{
			onMovieComplete = _onMovieComplete;
		}
		if (_onMovieEnd != null)
		{
			onMovieEnd = _onMovieEnd;
		}

		playMovieState = PM_STATE_0;

		// Android and the Windows editor read packaged videos from streamingAssetsPath and
		// downloaded ones from persistentDataPath. iPhone and the macOS editor use
		// persistentDataPath or Config.localhost. On any other platform no path is set and
		// isDownMovie stays false, so nothing ever loads.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			saveFolder = Application.streamingAssetsPath+ tempPath;
			savePath_Movie = Application.streamingAssetsPath + tempPath + "/" + fileName + ".mp4";
			loadPath_Movie = videoURL + "/" + videoStage + "/" + videoName + ".mp4";
			if (packagePath)
			{
				Debug.Log ("开始播放");
				isDownMovie = true;
				saveFolder = Application.streamingAssetsPath+ tempPath;
				savePath_Movie = videoURL+ "/" + videoStage + "/" + fileName + ".mp4";
				string m3u8Path = Application.streamingAssetsPath +"/"+ videoURL + "/" + videoStage + "/" + fileName + "/" + fileName + ".m3u8";
				Debug.Log("path2 " + m3u8Path);
				if (File.Exists (m3u8Path))
				{
					loadPath_Movie = videoURL + "/" + videoStage + "/" + fileName + "/" + fileName + ".m3u8";
				} else {
					loadPath_Movie = savePath_Movie;
				}
				Debug.Log ("loadPath_Movie " + loadPath_Movie);
			}
			else
			{
				saveFolder = Application.persistentDataPath+ tempPath;
				savePath_Movie = videoURL+ "/" + videoStage + "/" + fileName + ".mp4";
				string path = Application.persistentDataPath+ tempPath+ "/" + fileName + ".mp4";
				loadPath_Movie = "file://" + path;

				string m3u8Path = Application.streamingAssetsPath+ tempPath+ "/" + fileName + "/" + fileName + ".m3u8";
				// The m3u8 is preferred over the mp4. When only the mp4 exists, or once it is
				// downloaded, the player reads the downloaded file.
				if (File.Exists (m3u8Path))
				{
					isDownMovie = true;
					loadPath_Movie = m3u8Path;
				}
				else if (File.Exists (path))
				{
					isDownMovie = true;
				}
				else
				{
					Debug.Log ("开始下载");
					isDownMovie = false;
					// isDownMovie stays false until the download's Complete callback sets it, so
					// Update keeps waiting in state 0.
					StartDownload1 (string.Empty + Config.downLoadURL+ tempPath + "/" + fileName + ".mp4", saveFolder, path);
				}
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			if (_packagePath)
			{
				isDownMovie = true;
				saveFolder = Application.streamingAssetsPath+ "/"+ videoURL + "/" + videoStage;
				savePath_Movie = videoURL+ "/" + videoStage + "/" + fileName + ".mp4";

				string path = Application.persistentDataPath+ tempPath+ "/" + fileName + ".mp4";
				// Loads the m3u8 through Config.localhost without checking that it exists.
				loadPath_Movie = Config.localhost+videoURL+ "/" + videoStage + "/"+ videoName+"/"+ videoName + ".m3u8";
			}
			else
			{
				isDownMovie = false;
				saveFolder = Application.persistentDataPath+ tempPath;
				savePath_Movie = Application.persistentDataPath+ tempPath+ "/" + fileName + ".mp4";
				loadPath_Movie = "file://"+ savePath_Movie;
				if (File.Exists(savePath_Movie))
				{
					isDownMovie = true;
				}
				else
				{
					StartDownload1 (string.Empty + Config.downLoadURL + tempPath + "/" + fileName + ".mp4", saveFolder, savePath_Movie);
				}
			}
		}
	}
	#endregion

	#region 下载视频
	public void StartDownload1(string uri, string _folder, string saveFile)
	{
		// Adds the local time to the second as a v query value, so each request URL differs from
		// the last.
		string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");
		uri = uri + "?v="+timestamp;
		// Creates the folder before the downloader writes saveFile into it.
		if (!Directory.Exists(_folder))
		{
			Directory.CreateDirectory(_folder);
		}
		// If the file is already on disk, the flag is set and no download starts.
		if (File.Exists(saveFile))
		{
			isDownMovie = true;
			return;
		}

		_DownloadHandler _handler = DownlaodFile._Instance.StartDownload(uri, saveFile);
		// Without a handler nothing ever sets isDownMovie, so the clip does not load.
		if (null == _handler)
		{
			return;
		}

		_handler.RegisteProgressBack((x) => Progress1(x));
		_handler.RegisteReceiveTotalLengthBack((y) => Total(y));
		_handler.RegisteCompleteBack((z) => Complete(z));
	}

	/// <summary>
	/// Only completion changes playback state; the path argument is not used.
	/// </summary>
	void Complete(string path)
	{
		isDownMovie = true;
	}

	void Total(int length)
	{
	}

	void Progress1(float progress)
	{
		
	}
	#endregion

	void Update ()
	{
		switch (playMovieState) {
		// Polled every frame until the clip is ready; mmt.Load runs once, then the state advances.
		case PM_STATE_0:
			if (isDownMovie) {
				mmt.Load (loadPath_Movie);

				playMovieState = PM_STATE_2;
			}
			break;
		// Runs on the frame after the load.
		case PM_STATE_2:
			// Without a complete callback the video still autoplays.
			if (onMovieComplete != null) {
				onMovieComplete ();
			}
			mmt.m_bAutoPlay = true;
			playMovieState = PM_STATE_3;
			break;
		case PM_STATE_3:
			// In test-move mode this branch replaces the END check, so the one video is never
			// treated as finished and loops through random idle segments.
			if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
			{
				judgeVideoPlay++;
				// Seek position divided by 1000 is compared with the segment end. With an end of
				// 12, a position of 12500 triggers a jump to a new segment.
				if (judgeVideoPlay >= 36 && mmt.GetSeekPosition() / 1000 >= curActionTime[1])
				{
					judgeVideoPlay = 0;
					// The upper bound is exclusive, so the index runs from 0 to videoNum - 1.
					videoIndex = UnityEngine.Random.Range(0, videoNum);
					curActionTime[0] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].ideo_begin[videoIndex];
					curActionTime[1] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].ideo_end[videoIndex];
					nextVideoType = TYPE_IDLE;
					// The seek bar takes a fraction of the whole video; a segment start of 30 with
					// allTime 120 seeks to 0.25.
					float time = (float)curActionTime[0] / (float)GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].allTime;
					mmt.SetSeekBarValue(time);
				}
			}
			else if (mmt.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
			{
				// The state is set to 4 before onMovieEnd runs. That callback usually calls
				// InitPlayMovie, which sets the state to 0; setting 4 afterwards would undo that
				// reset and stop playback.
				playMovieState = PM_STATE_4;
				if (onMovieEnd != null)
				{
					onMovieEnd();
				}
			}
			break;
		// Stays idle until the next InitPlayMovie call sets the state back to 0.
		case PM_STATE_4:
			break;
		}
	}


	private List<NewIdleVideoData> newIdleVideoDataList;//将该女孩的待机视频数据筛选出来
	private int videoNum;//	待机视屏数量
	private int IdleVideoNum;//该女孩的常规视频数量
	private int videoIndex;//正在播放的视频序号
	private const int TYPE_IDLE = 0;
	private const int TYPE_FACE = 1;
	private const int TYPE_CHEST = 2;
	private const int TYPE_HAND = 3;
	private const int TYPE_LEG = 4;
	private int videoType;//正在播放的视频类型
	private int nextVideoType;//下一个播放的视频类型
    private int[] curActionTime;//当前的视频段时间
	private List<NewTouchVideoData> newTouchVideoDataList;
	private int TouchVideoNum;
	public Text textTips;
	private int curVideoNum;
	private int nextVideoIndex = -1;//播放下一个视频

	//无尽播放常规视频调用方法
	public void InitVideoData()
	{
		newIdleVideoDataList = InitIdleVideoData();
		IdleVideoNum = newIdleVideoDataList.Count;
		newTouchVideoDataList = InitTouchVideoData();
		TouchVideoNum = newTouchVideoDataList.Count;
		InitReplacementVideoData();
		mmt.Stop();
        mmt.UnLoad();
		curVideoNum = 0;
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			// Test-move mode always plays the packaged "Replacement/Girl0/5000" clip, whichever
			// girl or clothes are current.
			InitPlayMovie("Replacement", "Girl0", "5000", true, () =>
			{
				return;
			}, Event_OnMovieEnd);
		}
		else
		{
			// Clothes 5000, 5102 and 5200 read packaged files; any other clothes read or download
			// from persistent storage.
			if (newIdleVideoDataList[curVideoNum].cloth == 5000 || newIdleVideoDataList[curVideoNum].cloth == 5102|| newIdleVideoDataList[curVideoNum].cloth == 5200)
			{
				InitPlayMovie(newIdleVideoDataList[curVideoNum].url, newIdleVideoDataList[curVideoNum].stage, newIdleVideoDataList[curVideoNum].videoName, true, () =>
				{
					return;
				}, Event_OnMovieEnd);
			}
			else
			{
				InitPlayMovie(newIdleVideoDataList[curVideoNum].url, newIdleVideoDataList[curVideoNum].stage, newIdleVideoDataList[curVideoNum].videoName, false, () =>
				{
					return;
				}, Event_OnMovieEnd);
			}
			textTips.text = "视频名：" + newIdleVideoDataList[curVideoNum].videoName;
		}
	}
	
	/// <summary>
	/// 初始化换装视频段数据
	/// </summary>
	public void InitReplacementVideoData()
	{
		videoNum = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].ideo_begin.Length;
        videoIndex = 0;
	    curActionTime = new int[2];//当前的视频段时间
	    curActionTime[0] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].ideo_begin[videoIndex];
	    curActionTime[1] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].ideo_end[videoIndex];
		nextVideoIndex = -1;
		videoType = TYPE_IDLE;
		nextVideoType = TYPE_IDLE;
	}

	/// <summary>
	/// 初始化待机视频数据
	/// </summary>
	public List<NewIdleVideoData> InitIdleVideoData()
	{
		int girlId = PlayerManager.Instance.playerData.curGirlId;
		int clothesId = PlayerManager.Instance.playerData.curClothesId;
		Debug.Log("InitIdleVideoData girlID " + girlId);
		Debug.Log("InitIdleVideoData clothesID " + clothesId);
		List<NewIdleVideoData> newIdleVideoDataList1 = new List<NewIdleVideoData>();
		NewIdleVideoData[] newIdleVideoData = ToolFunc.InitIdleVideoData();
		for(int i=0;i< newIdleVideoData.Length;i++)
		{
			if(newIdleVideoData[i].girl==girlId&& newIdleVideoData[i].cloth == clothesId)
			{
				newIdleVideoDataList1.Add(newIdleVideoData[i]);
			}
		}
		return newIdleVideoDataList1;
	}
    /// <summary>
    /// 初始化触摸视频数据
    /// </summary>
    public List<NewTouchVideoData> InitTouchVideoData()
	{
		int girlId = PlayerManager.Instance.playerData.curGirlId;
		int clothesId = PlayerManager.Instance.playerData.curClothesId;
		List<NewTouchVideoData> newTouchVideoDataList1 = new List<NewTouchVideoData>();
		NewTouchVideoData[] newTouchVideoData = ToolFunc.InitTouchVideoData();
		for (int i = 0; i < newTouchVideoData.Length; i++)
		{
			if (newTouchVideoData[i].girl == girlId && newTouchVideoData[i].cloth == clothesId)
			{
				newTouchVideoDataList1.Add(newTouchVideoData[i]);
			}
		}
		return newTouchVideoDataList1;
	}

    /// <summary>
    /// 播放结束事件
    /// </summary>
    public void Event_OnMovieEnd()
	{
		mmt.Stop();
		mmt.UnLoad();
		if (curVideoNum < IdleVideoNum-1)
		{
			curVideoNum += 1;
		}
		else
		{
			curVideoNum = 0;
		}

		if (newIdleVideoDataList[curVideoNum].cloth == 5000 || newIdleVideoDataList[curVideoNum].cloth == 5102|| newIdleVideoDataList[curVideoNum].cloth == 5200)
		{
			InitPlayMovie(newIdleVideoDataList[curVideoNum].url, newIdleVideoDataList[curVideoNum].stage, newIdleVideoDataList[curVideoNum].videoName, true, () =>
			{
				Debug.Log("OnMovieComplete");
			}, Event_OnMovieEnd);
			textTips.text = "视频名：" + newIdleVideoDataList[curVideoNum].videoName;
		}
		else
		{
			InitPlayMovie(newIdleVideoDataList[curVideoNum].url, newIdleVideoDataList[curVideoNum].stage, newIdleVideoDataList[curVideoNum].videoName, false, () =>
			{
				Debug.Log("OnMovieComplete");
			}, Event_OnMovieEnd);
			textTips.text = "视频名：" + newIdleVideoDataList[curVideoNum].videoName;
		}
	}

	/// <summary>
	/// 播放触摸视频
	/// </summary>
	public void PlayAnotherVideo(TouchEype typeID)
	{
		// Stops and unloads the current video before the touch clip replaces it. Test-move mode
		// keeps its one long video and only seeks in it.
		StopAllCoroutines();
		if (Main.instance.testGameType != Main.GameType.GAMETYPE_TEST_MOVE)
		{
			mmt.Stop();
			mmt.UnLoad();
		}
		List<NewTouchVideoData> curNewTouchVideoDataList = new List<NewTouchVideoData>();
		// If no candidate qualifies, this default-constructed instance is the one passed on.
		NewTouchVideoData curNewTouchVideoData = new NewTouchVideoData();
		if (newTouchVideoDataList != null && newTouchVideoDataList.Count > 0)
		{
			for (int i = 0; i < newTouchVideoDataList.Count; i++)
			{
				if (newTouchVideoDataList[i].part == (int)typeID && PlayerManager.Instance.playerData.charm >= newTouchVideoDataList[i].charm && PlayerManager.Instance.playerData.knowledge >= newTouchVideoDataList[i].knowledge && PlayerManager.Instance.playerData.commerce >= newTouchVideoDataList[i].commerce)
				{
					curNewTouchVideoDataList.Add(newTouchVideoDataList[i]);
				}
			}
		}
		// Starts at 0 so any candidate can win. Because the comparison uses >=, a later entry wins
		// a tie. With charm values 10 and 30, the 30 clip is chosen.
		int bestStat = 0;
		if (curNewTouchVideoDataList != null && curNewTouchVideoDataList.Count > 0)
		{
			for (int i = 0; i < curNewTouchVideoDataList.Count; i++)
			{
				if (curNewTouchVideoDataList[i].girl == 0)
				{
					if (curNewTouchVideoDataList[i].charm >= bestStat)
					{
						bestStat = curNewTouchVideoDataList[i].charm;
						curNewTouchVideoData = curNewTouchVideoDataList[i];
					}
				}
				if (curNewTouchVideoDataList[i].girl == 1)
				{
					if (curNewTouchVideoDataList[i].knowledge >= bestStat)
					{
						bestStat = curNewTouchVideoDataList[i].knowledge;
						curNewTouchVideoData = curNewTouchVideoDataList[i];
					}
				}
				if (curNewTouchVideoDataList[i].girl == 2)
				{
					if (curNewTouchVideoDataList[i].commerce >= bestStat)
					{
						bestStat = curNewTouchVideoDataList[i].commerce;
						curNewTouchVideoData = curNewTouchVideoDataList[i];
					}
				}
			}
		}
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			// The index is drawn from the idle segment count, and that index is then used for the
			// touch segment arrays.
			videoIndex = UnityEngine.Random.Range(0, videoNum);
			switch(typeID)
            {
				case TouchEype.FACE:
                    curActionTime[0] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].touchFace_begin[videoIndex];
                    curActionTime[1] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].touchFace_end[videoIndex];				
					break;
				case TouchEype.CHEST:
                    curActionTime[0] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].touchChest_begin[videoIndex];
					curActionTime[1] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].touchChest_end[videoIndex];
					break;
				case TouchEype.HAND:
                    curActionTime[0] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].touchHand_begin[videoIndex];
					curActionTime[1] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].touchHand_end[videoIndex];
					break;
				case TouchEype.LEG:
                    curActionTime[0] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].touchLeg_begin[videoIndex];
					curActionTime[1] = GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].touchLeg_end[videoIndex];
					break;
			}
			float time = (float)curActionTime[0] / (float)GameInfoManager.ReplacementVideoData[PlayerManager.Instance.playerData.curGirlId].allTime;
			// Resetting the counter makes state 3 wait 36 frames before it can end this touch
			// segment.
			judgeVideoPlay = 0;
			mmt.SetSeekBarValue(time);
		}
		else
		{		
			// Whether to read packaged files depends on the current idle clip's cloth, not on the
			// touch clip's.
			if (newIdleVideoDataList[curVideoNum].cloth == 5000 || newIdleVideoDataList[curVideoNum].cloth == 5102|| newIdleVideoDataList[curVideoNum].cloth == 5200)
			{
				InitPlayMovie(curNewTouchVideoData.url, curNewTouchVideoData.stage, curNewTouchVideoData.videoName, true, () =>
				{
					Debug.Log("OnAnotherMovieComplete");
				}, Event_OnTouchMovieEnd);
			}
			else
			{
				InitPlayMovie(curNewTouchVideoData.url, curNewTouchVideoData.stage, curNewTouchVideoData.videoName, false, () =>
				{
					Debug.Log("OnAnotherMovieComplete");
				}, Event_OnTouchMovieEnd);
			}
		}
	}

	/// <summary>
	/// 触摸视频播放完毕
	/// </summary>
	private void Event_OnTouchMovieEnd()
	{
		mmt.Stop();
		mmt.UnLoad();
		// Returns to the current idle clip, from the package only for the packaged clothes.
		InitPlayMovie(newIdleVideoDataList[curVideoNum].url, newIdleVideoDataList[curVideoNum].stage, newIdleVideoDataList[curVideoNum].videoName, newIdleVideoDataList[curVideoNum].cloth == 5000 || newIdleVideoDataList[curVideoNum].cloth == 5102|| newIdleVideoDataList[curVideoNum].cloth == 5200, () =>
		{
			Debug.Log("OnMovieComplete");
		}, Event_OnMovieEnd);
	}
}
