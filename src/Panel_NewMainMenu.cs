/*
 * Runs the main menu screen. JudgeButton reveals menu buttons by story progress. The bottom-bar
 * handlers swap between the movie list, task, game, zhenCang and message panels, and the girl
 * arrows cycle the current girl and outfit before syncing the choice. Update runs every frame: it
 * clears two click locks, refreshes the per-girl unlock countdowns in test-movie mode, and shows
 * or hides the privilege and gift buttons. When a bottom panel is already open, it is hidden
 * through Main.instance and the target panel opens in the hide callback. InitMenuData must run
 * before Update in test-movie mode, because that loop reads girlVideoData, which is filled only in
 * InitMenuData.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_NewMainMenu : MonoBehaviour
{
	/// <summary>
	/// Indices into obj_btn; JudgeButton uses them to pick which menu button to reveal at each
	/// progress threshold.
	/// </summary>
	public static int btn_cos = 1;

	public static int btn_bag = 2;

	public static int btn_juQing = 3;

	public static int btn_movieList = 4;

	public static int btn_task = 5;

	public static int btn_game = 6;

	/// <summary>
	/// Has no initializer, so it is 0 and the shop button is obj_btn[0] unless other code assigns
	/// it.
	/// </summary>
	public static int btn_shop;

	public static int btn_zhenCang = 7;

	public static int btn_sms = 8;

	private const int TimeSpace = 2;

	public bool isTutorial;

	public MainMenuMovieCtrl mainMenuMovieCtrl;

	public Image image_ClothesRedPoint;

	public Image image_SmsRedPoint;

	/// <summary>
	/// Backgrounds picked by ShowImageBg: index 0 for the movie list, 1 for task, 2 for game, 3 for
	/// the zhenCang list and 4 for messages.
	/// </summary>
	public Image[] image_bg;

	public bool isNewMovie0;

	public bool isNewMovie1;

	public bool isNewMovie2;

	public GameObject obj_touch;

	public GameObject obj_btnTop;

	public GameObject obj_btnDown;

	public GameObject[] obj_btn;

	public Button button_Privilege;

	public GameObject btn_sigle;

	public GameObject btn_exit;

	public Button checkLeft;

	public Button checkRight;

	public GameObject btn_activite;

	public UnityEngine.UI.Text[] textGirlVideoTime;

	public Button[] btn_testGirlVideo;

	public GameObject[] obj_time;

	public UnityEngine.UI.Image[] imgBarTop;

	/// <summary>
	/// Parallel arrays sized to the girl count in InitMenuData. They hold the next unplayed video
	/// per girl, its position in that girl's list, and whether its unlock time has passed, which
	/// Update sets.
	/// </summary>
	private TestPlayerStoryVideoData[] girlVideoData;

	private int[] girlVideoIndex;

	private bool[] girlVideoCanPlay;

	private NewStoryVideoInfo video;

	/// <summary>
	/// Touch lock: set by the OnClick_Touch handlers and cleared by Update after more than 5
	/// seconds, so a new touch video cannot start sooner.
	/// </summary>
	private float tempTime;

	private bool isTime;

	/// <summary>
	/// Bottom-bar debounce: set by the bottom-button handlers and cleared by Update after more than
	/// 0.6 seconds; clicks in between return at once.
	/// </summary>
	private float bottomBtnTempTime;

	private bool isBottomBtnTime;

	/// <summary>
	/// Bought outfit ids per girl, filled by initCheckCloths. They are not cleared here, and
	/// Contains checks keep repeated fills free of duplicates.
	/// </summary>
	private List<int> girl0HaveCloths = new List<int>();

	private List<int> girl1HaveCloths = new List<int>();

	private List<int> girl2HaveCloths = new List<int>();

	private void Awake()
	{
		isNewMovie0 = false;
		isNewMovie1 = false;
		isNewMovie2 = false;
		// Backgrounds start hidden; ShowImageBg turns one on when a bottom panel opens.
		AllImageBgHide();
		// The exit button is turned on for Android alone, matching onClick_exit, which does
		// nothing on other platforms.
		if (Application.platform == RuntimePlatform.Android)
		{
			btn_exit.SetActive(true);
		}
	}

	/// <summary>
	/// Hides every button, then re-enables them by gameMainProgress thresholds. Example: at
	/// progress 35 the juQing, movie list, cos and task buttons and the bottom bar show. At exactly
	/// 65 both juQing (needs &lt; 65) and sms (needs &gt; 65) stay hidden.
	/// </summary>
	public void JudgeButton()
	{
		Debug.Log("JudgeButton" + Main.instance.gameMainProgress);
		obj_btnDown.gameObject.SetActive(false);
		for (int i = 0; i < obj_btn.Length; i++)
		{
			obj_btn[i].gameObject.SetActive(false);
		}
		if (Main.instance.gameMainProgress > 0)
		{
			Main.instance.obj_topBar.gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 5 && Main.instance.gameMainProgress < 65)
		{
			obj_btn[btn_juQing].gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 10)
		{
			obj_btnDown.gameObject.SetActive(true);
			obj_btn[btn_movieList].gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 20)
		{
			obj_btn[btn_cos].gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 30)
		{
			obj_btn[btn_task].gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 40)
		{
			obj_btn[btn_game].gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 45)
		{
			obj_btn[btn_shop].gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 50)
		{
			obj_btn[btn_bag].gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 60)
		{
			obj_btn[btn_zhenCang].gameObject.SetActive(true);
		}
		if (Main.instance.gameMainProgress > 65)
		{
			obj_btn[btn_sms].gameObject.SetActive(true);
		}
		// From 10001 on, the girl arrows show and the activity button's visibility is handed to
		// ActiviteManager through the showOrHideActivite callback.
		if (Main.instance.gameMainProgress >= 10001)
		{
			ShowGirlCheckBtn(true);
			ActiviteManager.instance.canShowActiviteWithUser(showOrHideActivite);
		}
	}

	private void showOrHideActivite(bool isShow)
	{
		btn_activite.SetActive(isShow);
	}

	/// <summary>
	/// Uses the same progress gate as JudgeButton, so the activity check can be rerun without
	/// rebuilding the buttons.
	/// </summary>
	public void canShowActivite()
	{
		if (Main.instance.gameMainProgress >= 10001)
		{
			ActiviteManager.instance.canShowActiviteWithUser(showOrHideActivite);
		}
	}

	public void setActiviteHide()
	{
		showOrHideActivite(false);
	}

	public void hideOtherObj()
	{
		Debug.Log("点击了bg");
		Main.instance.obj_topBar.HideInfo();
	}

	public void showOrHideSigle(bool isShow)
	{
		btn_sigle.SetActive(isShow);
	}

	public void ShowClothesRedPoint(bool show)
	{
		image_ClothesRedPoint.gameObject.SetActive(show);
	}

	public void ShowSmsRedPoint(bool show)
	{
		image_SmsRedPoint.gameObject.SetActive(show);
	}

	public void ShowGirlCheckBtn(bool show)
	{
		checkLeft.gameObject.SetActive(show);
		checkRight.gameObject.SetActive(show);
	}

	/// <summary>
	/// In test-movie mode, hides the per-girl buttons and timers, then stores for each girl the
	/// first video whose isPlay is false; Update later decides when it may play.
	/// </summary>
	public void InitMenuData()
	{
		switch (Main.instance.testGameType)
		{
		case Main.GameType.GAMETYPE_NONE:
			obj_btnDown.gameObject.SetActive(true);
			break;
		case Main.GameType.GAMETYPE_TEST_MOVE:
			{
				obj_btnDown.gameObject.SetActive(false);
				// Loops over obj_time but indexes btn_testGirlVideo too, so both arrays need at
				// least obj_time.Length entries.
				for (int j = 0; j < obj_time.Length; j++)
				{
					btn_testGirlVideo[j].gameObject.SetActive(false);
					obj_time[j].gameObject.SetActive(false);
				}
				int girlCount = PlayerManager.Instance.playerData.testPlayerSotryVideoData.Length;
				girlVideoData = new TestPlayerStoryVideoData[girlCount];
				girlVideoIndex = new int[girlCount];
				girlVideoCanPlay = new bool[girlCount];
				Debug.Log("time : " + DateTimeUtils.ConvertLongDateTime(DateTimeUtils.instance.getCurrentDateTimeLong()));
				for (int i = 0; i < girlCount; i++)
				{
					// Placeholder kept when every video of this girl is already played; its index
					// stays 0 and girlVideoCanPlay stays false until Update checks unLockTime.
					girlVideoData[i] = new TestPlayerStoryVideoData();
					for (int k = 0; k < PlayerManager.Instance.playerData.testPlayerSotryVideoData[i].Count; k++)
					{
						if (PlayerManager.Instance.playerData.testPlayerSotryVideoData[i][k].isPlay)
						{
							continue;
						}
						girlVideoData[i] = PlayerManager.Instance.playerData.testPlayerSotryVideoData[i][k];
						girlVideoIndex[i] = k;
						// Starts locked; Update sets it true once unLockTime is no longer in the
						// future.
						girlVideoCanPlay[i] = false;
						break;
					}
				}
				break;
			}
		}
	}

	public void ClickShowActivite()
	{
		Main.instance.ShowPanelActivite();
	}

	/// <summary>
	/// Plays girl 0's pending video as a MOVIE_TYPE_1 movie and hides this menu, or warns when
	/// Update has not yet unlocked it. ClickYuJie and ClickNvShen do the same for girls 1 and 2.
	/// </summary>
	public void ClickLuoLi()
	{
		Debug.Log("点击萝莉");
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
		Debug.Log(string.Empty + girlVideoData[0].videoIndex);
		if (girlVideoCanPlay[0])
		{
			video = ToolFunc.searchStoryVideoName(girlVideoData[0].videoIndex);
			Main.instance.ShowPanelMovie(video, Panel_Movie.MOVIE_TYPE_1);
			gameObject.SetActive(false);
		}
		else
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "解锁时间未到，暂时无法观看！");
		}
	}

	public void ClickYuJie()
	{
		Debug.Log("点击御姐");
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
		Debug.Log(string.Empty + girlVideoData[1].videoIndex);
		if (girlVideoCanPlay[1])
		{
			video = ToolFunc.searchStoryVideoName(girlVideoData[1].videoIndex);
			Main.instance.ShowPanelMovie(video, Panel_Movie.MOVIE_TYPE_1);
			gameObject.SetActive(false);
		}
		else
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "解锁时间未到，暂时无法观看！");
		}
	}

	public void ClickNvShen()
	{
		Debug.Log("点击女神");
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
		if (girlVideoCanPlay[2])
		{
			video = ToolFunc.searchStoryVideoName(girlVideoData[2].videoIndex);
			Main.instance.ShowPanelMovie(video, Panel_Movie.MOVIE_TYPE_1);
			gameObject.SetActive(false);
		}
		else
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "解锁时间未到，暂时无法观看！");
		}
	}

	public void OnClickCheckLeft()
	{
		putClose(true);
	}

	public void OnClickCheckRight()
	{
		putClose(false);
	}

	/// <summary>
	/// Matches each player clothes entry against GameInfoManager.ClothesData by id. When the entry
	/// is bought, its id is filed under the catalogue's girl value 0, 1 or 2; other girl values are
	/// ignored. Cost grows with player entries times catalogue entries.
	/// </summary>
	public void initCheckCloths()
	{
		for (int i = 0; i < PlayerManager.Instance.playerData.playerClothesDataList.Count; i++)
		{
			PlayerClothesData playerClothesData = PlayerManager.Instance.playerData.playerClothesDataList[i];
			for (int j = 0; j < GameInfoManager.ClothesData.Length; j++)
			{
				NewClothesData newClothesData = GameInfoManager.ClothesData[j];
				if (playerClothesData.indexId == newClothesData.id && playerClothesData.isBuy)
				{
					if (newClothesData.girl == 0 && !girl0HaveCloths.Contains(playerClothesData.indexId))
					{
						girl0HaveCloths.Add(playerClothesData.indexId);
					}
					if (newClothesData.girl == 1 && !girl1HaveCloths.Contains(playerClothesData.indexId))
					{
						girl1HaveCloths.Add(playerClothesData.indexId);
					}
					if (newClothesData.girl == 2 && !girl2HaveCloths.Contains(playerClothesData.indexId))
					{
						girl2HaveCloths.Add(playerClothesData.indexId);
					}
				}
			}
		}
	}

	/// <summary>
	/// Cycles curGirlId through 0, 1, 2 with wrap-around: left from 0 gives 2, right from 2 gives
	/// 0. It then picks that girl's outfit, reloads the menu video and syncs "girl|clothes" to the
	/// server, or in local mode saves the player.
	/// </summary>
	private void putClose(bool isLeft)
	{
		// Rebuilds the owned lists first, since the outfit choice below reads them. Each girl
		// needs at least one bought outfit, or the [0] read throws.
		initCheckCloths();
		if (isLeft)
		{
			PlayerManager.Instance.playerData.curGirlId--;
			if (PlayerManager.Instance.playerData.curGirlId < 0)
			{
				PlayerManager.Instance.playerData.curGirlId = 2;
			}
		}
		else
		{
			PlayerManager.Instance.playerData.curGirlId++;
			if (PlayerManager.Instance.playerData.curGirlId > 2)
			{
				PlayerManager.Instance.playerData.curGirlId = 0;
			}
		}
		if (PlayerManager.Instance.playerData.curGirlId == 0)
		{
			// With more than one owned outfit, the girl's saved choice is read from PlayerPrefs
			// under userId + "girl" + id, falling back to the first owned id. With exactly one,
			// that outfit is used directly.
			if (girl0HaveCloths.Count > 1)
			{
				PlayerManager.Instance.playerData.curClothesId = PlayerPrefs.GetInt(Panel_Login.userId + "girl" + 0, girl0HaveCloths[0]);
			}
			else
			{
				PlayerManager.Instance.playerData.curClothesId = girl0HaveCloths[0];
			}
		}
		else if (PlayerManager.Instance.playerData.curGirlId == 1)
		{
			if (girl1HaveCloths.Count > 1)
			{
				PlayerManager.Instance.playerData.curClothesId = PlayerPrefs.GetInt(Panel_Login.userId + "girl" + 1, girl1HaveCloths[0]);
			}
			else
			{
				PlayerManager.Instance.playerData.curClothesId = girl1HaveCloths[0];
			}
		}
		else if (PlayerManager.Instance.playerData.curGirlId == 2)
		{
			if (girl2HaveCloths.Count > 1)
			{
				PlayerManager.Instance.playerData.curClothesId = PlayerPrefs.GetInt(Panel_Login.userId + "girl" + 2, girl2HaveCloths[0]);
			}
			else
			{
				PlayerManager.Instance.playerData.curClothesId = girl2HaveCloths[0];
			}
		}
		Debug.Log(" PlayerManager.Instance.playerData.curClothesId:" + PlayerManager.Instance.playerData.curClothesId);
		Debug.Log(" PlayerManager.Instance.playerData.curGirlId:" + PlayerManager.Instance.playerData.curGirlId);
		// Reloads the menu video after both curGirlId and curClothesId are set, so it shows the
		// new pair.
		Main.instance.panel_newMainMenu.mainMenuMovieCtrl.InitVideoData();
		PlayerManager.Instance.netCallback = null;
		// Payload is "girl|clothes"; for example, girl 1 wearing outfit 12 sends "1|12".
		string value = PlayerManager.Instance.playerData.curGirlId + "|" + PlayerManager.Instance.playerData.curClothesId;
		// When syncPlayerInfo is set, the PutOnClothes command is sent and updatePlayerInfo
		// handles the reply; otherwise the whole SelfInfo is sent with no callback.
		if (CommnSdk.syncPlayerInfo)
		{
			Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.PutOnClothes, value, PlayerManager.Instance.updatePlayerInfo);
		}
		else
		{
			Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
		}
	}

	/// <summary>
	/// Steps through owned outfits across the girls. Left takes the current girl's previous outfit
	/// and right takes the next. At the edge it moves to the neighbouring girl, wrapping 0-2, and
	/// takes that girl's last outfit going left or first going right. Example going right for girl
	/// 0 with outfits [3, 5]: wearing 3 gives 5; wearing 5 moves to girl 1's first outfit.
	/// </summary>
	private void checkAllClothes(bool isLeft)
	{
		int curClothesId = PlayerManager.Instance.playerData.curClothesId;
		int curGirlId = PlayerManager.Instance.playerData.curGirlId;
		bool switchGirl = false;
		if (isLeft)
		{
			if (curGirlId == 0)
			{
				for (int i = 0; i < girl0HaveCloths.Count; i++)
				{
					int clothesId = girl0HaveCloths[i];
					if (clothesId == curClothesId)
					{
						// Switches girl whenever the previous index would be 0 or less. From index
						// 2 it moves to index 1, but from index 1 it switches girl.
						if (i - 1 <= 0)
						{
							switchGirl = true;
							break;
						}
						PlayerManager.Instance.playerData.curClothesId = girl0HaveCloths[i - 1];
						break;
					}
				}
			}
			if (curGirlId == 1)
			{
				for (int j = 0; j < girl1HaveCloths.Count; j++)
				{
					int clothesId = girl1HaveCloths[j];
					if (clothesId == curClothesId)
					{
						if (j - 1 <= 0)
						{
							switchGirl = true;
							break;
						}
						PlayerManager.Instance.playerData.curClothesId = girl1HaveCloths[j - 1];
						break;
					}
				}
			}
			if (curGirlId == 2)
			{
				for (int k = 0; k < girl2HaveCloths.Count; k++)
				{
					int clothesId = girl2HaveCloths[k];
					Debug.Log("clt：" + clothesId);
					Debug.Log("currentCid：" + curClothesId);
					if (clothesId == curClothesId)
					{
						if (k - 1 <= 0)
						{
							Debug.Log("已经是第一件");
							switchGirl = true;
							break;
						}
						Debug.Log("继续：" + girl2HaveCloths[k - 1]);
						PlayerManager.Instance.playerData.curClothesId = girl2HaveCloths[k - 1];
						break;
					}
				}
			}
			// If the current outfit is not found in the girl's list, switchGirl stays false and
			// nothing changes.
			if (switchGirl)
			{
				PlayerManager.Instance.playerData.curGirlId--;
				if (PlayerManager.Instance.playerData.curGirlId < 0)
				{
					PlayerManager.Instance.playerData.curGirlId = 2;
				}
				if (PlayerManager.Instance.playerData.curGirlId == 0)
				{
					PlayerManager.Instance.playerData.curClothesId = girl0HaveCloths[girl0HaveCloths.Count - 1];
				}
				else if (PlayerManager.Instance.playerData.curGirlId == 1)
				{
					PlayerManager.Instance.playerData.curClothesId = girl1HaveCloths[girl1HaveCloths.Count - 1];
				}
				else if (PlayerManager.Instance.playerData.curGirlId == 2)
				{
					PlayerManager.Instance.playerData.curClothesId = girl2HaveCloths[girl2HaveCloths.Count - 1];
				}
			}
		}
		else
		{
			Debug.Log("curGirlId------------" + curGirlId);
			if (curGirlId == 0)
			{
				for (int l = 0; l < girl0HaveCloths.Count; l++)
				{
					int clothesId = girl0HaveCloths[l];
					if (clothesId == curClothesId)
					{
						if (l + 1 >= girl0HaveCloths.Count)
						{
							switchGirl = true;
							break;
						}
						PlayerManager.Instance.playerData.curClothesId = girl0HaveCloths[l + 1];
						break;
					}
				}
			}
			if (curGirlId == 1)
			{
				for (int m = 0; m < girl1HaveCloths.Count; m++)
				{
					int clothesId = girl1HaveCloths[m];
					if (clothesId == curClothesId)
					{
						if (m + 1 >= girl1HaveCloths.Count)
						{
							switchGirl = true;
							break;
						}
						PlayerManager.Instance.playerData.curClothesId = girl1HaveCloths[m + 1];
						break;
					}
				}
			}
			if (curGirlId == 2)
			{
				for (int n = 0; n < girl2HaveCloths.Count; n++)
				{
					int clothesId = girl2HaveCloths[n];
					Debug.Log("clt____---" + clothesId);
					Debug.Log("currentCid---" + curClothesId);
					if (clothesId == curClothesId)
					{
						if (n + 1 >= girl2HaveCloths.Count)
						{
							Debug.Log("已经是第一件");
							switchGirl = true;
							break;
						}
						Debug.Log("继续：" + girl2HaveCloths[n + 1]);
						PlayerManager.Instance.playerData.curClothesId = girl2HaveCloths[n + 1];
						break;
					}
				}
			}
			if (switchGirl)
			{
				PlayerManager.Instance.playerData.curGirlId++;
				if (PlayerManager.Instance.playerData.curGirlId > 2)
				{
					PlayerManager.Instance.playerData.curGirlId = 0;
				}
				if (PlayerManager.Instance.playerData.curGirlId == 0)
				{
					PlayerManager.Instance.playerData.curClothesId = girl0HaveCloths[0];
				}
				else if (PlayerManager.Instance.playerData.curGirlId == 1)
				{
					PlayerManager.Instance.playerData.curClothesId = girl1HaveCloths[0];
				}
				else if (PlayerManager.Instance.playerData.curGirlId == 2)
				{
					PlayerManager.Instance.playerData.curClothesId = girl2HaveCloths[0];
				}
			}
		}
	}

	/// <summary>
	/// In test-movie mode the new movie list opens first; OnClickYes runs in either mode.
	/// </summary>
	public void OnClickJuQingButton()
	{
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			Main.instance.ShowPanelNewMovieList();
		}
		Main.instance.OnClickYes();
	}

	/// <summary>
	/// Bottom-bar toggle. With none of the four panels open, it opens the movie list at once. If
	/// the movie list is open, it closes. Any other open panel is hidden, and the list opens in its
	/// hide callback so the two do not show together. OnClick_NewTask, OnClick_GameList and
	/// OnClick_ZhenCang follow the same pattern.
	/// </summary>
	public void OnClick_MovieList()
	{
		Main.instance.obj_topBar.HideInfo();
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "此功能暂未开放！");
		}
		else
		{
			// Debounce: Update clears isBottomBtnTime 0.6 seconds later.
			if (isBottomBtnTime)
			{
				return;
			}
			isBottomBtnTime = true;
			SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
			if (!Main.instance.panel_newTask.isOpen && !Main.instance.panel_Game.isOpen && !Main.instance.panel_zhenCangList.isOpen && !Main.instance.panel_movieList.isOpen)
			{
				Main.instance.ShowPanelMovieList();
				ShowImageBg(0);
				return;
			}
			if (Main.instance.panel_movieList.isOpen)
			{
				Main.instance.panel_movieList.HideAndClose();
			}
			if (Main.instance.panel_newTask.isOpen)
			{
				Main.instance.panel_newTask.Hide(delegate
				{
					InitMovieListPanel();
				});
			}
			if (Main.instance.panel_Game.isOpen)
			{
				Main.instance.panel_Game.Hide(delegate
				{
					InitMovieListPanel();
				});
			}
			if (Main.instance.panel_zhenCangList.isOpen)
			{
				Main.instance.panel_zhenCangList.Hide(delegate
				{
					InitMovieListPanel();
				});
			}
		}
	}

	/// <summary>
	/// Runs from a Hide callback, after the previous panel has finished hiding.
	/// </summary>
	private void InitMovieListPanel()
	{
		Main.instance.ShowPanelMovieList();
		ShowImageBg(0);
	}

	public void OnClick_NewTask()
	{
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "此功能暂未开放！");
		}
		else
		{
			if (isBottomBtnTime)
			{
				return;
			}
			isBottomBtnTime = true;
			SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
			if (!Main.instance.panel_movieList.isOpen && !Main.instance.panel_Game.isOpen && !Main.instance.panel_zhenCangList.isOpen && !Main.instance.panel_newTask.isOpen)
			{
				// Hides the top bar's quan display before the task panel opens, in both the direct
				// path and the callback path.
				Main.instance.obj_topBar.showQuan(false);
				Main.instance.ShowPanelNewTask();
				ShowImageBg(1);
				return;
			}
			if (Main.instance.panel_newTask.isOpen)
			{
				Main.instance.panel_newTask.HideAndClose();
			}
			if (Main.instance.panel_movieList.isOpen)
			{
				Main.instance.panel_movieList.Hide(delegate
				{
					InitNewTaskPanel();
				});
			}
			if (Main.instance.panel_Game.isOpen)
			{
				Main.instance.panel_Game.Hide(delegate
				{
					InitNewTaskPanel();
				});
			}
			if (Main.instance.panel_zhenCangList.isOpen)
			{
				Main.instance.panel_zhenCangList.Hide(delegate
				{
					InitNewTaskPanel();
				});
			}
		}
	}

	private void InitNewTaskPanel()
	{
		Main.instance.obj_topBar.showQuan(false);
		Main.instance.ShowPanelNewTask();
		ShowImageBg(1);
	}

	public void OnClick_GameList()
	{
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "此功能暂未开放！");
		}
		else
		{
			if (isBottomBtnTime)
			{
				return;
			}
			isBottomBtnTime = true;
			SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
			Debug.Log("打开游戏列表");
			if (!Main.instance.panel_movieList.isOpen && !Main.instance.panel_newTask.isOpen && !Main.instance.panel_zhenCangList.isOpen && !Main.instance.panel_Game.isOpen)
			{
				Main.instance.ShowPanelGame();
				ShowImageBg(2);
				return;
			}
			if (Main.instance.panel_Game.isOpen)
			{
				Main.instance.panel_Game.HideAndClose();
			}
			if (Main.instance.panel_movieList.isOpen)
			{
				Main.instance.panel_movieList.Hide(delegate
				{
					InitGamePanel();
				});
			}
			if (Main.instance.panel_newTask.isOpen)
			{
				Main.instance.panel_newTask.Hide(delegate
				{
					InitGamePanel();
				});
			}
			if (Main.instance.panel_zhenCangList.isOpen)
			{
				Main.instance.panel_zhenCangList.Hide(delegate
				{
					InitGamePanel();
				});
			}
		}
	}

	private void InitGamePanel()
	{
		Main.instance.ShowPanelGame();
		ShowImageBg(2);
	}

	public void OnClick_ZhenCang()
	{
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "此功能暂未开放！");
		}
		else
		{
			if (isBottomBtnTime)
			{
				return;
			}
			isBottomBtnTime = true;
			SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
			Debug.Log("打开珍藏界面");
			if (!Main.instance.panel_movieList.isOpen && !Main.instance.panel_Game.isOpen && !Main.instance.panel_newTask.isOpen && !Main.instance.panel_zhenCangList.isOpen)
			{
				Main.instance.ShowPanelZhenCangList();
				ShowImageBg(3);
				return;
			}
			if (Main.instance.panel_zhenCangList.isOpen)
			{
				Main.instance.panel_zhenCangList.HideAndClose();
			}
			if (Main.instance.panel_movieList.isOpen)
			{
				Main.instance.panel_movieList.Hide(delegate
				{
					InitZhenCangPanel();
				});
			}
			if (Main.instance.panel_Game.isOpen)
			{
				Main.instance.panel_Game.Hide(delegate
				{
					InitZhenCangPanel();
				});
			}
			if (Main.instance.panel_newTask.isOpen)
			{
				Main.instance.panel_newTask.Hide(delegate
				{
					InitZhenCangPanel();
				});
			}
		}
	}

	private void InitZhenCangPanel()
	{
		Main.instance.ShowPanelZhenCangList();
		ShowImageBg(3);
	}

	public void OnClick_Shop()
	{
		Main.instance.obj_topBar.showQuan(false);
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "此功能暂未开放！");
			return;
		}
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
		Debug.Log("打开商店界面");
		Main.instance.ShowPanelShop(Panel_Shop.SHOP_TYPE_ITEMS);
		// Counts shop opens per user; the default is 1, so the first open stores 2.
		int shopOpenCount = PlayerPrefs.GetInt(Panel_Login.userId + "_shopSigle", 1);
		shopOpenCount++;
		PlayerPrefs.SetInt(Panel_Login.userId + "_shopSigle", shopOpenCount);
	}

	/// <summary>
	/// Chooses a popup by the home interstitial type. Type 1 shows package 23 when nolimit_Package
	/// is 0, otherwise it falls to the girl package. Type 2 goes straight to the girl package. Any
	/// other type shows an interstitial ad when allowed, else it falls to the girl package. If
	/// ToolFunc.canShowSigle refuses the girl package, package 23 is the fallback while
	/// nolimit_Package is 0.
	/// </summary>
	public void ShowPopPackageRandow(int girlId)
	{
		int insertAds_Home_type = AdsManager.instance.getInsertAds_Home_type();
		bool flag = false;
		bool flag2 = false;
		if (insertAds_Home_type == 1)
		{
			if (PlayerManager.Instance.playerData.nolimit_Package == 0)
			{
				PackageManager.instance.ShowPopPackage(23);
			}
			else
			{
				flag = true;
			}
		}
		else if (insertAds_Home_type == 2)
		{
			flag = true;
		}
		else if (AdsManager.instance.canShowAds())
		{
			flag = false;
			AdsManager.instance.showInsertAd();
		}
		else
		{
			flag = true;
		}
		if (flag)
		{
			// The girl package is 25, 26 or 27 for girl 0, 1 or 2; any other girl id leaves
			// st_index at 0.
			int st_index = 0;
			if (girlId == 0)
			{
				st_index = 25;
			}
			else if (girlId == 1)
			{
				st_index = 26;
			}
			else if (girlId == 2)
			{
				st_index = 27;
			}
			if (ToolFunc.canShowSigle(girlId))
			{
				PackageManager.instance.ShowPopPackage(st_index);
			}
			else
			{
				flag2 = true;
			}
		}
		if (flag2 && PlayerManager.Instance.playerData.nolimit_Package == 0)
		{
			PackageManager.instance.ShowPopPackage(23);
		}
	}

	public void OnClick_Privilege()
	{
		PackageManager.instance.ShowPopPackage(23);
	}

	public void OnClick_SigleGift()
	{
		Main.instance.ShowCurrentSigileGift();
	}

	public void OnClick_Bag()
	{
		Main.instance.obj_topBar.showQuan(false);
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "此功能暂未开放！");
			return;
		}
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
		Debug.Log("打开背包界面");
		Main.instance.ShowPanelBag();
	}

	public void OnClick_Sms()
	{
		// The message interstitial is requested before the test-mode check and the debounce, so it
		// runs even when the click is rejected.
		AdsManager.instance.showInsertAd_SMS();
		Main.instance.obj_topBar.showQuan(false);
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "此功能暂未开放！");
		}
		else
		{
			if (isBottomBtnTime)
			{
				return;
			}
			isBottomBtnTime = true;
			SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
			Debug.Log("打开短信界面");
			// The per-user open count is stored before the panel opens, starting from a default of
			// 1.
			int smsOpenCount = PlayerPrefs.GetInt(Panel_Login.userId + "_smsSigle", 1);
			smsOpenCount++;
			PlayerPrefs.SetInt(Panel_Login.userId + "_smsSigle", smsOpenCount);
			// Unlike the other bottom toggles, this one has no branch that closes the message
			// panel itself; it opens directly when none of the four other panels is open.
			if (!Main.instance.panel_movieList.isOpen && !Main.instance.panel_Game.isOpen && !Main.instance.panel_newTask.isOpen && !Main.instance.panel_zhenCangList.isOpen)
			{
				ShowImageBg(4);
				Main.instance.ShowPanelNewSms();
				return;
			}
			if (Main.instance.panel_zhenCangList.isOpen)
			{
				Main.instance.panel_zhenCangList.Hide(delegate
				{
					InitSmsPanel();
				});
			}
			if (Main.instance.panel_movieList.isOpen)
			{
				Main.instance.panel_movieList.Hide(delegate
				{
					InitSmsPanel();
				});
			}
			if (Main.instance.panel_Game.isOpen)
			{
				Main.instance.panel_Game.Hide(delegate
				{
					InitSmsPanel();
				});
			}
			if (Main.instance.panel_newTask.isOpen)
			{
				Main.instance.panel_newTask.Hide(delegate
				{
					InitSmsPanel();
				});
			}
		}
	}

	private void InitSmsPanel()
	{
		ShowImageBg(4);
		Main.instance.ShowPanelNewSms();
	}

	public void OnClick_ChangeClothes()
	{
		Main.instance.obj_topBar.showQuan(false);
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "此功能暂未开放！");
			return;
		}
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
		Debug.Log("换装");
		Main.instance.ShowPanelChoose();
		AdsManager.instance.showInsertAds_clothes();
	}

	/// <summary>
	/// Each touch handler plays a reaction video for its body part, then blocks all four touches
	/// until Update clears isTime after more than 5 seconds.
	/// </summary>
	public void OnClick_TouchFace()
	{
		if (!isTime)
		{
			isTime = true;
			Debug.Log("TouchFace");
			Main.instance.obj_topBar.HideInfo();
			mainMenuMovieCtrl.PlayAnotherVideo(TouchEype.FACE);
		}
	}

	public void OnClick_TouchChest()
	{
		if (!isTime)
		{
			isTime = true;
			Main.instance.obj_topBar.HideInfo();
			Debug.Log("TouchChest");
			mainMenuMovieCtrl.PlayAnotherVideo(TouchEype.CHEST);
		}
	}

	public void OnClick_TouchHand()
	{
		if (!isTime)
		{
			isTime = true;
			Main.instance.obj_topBar.HideInfo();
			Debug.Log("TouchHand");
			mainMenuMovieCtrl.PlayAnotherVideo(TouchEype.HAND);
		}
	}

	public void OnClick_TouchLeg()
	{
		if (!isTime)
		{
			isTime = true;
			Main.instance.obj_topBar.HideInfo();
			Debug.Log("TouchLeg");
			mainMenuMovieCtrl.PlayAnotherVideo(TouchEype.LEG);
		}
	}

	private void Update()
	{
		if (isTime)
		{
			tempTime += Time.deltaTime;
			if (tempTime > 5f)
			{
				isTime = false;
				tempTime = 0f;
			}
		}
		if (isBottomBtnTime)
		{
			bottomBtnTempTime += Time.deltaTime;
			if (bottomBtnTempTime > 0.6f)
			{
				isBottomBtnTime = false;
				bottomBtnTempTime = 0f;
			}
		}
		// Requires InitMenuData to have run in this mode, since girlVideoData is null before that.
		if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE)
		{
			Debug.Log("Main.GameType.GAMETYPE_TEST_MOVE");
			for (int i = 0; i < girlVideoData.Length; i++)
			{
				// While the video is locked, the countdown shows and the play button hides. Once
				// it is unlocked, the video becomes playable and stays so, because nothing here
				// sets girlVideoCanPlay back to false.
				if (girlVideoData[i].unLockTime > DateTimeUtils.instance.getCurrentDateTimeLong())
				{
					obj_time[i].gameObject.SetActive(true);
					btn_testGirlVideo[i].gameObject.SetActive(false);
					System.DateTime currentDateTime = DateTimeUtils.instance.getCurrentDateTime();
					System.DateTime dt = DateTimeUtils.ConvertLongDateTime(girlVideoData[i].unLockTime);
					System.TimeSpan timeSpan = dt - currentDateTime;
					// Uses the Minutes and Seconds components, not totals, and prints seconds
					// without padding, so 4 minutes 5 seconds shows as 4:5.
					textGirlVideoTime[i].text = string.Concat(string.Empty, timeSpan.Minutes, ":", timeSpan.Seconds);
					// Fill is the elapsed fraction of a MOVIETIME-minute wait. If MOVIETIME were
					// 10 and 4:30 remained, (600 - 270) / 600 = 0.55.
					float fillAmount = (float)((Main.MOVIETIME * 60.0 - (timeSpan.Minutes * 60 + timeSpan.Seconds)) / (float)(Main.MOVIETIME * 60.0));
					imgBarTop[i].fillAmount = fillAmount;
					continue;
				}
				girlVideoCanPlay[i] = true;
				btn_testGirlVideo[i].gameObject.SetActive(true);
				obj_time[i].gameObject.SetActive(false);
			}
		}
		// The privilege button shows from progress 10000 while nolimit_Package is 0, one step
		// earlier than the 10001 gate used for the arrows and the gift button.
		if (PlayerManager.Instance.playerData.nolimit_Package == 0 && Main.instance.gameMainProgress >= 10000)
		{
			button_Privilege.gameObject.SetActive(true);
		}
		else
		{
			button_Privilege.gameObject.SetActive(false);
		}
		if (ToolFunc.canShowSigle(0) || ToolFunc.canShowSigle(1) || ToolFunc.canShowSigle(2))
		{
			// The gift button shows when any girl passes canShowSigle, the per-user _showSigleGift
			// counter is odd (default 1) and progress is at least 10001. For example, a counter of
			// 2 hides it and 3 shows it.
			if (PlayerPrefs.GetInt(Panel_Login.userId + "_showSigleGift", 1) % 2 != 0 && Main.instance.gameMainProgress >= 10001)
			{
				showOrHideSigle(true);
			}
			else
			{
				showOrHideSigle(false);
			}
		}
		else
		{
			showOrHideSigle(false);
		}
	}

	/// <summary>
	/// Hides every background, then shows one, so at most one is visible; index must be within
	/// image_bg.
	/// </summary>
	private void ShowImageBg(int index)
	{
		AllImageBgHide();
		image_bg[index].gameObject.SetActive(true);
	}

	public void AllImageBgHide()
	{
		for (int i = 0; i < image_bg.Length; i++)
		{
			image_bg[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// On Android, calls the native exitGame static method, then reports exitServer through
	/// CommnSdk; on other platforms it does nothing.
	/// </summary>
	public void onClick_exit()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
			androidJavaClass.CallStatic("exitGame");
			CommnSdk.instance.setPlayerInfo("exitServer");
		}
	}
}
