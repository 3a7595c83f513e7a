/*
 * A timed tapping mini-game panel with a 40-second limit. Init resets the UI and shows the guide,
 * and ClickGuide starts a 4-second ready countdown and deals the first round. Update then runs a
 * state machine over gameState that counts time down and ends in a loss at zero. Each round asks
 * for 1 to 3 taps on each of columns A, B and C, and finishing 10 rounds wins. The result panel
 * then calls OnYes or OnNo, which add the reward locally, send it to the server and take it back
 * if the reply is not a success.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG;
using DG.Tweening;

public class Panel_TaskGame_LearnPerformance : MonoBehaviour
{
	/// <summary>
	/// When true, the play countdown in Update runs. ShowRightFX and ShowWrongFX set it false, and
	/// ChangeTimePause sets it back to true once the effect has finished.
	/// </summary>
	private bool isTimePause = true;
	/// <summary>
	/// Holds the ready countdown, which starts at TIME_READY, and then the play countdown, which
	/// starts at TIME_ALL. ClickShowWrong also subtracts 2 from it.
	/// </summary>
	private float timeSpend;
	private const float TIME_ALL = 40;
	private const float TIME_READY = 4;
	
	/// <summary>
	/// Init sets this to GAME_ST_Guide, which has no case in Update, so nothing ticks until
	/// ClickGuide moves it to GAME_ST_READY_GO.
	/// </summary>
	private int gameState;
	private const int GAME_ST_Guide = -1;
	private const int GAME_ST_READY_GO = 0;
	private const int GAME_ST_PLAY = 1;
	private const int GAME_ST_Win = 2;
	private const int GAME_ST_Lose = 3;
	
	/// <summary>
	/// Taps still needed in each column this round, counted down by the click handlers. The TempNum
	/// fields keep each starting count so a handler can work out which slot to fill next.
	/// </summary>
	private int NeedClickNum_A;//需要点击的次数
	private int NeedClickNum_B;
	private int NeedClickNum_C;
	private int TempNum_A;//临时次数
	private int TempNum_B;
	private int TempNum_C;
	private int Score;
	
	private const float waitSecond = 0.4f;
	
	public Animator anim_ready;
	private NewTaskInfo taskInfo;
	private int RewardCoin;//获得的金币
	private int RewardShuxing;//获得的财富
	
	public Image[] Image_ItemsBg_A;//道具
	public Image[] Image_ItemsBg_B;
	public Image[] Image_ItemsBg_C;
	
	public Image[] Image_Items_A;//道具图片
	public Image[] Image_Items_B;
	public Image[] Image_Items_C;
	
	public Text text_Score;//分数文字信息
	public Text text_Time;//时间文字信息
	public Slider slider_time;//时间slider
	public Slider slider_Score;//分数slider
	public Image image_Block;//遮挡层
	public Image image_FXBlock;//特效点击遮挡层
	
	public GameObject FX_TimeOut;//时间小于10s特效
	public GameObject Fill;//进度条动画
	public ParticleSystem ps_Right;//正确点击特效
	public ParticleSystem ps_Wrong;//错误点击特效
	public GameObject guide;
	public Panel_PopUpTask task;//任务结算面板
	public SmallDuiHuaControl smallDuiHuaControl;
	public Text text_fly;

	/// <summary>
	/// Makes the package check in the play state run only once after each Init.
	/// </summary>
	private bool isShowFinishPackage;//是否判断过了
	public Button button_Finish;

	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (gameState) 
		{
		case GAME_ST_READY_GO://三二一倒计时
			timeSpend -= Time.deltaTime;
			button_Finish.gameObject.SetActive(false);
			if (timeSpend <= 0) 
			{
				gameState = GAME_ST_PLAY;
				anim_ready.gameObject.SetActive(false);
				timeSpend = TIME_ALL;
			}
			break;
		case GAME_ST_PLAY://正常游戏状态
			// Runs on the first play frame only. If the package is not owned, it pauses the game
			// and shows the offer.
			if(!isShowFinishPackage)
			{
				isShowFinishPackage=true;
				if(PlayerManager.Instance.playerData.finish_Package==0)
				{
					// With timeScale at 0, Time.deltaTime is 0, so the countdown below stays
					// frozen while the popup is open.
					Time.timeScale = 0;
					PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25) ;
				}
			}
			button_Finish.gameObject.SetActive(true);
			image_Block.gameObject.SetActive(false);
			// While an effect is running this returns early, which stops the timer and also skips
			// the low-time check.
			if(!isTimePause)
			{
				return;
			}
			timeSpend -= Time.deltaTime;
			if (timeSpend <= 0f) 
			{
				gameState = GAME_ST_Lose;
				text_Time.text = "时间到";
				slider_time.value = 0;
				StartCoroutine(ShowLose());
			}
			else 
			{
				text_Time.text = (int)timeSpend + "秒";
				slider_time.value = timeSpend / TIME_ALL;
				// This check runs on every frame once 10 seconds or fewer remain, so the warning
				// effects are switched on repeatedly.
				if(timeSpend<=10)
				{
					FX_TimeOut.SetActive(true);
					Fill.GetComponent<Animator>().enabled=true;
					smallDuiHuaControl.ShowTimeLess();
				}
			}
			break;
		case GAME_ST_Win:
			FX_TimeOut.SetActive(false);
			Fill.GetComponent<Animator>().enabled=false;
			smallDuiHuaControl.HideTimeLess();
				
			break;
		case GAME_ST_Lose:
			FX_TimeOut.SetActive(false);
			Fill.GetComponent<Animator>().enabled=false;
			smallDuiHuaControl.HideTimeLess();
			break;
		}
	}

	public void Init(NewTaskInfo nti)
	{
		isShowFinishPackage =false;
		isTimePause = true;
		gameState = GAME_ST_Guide;
		//初始化结算信息
		RewardCoin = 0;
		RewardShuxing = 0;
		
		
		//初始化结算面板状态
		task.gameObject.SetActive(false);
		
		//初始化分数信息
		Score = 0;
		// The target of 10 here matches the win check in the click handlers and in FinishOnClick.
		text_Score.text = Score + "/" + 10;
		
		//初始化时间信息
		slider_time.value = 1;
		text_Time.text = TIME_ALL + "秒";
		
		//初始化进度条
		slider_Score.value = 0;
		Fill.GetComponent<Animator>().enabled=false;
		Fill.GetComponent<Image>().color=new Color(1,1,1,1);
		
		taskInfo = nti;
		anim_ready.transform.gameObject.SetActive(false);
		image_Block.gameObject.SetActive(true);
		image_FXBlock.gameObject.SetActive(false);
		FX_TimeOut.SetActive(false);

		ShowGuide();
	}

	/// <summary>
	/// 显示新手引导
	/// </summary>
	public void ShowGuide()
	{
		guide.SetActive (true);
		guide.GetComponent<TaskGuideScript> ().ShowGuide1 ();
	}

	/// <summary>
	/// 点击新手引导
	/// </summary>
	public void ClickGuide()
	{
		guide.SetActive (false);
		timeSpend = TIME_READY;
		gameState=GAME_ST_READY_GO;
		// The first round is dealt only after the guide is dismissed, so the slot layout appears
		// together with the countdown.
		InitNeedClickNum ();

		anim_ready.transform.gameObject.SetActive(true);
		// Rebind resets the animator to its starting state, so the countdown animation plays from
		// the beginning on every new game.
		anim_ready.Rebind();
	}
	
	/// <summary>
	/// 显示胜利信息
	/// </summary>
	private IEnumerator ShowWin()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN);
		yield return new WaitForSeconds(0.5f);
		task.gameObject.SetActive(true);
		task.Init((int)PanelYname.New_Learn_Performance, taskInfo, "任务完成", 0,taskInfo.commerce,taskInfo.addgold, true, OnYes, OnClose);
	}
	/// <summary>
	/// 显示失败信息
	/// </summary>
	private IEnumerator ShowLose()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN);
		yield return new WaitForSeconds(0.5f);
		task.gameObject.SetActive(true);
		// Gives half of each reward using integer division. For example, an addgold of 25 pays 12
		// on a loss, and OnNo applies the same halving.
		task.Init((int)PanelYname.New_Learn_Performance, taskInfo, "任务失败", 0, taskInfo.commerce/2, taskInfo.addgold/2, false, OnNo, OnClose);	
	}
	
	public void OnYes()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE);
		// Local values are changed before the server call. Rewards are kept in fields so the top
		// bar can show them after success, or they are taken back after a failure.
		PlayerManager.Instance.SelfInfo.money += taskInfo.addgold;
		PlayerManager.Instance.playerData.commerce += taskInfo.commerce;
		RewardCoin = taskInfo.addgold;
		RewardShuxing = taskInfo.commerce;
		Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
	}
	
	public void OnNo()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE);
		PlayerManager.Instance.SelfInfo.money += taskInfo.addgold / 2;
		PlayerManager.Instance.playerData.commerce += taskInfo.commerce / 2;
		RewardCoin = taskInfo.addgold / 2;
		RewardShuxing = taskInfo.commerce / 2;
		Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnTouchGameComplete);
	}

	/// <summary>
	/// 服务事件
	/// </summary>
	private void OnTouchGameComplete(Header header, string s)
	{
		// The panel is closed and the reward effects are shown only when both header.code and
		// res.data are 0. Otherwise the panel stays open, the reward is taken back and the result
		// shown again.
		if (header.code == 0)
		{
			ChangePlayerInfoResp res = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (res.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime(header.time);
				OnClose();
				Main.instance.obj_topBar.gameObject.SetActive(true);
				Main.instance.ShowPanelNewTask();
				Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
				Main.instance.obj_topBar.ShowCommerceEffect(RewardShuxing);
				return;
			}
		}
		// The two reward fields hold exactly what OnYes or OnNo added, so subtracting them brings
		// the local values back to where they were.
		PlayerManager.Instance.SelfInfo.money -= RewardCoin;
		PlayerManager.Instance.playerData.commerce -= RewardShuxing;
		// Showing the result panel again lets the player press its button once more and resend the
		// request.
		task.gameObject.SetActive(true);
		WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
	}
	
	public void OnClose()
	{
		AdsManager.instance.showInsertAds_TaskResult();
		gameObject.SetActive(false);
		Main.instance.obj_topBar.Move_Out();
	}
	
	public void OnClick_Back()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 初始化数据
	/// </summary>
	private void InitNeedClickNum()
	{
		// With int arguments, Random.Range leaves out the upper bound, so each column needs 1, 2
		// or 3 taps.
		NeedClickNum_A = Random.Range(1, 4);
		NeedClickNum_B = Random.Range(1, 4);
		NeedClickNum_C = Random.Range(1, 4);
		TempNum_A = NeedClickNum_A;
		TempNum_B = NeedClickNum_B;
		TempNum_C = NeedClickNum_C;

		if (NeedClickNum_A + NeedClickNum_B + NeedClickNum_C >= 3 && NeedClickNum_A + NeedClickNum_B + NeedClickNum_C <= 9) 
		{
			Debug.Log("NeedClickNum_A:" + NeedClickNum_A + "NeedClickNum_B:" + NeedClickNum_B + "NeedClickNum_C:" + NeedClickNum_C);
			// Shows one background slot per required tap and hides every item left from the last
			// round.
			InitImageItemBg();
			RemoveAllItemImage();
		}
		else 
		{
			InitNeedClickNum();
		}
	}
	
	/// <summary>
	/// 等待一定时间 再初始化数据
	/// </summary>
	/// <returns>The need click number wait second.</returns>
	private IEnumerator InitNeedClickNumWaitSecond()
	{
		// The short delay lets the tap and success effects be seen before the slots are reset.
		yield return new WaitForSeconds(waitSecond);
		InitNeedClickNum();
	}
	
	/// <summary>
	/// 点击A按钮
	/// </summary>
	public void Click_Button_A()
	{
		if (NeedClickNum_A != 0) 
		{
			// TempNum_A minus NeedClickNum_A gives the next slot to fill. With a starting count of
			// 3, the taps fill slots 0, 1 and 2 while NeedClickNum_A drops from 3 to 0.
			Image_Items_A[TempNum_A - NeedClickNum_A].gameObject.SetActive(true);
			Image_Items_A[TempNum_A - NeedClickNum_A].gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			Sequence s = DOTween.Sequence();//序列动画
			s.Append(Image_Items_A[TempNum_A - NeedClickNum_A].gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
			s.Append(Image_Items_A[TempNum_A - NeedClickNum_A].gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
			NeedClickNum_A--;
			Debug.Log("NeedClickNum_A:" + NeedClickNum_A);
			// A round counts only when all three columns reach zero, whichever button makes the
			// last tap.
			if (NeedClickNum_A + NeedClickNum_B + NeedClickNum_C == 0) 
			{
				Score++;
				text_Score.text = Score + "/" + 10;
				if (Score != 10) 
				{
					// The score bar fills in tenths. For example, a Score of 4 gives 0.4.
					slider_Score.value = (Score * 1.0f / 10);
					ShowRightFX();
					StartCoroutine(InitNeedClickNumWaitSecond());
				}
				else 
				{
					slider_Score.value = 1f;
					gameState = GAME_ST_Win;
					StartCoroutine(ShowWin());
				}
			}
		}
		else 
		{
			// Tapping a column that is already full deals a new round at once and applies the time
			// penalty.
			InitNeedClickNum();
			ClickShowWrong();
		}
	}
	
	/// <summary>
	/// 点击B按钮
	/// </summary>
	public void Click_Button_B()
	{
		// Works like Click_Button_A, using column B's counters and item images.
		if (NeedClickNum_B != 0) 
		{
			Image_Items_B[TempNum_B - NeedClickNum_B].gameObject.SetActive(true);
			Image_Items_B[TempNum_B - NeedClickNum_B].gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			Sequence s = DOTween.Sequence();//序列动画
			s.Append(Image_Items_B[TempNum_B - NeedClickNum_B].gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
			s.Append(Image_Items_B[TempNum_B - NeedClickNum_B].gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
			NeedClickNum_B--;
			Debug.Log("NeedClickNum_B:" + NeedClickNum_B);
			if (NeedClickNum_A + NeedClickNum_B + NeedClickNum_C == 0) 
			{
				Score++;
				text_Score.text = Score + "/" + 10;
				if (Score != 10) 
				{
					slider_Score.value = (Score * 1.0f / 10);
					ShowRightFX();
					StartCoroutine(InitNeedClickNumWaitSecond());
				}
				else 
				{
					slider_Score.value = 1f;
					gameState = GAME_ST_Win;
					StartCoroutine(ShowWin());
				}
			}
		}
		else 
		{
			InitNeedClickNum();
			ClickShowWrong();
		}
	}
	
	/// <summary>
	/// 点击C按钮
	/// </summary>
	public void Click_Button_C()
	{
		// Works like Click_Button_A, using column C's counters and item images.
		if (NeedClickNum_C != 0) 
		{
			Image_Items_C[TempNum_C - NeedClickNum_C].gameObject.SetActive(true);
			Image_Items_C[TempNum_C - NeedClickNum_C].gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			Sequence s = DOTween.Sequence();//序列动画
			s.Append(Image_Items_C[TempNum_C - NeedClickNum_C].gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
			s.Append(Image_Items_C[TempNum_C - NeedClickNum_C].gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
			NeedClickNum_C--;
			Debug.Log("NeedClickNum_C:" + NeedClickNum_C);
			if (NeedClickNum_A + NeedClickNum_B + NeedClickNum_C == 0) 
			{
				Score++;
				text_Score.text = Score + "/" + 10;
				if (Score != 10) 
				{
					slider_Score.value = (Score * 1.0f / 10);
					ShowRightFX();
					StartCoroutine(InitNeedClickNumWaitSecond());
				}
				else 
				{
					slider_Score.value = 1f;
					gameState = GAME_ST_Win;
					StartCoroutine(ShowWin());
				}
			}
		}
		else 
		{
			InitNeedClickNum();
			ClickShowWrong();
		}
	}
	
	/// <summary>
	/// 显示错误点击信息
	/// </summary>
	private void ClickShowWrong()
	{
		text_fly.text="-2";
		ToolFunc.FlyTo(text_fly);

		// The penalty comes straight off the clock. If the timer is running and this takes it to
		// zero or below, the next Update ends the game as a loss.
		timeSpend -= 2;
		ShowWrongFX();
	}
	
	/// <summary>
	/// 显示正确点击特效
	/// </summary>
	private void ShowRightFX()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_RIGHT);
		isTimePause=false;
		// Turning the effect object off and then on makes the effect start over even if the last
		// one is still playing.
		ps_Right.gameObject.SetActive (false);
		ps_Right.gameObject.SetActive (true);
		
		ps_Right.Play();
		smallDuiHuaControl.ShowRight();
		// The timer stays paused for as long as the particle effect lasts, through
		// ChangeTimePause.
		float time=ToolFunc.ParticleSystemLength(ps_Right.transform);
		StartCoroutine(ChangeTimePause(time));
	}
	
	/// <summary>
	/// 显示错误点击特效
	/// </summary>
	private void ShowWrongFX()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WRONG);
		isTimePause=false;
		ps_Wrong.gameObject.SetActive (false);
		ps_Wrong.gameObject.SetActive (true);
		
		ps_Wrong.Play();
		smallDuiHuaControl.ShowWrong();
		float time=ToolFunc.ParticleSystemLength(ps_Wrong.transform);
		StartCoroutine(ChangeTimePause(time));
	}
	
	private IEnumerator ChangeTimePause(float time)
	{
		// The overlay blocks any taps while the effect plays and the timer is stopped.
		image_FXBlock.gameObject.SetActive(true);
		yield return new WaitForSeconds(time);
		image_FXBlock.gameObject.SetActive(false);
		isTimePause=true;
	}
	
	/// <summary>
	/// 初始化显示多少道具
	/// </summary>
	private void InitImageItemBg()
	{
		// All three slots in each column are hidden first, so each of the six slot arrays needs at
		// least 3 elements.
		for (int i = 0; i < 3; i++) 
		{
			Image_ItemsBg_A[i].gameObject.SetActive(false);
			Image_ItemsBg_B[i].gameObject.SetActive(false);
			Image_ItemsBg_C[i].gameObject.SetActive(false);
		}
		
		// A slot is shown when its index is below the column's count. For example, a count of 2
		// shows slots 0 and 1.
		for (int i = 0; i < 3; i++) 
		{
			if (i < NeedClickNum_A)
			{
				Image_ItemsBg_A[i].gameObject.SetActive(true);
			}
			if (i < NeedClickNum_B) 
			{
				Image_ItemsBg_B[i].gameObject.SetActive(true);
			}
			if (i < NeedClickNum_C) 
			{
				Image_ItemsBg_C[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// 清空道具
	/// </summary>
	private void RemoveAllItemImage()
	{
		for (int i = 0; i < 3; i++) 
		{
			Image_Items_A[i].gameObject.SetActive(false);
			Image_Items_B[i].gameObject.SetActive(false);
			Image_Items_C[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 点击任务完成按钮
	/// </summary>
	public void FinishOnClick()
	{
		//判断是否激活
		if(PlayerManager.Instance.playerData.finish_Package==1)
		{
			// Ignored outside the play state, so pressing it during the countdown or after a
			// result does nothing.
			if(gameState != GAME_ST_PLAY)
			{
				return;
			}
			// Skips straight to the full score and follows the same win path as finishing the
			// tenth round.
			Score=10;
			text_Score.text = Score + "/" + 10;
			slider_Score.value = 1f;
			gameState = GAME_ST_Win;
			StartCoroutine(ShowWin());
		}
		else
		{
			// Without the package, the game is paused and the package offer is shown in place of
			// finishing the task.
			Time.timeScale = 0;
			PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25) ;
		}
		
	}
}
