/*
 * Slides a movie-list panel in and out and fills one of three scroll views, one per character ID 0
 * to 2, with thumbnails of the player's videos for that character. InitMovieList filters the
 * player's video list by girlID, rebuilds the thumbnails only when that list has changed, and
 * queues one cover-image download per entry. Downloads run one at a time: InitMovieList starts the
 * first, each OnDownOneComplete handler hands the finished file to its thumbnail, and Update
 * starts the next once that thumbnail reports its image loaded. Each character keeps its own data
 * list, thumbnail array, queue and counters, so switching tabs leaves the other characters' state
 * in place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class Panel_MovieList : MonoBehaviour {
	public bool isOpen = false;
	public GameObject pfb_movie_thumbnail;
	public ScrollRect sr_movie0;
	public Transform tr_addMovie0;

	public ScrollRect sr_movie1;
	public Transform tr_addMovie1;

	public ScrollRect sr_movie2;
	public Transform tr_addMovie2;

	public Transform StartPosition;
	public Transform EndPosition;
	
	public GameObject Image_Bg;

	public GameObject[] image_down;
	
	/// <summary>
	/// Thumbnail components in slot order, one per filtered video; a null array is what tells
	/// InitMovieListUI to build the view again.
	/// </summary>
	private Pfb_Movie_Thumbnail[] go_movie_item0;
	private Pfb_Movie_Thumbnail[] go_movie_item1;
	private Pfb_Movie_Thumbnail[] go_movie_item2;
	
	//艾拉下载
	public List<DownFile> downFileList0;
	/// <summary>
	/// downIndex0 is the queue entry currently downloading and downMaxIndex0 the number of entries
	/// queued, so the last valid entry is downMaxIndex0 - 1.
	/// </summary>
	public int downIndex0;
	public int downMaxIndex0;
	
	//莉莉下载
	public List<DownFile> downFileList1;
	public int downIndex1;
	public int downMaxIndex1;
	
	//斯蒂芬下载
	public List<DownFile> downFileList2;
	public int downIndex2;
	public int downMaxIndex2;
	
	public Text text0;
	public Text text1;
	public Text text2;

	private int ITEM_Y = 85;//间隔
	private int ITEM_H = 255;//图片高度
	private int ITEM_COL_NUM = 2;//每行图片数量

	//拿数据
	private List<PlayerVideoItemData> playerVoideoItemDataGirl0 = new List<PlayerVideoItemData>();
	/// <summary>
	/// These lists, with the one above, hold the last filtered videos per character and are
	/// compared with fresh data to decide whether a rebuild is needed.
	/// </summary>
	private List<PlayerVideoItemData> playerVoideoItemDataGirl1 = new List<PlayerVideoItemData>();
	private List<PlayerVideoItemData> playerVoideoItemDataGirl2 = new List<PlayerVideoItemData>();

	private int curGirlId;
	
	void Start () {
	}

	/// <summary>
	/// Advances each character's download queue by at most one step per frame. With three entries,
	/// indices 0, 1 and 2, once entry 2 has started the test 2 &lt; 3 - 1 is false, so polling
	/// stops with downIndex left on the last entry.
	/// </summary>
	void Update(){
		if (downIndex0 < (downMaxIndex0 - 1)) {
			// downIndex counts DownFile entries while go_movie_item is indexed by slot; for
			// character 0, slots whose videoName is -1 add no DownFile, so the entry's slot is read.
			if(go_movie_item0[downFileList0[downIndex0].downIndex].loadImageOK){
				downIndex0 ++;
				DownManager.instance.InitDown(downFileList0[downIndex0].downUrl, downFileList0[downIndex0].downFolder, downFileList0[downIndex0].downFileName, OnDown, OnDownOneComplete0);
			}
		}

		if (downIndex1 < (downMaxIndex1 - 1)) {
			// For characters 1 and 2 every slot adds one DownFile, so the queue index equals the
			// thumbnail slot.
			if(go_movie_item1[downIndex1].loadImageOK){
				downIndex1 ++;
				DownManager.instance.InitDown(downFileList1[downIndex1].downUrl, downFileList1[downIndex1].downFolder, downFileList1[downIndex1].downFileName, OnDown, OnDownOneComplete1);
			}
		}

		if (downIndex2 < (downMaxIndex2 - 1)) {
			if(go_movie_item2[downIndex2].loadImageOK){
				downIndex2 ++;
				DownManager.instance.InitDown(downFileList2[downIndex2].downUrl, downFileList2[downIndex2].downFolder, downFileList2[downIndex2].downFileName, OnDown, OnDownOneComplete2);
			}
		}
	}
	
	/// <summary>
	/// 游戏开始时的初始化picturelist
	/// </summary>
	public void Init(){
		// The background is placed on StartPosition and tweened to EndPosition; SetUpdate(true)
		// lets the tween run regardless of Time.timeScale.
		isOpen = true;
		// A hide still running is killed, so its completion does not close the reopened panel.
		Image_Bg.transform.DOKill();
		Image_Bg.transform.position = StartPosition.position;
		Tweener tw1 = Image_Bg.transform.DOMove (EndPosition.transform.position, Config.GameInitTime);
		tw1.SetUpdate (true);
		tw1.SetEase (Ease.OutCubic);
		tw1.OnStepComplete (() => {
		});

		// Character 0's list is always opened first; the other tabs are built only when
		// InitMovieList is called with their ID.
		InitMovieList(0);
	}
	
	/// <summary>
	/// 游戏结束的收起，点击事件
	/// </summary>
	public delegate void OnHideComplete();
	/// <summary>
	/// Read only when the hide tween finishes, so a second Hide before then replaces the first
	/// call's callback.
	/// </summary>
	public OnHideComplete onHideComplete;
	
	/// <summary>
	/// Snaps the background to EndPosition and tweens it back to StartPosition; only when the tween
	/// finishes is the panel deactivated, isOpen cleared, the main menu's backgrounds hidden and
	/// the optional callback run.
	/// </summary>
	public void Hide(OnHideComplete ohc = null){
		onHideComplete = ohc;
		Image_Bg.transform.position = EndPosition.position;
		Tweener tw1 = Image_Bg.transform.DOMove (StartPosition.transform.position, Config.GameHideTime);
		tw1.SetUpdate (true);
		tw1.SetEase (Ease.OutCubic);
		tw1.OnStepComplete (() => {
			gameObject.SetActive(false);
			isOpen = false;
			Main.instance.panel_newMainMenu.AllImageBgHide();
			if(onHideComplete != null){
				onHideComplete();
			}
		});
	}

	/// <summary>
	/// Plays the close sound, then runs the same slide-out as Hide, but with no callback and
	/// leaving onHideComplete unchanged.
	/// </summary>
	public void HideAndClose(){
		SoundManager.instance.PlayNewAUD (SoundManager.AUD_CLOSE, false);
		Image_Bg.transform.position = EndPosition.position;
		Tweener tw1 = Image_Bg.transform.DOMove (StartPosition.transform.position, Config.GameHideTime);
		tw1.SetUpdate (true);
		tw1.SetEase (Ease.OutCubic);
		tw1.OnStepComplete (() => {
			gameObject.SetActive(false);
			isOpen = false;
			Main.instance.panel_newMainMenu.AllImageBgHide();
		});
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="girlId">Girl identifier.</param>
	public void InitMovieList(int girlId)
	{
		// All the player's videos; each branch below keeps only those whose girlID matches.
		List<PlayerVideoItemData> vid = PlayerManager.Instance.playerData.playerVideo;

		// Each branch highlights its tab marker and shows only its own scroll view before loading
		// data.
		if (girlId == 0) {
			image_down[0].SetActive(true);
			image_down[1].SetActive(false);
			image_down[2].SetActive(false);
			
			sr_movie0.gameObject.SetActive(true);
			sr_movie1.gameObject.SetActive(false);
			sr_movie2.gameObject.SetActive(false);
			
			List<PlayerVideoItemData> tempPlayerVoideoItemDataGirl0 = new List<PlayerVideoItemData>();
			for(int i = 0; i < vid.Count; i++){
				if(vid[i].girlID == 0){
					tempPlayerVoideoItemDataGirl0.Add(vid[i]);
				}
			}
			// With no videos the placeholder text is shown and the method returns before the
			// thumbnails or the queue are touched, so earlier ones are left as they were.
			if (tempPlayerVoideoItemDataGirl0.Count == 0) {
				text0.gameObject.SetActive(true);
				return;
			}else{
				text0.gameObject.SetActive(false);
			}
			
			// Unchanged data keeps the existing thumbnails; only the shared scroll rect reference
			// in ToolFunc is pointed at this view.
			if(ToolFunc.EqualList(playerVoideoItemDataGirl0, tempPlayerVoideoItemDataGirl0))
			{
				ToolFunc.staticSR = sr_movie0;
				return;
			}
			playerVoideoItemDataGirl0 = tempPlayerVoideoItemDataGirl0;
			// The queue is reset only for a rebuild, so unchanged data keeps the covers still
			// downloading for the kept thumbnails.
			downFileList0 = new List<DownFile>();
			downIndex0 = 0;
			downMaxIndex0 = 0;

			// Clearing first nulls the thumbnail array, which is what makes InitMovieListUI build
			// new items and fill the fresh queue.
			ClearAllItem(girlId);
			InitMovieListUI(girlId, tempPlayerVoideoItemDataGirl0);
			// Only the first download is started here; Update chains the rest.
			if(downMaxIndex0 > 0){
				DownManager.instance.InitDown(downFileList0[downIndex0].downUrl, downFileList0[downIndex0].downFolder, downFileList0[downIndex0].downFileName, OnDown, OnDownOneComplete0);
			}
		}
		
		if (girlId == 1) {
			image_down[0].SetActive(false);
			image_down[1].SetActive(true);
			image_down[2].SetActive(false);

			sr_movie0.gameObject.SetActive(false);
			sr_movie1.gameObject.SetActive(true);
			sr_movie2.gameObject.SetActive(false);

			List<PlayerVideoItemData> tempPlayerVoideoItemDataGirl1 = new List<PlayerVideoItemData>();
			for(int i = 0; i < vid.Count; i++){
				if(vid[i].girlID == 1){
					tempPlayerVoideoItemDataGirl1.Add(vid[i]);
				}
			}
			if (tempPlayerVoideoItemDataGirl1.Count == 0) {
				text1.gameObject.SetActive(true);
				return;
			}else{
				text1.gameObject.SetActive(false);
			}

			if(ToolFunc.EqualList(playerVoideoItemDataGirl1, tempPlayerVoideoItemDataGirl1))
			{
				ToolFunc.staticSR = sr_movie1;
				return;
			}
			playerVoideoItemDataGirl1 = tempPlayerVoideoItemDataGirl1;
			downFileList1 = new List<DownFile>();
			downIndex1 = 0;
			downMaxIndex1 = 0;
			
			ClearAllItem(girlId);
			InitMovieListUI(girlId, tempPlayerVoideoItemDataGirl1);

			if(downMaxIndex1 > 0){
				DownManager.instance.InitDown(downFileList1[downIndex1].downUrl, downFileList1[downIndex1].downFolder, downFileList1[downIndex1].downFileName, OnDown, OnDownOneComplete1);
			}
		}
		
		if (girlId == 2) {
			image_down[0].SetActive(false);
			image_down[1].SetActive(false);
			image_down[2].SetActive(true);
			
			sr_movie0.gameObject.SetActive(false);
			sr_movie1.gameObject.SetActive(false);
			sr_movie2.gameObject.SetActive(true);

			List<PlayerVideoItemData> tempPlayerVoideoItemDataGirl2 = new List<PlayerVideoItemData>();
			for(int i = 0; i < vid.Count; i++){
				if(vid[i].girlID == 2){
					tempPlayerVoideoItemDataGirl2.Add(vid[i]);
				}
			}
			if (tempPlayerVoideoItemDataGirl2.Count == 0) {
				text2.gameObject.SetActive(true);
				return;
			}else{
				text2.gameObject.SetActive(false);
			}

			if(ToolFunc.EqualList(playerVoideoItemDataGirl2, tempPlayerVoideoItemDataGirl2))
			{
				ToolFunc.staticSR = sr_movie2;
				return;
			}
			playerVoideoItemDataGirl2 = tempPlayerVoideoItemDataGirl2;
			downFileList2 = new List<DownFile>();
			downIndex2 = 0;
			downMaxIndex2 = 0;
			
			ClearAllItem(girlId);
			InitMovieListUI(girlId, tempPlayerVoideoItemDataGirl2);
			if(downMaxIndex2 > 0){
				DownManager.instance.InitDown(downFileList2[downIndex2].downUrl, downFileList2[downIndex2].downFolder, downFileList2[downIndex2].downFileName, OnDown, OnDownOneComplete2);
			}
		}
	}

	/// <summary>
	/// Progress callback passed to every InitDown; it ignores the values it receives.
	/// </summary>
	public void OnDown(string _s, float _f) {
		
	}
	
	/// <summary>
	/// Runs when the entry at downIndex0 finishes. It builds the local path as persistentDataPath +
	/// "/" + url + "/" + stage + "/" + cover + ".jpg" from the entry's folder and file name and
	/// gives it to the thumbnail in the entry's slot; Update waits for that thumbnail's loadImageOK
	/// before starting the next entry.
	/// </summary>
	public void OnDownOneComplete0() {
		Debug.Log("OnDownOneComplete0 " + downIndex0 + " downMaxIndex " + downMaxIndex0);
		string _filePath = string.Empty;
		_filePath = Application.persistentDataPath + downFileList0[downIndex0].downFolder + "/" + downFileList0[downIndex0].downFileName;
		go_movie_item0[downFileList0[downIndex0].downIndex].SetImage(_filePath);
	}
	public void OnDownOneComplete1() {
		Debug.Log("OnDownOneComplete1 " + downIndex1 + " downMaxIndex " + downMaxIndex1);
		string _filePath = string.Empty;
		_filePath = Application.persistentDataPath + downFileList1[downIndex1].downFolder + "/" + downFileList1[downIndex1].downFileName;
		go_movie_item1[downFileList1[downIndex1].downIndex].SetImage(_filePath);
	}
	public void OnDownOneComplete2() {
		Debug.Log("OnDownOneComplete2 " + downIndex2 + " downMaxIndex " + downMaxIndex2);
		string _filePath = string.Empty;
		_filePath = Application.persistentDataPath + downFileList2[downIndex2].downFolder + "/" + downFileList2[downIndex2].downFileName;
		go_movie_item2[downFileList2[downIndex2].downIndex].SetImage(_filePath);
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount stays fixed while the loop runs
	/// and every child is removed; nulling the array then tells InitMovieListUI to rebuild.
	/// </summary>
	public void ClearAllItem(int girlId){
		if (girlId == 0) {
			for(int i = 0; i < tr_addMovie0.transform.childCount; i++)
			{
				GameObject go = tr_addMovie0.transform.GetChild(i).gameObject;
				Destroy(go);
			}
			go_movie_item0 = null;
		}
		
		if (girlId == 1) {
			for(int i = 0; i < tr_addMovie1.transform.childCount; i++)
			{
				GameObject go = tr_addMovie1.transform.GetChild(i).gameObject;
				Destroy(go);
			}
			go_movie_item1 = null;
		}
		
		if (girlId == 2) {
			for(int i = 0; i < tr_addMovie2.transform.childCount; i++)
			{
				GameObject go = tr_addMovie2.transform.GetChild(i).gameObject;
				Destroy(go);
			}
			go_movie_item2 = null;
		}
	}
	
	/// <summary>
	/// Builds thumbnails and queue entries only when the character's array is null; otherwise it
	/// just points ToolFunc.staticSR at the view. Entries are appended, so callers reset the
	/// character's downFileList before calling.
	/// </summary>
	public void InitMovieListUI(int girlId, List<PlayerVideoItemData> _data)
	{
		if (girlId == 0) {
			int itemCount = _data.Count;
			downMaxIndex0 = 0;
			if (go_movie_item0 == null) {
				go_movie_item0 = new Pfb_Movie_Thumbnail[itemCount];

				RectTransform rt = tr_addMovie0.transform.GetComponent<RectTransform>();
				float width = rt.sizeDelta.x;
				
				// Rows round up at two items per row: with 5 videos rowCount is 3 and the content
				// height is 85 + (255 + 85) * 3 = 1105, with the width kept.
				int rowCount = ((itemCount % ITEM_COL_NUM) == 0 ? (itemCount / ITEM_COL_NUM) : (itemCount / ITEM_COL_NUM + 1));
				float height = ITEM_Y + (ITEM_H + ITEM_Y) * rowCount;
				rt.sizeDelta = new Vector2(width, height);

				for (int i = 0; i < go_movie_item0.Length; i++) {
					GameObject go = UnityEngine.Object.Instantiate(pfb_movie_thumbnail);
					go_movie_item0[i] = go.GetComponent<Pfb_Movie_Thumbnail>();
					ToolFunc.AddChild(go.transform, tr_addMovie0);
					
					go.name = "Pfb_MovieList_Item" + i;
					// A videoName of -1 leaves that slot's thumbnail uninitialised and adds no
					// DownFile, so downMaxIndex0 counts only real videos and queue entries can be
					// fewer than slots.
					if (_data[i].videoName == -1) {
						continue;
					}
					
					NewStoryVideoInfo nsinfo = ToolFunc.searchStoryVideoName(_data[i].videoName);
					go_movie_item0[i].InitData(_data[i], nsinfo, i);

					// downIndex records the slot, so the completion handler and Update find this
					// thumbnail even when earlier slots were skipped.
					DownFile df = new DownFile();
					df.downIndex = i;
					df.downUrl = Config.downLoadURL;
					df.downFolder = "/" + nsinfo.url + "/" + nsinfo.stage;
					df.downFileName = nsinfo.cover + ".jpg";
					downMaxIndex0 ++;
					downFileList0.Add(df);

					// A click on item i reports i to OnClick_MovieListItem, which only logs it.
					ToolFunc.setScrollRectItem(go, sr_movie0, i, OnClick_MovieListItem);
				}
			} else {
				ToolFunc.staticSR = sr_movie0;
			}
		}
		
		if (girlId == 1) {
			int itemCount = _data.Count;
			downMaxIndex1 = 0;
			if (go_movie_item1 == null) {
				go_movie_item1 = new Pfb_Movie_Thumbnail[itemCount];

				RectTransform rt = tr_addMovie1.transform.GetComponent<RectTransform>();
				float width = rt.sizeDelta.x;
				
				int rowCount = ((itemCount % ITEM_COL_NUM) == 0 ? (itemCount / ITEM_COL_NUM) : (itemCount / ITEM_COL_NUM + 1));
				float height = ITEM_Y + (ITEM_H + ITEM_Y) * rowCount;
				rt.sizeDelta = new Vector2(width, height);

				for (int i = 0; i < go_movie_item1.Length; i++) {
					GameObject go = UnityEngine.Object.Instantiate(pfb_movie_thumbnail);
					go_movie_item1[i] = go.GetComponent<Pfb_Movie_Thumbnail>();
					ToolFunc.AddChild(go.transform, tr_addMovie1);
					
					go.name = "Pfb_MovieList_Item" + i;
					// Unlike character 0, no videoName is skipped here, so every slot gets a queue
					// entry.
					NewStoryVideoInfo nsinfo = ToolFunc.searchStoryVideoName(_data[i].videoName);
					go_movie_item1[i].InitData(_data[i], nsinfo, i);
					DownFile df = new DownFile();
					df.downIndex = i;
					df.downUrl = Config.downLoadURL;
					df.downFolder = "/" + nsinfo.url + "/" + nsinfo.stage;
					df.downFileName = nsinfo.cover + ".jpg";
					downMaxIndex1 ++;
					downFileList1.Add(df);

					ToolFunc.setScrollRectItem(go, sr_movie1, i, OnClick_MovieListItem);
				}
			} else {
				ToolFunc.staticSR = sr_movie1;
			}
		}
		
		if (girlId == 2) {
			int itemCount = _data.Count;
			downMaxIndex2 = 0;
			if (go_movie_item2 == null) {
				go_movie_item2 = new Pfb_Movie_Thumbnail[itemCount];

				RectTransform rt = tr_addMovie2.transform.GetComponent<RectTransform>();
				float width = rt.sizeDelta.x;
				
				int rowCount = ((itemCount % ITEM_COL_NUM) == 0 ? (itemCount / ITEM_COL_NUM) : (itemCount / ITEM_COL_NUM + 1));
				float height = ITEM_Y + (ITEM_H + ITEM_Y) * rowCount;
				rt.sizeDelta = new Vector2(width, height);

				for (int i = 0; i < go_movie_item2.Length; i++) {
					GameObject go = UnityEngine.Object.Instantiate(pfb_movie_thumbnail);
					go_movie_item2[i] = go.GetComponent<Pfb_Movie_Thumbnail>();
					ToolFunc.AddChild(go.transform, tr_addMovie2);
					
					go.name = "Pfb_MovieList_Item" + i;
					NewStoryVideoInfo nsinfo = ToolFunc.searchStoryVideoName(_data[i].videoName);
					go_movie_item2[i].InitData(_data[i], nsinfo, i);
					DownFile df = new DownFile();
					df.downIndex = i;
					df.downUrl = Config.downLoadURL;
					df.downFolder = "/" + nsinfo.url + "/" + nsinfo.stage;
					df.downFileName = nsinfo.cover + ".jpg";
					downMaxIndex2 ++;
					downFileList2.Add(df);

					ToolFunc.setScrollRectItem(go, sr_movie2, i, OnClick_MovieListItem);
				}
			} else {
				ToolFunc.staticSR = sr_movie2;
			}
		}
	}

	/// <summary>
	/// Returns the items of _data whose girlID equals girlId, or an empty list when _data is null
	/// or empty, the same filter InitMovieList applies inline.
	/// </summary>
	private List<PlayerVideoItemData> GetPlayerVoideoItemDataByGirlId(List<PlayerVideoItemData> _data, int girlId)
	{
		List<PlayerVideoItemData> playerVoideoItemData = new List<PlayerVideoItemData>();
		if(_data != null && _data.Count > 0)
		{
			for(int i=0; i<_data.Count; i++)
			{
				if(_data[i].girlID == girlId)
				{
					playerVoideoItemData.Add(_data[i]);
				}
			}
		}
		return playerVoideoItemData;
	}
	
	/// <summary>
	/// 点击事件
	/// </summary>
	/// <param name="i">The index.</param>
	public void OnClick_MovieListItem(int i){
		Debug.Log ("OnClick_MovieListItem " + i);
	}

	/// <summary>
	/// Stops all downloads and hides the panel. At tutorial main progress 110 it sets sub-progress
	/// 1, advances the introduction panel and moves main progress to 115 instead of returning to
	/// the main menu.
	/// </summary>
	public void OnClick_Back(){
		DownManager.instance.StopAll ();
		gameObject.SetActive (false);
		if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 110) {
			Main.instance.gameSubProgress = 1;
			Main.instance.panel_introduce.Event_PointerClick();
			Main.instance.SetGameMainProgress(115);
		}else{
	        Main.instance.ShowPanelMainMenu();
		}
	}
}
