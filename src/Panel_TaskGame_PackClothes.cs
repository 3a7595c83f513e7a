/*
 * Runs a timed drag-and-drop minigame: three item images are dragged onto three outline slots in
 * shuffled order, and ten correct matches win. Init resets the board and shows the guide.
 * ClickGuide then starts a 4-second ready countdown and builds the first board through InitTask.
 * After that, Update drives the gameState machine and counts 40 seconds down while isTimePause is
 * true. InitNewRound counts a right match and rebuilds the board; ShowWrongFX and TimeSpend give
 * the feedback and the 2-second penalty for a wrong one. A win or loss opens the result popup,
 * whose OnYes or OnNo grants the full or half reward, either locally or through a sync request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_TaskGame_PackClothes : MonoBehaviour
{
	/// <summary>
	/// Seconds left in the current phase. It counts down from TIME_READY during the ready state,
	/// then from TIME_ALL during play, and TimeSpend takes 2 more off.
	/// </summary>
	private float timeSpend;

	/// <summary>
	/// Reset to 0 by InitTask for every new board.
	/// </summary>
	public int OnRightObjState;

	/// <summary>
	/// Play-time budget in seconds and the divisor for the time slider, so 30 seconds left shows
	/// 0.75.
	/// </summary>
	private const float TIME_ALL = 40f;

	private const float TIME_READY = 4f;

	/// <summary>
	/// Holds one of the GAME_ST_ values: -1 guide, 0 ready countdown, 1 play, 2 win, 3 lose, 4
	/// finished.
	/// </summary>
	private int gameState;

	private const int GAME_ST_Guide = -1;

	private const int GAME_ST_READY_GO = 0;

	private const int GAME_ST_PLAY = 1;

	private const int GAME_ST_Win = 2;

	private const int GAME_ST_Lose = 3;

	private const int GAME_ST_FINISH = 4;

	private int NeedClickNum_A;

	private int NeedClickNum_B;

	private int NeedClickNum_C;

	private int TempNum_A;

	private int TempNum_B;

	private int TempNum_C;

	/// <summary>
	/// True means the play clock runs. ShowRightFX and ShowWrongFX clear it for the length of their
	/// particle effect, and ChangeTimePause sets it back.
	/// </summary>
	private bool isTimePause = true;

	/// <summary>
	/// Correct matches so far; reaching 10 wins.
	/// </summary>
	public int Score;

	public int Count;

	private const float waitSecond = 0.4f;

	private const int showImageNum = 16;

	private int targetType;

	public int targetCount;

	public int anotherACount;

	public int anotherBCount;

	public Animator anim_ready;

	private NewTaskInfo taskInfo;

	private int RewardCoin;

	private int RewardShuxing;

	public Text text_Score;

	public Text text_Time;

	public Slider slider_Time;

	public Slider slider_Count;

	public Image image_Block;

	public Image image_FXBlock;

	/// <summary>
	/// Three slot holders, used as Drop[0] to Drop[2] by InitTask. Each gets an outline and slides
	/// from StartPosition to its EndPositions entry.
	/// </summary>
	public GameObject[] Drop;

	public GameObject[] Drag;

	public GameObject StartPosition;

	public GameObject[] EndPositions;

	public GameObject Prefab_PackClothesDropMe;

	public GameObject Prefab_PackClothesDragMe;

	/// <summary>
	/// Item images, indexed like TargetName in InitTask.
	/// </summary>
	public Sprite[] sprite;

	/// <summary>
	/// Outline images, indexed like sprite, so index 2 is the outline of sprite[2].
	/// </summary>
	public Sprite[] sprite_Shadow;

	public GameObject FX_TimeOut;

	public GameObject Fill;

	public ParticleSystem ps_Right;

	public ParticleSystem ps_Wrong;

	public GameObject guide;

	public Panel_PopUpTask task;

	public SmallDuiHuaControl smallDuiHuaControl;

	public GameObject FX_Right;

	public GameObject FX_Tail;

	public Text text_fly;

	/// <summary>
	/// Makes the package check at the start of play run once per Init.
	/// </summary>
	private bool isShowFinishPackage;

	public Button button_Finish;

	private void Start()
	{
	}

	private void Update()
	{
		// The guide state (-1) has no case, so nothing happens here until ClickGuide moves to the
		// ready state.
		switch (gameState)
		{
		case GAME_ST_READY_GO:
			timeSpend -= Time.deltaTime;
			button_Finish.gameObject.SetActive(false);
			if (!(timeSpend <= 0f))
			{
				break;
			}
			// The ready time is over, so play begins with the full 40 seconds and any overshoot
			// below zero is dropped.
			gameState = GAME_ST_PLAY;
			anim_ready.gameObject.SetActive(false);
			timeSpend = TIME_ALL;
			break;
		case GAME_ST_PLAY:
		{
			if (!isShowFinishPackage)
			{
				isShowFinishPackage = true;
				// Players with finish_Package 0 see the package offer once. Time.timeScale 0 stops
				// deltaTime and scaled waits until something sets it back.
				if (PlayerManager.Instance.playerData.finish_Package == 0)
				{
					Time.timeScale = 0f;
					PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);
				}
			}
			button_Finish.gameObject.SetActive(true);
			image_Block.gameObject.SetActive(false);
			// While an effect runs, the clock and its display are held.
			if (!isTimePause)
			{
				break;
			}
			timeSpend -= Time.deltaTime;
			if (timeSpend <= 0f)
			{
				gameState = GAME_ST_Lose;
				text_Time.text = "时间到";
				slider_Time.value = 0f;
				break;
			}
			// Whole seconds are truncated, so 9.7 shows as 9. The slider shows the share left, for
			// example 20/40 = 0.5.
			text_Time.text = (int)timeSpend + "秒";
			slider_Time.value = timeSpend / TIME_ALL;
			// Once 10 seconds or fewer remain, the warning effects are switched on every frame
			// until Win or Lose turns them off.
			if (timeSpend <= 10f)
			{
				FX_TimeOut.SetActive(true);
				Fill.GetComponent<Animator>().enabled = true;
				smallDuiHuaControl.ShowTimeLess();
			}
			break;
		}
		case GAME_ST_Win:
			FX_TimeOut.SetActive(false);
			Fill.GetComponent<Animator>().enabled = false;
			smallDuiHuaControl.HideTimeLess();
			// Moving to FINISH before starting the coroutine keeps this case from running again
			// next frame and starting ShowWin twice.
			gameState = GAME_ST_FINISH;
			StartCoroutine(ShowWin());
			break;
		case GAME_ST_Lose:
			FX_TimeOut.SetActive(false);
			Fill.GetComponent<Animator>().enabled = false;
			smallDuiHuaControl.HideTimeLess();
			// Moving to FINISH first makes ShowLose start once.
			gameState = GAME_ST_FINISH;
			StartCoroutine(ShowLose());
			break;
		case GAME_ST_FINISH:
			break;
		}
	}

	/// <summary>
	/// Resets score, clock, sliders and effects for a new task and keeps nti for the rewards.
	/// gameState -1 keeps Update idle until the guide is clicked.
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
		slider_Time.value = 1f;
		text_Time.text = TIME_ALL + "秒";
		slider_Count.value = 0f;
		Fill.GetComponent<Animator>().enabled = false;
		Fill.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		taskInfo = nti;
		anim_ready.transform.gameObject.SetActive(false);
		image_Block.gameObject.SetActive(true);
		image_FXBlock.gameObject.SetActive(false);
		FX_TimeOut.SetActive(false);
		ShowGuide();
	}

	public void ShowGuide()
	{
		guide.SetActive(true);
		guide.GetComponent<TaskGuideScript>().ShowGuide1();
	}

	/// <summary>
	/// Closes the guide, starts the 4-second ready countdown, builds the first board and restarts
	/// the ready animation from its first frame through Rebind.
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
	/// After 0.5 seconds, opens the popup with taskInfo.charm and taskInfo.addgold in full, a true
	/// flag, and OnYes and OnClose as its actions.
	/// </summary>
	private IEnumerator ShowWin()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN);
		yield return new WaitForSeconds(0.5f);
		task.gameObject.SetActive(true);
		gameState = GAME_ST_FINISH;
		task.Init(3, taskInfo, "任务完成", 1, taskInfo.charm, taskInfo.addgold, true, OnYes, OnClose);
	}

	/// <summary>
	/// Same as ShowWin, but charm and gold are halved by integer division (25 becomes 12) and OnNo
	/// is the action.
	/// </summary>
	private IEnumerator ShowLose()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN);
		yield return new WaitForSeconds(0.5f);
		task.gameObject.SetActive(true);
		gameState = GAME_ST_FINISH;
		task.Init(3, taskInfo, "任务失败", 1, taskInfo.charm / 2, taskInfo.addgold / 2, false, OnNo, OnClose);
	}

	/// <summary>
	/// Grants the full reward. When CommnSdk.syncPlayerInfo is set, it makes OnTouchGameComplete
	/// PlayerManager's netCallback and sends the task id with "|0". Otherwise it adds gold and
	/// charm locally, records them in RewardCoin and RewardShuxing so they can be taken back if the
	/// save reports failure, and saves through ChangePlayerInfo.
	/// </summary>
	public void OnYes()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE);
		if (CommnSdk.syncPlayerInfo)
		{
			PlayerManager playerManager = PlayerManager.Instance;
			playerManager.netCallback = OnTouchGameComplete;
			Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.taskcleanroom, taskInfo.id + "|0", playerManager.updatePlayerInfo);
		}
		else
		{
			PlayerManager.Instance.SelfInfo.money += taskInfo.addgold;
			PlayerManager.Instance.playerData.charm += taskInfo.charm;
			RewardCoin = taskInfo.addgold;
			RewardShuxing = taskInfo.charm;
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
		}
	}

	/// <summary>
	/// Half-reward counterpart of OnYes: it sends "|-1" on the sync path and adds addgold / 2 and
	/// charm / 2 locally.
	/// </summary>
	public void OnNo()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE);
		if (CommnSdk.syncPlayerInfo)
		{
			PlayerManager playerManager = PlayerManager.Instance;
			playerManager.netCallback = OnTouchGameCompleteNo;
			Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.taskcleanroom, taskInfo.id + "|-1", playerManager.updatePlayerInfo);
		}
		else
		{
			PlayerManager.Instance.SelfInfo.money += taskInfo.addgold / 2;
			PlayerManager.Instance.playerData.charm += taskInfo.charm / 2;
			RewardCoin = taskInfo.addgold / 2;
			RewardShuxing = taskInfo.charm / 2;
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
		}
	}

	/// <summary>
	/// Sets the reward fields to the full amounts, closes the panel, then plays the gold and charm
	/// effects on the top bar.
	/// </summary>
	private void OnTouchGameComplete()
	{
		RewardCoin = taskInfo.addgold;
		RewardShuxing = taskInfo.charm;
		OnClose();
		Main.instance.obj_topBar.gameObject.SetActive(true);
		Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
		Main.instance.obj_topBar.ShowCharmEffect(RewardShuxing);
	}

	/// <summary>
	/// Same as the full-reward version, with both amounts halved by integer division.
	/// </summary>
	private void OnTouchGameCompleteNo()
	{
		RewardCoin = taskInfo.addgold / 2;
		RewardShuxing = taskInfo.charm / 2;
		OnClose();
		Main.instance.obj_topBar.gameObject.SetActive(true);
		Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
		Main.instance.obj_topBar.ShowCharmEffect(RewardShuxing);
	}

	/// <summary>
	/// Only closes and shows effects when both the header code and the response data are 0; any
	/// other result leaves the panel open, takes the reward back and shows the result and a warning.
	/// </summary>
	private void OnTouchGameComplete(Header header, string s)
	{
		if (header.code == 0)
		{
			ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (resp.data == 0)
			{
				// The server time from header.time is applied before the panel closes.
				DateTimeUtils.instance.initDefaultDateTime(header.time);
				OnClose();
				Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
				Main.instance.obj_topBar.ShowCharmEffect(RewardShuxing);
				return;
			}
		}
		PlayerManager.Instance.SelfInfo.money -= RewardCoin;
		PlayerManager.Instance.playerData.charm -= RewardShuxing;
		task.gameObject.SetActive(true);
		WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
	}

	/// <summary>
	/// Calls AdsManager's task-result ad, hides this panel, shows the top bar and returns to the
	/// task panel.
	/// </summary>
	public void OnClose()
	{
		AdsManager.instance.showInsertAds_TaskResult();
		gameObject.SetActive(false);
		Main.instance.obj_topBar.gameObject.SetActive(true);
		Main.instance.ShowPanelNewTask();
	}

	/// <summary>
	/// Rebuilds the board. It clears the old pieces, stacks the slots at StartPosition, and spawns
	/// one item per Drag holder and one outline per Drop holder, then slides the slots out. Drag
	/// and Drop may each hold at most three entries, since TargetName and result have three. Drop
	/// also needs at least three, as Drop[0] to Drop[2] are used directly.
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
		Drop[0].transform.position = StartPosition.transform.position;
		Drop[1].transform.position = StartPosition.transform.position;
		Drop[2].transform.position = StartPosition.transform.position;
		string[] TargetName = new string[3] { "tomato", "pepper", "cabbage" };
		// result is taken as a random order of the indices 0 to 2 that sets which outline goes in
		// each Drop slot. Logging the array prints only its type name.
		int[] result = ToolFunc.RandomArray(0, 2, 3);
		Debug.Log("result:" + result);
		Debug.Log("初始化游戏任务");
		for (int i = 0; i < Drag.Length; i++)
		{
			GameObject temp = Instantiate(Prefab_PackClothesDragMe);
			temp.transform.parent = Drag[i].transform;
			temp.transform.localPosition = Vector3.zero;
			temp.transform.localScale = Drag[i].transform.localScale;
			// The item's name is a TargetName string, the same kind of value the slots get as
			// ReceiveName.
			temp.name = TargetName[i];
			temp.GetComponent<Image>().sprite = sprite[i];
			temp.GetComponent<Image>().SetNativeSize();
		}
		for (int i = 0; i < Drop.Length; i++)
		{
			GameObject temp = Instantiate(Prefab_PackClothesDropMe);
			temp.transform.parent = Drop[i].transform;
			temp.transform.localPosition = Vector3.zero;
			temp.transform.localScale = Drop[i].transform.localScale;
			// Slot i takes kind result[i]. With result {2,0,1}, slot 0 gets ReceiveName cabbage
			// and sprite_Shadow[2].
			temp.GetComponentInChildren<PackClothesDropMe>().ReceiveName = TargetName[result[i]];
			temp.GetComponent<Image>().sprite = sprite_Shadow[result[i]];
			temp.GetComponent<Image>().SetNativeSize();
		}
		// Each tween starts the next in OnStepComplete, so the three 0.2-second slides run one
		// after another, about 0.6 seconds in all.
		Drop[0].transform.DOMove(EndPositions[0].transform.position, 0.2f).OnStepComplete(delegate
		{
			Drop[1].transform.DOMove(EndPositions[1].transform.position, 0.2f).OnStepComplete(delegate
			{
				Drop[2].transform.DOMove(EndPositions[2].transform.position, 0.2f).OnStepComplete(delegate
				{
				});
			});
		});
	}

	public IEnumerator InitNewRound()
	{
		// Waits 0.4s (waitSecond) so the drop resolves before the board is rebuilt; a game whose
		// time ran out meanwhile is lost and goes no further.
		yield return new WaitForSeconds(waitSecond);
		if (gameState != GAME_ST_PLAY)
		{
			yield break;
		}
		Score++;
		// Below 10, the match is celebrated and a fresh board built; for example, 3 sets the
		// slider to 0.3. The tenth match switches to Win, and Update then shows the result.
		if (Score != 10)
		{
			ShowRightFX();
			text_Score.text = Score + "/10";
			slider_Count.value = Score * 1f / 10f;
			InitTask();
		}
		else
		{
			text_Score.text = "完成任务";
			gameState = GAME_ST_Win;
			slider_Count.value = 1f;
		}
	}

	/// <summary>
	/// Holds the clock for the effect: it clears isTimePause and restarts ps_Right by toggling its
	/// object. ChangeTimePause then turns the clock back on after ToolFunc.ParticleSystemLength
	/// seconds.
	/// </summary>
	public void ShowRightFX()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_RIGHT);
		isTimePause = false;
		ps_Right.gameObject.SetActive(false);
		ps_Right.gameObject.SetActive(true);
		ps_Right.Play();
		smallDuiHuaControl.ShowRight();
		float second = ToolFunc.ParticleSystemLength(ps_Right.transform);
		StartCoroutine(ChangeTimePause(second));
	}

	/// <summary>
	/// Mirrors ShowRightFX with the wrong sound, particles and dialog. It takes no time off;
	/// TimeSpend does that.
	/// </summary>
	public void ShowWrongFX()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WRONG);
		isTimePause = false;
		ps_Wrong.gameObject.SetActive(false);
		ps_Wrong.gameObject.SetActive(true);
		ps_Wrong.Play();
		smallDuiHuaControl.ShowWrong();
		float second = ToolFunc.ParticleSystemLength(ps_Wrong.transform);
		StartCoroutine(ChangeTimePause(second));
	}

	/// <summary>
	/// Shows image_FXBlock for the wait. If two effects start close together, each runs its own
	/// wait, and the first to end turns the clock back on.
	/// </summary>
	private IEnumerator ChangeTimePause(float time)
	{
		image_FXBlock.gameObject.SetActive(true);
		yield return new WaitForSeconds(time);
		image_FXBlock.gameObject.SetActive(false);
		isTimePause = true;
	}

	/// <summary>
	/// Takes 2 seconds off and flies a "-2" label. At 1.5 seconds left the clock drops to -0.5, and
	/// Update ends the game on its next counting frame.
	/// </summary>
	public void TimeSpend()
	{
		text_fly.text = "-2";
		ToolFunc.FlyTo(text_fly);
		timeSpend -= 2f;
	}

	public void PlayFX()
	{
		FX_Right.GetComponent<ParticleSystem>().Play();
	}

	public void FinishOnClick()
	{
		if (PlayerManager.Instance.playerData.finish_Package == 1)
		{
			// Forces a win without playing, but only during play and when finish_Package is 1;
			// otherwise the package popup is shown.
			if (gameState != GAME_ST_PLAY)
			{
				return;
			}
			// Score 10 and the Win state let Update close the game out as if ten matches were
			// made.
			Score = 10;
			text_Score.text = "完成任务";
			gameState = GAME_ST_Win;
			slider_Count.value = 1f;
		}
		else
		{
			Time.timeScale = 0f;
			PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);
		}
	}
}
