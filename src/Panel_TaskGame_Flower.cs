/*
 * Runs a timed tap-counting mini game. Each round gives buttons A, B and C a random number of
 * required taps, finishing all three scores a point, and ten points within 40 seconds win. Init
 * resets the panel and shows the guide, and ClickGuide draws the first round and starts a 4-second
 * ready countdown, after which Update runs the play timer. The tap handlers fill item images,
 * score rounds and start the win popup, while a tap on an exhausted button redraws the round and
 * costs two seconds; Update starts the lose popup when time runs out. The popup buttons call OnYes
 * or OnNo, which either sync with the server or add the reward locally, and the callbacks then
 * close the panel and play the top bar reward effects, or take a local reward back when the save
 * fails.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Panel_TaskGame_Flower: MonoBehaviour {

    // 时间相关
    private float timeSpend;
    /// <summary>
    /// Length of the play phase in seconds, and also the divisor for the time slider, so 20 seconds
    /// left shows the slider at 0.5.
    /// </summary>
    private const float TIME_ALL = 40f;
    /// <summary>
    /// Seconds the ready countdown runs before play starts, while the ready animation is shown.
    /// </summary>
    private const float TIME_READY = 4f;
    // 游戏状态
    private int gameState;
    /// <summary>
    /// The guide state also serves as the idle state after a loss; Update has no case for it, so
    /// nothing runs per frame while it is set.
    /// </summary>
    private const int GAME_ST_Guide = -1;
    private const int GAME_ST_READY_GO = 0;
    private const int GAME_ST_PLAY = 1;
    private const int GAME_ST_Win = 2;
    private const int GAME_ST_Lose = 3;

    /// <summary>
    /// Taps still needed on each button this round, counted down by the click handlers; the round
    /// is complete when all three reach zero.
    /// </summary>
    private int NeedClickNum_A;
    private int NeedClickNum_B;
    private int NeedClickNum_C;

    /// <summary>
    /// Starting counts of the round. TempNum minus the remaining count gives the index of the next
    /// item image, so with 3 needed the taps light images 0, 1 and 2.
    /// </summary>
    private int TempNum_A;
    private int TempNum_B;
    private int TempNum_C;

    private int Score;

    /// <summary>
    /// Delay in seconds before the next round is drawn after one is completed.
    /// </summary>
    private const float waitSecond = 0.4f;

    public Animator anim_ready;

    private NewTaskInfo taskInfo;
    private int RewardCoin;
    private int RewardShuxing;

    public Image[] Image_ItemsBg_A;
    public Image[] Image_ItemsBg_B;
    public Image[] Image_ItemsBg_C;
    public Image[] Image_Items_A;
    public Image[] Image_Items_B;
    public Image[] Image_Items_C;

    public Text text_Score;
    public Text text_Time;
    public Slider slider_time;
    public Slider slider_Score;
    public Image image_Block;


    public Image image_FXBlock;
    public GameObject FX_TimeOut;

    public GameObject Fill;

    /// <summary>
    /// True lets the play countdown run; the right and wrong effects set it false for their
    /// duration, so those seconds are not charged.
    /// </summary>
    private bool isTimePause = true;

    public ParticleSystem ps_Right;
    public ParticleSystem ps_Wrong;

    public GameObject guide;
    public Panel_PopUpTask task;

    void Start() {
    }

    void Update() {
        switch (gameState) {
            case GAME_ST_READY_GO:
                timeSpend -= Time.deltaTime;
                button_Finish.gameObject.SetActive(false);
                if (timeSpend <= 0) {
                    gameState = GAME_ST_PLAY;
                    anim_ready.gameObject.SetActive(false);
                    timeSpend = TIME_ALL;
                }
                break;
            case GAME_ST_PLAY:
                // Runs once per Init. If the finish package is not owned, the game is paused with
                // timeScale 0 and its offer popup is shown; Time.deltaTime is then zero, so the
                // countdown stays frozen until the time scale is restored.
                if (isShowFinishPackage == false) {

                    isShowFinishPackage = true;

                    if (PlayerManager.Instance.playerData.finish_Package == 0) {

                        Time.timeScale = 0;
                        PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);

                    }
                }
                // Reapplied every frame of play: the finish button becomes usable and the block
                // image that covered the board is removed.
                button_Finish.gameObject.SetActive(true);
                image_Block.gameObject.SetActive(false);

                // While an effect is playing, the rest of this case is skipped, so neither the
                // timer nor the low-time warning updates.
                if (isTimePause == false) return;

                timeSpend -= Time.deltaTime;
                // A wrong-tap penalty can push the time below zero between frames; that is caught
                // here on the next frame as a loss.
                if (timeSpend <= 0) {
                    gameState = GAME_ST_Lose;
                    text_Time.text = "时间到";
                    slider_time.value = 0f;
                } else {
                    // The int cast truncates, so 9.7 seconds shows as "9秒".
                    text_Time.text = ((int)timeSpend) + "秒";
                    slider_time.value = timeSpend / TIME_ALL;

                    // Under ten seconds the time-out effect, fill animation and warning dialogue
                    // are switched on, repeated every frame.
                    if (timeSpend <= 10) {

                        FX_TimeOut.SetActive(true);

                        Fill.GetComponent<Animator>().enabled = true;

                        smallDuiHuaControl.ShowTimeLess();

                    }
                }

                break;
            // The win state is left as is; the warning effects are turned off every frame while
            // ShowWin's popup is up.
            case GAME_ST_Win:
                FX_TimeOut.SetActive(false);
                Fill.GetComponent<Animator>().enabled = false;

                smallDuiHuaControl.HideTimeLess();
                
                break;
            case GAME_ST_Lose:
                FX_TimeOut.SetActive(false);
                Fill.GetComponent<Animator>().enabled = false;

                smallDuiHuaControl.HideTimeLess();

                StartCoroutine(ShowLose());
                // Moving to the guide state right away makes sure ShowLose is started only once.
                gameState = GAME_ST_Guide;
                break;

        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(NewTaskInfo nti) {

        isWin = false;

        isShowFinishPackage = false;
        isTimePause = true;

        // The first round is not drawn here; that happens in ClickGuide once the guide is
        // dismissed.
        gameState = GAME_ST_Guide;
        RewardCoin = 0;
        RewardShuxing = 0;
        task.gameObject.SetActive(false);

        Score = 0;
        text_Score.text = Score + "/10";
        slider_time.value = 1f;
        text_Time.text = TIME_ALL + "秒";
        slider_Score.value = 0f;
        Fill.GetComponent<Animator>().enabled = false;
        Fill.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

        taskInfo = nti;

        anim_ready.transform.gameObject.SetActive(false);
        // The block image stays visible until the first play frame hides it.
        image_Block.gameObject.SetActive(true);
        image_FXBlock.gameObject.SetActive(false);
        FX_TimeOut.SetActive(false);
        ShowGuide();
    }

    public void ShowGuide() {
        guide.SetActive(true);
        guide.GetComponent<TaskGuideScript>().ShowGuide1();


    }

    public void ClickGuide() {

        guide.SetActive(false);
        timeSpend = TIME_READY;
        gameState = GAME_ST_READY_GO;

        // Drawing the round now lets the backgrounds show behind the ready animation before play
        // begins.
        InitNeedClickNum();
        anim_ready.transform.gameObject.SetActive(true);
        // Rebind resets the animator so the ready animation starts from its beginning each time.
        anim_ready.Rebind();

    }

    IEnumerator ShowWin() {

        isWin = true;

        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN, false);

        // WaitForSeconds uses scaled time, so with timeScale at 0 the popup does not appear until
        // time runs again.
        yield return new WaitForSeconds(0.5f);

        task.gameObject.SetActive(true);
        // The win popup offers the task's full knowledge and gold; its yes button claims them
        // through OnYes and its no button closes through OnClose.
        task.Init(0, taskInfo, "任务完成", 2, taskInfo.knowledge, taskInfo.addgold, true, new Panel_PopUpTask.OnYes(OnYes), new Panel_PopUpTask.OnNo(OnClose));

    }
    IEnumerator ShowLose() {

        isWin = false;

        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN, false);

        yield return new WaitForSeconds(0.5f);

        task.gameObject.SetActive(true);
        // The lose popup offers half of each reward by integer division, so 25 gold becomes 12,
        // and its yes button claims through OnNo.
        task.Init(0, taskInfo, "任务失败", 2, taskInfo.knowledge / 2, taskInfo.addgold / 2, false, new Panel_PopUpTask.OnYes(OnNo), new Panel_PopUpTask.OnNo(OnClose));

    }

    public void OnYes() {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        // With sync on, the server gets the task id with "|0" and the reply reaches the
        // parameterless OnTouchGameComplete through netCallback. Otherwise the reward is added
        // locally and kept in RewardCoin and RewardShuxing, so the failure branch of the callback
        // can subtract it again.
        if (CommnSdk.syncPlayerInfo) {
            PlayerManager.Instance.netCallback = OnTouchGameComplete;
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.taskcleanroom, taskInfo.id + "|0", PlayerManager.Instance.updatePlayerInfo);
        } else {
            PlayerManager.Instance.SelfInfo.money += taskInfo.addgold;
            PlayerManager.Instance.playerData.knowledge += taskInfo.knowledge;
            RewardCoin = taskInfo.addgold;
            RewardShuxing = taskInfo.knowledge;
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
        }
    }
    public void OnNo() {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        if (CommnSdk.syncPlayerInfo) {
            PlayerManager.Instance.netCallback = OnTouchGameCompleteNo;
            // Same as OnYes, but sends "|-1" and routes the reply to OnTouchGameCompleteNo.
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.taskcleanroom, taskInfo.id + "|-1", PlayerManager.Instance.updatePlayerInfo);
        } else {
            // Integer halving, matching the amounts shown in the lose popup.
            PlayerManager.Instance.SelfInfo.money += taskInfo.addgold / 2;
            PlayerManager.Instance.playerData.knowledge += taskInfo.knowledge / 2;
            RewardCoin = taskInfo.addgold / 2;
            RewardShuxing = taskInfo.knowledge / 2;
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
        }
    }

    void OnTouchGameComplete() {
        // Set from taskInfo here because the sync path of OnYes never fills these fields before
        // the effects read them.
        RewardCoin = taskInfo.addgold;
        RewardShuxing = taskInfo.knowledge;
        OnClose();
        Main.instance.obj_topBar.gameObject.SetActive(true);
        Main.instance.ShowPanelNewTask();
        Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
        Main.instance.obj_topBar.ShowKnowledgeEffect(RewardShuxing);

    }

    void OnTouchGameCompleteNo() {
        // Half amounts, matching OnNo's request to the server.
        RewardCoin = taskInfo.addgold / 2;
        RewardShuxing = taskInfo.knowledge / 2;
        OnClose();
        Main.instance.obj_topBar.gameObject.SetActive(true);
        Main.instance.ShowPanelNewTask();
        Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
        Main.instance.obj_topBar.ShowKnowledgeEffect(RewardShuxing);
    }

    /// <summary>
    /// The panel closes and effects play only when the header is OK and resp.data is 0. In any
    /// other case the panel stays open, the reward added for the save is taken back, and the result
    /// and a warning are shown.
    /// </summary>
    void OnTouchGameComplete(Header header, string s) {
        if (header.code == Code.OK) {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0) {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                OnClose();
                Main.instance.obj_topBar.gameObject.SetActive(true);
                Main.instance.ShowPanelNewTask();
                Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
                Main.instance.obj_topBar.ShowKnowledgeEffect(RewardShuxing);
                return;
            }
        }
        // These are the amounts OnYes or OnNo stored when they added the reward locally, so the
        // subtraction undoes exactly that addition.
        PlayerManager.Instance.SelfInfo.money -= RewardCoin;
        PlayerManager.Instance.playerData.knowledge -= RewardShuxing;
        task.gameObject.SetActive(true);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
    }

    public void OnClose() {

        // The interstitial ad is requested before the panel hides.
        AdsManager.instance.showInsertAds_TaskResult();

        gameObject.SetActive(false);
        Main.instance.obj_topBar.Move_Out();
    }


    public void OnClick_Back() {
        // Hides the panel without the ad or the top bar change that OnClose makes.
        gameObject.SetActive(false);
    }


    private void InitNeedClickNum() {
        // Random.Range with ints excludes the upper bound, giving 1 to 4, which matches the four
        // item slots per button.
        NeedClickNum_A = Random.Range(1, 5);
        NeedClickNum_B = Random.Range(1, 5);
        NeedClickNum_C = Random.Range(1, 5);

        TempNum_A = NeedClickNum_A;
        TempNum_B = NeedClickNum_B;
        TempNum_C = NeedClickNum_C;


        // The sum can be 3 to 12, but only 4 to 10 is kept. For example 4, 4, 3 sums to 11 and is
        // redrawn by recursion; 5 of the 64 combinations are rejected, so the recursion stays
        // shallow.
        if ((NeedClickNum_A + NeedClickNum_B + NeedClickNum_C) >= 4 && (NeedClickNum_A + NeedClickNum_B + NeedClickNum_C) <= 10) {
            Debug.Log("NeedClickNum_A:" + NeedClickNum_A + "NeedClickNum_B:" + NeedClickNum_B + "NeedClickNum_C:" + NeedClickNum_C);

            // Shows the backgrounds for the new counts and clears the items lit in the previous
            // round.
            InitImageItemBg();
            RemoveAllItemImage();
        } else {
            InitNeedClickNum();

        }
    }

    IEnumerator InitNeedClickNumWaitSecond() {

        yield return new WaitForSeconds(waitSecond);

        InitNeedClickNum();
    }

    public void Click_Button_A() {
        if (NeedClickNum_A != 0) {

            // With TempNum_A 3 and 3 taps left, this lights image 0; the next tap lights image 1.
            Image_Items_A[TempNum_A - NeedClickNum_A].gameObject.SetActive(true);

            // Each item image needs a ParticleSystem on the first child of its first child.
            Image_Items_A[TempNum_A - NeedClickNum_A].gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<ParticleSystem>().Play();

            // A short pop: the scale grows to 1.2 over 0.2 seconds, then returns to 1 over 0.1
            // seconds.
            Sequence s = DOTween.Sequence();
            s.Append(Image_Items_A[TempNum_A - NeedClickNum_A].gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
            s.Append(Image_Items_A[TempNum_A - NeedClickNum_A].gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));

            NeedClickNum_A--;
            Debug.Log("NeedClickNum_A:" + NeedClickNum_A);
            // The tap that brings the last of the three counts to zero completes the round.
            if ((NeedClickNum_A + NeedClickNum_B + NeedClickNum_C) == 0) {
                Score += 1;
                text_Score.text = Score + "/10";


                if (Score != 10) {
                    // A score of 3 puts the score slider at 0.3.
                    slider_Score.value = Score * 1f / 10f;
                    ShowRightFX();
                    StartCoroutine(InitNeedClickNumWaitSecond());
                } else {
                    slider_Score.value = 1f;
                    // Setting the win state lets Update turn off the low-time effects while
                    // ShowWin opens the popup.
                    gameState = GAME_ST_Win;
                    StartCoroutine(ShowWin());
                }


            }

        } else {
            // A tap on a button with no taps left drops the current round, draws a new one and
            // costs two seconds.
            InitNeedClickNum();
            ClickShowWrong();
        }
    }

    public void Click_Button_B() {
        if (NeedClickNum_B != 0) {

            // Same steps as Click_Button_A, applied to the B counts and arrays.
            Image_Items_B[TempNum_B - NeedClickNum_B].gameObject.SetActive(true);
            Image_Items_B[TempNum_B - NeedClickNum_B].gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<ParticleSystem>().Play();

            Sequence s = DOTween.Sequence();
            s.Append(Image_Items_B[TempNum_B - NeedClickNum_B].gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
            s.Append(Image_Items_B[TempNum_B - NeedClickNum_B].gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));

            NeedClickNum_B--;
            Debug.Log("NeedClickNum_B:" + NeedClickNum_B);
            if ((NeedClickNum_A + NeedClickNum_B + NeedClickNum_C) == 0) {
                Score += 1;
                text_Score.text = Score + "/10";
                if (Score != 10) {
                    slider_Score.value = Score * 1f / 10f;
                    ShowRightFX();
                    StartCoroutine(InitNeedClickNumWaitSecond());
                } else {
                    slider_Score.value = 1f;
                    gameState = GAME_ST_Win;
                    StartCoroutine(ShowWin());
                }
            }

        } else {
            InitNeedClickNum();
            ClickShowWrong();
        }
    }

    public void Click_Button_C() {
        if (NeedClickNum_C != 0) {

            // Same steps as Click_Button_A, applied to the C counts and arrays.
            Image_Items_C[TempNum_C - NeedClickNum_C].gameObject.SetActive(true);
            Image_Items_C[TempNum_C - NeedClickNum_C].gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<ParticleSystem>().Play();

            Sequence s = DOTween.Sequence();
            s.Append(Image_Items_C[TempNum_C - NeedClickNum_C].gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
            s.Append(Image_Items_C[TempNum_C - NeedClickNum_C].gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));

            NeedClickNum_C--;
            Debug.Log("NeedClickNum_C:" + NeedClickNum_C);
            if ((NeedClickNum_A + NeedClickNum_B + NeedClickNum_C) == 0) {
                Score += 1;
                text_Score.text = Score + "/10";
                if (Score != 10) {
                    slider_Score.value = Score * 1f / 10f;
                    ShowRightFX();
                    StartCoroutine(InitNeedClickNumWaitSecond());
                } else {
                    slider_Score.value = 1f;
                    gameState = GAME_ST_Win;
                    StartCoroutine(ShowWin());
                }
            }

        } else {
            InitNeedClickNum();
            ClickShowWrong();
        }
    }

    private void ClickShowWrong() {
        // The floating "-2" matches the two seconds taken from the timer.
        text_fly.text = "-2";
        ToolFunc.FlyTo(text_fly);
        timeSpend -= 2f;

        ShowWrongFX();

    }

    private void ShowRightFX() {

        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_RIGHT, false);

        isTimePause = false;
        // Turning the object off and then on restarts the effect even if it is still playing from
        // an earlier tap.
        ps_Right.gameObject.SetActive(false);
        ps_Right.gameObject.SetActive(true);
        ps_Right.Play();

        smallDuiHuaControl.ShowRight();

        // The countdown stays paused for as long as ToolFunc reports the effect lasts.
        float time = ToolFunc.ParticleSystemLength(ps_Right.transform);

        StartCoroutine(ChangeTimePause(time));
    }

    private void ShowWrongFX() {

        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WRONG, false);

        isTimePause = false;
        ps_Wrong.gameObject.SetActive(false);
        ps_Wrong.gameObject.SetActive(true);

        ps_Wrong.Play();

        smallDuiHuaControl.ShowWrong();

        float time = ToolFunc.ParticleSystemLength(ps_Wrong.transform);
        StartCoroutine(ChangeTimePause(time));
    }

    IEnumerator ChangeTimePause(float time) {

        // The effect block is shown for the effect's duration, and the countdown resumes when it
        // is hidden again.
        image_FXBlock.gameObject.SetActive(true);

        yield return new WaitForSeconds(time);

        image_FXBlock.gameObject.SetActive(false);
        isTimePause = true;

    }


    private void InitImageItemBg() {

        // Each background array needs at least four entries. All four are hidden first, then the
        // first N are shown, so a count of 2 shows backgrounds 0 and 1.
        for (int i = 0; i < 4; i++) {
            Image_ItemsBg_A[i].gameObject.SetActive(false);
            Image_ItemsBg_B[i].gameObject.SetActive(false);
            Image_ItemsBg_C[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < 4; i++) {
            if (i < NeedClickNum_A) {
                Image_ItemsBg_A[i].gameObject.SetActive(true);

            }
            if (i < NeedClickNum_B) {
                Image_ItemsBg_B[i].gameObject.SetActive(true);
            }
            if (i < NeedClickNum_C) {
                Image_ItemsBg_C[i].gameObject.SetActive(true);
            }

        }

    }

    private void RemoveAllItemImage() {
        // All item images are hidden, so each round starts with only empty backgrounds.
        for (int i = 0; i < 4; i++) {
            Image_Items_A[i].gameObject.SetActive(false);
            Image_Items_B[i].gameObject.SetActive(false);
            Image_Items_C[i].gameObject.SetActive(false);

        }

    }

    public SmallDuiHuaControl smallDuiHuaControl;

    public Text text_fly;

    /// <summary>
    /// Reset in Init, so the package offer pops up automatically at most once per game start.
    /// </summary>
    private bool isShowFinishPackage = false;

    public Button button_Finish;


    public void FinishOnClick() {

        // With the finish package owned, the round is won immediately at full score (during play
        // only). Otherwise the package popup opens and the game pauses through timeScale.
        if (PlayerManager.Instance.playerData.finish_Package == 1) {
            // The instant win is ignored outside the play phase, for example during the guide or
            // the ready countdown.
            if (gameState != GAME_ST_PLAY) return;
            Score = 10;
            text_Score.text = Score + "/10";
            slider_Score.value = 1f;
            gameState = GAME_ST_Win;
            StartCoroutine(ShowWin());

        } else {

            Time.timeScale = 0;
            PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);

        }

    }

    private int addMoney;

    private int addVaule;

    private bool isWin = false;


}
