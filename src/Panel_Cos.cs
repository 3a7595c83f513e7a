/*
 * Drives a Unity outfit-selection panel for one girl type: it lists that type's clothes, lets the
 * player page through them, unlock one with coins or diamonds once attribute thresholds are met,
 * download its idle and touch videos, and put it on. Init loads the filtered list through InitData
 * and renders the item at CurChooseID with InitUI, which picks one of three button states (unlock,
 * download, put on). Unlocking and dressing either change player data locally or go through
 * Messager with a callback. Downloads are chained: OnDownOneComplete flags a file done, and Update
 * starts the next one while canDown is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Cos : MonoBehaviour
{
	/// <summary>
	/// Clearing canDown stops Update from starting further queued downloads once the panel is
	/// closed.
	/// </summary>
	internal void OnClick_Back()
	{
		AdsManager.instance.hideBanner();
		this.canDown = false;
		base.gameObject.SetActive(false);
		Main.instance.ShowPanelChoose();
	}

	/// <summary>
	/// Same exit as OnClick_Back, but it also hides the top bar items and sets a main progress
	/// value before showing the main menu.
	/// </summary>
	internal void OnClick_BackToMain()
	{
		AdsManager.instance.hideBanner();
		this.canDown = false;
		Main.instance.obj_topBar.hideTopAllChuan(true);
		Main.instance.SetGameMainProgress(110000);
		base.gameObject.SetActive(false);
		Main.instance.ShowPanelMainMenu();
	}

	/// <summary>
	/// Parameterless entry point that opens the panel on ChooseType.NvShen.
	/// </summary>
	internal void init()
	{
		AdsManager.instance.showBanner();
		this.Init(ChooseType.NvShen);
	}

	/// <summary>
	/// Resets the panel to the first item of the given type: the left arrow starts disabled and
	/// grey, the right arrow enabled and white. The download panel starts hidden. Nothing is drawn
	/// if the filtered list is empty.
	/// </summary>
	internal void Init(ChooseType ct)
	{
		AdsManager.instance.showBanner();
		Debug.Log("选择女孩类型:" + ct);
		this.curChooseType = ct;
		this.CurChooseID = 0;
		this.InitData(ct);
		this.image_ArrLeft.GetComponent<Button>().interactable = false;
		this.image_ArrLeft.transform.GetChild(0).GetComponent<Image>().color = this.color_hui;
		this.image_ArrRight.GetComponent<Button>().interactable = true;
		this.image_ArrRight.transform.GetChild(0).GetComponent<Image>().color = this.color_bai;
		if (this.needChooseClothesList != null && this.needChooseClothesList.Count > 0)
		{
			this.InitUI(this.needChooseClothesList[this.CurChooseID]);
		}
		this.obj_downPanel.SetActive(false);
	}

	/// <summary>
	/// Renders one item and chooses the button state. A bought item is shown as worn if it matches
	/// the player's current clothes id; otherwise as wearable if its id is one of three listed ids
	/// or all its videos are on disk; otherwise as downloadable. An unbought item shows its price
	/// and its required attribute.
	/// </summary>
	private void InitUI(NewClothesData ncd)
	{
		if (ncd != null)
		{
			this.image_OK.gameObject.SetActive(false);
			this.image_Title.sprite = this.Sprite[ncd.girl];
			this.text_ClothesName.text = ncd.name;
			this.text_ClothesName_h.text = ncd.name;
			this.image_Clothes.sprite = this.SetClothesSprite(ncd.girl, ncd.id);
			this.image_Clothes.SetNativeSize();
			// Ids 5000, 5200 and 5102 go straight to the wearable state without a file check.
			if (ncd.isBuy)
			{
				if (PlayerManager.Instance.playerData.curClothesId == ncd.id)
				{
					this.UIState_PutOn(1);
				}
				else if (ncd.id == 5000 || ncd.id == 5200 || ncd.id == 5102)
				{
					this.UIState_PutOn(0);
				}
				else if (this.IsExistAllNeedDownLoadVideos(ncd))
				{
					this.UIState_PutOn(0);
				}
				else
				{
					this.UIState_DownLoad(0);
				}
			}
			else
			{
				this.UIState_UnLock();
				// The price checks run in order, so when both money and diamond are nonzero the
				// diamond sprite and amount are the ones left on screen.
				if (ncd.money != 0)
				{
					this.image_CostType.sprite = this.isCoinOrDiamondSprite[0];
					this.text_Number.text = ncd.money.ToString();
				}
				if (ncd.diamond != 0)
				{
					this.image_CostType.sprite = this.isCoinOrDiamondSprite[1];
					this.text_Number.text = ncd.diamond.ToString();
				}
				// Later checks overwrite earlier ones, so only one requirement is shown: commerce
				// wins over knowledge, which wins over charm.
				if (ncd.charm != 0)
				{
					this.image_SX.sprite = this.SXSprites[0];
					this.text_SXValue.text = ncd.charm.ToString();
				}
				if (ncd.knowledge != 0)
				{
					this.image_SX.sprite = this.SXSprites[1];
					this.text_SXValue.text = ncd.knowledge.ToString();
				}
				if (ncd.commerce != 0)
				{
					this.image_SX.sprite = this.SXSprites[2];
					this.text_SXValue.text = ncd.commerce.ToString();
				}
				int charm = PlayerManager.Instance.playerData.charm;
				int knowledge = PlayerManager.Instance.playerData.knowledge;
				int commerce = PlayerManager.Instance.playerData.commerce;
				// The tick appears only when all three player attributes reach the item's
				// requirements; zero requirements are always met.
				if (charm >= ncd.charm && knowledge >= ncd.knowledge && commerce >= ncd.commerce)
				{
					this.image_OK.gameObject.SetActive(true);
				}
				else
				{
					this.image_OK.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			Debug.Log("无数据");
		}
	}

	/// <summary>
	/// Builds needChooseClothesList from all clothes data filtered by girl type, copying isBuy from
	/// the player's owned list by matching indexId to id. If the owned list holds the same id
	/// twice, the later entry wins. MaxChooseID becomes the filtered count.
	/// </summary>
	private void InitData(ChooseType ct)
	{
		NewClothesData[] allClothesData = ToolFunc.InitClothesData();
		NewClothesData[] newClothesDataByGirl = this.GetNewClothesDataByGirl(ct, allClothesData);
		List<PlayerClothesData> playerClothesDataList = PlayerManager.Instance.playerData.playerClothesDataList;
		if (playerClothesDataList != null && playerClothesDataList.Count > 0)
		{
			for (int i = 0; i < playerClothesDataList.Count; i++)
			{
				for (int j = 0; j < newClothesDataByGirl.Length; j++)
				{
					if (newClothesDataByGirl[j].id == playerClothesDataList[i].indexId)
					{
						newClothesDataByGirl[j].isBuy = playerClothesDataList[i].isBuy;
					}
				}
			}
		}
		this.MaxChooseID = newClothesDataByGirl.Length;
		Debug.Log("MaxChooseID=" + this.MaxChooseID);
		this.needChooseClothesList = new List<NewClothesData>(newClothesDataByGirl);
	}

	/// <summary>
	/// Does nothing unless the current item is bought. In sync mode it sends "girl|id" (girl 1, id
	/// 5101 gives "1|5101") and leaves the rest to OnPutOnClothes. Otherwise it updates the player
	/// data and PlayerPrefs directly, then rebuilds the list and UI.
	/// </summary>
	public void PutOnClothes()
	{
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_EQUIP, false);
		NewClothesData newClothesData = this.needChooseClothesList[this.CurChooseID];
		if (newClothesData.isBuy)
		{
			if (CommnSdk.syncPlayerInfo)
			{
				PlayerManager.Instance.netCallback = new PlayerManager.DelegateNetSuccessCallBack(this.OnPutOnClothes);
				string data = string.Concat(new object[]
				{
					newClothesData.girl,
					"|",
					newClothesData.id
				});
				Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.PutOnClothes, data, PlayerManager.Instance.updatePlayerInfo);
			}
			else
			{
				PlayerManager.Instance.playerData.curGirlId = newClothesData.girl;
				PlayerManager.Instance.playerData.curClothesId = newClothesData.id;
				// The PlayerPrefs key combines the user id, the literal "girl" and the girl
				// number, so each girl keeps her own worn clothes id.
				PlayerPrefs.SetInt(Panel_Login.userId + "girl" + newClothesData.girl, newClothesData.id);
				// The list is rebuilt before the redraw so InitUI compares against the new
				// curClothesId and shows the worn state.
				this.InitData(this.curChooseType);
				this.InitUI(this.needChooseClothesList[this.CurChooseID]);
				Main.instance.panel_newMainMenu.mainMenuMovieCtrl.InitIdleVideoData();
				Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, new DelegateGameNetCallBack(this.OnPutOnClothes));
			}
		}
	}

	/// <summary>
	/// Requires all three attributes first; failing that shows TIPS_UNLOCK and charges nothing. The
	/// coin branch and the diamond branch are evaluated independently, so an item with both prices
	/// nonzero goes through each. Local mode deducts the price, plays the unlock effect, marks the
	/// item bought in both the panel list and the player's owned list, then reports through
	/// ChangePlayerInfo.
	/// </summary>
	public void UnLockClothes()
	{
		NewClothesData newClothesData = this.needChooseClothesList[this.CurChooseID];
		int charm = PlayerManager.Instance.playerData.charm;
		int knowledge = PlayerManager.Instance.playerData.knowledge;
		int commerce = PlayerManager.Instance.playerData.commerce;
		int money = PlayerManager.Instance.SelfInfo.money;
		int diamond = PlayerManager.Instance.playerData.diamond;
		if (charm >= newClothesData.charm && knowledge >= newClothesData.knowledge && commerce >= newClothesData.commerce)
		{
			if (newClothesData.money != 0)
			{
				if (money >= newClothesData.money)
				{
					if (CommnSdk.syncPlayerInfo)
					{
						this.synceServer();
					}
					else
					{
						PlayerManager.Instance.SelfInfo.money -= newClothesData.money;
						this.UIState_DownLoad(0);
						// Removing earlier children first keeps repeated unlocks from stacking
						// effects; each new effect is destroyed after its particle duration.
						ToolFunc.RemoveAllChild(this.FX_Parent.transform);
						float effectLength = ToolFunc.ParticleSystemLength(this.FX_UnLock.transform);
						GameObject effect = UnityEngine.Object.Instantiate<GameObject>(this.FX_UnLock);
						effect.transform.parent = this.FX_Parent.transform;
						effect.transform.localPosition = Vector3.zero;
						effect.transform.localScale = Vector3.one;
						UnityEngine.Object.Destroy(effect, effectLength);
						PlayerClothesData clothesItem = new PlayerClothesData
						{
							indexId = newClothesData.id,
							isBuy = true
						};
						this.needChooseClothesList[this.CurChooseID].isBuy = true;
						// The owned list may be null for a player who owns nothing yet, so it is
						// created on first purchase.
						if (PlayerManager.Instance.playerData.playerClothesDataList == null)
						{
							PlayerManager.Instance.playerData.playerClothesDataList = new List<PlayerClothesData>();
						}
						PlayerManager.Instance.playerData.playerClothesDataList.Add(clothesItem);
						Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, new DelegateGameNetCallBack(this.OnUnLockClothes));
					}
					// The analytics event is sent only from the coin branch, in both sync and
					// local mode, with a label of "girl:name".
					CommnSdk.instance.OnTDEvent(newClothesData.girl + ":" + newClothesData.name, null);
				}
				else
				{
					WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_MONEY);
				}
			}
			if (newClothesData.diamond != 0)
			{
				if (diamond >= newClothesData.diamond)
				{
					if (CommnSdk.syncPlayerInfo)
					{
						this.synceServer();
					}
					else
					{
						PlayerManager.Instance.playerData.diamond -= newClothesData.diamond;
						this.UIState_DownLoad(0);
						ToolFunc.RemoveAllChild(this.FX_Parent.transform);
						float effectLength = ToolFunc.ParticleSystemLength(this.FX_UnLock.transform);
						GameObject effect = UnityEngine.Object.Instantiate<GameObject>(this.FX_UnLock);
						effect.transform.parent = this.FX_Parent.transform;
						effect.transform.localPosition = Vector3.zero;
						effect.transform.localScale = Vector3.one;
						UnityEngine.Object.Destroy(effect, effectLength);
						PlayerClothesData clothesItem = new PlayerClothesData
						{
							indexId = newClothesData.id,
							isBuy = true
						};
						this.needChooseClothesList[this.CurChooseID].isBuy = true;
						if (PlayerManager.Instance.playerData.playerClothesDataList == null)
						{
							PlayerManager.Instance.playerData.playerClothesDataList = new List<PlayerClothesData>();
						}
						PlayerManager.Instance.playerData.playerClothesDataList.Add(clothesItem);
						Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, new DelegateGameNetCallBack(this.OnUnLockClothes));
					}
				}
				else
				{
					WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_DIAMOND);
				}
			}
			Debug.Log("点击解锁后，显示装扮按钮");
			return;
		}
		Debug.Log("未达到解锁条件");
		WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_UNLOCK);
	}

	/// <summary>
	/// Registers the parameterless OnUnLockClothes as PlayerManager's success callback, then sends
	/// the current item id as a string with updatePlayerInfo as the response handler.
	/// </summary>
	private void synceServer()
	{
		PlayerManager.Instance.netCallback = new PlayerManager.DelegateNetSuccessCallBack(this.OnUnLockClothes);
		Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.UnLockClothes, this.needChooseClothesList[this.CurChooseID].id + string.Empty, new DelegateGameNetCallBack(PlayerManager.Instance.updatePlayerInfo));
	}

	/// <summary>
	/// Collects every idle and touch video whose cloth field equals the current item id into the
	/// two list fields. If either list is non-empty it opens the download panel and starts
	/// downloading immediately; otherwise nothing visible happens.
	/// </summary>
	public void ByClothesIdTODownLoadIdelAndTouchVideos()
	{
		NewClothesData newClothesData = this.needChooseClothesList[this.CurChooseID];
		int id = newClothesData.id;
		this.newIdleVideoDataList = new List<NewIdleVideoData>();
		NewIdleVideoData[] idleVideoData = ToolFunc.InitIdleVideoData();
		if (idleVideoData != null && idleVideoData.Length > 0)
		{
			for (int i = 0; i < idleVideoData.Length; i++)
			{
				if (idleVideoData[i].cloth == id)
				{
					this.newIdleVideoDataList.Add(idleVideoData[i]);
					Debug.Log("newClothesData[" + i + "]:" + idleVideoData[i].id);
				}
			}
		}
		this.newTouchVideoDataList = new List<NewTouchVideoData>();
		NewTouchVideoData[] touchVideoData = ToolFunc.InitTouchVideoData();
		if (touchVideoData != null && touchVideoData.Length > 0)
		{
			for (int j = 0; j < touchVideoData.Length; j++)
			{
				if (touchVideoData[j].cloth == id)
				{
					this.newTouchVideoDataList.Add(touchVideoData[j]);
					Debug.Log("newTouchVideoData[" + j + "]:" + touchVideoData[j].id);
				}
			}
		}
		if ((this.newIdleVideoDataList != null && this.newIdleVideoDataList.Count > 0) || (this.newTouchVideoDataList != null && this.newTouchVideoDataList.Count > 0))
		{
			this.obj_downPanel.SetActive(true);
			this.btn_downClose.gameObject.SetActive(true);
			this.btn_down.gameObject.SetActive(false);
			this.OnClickDownLoad_IdelAndTouchVideos();
		}
	}

	public void OnClick_DownClose()
	{
		this.obj_downPanel.SetActive(false);
	}

	/// <summary>
	/// Starts a download run. It filters both lists down to files missing on disk, flattens them
	/// into downFileList (idle first, then touch) and starts the first file. UIState_DownLoad(1)
	/// sets canDown so Update can chain the rest. If every file already exists, the item goes
	/// straight to the wearable state.
	/// </summary>
	public void OnClickDownLoad_IdelAndTouchVideos()
	{
		this.btn_downClose.gameObject.SetActive(false);
		this.btn_down.gameObject.SetActive(false);
		this.img_downBar.fillAmount = 0f;
		this.downIndex = 0;
		this.UIState_DownLoad(1);
		this.img_downBar.gameObject.SetActive(true);
		// This runs before downMaxIndex is recomputed below, so it uses whatever value the
		// previous run left; OnDown and OnDownOneComplete set the bar again once files report.
		this.img_downBar.fillAmount = this.downIndex * 1f / (this.downMaxIndex - 1);
		this.newIdleVideoDataList = this.UnExistIdleVideoList(this.newIdleVideoDataList);
		this.newTouchVideoDataList = this.UnExistTouchVideoList(this.newTouchVideoDataList);
		this.downMaxIndex = this.newIdleVideoDataList.Count + this.newTouchVideoDataList.Count;
		this.downFileList = this.InitDownFileList(this.newIdleVideoDataList, this.newTouchVideoDataList);
		if (this.downFileList.Count > 0)
		{
			DownManager.instance.InitDown(this.downFileList[this.downIndex].downUrl, this.downFileList[this.downIndex].downFolder, this.downFileList[this.downIndex].downFileName, new DownManager.OnDown(this.OnDown), new DownManager.OnDownComplete(this.OnDownOneComplete), false);
			return;
		}
		this.UIState_PutOn(0);
		this.obj_downPanel.SetActive(false);
	}

	/// <summary>
	/// Success callback for a synced put-on. It persists the choice per girl in PlayerPrefs,
	/// rebuilds the list and UI, refreshes the main menu idle videos and top bar, and marks the
	/// item as worn.
	/// </summary>
	private void OnPutOnClothes()
	{
		NewClothesData newClothesData = this.needChooseClothesList[this.CurChooseID];
		PlayerPrefs.SetInt(Panel_Login.userId + "girl" + newClothesData.girl, newClothesData.id);
		this.InitData(this.curChooseType);
		this.InitUI(newClothesData);
		Main.instance.panel_newMainMenu.mainMenuMovieCtrl.InitIdleVideoData();
		Main.instance.UpdateTopBar();
		this.UIState_PutOn(1);
	}

	/// <summary>
	/// Response to ChangePlayerInfo after a local put-on. Code 0 with data 0 syncs the clock from
	/// header.time and marks the item worn. A nonzero code shows the server's description, and a
	/// nonzero data value is ignored.
	/// </summary>
	private void OnPutOnClothes(Header header, string s)
	{
		if (header.code == 0)
		{
			ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (resp.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime(header.time);
				Main.instance.UpdateTopBar();
				this.UIState_PutOn(1);
			}
		}
		else
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
		}
	}

	/// <summary>
	/// Success callback for a synced unlock: it plays the unlock effect and switches to the
	/// download state. Only the panel's list is marked bought here.
	/// </summary>
	private void OnUnLockClothes()
	{
		this.UIState_DownLoad(0);
		ToolFunc.RemoveAllChild(this.FX_Parent.transform);
		float effectLength = ToolFunc.ParticleSystemLength(this.FX_UnLock.transform);
		GameObject effect = UnityEngine.Object.Instantiate<GameObject>(this.FX_UnLock);
		effect.transform.parent = this.FX_Parent.transform;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localScale = Vector3.one;
		UnityEngine.Object.Destroy(effect, effectLength);
		this.needChooseClothesList[this.CurChooseID].isBuy = true;
	}

	/// <summary>
	/// Response to ChangePlayerInfo after a local unlock. On code 0 and data 0 it syncs the clock,
	/// refreshes the top bar and re-asserts the download state; otherwise it shows header.desc when
	/// the code is nonzero.
	/// </summary>
	private void OnUnLockClothes(Header header, string s)
	{
		if (header.code == 0)
		{
			ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if (resp.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime(header.time);
				Main.instance.UpdateTopBar();
				this.UIState_DownLoad(0);
			}
		}
		else
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
		}
	}

	/// <summary>
	/// Pages back one item. At index 0 it only disables the left arrow. Otherwise it enables both
	/// arrows, decrements, redraws, and clears canDown so a queued download chain stops advancing
	/// for the item being left. Reaching 0 disables the left arrow again.
	/// </summary>
	public void ClickLeft()
	{
		Debug.Log("点击左键");
		if (this.CurChooseID <= 0)
		{
			this.image_ArrLeft.GetComponent<Button>().interactable = false;
			this.image_ArrLeft.transform.GetChild(0).GetComponent<Image>().color = this.color_hui;
			this.CurChooseID = 0;
			return;
		}
		this.image_ArrLeft.GetComponent<Button>().interactable = true;
		this.image_ArrLeft.transform.GetChild(0).GetComponent<Image>().color = this.color_bai;
		this.image_ArrRight.GetComponent<Button>().interactable = true;
		this.image_ArrRight.transform.GetChild(0).GetComponent<Image>().color = this.color_bai;
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_SWITCHCLOTH, false);
		this.CurChooseID--;
		if (this.needChooseClothesList != null && this.needChooseClothesList.Count > 0)
		{
			this.InitUI(this.needChooseClothesList[this.CurChooseID]);
			this.canDown = false;
			this.image_LoadProgress.gameObject.SetActive(false);
		}
		if (this.CurChooseID == 0)
		{
			this.image_ArrLeft.GetComponent<Button>().interactable = false;
			this.image_ArrLeft.transform.GetChild(0).GetComponent<Image>().color = this.color_hui;
		}
	}

	/// <summary>
	/// Mirror of ClickLeft toward MaxChooseID - 1. With 3 items, pressing right from index 1 moves
	/// to 2 and disables the right arrow; pressing again clamps to 2 and returns.
	/// </summary>
	public void ClickRight()
	{
		Debug.Log("点击右键");
		if (this.CurChooseID >= this.MaxChooseID - 1)
		{
			this.image_ArrRight.GetComponent<Button>().interactable = false;
			this.image_ArrRight.transform.GetChild(0).GetComponent<Image>().color = this.color_hui;
			this.CurChooseID = this.MaxChooseID - 1;
			return;
		}
		this.image_ArrLeft.GetComponent<Button>().interactable = true;
		this.image_ArrLeft.transform.GetChild(0).GetComponent<Image>().color = this.color_bai;
		this.image_ArrRight.GetComponent<Button>().interactable = true;
		this.image_ArrRight.transform.GetChild(0).GetComponent<Image>().color = this.color_bai;
		SoundManager.instance.PlayNewAUD(SoundManager.AUD_SWITCHCLOTH, false);
		this.CurChooseID++;
		if (this.needChooseClothesList != null && this.needChooseClothesList.Count > 0)
		{
			this.InitUI(this.needChooseClothesList[this.CurChooseID]);
			this.canDown = false;
			this.image_LoadProgress.gameObject.SetActive(false);
		}
		if (this.CurChooseID == this.MaxChooseID - 1)
		{
			this.image_ArrRight.GetComponent<Button>().interactable = false;
			this.image_ArrRight.transform.GetChild(0).GetComponent<Image>().color = this.color_hui;
		}
	}

	/// <summary>
	/// Keeps source order and keeps only entries whose girl equals the numeric value of ct.
	/// </summary>
	public NewClothesData[] GetNewClothesDataByGirl(ChooseType ct, NewClothesData[] ncd)
	{
		List<NewClothesData> list = new List<NewClothesData>();
		for (int i = 0; i < ncd.Length; i++)
		{
			if (ncd[i].girl == (int)ct)
			{
				list.Add(ncd[i]);
			}
		}
		Debug.Log(string.Concat(new object[]
		{
			"ct:",
			ct,
			"newClothesDataList.Count:",
			list.Count
		}));
		return list.ToArray();
	}

	/// <summary>
	/// Maps a girl and clothes id to an inspector sprite. Girl 0 uses indices 0-2, girl 1 uses 3-5
	/// and girl 2 uses 6-8; for example girl 1 with id 5101 gives clothesSprite[4]. An unknown id
	/// falls back to that girl's first sprite, and an unknown girl returns null.
	/// </summary>
	private Sprite SetClothesSprite(int girlID, int id)
	{
		switch (girlID)
		{
		case 0:
			if (id == 5000)
			{
				return this.clothesSprite[0];
			}
			if (id == 5001)
			{
				return this.clothesSprite[1];
			}
			if (id == 5002)
			{
				return this.clothesSprite[2];
			}
			return this.clothesSprite[0];
		case 1:
			if (id == 5100)
			{
				return this.clothesSprite[3];
			}
			if (id == 5101)
			{
				return this.clothesSprite[4];
			}
			if (id == 5102)
			{
				return this.clothesSprite[5];
			}
			return this.clothesSprite[3];
		case 2:
			if (id == 5200)
			{
				return this.clothesSprite[6];
			}
			if (id == 5201)
			{
				return this.clothesSprite[7];
			}
			if (id == 5202)
			{
				return this.clothesSprite[8];
			}
			return this.clothesSprite[6];
		default:
			return null;
		}
	}

	/// <summary>
	/// _folder is expected to start with "/", as callers pass "/url/stage", so the result has the
	/// same shape as the paths built in UnExistIdleVideoList. The path is also written to
	/// textTiShi.
	/// </summary>
	private bool IsExistVideo(string fileName, string _folder)
	{
		string savePath = string.Empty;
		savePath = Application.persistentDataPath + _folder + "/" + fileName + ".mp4";
		Debug.LogWarning("savePath:" + savePath);
		this.textTiShi.text = "Android:" + savePath;
		Debug.Log(string.Concat(new string[]
		{
			"Panel_Cos IsExistVideo ",
			fileName,
			" ",
			_folder,
			" ",
			savePath
		}));
		return File.Exists(savePath);
	}

	/// <summary>
	/// True when every idle and touch video tied to the item exists under persistentDataPath. It
	/// returns false at the first missing file, and returns true when no videos are tied to the
	/// item. Ids 5000 and 5102 return true without checking.
	/// </summary>
	private bool IsExistAllNeedDownLoadVideos(NewClothesData ncd)
	{
		Debug.Log("IsExistAllNeedDownLoadVideos!!!");
		if (ncd.id == 5000 || ncd.id == 5102)
		{
			return true;
		}
		List<NewIdleVideoData> idleVideos = new List<NewIdleVideoData>();
		NewIdleVideoData[] idleVideoData = ToolFunc.InitIdleVideoData();
		if (idleVideoData != null && idleVideoData.Length > 0)
		{
			for (int i = 0; i < idleVideoData.Length; i++)
			{
				if (idleVideoData[i].cloth == ncd.id)
				{
					idleVideos.Add(idleVideoData[i]);
				}
			}
		}
		List<NewTouchVideoData> touchVideos = new List<NewTouchVideoData>();
		NewTouchVideoData[] touchVideoData = ToolFunc.InitTouchVideoData();
		if (touchVideoData != null && touchVideoData.Length > 0)
		{
			for (int j = 0; j < touchVideoData.Length; j++)
			{
				if (touchVideoData[j].cloth == ncd.id)
				{
					touchVideos.Add(touchVideoData[j]);
				}
			}
		}
		bool exists = false;
		if (idleVideos != null && idleVideos.Count > 0)
		{
			for (int k = 0; k < idleVideos.Count; k++)
			{
				exists = this.IsExistVideo(idleVideos[k].videoName, "/" + idleVideos[k].url + "/" + idleVideos[k].stage);
				if (!exists)
				{
					return false;
				}
			}
		}
		if (touchVideos != null && touchVideos.Count > 0)
		{
			for (int l = 0; l < touchVideos.Count; l++)
			{
				exists = this.IsExistVideo(touchVideos[l].videoName, "/" + touchVideos[l].url + "/" + touchVideos[l].stage);
				if (!exists)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Flattens both lists into one download queue, idle videos first, with the same folder layout
	/// that the existence checks use. downIndex restarts at 0 for the touch entries, so it does not
	/// identify an entry across the whole list.
	/// </summary>
	private List<DownFile> InitDownFileList(List<NewIdleVideoData> nivd, List<NewTouchVideoData> ntvd)
	{
		List<DownFile> list = new List<DownFile>();
		for (int i = 0; i < nivd.Count; i++)
		{
			DownFile item = new DownFile
			{
				downIndex = i,
				downUrl = Config.downLoadURL,
				downFolder = "/" + nivd[i].url + "/" + nivd[i].stage,
				downFileName = nivd[i].videoName + ".mp4",
				isDown = false
			};
			list.Add(item);
		}
		for (int j = 0; j < ntvd.Count; j++)
		{
			DownFile item2 = new DownFile
			{
				downIndex = j,
				downUrl = Config.downLoadURL,
				downFolder = "/" + ntvd[j].url + "/" + ntvd[j].stage,
				downFileName = ntvd[j].videoName + ".mp4",
				isDown = false
			};
			list.Add(item2);
		}
		return list;
	}

	/// <summary>
	/// Returns the entries whose .mp4 file is missing at
	/// persistentDataPath/url/stage/videoName.mp4. A null or empty input gives an empty list.
	/// </summary>
	public List<NewIdleVideoData> UnExistIdleVideoList(List<NewIdleVideoData> nivd)
	{
		List<NewIdleVideoData> list = new List<NewIdleVideoData>();
		string path = string.Empty;
		if (nivd != null && nivd.Count > 0)
		{
			for (int i = 0; i < nivd.Count; i++)
			{
				path = string.Concat(new string[]
				{
					Application.persistentDataPath,
					"/",
					nivd[i].url,
					"/",
					nivd[i].stage,
					"/",
					nivd[i].videoName,
					".mp4"
				});
				Debug.Log("UnExistIdleVideoList " + path);
				if (!File.Exists(path))
				{
					list.Add(nivd[i]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Same check as UnExistIdleVideoList for touch videos; here only missing paths are logged.
	/// </summary>
	public List<NewTouchVideoData> UnExistTouchVideoList(List<NewTouchVideoData> ntvd)
	{
		List<NewTouchVideoData> list = new List<NewTouchVideoData>();
		string path = string.Empty;
		if (ntvd != null && ntvd.Count > 0)
		{
			for (int i = 0; i < ntvd.Count; i++)
			{
				path = string.Concat(new string[]
				{
					Application.persistentDataPath,
					"/",
					ntvd[i].url,
					"/",
					ntvd[i].stage,
					"/",
					ntvd[i].videoName,
					".mp4"
				});
				if (!File.Exists(path))
				{
					Debug.Log("UnExistTouchVideoList " + path);
					list.Add(ntvd[i]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Advances the download chain one file per frame at most: when the current file is flagged
	/// done and it is not the last, it starts the next. With 3 files the indices go 0, 1, 2, and
	/// the last completion is handled in OnDownOneComplete, not here.
	/// </summary>
	private void Update()
	{
		if (this.canDown && this.downIndex < this.downMaxIndex - 1 && this.downFileList[this.downIndex].isDown)
		{
			this.downIndex++;
			DownManager.instance.InitDown(this.downFileList[this.downIndex].downUrl, this.downFileList[this.downIndex].downFolder, this.downFileList[this.downIndex].downFileName, new DownManager.OnDown(this.OnDown), new DownManager.OnDownComplete(this.OnDownOneComplete), false);
		}
	}

	/// <summary>
	/// Both arguments are ignored, so the bar shows the share of finished files, not bytes. With 3
	/// files the fill goes 0, 0.5, 1.
	/// </summary>
	private void OnDown(string _s, float _f)
	{
		this.img_downBar.gameObject.SetActive(true);
		this.img_downBar.fillAmount = this.downIndex * 1f / (this.downMaxIndex - 1);
		this.img_downBar.fillAmount = this.downIndex * 1f / (this.downMaxIndex - 1);
	}

	/// <summary>
	/// Flags the current file done so Update can move on. When the last index completes, the item
	/// becomes wearable and the panel closes.
	/// </summary>
	private void OnDownOneComplete()
	{
		this.img_downBar.fillAmount = this.downIndex * 1f / (this.downMaxIndex - 1);
		this.downFileList[this.downIndex].isDown = true;
		if (this.downIndex == this.downMaxIndex - 1)
		{
			this.UIState_PutOn(0);
			this.obj_downPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Locked state: shows the unlock button, the lock icon and the requirement background. The
	/// tick is hidden here, and InitUI re-evaluates it afterwards.
	/// </summary>
	private void UIState_UnLock()
	{
		this.Button_UnLockClothes.gameObject.SetActive(true);
		this.Button_DownLoad.gameObject.SetActive(false);
		this.Button_PutOnClothes.gameObject.SetActive(false);
		this.image_Lock.gameObject.SetActive(true);
		this.text_DownLoadTips.gameObject.SetActive(false);
		this.image_SX_BG.SetActive(true);
		this.image_OK.gameObject.SetActive(false);
		this.FX_Cos.SetActive(false);
	}

	/// <summary>
	/// State 0 is an idle download button and clears canDown. State 1 is downloading: the button is
	/// disabled, canDown is set so Update may chain files, and the progress image is shown.
	/// </summary>
	private void UIState_DownLoad(int state)
	{
		this.Button_UnLockClothes.gameObject.SetActive(false);
		this.Button_DownLoad.gameObject.SetActive(true);
		this.Button_PutOnClothes.gameObject.SetActive(false);
		if (state == 0)
		{
			this.text_xiazai.text = "下载";
			this.Button_DownLoad.interactable = true;
			this.Button_DownLoad.GetComponent<Image>().color = this.color_bai;
			this.text_zhuangban.color = this.color_text_hui;
			this.canDown = false;
			this.image_LoadProgress.gameObject.SetActive(false);
		}
		if (state == 1)
		{
			this.text_xiazai.text = "下载中";
			this.Button_DownLoad.interactable = false;
			this.Button_DownLoad.GetComponent<Image>().color = this.color_bai;
			this.text_zhuangban.color = this.color_wenzi;
			this.canDown = true;
			this.image_LoadProgress.gameObject.SetActive(true);
		}
		this.image_Lock.gameObject.SetActive(false);
		this.text_DownLoadTips.gameObject.SetActive(true);
		this.image_SX_BG.SetActive(false);
		this.image_OK.gameObject.SetActive(false);
		this.FX_Cos.SetActive(false);
	}

	/// <summary>
	/// State 0 shows an active put-on button. State 1 shows a disabled grey button with the FX_Cos
	/// effect for the outfit currently worn.
	/// </summary>
	private void UIState_PutOn(int state)
	{
		this.Button_UnLockClothes.gameObject.SetActive(false);
		this.Button_DownLoad.gameObject.SetActive(false);
		this.image_Lock.gameObject.SetActive(false);
		this.text_DownLoadTips.gameObject.SetActive(false);
		this.image_SX_BG.SetActive(false);
		this.image_OK.gameObject.SetActive(false);
		if (state == 0)
		{
			this.Button_PutOnClothes.gameObject.SetActive(true);
			this.text_zhuangban.text = "可装扮";
			this.Button_PutOnClothes.interactable = true;
			this.Button_PutOnClothes.GetComponent<Image>().color = this.color_bai;
			this.text_zhuangban.color = this.color_text_hui;
			this.FX_Cos.SetActive(false);
		}
		if (state == 1)
		{
			this.Button_PutOnClothes.gameObject.SetActive(true);
			this.text_zhuangban.text = "已装扮";
			this.Button_PutOnClothes.interactable = false;
			this.Button_PutOnClothes.GetComponent<Image>().color = this.color_hui;
			this.text_zhuangban.color = this.color_wenzi;
			this.FX_Cos.SetActive(true);
		}
	}

	/// <summary>
	/// Title sprites indexed by the item's girl number.
	/// </summary>
	public Sprite[] Sprite;

	/// <summary>
	/// Index 0 is used for coin prices, index 1 for diamond prices.
	/// </summary>
	public Sprite[] isCoinOrDiamondSprite;

	public Image image_Title;

	public Text text_ClothesName;

	public Text text_ClothesName_h;

	public Image image_Clothes;

	public Image image_Lock;

	public Image image_CostType;

	public Text text_Number;

	public Button Button_PutOnClothes;

	public Button Button_DownLoad;

	public Button Button_UnLockClothes;

	public Image image_OK;

	public GameObject FX_Parent;

	public GameObject FX_UnLock;

	public GameObject FX_Cos;

	public Image image_Text;

	/// <summary>
	/// Nine sprites grouped three per girl, as read by SetClothesSprite.
	/// </summary>
	public Sprite[] clothesSprite;

	public Text text_zhuangban;

	public Text text_xiazai;

	public Image image_LoadProgress;

	public GameObject image_SX_BG;

	public GameObject text_DownLoadTips;

	public Image image_SX;

	public Text text_SXValue;

	/// <summary>
	/// Index 0 for charm, 1 for knowledge, 2 for commerce requirements.
	/// </summary>
	public Sprite[] SXSprites;

	public GameObject image_ArrLeft;

	public GameObject image_ArrRight;

	/// <summary>
	/// The current girl type's clothes, shared by every handler through CurChooseID.
	/// </summary>
	private List<NewClothesData> needChooseClothesList;

	private int MaxChooseID;

	/// <summary>
	/// Kept within 0 to MaxChooseID - 1 by the arrow handlers.
	/// </summary>
	private int CurChooseID;

	private ChooseType curChooseType;

	/// <summary>
	/// Grey used for disabled arrows and the worn button.
	/// </summary>
	private Color32 color_hui = new Color32(140, 140, 140, byte.MaxValue);

	private Color32 color_wenzi = new Color32(200, 200, 200, byte.MaxValue);

	/// <summary>
	/// White used for enabled arrows and buttons.
	/// </summary>
	private Color32 color_bai = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	private Color32 color_text_hui = new Color32(76, 76, 76, byte.MaxValue);

	/// <summary>
	/// Queue built by InitDownFileList; entries are flagged isDown by OnDownOneComplete.
	/// </summary>
	public List<DownFile> downFileList;

	/// <summary>
	/// Index of the file currently downloading; it only grows during a run.
	/// </summary>
	public int downIndex;

	public int downMaxIndex;

	public GameObject obj_downPanel;

	public Button btn_downClose;

	public Button btn_down;

	public Image img_downBar;

	public Text text_down;

	/// <summary>
	/// Gate for Update's chaining. It is set only by UIState_DownLoad(1) and cleared on navigation,
	/// leaving the panel, and the other states.
	/// </summary>
	private bool canDown;

	private List<NewIdleVideoData> newIdleVideoDataList = new List<NewIdleVideoData>();

	private List<NewTouchVideoData> newTouchVideoDataList = new List<NewTouchVideoData>();

	public Text textTiShi;

	public Text textDownLoadTiShi;
}
