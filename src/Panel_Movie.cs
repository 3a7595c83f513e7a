/*
 * Plays a video through the MediaPlayerCtrl and runs the panel around it according to a static
 * movie type: a video that ends on the login panel, story videos with timed dialog bubbles and
 * branching choices, and two replay kinds that return to their lists. Init stores the video and
 * type, resets the UI, builds the stream path and loads it with this panel's callbacks. Each
 * frame, Update reads the seek position and, for story videos, shows and hides dialog bubbles by
 * their time windows. When playback ends or is closed, Event_OnMovieEnd either chains to the next
 * or chosen video through Init again, or records story progress, saves player info to the server
 * and returns to a menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class Panel_Movie : MonoBehaviour
{
    /// <summary>
    /// 链接视频
    /// </summary>
    public const int MOVIE_TYPE_0 = 0;
    /// <summary>
    /// 剧情视频
    /// </summary>
    public const int MOVIE_TYPE_1 = 1;
    /// <summary>
    /// 珍藏重播视频
    /// </summary>
    public const int MOVIE_TYPE_2 = 2;
    /// <summary>
    /// 点播重播视频
    /// </summary>
    public const int MOVIE_TYPE_3 = 3;

    /// <summary>
    /// Static, so every Panel_Movie shares it. Init sets it, and Update, initDown and
    /// Event_OnMovieEnd branch on it.
    /// </summary>
    public static int movieType = MOVIE_TYPE_0;

    /// <summary>
    /// 用于播放视频前判断游戏状态播放视频没有暂停游戏
    /// </summary>
    public const int MOVIE_STATE_0 = 0;
    public const int MOVIE_STATE_1 = 1;
    public const int MOVIE_STATE_2 = 2;
    public const int MOVIE_STATE_3 = 3;

    /// <summary>
    /// Update acts only on state 1 (dialog timing) and state 0 (counts dialogTime down); other
    /// states do nothing there. Init sets 1 for story videos and 3 for replays, but leaves the
    /// previous state unchanged for type 0.
    /// </summary>
    public int movieState = MOVIE_STATE_0;


    /// <summary>
    /// 视频播放器
    /// </summary>
    public MediaPlayerCtrl mp;
    public VideoPlayer vPlayer;
    public GameObject obj_panelUIBg;
    public Button btn_Play;
    public Button btn_Close;
    public GameObject obj_panelClick;
    public GameObject obj_panelTitle;
    public GameObject obj_title;
    public Animator anim_title;
    public Text text_title;
    public Text text_downMovie;
    public Image img_dialogBg0;
    public Image img_dialogBg1;
    public Text text_dialog0;
    public Text text_dialog1;
    public Image image_Logo;
    public GameObject panel_loading;

    private int dialogTime = 0;



    /// <summary>
    /// Both stay -1 when the video needs no item; initDown fills them from the video's item and
    /// time.
    /// </summary>
    private int curVideoNeedItem = -1;
    private int curVideoItemTime = -1;

    /// <summary>
    /// Static copy of the video last passed to Init; OnChoose and Event_OnMovieEnd read its branch,
    /// choice, nextName and end.
    /// </summary>
    public static NewStoryVideoInfo videoInfo;
    /// <summary>
    /// Points at the dialog line being waited for or shown; -1 after the last line closes, which
    /// stops dialog handling until Init or initDown resets it to 0.
    /// </summary>
    private int videoDialogIndex = 0;
    private List<NewVideoDialogInfo> videoDialogData;
    private NewItemInfo curVideoNeedItemInfo;
    private string curVideoId = null;

    /// <summary>
    /// Set by initDown and by a successful purchase in OnUseItemComplete.
    /// </summary>
    private bool showNeedItem = false;
    private bool isHaveItem = false;

    /// <summary>
    /// True while a dialog line is on screen. Update uses it to switch from waiting for the line's
    /// start to waiting for its end.
    /// </summary>
    private bool showDialog = false;
    private bool showClick = false;

    /// <summary>
    /// Copied from the seek position every frame; only OnClick_ClickImage logs it.
    /// </summary>
    private int currentTime = 0;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        currentTime = mp.GetSeekPosition();
        switch (movieState)
        {
            case MOVIE_STATE_0:
                // State 0 only counts dialogTime down by one per frame; initDown starts it at 100.
                dialogTime--;
              
                break;

            case MOVIE_STATE_1:

                if (videoDialogData != null)
                {

                    // Dialogs run only for story videos, even though initDown can put type 0 into
                    // state 1 as well.
                    if (movieType == MOVIE_TYPE_1)
                    {
                        if (videoDialogIndex != -1)
                        {
                            if (!showDialog)
                            {
                                // Seek position is divided by 1000 before comparing with the
                                // line's times. Example: with timeBegin 2.0 and timeDuration 3.0,
                                // the line appears once the position reaches 2000 and closes at
                                // 5000.
                                if (mp.GetSeekPosition() / 1000f >= videoDialogData[videoDialogIndex].timeBegin)
                                {
                                    showDialog = true;

                                    // roleIndex 0 uses bubble 0; any other role uses bubble 1.
                                    if (videoDialogData[videoDialogIndex].roleIndex == 0)
                                    {
                                        ShowDialog0(videoDialogData[videoDialogIndex].text);
                                    }
                                    else
                                    {
                                        ShowDialog1(videoDialogData[videoDialogIndex].text);
                                    }
                                }
                            }
                            else
                            {
                                if (mp.GetSeekPosition() / 1000f >= videoDialogData[videoDialogIndex].timeBegin + videoDialogData[videoDialogIndex].timeDuration)
                                {
                                    // With three lines the index goes 0, 1, 2 and then -1, so the
                                    // last line is never followed by an out-of-range read.
                                    if (videoDialogIndex < (videoDialogData.Count - 1))
                                    {
                                        videoDialogIndex++;
                                    }
                                    else
                                    {
                                        videoDialogIndex = -1;
                                    }
                                    showDialog = false;
                                    // The bubble closes before the next line is due, so a gap
                                    // between lines shows nothing; the next line appears in a
                                    // later frame through the first branch.
                                    CloseAllDialog();
                                }
                            }
                        }
                    }
                }
                break;
            case MOVIE_STATE_3:
                break;
        }
    }
    /// <summary>
    /// Buys the item the current story video needs, when the player has enough money.
    /// </summary>
    void OnClick_BuyItem()
    {
        Debug.Log("money " + PlayerManager.Instance.SelfInfo.money + "  " + curVideoNeedItemInfo.price);
        // Money is deducted and the item id is recorded locally first. ChangePlayerInfo then sends
        // the updated SelfInfo, and OnUseItemComplete reports the result and undoes both when the
        // server refuses the change.
        if (PlayerManager.Instance.SelfInfo.money >= curVideoNeedItemInfo.price)
        {
            PlayerManager.Instance.SelfInfo.money -= curVideoNeedItemInfo.price;
            PlayerManager.Instance.playerData.playerBuyVideoItem.Add(curVideoNeedItemInfo.id);
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnUseItemComplete);
        }
        else
        {
            // Not enough money: nothing is deducted, the panel closes to the main menu and a
            // warning is shown.
            gameObject.SetActive(false);
            Main.instance.ShowPanelMainMenu();
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_MONEY);
        }
    }

    private void OnUseItemComplete(Header header, string s)
    {
        // The || short-circuits, so the body is parsed only when the header code is 0. When the
        // code is 0 but data is non-zero, the purchase is undone and no warning is shown.
        if (header.code != 0 || JsonParser.ToObject<ChangePlayerInfoResp>(s).data != 0)
        {
            PlayerManager.Instance.SelfInfo.money += curVideoNeedItemInfo.price;
            PlayerManager.Instance.playerData.playerBuyVideoItem.Remove(curVideoNeedItemInfo.id);
        }
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                // On success the server time from the header resets DateTimeUtils' default time,
                // and the tip wraps the item name between the two TIPS_TASK_ToUse parts.
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_TASK_ToUse[0] + curVideoNeedItemInfo.name + StaticText.TIPS_TASK_ToUse[1]);
                showNeedItem = true;
                isHaveItem = false;
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }


    /// <summary>
    /// Leaving without buying closes the panel and returns to the main menu.
    /// </summary>
    void OnClick_CloseBuyItem()
    {
        gameObject.SetActive(false);
        Main.instance.ShowPanelMainMenu();
    }

    /// <summary>
    /// Closes the panel and opens the item shop instead.
    /// </summary>
    void OnClick_GotoShop()
    {
        gameObject.SetActive(false);
        Main.instance.ShowPanelShop(Panel_Shop.SHOP_TYPE_ITEMS);
    }


    /// <summary>
    /// Shows the title bar with its title hidden and only the download text visible.
    /// </summary>
    void ShowMovieDown()
    {
        obj_panelTitle.SetActive(true);
        obj_title.SetActive(false);
        ShowDownState();
    }

    void ShowDownState()
    {
        text_downMovie.gameObject.SetActive(true);
    }

    /// <summary>
    /// Bubbles close first so the title bar never overlaps a dialog. Rebind resets the animator so
    /// "Movie_Bar" plays from the start even if it just ran; a title of "-1" means no title text.
    /// </summary>
    void ShowMovieTitle(string _s)
    {
        CloseAllDialog();
        obj_panelTitle.SetActive(true);
        obj_title.SetActive(true);
      

        anim_title.Rebind();
        anim_title.Play("Movie_Bar");

        ShowDownState();

        if (!_s.Equals("-1"))
        {
            text_title.text = _s;
        }
        else
        {
            text_title.text = string.Empty;
        }
    }

    /// <summary>
    /// Each bubble method closes both bubbles first, so at most one bubble is ever visible.
    /// </summary>
    void ShowDialog0(string _s)
    {
        CloseAllDialog();
        img_dialogBg0.gameObject.SetActive(true);
        Debug.Log("ShowDialog0：" + _s);
        text_dialog0.text = _s;
    }
    void ShowDialog1(string _s)
    {
        CloseAllDialog();
        img_dialogBg1.gameObject.SetActive(true);
        Debug.Log("ShowDialog1：" + _s);
        text_dialog1.text = _s;
    }

    /// <summary>
    /// Ready callback: playback is rewound to the start.
    /// </summary>
    void OnRead()
    {
        Debug.Log("onRead");
        mp.SetSeekPosition(0);
    }

    /// <summary>
    /// Hides the loading panel that Init shows for every type except 0.
    /// </summary>
    void OnFirstFrameReady()
    {
        Debug.Log("OnFirstFrameReady");
        panel_loading.SetActive(false);
    }


    /// <summary>
    /// Sets up and loads a video. Besides the first call, Event_OnMovieEnd calls it for a chained
    /// next video and OnChoose calls it for a chosen branch, both while the panel stays open.
    /// </summary>
    public void Init(NewStoryVideoInfo _video, int _type)
    {
        videoInfo = _video;
        movieType = _type;

        string _path = null;

        // Title, download text, bubbles, pause overlay and buttons are all hidden so nothing from
        // the previous video stays on screen.
        obj_panelTitle.SetActive(false);
        obj_title.SetActive(false);
        text_downMovie.gameObject.SetActive(false);
        CloseAllDialog();

        obj_panelUIBg.SetActive(false);
        btn_Play.gameObject.SetActive(false);
        btn_Close.gameObject.SetActive(false);

        if (movieType == MOVIE_TYPE_0)
        {
            panel_loading.SetActive(false);
            // Config.localhost is joined straight to url, while online paths put "/" between them.
            // Example: url "a", stage "1", name "12" gives localhost + "a/1/12/12.m3u8".
            _path = Config.localhost + _video.url + "/" + _video.stage + "/" + _video.name
                    + "/" + _video.name + ".m3u8";

            image_Logo.gameObject.SetActive(true);
        }
        else
        {
			panel_loading.SetActive(true);
            if (movieType == MOVIE_TYPE_1)
            {
                movieState = MOVIE_STATE_1;

                videoDialogIndex = 0;

                showDialog = false;
                showClick = false;

                image_Logo.gameObject.SetActive(false);

                if (!_video.dialog.Equals("-1"))
                {
                    videoDialogData = ToolFunc.GetVideoDialogInfo(_video.dialog, _video.girlId);
                }
                else
                {
                    videoDialogData = null;
                }
                _path = getVideourlPath(_video);
            }
            else if (movieType == MOVIE_TYPE_2 || movieType == MOVIE_TYPE_3)
            {
                // Replays use state 3 so Update shows no dialogs, and always stream from
                // onlineVideoUrl.
                movieState = MOVIE_STATE_3;
                _path = Config.onlineVideoUrl + "/" + _video.url + "/" + _video.stage + "/" + _video.name
                        + "/" + _video.name + ".m3u8";
            }
        }

        mp.gameObject.SetActive(true);
        Debug.Log("path:" + _path);
        // The previous media is unloaded before the callbacks are rebound and the new path loaded.
        // The callbacks are assigned with =, so repeated Init calls replace them rather than
        // stacking them.
        mp.UnLoad();

        mp.OnEnd = Event_OnMovieEnd;
        mp.OnVideoError = OnPlayError;

        mp.OnReady = OnRead;
        mp.OnVideoFirstFrameReady = OnFirstFrameReady;
        mp.Load(_path);

    }

    /// <summary>
    /// Ids 0–6, 53–54 and 90–96 load from Config.localhost, joined without a separator; every other
    /// id streams from Config.onlineVideoUrl. These are the same id groups that initDown maps to
    /// download ranges.
    /// </summary>
    private string getVideourlPath(NewStoryVideoInfo _video)
    {
        string _path = string.Empty;
        if (_video.id == 0 || _video.id == 1 || _video.id == 2 || _video.id == 3 || _video.id == 4 || _video.id == 5 || _video.id == 6
                || _video.id == 53 || _video.id == 54
                || _video.id == 90 || _video.id == 91 ||
                _video.id == 92 || _video.id == 93 || _video.id == 94 || _video.id == 95 || _video.id == 96)
        {

            _path = Config.localhost + _video.url + "/" + _video.stage + "/" + _video.name
                  + "/" + _video.name + ".m3u8";

        }
        else
        {
            _path = Config.onlineVideoUrl + "/" + _video.url + "/" + _video.stage + "/" + _video.name
                  + "/" + _video.name + ".m3u8";
        }
        return _path;
    }

    /// <summary>
    /// Per-type setup like Init's, plus the story video's item requirement and download list. It
    /// reads the static videoInfo, so Init must have stored it first.
    /// </summary>
    private void initDown()
    {

        NewStoryVideoInfo _video = videoInfo;

        switch (movieType)
        {
            case MOVIE_TYPE_0:
                movieState = MOVIE_STATE_1;
                Debug.Log("Application.platform:" + Application.platform);
                // The title bar is hidden on the iPhone player and the macOS editor, and shown on
                // every other platform.
                if (Application.platform == RuntimePlatform.IPhonePlayer ||
                         Application.platform == RuntimePlatform.OSXEditor)
                {
                    obj_panelTitle.SetActive(false);
                }
                else
                {
                    obj_panelTitle.SetActive(true);
                }

                image_Logo.gameObject.SetActive(true);
                break;


            case MOVIE_TYPE_1:
                movieState = MOVIE_STATE_0;
                dialogTime = 100;

                videoDialogIndex = 0;

                showDialog = false;
                showClick = false;

                image_Logo.gameObject.SetActive(false);

                if (!_video.dialog.Equals("-1"))
                {
                    videoDialogData = ToolFunc.GetVideoDialogInfo(_video.dialog, _video.girlId);
                }
                else
                {
                    videoDialogData = null;
                }

                Debug.Log("道具名称_video.item：" + _video.item);
                // item is an int, so this test is true unless item is -1. A value of -1 means no
                // item is needed, and showNeedItem is set true right away.
                if (!_video.item.ToString().Equals("-1"))
                {
                    curVideoNeedItem = _video.item;
                    curVideoNeedItemInfo = ToolFunc.searchNewItem(curVideoNeedItem);
                    curVideoItemTime = _video.time;
                    curVideoId = _video.name;

                    showNeedItem = false;
                    isHaveItem = false;
                    Debug.Log("道具名称" + _video.item);
                }
                else
                {
                    curVideoNeedItem = -1;
                    showNeedItem = true;
                }


                Debug.Log("videoInfo.text:" + videoInfo.text);


                ShowMovieDown();

                List<DownFile> _downList = null;

                // Each id group maps to its fixed pair of arguments; ids outside the three groups
                // leave _downList null.
                if (_video.id == 0 || _video.id == 1 || _video.id == 2 || _video.id == 3 || _video.id == 4 || _video.id == 5 || _video.id == 6)
                {
                    _downList = ToolFunc.GetGuideStoryVideoNext(1, 7);
                }
                else if (_video.id == 53 || _video.id == 54)
                {
                    _downList = ToolFunc.GetGuideStoryVideoNext(53, 55);
                }
                else if (_video.id == 90 || _video.id == 91 || _video.id == 92 || _video.id == 93 || _video.id == 94 || _video.id == 95 || _video.id == 96)
                {
                    _downList = ToolFunc.GetGuideStoryVideoNext(90, 97);
                }
                else
                {

                }

                break;

            case MOVIE_TYPE_2:
                movieState = MOVIE_STATE_3;
                image_Logo.gameObject.SetActive(false);
                ShowMovieDown();
                // For a collected-video replay, every coroutine on this component is stopped when
                // Main.instance.downFirst is set.
                if (Main.instance.downFirst)
                {
                    StopAllCoroutines();
                }
                break;
            case MOVIE_TYPE_3:
                movieState = MOVIE_STATE_3;
                image_Logo.gameObject.SetActive(false);
                ShowMovieDown();

                break;

            default:
                image_Logo.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Shows the click layer and records that it is up.
    /// </summary>
    void ShowPanelClick()
    {
        obj_panelClick.SetActive(true);
        showClick = true;
    }


    /// <summary>
    /// Pauses and shows the overlay with both Play and Close. OnClick_StopMov below shows only
    /// Play.
    /// </summary>
    public void OnClick_ClickImage()
    {

        Debug.Log("OnClick_ClickImage currentTime: " + currentTime);
        mp.Pause();
        obj_panelUIBg.SetActive(true);
        btn_Close.gameObject.SetActive(true);
        btn_Play.gameObject.SetActive(true);

    }

    private void CloseAllDialog()
    {
        img_dialogBg0.gameObject.SetActive(false);
        img_dialogBg1.gameObject.SetActive(false);

    }

    public void OnClick_StopMov()
    {
        mp.Pause();
        obj_panelUIBg.SetActive(true);
        btn_Play.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the overlay and both buttons, then resumes playback.
    /// </summary>
    public void OnClick_PlayMov()
    {
        obj_panelUIBg.SetActive(false);
        btn_Play.gameObject.SetActive(false);
        btn_Close.gameObject.SetActive(false);
        mp.Play();
    }


    /// <summary>
    /// 视频播放结束返回处理
    /// </summary>
    public void Event_OnMovieEnd()
    {
        Debug.Log("============Event_OnMovieEnd====================");

        // The player is hidden and unloaded first, so every branch below starts with playback
        // stopped, including when it is reached through OnClick_CloseMov.
        mp.gameObject.SetActive(false);
        mp.UnLoad();

        switch (movieType)
        {
            case MOVIE_TYPE_0:
                SoundManager.instance.PlayBackground(BackGroundClip.BACKGROUND_MENU);
                gameObject.SetActive(false);
                Main.instance.ShowPanelLogin();
                break;
            case MOVIE_TYPE_1:
                Debug.Log("videoInfo.branch : " + videoInfo.branch);
                // A branch of "-1" means no choice. Otherwise the choice texts, split on '|', go
                // to the choice panel, and OnChoose later loads the branch at the same position.
                if (!videoInfo.branch.Equals("-1"))
                {
                   
                    string[] _s = videoInfo.choice.Split('|');
                    Main.instance.ShowPanelChooseText(_s, OnChoose, OnChooseNull);
                    if (!ToolFunc.VideoNameIsHaveInLevelData(videoInfo.girlId, int.Parse( videoInfo.name) ))
                    {
                        return;
                    }
                }
                else
                {
                    SoundManager.instance.PlayBackground(BackGroundClip.BACKGROUND_MENU);
                    // 节点结束
                    if (!videoInfo.nextName.Equals("-1"))
                    {
                        Debug.Log("有后续视频！" + videoInfo.nextName);
                        NewStoryVideoInfo _video = ToolFunc.searchStoryVideoIndex(int.Parse(videoInfo.nextName));
                        Debug.Log(string.Empty + _video.dialog );
                        Init(_video, MOVIE_TYPE_1);
                        return;
                    }


                    string _videoName = videoInfo.name;
                    Debug.Log("视频名称：" + _videoName);
                    // Each of the three slots whose sms name is not "-1" sets the matching
                    // playerState to 3.
                    string _sms0 = ToolFunc.GetSmsNameByVideoName(_videoName, 0);
                    string _sms1 = ToolFunc.GetSmsNameByVideoName(_videoName, 1);
                    string _sms2 = ToolFunc.GetSmsNameByVideoName(_videoName, 2);

                    if (!_sms0.Equals("-1"))
                    {
                        PlayerManager.Instance.playerData.playerState0 = 3;
                    }
                    if (!_sms1.Equals("-1"))
                    {
                        PlayerManager.Instance.playerData.playerState1 = 3;
                    }
                    if (!_sms2.Equals("-1"))
                    {
                        PlayerManager.Instance.playerData.playerState2 = 3;
                    }

                    Debug.Log("ToolFunc.StoryVideoIsEnd(videoInfo.girlId, videoInfo.end) " + ToolFunc.StoryVideoIsEnd(videoInfo.girlId, videoInfo.end));
                    // Only when this node's end video is reached is it recorded as played, its
                    // number removed from playerVideoNames and the player info saved. The Contains
                    // check keeps the played list from getting a second entry.
                    if (ToolFunc.StoryVideoIsEnd(videoInfo.girlId, videoInfo.end))
                    {
                        //等这个剧情动画播放完毕后通知服务端存储视频状态
                        Debug.Log("=== save video ===");
                        PlayerVideoItemData _playerVideoItemData = new PlayerVideoItemData();
                        _playerVideoItemData.girlID = videoInfo.girlId;
                        _playerVideoItemData.videoName = int.Parse(videoInfo.end);
                        _playerVideoItemData.isPlayed = true;
                        _playerVideoItemData.State = 1;

                        Debug.Log("结尾视频" + PlayerManager.Instance.playerData.playerVideo.Contains(_playerVideoItemData));
                        for (int i = 0; i < PlayerManager.Instance.playerData.playerVideo.Count; i++)
                        {
                            Debug.Log(PlayerManager.Instance.playerData.playerVideo[i].videoName);
                        }
                        if (!PlayerManager.Instance.playerData.playerVideo.Contains(_playerVideoItemData))
                        {
                            PlayerManager.Instance.playerData.playerVideo.Add(_playerVideoItemData);
                        }
                        //删除视频应该删除的结尾视频编号
                        PlayerManager.Instance.playerData.playerVideoNames = ToolFunc.RemoveList(PlayerManager.Instance.playerData.playerVideoNames, int.Parse(videoInfo.end));

                        // This first save passes no callback, so its result is not handled.
                        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
                    
                    // Still inside the end-video check. Progress values 10, 20, 30, 40 and 60
                    // close the panel and advance by 5 (for example 20 becomes 25); any other
                    // value sends a second save whose callback returns to the menu.
                    if (Main.instance.gameMainProgress == 10)
                    {
                        gameObject.SetActive(false);
                        Main.instance.SetGameMainProgress(15);
                    }
                    else if (Main.instance.gameMainProgress == 20)
                    {
                        gameObject.SetActive(false);
                        Main.instance.SetGameMainProgress(25);
                    }
                    else if (Main.instance.gameMainProgress == 30)
                    {
                        gameObject.SetActive(false);
                        Main.instance.SetGameMainProgress(35);
                    }
                    else if (Main.instance.gameMainProgress == 40)
                    {
                        gameObject.SetActive(false);
                        Main.instance.SetGameMainProgress(45);
                    }
                    else if (Main.instance.gameMainProgress == 60)
                    {
                        gameObject.SetActive(false);
                        Main.instance.SetGameMainProgress(65);
                    }
                    else
                    {
                        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSaveMovieComplete);
                    }
                    }
                }
                break;
            // Both replay types restore menu music and the top bar, then open the menu and their
            // own list before hiding the panel.
            case MOVIE_TYPE_2:
                SoundManager.instance.PlayBackground(BackGroundClip.BACKGROUND_MENU);
                Main.instance.obj_topBar.gameObject.SetActive(true);
                Main.instance.ShowPanelMainMenu();
                Main.instance.ShowPanelZhenCangList();
                gameObject.SetActive(false);
                break;
            case MOVIE_TYPE_3:
                SoundManager.instance.PlayBackground(BackGroundClip.BACKGROUND_MENU);
                Main.instance.obj_topBar.gameObject.SetActive(true);
                Main.instance.ShowPanelMainMenu();
                Main.instance.ShowPanelMovieList();
                gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Handles the second save from Event_OnMovieEnd. When the header code is 0 but data is
    /// non-zero, nothing happens and the panel stays as it is.
    /// </summary>
    void OnSaveMovieComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                // From gameProgress 110000 on, each successful save raises the persisted
                // "showVideo" count, and a random package appears on every second one: counts 1
                // and 3 show nothing, 2 and 4 show it.
                if (PlayerManager.Instance.playerData.gameProgress >= 110000)
			        {
				        int count = PlayerPrefs.GetInt("showVideo", 0);
				        count++;
				        PlayerPrefs.SetInt("showVideo",count);
				        if (count%2 == 0)
				        {
					        Main.instance.ShowRandomPackage();
				        }
			        }

                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.obj_topBar.gameObject.SetActive(true);
                gameObject.SetActive(false);
                Main.instance.ShowPanelMainMenu();

            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }
    /// <summary>
    /// The index given by the choice panel picks the same position in the '|'-split branch list.
    /// Example: choice "A|B" with branch "12|13" loads video 13 when B is picked. An index past the
    /// end of the branch list throws IndexOutOfRangeException.
    /// </summary>
    public void OnChoose(int _index)
    {
        string[] _s = videoInfo.branch.Split('|');
        for (int i = 0; i < _s.Length; i++)
        {
            Debug.Log("_s[" + i + "] = " + _s[i]);
        }
        Main.instance.panel_chooseText.gameObject.SetActive(false);
        NewStoryVideoInfo _video = ToolFunc.searchStoryVideoName(int.Parse(_s[_index]));
        Init(_video, MOVIE_TYPE_1);
    }
    /// <summary>
    /// Passed as the choice panel's empty-choice callback; it does nothing.
    /// </summary>
    void OnChooseNull()
    {
    }

    /// <summary>
    /// Closing runs the full end handling, so a closed story video still chains, saves progress and
    /// returns, just like one that played to the end.
    /// </summary>
    public void OnClick_CloseMov()
    {
        Event_OnMovieEnd();
    }

    /// <summary>
    /// 视频播放失败回调
    /// </summary>
    /// <param name="iCode"></param>
    /// <param name="iCodeExtra"></param>
    private void OnPlayError(MediaPlayerCtrl.MEDIAPLAYER_ERROR iCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR iCodeExtra)
    {
        // The error is logged, the loading panel is hidden and the close button shown, so the
        // player can leave the video as after a pause.
        string _s = string.Empty;
        // The two codes are joined with a space, for example "MEDIA_ERROR_SERVER_DIED
        // MEDIA_ERROR_TIMED_OUT"; an unmatched code logs "Unknown error " followed by its enum
        // value.
        switch (iCode)
        {
            case MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK:
                _s = "MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK";
                break;
            case MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_SERVER_DIED:
                _s = "MEDIA_ERROR_SERVER_DIED";
                break;
            case MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN:
                _s = "MEDIA_ERROR_UNKNOWN";
                break;
            default:
                _s = "Unknown error " + iCode;
                break;
        }
        _s += " ";
        switch (iCodeExtra)
        {
            case MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_IO:
                _s += "MEDIA_ERROR_IO";
                break;
            case MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED:
                _s += "MEDIA_ERROR_MALFORMED";
                break;
            case MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_TIMED_OUT:
                _s += "MEDIA_ERROR_TIMED_OUT";
                break;
            case MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_UNSUPPORTED:
                _s += "MEDIA_ERROR_UNSUPPORTED";
                break;
            default:
                _s += "Unknown error " + iCodeExtra;
                break;
        }
        Debug.Log("play video error:" + _s);
        panel_loading.SetActive(false);
        obj_panelUIBg.SetActive(true);
        btn_Close.gameObject.SetActive(true);
    }

}
