/*
 * Fills a horizontal scroll list with one Pfb_TaskItem per entry of the player's task list, and
 * handles leaving the panel. Init clears the old items and rebuilds them through InitTaskData.
 * InitTaskData widens the content node to fit the items and wires each item's click to
 * BagItemClick through ToolFunc. While the tutorial flag is set and main progress is 30, opening
 * the panel shows introduce step 3, and going back first advances the introduce panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

//任务面板
public class Panel_Task : MonoBehaviour {
	//ScrollRect滚动列表
	public ScrollRect scrollRect_panel;
	//添加Item背包的根节点
	public Transform add_Item;
	//背包Item预制
	public GameObject pfb_Item;
	/// <summary>
	/// Item components in list order; ClearList sets it to null so that InitTaskData builds a fresh
	/// array.
	/// </summary>
	Pfb_TaskItem[] go_Item;
	//列数
	const int ITEM_X = 10;
	//宽度
	const int ITEM_WIDTH = 320;
	
	public delegate void OnCloseEvnet();
	public OnCloseEvnet onClose;

	void Awake()
	{
		
	}

	// Use this for initialization
	void Start()
	{
		Debug.Log("Panel_Task Start!!!");
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public void Init()
	{
		ClearList();
		if(Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 30){
			Main.instance.ShowIntroduce(3, null);
		}
		InitTaskData (PlayerManager.Instance.playerData.playerTask);
		
	}
	
	//清缓存
	void ClearList()
	{

		// Destroy takes effect only at the end of the frame, so childCount stays fixed while this
		// loop runs and every child is visited.
		for(int i = 0; i< add_Item.transform.childCount;i++)
		{
			GameObject go = add_Item.transform.GetChild(i).gameObject;
			Destroy(go);
		}
		go_Item = null;
	}
	//初始化数据 
	void InitTaskData(List<PlayerTaskData> _data)
	{
		int _itemNum = _data.Count;
		Debug.Log("_itemNum"+_itemNum);
		//为空时重新new
		if(go_Item == null) 
		{
			go_Item = new Pfb_TaskItem[_itemNum];
			RectTransform _rt = add_Item.transform.GetComponent<RectTransform>();
			float _sizeY = _rt.sizeDelta.y;
			// Content width is 10 plus 330 per item, with the height kept; for 3 tasks that is 10
			// + 330 * 3 = 1000.
			_rt.sizeDelta = new Vector2(ITEM_X + (ITEM_WIDTH + 10) * _itemNum, _sizeY);
			for(int i = 0; i< go_Item.Length ;i++)
			{
				GameObject go = Instantiate(pfb_Item);
				go_Item[i] = go.GetComponent<Pfb_TaskItem>();
				ToolFunc.AddChild(go.transform, add_Item);
				
				go.name = "Pfb_TaskItem" + i;
				
				go_Item[i].UpdateItem(_data[i],i);
				
				ToolFunc.setScrollRectItem(go, this.scrollRect_panel, i, new ToolFunc.ScrollRectClick(BagItemClick));
			}
		}
		//刷新数据
		else {
			ToolFunc.staticSR = this.scrollRect_panel;
			
		}
		
		
	}
	
	//打开页签1
	public void TabButton1()
	{

	}
	
	//根据页签ID获得玩家任务信息
	void GetPlayerTaskDataByTab()
	{
		List<PlayerTaskData> _dataList = PlayerManager.Instance.playerData.playerTask;
		
		
	}
	
	//背包中Item单击
	public void BagItemClick(int _index)
	{
		if(ToolFunc.canClick)
		{
			
			
		}
		
	}
	//单击退出按钮
	public void OnClick_Back()
	{
		if(Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 30)
		{
			Main.instance.panel_introduce.Event_PointerClick();
		}
		gameObject.SetActive(false);
		// The back button hides this panel and returns to the main menu, the same as the
		// close-animation event.
		Main.instance.ShowPanelMainMenu();
		
		
	}
	
	//跳转到商店面板
	public void GotoShop()
	{
		gameObject.SetActive(false);
		Main.instance.ShowPanelShop(Panel_Shop.SHOP_TYPE_ITEMS);
	}

	public void PopBagToShop()
	{
		
	}

	//面板打开动画结束事件
	public void Event_Open()
	{
		if(Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 30) {
			Main.instance.ShowIntroduce(3, null);
		}
	}

	//动画结束事件
	public void Event_Close()
	{
		gameObject.SetActive(false);
		Main.instance.ShowPanelMainMenu();
	}
}
