/*
 * Boots the game scene, drives its storyline and switches which UI panel is visible. Awake calls
 * each manager's Init, then hides every panel and reports loading percentages to the Android side;
 * Start finishes at 100 and plays the title movie. After that, gameMainProgress picks a chain of
 * introduce pages whose click callbacks step the value forward, and SetGameMainProgress saves it
 * so the server reply re-enters LogicGameMainProgress. Each time the main menu is shown, red
 * points, the queued story video and the new-message flags are recomputed from the player's stats,
 * the level tables and the player's saved lists. Update moves a chain of video downloads forward
 * one file at a time, and a one-second timer turns elapsed time, including time spent in the
 * background, into tili and stamina.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake after the manager Init calls and after the server-config coroutine has
    /// been started; other code reaches the panels and progress through it.
    /// </summary>
    public static Main instance;

    public int testStage;
    public string testAccount;
    /// <summary>
    /// Only GAMETYPE_TEST_MOVE changes behaviour in this class: the main menu hides the top bar,
    /// and the story button is forced visible without choosing a video.
    /// </summary>
    public GameType testGameType = GameType.GAMETYPE_NONE;

    public enum GameType
    {
        GAMETYPE_NONE,
        GAMETYPE_TEST_MOVE,
        GAMETYPE_TEST_STORY,
    }

    /// <summary>
    /// Shown as a background by SetGameMainProgress while the save is in flight, and hidden again
    /// only when a reply succeeds.
    /// </summary>
    public GameObject panel_Bg;
    public Panel_Login panel_login;
    public Panel_NewMainMenu panel_newMainMenu;
    public Panel_NewSms panel_newSms;
    public Panel_MovieList panel_movieList;
    public Panel_Movie panel_movie;
    public Panel_ZhenCangList panel_zhenCangList;
    public Panel_NewTask panel_newTask;
    public Panel_TaskGame_CleanRoom panel_TaskGame_CleanRoom;
    public Panel_TaskGame_CutVegetable panel_TaskGame_CutVegetable;
    public Panel_TaskGame_LearnPerformance panel_TaskGame_LearnPerformance;
    public Panel_TaskGame_PackClothes panel_TaskGame_PackClothes;
    public Panel_TaskGame_Reading panel_TaskGame_Reading;
    public Panel_TaskGame_Flower panel_TaskGame_Flower;
    public Panel_Game panel_Game;
    public Panel_GameVideoPlay panel_GameVideoPlay;
    public Panel_Shop panel_shop;
    public Panel_NewBag panel_newBag;
    public Panel_Choose panel_Choose;
    public Panel_Cos panel_Cos;
    public Panel_Introduce panel_introduce;
    public Obj_TopBar obj_topBar;
    public Panel_ShowPhoto panel_showPhoto;
    public Panel_ChooseText panel_chooseText;
    /// <summary>
    /// A prefab rather than a scene panel: ShowPanelPayLoading instantiates copies of it, and
    /// initView leaves it alone.
    /// </summary>
    public GameObject panel_payloading;
    public Panel_activite panel_activite;
    bool firstStart;

    /// <summary>
    /// LogicGameMainProgress has cases only for 0, 15, 25, 35, 45, 65, 70, 129, 10000 and 110000;
    /// the introduce callbacks also set in-between values such as 5, 10 and 20, which have no case.
    /// </summary>
    public int gameMainProgress = 0; // this is the main progress
    public int gameSubProgress = 0;

    /// <summary>
    /// The delay before the notice in the ShowVideo and Unlock coroutines; WAIT_TIME_1 is the pause
    /// after the notice, before the next step.
    /// </summary>
    const float WAIT_TIME_0 = 0.5f;
    const float WAIT_TIME_1 = 2f;

    int process;
    TDGAAccount account;
    float time;
    /// <summary>
    /// The live copy of panel_payloading, or null when none exists; it is the guard that stops
    /// duplicate overlays.
    /// </summary>
    GameObject payLoading;
    public bool isMainMenu;
    /// <summary>
    /// Girl id of the story video last started from OnClickYes; ShowRandomPackage and
    /// ShowCurrentSigileGift use it to choose which gift to offer.
    /// </summary>
    int currentGirlVideo;
    /// <summary>
    /// Head of the queued story videos as chosen by JudgeMainMenuVideo, or -1 when nothing is
    /// queued; OnClickYes plays it.
    /// </summary>
    int curVideoName;

    public bool isShowProcess = true;

    /// <summary>
    /// Every manager's Init runs before any of the InitData calls that follow, and the native
    /// loading display moves through 20, 40, 60, 80 and 90 along the way.
    /// </summary>
    void Awake()
    {
        // A static call through Unity's Java bridge, which needs the Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.sdk.drasazo.localserver.MyService");

        jc.CallStatic("startLocalServer");

        ActiviteManager.Init();

        AdsManager.Init();

        PopUpManager.Init();

        PackageManager.Init();

        EffectManager.Init();

        WarningManager.Init();

        LoadingManager.Init();

        SoundManager.Init();

        PlayerManager.Init();

        Messager.Init();

        NetManager.Init();

        InitDataManager.Init();

        GameInfoManager.Init();

        // The request goes out now, but the coroutine resumes on a later frame, so the Config URLs
        // are not yet set while the rest of Awake and Start run.
        StartCoroutine(getServerConfig());

        instance = this;

        firstStart = true;

        // Every panel and the top bar start inactive; each Show method then turns on only what it
        // needs.
        initView();
        setProcess(20);

        PopUpManager.instance.InitData();

        PackageManager.instance.InitData();

        setProcess(40);

        EffectManager.instance.InitData();

        WarningManager.instance.InitData();

        setProcess(60);

        LoadingManager.instance.InitData();

        setProcess(80);

        SoundManager.instance.DoSomeThings();

        // Stops the device screen from timing out while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        setProcess(90);
    }

    void startUFileUrl()
    {
    }

    /// <summary>
    /// Every panel field must be assigned in the Inspector, because reading .gameObject on a
    /// missing reference throws and would stop Awake here.
    /// </summary>
    public void initView()
    {
        panel_Bg.gameObject.SetActive(false);
        panel_login.gameObject.SetActive(false);
        panel_newMainMenu.gameObject.SetActive(false);
        panel_newSms.gameObject.SetActive(false);
        panel_movieList.gameObject.SetActive(false);
        panel_movie.gameObject.SetActive(false);
        panel_zhenCangList.gameObject.SetActive(false);
        panel_newTask.gameObject.SetActive(false);
        panel_TaskGame_CleanRoom.gameObject.SetActive(false);
        panel_TaskGame_CutVegetable.gameObject.SetActive(false);
        panel_TaskGame_LearnPerformance.gameObject.SetActive(false);
        panel_TaskGame_Flower.gameObject.SetActive(false);
        panel_TaskGame_Reading.gameObject.SetActive(false);
        panel_TaskGame_PackClothes.gameObject.SetActive(false);
        panel_Game.gameObject.SetActive(false);
        panel_GameVideoPlay.gameObject.SetActive(false);
        panel_shop.gameObject.SetActive(false);
        panel_newBag.gameObject.SetActive(false);
        panel_Choose.gameObject.SetActive(false);
        panel_Cos.gameObject.SetActive(false);
        panel_introduce.gameObject.SetActive(false);
        obj_topBar.gameObject.SetActive(false);
        panel_showPhoto.gameObject.SetActive(false);
        panel_chooseText.gameObject.SetActive(false);
        panel_activite.gameObject.SetActive(false);
    }
    /// <summary>
    /// Reads the game, download and online-video URLs from the config server into Config. A
    /// transport error, or any status other than 200, shows the same connection warning and leaves
    /// Config unchanged.
    /// </summary>
    public IEnumerator getServerConfig()
    {
        string url = Config.cpUrl + "/getServerConfig";
        UnityWebRequest www = UnityWebRequest.Get(url);
        // The coroutine resumes once the request has finished or failed.
        yield return www.Send();

        if (www.error != null)
        {
            Debug.Log(www.error);
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "连接服务器失败");
        }
        else
        {
            if (www.responseCode == 200)
            {
                Debug.Log(www.downloadHandler.text);
                // isGetUfileUrl is raised only after all three URLs have been copied.
                ServerConfig result = JsonParser.ToObject<ServerConfig>(www.downloadHandler.text);
                Config.gameURL = result.url;
                Config.downLoadURL = result.videoUrl;
                Config.onlineVideoUrl = result.onlineVideoUrl;
                Config.isGetUfileUrl = true;
                startUFileUrl();
            }
            else
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "连接服务器失败");
            }
        }
        // Every branch falls through to this point, so the request is disposed on success and on
        // failure alike.
        www.Dispose();
    }

    /// <summary>
    /// Fetches a replacement download URL. Only a 200 reply whose body has code 0 overwrites
    /// Config.downLoadURL. Failures are only logged, with no warning shown, and this class never
    /// starts this coroutine itself.
    /// </summary>
    public IEnumerator getIosVerifyUrl()
    {
        string url = Config.cpUrl + "/getUrl2?paramId=2";
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.Send();

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            if (www.responseCode == 200)
            {
                Debug.Log(www.downloadHandler.text);
                IosVerifyResult result = JsonParser.ToObject<IosVerifyResult>(www.downloadHandler.text);
                if (result.code == 0)
                {
                    Config.downLoadURL = result.info;
                    Config.isGetUfileUrl = true;
                    Debug.Log("==========================" + Config.downLoadURL);
                }
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Runs after Awake. The title video is a hand-built entry with id -1 rather than one looked up
    /// from the story tables, and it plays as MOVIE_TYPE_0.
    /// </summary>
    void Start()
    {
        CommnSdk.instance.initTalkData();
        testGift();
        NewStoryVideoInfo titleVideo = new NewStoryVideoInfo();
        titleVideo.id = -1;
        titleVideo.url = "TitleVideo";
        titleVideo.stage = "Stage0";
        titleVideo.name = "0start";
        // Reported just before the movie panel opens, to complete the 20–90 sequence started in
        // Awake.
        setProcess(100);
        ShowPanelMovie(titleVideo, Panel_Movie.MOVIE_TYPE_0);
        // The splash is hidden only after the movie panel has been activated and initialised.
        CommnSdk.instance.hideSplash();
        AdsManager.instance.hasAdsFromClient();
    }

    public void testGift()
    {
    }

    public void setPackageCodeShow()
    {
    }

    /// <summary>
    /// Forwards the percentage to the static setProcess method of the Android-side class; the calls
    /// come from Awake and Start.
    /// </summary>
    public void setProcess(int process)
    {
        if (isShowProcess)
        {
            AndroidJavaClass androidAPI = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
            androidAPI.CallStatic("setProcess", process);
        }
        else
        {
            AndroidJavaClass androidAPI = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
            androidAPI.CallStatic("setProcess", process);
        }
    }

    /// <summary>
    /// Index in downFileList of the file being downloaded now; Update advances it, and
    /// OnDownOneComplete marks that entry as done.
    /// </summary>
    int downIndex;
    /// <summary>
    /// The number of requested videos; the chain stops when the entry at downMaxIndex - 1
    /// completes.
    /// </summary>
    int downMaxIndex;
    public List<DownFile> downFileList;
    /// <summary>
    /// True while a chain is active; once it is false, Update does nothing.
    /// </summary>
    bool canDown;

    /// <summary>
    /// Unix-epoch seconds (UTC) at the moment downPreVideo was called.
    /// </summary>
    long downBeginTime;
    /// <summary>
    /// Set to true when the last file of a chain finishes; nothing in this class resets it.
    /// </summary>
    public bool downFirst;
    /// <summary>
    /// Builds one DownFile per id, taking folder and file name from the touch-video table when
    /// isTouch is true and from the story-video table otherwise, and starts only the first download
    /// here. Update starts each later file once the previous one is marked done. Every entry uses
    /// Config.downLoadURL as read at call time.
    /// </summary>
    public void downPreVideo(int[] videoIndexes,bool isTouch)
    {
        TimeSpan timeSpan = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        downBeginTime = Convert.ToInt64(timeSpan.TotalSeconds);

        // A new call replaces the list and resets the index to 0, so only the newest request's
        // files are chained.
        downFileList = new List<DownFile>();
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
                // Example: a touch entry with url "A" and stage "Stage1" gives the folder
                // "/A/Stage1", and the file name is its videoName plus ".mp4".
                downFile.downFolder = "/" + touchVideoData.url + "/" + touchVideoData.stage;
                downFile.downFileName = touchVideoData.videoName + ".mp4";
            }
            else
            {
                NewStoryVideoInfo newStoryVideoInfo = ToolFunc.searchStoryVideoIndex(videoIndexes[i]);
                downFile.downFolder = "/" + newStoryVideoInfo.url + "/" + newStoryVideoInfo.stage;
                downFile.downFileName = newStoryVideoInfo.name + ".mp4";
            }
            downFile.isDown = false;
            downFileList.Add(downFile);
        }
        // With an empty id array nothing is started. canDown stays true, but Update's bound check
        // (0 < -1) is false, so no entry is ever read.
        if (downFileList.Count > 0)
        {
            // The last argument is true only for this first file; Update passes false for every
            // later one.
            DownManager.instance.InitDown(downFileList[downIndex].downUrl, downFileList[downIndex].downFolder, downFileList[downIndex].downFileName
                                              , OnDown, OnDownOneComplete, true);
        }
    }

    void OnDown(string info, float progress)
    {

    }
    /// <summary>
    /// DownManager calls this when the current file finishes. It only marks the entry as done, and
    /// the next download is started from Update rather than from inside this callback.
    /// </summary>
    private void OnDownOneComplete()
    {
        downFileList[downIndex].isDown = true;
        // Example with three ids: completions at index 0 and 1 let Update move on; at index 2 (3 -
        // 1) the chain stops and downFirst is set. With a single id, the first completion lands
        // here.
        if (downIndex == downMaxIndex - 1)
        {
            canDown = false;
            TimeSpan timeSpan = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long now = Convert.ToInt64(timeSpan.TotalSeconds);
            long elapsedSeconds = now - downBeginTime;
            downFirst = true;
        }
    }

    /// <summary>
    /// Seconds per hour; dividing elapsed seconds by this gives hours.
    /// </summary>
    float baseTime = 3600;
    /// <summary>
    /// Points granted per full hour, applied in tenths of an hour.
    /// </summary>
    float baseCount = 10;

    /// <summary>
    /// Turns elapsed seconds into one grant for both tili and stamina: hours rounded to one
    /// decimal, multiplied by baseCount and truncated to an int. Example: 360 s gives 0.1 h and 1
    /// point, 1800 s gives 0.5 h and 5 points, and 100 s rounds to 0.0 and grants nothing. Zero or
    /// negative input returns at once.
    /// </summary>
    public void addLoginAutoTiLi(float second)
    {
        Debug.Log("查看是否需要加体力");

        if (second > 0)
        {
            float nTime = second / baseTime;
            // Rounds to one decimal by formatting with "f1" and parsing the text back.
            float roundedHours = float.Parse(nTime.ToString("f1"));
            int addCount = (int)(roundedHours * baseCount);
            if (addCount > 0)
            {
                // The same count goes to both tili and stamina.
                JudgeTiliAndJingLi(addCount, addCount);
            }
        }
    }

    /// <summary>
    /// Seconds counted toward the next grant; Timer adds one per tick, and refreshTime adds the
    /// time spent in the background.
    /// </summary>
    int second = 0;
    /// <summary>
    /// InvokeRepeating finds the method by the string "Timer", so renaming Timer stops the ticks
    /// without any compile error; a second call adds a second repeat and doubles the tick rate.
    /// </summary>
    public void startTimer()
    {
        InvokeRepeating("Timer", 1.0f, 1.0f);
    }

    /// <summary>
    /// Logs out through the SDK only when the login panel reports a session.
    /// </summary>
    void OnApplicationQuit()
    {
        if (panel_login.isLogined)
        {
            CommnSdk.instance.logout();
        }
    }

    /// <summary>
    /// The clock value recorded when focus is lost; refreshTime treats it as milliseconds.
    /// </summary>
    long backTime;
    /// <summary>
    /// Does nothing until the login panel reports a login. Losing focus records backTime, and on
    /// YSDK builds also calls startScreent. Regaining focus requests a time sync and rechecks the
    /// activity popup.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (panel_login.isLogined)
        {
            if (focus)
            {
                // Assigned before the sync request, so refreshTime is the callback in place when
                // PlayerManager handles this sync.
                PlayerManager.Instance.netCallback = refreshTime;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.refreshTime, string.Empty, PlayerManager.Instance.updatePlayerInfo);
                panel_newMainMenu.canShowActivite();
            }
            else
            {
                backTime = DateTimeUtils.getCurrentDateTimeLongStatic();
                if (CommnSdk.instance.isYsdk)
                {
                    CommnSdk.instance.startScreent();
                }               
            }
        }
    }

    /// <summary>
    /// Adds the seconds spent away to second. Example: leaving at 1,000,000 and returning at
    /// 1,600,000 gives 600,000 / 1000 = 600 s, which on its own lets the next Timer tick grant 2
    /// points if tili or stamina is below 100.
    /// </summary>
    void refreshTime()
    {
        long current = DateTimeUtils.getCurrentDateTimeLongStatic();
        int time = (int)(current - backTime) / 1000;
        Debug.Log("游戏到前台了 开始计算时间" + time);
        second = second + time;
    }

    /// <summary>
    /// Once second reaches 360 (0.1 h), a grant is tried, but only while tili or stamina is below
    /// 100. With both full the counter keeps growing, and the whole accumulated time is granted at
    /// once when one of them next drops.
    /// </summary>
    public void Timer()
    {
        second++;

        // second is an int and baseTime a float, so this is float division, not integer
        // truncation.
        float nTime = second / baseTime;

        if (nTime >= 0.1)
        {
            if (PlayerManager.Instance.playerData.tili < 100 ||
                PlayerManager.Instance.playerData.stamina < 100)
            {
                addLoginAutoTiLi(second);
                second = 0;
            }
        }
    }

    /// <summary>
    /// Each frame, if the current download is marked done and is not the last, moves to the next
    /// index and starts it, so at most one new download starts per frame.
    /// </summary>
    void Update()
    {
        if(canDown)
        {
            if(downIndex < downMaxIndex-1)
            {
                if (downFileList[downIndex].isDown)
                {
                    downIndex++;
                    DownManager.instance.InitDown(downFileList[downIndex].downUrl, downFileList[downIndex].downFolder, downFileList[downIndex].downFileName
                                                  , OnDown, OnDownOneComplete,false);
                }
            }
        }
    }

    /// <summary>
    /// Opens the introduce chain for the saved stage. Values with no case do nothing, and 129 has
    /// an empty case, so players saved at those values see no introduce page from here.
    /// </summary>
    public void LogicGameMainProgress()
    {
        // Reset first, so that only the 10000 and 110000 cases turn it back on.
        obj_topBar.hideTopAllChuan(false);
        switch (gameMainProgress)
        {
            case 0:
                ShowIntroduce0();
                break;
            case 15:
                ShowIntroduce3();
                break;
            case 25:
                ShowIntroduce5();
                break;
            case 35:
                ShowIntroduce7();
                break;
            case 45:
                ShowIntroduce9();//第四段剧情之前  
                break;
            case 65:
                ShowIntroduce13();//第五段剧情之前
                break;
            case 70:
                ShowIntroduce14();
                break;
            case 129:
                break;
            case 10000:
                ShowIntroduce15();
                obj_topBar.hideTopAllChuan(true);
                break;
            case 110000:
                ShowPanelMainMenu();
                obj_topBar.hideTopAllChuan(true);
                panel_newMainMenu.ShowGirlCheckBtn(true);
                break;
        }
    }

    /// <summary>
    /// Writes the value into playerData and sends it to the server; gameMainProgress itself changes
    /// only when OnSaveGameProgress handles the reply, which then updates the top bar and re-runs
    /// LogicGameMainProgress.
    /// </summary>
    public void SetGameMainProgress(int _progress)
    {
        panel_Bg.gameObject.SetActive(true);
        PlayerManager.Instance.playerData.gameProgress = _progress;
        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSaveGameProgress);
    }

    public void SetGameMainProgessServer(int _progress)
    {
        if (CommnSdk.syncPlayerInfo)
        {
        }
    }

    /// <summary>
    /// Runs the same steps as the overload below, but without checking any response.
    /// </summary>
    void OnSaveGameProgress()
    {
        panel_Bg.gameObject.SetActive(false);
        gameMainProgress = PlayerManager.Instance.playerData.gameProgress;
        UpdateTopBar();
        LogicGameMainProgress();
    }

    /// <summary>
    /// Goes ahead only when both header.code and the response data are 0. A nonzero header code
    /// shows header.desc; code 0 with nonzero data does nothing. In both of those cases panel_Bg
    /// stays visible.
    /// </summary>
    void OnSaveGameProgress(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp changePlayerInfoResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (changePlayerInfoResp.data == 0)
            {
                // Resyncs the shared clock from the server time in the header before the UI
                // refresh.
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                panel_Bg.gameObject.SetActive(false);
                gameMainProgress = PlayerManager.Instance.playerData.gameProgress;
                UpdateTopBar();
                LogicGameMainProgress();
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    public void ShowPanelLogin()
    {
        obj_topBar.gameObject.SetActive(false);
        panel_login.ShowLogin();
    }

    /// <summary>
    /// Instantiates the prefab under each canvas tagged "_UICanvas", and payLoading keeps the last
    /// copy made. While that copy exists, further calls add nothing.
    /// </summary>
    public void ShowPanelPayLoading()
    {
        if (payLoading == null)
        {
            Canvas[] canvases = FindObjectsOfType<Canvas>();
            for (int i = 0; i < canvases.Length; i++)
            {
                if (canvases[i].tag.Equals("_UICanvas"))
                {
                    payLoading = Instantiate(panel_payloading);
                    payLoading.SetActive(true);
                    Transform canvasTransform = canvases[i].transform;
                    payLoading.transform.SetParent(canvasTransform, false);
                }
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, after which Unity's null check on payLoading
    /// reports true, so a later ShowPanelPayLoading makes a new overlay.
    /// </summary>
    public void HidePanelPayLoading()
    {
        if (payLoading)
        {
            Destroy(payLoading);
        }
    }

    public void ShowSet()
    {

    }
    //剧情
    public void ShowIntroduce(int _index, Panel_Introduce.OnClick _onClick)
    {
        // Each chain below passes its next step as _onClick. Passing HieldIntroduce ends a chain
        // by hiding the panel, and the Unlock coroutines pass null.
        panel_introduce.gameObject.SetActive(true);
        panel_introduce.Init(_index, _onClick);
    }
    public void HieldIntroduce()
    {
        panel_introduce.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stage 0 chain: page 0, then page 1 (progress 5), then page 2 (progress 10) before the panel
    /// closes. These callbacks change gameMainProgress only in memory and do not save it.
    /// </summary>
    public void ShowIntroduce0()
    {
        ShowPanelMainMenu();
        // The top bar stays hidden for the first page; the click callback brings it back in
        // main-menu mode.
        obj_topBar.gameObject.SetActive(false);
        ShowIntroduce(0, OnClick_ShowIntroduce0);
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce0()
    {
        panel_newMainMenu.JudgeButton();
        ShowIntroduce(1, OnClick_ShowIntroduce1);
        gameMainProgress = 5;
        obj_topBar.ShowInMainMenu();
    }

    void OnClick_ShowIntroduce1()
    {
        ShowIntroduce(2, HieldIntroduce);
        gameMainProgress = 10;
        panel_newMainMenu.JudgeButton();
    }

    /// <summary>
    /// Stage 15 chain: pages 3 and 4, leaving progress at 20 in memory.
    /// </summary>
    public void ShowIntroduce3()
    {
        ShowPanelMainMenu();
        ShowIntroduce(3, OnClick_ShowIntroduce3);
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce3()
    {
        ShowIntroduce(4, HieldIntroduce);
        gameMainProgress = 20;
        panel_newMainMenu.JudgeButton();
    }

    /// <summary>
    /// Stage 25 chain: pages 5 and 6. The click between them switches the current girl to 1 with
    /// clothes 5102.
    /// </summary>
    public void ShowIntroduce5()
    {
        ShowPanelMainMenu();
        ShowIntroduce(5, OnClick_ShowIntroduce5);
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce5()
    {
        PlayerManager.Instance.playerData.curGirlId = 1;
        PlayerManager.Instance.playerData.curClothesId = 5102;
        // Idle video data is rebuilt before the main video data, both from the girl and clothes
        // just set.
        panel_newMainMenu.mainMenuMovieCtrl.InitIdleVideoData();
        panel_newMainMenu.mainMenuMovieCtrl.InitVideoData();
        ShowIntroduce(6, HieldIntroduce);
        gameMainProgress = 30;
    }

    /// <summary>
    /// Stage 35 chain: pages 7 and 8, leaving progress at 40.
    /// </summary>
    public void ShowIntroduce7()
    {
        ShowPanelMainMenu();
        ShowIntroduce(7, OnClick_ShowIntroduce7);
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce7()
    {
        ShowIntroduce(8, HieldIntroduce);
        gameMainProgress = 40;
    }

    /// <summary>
    /// Stage 45 chain: pages 9, 10, 11 and 12, stepping progress through 50, 55 and 60.
    /// </summary>
    public void ShowIntroduce9()
    {
        ShowPanelMainMenu();
        ShowIntroduce(9, OnClick_ShowIntroduce9);
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce9()
    {
        ShowIntroduce(10, OnClick_ShowIntroduce10);
        gameMainProgress = 50;
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce10()
    {
        ShowIntroduce(11, OnClick_ShowIntroduce11);
        gameMainProgress = 55;
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce11()
    {
        ShowIntroduce(12, HieldIntroduce);
        gameMainProgress = 60;
        panel_newMainMenu.JudgeButton();
    }

    /// <summary>
    /// Stage 65 chain: page 13, then page 14 at progress 70, whose click leads on to page 29.
    /// </summary>
    public void ShowIntroduce13()
    {
        ShowPanelMainMenu();
        ShowIntroduce(13, OnClick_ShowIntroduce13);
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce13()
    {
        ShowIntroduce(14, OnClick_ShowIntroduce14);
        gameMainProgress = 70;
        panel_newMainMenu.JudgeButton();
    }

    /// <summary>
    /// Stage 70 resumes at page 29, using the same callback that page 14 uses; that callback leads
    /// to page 30 and progress 10000.
    /// </summary>
    public void ShowIntroduce14()
    {
        ShowPanelMainMenu();
        ShowIntroduce(29, OnClick_ShowIntroduce14);
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce14()
    {
        ShowIntroduce(29, OnClick_ShowIntroduce15);
        gameMainProgress = 129;
        panel_newMainMenu.JudgeButton();
    }

    void OnClick_ShowIntroduce15()
    {
        ShowIntroduce(30, OnClick_ShowIntroduceOK);
        gameMainProgress = 10000;
        panel_newMainMenu.JudgeButton();
    }

    /// <summary>
    /// Stage 10000: page 30, whose OK callback saves progress 110000.
    /// </summary>
    public void ShowIntroduce15()
    {
        ShowPanelMainMenu();
        ShowIntroduce(30, OnClick_ShowIntroduceOK);
        panel_newMainMenu.JudgeButton();
    }

    /// <summary>
    /// Called from ShowPanelCos(); it shows page 31 and moves progress to 10001 in memory, the
    /// threshold from which OnClickYes counts gift records.
    /// </summary>
    void ShowIntroduce16()
    {
        ShowIntroduce(31, OnClick_ShowIntroduceOK);
        gameMainProgress = 10001;
        panel_newMainMenu.JudgeButton();
    }

    /// <summary>
    /// The introduce chains save progress only here. SetGameMainProgress(110000) goes to the
    /// server, and the reply's LogicGameMainProgress then shows the main menu with the girl check
    /// button.
    /// </summary>
    public void OnClick_ShowIntroduceOK()
    {
        obj_topBar.hideTopAllChuan(true);
        SetGameMainProgress(110000);
        panel_newMainMenu.JudgeButton();
    }

    /// <summary>
    /// Shows the menu and recomputes everything it displays from current player data: the clothes
    /// red point, the queued story video and its button, and the message red point. Every introduce
    /// stage and ShowPanelNewTask call this, so each call repeats all of that work.
    /// </summary>
    public void ShowPanelMainMenu()
    {
        ActiviteManager.instance.getCurrentInfo(CommnSdk.instance.channlType);
        isMainMenu = true;
        panel_login.gameObject.SetActive(false);
        panel_newMainMenu.gameObject.SetActive(true);
        panel_newMainMenu.mainMenuMovieCtrl.InitVideoData();
        panel_newMainMenu.InitMenuData();
        // Test-move mode keeps the top bar hidden on the main menu.
        if (instance.testGameType == GameType.GAMETYPE_TEST_MOVE)
        {

            obj_topBar.gameObject.SetActive(false);
        }
        else
        {
            obj_topBar.ShowInMainMenu();
        }
        panel_newMainMenu.canShowActivite();
        JudgeClothesInMainMenu();
        JudgeMainMenuVideo();
        JudgeMainSms();
        JudgeTili();
    }

    void JudgeMenuButton()
    {
    }

    void JudgeTili()
    {
        DateTime timeBeginDateTime = DateTimeUtils.ConvertLongDateTime(PlayerManager.Instance.playerData.playerUpdateTime);
    }

    /// <summary>
    /// Grants tl tili and jl stamina. With CommnSdk.syncPlayerInfo set, the server applies the
    /// grant: only tl goes into the request, and refreshJTL is the callback. Otherwise both values
    /// are added locally, each capped at 100, and the player info is saved twice, once for each UI
    /// refresh callback.
    /// </summary>
    void JudgeTiliAndJingLi(int tl, int jl)
    {
        DateTime timeBeginDateTime = DateTimeUtils.ConvertLongDateTime(PlayerManager.Instance.playerData.playerUpdateTime);
        if (CommnSdk.syncPlayerInfo)
        {
            PlayerManager.Instance.netCallback = refreshJTL;
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.tljl, tl + string.Empty, PlayerManager.Instance.updatePlayerInfo);
        }
        else
        {
            // Example: tili 95 plus tl 10 gives 105, which is clamped to 100.
            PlayerManager.Instance.playerData.tili = PlayerManager.Instance.playerData.tili + tl;
            if (PlayerManager.Instance.playerData.tili > 100)
            {
                PlayerManager.Instance.playerData.tili = 100;
            }
            PlayerManager.Instance.playerData.stamina = PlayerManager.Instance.playerData.stamina + jl;
            if (PlayerManager.Instance.playerData.stamina > 100)
            {
                PlayerManager.Instance.playerData.stamina = 100;
            }
            // Both requests send the same SelfInfo; they differ only in which panel their callback
            // refreshes.
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnChangeStamina);
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnChangeTili);
        }

    }

    void refreshJTL()
    {
        panel_Game.StaminaUIUpdate();
        panel_newTask.InitTiLiUI();
    }

    /// <summary>
    /// Refreshes panel_Game's stamina display only when the reply has code 0 and data 0; a header
    /// error shows header.desc instead.
    /// </summary>
    void OnChangeStamina(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp changePlayerInfoResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (changePlayerInfoResp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                panel_Game.StaminaUIUpdate();
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    /// <summary>
    /// The same reply handling as OnChangeStamina, but it refreshes the task panel's tili display.
    /// </summary>
    void OnChangeTili(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp changePlayerInfoResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (changePlayerInfoResp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                panel_newTask.InitTiLiUI();
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    /// <summary>
    /// Per-girl flags for an unread message; JudgeMainSms fills them, and ShowPanelNewSms passes
    /// them to the message panel.
    /// </summary>
    public bool isNewSms0 = false;
    public bool isNewSms1 = false;
    public bool isNewSms2 = false;
    /// <summary>
    /// First copies smsIsEnd from the player's per-girl message lists onto the matching level
    /// entries. Then it flags a girl when any of her levels meets the charm, knowledge and commerce
    /// requirements, has its video played, has an sms stage other than "-1", and has that message
    /// unfinished. Any flag turns on the menu's message red point.
    /// </summary>
    void JudgeMainSms()
    {
        isNewSms0 = false;
        isNewSms1 = false;
        isNewSms2 = false;
        NewLevelData[] levelData0 = GameInfoManager.LevelData0;
        NewLevelData[] levelData1 = GameInfoManager.LevelData1;
        NewLevelData[] levelData2 = GameInfoManager.LevelData2;
        List<PlayerSmsData> playerSmsList0 = PlayerManager.Instance.playerData.playerSmsList0;
        List<PlayerSmsData> playerSmsList1 = PlayerManager.Instance.playerData.playerSmsList1;
        List<PlayerSmsData> playerSmsList2 = PlayerManager.Instance.playerData.playerSmsList2;

        for (int i = 0; i < levelData0.Length; i++)
        {
            for (int j = 0; j < playerSmsList0.Count; j++)
            {
                // Matched by stage string; if the player list holds duplicate stages, the last
                // match wins.
                if (levelData0[i].sms == playerSmsList0[j].smsStage)
                {
                    levelData0[i].smsIsEnd = playerSmsList0[j].smsIsEnd;
                }
            }
        }

        for (int i = 0; i < levelData1.Length; i++)
        {
            for (int j = 0; j < playerSmsList1.Count; j++)
            {
                if (levelData1[i].sms == playerSmsList1[j].smsStage)
                {
                    levelData1[i].smsIsEnd = playerSmsList1[j].smsIsEnd;
                }
            }
        }

        for (int i = 0; i < levelData2.Length; i++)
        {
            for (int j = 0; j < playerSmsList2.Count; j++)
            {
                if (levelData2[i].sms == playerSmsList2[j].smsStage)
                {
                    levelData2[i].smsIsEnd = playerSmsList2[j].smsIsEnd;
                }
            }
        }

        int charm = PlayerManager.Instance.playerData.charm;
        int knowledge = PlayerManager.Instance.playerData.knowledge;
        int commerce = PlayerManager.Instance.playerData.commerce;


        for (int i = 0; i < levelData0.Length; i++)
        {
            // Levels with sms "-1" never raise the flag; the loop stops at the first level that
            // qualifies.
            if (charm >= levelData0[i].charm && knowledge >= levelData0[i].knowledge && commerce >= levelData0[i].commerce &&
                    levelData0[i].videoIsPlayed&&levelData0[i].sms!="-1" && !levelData0[i].smsIsEnd)
            {
                isNewSms0 = true;
                break;
            }
        }

        for (int i = 0; i < levelData1.Length; i++)
        {
            if (charm >= levelData1[i].charm && knowledge >= levelData1[i].knowledge && commerce >= levelData1[i].commerce &&
                    levelData1[i].videoIsPlayed && levelData1[i].sms != "-1" && !levelData1[i].smsIsEnd)
            {
                isNewSms1 = true;
                break;
            }
        }

        for (int i = 0; i < levelData2.Length; i++)
        {
            if (charm >= levelData2[i].charm && knowledge >= levelData2[i].knowledge && commerce >= levelData2[i].commerce &&
                    levelData2[i].videoIsPlayed && levelData2[i].sms != "-1" && !levelData2[i].smsIsEnd)
            {
                isNewSms2 = true;
                break;
            }
        }

        if (isNewSms0 || isNewSms1 || isNewSms2)
        {
            panel_newMainMenu.ShowSmsRedPoint(true);
        }
        else
        {
            panel_newMainMenu.ShowSmsRedPoint(false);
        }
    }

    /// <summary>
    /// Builds the queue of story videos the player may watch next and sets curVideoName to its
    /// head. It copies message completion and played flags from the player's saved lists onto the
    /// level entries. Then it walks every level in table order and adds to playerVideoNames each
    /// unplayed video whose stat requirements are met, unless an earlier level of the same girl has
    /// blocked her.
    /// </summary>
    public void JudgeMainMenuVideo()
    {
        List<PlayerVideoItemData> playerVideoNameList = new List<PlayerVideoItemData>();

        NewLevelData[] levelData0 = GameInfoManager.LevelData0;
        NewLevelData[] levelData1 = GameInfoManager.LevelData1;
        NewLevelData[] levelData2 = GameInfoManager.LevelData2;

        for (int i = 0; i < levelData0.Length; i++)
        {
            PlayerVideoItemData playerVideoItemData = new PlayerVideoItemData();
            playerVideoItemData.girlID = levelData0[i].girl;
            playerVideoItemData.videoName = levelData0[i].video;
            playerVideoItemData.isPlayed = false;
            playerVideoItemData.State = 0;
            playerVideoNameList.Add(playerVideoItemData);
        }

        for (int i = 0; i < levelData1.Length; i++)
        {
            PlayerVideoItemData playerVideoItemData = new PlayerVideoItemData();
            playerVideoItemData.girlID = levelData1[i].girl;
            playerVideoItemData.videoName = levelData1[i].video;
            playerVideoItemData.isPlayed = false;
            playerVideoItemData.State = 0;
            playerVideoNameList.Add(playerVideoItemData);
        }

        for (int i = 0; i < levelData2.Length; i++)
        {
            PlayerVideoItemData playerVideoItemData = new PlayerVideoItemData();
            playerVideoItemData.girlID = levelData2[i].girl;
            playerVideoItemData.videoName = levelData2[i].video;
            playerVideoItemData.isPlayed = false;
            playerVideoItemData.State = 0;
            playerVideoNameList.Add(playerVideoItemData);
        }

        List<PlayerSmsData> playerSmsList0 = new List<PlayerSmsData>();
        List<PlayerSmsData> playerSmsList1 = new List<PlayerSmsData>();
        List<PlayerSmsData> playerSmsList2 = new List<PlayerSmsData>();
        playerSmsList0 = PlayerManager.Instance.playerData.playerSmsList0;
        playerSmsList1 = PlayerManager.Instance.playerData.playerSmsList1;
        playerSmsList2 = PlayerManager.Instance.playerData.playerSmsList2;

        for (int i = 0; i < levelData0.Length; i++)
        {
            for (int j = 0; j < playerSmsList0.Count; j++)
            {
                if (levelData0[i].sms == playerSmsList0[j].smsStage)
                {
                    levelData0[i].smsIsEnd = playerSmsList0[j].smsIsEnd;
                }
            }
        }

        for (int i = 0; i < levelData1.Length; i++)
        {
            for (int j = 0; j < playerSmsList1.Count; j++)
            {
                if (levelData1[i].sms == playerSmsList1[j].smsStage)
                {
                    levelData1[i].smsIsEnd = playerSmsList1[j].smsIsEnd;
                }
            }
        }

        for (int i = 0; i < levelData2.Length; i++)
        {
            for (int j = 0; j < playerSmsList2.Count; j++)
            {
                if (levelData2[i].sms == playerSmsList2[j].smsStage)
                {
                    levelData2[i].smsIsEnd = playerSmsList2[j].smsIsEnd;
                }
            }
        }


        List<PlayerVideoItemData> playerVideoList = new List<PlayerVideoItemData>();
        playerVideoList = PlayerManager.Instance.playerData.playerVideo;
        // refresh playervideodata
        for (int i = 0; i < playerVideoNameList.Count; i++)
        {
            for (int j = 0; j < playerVideoList.Count; j++)
            {
                if (playerVideoNameList[i].girlID == playerVideoList[j].girlID && playerVideoNameList[i].videoName == playerVideoList[j].videoName)
                {
                    playerVideoNameList[i].isPlayed = playerVideoList[j].isPlayed;
                    playerVideoNameList[i].State = playerVideoList[j].State;
                }
            }
        }
        // Holds the same NewLevelData objects as the three arrays, so setting videoIsPlayed
        // through this list also updates the array entries.
        List<NewLevelData> playerVideoIsPlayedList = new List<NewLevelData>();
        for(int j=0;j<levelData0.Length;j++)
        {
            playerVideoIsPlayedList.Add(levelData0[j]);
        }
        for (int j = 0; j < levelData1.Length; j++)
        {
            playerVideoIsPlayedList.Add(levelData1[j]);
        }
        for (int j = 0; j < levelData2.Length; j++)
        {
            playerVideoIsPlayedList.Add(levelData2[j]);
        }
        for (int i = 0; i < playerVideoIsPlayedList.Count; i++)
        {
            for (int j = 0; j < playerVideoList.Count; j++)
            {
                // Matched on both girl and video id; if several saved records match, the last one
                // wins.
                if (playerVideoIsPlayedList[i].girl == playerVideoList[j].girlID && playerVideoIsPlayedList[i].video == playerVideoList[j].videoName)
                {
                    playerVideoIsPlayedList[i].videoIsPlayed = playerVideoList[j].isPlayed;
                }
            }
        }

        PlayerVideoItemData curPlayerVideoItemData = null;
        int charm = PlayerManager.Instance.playerData.charm;
        int knowledge = PlayerManager.Instance.playerData.knowledge;
        int commerce = PlayerManager.Instance.playerData.commerce;
        List<int> playerVideoNames = PlayerManager.Instance.playerData.playerVideoNames;
        // Per-girl block flags: once a girl has a level whose previous message is not finished,
        // her later levels are skipped.
        bool isNeedblock0 = false;
        bool isNeedblock1 = false;
        bool isNeedblock2 = false;
        for (int i = 0; i < playerVideoIsPlayedList.Count; i++)
        {
            // The block check runs before the unlock check in the same pass, so the blocking level
            // itself can still be queued and only the levels after it are skipped. Example for
            // girl 0 with levels A, B and C, where B's previous message is unfinished: A and B can
            // be queued, C cannot.
            if (playerVideoIsPlayedList[i].girl == 0 && !isNeedblock0)
            {

                if (!ToolFunc.GetPreviousSmsIsEndByVideoNameInLevelData(
                playerVideoIsPlayedList[i].girl,
                playerVideoIsPlayedList[i].video))
                {
                    isNeedblock0 = true;
                }

                if (charm >= playerVideoIsPlayedList[i].charm && knowledge >= playerVideoIsPlayedList[i].knowledge && commerce >= playerVideoIsPlayedList[i].commerce &&
                    !playerVideoIsPlayedList[i].videoIsPlayed)
                {
                    curPlayerVideoItemData = new PlayerVideoItemData();
                    curPlayerVideoItemData.girlID = playerVideoIsPlayedList[i].girl;
                    curPlayerVideoItemData.videoName = playerVideoIsPlayedList[i].video;
                    curPlayerVideoItemData.isPlayed = false;
                    curPlayerVideoItemData.State = 0;

                    // Contains keeps each video id in playerVideoNames at most once across
                    // repeated menu visits.
                    if (!playerVideoNames.Contains(curPlayerVideoItemData.videoName))
                    {
                        playerVideoNames.Add(playerVideoIsPlayedList[i].video);
                    }

                }
            }

            if (playerVideoIsPlayedList[i].girl == 1 && !isNeedblock1)
            {
                if (!ToolFunc.GetPreviousSmsIsEndByVideoNameInLevelData(
                playerVideoIsPlayedList[i].girl,
                playerVideoIsPlayedList[i].video))
                {
                    isNeedblock1 = true;
                }


                if (charm >= playerVideoIsPlayedList[i].charm && knowledge >= playerVideoIsPlayedList[i].knowledge && commerce >= playerVideoIsPlayedList[i].commerce &&
                    !playerVideoIsPlayedList[i].videoIsPlayed)
                {
                    curPlayerVideoItemData = new PlayerVideoItemData();
                    curPlayerVideoItemData.girlID = playerVideoIsPlayedList[i].girl;
                    curPlayerVideoItemData.videoName = playerVideoIsPlayedList[i].video;
                    curPlayerVideoItemData.isPlayed = false;
                    curPlayerVideoItemData.State = 0;

                    if (!playerVideoNames.Contains(curPlayerVideoItemData.videoName))
                    {
                        playerVideoNames.Add(playerVideoIsPlayedList[i].video);
                    }
                }
            }

            if (playerVideoIsPlayedList[i].girl == 2 && !isNeedblock2)
            {
                if (!ToolFunc.GetPreviousSmsIsEndByVideoNameInLevelData(
                playerVideoIsPlayedList[i].girl,
                playerVideoIsPlayedList[i].video))
                {
                    isNeedblock2 = true;
                }

                if (charm >= playerVideoIsPlayedList[i].charm && knowledge >= playerVideoIsPlayedList[i].knowledge && commerce >= playerVideoIsPlayedList[i].commerce &&
                    !playerVideoIsPlayedList[i].videoIsPlayed)
                {
                    curPlayerVideoItemData = new PlayerVideoItemData();
                    curPlayerVideoItemData.girlID = playerVideoIsPlayedList[i].girl;
                    curPlayerVideoItemData.videoName = playerVideoIsPlayedList[i].video;
                    curPlayerVideoItemData.isPlayed = false;
                    curPlayerVideoItemData.State = 0;

                    if (!playerVideoNames.Contains(curPlayerVideoItemData.videoName))
                    {
                        playerVideoNames.Add(playerVideoIsPlayedList[i].video);
                    }
                }
            }
        }
        // In test-move mode the story button is always shown, and curVideoName keeps whatever
        // value it had before.
        if (instance.testGameType == GameType.GAMETYPE_TEST_MOVE)
        {
            panel_newMainMenu.obj_btn[Panel_NewMainMenu.btn_juQing].SetActive(true);
        }
        else
        {
            panel_newMainMenu.obj_btn[Panel_NewMainMenu.btn_juQing].SetActive(false);
            obj_topBar.showQuan(true);
            // Reset so that OnClickYes sees -1 when nothing is queued.
            curVideoName = -1;
            if (playerVideoNames != null && playerVideoNames.Count > 0)
            {
                panel_newMainMenu.obj_btn[Panel_NewMainMenu.btn_juQing].SetActive(true);
                obj_topBar.showQuan(false);
                // Rebind resets the first Animator found under the menu, which restarts its
                // animation when the button appears.
                panel_newMainMenu.GetComponentInChildren<Animator>().Rebind();
                Debug.Log("VideoName:" + playerVideoNames[0]);
                // The head of the list plays next; it can be a video queued on an earlier visit
                // rather than one added now.
                curVideoName = playerVideoNames[0];
            }

        }
    }


    /// <summary>
    /// Reply handler that only resyncs the clock on success and warns on a header error.
    /// </summary>
    void OnShowJuQingUI(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp changePlayerInfoResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (changePlayerInfoResp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    public void ShowRandomPackage()
    {
        panel_newMainMenu.ShowPopPackageRandow(currentGirlVideo);
    }

    public void ShowSigileGift()
    {
        ShowCurrentSigileGift();
    }

    /// <summary>
    /// For girl 0, 1 or 2, shows that girl's package (25, 26 or 27) when canShowSigle allows it.
    /// Otherwise it picks a random girl id from GetNoBuySigleGirl and passes that id directly as
    /// the package id. Any other currentGirlVideo shows nothing.
    /// </summary>
    public void ShowCurrentSigileGift()
    {
        bool isRandom = false;
        if (currentGirlVideo == 0)
        {
            if (ToolFunc.canShowSigle(0))
            {
                PackageManager.instance.ShowPopPackage(25);
            }
            else
            {
                isRandom = true;
            }
        }
        else if (currentGirlVideo == 1)
        {
            if (ToolFunc.canShowSigle(1))
            {
                PackageManager.instance.ShowPopPackage(26);
            }
            else
            {
                isRandom = true;
            }
        }
        else if (currentGirlVideo == 2)
        {
            if (ToolFunc.canShowSigle(2))
            {
                PackageManager.instance.ShowPopPackage(27);
            }
            else
            {
                isRandom = true;
            }
        }
        if (isRandom)
        {
            List<int> girlNoBuys = ToolFunc.GetNoBuySigleGirl();
            // Random.Range with int arguments excludes the maximum, so the index lies between 0
            // and Count - 1.
            int index = UnityEngine.Random.Range(0, girlNoBuys.Count);
            int girlId = girlNoBuys[index];
            PackageManager.instance.ShowPopPackage(girlId);
        }
    }


    /// <summary>
    /// Plays the queued video. A value of -1 hides the story button and returns; an id with no
    /// table entry returns silently. Otherwise the girl is remembered for the gift popups, and the
    /// video plays as MOVIE_TYPE_1.
    /// </summary>
    public void OnClickYes()
    {
        Debug.Log("--------------------------------------video OnClickYes ----------------------------------------------");
        if (curVideoName == -1)
        {
            panel_newMainMenu.obj_btn[Panel_NewMainMenu.btn_juQing].SetActive(false);
            return;
        }
        NewStoryVideoInfo newStoryVideoInfo = ToolFunc.searchStoryVideoName(curVideoName);
        if (newStoryVideoInfo == null)
        {
            return;
        }
        currentGirlVideo = newStoryVideoInfo.girlId;

        Debug.Log("video OnClickYes " + curVideoName + " " + newStoryVideoInfo.name);
        if (newStoryVideoInfo != null)
        {
            ShowPanelMovie(newStoryVideoInfo, Panel_Movie.MOVIE_TYPE_1);
        }
        // From progress 10001 upward, each play also raises the per-user gift counter.
        if (gameMainProgress >= 10001)
        {
            RecodShowSigleGift();
        }

        CommnSdk.instance.setPlayerProcess(newStoryVideoInfo);
    }

    /// <summary>
    /// A per-user PlayerPrefs counter keyed by userId. It defaults to 1, so the first call stores
    /// 2, the next 3, and so on; the value is read back only for logging.
    /// </summary>
    void RecodShowSigleGift()
    {
        int giftCount = PlayerPrefs.GetInt(Panel_Login.userId + "_showSigleGift", 1);

        giftCount++;

        PlayerPrefs.SetInt(Panel_Login.userId + "_showSigleGift", giftCount);

        int storedCount = PlayerPrefs.GetInt(Panel_Login.userId + "_showSigleGift", 1);

        Debug.Log("giftCount:=" + storedCount);
    }

    /// <summary>
    /// Turns the clothes red point off, then copies isBuy from the player's clothes list onto the
    /// table entries by id. It turns the red point back on if any outfit meets its charm, knowledge
    /// and commerce requirements and is not bought.
    /// </summary>
    public void JudgeClothesInMainMenu()
    {
        panel_newMainMenu.ShowClothesRedPoint(false);

        int charm = PlayerManager.Instance.playerData.charm;
        int knowledge = PlayerManager.Instance.playerData.knowledge;
        int commerce = PlayerManager.Instance.playerData.commerce;
        NewClothesData[] ncds = ToolFunc.InitClothesData();

        List<PlayerClothesData> playerClothesList = PlayerManager.Instance.playerData.playerClothesDataList;
        // A null or empty player list leaves every entry's isBuy as InitClothesData returned it.
        if (playerClothesList != null && playerClothesList.Count > 0)
        {
            for (int i = 0; i < playerClothesList.Count; i++)
            {
                for (int j = 0; j < ncds.Length; j++)
                {
                    if (ncds[j].id == playerClothesList[i].indexId)
                    {
                        ncds[j].isBuy = playerClothesList[i].isBuy;
                    }
                }
            }
        }
        for (int i = 0; i < ncds.Length; i++)
        {
            if (charm >= ncds[i].charm && knowledge >= ncds[i].knowledge && commerce >= ncds[i].commerce)
            {
                if (!ncds[i].isBuy)
                {
                    panel_newMainMenu.ShowClothesRedPoint(true);
                }
            }
        }
    }

    /// <summary>
    /// On success, refreshes the top bar and shows a popup whose title includes the player's level;
    /// both buttons are wired to OnYes, which does nothing.
    /// </summary>
    void OnSaveLevelUpProgress(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp changePlayerInfoResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (changePlayerInfoResp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                UpdateTopBar();
                PopUpManager.instance.ShowPopUp("恭喜相遇" + PlayerManager.Instance.SelfInfo.level + "天",
                    "快去看看邻居在干什么吧",
                    OnYes, OnYes, false);
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    void OnYes()
    {

    }

    /// <summary>
    /// Each ShowVideo coroutine waits 0.5 s, shows its notice, waits 2 s more, then saves a new
    /// progress value (25, 60, 75 or 90) through the server round-trip.
    /// </summary>
    IEnumerator ShowVideo2()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_0);
        yield return new WaitForSeconds(WAIT_TIME_1);
        SetGameMainProgress(25);
    }

    IEnumerator ShowVideo3()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_GOTOLOOKGIRL);
        yield return new WaitForSeconds(WAIT_TIME_1);
        SetGameMainProgress(60);
    }

    IEnumerator ShowVideo4()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_4_1);
        yield return new WaitForSeconds(WAIT_TIME_1);
        SetGameMainProgress(75);
    }

    IEnumerator ShowVideo5()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_GOTOLOOKGIRL);
        yield return new WaitForSeconds(WAIT_TIME_1);
        SetGameMainProgress(90);
    }

    /// <summary>
    /// The Unlock coroutines use the same 0.5 s and 2 s timing and then open a single introduce
    /// page with no callback; UnlockSms and UnlockFriend only show the notice.
    /// </summary>
    IEnumerator UnlockTask()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_1);
        yield return new WaitForSeconds(WAIT_TIME_1);
        ShowIntroduce(2, null);
    }

    IEnumerator UnlockPhotoList()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_2);
        yield return new WaitForSeconds(WAIT_TIME_1);
        ShowIntroduce(5, null);
    }

    IEnumerator UnlockPhone()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_4);
        yield return new WaitForSeconds(WAIT_TIME_1);
        ShowIntroduce(8, null);
    }

    IEnumerator UnlockSms()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_5);
        yield return new WaitForSeconds(WAIT_TIME_1);
    }

    IEnumerator UnlockFriend()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_6);
        yield return new WaitForSeconds(WAIT_TIME_1);
    }

    IEnumerator UnlockJob()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_7);
        yield return new WaitForSeconds(WAIT_TIME_1);
        ShowIntroduce(17, null);
    }

    IEnumerator UnlockMovie()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_8);
        yield return new WaitForSeconds(WAIT_TIME_1);
        ShowIntroduce(20, null);
    }

    IEnumerator UnlockShop()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_9);
        yield return new WaitForSeconds(WAIT_TIME_1);
        ShowIntroduce(27, null);
    }

    IEnumerator UnlockBag()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_10);
        yield return new WaitForSeconds(WAIT_TIME_1);
        ShowIntroduce(24, null);
    }

    IEnumerator UnlockSign()
    {
        yield return new WaitForSeconds(WAIT_TIME_0);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.GAME_11);
        yield return new WaitForSeconds(WAIT_TIME_1);
        ShowIntroduce(22, null);

    }



    public void ShowPanelNewMovieList()
    {
    }

    public void ShowPanelSign()
    {
    }

    public void ShowPanelPhoneList()
    {
    }

    public void ShowPanelPhone()
    {
    }

    public void ShowPanelFriend()
    {
    }

    public void ShowPanelPhoneListening()
    {

    }

    public void ShowPanelPhoneCalling(int _phoneIndex, string _phoneStage)
    {
    }

    public void ShowPanelMovieList()
    {
        obj_topBar.HideInfo();
        panel_movieList.gameObject.SetActive(true);
        panel_movieList.Init();
    }

    public static double MOVIETIME = 5d;
    /// <summary>
    /// Background music stops, and the top bar and menu are hidden, before Init, so the movie panel
    /// starts with them already off.
    /// </summary>
    public void ShowPanelMovie(NewStoryVideoInfo _video,int _type)
    {
        Debug.Log("开始播放剧情视频");
        SoundManager.instance.StopBackground();
        obj_topBar.gameObject.SetActive(false);
        panel_newMainMenu.gameObject.SetActive(false);
        panel_movie.gameObject.SetActive(true);
        Debug.Log("开始显示");
        panel_movie.Init(_video, _type);
    }

    public void ShowPanelZhenCangList()
    {
        obj_topBar.HideInfo();
        panel_zhenCangList.gameObject.SetActive(true);
        panel_zhenCangList.Init();
    }

    /// <summary>
    /// Switches to a full-screen panel: the menu hides, the top bar goes into panel mode with its
    /// back button wired to the shop's OnClick_Back, and isMainMenu becomes false. Bag, Choose, Cos
    /// and NewSms follow the same steps with their own back handlers.
    /// </summary>
    public void ShowPanelShop(int _index)
    {
        ShowChangeBg();
        obj_topBar.showQuan(false);

        panel_newMainMenu.gameObject.SetActive(false);
        obj_topBar.ShowInPanel(true);
        isMainMenu = false;
        obj_topBar.setBackEvent(panel_shop.OnClick_Back);
        panel_shop.gameObject.SetActive(true);
        panel_shop.Init(_index);
    }

    public void ShowPanelPhotoList()
    {
    }
    public void ShowPanelPhoto(int _index)
    {
    }

    public void ShowPanelJob()
    {
    }

    /// <summary>
    /// The task tips appear only while the per-user showTaskTips key is unset (default -1). The key
    /// is then set to 8, so later openings on this device skip the tips.
    /// </summary>
    public void ShowPanelNewTask()
    {
        int tipsShown = PlayerPrefs.GetInt(Panel_Login.userId + "showTaskTips", -1);
        if (tipsShown == -1)
        {
            obj_topBar.showTaskTips(true);
        }
        // The menu is rebuilt first and its info bar hidden, and the task panel then opens over
        // it.
        ShowPanelMainMenu();
        obj_topBar.HideInfo();
        panel_newTask.gameObject.SetActive(true);
        PlayerPrefs.SetInt(Panel_Login.userId + "showTaskTips", 8);
        panel_newTask.Init();
    }

    public void ShowPanelBag()
    {
        ShowChangeBg();
        panel_newMainMenu.gameObject.SetActive(false);
        obj_topBar.showQuan(false);
        obj_topBar.ShowInPanel(true);
        isMainMenu = false;
        obj_topBar.setBackEvent(panel_newBag.OnClick_Back);
        panel_newBag.gameObject.SetActive(true);
        panel_newBag.Init();
    }

    public void ShowPanelShowPhoto(Sprite _img)
    {
        obj_topBar.showQuan(false);
        panel_showPhoto.gameObject.SetActive(true);
        panel_showPhoto.Init(_img);
    }
    public void ShowPanelShowMaxPhoto(PlayerZhenCangUIData pzcud)
    {
        obj_topBar.showQuan(false);
        panel_showPhoto.gameObject.SetActive(true);
        panel_showPhoto.InitMaxPhoto(pzcud);
    }

    void ShowChangeBg()
    {
    }

    public void ShowPanelChooseText(string[] _data,
        Pfb_ChooseText.OnClick _onClick = null,
        Panel_ChooseText.OnClose _onClose = null)
    {
        panel_chooseText.Init(_data, _onClick, _onClose);
        panel_chooseText.gameObject.SetActive(true);
    }

    public void UpdateTopBar()
    {
        obj_topBar.UpdateTopBar();
    }

    // task
    public void ShowPanelTaskGame_Worm(NewTaskInfo _taskInfo)
    {
        // Each mini-game launcher hides the task list and the top bar before Init. This one leaves
        // the main menu's active state as it was, while the other five also hide the menu.
        ShowChangeBg();
        obj_topBar.showQuan(false);
        panel_newTask.gameObject.SetActive(false);
        obj_topBar.gameObject.SetActive(false);
        panel_TaskGame_CleanRoom.gameObject.SetActive(true);
        panel_TaskGame_CleanRoom.Init(_taskInfo);
    }
    public void ShowPanelTaskGame_CutVegetable(NewTaskInfo _taskInfo)
    {
        ShowChangeBg();
        panel_newTask.gameObject.SetActive(false);
        obj_topBar.showQuan(false);
        obj_topBar.gameObject.SetActive(false);
        panel_TaskGame_CutVegetable.gameObject.SetActive(true);
        panel_TaskGame_CutVegetable.Init(_taskInfo);
        panel_newMainMenu.gameObject.SetActive(false);
    }

    public void ShowPanelTaskGame_LearnPerformance(NewTaskInfo _taskInfo)
    {
        ShowChangeBg();
        obj_topBar.showQuan(false);
        panel_newTask.gameObject.SetActive(false);
        obj_topBar.gameObject.SetActive(false);
        panel_TaskGame_LearnPerformance.gameObject.SetActive(true);
        panel_TaskGame_LearnPerformance.Init(_taskInfo);
        panel_newMainMenu.gameObject.SetActive(false);

    }

    public void ShowPanelTaskGame_PackClothes(NewTaskInfo _taskInfo)
    {
        ShowChangeBg();
        obj_topBar.showQuan(false);
        panel_newTask.gameObject.SetActive(false);
        obj_topBar.gameObject.SetActive(false);
        panel_TaskGame_PackClothes.gameObject.SetActive(true);
        panel_TaskGame_PackClothes.Init(_taskInfo);
        panel_newMainMenu.gameObject.SetActive(false);
    }

    public void ShowPanelTaskGame_Reading(NewTaskInfo _taskInfo)
    {
        ShowChangeBg();
        obj_topBar.showQuan(false);
        panel_newTask.gameObject.SetActive(false);
        obj_topBar.gameObject.SetActive(false);
        panel_TaskGame_Reading.gameObject.SetActive(true);
        panel_TaskGame_Reading.Init(_taskInfo);
        panel_newMainMenu.gameObject.SetActive(false);
    }

    public void ShowPanelTaskGame_Flower(NewTaskInfo _taskInfo)
    {
        ShowChangeBg();
        obj_topBar.showQuan(false);
        panel_newTask.gameObject.SetActive(false);
        obj_topBar.gameObject.SetActive(false);
        panel_TaskGame_Flower.gameObject.SetActive(true);
        panel_TaskGame_Flower.Init(_taskInfo);
        panel_newMainMenu.gameObject.SetActive(false);
    }

    public void ShowPanelChoose()
    {
        ShowChangeBg();
        obj_topBar.showQuan(false);
        panel_newMainMenu.gameObject.SetActive(false);
        obj_topBar.ShowInPanel(true);
        isMainMenu = false;
        obj_topBar.setBackEvent(panel_Choose.OnClick_Back);
        panel_Choose.gameObject.SetActive(true);
        panel_Choose.Init();
    }

    /// <summary>
    /// Opened from the choose panel, which it hides; the back button returns through the Cos
    /// panel's OnClick_Back.
    /// </summary>
    public void ShowPanelCos(ChooseType chooseType)
    {
        panel_Choose.gameObject.SetActive(false);
        obj_topBar.showQuan(false);
        panel_newMainMenu.gameObject.SetActive(false);
        obj_topBar.ShowInPanel(true);
        isMainMenu = false;
        obj_topBar.setBackEvent(panel_Cos.OnClick_Back);
        panel_Cos.gameObject.SetActive(true);
        panel_Cos.Init(chooseType);
    }

    /// <summary>
    /// The entry without a choose type: it closes any introduce page and wires back to
    /// OnClick_BackToMain. It then shows page 31 through ShowIntroduce16, which moves progress to
    /// 10001 in memory.
    /// </summary>
    public void ShowPanelCos()
    {
        HieldIntroduce();
        obj_topBar.showQuan(false);
        panel_Choose.gameObject.SetActive(false);
        panel_newMainMenu.gameObject.SetActive(false);
        obj_topBar.ShowInPanel(true);
        isMainMenu = false;
        obj_topBar.setBackEvent(panel_Cos.OnClick_BackToMain);
        panel_Cos.gameObject.SetActive(true);
        panel_Cos.init();
        ShowIntroduce16();
    }
    public void DownCos()
    {
        HieldIntroduce();
        obj_topBar.showQuan(false);
    }
    public void click_emlpty() { }

    public void ShowPanelActivite()
    {
        obj_topBar.showQuan(false);
        panel_activite.gameObject.SetActive(true);
        panel_activite.Init();
    }

    public void ShowPanelGame()
    {
        obj_topBar.HideInfo();
        panel_Game.gameObject.SetActive(true);
        panel_Game.Init();
    }

    /// <summary>
    /// Set to true by ShowPanelGameVideoPlay; other code reads and clears it through GetFirstPlay
    /// and SetFirstPlay.
    /// </summary>
    private bool isFirstPlay = false;
    public bool GetFirstPlay()
    {
        return isFirstPlay;
    }
    public void SetFirstPlay(bool value)
    {
        isFirstPlay = value;
    }

    public void ShowPanelGameVideoPlay(MiniGameType miniGameType)
    {
        panel_GameVideoPlay.gameObject.SetActive(true);
        // Set before StartGame, so the flag is already true while the game starts.
        isFirstPlay = true;
        panel_GameVideoPlay.StartGame(miniGameType);
        panel_newMainMenu.gameObject.SetActive(false);
        panel_Game.gameObject.SetActive(false);
        obj_topBar.ShowInPanel(false);
    }



    public void ShowPanelNewSms()
    {
        panel_newMainMenu.gameObject.SetActive(false);
        obj_topBar.ShowInPanel(true);
        isMainMenu = false;
        obj_topBar.setBackEvent(panel_newSms.OnClick_BackToMainMenu);
        panel_newSms.gameObject.SetActive(true);
        // Recomputed right before InitChooseGirl, so the three flags passed in reflect current
        // data rather than the last menu visit.
        JudgeMainSms();
        panel_newSms.InitChooseGirl(isNewSms0, isNewSms1, isNewSms2);
    }

    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }

    public void startScreenshort()
    {
        Debug.Log("startScreenshort");
        CommnSdk.instance.startScreent();
    }
}
