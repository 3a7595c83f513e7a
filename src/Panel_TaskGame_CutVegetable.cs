/*
 * Runs a timed vegetable-matching mini-game inside a task panel. Init resets the UI and shows a
 * guide, ClickGuide deals the first round and starts a 4-second ready countdown, and Update then
 * drives a state machine through play, win or lose, and end. Each round, InitTask fills three drag
 * slots with vegetables and three drop slots with randomly ordered shadows. InitNewRound, a public
 * coroutine, scores the round and deals the next until ten are done. The shared timeSpend counter
 * serves both countdowns, and isTimePause stops it while feedback effects play. A result popup
 * then pays the full task reward on a win or half on a loss, either through a server sync or
 * through a local change that is rolled back if rejected.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_TaskGame_CutVegetable : MonoBehaviour
{
    /// <summary>
    /// Seconds left on the current countdown: TIME_READY during the ready phase, then TIME_ALL
    /// during play. TimeSpend subtracts 2 from it as a penalty.
    /// </summary>
    private float timeSpend;
    public int OnRightObjState;
    const float TIME_ALL = 40.0f;
    const float TIME_READY = 4.0f;
    /// <summary>
    /// Current phase, one of the GAME_ST constants. Update has no case for GAME_ST_Guide, so
    /// nothing ticks until ClickGuide moves the game to ready.
    /// </summary>
    private int gameState;
    const int GAME_ST_Guide = -1;
    const int GAME_ST_READY_GO = 0;
    const int GAME_ST_PLAY = 1;
    const int GAME_ST_Win = 2;
    const int GAME_ST_Lose = 3;
    const int GAME_ST_END = 4;
    int NeedClickNum_A;
    int NeedClickNum_B;
    int NeedClickNum_C;
    int TempNum_A;
    int TempNum_B;
    int TempNum_C;
    public int Score, Count = 0;
    const float waitSecond = 0.4f;
    const int showImageNum = 16;
    private int targetType;
    public int targetCount, anotherACount, anotherBCount;
    public Animator anim_ready;
    NewTaskInfo taskInfo;
    int RewardCoin = 0;
    int RewardShuxing = 0;

    public Text text_Score;
    public Text text_Time;
    public Slider slider_Time;
    public Slider slider_Count;
    public Image image_Block;
    public Image image_FXBlock;
    public GameObject[] Drop, Drag;
    public GameObject StartPosition;
    public GameObject[] EndPositions;
    public GameObject Prefab_CutVegetableDropMe;
    public GameObject Prefab_CutVegetableDragMe;
    public Sprite[] sprite, sprite_Shadow;

    public bool CanDestory = false;
    public GameObject FX_TimeOut;
    public GameObject Fill;

    public ParticleSystem ps_Right, ps_Wrong;

    public GameObject guide;
    public Panel_PopUpTask task;
    public SmallDuiHuaControl smallDuiHuaControl;

    public GameObject FX_Right, FX_Tail;

    public Text text_fly;

    /// <summary>
    /// When false, the play countdown is frozen because Update returns before subtracting time. The
    /// feedback effects clear it, and ChangeTimePause sets it again.
    /// </summary>
    bool isTimePause = true;

    /// <summary>
    /// Makes the package popup check run only on the first play frame after Init.
    /// </summary>
    private bool isShowFinishPackage = false;
    public Button button_Finish;
    void Start() { }
    void Update()
    {

        switch (gameState)
        {
            case GAME_ST_READY_GO:
                {
                    timeSpend -= Time.deltaTime;
                    button_Finish.gameObject.SetActive(false);
                    if (timeSpend <= 0.0f)
                    {
                        gameState = GAME_ST_PLAY;
                        anim_ready.gameObject.SetActive(false);
                        timeSpend = TIME_ALL;
                    }
                }
                break;
            case GAME_ST_PLAY:
                {
                    if (isShowFinishPackage == false)
                    {
                        isShowFinishPackage = true;
                        if (PlayerManager.Instance.playerData.finish_Package == 0)
                        {
                            // Scaling time to 0 makes Time.deltaTime 0, so the countdown stands
                            // still while the package popup is open.
                            Time.timeScale = 0;
                            PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);
                        }
                    }
                    button_Finish.gameObject.SetActive(true);
                    image_Block.gameObject.SetActive(false);
                    // Returning here also skips the loss check, so a penalty that drops the time
                    // below zero during an effect is only acted on once the pause ends.
                    if (isTimePause == false) return;

                    timeSpend -= Time.deltaTime;
                    if (timeSpend <= 0.0f)
                    {
                        gameState = GAME_ST_Lose;
                        text_Time.text = "时间到";
                        slider_Time.value = 0.0f;
                    }
                    else
                    {
                        text_Time.text = (int)timeSpend + "秒";
                        slider_Time.value = timeSpend / TIME_ALL;
                        // Under 10 seconds the warning effects are switched on again every frame,
                        // and they stay on until a win or loss turns them off.
                        if (timeSpend <= 10)
                        {
                            FX_TimeOut.SetActive(true);
                            Fill.GetComponent<Animator>().enabled = true;
                            smallDuiHuaControl.ShowTimeLess();
                        }
                    }
                }
                break;
            case GAME_ST_Win:
                FX_TimeOut.SetActive(false);
                Fill.GetComponent<Animator>().enabled = false;
                smallDuiHuaControl.HideTimeLess();
                // END is set before the coroutine starts so that the next frame does not start the
                // result sequence a second time.
                gameState = GAME_ST_END;
                StartCoroutine(ShowWin());
                break;
            case GAME_ST_Lose:
                FX_TimeOut.SetActive(false);
                Fill.GetComponent<Animator>().enabled = false;
                smallDuiHuaControl.HideTimeLess();
                gameState = GAME_ST_END;
                StartCoroutine(ShowLose());
                break;
            case GAME_ST_END:

                break;
        }
    }
    /// <summary>
    /// Puts the panel back to its starting state for a new task and stores nti for the result popup
    /// and rewards. The score reads 0/10, the timer is full, and image_Block stays active until the
    /// play phase hides it.
    /// </summary>
    public void Init(NewTaskInfo nti)
    {
        isShowFinishPackage = false;
        isTimePause = true;
        gameState = GAME_ST_Guide;
        RewardCoin = 0;
        RewardShuxing = 0;
        task.gameObject.SetActive(false);
        Score = 0;
        text_Score.text = Score + "/10";
        slider_Time.value = 1.0f;
        text_Time.text = TIME_ALL + "秒";
        slider_Count.value = 0;
        Fill.GetComponent<Animator>().enabled = false;
        Fill.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        taskInfo = nti;
        anim_ready.transform.gameObject.SetActive(false);
        image_Block.gameObject.SetActive(true);
        image_FXBlock.gameObject.SetActive(false);
        FX_TimeOut.SetActive(false);
        // Removes children left in the slots by an earlier game.
        for (int i = 0; i < Drag.Length; i++)
        {
            ToolFunc.RemoveAllChild(Drag[i].transform);
        }
        for (int i = 0; i < Drop.Length; i++)
        {
            ToolFunc.RemoveAllChild(Drop[i].transform);
        }
        ShowGuide();
    }

    public void ShowGuide()
    {
        guide.SetActive(true);
        guide.GetComponent<TaskGuideScript>().ShowGuide1();
    }

    /// <summary>
    /// The round is dealt before the ready animation shows, and Rebind restarts that animator from
    /// its default state so it plays from the start each game.
    /// </summary>
    public void ClickGuide()
    {
        guide.SetActive(false);
        timeSpend = TIME_READY;
        gameState = GAME_ST_READY_GO;
        InitTask();
        anim_ready.transform.gameObject.SetActive(true);
        anim_ready.Rebind();
    }

    /// <summary>
    /// After a half-second delay, opens the result popup with the full commerce and gold values and
    /// OnYes as the confirm action; OnClose is passed as the close action.
    /// </summary>
    IEnumerator ShowWin()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN, false);
        yield return new WaitForSeconds(0.5f);
        task.gameObject.SetActive(true);
        task.Init(4, taskInfo,
            "任务完成", 0, taskInfo.commerce, taskInfo.addgold, true,
            OnYes,
            OnClose
            );
        gameState = GAME_ST_END;
    }

    IEnumerator ShowLose()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN, false);
        yield return new WaitForSeconds(0.5f);
        task.gameObject.SetActive(true);
        // A loss still pays out, at integer halves of the rewards, so 15 gold becomes 7.
        task.Init(4, taskInfo,
            "任务失败", 0, taskInfo.commerce / 2, taskInfo.addgold / 2, false,
            OnNo,
           OnClose
            );
        gameState = GAME_ST_END;
    }

    /// <summary>
    /// With syncPlayerInfo set, the reward is left to the server: the task id is sent with the
    /// suffix |0 and the reply goes through pm.netCallback. Otherwise the reward is applied locally
    /// first and saved with ChangePlayerInfo.
    /// </summary>
    public void OnYes()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        if (CommnSdk.syncPlayerInfo)
        {
            PlayerManager pm = PlayerManager.Instance;
            pm.netCallback = OnTouchGameComplete;
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.taskcleanroom, taskInfo.id + "|0", pm.updatePlayerInfo);
        }
        else
        {
            PlayerManager.Instance.SelfInfo.money += taskInfo.addgold;
            PlayerManager.Instance.playerData.commerce += taskInfo.commerce;
            // Kept so the (Header, string) handler can subtract exactly these amounts if the save
            // is rejected.
            RewardCoin = taskInfo.addgold;
            RewardShuxing = taskInfo.commerce;
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
        }
    }

    /// <summary>
    /// Same flow as OnYes but for a loss: the sync suffix is |-1 and every local amount is halved
    /// by integer division.
    /// </summary>
    public void OnNo()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        if (CommnSdk.syncPlayerInfo)
        {
            PlayerManager pm = PlayerManager.Instance;
            pm.netCallback = OnTouchGameCompleteNo;
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.taskcleanroom, taskInfo.id + "|-1", pm.updatePlayerInfo);
        }
        else
        {
            PlayerManager.Instance.SelfInfo.money += taskInfo.addgold / 2;
            PlayerManager.Instance.playerData.commerce += taskInfo.commerce / 2;
            RewardCoin = taskInfo.addgold / 2;
            RewardShuxing = taskInfo.commerce / 2;
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
        }
    }
    /// <summary>
    /// Shows the full reward on the top bar and closes the panel; OnTouchGameCompleteNo does the
    /// same with halved amounts.
    /// </summary>
    void OnTouchGameComplete()
    {
        Main.instance.obj_topBar.gameObject.SetActive(true);
        RewardCoin = taskInfo.addgold;


        RewardShuxing = taskInfo.commerce;
        Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
        Main.instance.obj_topBar.ShowCommerceEffect(RewardShuxing);
        OnClose();
    }
    void OnTouchGameCompleteNo()
    {
        Main.instance.obj_topBar.gameObject.SetActive(true);
        RewardCoin = taskInfo.addgold / 2;
        RewardShuxing = taskInfo.commerce / 2;
        Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
        Main.instance.obj_topBar.ShowCommerceEffect(RewardShuxing);
        OnClose();
    }
    void OnTouchGameComplete(Header header, string s)
    {
        // Effects and closing happen only when both the header code and response.data are 0; on
        // any other result the panel stays open, the reward is taken back and the result shown again.
        if (header.code == 0)
        {
            ChangePlayerInfoResp response = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (response.data == 0)
            {
                // Resets DateTimeUtils from the time carried in the header of the accepted
                // response.
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                OnClose();
                Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
                Main.instance.obj_topBar.ShowCommerceEffect(RewardShuxing);
                return;
            }

        }
        PlayerManager.Instance.SelfInfo.money -= RewardCoin;
        PlayerManager.Instance.playerData.commerce -= RewardShuxing;
        task.gameObject.SetActive(true);
        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
    }

    /// <summary>
    /// Closes the mini-game: shows an interstitial ad, hides this panel, brings back the top bar,
    /// logs the player's stats and opens the new-task panel.
    /// </summary>
    public void OnClose()
    {
        AdsManager.instance.showInsertAds_TaskResult();
        gameObject.SetActive(false);
        Main.instance.obj_topBar.gameObject.SetActive(true);


        int myNewCharm = PlayerManager.Instance.playerData.charm;
        int myNewKnowledge = PlayerManager.Instance.playerData.knowledge;
        int myNewCommerce = PlayerManager.Instance.playerData.commerce;
        Debug.Log("charm:" + myNewCharm + "konwledge:" + myNewKnowledge + "commerce:" + myNewCommerce);
        Main.instance.ShowPanelNewTask();
    }

    /// <summary>
    /// Deals one round. The slots are emptied first, the three drop slots are stacked at
    /// StartPosition, then each is filled and slid out in turn to EndPositions.
    /// </summary>
    public void InitTask()
    {
        Count = 0;
        OnRightObjState = 0;
        for (int i = 0; i < Drag.Length; i++)
        {
            ToolFunc.RemoveAllChild(Drag[i].transform);
        }
        for (int i = 0; i < Drop.Length; i++)
        {
            ToolFunc.RemoveAllChild(Drop[i].transform);
        }
        // Drop, EndPositions and the arrays below are indexed 0 to 2 directly, so each must hold
        // at least three entries.
        Drop[0].transform.position = StartPosition.transform.position;
        Drop[1].transform.position = StartPosition.transform.position;
        Drop[2].transform.position = StartPosition.transform.position;

        string[] TargetName = new string[3] { "tomato", "pepper", "cabbage" };
        int[] result = { };
        // result[i] picks which vegetable drop slot i asks for. Its values index TargetName and
        // sprite_Shadow, so each must be 0, 1 or 2.
        result = ToolFunc.RandomArray(0, 2, 3);
        Debug.Log("result:" + result);
        Debug.Log("初始化游戏任务");
        for (int i = 0; i < Drag.Length; i++)
        {
            GameObject temp = Instantiate<GameObject>(Prefab_CutVegetableDragMe);
            temp.transform.parent = Drag[i].transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = Drag[i].transform.localScale;
            // Drag copies always appear in TargetName order and are named after their vegetable,
            // matching the ReceiveName strings set on the drop targets.
            temp.name = TargetName[i];
            temp.GetComponent<Image>().sprite = sprite[i];
            temp.GetComponent<Image>().SetNativeSize();
        }

        for (int i = 0; i < Drop.Length; i++)
        {
            GameObject temp = Instantiate<GameObject>(Prefab_CutVegetableDropMe);
            temp.transform.parent = Drop[i].transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = Drop[i].transform.localScale;
            temp.GetComponent<VegetableScript>().TargetImage0.GetComponent<CutVegetableDropMe>().ReceiveName = TargetName[result[i]];
            temp.GetComponent<VegetableScript>().CutVegetableTargetItem.GetComponent<Image>().sprite = sprite_Shadow[result[i]];
            temp.GetComponent<VegetableScript>().CutVegetableTargetItem.GetComponent<Image>().SetNativeSize();
        }

        // Each 0.2-second move starts the next from its step callback, so the three slots arrive
        // one after another over about 0.6 seconds.
        Drop[0].transform.DOMove(EndPositions[0].transform.position, 0.2f).OnStepComplete(() =>
        {
            Drop[1].transform.DOMove(EndPositions[1].transform.position, 0.2f).OnStepComplete(() =>
            {
                Drop[2].transform.DOMove(EndPositions[2].transform.position, 0.2f).OnStepComplete(() =>
                {

                });
            });
        });
    }
    /// <summary>
    /// Scores a completed round after a 0.4-second pause. Rounds 1 to 9 play the right effect,
    /// update the count and deal a new round; for example, a score of 3 shows 3/10 and sets the
    /// slider to 0.3. The tenth round sets the win state.
    /// </summary>
    public IEnumerator InitNewRound()
    {
        yield return new WaitForSeconds(waitSecond);
        // A game whose time ran out during the wait is lost and goes no further.
        if (gameState != GAME_ST_PLAY) yield break;
        Score++;
        if (Score != 10)
        {
            ShowRightFX();
            text_Score.text = Score + "/10";
            slider_Count.value = Score * 1.0f / 10;
            InitTask();
        }
        else
        {
            text_Score.text = "完成任务";
            gameState = GAME_ST_Win;
            slider_Count.value = 1;
        }
    }


    /// <summary>
    /// Pauses the clock for the length of the right-answer particle effect. Turning the object off
    /// and on restarts the particles from the beginning.
    /// </summary>
    public void ShowRightFX()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_RIGHT, false);
        isTimePause = false;
        ps_Right.gameObject.SetActive(false);
        ps_Right.gameObject.SetActive(true);
        ps_Right.Play();
        smallDuiHuaControl.ShowRight();
        float time = ToolFunc.ParticleSystemLength(ps_Right.transform);
        StartCoroutine(ChangeTimePause(time));
    }

    /// <summary>
    /// image_FXBlock covers the panel while the effect plays. If two effects overlap, the first
    /// coroutine to finish restarts the clock.
    /// </summary>
    IEnumerator ChangeTimePause(float time)
    {
        image_FXBlock.gameObject.SetActive(true);
        yield return new WaitForSeconds(time);
        image_FXBlock.gameObject.SetActive(false);
        isTimePause = true;
    }

    /// <summary>
    /// Wrong-answer counterpart of ShowRightFX, with its own sound, particles and dialogue.
    /// </summary>
    public void ShowWrongFX()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WRONG, false);
        isTimePause = false;
        ps_Wrong.gameObject.SetActive(false);
        ps_Wrong.gameObject.SetActive(true);
        ps_Wrong.Play();
        smallDuiHuaControl.ShowWrong();
        float time = ToolFunc.ParticleSystemLength(ps_Wrong.transform);
        StartCoroutine(ChangeTimePause(time));
    }

    /// <summary>
    /// Time penalty: flies a -2 label and takes two seconds off the countdown.
    /// </summary>
    public void TimeSpend()
    {
        text_fly.text = "-2";
        ToolFunc.FlyTo(text_fly);
        timeSpend -= 2.0f;
    }

    public void PlayFX()
    {
        FX_Right.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// When finish_Package is 1, ends a game that is in play as an immediate win at 10 points. Any
    /// other value freezes time and offers the package again.
    /// </summary>
    public void FinishOnClick()
    {
        if (PlayerManager.Instance.playerData.finish_Package == 1)
        {
            if (gameState != GAME_ST_PLAY) return;
            Score = 10;
            text_Score.text = "完成任务";
            gameState = GAME_ST_Win;
            slider_Count.value = 1;
        }
        else
        {
            Time.timeScale = 0;
            PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);
        }
    }
}
