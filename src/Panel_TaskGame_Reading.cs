/*
 * Runs a timed find-the-kind minigame on a 16-slot board dealt with three item kinds, one of them
 * the target; ten correct rounds within 40 seconds win. Init clears the board and shows the guide.
 * ClickGuide starts the 4-second countdown and deals the first board through InitReadingItemData
 * and InitTask, and Update then runs the clock while isTimePause is true. InitTaskNewRound takes
 * each round's outcome: it scores and redeals on a right one, or takes 2 seconds off and redeals
 * on a wrong one. A win starts ShowWin directly, while a loss goes through Update to ShowLose, and
 * the popup's OnYes or OnNo grants full or half gold and knowledge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_TaskGame_Reading : MonoBehaviour
{
	/// <summary>
	/// Seconds left: TIME_READY during the countdown, then TIME_ALL during play, minus 2 for each
	/// wrong round.
	/// </summary>
	private float timeSpend;

	private const float TIME_ALL = 40f;

	private const float TIME_READY = 4f;

	/// <summary>
	/// Holds the GAME_ST_ values plus the literal 4 that Update sets after a loss. No case handles
	/// 4, so Update then does nothing.
	/// </summary>
	private int gameState;

	private const int GAME_ST_Guide = -1;

	private const int GAME_ST_READY_GO = 0;

	private const int GAME_ST_PLAY = 1;

	private const int GAME_ST_Win = 2;

	private const int GAME_ST_Lose = 3;

	private int NeedClickNum_A;

	private int NeedClickNum_B;

	private int NeedClickNum_C;

	private int TempNum_A;

	private int TempNum_B;

	private int TempNum_C;

	/// <summary>
	/// True lets the clock run. The effect methods clear it, and ChangeTimePause restores it.
	/// </summary>
	private bool isTimePause = true;

	private int Score;

	private const float waitSecond = 0.4f;

	/// <summary>
	/// Board size: RandomCountList deals this many kinds and RemoveAllChild clears this many slots,
	/// so Position needs at least 16 entries.
	/// </summary>
	private const int showImageNum = 16;

	/// <summary>
	/// Kind the player must find this round, from 0 to 2, drawn anew by InitReadingItemData for
	/// each deal.
	/// </summary>
	private int targetType;

	/// <summary>
	/// Count of the target kind on the last board RandomCountList accepted or tried; anotherACount
	/// and anotherBCount hold the other two kinds.
	/// </summary>
	public int targetCount;

	public int anotherACount;

	public int anotherBCount;

	public Animator anim_ready;

	private NewTaskInfo taskInfo;

	private int RewardCoin;

	private int RewardShuxing;

	public Text text_Score;

	public Text text_Time;

	public Slider slider_time;

	public Slider slider_Score;

	public GameObject Prefab_CleanRoomItem;

	/// <summary>
	/// Board slots; item i of a deal goes under Position[i].
	/// </summary>
	public Transform[] Position;

	public Image image_Block;

	public Image image_FXBlock;

	public GameObject FX_TimeOut;

	public GameObject Fill;

	public ParticleSystem ps_Right;

	public ParticleSystem ps_Wrong;

	public GameObject guide;

	public Panel_PopUpTask task;

	public SmallDuiHuaControl smallDuiHuaControl;

	/// <summary>
	/// Parent of the board. Each deal moves it to ItemParentEnd, then tweens it back to
	/// ItemParentStart.
	/// </summary>
	public Transform ItemParent;

	public Transform ItemParentStart;

	public Transform ItemParentEnd;

	public Text text_fly;

	private bool isShowFinishPackage;

	public Button button_Finish;

	private void Start()
	{
	}

	private void Update()
	{
		switch (gameState)
		{
		case GAME_ST_READY_GO:
			// Ready countdown; it ends in the play state with the full 40 seconds.
			timeSpend -= Time.deltaTime;
			button_Finish.gameObject.SetActive(false);
			if (!(timeSpend <= 0f))
			{
				break;
			}
			gameState = GAME_ST_PLAY;
			anim_ready.gameObject.SetActive(false);
			timeSpend = TIME_ALL;
			break;
		case GAME_ST_PLAY:
		{
			// One package check per Init; finish_Package 0 stops time and shows the offer.
			if (!isShowFinishPackage)
			{
				isShowFinishPackage = true;
				if (PlayerManager.Instance.playerData.finish_Package == 0)
				{
					Time.timeScale = 0f;
					PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);
				}
			}
			button_Finish.gameObject.SetActive(true);
			image_Block.gameObject.SetActive(false);
			if (!isTimePause)
			{
				break;
			}
			// The clock runs only while isTimePause is true, and reaching zero loses the game.
			timeSpend -= Time.deltaTime;
			if (timeSpend <= 0f)
			{
				gameState = GAME_ST_Lose;
				text_Time.text = "时间到";
				slider_time.value = 0f;
				break;
			}
			// Truncated whole seconds and the share left, for example 30/40 = 0.75.
			text_Time.text = (int)timeSpend + "秒";
			slider_time.value = timeSpend / TIME_ALL;
			if (timeSpend <= 10f)
			{
				FX_TimeOut.SetActive(true);
				Fill.GetComponent<Animator>().enabled = true;
				smallDuiHuaControl.ShowTimeLess();
			}
			break;
		}
		// Win only turns the warnings off. The state stays Win, so this runs each frame, and
		// ShowWin is started by whoever set Win.
		case GAME_ST_Win:
			FX_TimeOut.SetActive(false);
			Fill.GetComponent<Animator>().enabled = false;
			smallDuiHuaControl.HideTimeLess();
			break;
		case GAME_ST_Lose:
			FX_TimeOut.SetActive(false);
			Fill.GetComponent<Animator>().enabled = false;
			smallDuiHuaControl.HideTimeLess();
			// State 4 has no case, so this branch and ShowLose run only once.
			gameState = 4;
			StartCoroutine(ShowLose());
			break;
		}
	}

	/// <summary>
	/// Clears the board first, then resets score, clock and effects and keeps nti for the rewards.
	/// gameState -1 keeps Update idle until ClickGuide.
	/// </summary>
	public void Init(NewTaskInfo nti)
	{
		isShowFinishPackage = false;
		isTimePause = true;
		RemoveAllChild();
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
	/// Hides the guide, starts the ready countdown, deals the first board and restarts the ready
	/// animation.
	/// </summary>
	public void ClickGuide()
	{
		guide.SetActive(false);
		timeSpend = TIME_READY;
		gameState = GAME_ST_READY_GO;
		ReadingItem[] cri = InitReadingItemData();
		InitTask(cri, targetType);
		anim_ready.transform.gameObject.SetActive(true);
		anim_ready.Rebind();
	}

	/// <summary>
	/// After 0.5 seconds, opens the popup with the full knowledge and gold and OnYes as the confirm
	/// action.
	/// </summary>
	private IEnumerator ShowWin()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN);
		yield return new WaitForSeconds(0.5f);
		task.gameObject.SetActive(true);
		task.Init(2, taskInfo, "任务完成", 2, taskInfo.knowledge, taskInfo.addgold, true, OnYes, OnClose);
	}

	/// <summary>
	/// Loss popup with knowledge and gold halved by integer division, so 7 becomes 3, and OnNo as
	/// the action.
	/// </summary>
	private IEnumerator ShowLose()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN);
		yield return new WaitForSeconds(0.5f);
		task.gameObject.SetActive(true);
		task.Init(2, taskInfo, "任务失败", 2, taskInfo.knowledge / 2, taskInfo.addgold / 2, false, OnNo, OnClose);
	}

	/// <summary>
	/// Full reward. The sync path sends the task id with "|0"; the local path adds gold and
	/// knowledge, records them for a possible take-back and saves.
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
			PlayerManager.Instance.playerData.knowledge += taskInfo.knowledge;
			RewardCoin = taskInfo.addgold;
			RewardShuxing = taskInfo.knowledge;
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
		}
	}

	/// <summary>
	/// Half reward: "|-1" on the sync path, and addgold / 2 and knowledge / 2 locally.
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
			PlayerManager.Instance.playerData.knowledge += taskInfo.knowledge / 2;
			RewardCoin = taskInfo.addgold / 2;
			RewardShuxing = taskInfo.knowledge / 2;
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
		}
	}

	/// <summary>
	/// OnClose here only moves the top bar out, so this shows the bar and the task panel itself
	/// before playing the effects.
	/// </summary>
	private void OnTouchGameComplete()
	{
		RewardCoin = taskInfo.addgold;
		RewardShuxing = taskInfo.knowledge;
		OnClose();
		Main.instance.obj_topBar.gameObject.SetActive(true);
		Main.instance.ShowPanelNewTask();
		Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
		Main.instance.obj_topBar.ShowKnowledgeEffect(RewardShuxing);
	}

	private void OnTouchGameCompleteNo()
	{
		RewardCoin = taskInfo.addgold / 2;
		RewardShuxing = taskInfo.knowledge / 2;
		OnClose();
		Main.instance.obj_topBar.gameObject.SetActive(true);
		Main.instance.ShowPanelNewTask();
		Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
		Main.instance.obj_topBar.ShowKnowledgeEffect(RewardShuxing);
	}

	/// <summary>
	/// Save callback. On header code 0 and response data 0, it applies header.time, closes, returns
	/// to the task panel and plays the gold and knowledge effects.
	/// </summary>
	private void OnTouchGameComplete(Header header, string s)
	{
		if (header.code == 0)
		{
			ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (resp.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime(header.time);
				OnClose();
				Main.instance.obj_topBar.gameObject.SetActive(true);
				Main.instance.ShowPanelNewTask();
				Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
				Main.instance.obj_topBar.ShowKnowledgeEffect(RewardShuxing);
				return;
			}
		}
		// Not saved: the reward added for it is taken back and the result shown again, so a second
		// claim adds it once.
		PlayerManager.Instance.SelfInfo.money -= RewardCoin;
		PlayerManager.Instance.playerData.knowledge -= RewardShuxing;
		task.gameObject.SetActive(true);
		WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
	}

	/// <summary>
	/// Calls AdsManager's task-result ad, hides the panel and moves the top bar out.
	/// </summary>
	public void OnClose()
	{
		AdsManager.instance.showInsertAds_TaskResult();
		gameObject.SetActive(false);
		Main.instance.obj_topBar.Move_Out();
	}

	/// <summary>
	/// Deals one board. It clears the slots, places item i under Position[i], and slides the board
	/// in from ItemParentEnd over 0.6 seconds. cri may not have more entries than Position.
	/// </summary>
	public void InitTask(ReadingItem[] cri, int targetType)
	{
		RemoveAllChild();
		ItemParent.position = ItemParentEnd.position;
		for (int i = 0; i < cri.Length; i++)
		{
			GameObject go = Instantiate(Prefab_CleanRoomItem);
			go.GetComponent<Prefab_ReadingItem>().Init(cri[i]);
			go.transform.parent = Position[i];
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			// The lambda captures the loop-local go, so each button calls its own item's OnClick.
			go.GetComponent<Button>().onClick.AddListener(delegate
			{
				go.GetComponent<Prefab_ReadingItem>().OnClick();
			});
		}
		ItemParent.DOMove(ItemParentStart.position, 0.6f);
	}

	private void RemoveAllChild()
	{
		// Clears all showImageNum slots, the board size RandomCountList deals.
		for (int i = 0; i < showImageNum; i++)
		{
			ToolFunc.RemoveAllChild(Position[i]);
		}
	}

	/// <summary>
	/// Picks a target kind from 0 to 2, gets an accepted layout from RandomCountList, and wraps
	/// each entry as a ReadingItem. For example, target 1 and kinds {1,0,2} give RightClick true,
	/// false, false.
	/// </summary>
	private ReadingItem[] InitReadingItemData()
	{
		targetType = UnityEngine.Random.Range(0, 3);
		Debug.Log("===targetType:" + targetType);
		int[] types = RandomCountList(targetType);
		List<ReadingItem> items = new List<ReadingItem>();
		for (int i = 0; i < types.Length; i++)
		{
			ReadingItem item = new ReadingItem
			{
				Index = i,
				Type = types[i],
				RightClick = targetType == types[i]
			};
			items.Add(item);
		}
		return items.ToArray();
	}

	/// <summary>
	/// Draws 16 kinds from 0 to 2 and keeps the deal only if at least 7 are the target and each
	/// other kind appears at least twice. Otherwise it tries again recursively with the counts
	/// reset. Counts of 7/5/4 pass; 6/6/4 and 10/5/1 do not.
	/// </summary>
	private int[] RandomCountList(int TargteType)
	{
		targetCount = 0;
		anotherACount = 0;
		anotherBCount = 0;
		int anotherA = 0;
		int anotherB = 0;
		// anotherA and anotherB are the two kinds that are not the target.
		if (TargteType == 0)
		{
			anotherA = 1;
			anotherB = 2;
		}
		if (TargteType == 1)
		{
			anotherA = 0;
			anotherB = 2;
		}
		if (TargteType == 2)
		{
			anotherA = 0;
			anotherB = 1;
		}
		int[] types = new int[showImageNum];
		for (int i = 0; i < types.Length; i++)
		{
			types[i] = UnityEngine.Random.Range(0, 3);
		}
		for (int i = 0; i < types.Length; i++)
		{
			if (types[i] == TargteType)
			{
				targetCount++;
			}
			if (types[i] == anotherA)
			{
				anotherACount++;
			}
			if (types[i] == anotherB)
			{
				anotherBCount++;
			}
		}
		// For example, targetCount 8 with 4 and 4 of the others passes, but 8 with 7 and 1 does
		// not.
		if (targetCount >= 7 && anotherACount > 1 && anotherBCount > 1)
		{
			Debug.Log("TargteType:" + TargteType + "targetCount:" + targetCount + "anotherACount:" + anotherACount + "anotherBCount:" + anotherBCount);
			return types;
		}
		Debug.Log("TargteType:" + TargteType + "targetCount:" + targetCount + "anotherACount:" + anotherACount + "anotherBCount:" + anotherBCount);
		return RandomCountList(TargteType);
	}

	/// <summary>
	/// A right round adds 1 to Score, which is shown before the check, so the tenth reads 10/10 and
	/// goes straight to Win and ShowWin. A wrong round costs 2 seconds and deals a new board
	/// without changing Score.
	/// </summary>
	public void InitTaskNewRound(bool win)
	{
		if (win)
		{
			Score++;
			ShowRightFX();
			text_Score.text = Score + "/10";
			if (Score != 10)
			{
				slider_Score.value = Score * 1f / 10f;
				ReadingItem[] cri = InitReadingItemData();
				InitTask(cri, targetType);
			}
			else
			{
				slider_Score.value = 1f;
				gameState = GAME_ST_Win;
				StartCoroutine(ShowWin());
			}
		}
		else
		{
			ShowWrongFX();
			text_fly.text = "-2";
			ToolFunc.FlyTo(text_fly);
			timeSpend -= 2f;
			ReadingItem[] cri = InitReadingItemData();
			InitTask(cri, targetType);
		}
	}

	/// <summary>
	/// Holds the clock for the particle length and restarts ps_Right by toggling its object.
	/// </summary>
	private void ShowRightFX()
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
	/// Wrong-round feedback; the 2-second cost is taken by InitTaskNewRound.
	/// </summary>
	private void ShowWrongFX()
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
	/// Shows image_FXBlock for the wait, then lets the clock run again.
	/// </summary>
	private IEnumerator ChangeTimePause(float time)
	{
		image_FXBlock.gameObject.SetActive(true);
		yield return new WaitForSeconds(time);
		image_FXBlock.gameObject.SetActive(false);
		isTimePause = true;
	}

	/// <summary>
	/// With finish_Package 1, it wins at once, but only during play. Otherwise it stops time and
	/// shows the package popup.
	/// </summary>
	public void FinishOnClick()
	{
		if (PlayerManager.Instance.playerData.finish_Package == 1)
		{
			if (gameState != GAME_ST_PLAY)
			{
				return;
			}
			Score = 10;
			text_Score.text = Score + "/10";
			slider_Score.value = 1f;
			gameState = GAME_ST_Win;
			StartCoroutine(ShowWin());
		}
		else
		{
			Time.timeScale = 0f;
			PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);
		}
	}
}
