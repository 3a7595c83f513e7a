/*
 * Drives a mini-game selection panel that slides in and out, shows and spends stamina for three
 * video-based guessing games, sells stamina refills for diamonds or a rewarded video, and fetches
 * each game's video clips one file at a time. Init must run before the start and download
 * handlers, because it sets costs, rewards and game ids from GameInfoManager.GameData and splits
 * ToolFunc.InitGameData into per-game arrays that the URL builders read. Starting a game either
 * asks the server through Messager.SyncPlayerInfo or, when CommnSdk.syncPlayerInfo is off, deducts
 * stamina locally and sends ChangePlayerInfo, giving the stamina back if the reply does not accept
 * the change. Downloads are chained: a click builds the file list and starts index 0, each
 * completion callback marks its file done, and Update starts the next file once the current one is
 * marked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity component for the panel. Each of the three games has its own cost, reward, game id, file
/// list, download counters, button, progress image and progress text, and the three sets are
/// handled by parallel methods with the same shape.
/// </summary>
public class Panel_Game : MonoBehaviour
{
    //关闭
    //close
    public delegate void OnHideComplete();
    /// <summary>
    /// Holds the callback passed to Hide so the tween's completion lambda can call it after the
    /// slide-out ends; HideAndClose leaves it unchanged and never calls it.
    /// </summary>
    public OnHideComplete onHideComplete;

    //是否已经打开
    //if the panel is already opend
    public bool isOpen = false;

    //背景
    //background image
    public GameObject Image_Bg;
    //背景移动起点
    //background start pos
    public Transform StartPosition;
    //背景移动终点
    //background end pos
    public Transform EndPosition;


    //所有下载文件名称列表 - 石头剪刀布
    //all download file name list - Rock scissors found
    public List<DownFile> downFileList_JDSTBu;
    //目前下载到第几个 - 石头剪刀布
    //the index of download - Rock scissors found
    public int downIndex_JDSTBu = 0;
    //一共需要下载几个 - 石头剪刀布
    //the max index of download - Rock scissors found
    public int downMaxIndex_JDSTBu = 0;

    //所有下载文件名称列表 - 硬币
    //all download file name list - coin
    public List<DownFile> downFileList_Coin;
    //目前下载到第几个 - 硬币
    //the index of download - coin
    public int downIndex_Coin = 0;
    //一共需要下载几个 - 硬币
    //the max index of download - coin
    public int downMaxIndex_Coin = 0;

    //所有下载文件名称列表 - 骰子
    //all download file name list - dice
    public List<DownFile> downFileList_Dice;
    //目前下载到第几个 - 骰子
    //the index of download - dice
    public int downIndex_Dice = 0;
    //一共需要下载几个 - 骰子
    //the max index of download - dice
    public int downMaxIndex_Dice = 0;

    //下载按钮 - 石头剪刀布
    //download btn - Rock scissors found
    public Button btn_j;
    //下载按钮 - 硬币
    //download btn - coin
    public Button btn_c;
    //下载按钮 - 骰子
    //download btn - dice
    public Button btn_d;

    //进度图片 - 石头剪刀布
    //Progress picture - Rock scissors found
    public Image Image_j;
    //进度图片 -  硬币
    //Progress picture - coin
    public Image Image_c;
    //进度图片 - 骰子
    //Progress picture - dice
    public Image Image_d;

    //进度文字 - 石头剪刀布
    //progress text - Rock scissors found
    public Text text_j;
    //进度文字 - 硬币
    //progress text - coin   
    public Text text_c;
    //进度文字 - 骰子
    //progress text - dice
    public Text text_d;

    //精力值
    //the value of stamina
    public Text text_jingli;
    /// <summary>
    /// Receives the same stamina number as text_jingli every time the stamina UI refreshes.
    /// </summary>
    public Text text_jingliBg;

    //精力条
    // stamina slider
    public Image Image_Jili;


    //猜拳的消耗值
    //The cost of Rock, Paper and Scissors
    int staminaJ = 20;

    //猜拳的gameId
    //the gameId of Rock, Paper and Scissors
    int gameIdJ = 10000;

    //猜硬币的消耗值
    //The Cost of Guessing coin
    int staminaC = 10;

    //猜硬币的gameId
    //the gameId of Guessing coin
    int gameIdC = 10003;

    //猜骰子的消耗值
    //The cost of Guessing dice
    int staminaD = 30;

    //猜骰子的gameId
    //the gameId of Guessing dice
    int gameIdD = 10006;


    //石头剪刀布消耗的精力
    //stamina cost of 猜拳 
    public Text text_needStamina_J;

    //硬币消耗的精力
    //stamina cost of 猜硬币  
    public Text text_needStamina_Coin;

    //骰子消耗的精力
    //stamina cost of 猜骰子  
    public Text text_needStamina_Dice;


    //石头剪刀布奖励的钱数
    //count of reward of 猜拳 
    public Text textReward_J;
    /// <summary>
    /// The three reward fields and the stamina costs above start with these defaults, which Init
    /// replaces when GameInfoManager.GameData holds an entry with the matching game name.
    /// </summary>
    int staminaJReward = 180;

    //硬币的钱数
    //count of reward of 猜硬币  
    public Text textReward_Coin;
    int staminaCReward = 50;

    //骰子的钱数
    //count of reward of 猜骰子  
    public Text textReward_Dice;
    int staminaDReward = 600;

    //精力跳动时的. 精力-
    //the stamina text fx of the stamina reward. -50
    public Text text_fly;


    //ZuanShi.prefab
    public GameObject FX_Jili_Parent;
    /// <summary>
    /// Particle effect shown at the fill edge of the stamina bar; SetFxPosition moves its parent
    /// and CloseFX turns it off once the particles have finished.
    /// </summary>
    public GameObject FX_Jili;


    

    //游戏视频数据：
    //All data of the game video: 
    NewGameData[] newGameData_JDSTBu;
    /// <summary>
    /// Filled by InitDownLoadData with only the entries whose name matches this game; they stay
    /// empty arrays, not null, when nothing matches.
    /// </summary>
    NewGameData[] newGameData_Coin;
    NewGameData[] newGameData_Dice;



    //提示精力的
    //the tips for stamina
     public GameObject tips_jingli;

    //视频广告
    //the video ads
        public GameObject  btn_ads_video;
        /// <summary>
        /// Opens the panel: it places the background at StartPosition and tweens it to EndPosition,
        /// rebuilds the per-game data, resets the download positions and refreshes every stamina,
        /// cost and reward label.
        /// </summary>
        public  void Init()
        {
            isOpen = true;
            Vector3 pos = StartPosition.position;
            Image_Bg.transform.position = pos;

            // SetUpdate(true) makes the DOTween tween run on unscaled time, so the slide still
            // plays while Time.timeScale is 0.
            Image_Bg.transform
                .DOMove(EndPosition.transform.position, Config.GameInitTime, false).SetUpdate(true).SetEase(Ease.OutCubic).OnStepComplete(() =>
                {
                });

            // Must run before any download button is used, because OnClickDownLoad_J, _C and _D
            // build their file names from the arrays filled here.
            InitDownLoadData();

            //开始创建主游戏，重头开始下载.
            //start create the main game, start download from 0 
            downIndex_JDSTBu = 0;
            // Only the current indices are reset; downMaxIndex and the file lists keep their
            // values until a download button rebuilds them.
            downIndex_Coin = 0;
            downIndex_Dice = 0;
            StaminaUIUpdate();

            //初始化游戏道具的精力值
            //init the stamina cost of mini game
            NewGameData[] newGameData = GameInfoManager.GameData;
            // Entries are matched by exact name, so an entry with another name changes nothing and
            // the default cost, reward and id stay. If two entries share a name, the later one in
            // the array wins.
            if (newGameData != null && newGameData.Length > 0)
            {
                for (int i = 0; i < newGameData.Length; i++)
                {
                    if (newGameData[i].name == "猜拳")
                    {
                        staminaJ = newGameData[i].stamina;
                        staminaJReward = newGameData[i].money;
                        gameIdJ = newGameData[i].id;
                    }
                    if (newGameData[i].name == "猜硬币")
                    {
                        staminaC = newGameData[i].stamina;
                        staminaCReward = newGameData[i].money;
                        gameIdC = newGameData[i].id;
                    }
                    if (newGameData[i].name == "猜骰子")
                    {
                        staminaD = newGameData[i].stamina;
                        staminaDReward = newGameData[i].money;
                        gameIdD = newGameData[i].id;
                    }
                }
            }

            

            // The video ad button is shown only when AdsManager reports that a video ad can be
            // played at this moment.
            if (AdsManager.instance.canShowVideoAds())
            {
                btn_ads_video.SetActive(true);
                
            }
            else
            {
                btn_ads_video.SetActive(false);
            }



            //初始化消耗精力的UI
            //init the stamina cost ui
            text_needStamina_J.text = "-" + staminaJ.ToString();
            // Shown with a leading minus, e.g. a cost of 20 reads "-20".
            text_needStamina_Coin.text = "-" + staminaC.ToString();
            text_needStamina_Dice.text = "-" + staminaD.ToString();

            textReward_J.text = " 奖励金币：" + staminaJReward.ToString();
            textReward_Coin.text = " 奖励金币：" + staminaCReward.ToString();
            textReward_Dice.text = " 奖励金币：" + staminaDReward.ToString();


            // text_fly is hidden until a game start shows it for its fly-to animation.
            text_fly.gameObject.SetActive(false);
        }

        //更新精力条UI
        //update the stamina ui
        public  void StaminaUIUpdate()
        {
            // The bar treats 100 stamina as full: 45 stamina gives a fill of 0.45. The
            // multiplication by 1.0f forces float division, since an integer 45 / 100 would give
            // 0.
            text_jingli.text = PlayerManager.Instance.playerData.stamina.ToString();
            text_jingliBg.text = PlayerManager.Instance.playerData.stamina.ToString();
            Image_Jili.fillAmount = PlayerManager.Instance.playerData.stamina * 1.0f / 100;
        }
        //更新精力条带有特效的UI
        //update the stamina ui with fx
        public  void StaminaUIUpdateWithFX()
        {
            text_jingli.text = PlayerManager.Instance.playerData.stamina.ToString();
            text_jingliBg.text = PlayerManager.Instance.playerData.stamina.ToString();
            Image_Jili.fillAmount = PlayerManager.Instance.playerData.stamina * 1.0f / 100;
            // Same refresh as StaminaUIUpdate plus the particle burst placed at the new fill edge.
            SetFxPosition(Image_Jili);
        }


        //设置进度条fx位置
        //set position of fx
        private void SetFxPosition(Image Image_Jili)
        {
            // Turns the bar's fill fraction into a local x offset for the effect parent.
            float percent = Image_Jili.fillAmount;

            //进度条长度
            //the lenth of the slider
            float width = Image_Jili.GetComponent<RectTransform>().sizeDelta.x;

            // Maps fill 0..1 to the range -width/2..+width/2 around the parent's origin; for
            // example, width 400 and fill 0.45 give 400 × (0.45 − 0.5) = −20.
            Vector3 pos = new Vector3(width * (percent - 0.5f), 0, 0);

            FX_Jili_Parent.transform.localPosition = pos;

            FX_Jili.SetActive(true);

            FX_Jili.GetComponentInChildren<ParticleSystem>().Play();

            // The wait length comes from ToolFunc.ParticleSystemLength on the particle transform,
            // so the effect is switched off only after its particles have run.
            float time = ToolFunc.ParticleSystemLength(FX_Jili.GetComponentInChildren<ParticleSystem>().transform);

            StartCoroutine(CloseFX(time));
        }

        /// <summary>
        /// Coroutine started by SetFxPosition; it waits the given number of seconds of scaled time
        /// and then deactivates the effect object.
        /// </summary>
        IEnumerator CloseFX(float time)
        {
            yield return new WaitForSeconds(time);
            FX_Jili.SetActive(false);
            yield break;
        }


        //隐藏本界面
        //hide the panel
        public void Hide(OnHideComplete ohc= null)
        {
            // The callback is stored in the field before the tween starts, so calling Hide again
            // before the first slide ends replaces the earlier callback.
            onHideComplete = ohc;

            // The background is snapped to EndPosition first, so the slide back always starts from
            // the open position even if the opening tween was still running.
            Vector3 pos = EndPosition.position;
            Image_Bg.transform.position = pos;
            Image_Bg.transform
                .DOMove(StartPosition.transform.position, Config.GameHideTime).SetUpdate(true).SetEase(Ease.OutCubic).OnStepComplete(() =>
                {
                    // Deactivation, the isOpen flag and the main menu notification all happen only
                    // inside the completion lambda, after the slide-out has finished.
                    gameObject.SetActive(false);
                    isOpen = false;

                    //隐藏之后通知主界面激活选中的ImageBg
                    //the panel call main when the close is done, and select the ImageBg
                    Main.instance.panel_newMainMenu.AllImageBgHide();

                    if (onHideComplete != null)
                    {
                        onHideComplete();
                    }
                });
        }


        //back to the main scene - mini game panel
        public void HideAndClose()
        {
            // Same slide-out as Hide, but it plays the close click sound first and never invokes a
            // completion callback.
            SoundManager.instance.PlayNewAUD(NewSound.NewSound_clickClose, false);
            Vector3 pos = EndPosition.position;
            Image_Bg.transform.position = pos;
              Image_Bg.transform
                .DOMove(StartPosition.transform.position, Config.GameHideTime).SetUpdate(true).SetEase(Ease.OutCubic).OnStepComplete(() =>
                {
                    gameObject.SetActive(false);
                    isOpen = false;

                    //隐藏之后通知主界面激活选中的ImageBg
                    //the panel call main when the close is done, and select the ImageBg
                    Main.instance.panel_newMainMenu.AllImageBgHide();
                });
        }

        //提示精力不足
        //stamina is lack
        void showNoMoreStamina()
        {
            //当次数为 0 的时候会显示错误 增加
            int buyCount = PlayerManager.Instance.playerData.staminaBuyCount;
            // The diamond price scales with staminaBuyCount clamped to 1..5; for example, a unit
            // price of 10 with a count of 7 gives 10 × 5 = 50, and a count of 0 gives 10 × 1 = 10.
            if (buyCount <= 0)
            {
                buyCount = 1;
            }

            //bug 送体力
            //bug for send stamina
            if (buyCount >= 5)
            {
                buyCount = 5;
            }


            int howMuchDiamond = Config.TaskBuyStaminaUseDiamond * buyCount;
            // The popup's confirm action buys a refill with diamonds (OnYes) and its cancel action
            // plays a rewarded video (OnNo).
            PopUpManager.instance.ShowPopUp("精力不足", "是否花费" + howMuchDiamond + "钻石补满精力", OnYes, OnNo, true);
        }



        //开始播放视频 - 普通 激活
        //start play the ads video, to reward stamina
        public void StartPlayVideoAds()
        {

                // The success callback is assigned before the ad is requested, so it is already in
                // place when AdsManager reports success.
                AdsManager.instance.videoSuccessCallback = VideoAdsSuccess;
            AdsManager.instance.showVideoAd_jl();

            
        }


        //视频广告成功后的回调 - 普通 激活 
        //the call back of the video ads success
        public void VideoAdsSuccess()
        {
            // Logs an analytics event, then asks the server to add stamina;
            // playerManager.netCallback is set first so that addSuccessJl runs after
            // updatePlayerInfo handles the reply.
            CommnSdk.instance.OnTDEvent("视频广告：小游戏界面 奖励精力", null);
            PlayerManager playerManager = PlayerManager.Instance;
            playerManager.netCallback = addSuccessJl;
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.addJl, "ads", playerManager.updatePlayerInfo);
        }

        void addSuccessJl()
        {
            // Refreshes the bar with the particle effect so that the added stamina is shown.
            StaminaUIUpdateWithFX();


        }


        ///////////////猜拳，猜硬币，猜骰子/////////         


        //开始猜拳
        //start game of 猜拳
        public void StartGame_One()
        {
            bool isDown = true;
            if (isDown)
            {
                // The game can start only when current stamina covers the cost; with a cost of 20,
                // stamina 20 passes and 19 opens the refill popup.
                if (PlayerManager.Instance.playerData.stamina >= staminaJ)
                {
                    // Server path: no stamina is taken here. The game id is sent as a string, and
                    // the parameterless OnCompleteChangeInfo_One runs through netCallback after
                    // updatePlayerInfo.
                    if (CommnSdk.syncPlayerInfo)
                    {
                        PlayerManager playerManager = PlayerManager.Instance;
                        playerManager.netCallback = OnCompleteChangeInfo_One;
                        Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.StartGame, gameIdJ.ToString(), playerManager.updatePlayerInfo);
                    }
                    else
                    {
                    // Local path: the FX refresh runs before the subtraction, so it still shows
                    // the old value; the completion callback's StaminaUIUpdate later shows the
                    // reduced value.
                    StaminaUIUpdateWithFX();
                    PlayerManager.Instance.playerData.stamina -= staminaJ;

                    // The update time is stamped from DateTimeUtils before the player info is
                    // sent, so it goes out with the request.
                    PlayerManager.Instance.playerData.playerUpdateTime
                        = DateTimeUtils.instance.getCurrentDateTimeLong();

                    Debug.Log("开始猜拳游戏");
                    // C# picks the OnCompleteChangeInfo_One overload whose signature matches the
                    // delegate type ChangePlayerInfo expects; on this path that is the handler
                    // that can give the stamina back.
                    Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnCompleteChangeInfo_One);
                }
                }
                else
                {
                    showNoMoreStamina();
                }
            }
            else
            {
                PopUpManager.instance.ShowPopUp("猜拳游戏", "立即开始游戏", OnClickDownLoad_J, null, false);
            }
        }

        /// <summary>
        /// Completion on the server path: it shows the "-cost" label, refreshes the bar and flies
        /// the label before entering the game.
        /// </summary>
        public void OnCompleteChangeInfo_One()
        {
            Debug.Log("开始猜拳游戏");
            text_fly.gameObject.SetActive(true);
            text_fly.text = "-" + staminaJ;
            StaminaUIUpdate();
            ToolFunc.FlyTo(text_fly, EnterGameOne);
        }


        /// <summary>
        /// This overload handles the response to ChangePlayerInfo on the local path. Only header
        /// code 0 with resp.data 0 enters the game; otherwise the stamina taken is given back. A
        /// nonzero data value shows no warning.
        /// </summary>
        public void OnCompleteChangeInfo_One(Header header, string s)
        {
            // Every outcome except code 0 with data 0 falls through to the refund below, so the
            // stamina subtracted in StartGame_One is always returned when the game does not start.
            if (header.code == 0)
            {
                ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
                
                if (resp.data == 0)
                    {
                        // The clock is reset from the server's header time before entering the
                        // game.
                        DateTimeUtils.instance.initDefaultDateTime(header.time);
                        text_fly.gameObject.SetActive(true);
                        text_fly.text = "-" + staminaJ;
                        StaminaUIUpdate();
                        ToolFunc.FlyTo(text_fly, EnterGameOne);
                        return;
                    }
                
            }
            else
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
            }
            // Undoes the local deduction made in StartGame_One by adding back the same staminaJ
            // amount.
            PlayerManager.Instance.playerData.stamina += staminaJ;
            StaminaUIUpdate();
        }

        //猜拳的入口 
        //the start of playing. 猜拳
        void EnterGameOne()
        {
            // Opens the video play panel for this game type and hides the top bar while the game
            // runs.
            Main.instance.ShowPanelGameVideoPlay(MiniGameType.JDSTBuGame);
            Main.instance.obj_topBar.gameObject.SetActive(false);
        }

        //开始猜硬币
        //start game of 猜硬币
        public void StartGame_Second()
        {
            bool isDown = true;
            if (isDown)
            {
                // Same flow as StartGame_One, using the coin game's cost staminaC and id gameIdC.
                if (PlayerManager.Instance.playerData.stamina >= staminaC)
                {
                    if (CommnSdk.syncPlayerInfo)
                    {
                        PlayerManager playerManager = PlayerManager.Instance;
                        playerManager.netCallback = OnCompleteChangeInfo_Second;
                        Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.StartGame, gameIdC.ToString(), playerManager.updatePlayerInfo);
                    }
                    else
                    {
                    StaminaUIUpdateWithFX();
                    PlayerManager.Instance.playerData.stamina -= staminaC;
                    Debug.Log("开始猜硬币游戏");

                    //由客户端本地时间转国际标准时间得到动时间，根据服务器反馈的时间，进行时间数据的本地存储
                    //from the client time, to the unversal time
                    //using the time of server
                    PlayerManager.Instance.playerData.playerUpdateTime
                        = DateTimeUtils.instance.getCurrentDateTimeLong();

                    // C# resolves the method group to the (Header, string) overload below, which
                    // refunds staminaC when the reply is not accepted.
                    Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnCompleteChangeInfo_Second);
                }
                }
                else
                {
                    showNoMoreStamina();
                }
            }
            else
            {
                PopUpManager.instance.ShowPopUp("猜硬币游戏", "立即开始猜硬币游戏", OnClickDownLoad_C, null, false);
            }
        }


        public void OnCompleteChangeInfo_Second()
        {
            Debug.Log("开始猜硬币游戏");
            text_fly.gameObject.SetActive(true);
            text_fly.text = "-" + staminaC;
            StaminaUIUpdate();
            ToolFunc.FlyTo(text_fly, EnterGameSecond);
        }
        /// <summary>
        /// Enters the coin game only when header code and resp.data are both 0; a nonzero code also
        /// shows header.desc as a warning, and in every failing case staminaC is added back.
        /// </summary>
        public void OnCompleteChangeInfo_Second(Header header, string s)
        {
            if (header.code == 0)
            {
                ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
                if (resp.data == 0)
                {
                    DateTimeUtils.instance.initDefaultDateTime(header.time);
                    text_fly.gameObject.SetActive(true);
                    text_fly.text = "-" + staminaC;
                    StaminaUIUpdate();
                    ToolFunc.FlyTo(text_fly, EnterGameSecond);
                    return;
                }
            }
            else
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
            }
            PlayerManager.Instance.playerData.stamina += staminaC;
            StaminaUIUpdate();
        }

        //猜硬币的入口 
        //the start of playing. 猜硬币
        void EnterGameSecond()
        {
            Main.instance.ShowPanelGameVideoPlay(MiniGameType.CoinGame);
            Main.instance.obj_topBar.gameObject.SetActive(false);
        }

        //开始猜骰子
        //start game of 猜骰子
        public void StartGame_Third()
        {
            bool isDown = true;
            if (isDown)
            {
                // Same flow as StartGame_One, using the dice game's cost staminaD and id gameIdD.
                if (PlayerManager.Instance.playerData.stamina >= staminaD)
                {
                    if (CommnSdk.syncPlayerInfo)
                    {
                        PlayerManager playerManager = PlayerManager.Instance;
                        playerManager.netCallback = OnCompleteChangeInfo_Third;
                        Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.StartGame, gameIdD.ToString(), playerManager.updatePlayerInfo);
                    }
                    else
                    {
                    StaminaUIUpdateWithFX();
                    PlayerManager.Instance.playerData.stamina -= staminaD;
                    Debug.Log("开始猜骰子游戏");

                    PlayerManager.Instance.playerData.playerUpdateTime
                        = DateTimeUtils.instance.getCurrentDateTimeLong();

                    Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnCompleteChangeInfo_Third);
                }
                }
                else
                {
                    showNoMoreStamina();
                }
            }
            else
            {
                PopUpManager.instance.ShowPopUp("猜骰子游戏", "立即开始猜骰子游戏", OnClickDownLoad_D, null, false);
            }
        }


        /// <summary>
        /// Unlike the other two server-path completions, this one runs the FX refresh and then a
        /// plain refresh before the fly-to label.
        /// </summary>
        public void OnCompleteChangeInfo_Third()
        {
            StaminaUIUpdateWithFX();
            text_fly.gameObject.SetActive(true);
            text_fly.text = "-" + staminaD;
            StaminaUIUpdate();
            ToolFunc.FlyTo(text_fly, EnterGameThird);
        }

        /// <summary>
        /// Enters the dice game only when header code and resp.data are both 0; any other reply
        /// adds staminaD back, and only a nonzero code shows a warning.
        /// </summary>
        public void OnCompleteChangeInfo_Third(Header header, string s)
        {
            if (header.code == 0)
            {
                ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
                if (resp.data == 0)
                {
                        DateTimeUtils.instance.initDefaultDateTime(header.time);

                        text_fly.gameObject.SetActive(true);
                        text_fly.text = "-" + staminaD;
                        StaminaUIUpdate();
                        ToolFunc.FlyTo(text_fly, EnterGameThird);
                        return;
                    }
                
            }
            else
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
            }
            PlayerManager.Instance.playerData.stamina += staminaD;
            StaminaUIUpdate();
        }

        //猜骰子的入口 
        //the start of playing. 猜骰子
        void EnterGameThird()
        {
            // Opens the video play panel for the dice game and hides the top bar.
            Main.instance.ShowPanelGameVideoPlay(MiniGameType.DiceGame);
            Main.instance.obj_topBar.gameObject.SetActive(false);
        }


        //购买精力value - 确定
        //add stamina of diamond
        public void OnYes()
        {
            // The affordability check uses the price this purchase is charged (the local count below).
            if (PlayerManager.Instance.playerData.diamond >= Config.TaskBuyStaminaUseDiamond * Math.Min(PlayerPrefs.GetInt(Panel_Login.userId + "buyJingli") + 1, 5))
            {
                // Server path: the purchase is requested with SyncPlayerInfo and OnbuyTlSuccess
                // refreshes the bar once updatePlayerInfo has handled the reply.
                if (CommnSdk.syncPlayerInfo)
                {

                    PlayerManager playerManager = PlayerManager.Instance;
                    playerManager.netCallback = OnbuyTlSuccess;
                    Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.stamina, "", playerManager.updatePlayerInfo);

                }
                else
                {
                    //本地记录购买次数
                    //count the purchases locally
                    int buyTimes = PlayerPrefs.GetInt(Panel_Login.userId + "buyJingli") + 1;
                    // The stored per-user count is saved before the clamp, so it keeps rising past
                    // 5 while the price stops growing. For example, a stored count of 6 saves 7
                    // and charges 5 × the unit price.
                    PlayerPrefs.SetInt(Panel_Login.userId + "buyJingli", buyTimes);
                    if (buyTimes >= 5)
                    {
                        buyTimes = 5;
                    }

                    PlayerManager.Instance.playerData.diamond -= Config.TaskBuyStaminaUseDiamond * buyTimes;


                    // A purchase always sets stamina to 100, which the bar draws as full no matter
                    // what the earlier value was.
                    PlayerManager.Instance.playerData.stamina = 100;
                    StaminaUIUpdate();
                    PlayerManager.Instance.playerData.staminaBuyCount--;
                    // Sends the changed player info with no completion callback, so the result of
                    // the request is not checked here.
                    Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
                }
            }
            else
            {
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_DIAMOND);
            }
        }

        void OnbuyTlSuccess()
        {
            StaminaUIUpdate();
        }
        //购买精力value - 取消
        //add stamina of ads 
        public void OnNo()
        {
            // Declining the diamond purchase leads straight to the rewarded video.
            StartPlayVideoAds();
        }


        //初始化进度条文件的数据
        //the init method of download list 
        void InitDownLoadData()
        {
            // Sorts the entries from ToolFunc.InitGameData by exact game name into one array per
            // game. The three checks are separate ifs and entries with other names are dropped.
            NewGameData[] tempNewGameData = ToolFunc.InitGameData();
            List<NewGameData> listJ = new List<NewGameData>();
            List<NewGameData> listCoin = new List<NewGameData>();
            List<NewGameData> listDice = new List<NewGameData>();

            if (tempNewGameData != null && tempNewGameData.Length > 0)
            {
                for (int i = 0; i < tempNewGameData.Length; i++)
                {
                    if (tempNewGameData[i].name == "猜拳")
                    {
                        listJ.Add(tempNewGameData[i]);
                    }
                    if (tempNewGameData[i].name == "猜硬币")
                    {
                        listCoin.Add(tempNewGameData[i]);
                    }
                    if (tempNewGameData[i].name == "猜骰子")
                    {
                        listDice.Add(tempNewGameData[i]);
                    }
                }
            }
            newGameData_JDSTBu = listJ.ToArray();
            newGameData_Coin = listCoin.ToArray();
            newGameData_Dice = listDice.ToArray();
        }

        /**


        下载方法


        **/

        //通用进度条方法
        //the init method of progress
        void OnDown(string _s, float _f)
        {
        }


        /**


        石头剪刀布


        **/


        //一个文件下载完毕 - 石头剪刀布
        //the call back of every download file complete. - Rock scissors found
        void OnDownOneComplete_J()
        {
            // Progress is index / (max − 1), so the first file gives 0% and the last gives 100%;
            // for example, with 28 files, index 27 gives 27 / 27 = 100% and index 9 gives 9 / 27 ≈
            // 33%.
            Debug.Log("文件：" + downFileList_JDSTBu[downIndex_JDSTBu].downFileName + "已下载完毕" + downIndex_JDSTBu * 1.0f / (downMaxIndex_JDSTBu - 1));
            Image_j.fillAmount = downIndex_JDSTBu * 1.0f / (downMaxIndex_JDSTBu - 1);

            text_j.text = (downIndex_JDSTBu * 1.0f / (downMaxIndex_JDSTBu - 1)).ToString("0%");


            //某个文件下载完毕
            //genter one file from the download list
            downFileList_JDSTBu[downIndex_JDSTBu].isDown = true;


            // Reaching the last index means every file has finished: the button comes back, the
            // progress image hides, and an analytics event is logged.
            if (downIndex_JDSTBu == downMaxIndex_JDSTBu - 1)
            {
                Debug.Log("剪刀石头布全部下载完毕");
                CommnSdk.instance.OnTDEvent("剪刀石头布全部下载完毕", null);

                btn_j.gameObject.SetActive(true);
                Image_j.gameObject.SetActive(false);
            }
        }
        /**


    猜硬币


        **/
        //一个文件下载完毕 - 猜硬币
        //the call back of every download file complete. - 猜硬币
        void OnDownOneComplete_Coin()
        {
            Debug.Log("文件：" + downFileList_Coin[downIndex_Coin].downFileName + "已下载完毕");
            // Same progress formula as the rock-paper-scissors handler, e.g. 16 files put index 5
            // at 5 / 15 ≈ 33%.
            Image_c.fillAmount = downIndex_Coin * 1.0f / (downMaxIndex_Coin - 1);

            text_c.text = (downIndex_Coin * 1.0f / (downMaxIndex_Coin - 1)).ToString("0%");


            //某个文件下载完毕
            //genter one file from the download list
            downFileList_Coin[downIndex_Coin].isDown = true;


            // After the last coin file finishes, the button is shown again and the progress image
            // is hidden.
            if (downIndex_Coin == downMaxIndex_Coin - 1)
            {
                Debug.Log("硬币视频全部下载完毕");
                CommnSdk.instance.OnTDEvent("硬币视频全部下载完毕", null);
                btn_c.gameObject.SetActive(true);
                Image_c.gameObject.SetActive(false);
            }
        }

        /**


    骰子


        **/
        void OnDownOneComplete_Dice()
        {
            // Same progress formula and completion handling as the other two games, applied to the
            // dice list.
            Debug.Log("文件：" + downFileList_Dice[downIndex_Dice].downFileName + "已下载完毕");
            Image_d.fillAmount = downIndex_Dice * 1.0f / (downMaxIndex_Dice - 1);

            text_d.text = (downIndex_Dice * 1.0f / (downMaxIndex_Dice - 1)).ToString("0%");


            //某个文件下载完毕
            //genter one file from the download list
            downFileList_Dice[downIndex_Dice].isDown = true;


            if (downIndex_Dice == downMaxIndex_Dice - 1)
            {
                Debug.Log("骰子视频全部下载完毕");
                CommnSdk.instance.OnTDEvent("骰子视频全部下载完毕", null);

                btn_d.gameObject.SetActive(true);
                Image_d.gameObject.SetActive(false);
            }
        }

        /**


        公共方法


        **/


        /**

   获得该类型当前所有需要下载的文件名列表

        **/

        //初始化所有的下载文件的url - 石头剪刀布方法
        //the url of data list. adding "start" - Rock scissors found
        //then win, lose and draw clips (3 each) of every type
        public List<string> InitAllUrl_JDSTBu(NewGameData[] ngdList)
        {
            // The names come out in a fixed order: "start" first, then for each entry win, win2,
            // win3, lose, lose2, lose3, draw, draw2, draw3. The download index follows this order.
            List<string> url = new List<string>();
            url.Add("start");

            // Only entries of type 0, 1 or 2 add names; for example, three entries of those types
            // give 1 + 3 × 9 = 28 names. Other types add nothing. The result always holds at least
            // "start", so index 0 exists.
            if (ngdList != null && ngdList.Length > 0)
            {
                for (int i = 0; i < ngdList.Length; i++)
                {
                    if (ngdList[i].type == 0)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);


                        url.Add(ngdList[i].draw);
                        url.Add(ngdList[i].draw2);
                        url.Add(ngdList[i].draw3);
                    }

                    if (ngdList[i].type == 1)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);


                        url.Add(ngdList[i].draw);
                        url.Add(ngdList[i].draw2);
                        url.Add(ngdList[i].draw3);
                    }

                    if (ngdList[i].type == 2)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);


                        url.Add(ngdList[i].draw);
                        url.Add(ngdList[i].draw2);
                        url.Add(ngdList[i].draw3);
                    }
                }
            }

            return url;
        }
        //初始化所有的下载文件的url - 猜硬币方法
        //like this,the url of data list. adding "start" - 猜硬币
        //add a "start"
        public List<string> InitAllUrl_Coin(NewGameData[] ngdList)
        {
            // Four fixed names come first, then six per entry of type 0 or 1 (three win, then
            // three lose); for example, two such entries give 4 + 12 = 16 names.
            List<string> url = new List<string>();
            url.Add("start");
            url.Add("rotate");
            url.Add("fan");
            url.Add("zheng");

            if (ngdList != null && ngdList.Length > 0)
            {
                for (int i = 0; i < ngdList.Length; i++)
                {
                    if (ngdList[i].type == 0)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);
                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);
                    }
                    if (ngdList[i].type == 1)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);
                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);
                    }
                }
            }
            return url;
        }

        //骰子
        //like this,the url of data list. adding "start" - 猜骰子
        //add a "start" 
        public List<string> InitAllUrl_Dice(NewGameData[] ngdList)
        {
            // Seven fixed names come first, then six per entry whose type is 1 to 6; for example,
            // six such entries give 7 + 36 = 43 names. Entries of type 0 or any other value add
            // nothing.
            List<string> url = new List<string>();
            url.Add("start");
            url.Add("point1");
            url.Add("point2");
            url.Add("point3");
            url.Add("point4");
            url.Add("point5");
            url.Add("point6");


            if (ngdList != null && ngdList.Length > 0)
            {
                for (int i = 0; i < ngdList.Length; i++)
                {

                    if (ngdList[i].type == 1)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);
                    }

                    if (ngdList[i].type == 2)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);

                    }

                    if (ngdList[i].type == 3)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);

                    }

                    if (ngdList[i].type == 4)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);

                    }

                    if (ngdList[i].type == 5)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);

                    }

                    if (ngdList[i].type == 6)
                    {
                        url.Add(ngdList[i].win);
                        url.Add(ngdList[i].win2);
                        url.Add(ngdList[i].win3);

                        url.Add(ngdList[i].lose);
                        url.Add(ngdList[i].lose2);
                        url.Add(ngdList[i].lose3);
                    }
                }
            }
            return url;
        }


        /// <summary>
        /// Polls every frame to chain downloads. For each game it starts the next file only when
        /// the current one is marked done and it is not the last; the index is raised before
        /// InitDown, so the completion handler reads the file that just started.
        /// </summary>
        void Update()
        {

            //添加自动下载方法 石头剪刀布
            //上个文件下载完毕，并且没下载完... 则下载下一个文件
            //Added auto download method - Rock scissors found 
            //the former file is done, and there are continue to download more
            if (downIndex_JDSTBu < downMaxIndex_JDSTBu - 1)
            {
                // Before any download has been clicked, downMaxIndex is 0 and the check 0 < −1
                // fails, so the list, which is still unset, is never touched.
                if (downFileList_JDSTBu[downIndex_JDSTBu].isDown)
                {
                    downIndex_JDSTBu++;
                    DownManager.instance.InitDown(downFileList_JDSTBu[downIndex_JDSTBu].downUrl,
                        downFileList_JDSTBu[downIndex_JDSTBu].downFolder,
                        downFileList_JDSTBu[downIndex_JDSTBu].downFileName,
                        OnDown, OnDownOneComplete_J, false);
                }

            }

            //添加自动下载方法 猜硬币
            //上个文件下载完毕，并且没下载完... 则下载下一个文件
            //Added auto download method - 猜硬币 
            //the former file is done, and there are continue to download more
            if (downIndex_Coin < downMaxIndex_Coin - 1)
            {
                if (downFileList_Coin[downIndex_Coin].isDown)
                {
                    downIndex_Coin++;
                    DownManager.instance.InitDown(downFileList_Coin[downIndex_Coin].downUrl,
                        downFileList_Coin[downIndex_Coin].downFolder,
                        downFileList_Coin[downIndex_Coin].downFileName,
                        OnDown, OnDownOneComplete_Coin, false);
                }

            }

            // Dice chaining works like the other two, except that InitDown gets true as its last
            // argument here while the click handler and the other games pass false.
            if (downIndex_Dice < downMaxIndex_Dice - 1)
            {
                if (downFileList_Dice[downIndex_Dice].isDown)
                {
                    downIndex_Dice++;
                    DownManager.instance.InitDown(downFileList_Dice[downIndex_Dice].downUrl,
                        downFileList_Dice[downIndex_Dice].downFolder,
                        downFileList_Dice[downIndex_Dice].downFileName,
                        OnDown, OnDownOneComplete_Dice, true);
                }

            }
        }


        /// <summary>
        /// Builds one DownFile per name in list order. All of them share Config.downLoadURL and the
        /// given folder, and each gets ".mp4" appended and isDown false. A null or empty name list
        /// gives an empty result.
        /// </summary>
        List<DownFile> InitDownFileList(List<string> fileName, string folder)  //文件夹在persistenDataPath下的文件路径
        {
            List<DownFile> df = new List<DownFile>();
            if (fileName != null && fileName.Count > 0)
            {
                for (int i = 0; i < fileName.Count; i++)
                {
                    DownFile temp = new DownFile();
                    temp.downIndex = i;
                    //下载
                    //the download
                    temp.downUrl = Config.downLoadURL;

                    //下载文件夹
                    //the download folder
                    temp.downFolder = folder;

                    //下载的文件名称
                    //the name of the file to download
                    temp.downFileName = fileName[i] + ".mp4";

                    temp.isDown = false;
                    df.Add(temp);
                }
            }

            return df;
        }

        //检测是否下载了所有这个游戏的视频列表
        //Check whether all the video lists of this game have been downloaded
        bool IsExistAllVideo(List<string> fileName, string _folder)
        {
            // The folder strings begin with "/" (e.g. "/game/finger"), so the path becomes
            // persistentDataPath + "/game/finger/start.mp4".
            string localpath = string.Empty;
            if (fileName != null && fileName.Count > 0)
            {
                for (int i = 0; i < fileName.Count; i++)
                {
                    localpath = Application.persistentDataPath + _folder + "/" + fileName[i] + ".mp4";

                    //只有一个 不存在 则都不存在拿 ~
                    //just one of the file data isnt exists, the all is not exists
                    if (!System.IO.File.Exists(localpath))
                    {
                        return false;
                    }
                }
            }

            // Also returns true for a null or empty name list, since there is nothing to check.
            return true;
        }


        //得到不存在的视频文件名称列表
        //Get a list of names of nonexistent video files
        public List<string> UnExistVideoList(List<string> fileName, string _folder)
        {
            // Returns the names whose .mp4 is missing in the same order as the input, without the
            // extension, and builds the paths the same way as IsExistAllVideo.
            List<string> list = new List<string>();//存放的是改游戏没有下载的视频文件名

            string localpath = string.Empty;
            if (fileName != null && fileName.Count > 0)
            {
                for (int i = 0; i < fileName.Count; i++)
                {
                    localpath = Application.persistentDataPath  +_folder + "/" + fileName[i] + ".mp4";

                    //视频文件不存在
                    //this video file is not exists.
                    if (!System.IO.File.Exists(localpath))
                    {
                        list.Add(fileName[i]);
                    }
                }
            }

            return list;
        }


        //下载按钮响应事件 - 石头剪刀布
        //download btn - Rock scissors found
        void OnClickDownLoad_J()
        {
            // The progress image replaces this game's button, and the other two games are put back
            // to showing their buttons.
            btn_j.gameObject.SetActive(false);
            Image_j.gameObject.SetActive(true);


           //点击开始下载之后，其他两个游戏的状态都刷新下
           btn_c.gameObject.SetActive(true);
            Image_c.gameObject.SetActive(false);
            btn_d.gameObject.SetActive(true);
            Image_d.gameObject.SetActive(false);
            /** 
             *遍历list数据初始化 - 石头剪刀布
             */
            List<string> list = InitAllUrl_JDSTBu(newGameData_JDSTBu);
            //所有需要下载的数据量 - 石头剪刀布
            downMaxIndex_JDSTBu = list.Count;
            downFileList_JDSTBu = InitDownFileList(list, "/game/finger");


            // The first file is started at whatever downIndex_JDSTBu holds, which Init sets to 0;
            // Update then chains the rest.
            DownManager.instance.InitDown(downFileList_JDSTBu[downIndex_JDSTBu].downUrl,
                        downFileList_JDSTBu[downIndex_JDSTBu].downFolder,
                        downFileList_JDSTBu[downIndex_JDSTBu].downFileName,
                        OnDown, OnDownOneComplete_J, false);
        }



        //下载按钮响应事件 - 猜硬币
        //download btn - 猜硬币
        void OnClickDownLoad_C()
        {
            btn_c.gameObject.SetActive(false);
            Image_c.gameObject.SetActive(true);


            //点击开始下载之后，其他两个游戏的状态都刷新下
            btn_j.gameObject.SetActive(true);
            Image_j.gameObject.SetActive(false);
            btn_d.gameObject.SetActive(true);
            Image_d.gameObject.SetActive(false);



            /** 
             *遍历list数据初始化
             */
            List<string> list = InitAllUrl_Coin(newGameData_Coin);
            //所有需要下载的数据量
            downMaxIndex_Coin = list.Count;
            // Coin clips are stored under persistentDataPath + "/game/coin"; GetFileSizeByWeb
            // checks the same folder.
            downFileList_Coin = InitDownFileList(list, "/game/coin");


            DownManager.instance.InitDown(downFileList_Coin[downIndex_Coin].downUrl,
                   downFileList_Coin[downIndex_Coin].downFolder,
                   downFileList_Coin[downIndex_Coin].downFileName,
                   OnDown, OnDownOneComplete_Coin, false);
        }

        //下载按钮响应事件 - 骰子
        void OnClickDownLoad_D()
        {
            btn_d.gameObject.SetActive(false);
            Image_d.gameObject.SetActive(true);

            //点击开始下载之后，其他两个游戏的状态都刷新下
            btn_j.gameObject.SetActive(true);
            Image_j.gameObject.SetActive(false);
            btn_c.gameObject.SetActive(true);
            Image_c.gameObject.SetActive(false);
            /** 
             *遍历list数据初始化
             */
            List<string> list = InitAllUrl_Dice(newGameData_Dice);
            //所有需要下载的数据量
            downMaxIndex_Dice = list.Count;
            // Dice clips are stored under persistentDataPath + "/game/dice"; GetFileSizeByWeb
            // checks the same folder.
            downFileList_Dice = InitDownFileList(list, "/game/dice");


            DownManager.instance.InitDown(downFileList_Dice[downIndex_Dice].downUrl, 
                downFileList_Dice[downIndex_Dice].downFolder,
                       downFileList_Dice[downIndex_Dice].downFileName,
                       OnDown, OnDownOneComplete_Dice, false);
        }

        //计算文件的大小
        //get file size
        public float GetFileSizeByWeb(int gameType)
        {
            // Estimates the size by counting local files only: the number of missing clips times a
            // per-game size from Config. For example, 5 missing finger clips give 5 ×
            // Config.GameVideoSize_finger. An unknown gameType returns 0.
            float result = 0;

            switch (gameType)
            {
                //石头剪刀布
                //rock scissors found
                case (int)MiniGameType.JDSTBuGame: // 0

                    //直接下全部没下载的数据
                    //just download all data of the file has not been downloaded
                    List<string> jdstbu_list_total = InitAllUrl_JDSTBu(newGameData_JDSTBu);
                    // Checks the same folder as OnClickDownLoad_J, so the estimate covers exactly
                    // the files that download would write.
                    List<string> jdstbu_list = UnExistVideoList(jdstbu_list_total, "/game/finger");
                    result = jdstbu_list.Count * Config.GameVideoSize_finger;
                    break;

                //硬币
                //coin
                case (int)MiniGameType.CoinGame: // 1
                                                 //直接下全部没下载的数据
                    List<string> c_list_total = InitAllUrl_Coin(newGameData_Coin);
                    List<string> c_list = UnExistVideoList(c_list_total, "/game/coin");
                    result = c_list.Count * Config.GameVideoSize_coin;
                    break;

                //骰子
                //dice
                case (int)MiniGameType.DiceGame: // 2
                                                 //直接下全部没下载的数据
                    List<string> d_list_total = InitAllUrl_Dice(newGameData_Dice);
                    List<string> d_list = UnExistVideoList(d_list_total, "/game/dice");
                    result = d_list.Count * Config.GameVideoSize_dice;
                    break;
                default:
                    break;
            }
            return result;
        }
        
        

        //点击添加精力
        //add stamina.
        public  void OnClick_jingli()
        {
            Debug.Log("onclick_jingli");
            tips_jingli.SetActive(true);
            // Invoke finds the method by its string name, so renaming hideJingLi would stop the
            // tip from hiding; the tip disappears 2 seconds of scaled time after the click.
            Invoke("hideJingLi", 2.0f);
        }

        void hideJingLi()
        {
            tips_jingli.SetActive(false);
        }
    }
