/*
 * Shows one task row and starts that task when the player taps play. UpdateItem binds the row to
 * an index shared by GameInfoManager.TaskData and playerData.playerTask, then shows the task's
 * icon, title and remaining count. It also makes either the play button or the buy-time button
 * visible. OnClick_Play checks the item cost and calls BeginTask, which spends one run locally and
 * saves the player info. OnBeginTaskComplete then opens the task game, or gives the run back when
 * the server returns an error header. SetScaleDown and SetScaleUp enlarge the background and
 * restore it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pfb_TaskItem : MonoBehaviour {

	public Image img_bg;
	public Image img_icon;
	public Text text_title;
	public Text text_info0;
	public Text text_info1;
	public Text text_info2;
	public Text text_info3;
	public Text text_infoName3;
	public Button button_play;
	public Button button_buyTime;

    public Material myMaterial;

    /// <summary>
    /// Set by UpdateItem from GameInfoManager.TaskData at itemIndex; the start callback hands it to
    /// the game panel.
    /// </summary>
    private NewTaskInfo itemInfo;
    /// <summary>
    /// Index into both GameInfoManager.TaskData and playerData.playerTask, so both lists must hold
    /// an entry at it for any handler here to work.
    /// </summary>
    private int itemIndex;

	void Start () {
   
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public void UpdateItem(PlayerTaskData _data,int _index) {
        itemIndex = _index;
        itemInfo = GameInfoManager.TaskData[itemIndex];
        
        img_icon.overrideSprite = ToolFunc.loadSprite(itemInfo.icon);
        
        text_title.text = itemInfo.title;

        
        // Prefix text followed by the live remaining count, e.g. a count of 3 appends "3".
        text_info2.text = StaticText.TASK_INFO[2] + PlayerManager.Instance.playerData.playerTask[itemIndex].taskNum;

        // Exactly one of the two buttons is visible: play when at least one run remains, buy-time
        // at zero or below.
        if (PlayerManager.Instance.playerData.playerTask[itemIndex].taskNum > 0) {
            button_play.gameObject.SetActive(true);
            button_buyTime.gameObject.SetActive(false);
        } else {
            button_play.gameObject.SetActive(false);
            button_buyTime.gameObject.SetActive(true);
        }
    }
    
    
    public void OnClick_Play() {
        Debug.Log("OnClick_Play ");
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        // Checked again here because BeginTask lowers the count without redrawing the buttons, so
        // play can still be visible at zero.
        if (PlayerManager.Instance.playerData.playerTask[itemIndex].taskNum>0) {
            //消耗
            int _costItemId = 0;
            if (_costItemId == -1) {
                BeginTask();
            } else {
                NewItemInfo costItemInfo = ToolFunc.searchNewItem(_costItemId);
                PlayerBagItemData _pb = ToolFunc.searchPlayerBagItem(_costItemId);
                // A bag entry with a count of zero ends the click with no message; only a missing
                // entry opens the popup that offers the shop.
                if (_pb != null) {
                    if (_pb.itemNum > 0) {
                        ToolFunc.PlayerUseItem(_costItemId);
                        BeginTask();
                    }
                } else {
                    PopUpManager.instance.ShowPopUp(StaticText.TIPS_TASK_NEEDITEM[0] + costItemInfo.name + StaticText.TIPS_TASK_NEEDITEM[1], OnClick_GotoShop, null);
                }
            }
            

        }
    }
    
    private void OnBuyTask() {
    }
    
    private void OnNo() {
    }

    private void BeginTask() {
        Debug.Log("BeginTask");

        // During the tutorial at main progress 30, the intro panel is advanced first, as if it had
        // been clicked.
        if (Main.instance.panel_newMainMenu.isTutorial && Main.instance.gameMainProgress == 30) {
            Main.instance.panel_introduce.Event_PointerClick();
        }

        // The run is spent locally before the save request; OnBeginTaskComplete adds it back when
        // the header code is nonzero.
        PlayerManager.Instance.playerData.playerTask[itemIndex].taskNum--;
        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, new DelegateGameNetCallBack(OnBeginTaskComplete));
     
    }
    
    private void OnBeginTaskComplete(Header header, string s) {
        // The game starts only on a zero header code with response data 0; a zero header code with
        // other data keeps the lowered count and shows nothing.
        if (header.code == 0) {
            ChangePlayerInfoResp response = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (response.data == 0) {

                DateTimeUtils.instance.initDefaultDateTime(header.time);
                text_info2.text = StaticText.TASK_INFO[2] + PlayerManager.Instance.playerData.playerTask[itemIndex].taskNum;
                Main.instance.UpdateTopBar();
                Debug.Log("itemInfo:" + itemInfo.id);
                Main.instance.ShowPanelTaskGame_Worm(itemInfo);
            }
        } else {
            PlayerManager.Instance.playerData.playerTask[itemIndex].taskNum++;
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }

    }

    public void OnClick_GotoShop() {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
    }

    public void OnClick_BuyTime() {
        // At zero or fewer remaining additions, a warning says none are left.
        if (PlayerManager.Instance.playerData.playerTask[itemIndex].taskAddNum > 0) {
        } else {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_TASK_ADDTIME_OVER);
        }
    }

    public void OnYes_BuyTime() { 
    }

    /// <summary>
    /// Handles success the same way as the task start, but without launching the game or touching
    /// the count.
    /// </summary>
    private void OnBuyTimeComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp response = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (response.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                text_info2.text = StaticText.TASK_INFO[2] + PlayerManager.Instance.playerData.playerTask[itemIndex].taskNum;
                Main.instance.UpdateTopBar();

            }
        }
        else {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    private void OnTaskComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp response = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (response.data == 0)
            {
                text_info2.text = StaticText.TASK_INFO[2] + PlayerManager.Instance.playerData.playerTask[itemIndex].taskNum;
                Main.instance.UpdateTopBar();
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }

    }

    private void OnUnlockJobComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp response = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (response.data == 0)
            {
                Main.instance.UpdateTopBar();
            }
            // The level-up tip shows whenever the header code is 0, even when response data is
            // nonzero and the top bar is not refreshed.
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_JOB_LVUP);
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }

    }

    public void SetScaleDown() {
        RectTransform rt = img_bg.transform.GetComponent<RectTransform>();
       
        
        // Enlarges the background by 5% on every axis; SetScaleUp puts it back to scale 1.
        rt.localScale = new Vector3(1.05f, 1.05f, 1.05f);
    }

    public void SetScaleUp() {
        RectTransform rt = img_bg.transform.GetComponent<RectTransform>();
        rt.localScale = new Vector3(1f, 1f, 1f);
    }
}
