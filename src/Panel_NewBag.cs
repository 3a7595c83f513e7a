/*
 * Shows the player's bag as a vertical list of items sorted by their queue value and lets a click
 * use one item. Init rebuilds the whole list from the player's bag data each time. Using an item
 * either sends a use request to the server or decrements the count locally and saves the player
 * info. The two buttons leave for the shop or the main menu, hiding the banner ad that Init shows.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Panel_NewBag : MonoBehaviour {
	public ScrollRect scrollRect;
	public Transform Content;
	public GameObject pfb_newBagItem;
	private Pfb_NewBagItem[] go_bagItem;
	public Button btn_toShop;

	private const int ITEM_HIGHT = 160;
	
	private int useItemIndex;
	private NewItemInfo useItemInfo;
	
	public void Init(){
        AdsManager.instance.showBanner();
        // Removing the children and nulling the array forces InitBagItemData to build a fresh
        // list.
        ToolFunc.RemoveAllChild(Content);
		go_bagItem = null;
		//道具数据(处理过的)
		List<PlayerBagItemData> _playerBagItemData = PlayerManager.Instance.playerData.playerBag;
		List<NewItemInfo> _data = ToolFunc.getNewItemListByPlayerBagItemDataList (_playerBagItemData);
		//排序
		_data.Sort (new MyComparer ());
		InitBagItemData (_data);
	}

	private void InitBagItemData(List<NewItemInfo> _data){
		int itemCount = _data.Count;
		if (go_bagItem == null) {
			go_bagItem = new Pfb_NewBagItem[itemCount];
			RectTransform rt = Content.transform.GetComponent<RectTransform>();
			float width = rt.sizeDelta.x;
			// One fixed-height row per item, so 4 items give content 640 units tall.
			float height = ITEM_HIGHT * itemCount;
			rt.sizeDelta = new Vector2(width, height);
			for (int i = 0; i < go_bagItem.Length; i++) {
				GameObject go = UnityEngine.Object.Instantiate (pfb_newBagItem);
				go_bagItem [i] = go.GetComponent<Pfb_NewBagItem> ();
				ToolFunc.AddChild (go.transform, Content);
				go.name = "Pfb_BagItem" + i;
				go_bagItem [i].InitItemInfo (_data[i]);
			}
		} else {
			ToolFunc.staticSR = scrollRect;
		}
	}

	/// <summary>
	/// Orders items by ascending queue; List.Sort is unstable, so items with equal queue values may
	/// appear in any order.
	/// </summary>
	public class MyComparer : IComparer<NewItemInfo>
	{
		public MyComparer() {}
		public int Compare(NewItemInfo x, NewItemInfo y) {
			return x.queue.CompareTo(y.queue);
		}
	}

	/// <summary>
	/// _index is used as a position in the player's bag, not in the sorted display list; nothing
	/// happens unless ToolFunc.canClick is set and that item's count is above zero.
	/// </summary>
	public void BagItemClick(int _index){
		if (ToolFunc.canClick) {
			//点击道具查询
			useItemIndex = _index;
			useItemInfo = ToolFunc.searchNewItem (PlayerManager.Instance.playerData.playerBag [useItemIndex].itemID);
			if (PlayerManager.Instance.playerData.playerBag [useItemIndex].itemNum > 0) {
				if(CommnSdk.syncPlayerInfo)
				{
					// The method group resolves to whichever OnUseItemComplete overload matches
					// netCallback's delegate type.
					PlayerManager.Instance.netCallback = OnUseItemComplete;
					Messager.Instance.SyncPlayerInfo (SyncPlayerCmd.useitem, useItemIndex + string.Empty, PlayerManager.Instance.updatePlayerInfo);
				}
				else
				{
					// Local path: when the count reaches zero the entry is removed and the list
					// rebuilt before the change is saved.
					PlayerManager.Instance.playerData.playerBag [useItemIndex].itemNum --;//点击一下直接让数量-1
					if (PlayerManager.Instance.playerData.playerBag[useItemIndex].itemNum == 0)
					{
						PlayerManager.Instance.playerData.playerBag.Remove(PlayerManager.Instance.playerData.playerBag[useItemIndex]);
						Init();
					}
					Messager.Instance.ChangePlayerInfo (PlayerManager.Instance.SelfInfo, OnUseItemComplete);
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the use item complete event.
	/// </summary>
	private void OnUseItemComplete () {
		Init ();
	}

	/// <summary>
	/// On success with data 0 it resets the date utility from the header time; any nonzero header
	/// code shows the server's description as a warning. It does not rebuild the list.
	/// </summary>
	private void OnUseItemComplete(Header header,string s)
	{
		Debug.Log("OnUseItemComplete!!!");
		if(header.code == 0)
		{
			ChangePlayerInfoResp change_res = JsonParser.ToObject<ChangePlayerInfoResp>(s);
			if(change_res.data == 0)
			{
				DateTimeUtils.instance.initDefaultDateTime(header.time);
			}
		}
		else
		{
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0,header.desc);
		}
	}

    public void OnClick_ToShop(){
        AdsManager.instance.hideBanner();
        gameObject.SetActive (false);
        Main.instance.ShowPanelShop (Panel_Shop.SHOP_TYPE_ITEMS);
	}
	
	public void OnClick_Back(){
        AdsManager.instance.hideBanner();
        gameObject.SetActive (false);
		Main.instance.obj_topBar.ShowInPanel (false);
        Main.instance.ShowPanelMainMenu();
	}
}
