/*
 * Runs a timed clean-room mini-game: after a guide and a 4-second ready countdown, the player has
 * 40 seconds to score 10 rounds. Each round shows 16 items of three types, and one random type is
 * the target. Update drives the state machine from gameState, Init resets it, ClickGuide starts
 * it, and InitTaskNewRound takes each round's result to rebuild the board and either add a point
 * or remove two seconds. A win or a timeout opens the Panel_PopUpTask result with full or halved
 * rewards, and OnYes or OnNo settle them through a player-info sync or a local change sent by
 * ChangePlayerInfo.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_TaskGame_CleanRoom : MonoBehaviour {
	/// <summary>
	/// Seconds left in the current phase: counts down from TIME_READY in the ready state, then from
	/// TIME_ALL in play.
	/// </summary>
	private float timeSpend;
	//游戏时长
	private const float TIME_ALL = 40;
	private const float TIME_READY = 4;
	//0 开场动画 1 游戏中 2 赢 3 输
	private int gameState;
	/// <summary>
	/// GAME_ST_Guide and GAME_ST_Over have no case in Update, so nothing ticks while the guide
	/// waits or after the loss popup has been started.
	/// </summary>
	private const int GAME_ST_Guide = -1;
	private const int GAME_ST_READY_GO = 0;
	private const int GAME_ST_PLAY = 1;
	private const int GAME_ST_Win = 2;
	private const int GAME_ST_Lose = 3;
	private const int GAME_ST_Over = 4;

	//游戏参数

	/// <summary>
	/// 需要点击的物件数目
	/// </summary>
	private int NeedClickNum_A;
	private int NeedClickNum_B;
	private int NeedClickNum_C;
	
	/// <summary>
	/// 点击的物件数目
	/// </summary>
	private int TempNum_A;
	private int TempNum_B;
	private int TempNum_C;
	
	/// <summary>
	/// 分数
	/// </summary>
	private int Score;
	/// <summary>
	/// 当次等待时长
	/// </summary>
	private const float waitSecond = 0.4F;

	//显示的物品数目
	private const int showImageNum = 16;
	//清理物品类型
	private int targetType;
	/// <summary>
	/// Counts from the last RandomCountList call: items of the target type and of each of the two
	/// other types.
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
	/// One slot per shown item; InitTask and RemoveAllChild index it from 0 to 15, so it needs at
	/// least showImageNum entries.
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
	public Transform ItemParent;
	public Transform ItemParentStart;
	public Transform ItemParentEnd;
	public Text text_fly;

	public Button button_Finish;
	/// <summary>
	/// Lets the finish-package check in Update run once per Init instead of every frame.
	/// </summary>
	private bool isShowFinishPackage = false;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// The play timer counts down only while this is true; the right and wrong effects set it false
	/// until ChangeTimePause ends.
	/// </summary>
	private bool isTimePause = true;
	// Update is called once per frame
	void Update () {
		switch(gameState){
		case GAME_ST_READY_GO:
			timeSpend -=Time.deltaTime;
			button_Finish.gameObject.SetActive(false);
			if(timeSpend<=0F){
				gameState=GAME_ST_PLAY;
				anim_ready.gameObject.SetActive(false);
				timeSpend = TIME_ALL;
			}
			break;
		case GAME_ST_PLAY:
			// When finish_Package is 0 the package popup opens once at the start of play, and
			// timeScale 0 also stops the countdown because Time.deltaTime is scaled.
			if(!isShowFinishPackage){
				isShowFinishPackage = true;
				if(PlayerManager.Instance.playerData.finish_Package == 0){
					Time.timeScale = 0F;
					PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);
				}
			}
			button_Finish.gameObject.SetActive(true);
			image_Block.gameObject.SetActive(false);
			if(!isTimePause){
				return;
			}
			timeSpend -=Time.deltaTime;
			if(timeSpend<=0F){
				gameState=GAME_ST_Lose;
				text_Time.text = "时间到";
				slider_time.value = 0;
			}else{
				text_Time.text = (int)timeSpend+"秒";
				slider_time.value = timeSpend/TIME_ALL;
				// From 10 seconds left the time-out effect, fill animation and hint stay on; the
				// Win and Lose cases turn them off.
				if(timeSpend <= 10){
					FX_TimeOut.SetActive(true);
					Fill.GetComponent<Animator>().enabled = true;
					smallDuiHuaControl.ShowTimeLess();
				}
			}
			break;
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
			// Switching to GAME_ST_Over right after starting ShowLose keeps the coroutine from
			// starting again on later frames.
			gameState = GAME_ST_Over;
			break;
		}
	}

	/// <summary>
	/// 游戏流程
	/// </summary>
	public void Init(NewTaskInfo nti){
		// Leaves the game in GAME_ST_Guide with the block image shown, so no timer runs until
		// ClickGuide.
		isShowFinishPackage = false;
		isTimePause = true;
		RemoveAllChild();
		gameState = GAME_ST_Guide;
		RewardCoin=0;
		RewardShuxing=0;
		task.gameObject.SetActive(false);
		Score=0;
		
		text_Score.text = Score+"/10";
		
		slider_time.value = 1;
		text_Time.text = TIME_ALL+"秒";
		slider_Score.value = 0;
		Fill.GetComponent<Animator>().enabled = false;
		Fill.GetComponent<Image>().color = new Color(1F, 1F, 1F, 1F);
		
		taskInfo=nti;
		anim_ready.transform.gameObject.SetActive(false);
		image_Block.gameObject.SetActive(true);
		image_FXBlock.gameObject.SetActive(false);
		FX_TimeOut.SetActive(false);

		ShowGuide();
	}

	public void ShowGuide(){
		guide.SetActive(true);
		guide.GetComponent<TaskGuideScript>().ShowGuide1();
	}

	public void ClickGuide(){
		guide.SetActive(false);
		timeSpend = TIME_READY;
		gameState=GAME_ST_READY_GO;
		// The first round is built here, so items are already on the board during the ready
		// countdown; Rebind restarts the ready animation from its start.
		CleanRoomItem[] cleanItem = InitCleanRoomItemData();
		InitTask(cleanItem,targetType);

		anim_ready.transform.gameObject.SetActive(true);
		anim_ready.Rebind();
	}

	private IEnumerator ShowWin(){
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN,false);
		yield return new WaitForSeconds(0.5F);
		task.gameObject.SetActive(true);
		task.Init(1,taskInfo,"任务完成",1,taskInfo.charm,taskInfo.addgold,true,OnYes,OnClose);
	}

	private IEnumerator ShowLose(){
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WIN,false);
		yield return new WaitForSeconds(0.5F);
		task.gameObject.SetActive(true);
		// The failure popup offers half the charm and gold; integer division rounds down, e.g. 7
		// charm becomes 3.
		task.Init(1,taskInfo,"任务失败", 1,taskInfo.charm/2,taskInfo.addgold/2,false,OnNo,OnClose);
	}

	public void OnYes(){
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE,false);
		// With syncPlayerInfo the result goes out as the task id and 0 (OnNo sends -1), and
		// OnTouchGameComplete runs as PlayerManager's callback. Otherwise the reward is added
		// locally, recorded in RewardCoin and RewardShuxing, and saved through ChangePlayerInfo.
		if(CommnSdk.syncPlayerInfo){
			PlayerManager thisPlayerManager = PlayerManager.Instance;
			thisPlayerManager.netCallback = OnTouchGameComplete;
			Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.taskcleanroom, taskInfo.id+"|"+0,new DelegateGameNetCallBack(thisPlayerManager.updatePlayerInfo));
		}else{
			PlayerManager.Instance.SelfInfo.money += taskInfo.addgold;
			PlayerManager.Instance.playerData.charm += taskInfo.charm;
			RewardCoin = taskInfo.addgold;
			RewardShuxing = taskInfo.charm;
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo,new DelegateGameNetCallBack(OnTouchGameComplete));
		}
	}
	
	public void OnNo(){
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE,false);
		if(CommnSdk.syncPlayerInfo){
			PlayerManager thisPlayerManager = PlayerManager.Instance;
			thisPlayerManager.netCallback = OnTouchGameCompleteNo;
			Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.taskcleanroom, taskInfo.id+"|"+-1,new DelegateGameNetCallBack(thisPlayerManager.updatePlayerInfo));
		}else{
			// For addgold 50 and charm 7 this adds 25 coins and 3 charm.
			PlayerManager.Instance.SelfInfo.money += taskInfo.addgold/2;
			PlayerManager.Instance.playerData.charm += taskInfo.charm/2;
			RewardCoin = taskInfo.addgold/2;
			RewardShuxing = taskInfo.charm/2;
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo,new DelegateGameNetCallBack(OnTouchGameComplete));
		}
	}
	
	private void OnTouchGameComplete(){
		// The sync path leaves these unset, so they are set before the effects show them.
		RewardCoin = taskInfo.addgold;
		RewardShuxing = taskInfo.charm;
		OnClose();
		Main.instance.obj_topBar.gameObject.SetActive(true);
		Main.instance.ShowPanelNewTask();
		Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
		Main.instance.obj_topBar.ShowCharmEffect(RewardShuxing);
	}

	/// <summary>
	/// Sync-path callback for a loss: shows the halved rewards, the same amounts OnNo adds on the
	/// local path.
	/// </summary>
	private void OnTouchGameCompleteNo(){
		RewardCoin = taskInfo.addgold/2;
		RewardShuxing = taskInfo.charm/2;
		OnClose();
		Main.instance.obj_topBar.gameObject.SetActive(true);
		Main.instance.ShowPanelNewTask();
		Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
		Main.instance.obj_topBar.ShowCharmEffect(RewardShuxing);
	}


	
	private void OnTouchGameComplete(Header header, string s){
		//结算完成回调
		if (header.code == ClientError.NONE) {
			ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (resp.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime(header.time);
				OnClose();
				Main.instance.obj_topBar.gameObject.SetActive(true);
				Main.instance.ShowPanelNewTask();
				Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
				Main.instance.obj_topBar.ShowCharmEffect(RewardShuxing);
				return;
			}
		}
		// Not saved: the reward added for it is taken back and the result shown again, so a second
		// claim adds it once.
		PlayerManager.Instance.SelfInfo.money -= RewardCoin;
		PlayerManager.Instance.playerData.charm -= RewardShuxing;
		task.gameObject.SetActive(true);
		WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
	}

	public void OnClose(){
		// Shows an interstitial ad, hides this panel and moves the top bar out; the completion
		// handlers then turn the top bar back on.
		AdsManager.instance.showInsertAds_TaskResult();
		gameObject.SetActive(false);
		Main.instance.obj_topBar.Move_Out();
	}

	#region 算法
	
	public void InitTask(CleanRoomItem[] cri,int targetType){
		RemoveAllChild();

		// Items are placed under a parent that is first moved to the end point, then the parent
		// tweens to the start point over 0.6 s, so each new board slides in.
		ItemParent.position = ItemParentEnd.position;
		for (int i=0; i<cri.Length; i++)
		{
			GameObject go = Instantiate(Prefab_CleanRoomItem);
			go.GetComponent<Prefab_CleanRoomItem>().Init(cri[i]);
			go.transform.parent = Position[i];
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			// go is declared inside the loop, so each listener captures its own item.
			go.GetComponent<Button>().onClick.AddListener(()=>
			                                              {
				go.GetComponent<Prefab_CleanRoomItem>().OnClick();
			});
		}

		ItemParent.DOMove (ItemParentStart.position,0.6F);
	}

	void RemoveAllChild(){
		for (int i=0; i<showImageNum; i++)
		{
			ToolFunc.RemoveAllChild(Position[i]);
		}
	}

	CleanRoomItem[] InitCleanRoomItemData(){

		
		// Target type is 0, 1 or 2, because the int overload of Random.Range excludes the upper
		// bound.
		targetType = UnityEngine.Random.Range(0,3);
		Debug.Log("===targetType:"+targetType);
		int[] types = RandomCountList(targetType);
		List<CleanRoomItem> items = new List<CleanRoomItem>();
		for (int i=0; i<types.Length; i++)
		{
			CleanRoomItem cri = new CleanRoomItem();
			cri.Index = i;
			cri.Type = types[i];
			cri.RightClick = targetType == types[i];
			items.Add(cri);
		}

		return items.ToArray();
	}

	/// <summary>
	/// Draws 16 types evenly from 0 to 2 and redraws recursively until at least 7 are the target
	/// and each other type has at least 2. For example, counts of 8, 4 and 4 are accepted, while 8,
	/// 7 and 1 are redrawn.
	/// </summary>
	private int[] RandomCountList(int TargteType){
		targetCount=0;
		anotherACount=0;
		anotherBCount=0;
		int anotherA = 0;
		int anotherB = 0;
		// Picks the two non-target types in ascending order.
		if(TargteType == 0){
			anotherA = 1;
			anotherB = 2;
		}
		if(TargteType == 1){
			anotherA = 0;
			anotherB = 2;
		}
		if(TargteType == 2){
			anotherA = 0;
			anotherB = 1;
		}

		int[] types = new int[showImageNum];

		for (int i=0; i<types.Length; i++)
		{
			types[i] = UnityEngine.Random.Range(0,3);
		}

		for (int i=0; i<types.Length; i++)
		{
			if(types[i] == TargteType){
				targetCount++;
			}
			if(types[i] == anotherA){
				anotherACount++;
			}
			if(types[i] == anotherB){
				anotherBCount++;
			}
		}

		if(targetCount>=7 && anotherACount>1 && anotherBCount>1){
			Debug.Log("TargteType:"+TargteType+"targetCount:"+targetCount+"anotherACount:"+ anotherACount+ "anotherBCount:" +anotherBCount);
			return types;
		}else{
			Debug.Log("TargteType:"+TargteType+"targetCount:"+targetCount+"anotherACount:"+ anotherACount+ "anotherBCount:" +anotherBCount);
			return RandomCountList(TargteType);
		}
	}

	#endregion

	/// <summary>
	/// Takes each round's outcome. A right pick adds a point and deals a new board until the tenth
	/// point wins; a wrong pick costs 2 seconds and also deals a new board.
	/// </summary>
	public void InitTaskNewRound(bool win)
	{
		if (win) {
			Score++;
			ShowRightFX();
			text_Score.text = Score+"/10";
			if(Score != 10){
				// Progress as a fraction of 10, e.g. 3 points give 0.3.
				slider_Score.value = 1.0F*Score/10F;
				CleanRoomItem[] cleanItem = InitCleanRoomItemData();
				InitTask(cleanItem,targetType);
			}else{
				slider_Score.value = 1;
				gameState=GAME_ST_Win;
				StartCoroutine(ShowWin());
			}
		}
		else {
			ShowWrongFX();
			text_fly.text = "-2";
			ToolFunc.FlyTo(text_fly);
			// If this drops the time to zero or below, the first play frame after the effect pause
			// turns the game into a loss.
			timeSpend -= 2F;
			CleanRoomItem[] cleanItem = InitCleanRoomItemData();
			InitTask(cleanItem,targetType);
		}
	}

	void ShowRightFX(){
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_RIGHT,false);
		isTimePause = false;
		// Toggled off and on so that a repeat pick replays the effect from its start.
		ps_Right.gameObject.SetActive(false);
		ps_Right.gameObject.SetActive(true);
		ps_Right.Play();
		smallDuiHuaControl.ShowRight();
		// The timer pause lasts as long as ToolFunc reports for the particle system, with
		// image_FXBlock shown meanwhile.
		float waitTime = ToolFunc.ParticleSystemLength(ps_Right.transform);
		StartCoroutine(ChangeTimePause(waitTime));
	}

	void ShowWrongFX(){
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_TASK_WRONG,false);
		isTimePause = false;
		ps_Wrong.gameObject.SetActive(false);
		ps_Wrong.gameObject.SetActive(true);
		ps_Wrong.Play();
		smallDuiHuaControl.ShowWrong();
		float waitTime = ToolFunc.ParticleSystemLength(ps_Wrong.transform);
		StartCoroutine(ChangeTimePause(waitTime));
	}

	IEnumerator ChangeTimePause(float time){
		image_FXBlock.gameObject.SetActive(true);
		yield return new WaitForSeconds(time);
		image_FXBlock.gameObject.SetActive(false);
		isTimePause = true;
	}

	public void FinishOnClick(){
		// Instant finish works only when finish_Package is 1, and only during play; otherwise the
		// game pauses and the package popup opens.
		if(PlayerManager.Instance.playerData.finish_Package == 1){
			if(gameState != GAME_ST_PLAY){
				return;
			}
			// Skips the remaining rounds: the score is set straight to 10 and the win popup opens,
			// as in InitTaskNewRound.
			Score = 10;
			text_Score.text = Score+"/10";
			slider_Score.value = 1;
			gameState=GAME_ST_Win;
			StartCoroutine(ShowWin());
		}else{
			Time.timeScale = 0F;
			PackageManager.instance.ShowPopPackage((int)PACKAGEID.ID_25);
		}
	}
}


/// <summary>
/// One board cell: slot index, type 0 to 2, and whether it matches the round's target type.
/// </summary>
public class CleanRoomItem{
	public int Index;
	public int Type;
	public bool RightClick;
}
