/*
 * Runs a scripted text-message chat with three girls, in two views: a list with one unread marker
 * per girl, and a chat that replays and advances a branching message tree. Each girl's progress is
 * kept in PlayerManager.Instance.playerData.playerSmsList0/1/2, one record per stage, which holds
 * the child index taken at each step, a send time and an end flag. InitChatInfo rebuilds the
 * bubbles from those records and points nowData at the current node. On the player's turn,
 * OnClick_InputBar lists nowData's children, OnClick_ChooseSms previews one, and OnClick_SendSms
 * records it and saves; the save callback shows the reply and starts SmsReply, which waits out the
 * reply delay, records child 0 and saves again. OnSaveGirlSms then shows the girl's line and
 * either gives the turn back or, at a leaf, marks the stage ended, while refreshRedUi keeps the
 * unread markers and the records' end flags in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;
using UnityEngine.Events;

public class Panel_NewSms : MonoBehaviour
{
    /*大界面的输入ui */
    public GameObject ChooseGirl;
    /// <summary>
    /// ChooseGirl is the list view and Chat is the conversation view; InitChooseGirl and
    /// OnClick_BackToChooseGirl switch to the list, and ClickChooseGirl switches to the chat.
    /// </summary>
    public GameObject Chat;
    public Transform image_bg;
    public Transform image_msn;
    public GameObject empty_item;
    public Text girlName;

    /// <summary>
    /// Scrollbar of the chat list; the padding code sets its value to 0 whenever it changes the
    /// content height.
    /// </summary>
    public Scrollbar bar;
    /// <summary>
    /// Parent of every bubble; its sizeDelta.y and anchoredPosition.y are recomputed from
    /// showSmsIndex each time a bubble is added and whenever padding is added or removed.
    /// </summary>
    public Transform content;
    /// <summary>
    /// The left prefabs are the girl's bubbles (text or voice) and the right prefab is the player's
    /// text; AddSms picks one per tree node from its roleIndex and text.
    /// </summary>
    public GameObject pfb_smsText_left;
    public GameObject pfb_smsText_right;
    public GameObject pfb_smsVoice_Left;
    /// <summary>
    /// A Text, not an input field: SetSendState and InitChatInfo write to it, and it holds either
    /// nothing or the shortened preview of the chosen reply.
    /// </summary>
    public Text text_input;
    /// <summary>
    /// Shown in every state except CANSEND, so it is visible exactly when a send is not possible.
    /// </summary>
    public Image image_SendClose;

    /// <summary>
    /// The reply panel. It rests at startPosition while closed and slides to endPosition while the
    /// choices are open.
    /// </summary>
    public GameObject image_InputBg;
    public Transform startPosition;
    public Transform endPosition;

    /// <summary>
    /// The reply buttons. InitChoose fills them from nowData's children, but only for one to three
    /// children.
    /// </summary>
    public GameObject choose1;
    public GameObject choose2;
    public GameObject choose3;

    public Text text_choose1;
    public Text text_choose2;
    public Text text_choose3;

    /// <summary>
    /// One unread marker per girl, each paired with a caption in girl0Text..girl2Text;
    /// InitChooseGirl and refreshRedUi always set a marker and its caption together.
    /// </summary>
    public Image girl0RedPoint;
    public Image girl1RedPoint;
    public Image girl2RedPoint;

    public Text girl0Text;
    public Text girl1Text;
    public Text girl2Text;

    /// <summary>
    /// Opens a per-girl package offer. ClickChooseGirl shows it only when ToolFunc.canShowSigle
    /// allows, and it is hidden again after a purchase.
    /// </summary>
    public GameObject btn_sigle;

    /// <summary>
    /// Supplies the id, name and price that buySiglePackage and buyPackageSuccess send.
    /// </summary>
    private NewGiftInfo buyPackageData;

    //The last asked sms data in this group.
    private HPTree<SmsDataItem>[] smsData;
    /// <summary>
    /// The node last shown in the current stage. Its Nodes are the possible next messages, the
    /// first child's roleIndex tells whose turn it is, and a node with no children ends the stage.
    /// </summary>
    private HPTree<SmsDataItem> nowData;
    /// <summary>
    /// The record that InitChatInfo picked or created for the stage being played; after
    /// InitChatInfo, progress is written through the girl's list at playerSmsIndex instead.
    /// </summary>
    private PlayerSmsData playerSmsData;
    /// <summary>
    /// Position of the current record in the current girl's list. Every progress read and write
    /// after InitChatInfo indexes the list with it, so it has to stay in range.
    /// </summary>
    private int playerSmsIndex;

    // Player's send state.
    public const int SMS_SEND_ST_CANINPUT = 0;
    /// <summary>
    /// A reply has been chosen and is previewed; both input and send are enabled.
    /// </summary>
    public const int SMS_SEND_ST_CANSEND = 1;
    /// <summary>
    /// Waiting: it is the girl's turn, the stage is over, or a save is in flight. Input and send
    /// are both off.
    /// </summary>
    public const int SMS_SEND_ST_WHITE = 2;

    /// <summary>
    /// The last state passed to SetSendState; it stays -1 until the first call.
    /// </summary>
    public int currentState = -1;

    /// <summary>
    /// A delay in minutes: SmsReply multiplies it by 60 * 1000, so 0.1 gives 6000 ms from the
    /// player's send time to the girl's reply.
    /// </summary>
    public static float REPLAY_SECOND = 0.1f;
    /// <summary>
    /// Set true by every refreshRedUi call and false when a stage reaches its leaf. While it is
    /// true, OnClick_BackToMainMenu saves and lets OnSaveGirlSms2 deliver a pending reply.
    /// </summary>
    public bool isCoercive = false;

    /// <summary>
    /// The send time taken in OnClick_SendSms and read by UpdateSmsReply; SmsReply declares a local
    /// of the same name and leaves this field alone.
    /// </summary>
    long _nowTime;

    /// <summary>
    /// Number of bubbles in content. It is the basis of every height and scroll offset, and
    /// InitChatInfo resets it before replaying.
    /// </summary>
    private int showSmsIndex;
    /// <summary>
    /// These two flags gate OnClick_InputBar and OnClick_SendSms respectively; only SetSendState
    /// turns them on.
    /// </summary>
    private bool canInput;
    private bool canSend;

    /// <summary>
    /// 0, 1 or 2. It picks which playerSmsList and which playerState field are used, and
    /// ClickChooseGirl sets it before InitChatInfo runs.
    /// </summary>
    private int curGirlId;

    private int totalItem;
    /// <summary>
    /// Base offset for the layout: bubbles take 100 units each, so n bubbles give a content height
    /// of 5 + 100n.
    /// </summary>
    private const int SMS_ITEM_Y = 5;
    private const int SMS_ITEM_H = 95;

    private GameObject obj1;
    private GameObject obj2;
    private GameObject obj3;
    private GameObject obj4;
    private GameObject obj5;
    /// <summary>
    /// True while the five empty padding items added by OnClick_InputBar are in content.
    /// </summary>
    private bool isMoveed = false;
    /// <summary>
    /// True while the reply panel is open; a background click or a send closes it.
    /// </summary>
    private bool isToast = false;

    //Player selected reply sms index.
    private int selectSmsIndex;

    /// <summary>
    /// Starts with every reply button hidden and registers the background click handler.
    /// </summary>
    void Start()
    {
        choose1.SetActive(false);
        choose2.SetActive(false);
        choose3.SetActive(false);

        initBgClick();
    }

    /// <summary>
    /// Reuses the EventTrigger already on image_msn or adds one, then appends a PointerClick entry
    /// that forwards to OnPointerDownDelegate. Each call appends another entry, and Start is the
    /// only caller here.
    /// </summary>
    private void initBgClick()
    {
        EventTrigger chatBgTrigger = image_msn.gameObject.GetComponent<EventTrigger>();
        if (chatBgTrigger == null)
        {
            chatBgTrigger =  image_msn.gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((data) => { OnPointerDownDelegate(data as PointerEventData); });
        chatBgTrigger.triggers.Add(entry);
    }

    /// <summary>
    /// Switches to the list view and sets each girl's marker and caption from the flags. Unlike
    /// refreshRedUi, it leaves isCoercive and the progress records untouched.
    /// </summary>
    public void InitChooseGirl(bool girl0ShowRed, bool girl1ShowRed, bool girl2ShowRed)
    {
        ChooseGirl.SetActive(true);
        Chat.SetActive(false);

        girl0RedPoint.gameObject.SetActive(girl0ShowRed);
        girl1RedPoint.gameObject.SetActive(girl1ShowRed);
        girl2RedPoint.gameObject.SetActive(girl2ShowRed);

        girl0Text.text = girl0ShowRed ? "您有一条新消息" : "暂时未有新消息";
        girl1Text.text = girl1ShowRed ? "您有一条新消息" : "暂时未有新消息";
        girl2Text.text = girl2ShowRed ? "您有一条新消息" : "暂时未有新消息";
    }

    /// <summary>
    /// Updates one girl's marker and caption, and the main menu's message red point. isCoercive
    /// becomes true on every call, even when hiding, so leaving through OnClick_BackToMainMenu
    /// afterwards always sends a save. An index outside 0..2 still changes the main menu point and
    /// isCoercive.
    /// </summary>
    public void refreshRedUi(bool isshow, int index)
    {
        isCoercive = true;
        Debug.Log("刷新红点ui");
        Main.instance.panel_newMainMenu.ShowSmsRedPoint(isshow);
        if (index == 0)
        {
            girl0RedPoint.gameObject.SetActive(isshow);
            girl0Text.text = isshow ? "您有一条新消息" : "暂时未有新消息";
            // The list entry at playerSmsIndex is written without checking bounds, so InitChatInfo
            // must already have set the index to a valid entry for this girl. An unread marker means
            // the stage is not finished; hiding it (a reply sent) leaves smsIsEnd as it is, since
            // only the girl's last line ends the stage (OnSaveGirlSms).
            PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsIsEnd &= !isshow;
        }
        if (index == 1)
        {
            girl1RedPoint.gameObject.SetActive(isshow);
            girl1Text.text = isshow ? "您有一条新消息" : "暂时未有新消息";
            // The list is chosen by index but the entry by playerSmsIndex, which belongs to the
            // open chat; every call in this class passes curGirlId, which keeps the two in
            // agreement.
            PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsIsEnd &= !isshow;
        }

        if (index == 2)
        {
            girl2RedPoint.gameObject.SetActive(isshow);
            girl2Text.text = isshow ? "您有一条新消息" : "暂时未有新消息";
            PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsIsEnd &= !isshow;
        }
    }

    public void ClickChooseGirl(int id)
    {
        Debug.Log("id:" + id);
        // curGirlId has to be set before InitChatInfo, because InitChatInfo's replay and every
        // later callback read it.
        curGirlId = id;
        ChooseGirl.SetActive(false);
        Chat.SetActive(true);
        Main.instance.obj_topBar.ShowInPanel(true);
        //小界面的topbar 返回键功能。
        Main.instance.obj_topBar.setBackEvent(OnClick_BackToChooseGirl);
        InitChatInfo(id);
        // Each id sets its own display name; any other id leaves the previous name on screen.
        if (id == 0)
        {
            girlName.text = "佳 佳";
        }
        else if (id == 1)
        {
            girlName.text = "娜 美";
        }
        else if (id == 2)
        {
            girlName.text = "思 诺";
        }
        // The offer button is shown only when ToolFunc.canShowSigle(id) returns true for this
        // girl.
        if (!ToolFunc.canShowSigle(id))
        {
            btn_sigle.SetActive(false);
        }
        else
        {
            btn_sigle.SetActive(true);
        }


    }
    /// <summary>
    /// Each girl has her own package id: 0 opens 25, 1 opens 26 and 2 opens 27. Any other curGirlId
    /// does nothing.
    /// </summary>
    public void Onclick_buysigle()
    {
        if (curGirlId == 0)
        {
            PackageManager.instance.ShowPopPackage(25);
        }
        else if (curGirlId == 1)
        {
            PackageManager.instance.ShowPopPackage(26);
        }
        else if (curGirlId == 2)
        {
            PackageManager.instance.ShowPopPackage(27);
        }
    }
    /// <summary>
    /// Plays the close sound and starts a payment through CommnSdk with buyPackageData's id as a
    /// string, its name and its newPrice; buyPackageSuccess is passed as the success callback.
    /// </summary>
    public void buySiglePackage()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE);
        CommnSdk.instance.StartPay(string.Empty, "buyPackageSuccess",
        buyPackageData.id + string.Empty, buyPackageData.name, buyPackageData.newPrice, buyPackageSuccess);
    }
    /// <summary>
    /// Stores OnBuyPackageComplete as PlayerManager's netCallback before sending the
    /// buyPackageSuccess sync with the package id; the server's answer is handed to
    /// pm.updatePlayerInfo.
    /// </summary>
    public void buyPackageSuccess()
    {
        PlayerManager pm = PlayerManager.Instance;
        pm.netCallback = new PlayerManager.DelegateNetSuccessCallBack(OnBuyPackageComplete);
        Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.buyPackageSuccess,
        buyPackageData.id + string.Empty,
        new DelegateGameNetCallBack(pm.updatePlayerInfo));
    }

    public void hideBtnSigleActivite()
    {
        btn_sigle.SetActive(false);
    }

    /// <summary>
    /// Handles a finished purchase: hides the offer button, refreshes the top bar and the shop's
    /// package tab, shows the purchase tip and reports the sale to CommnSdk.
    /// </summary>
    void OnBuyPackageComplete()
    {
        //隐藏界面按钮
        btn_sigle.SetActive(false);
        //通知界面刷新购买过商品
        Main.instance.UpdateTopBar();
        Main.instance.panel_shop.Init(Panel_Shop.SHOP_TYPE_PACKAGE);

        WarningManager.instance.ShowWarning(
        WarningManager.WARNING_TYPE_0,
        StaticText.TIPS_BUY_OK);
        CommnSdk.instance.BuySuccess();
        CommnSdk.instance.notifyBuySuccess();
        CommnSdk.instance.OnTDEvent(CommnSdk.EVENT_SHOP_TEQUAN, null);
    }

    /// <summary>
    /// When isCoercive is set, the save request goes out before the panel is hidden. Its callback,
    /// OnSaveGirlSms2, then runs on the hidden panel with nowData and playerSmsIndex as they were
    /// left.
    /// </summary>
    public void OnClick_BackToMainMenu()
    {
        if (isCoercive)
        {
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSaveGirlSms2);
        }
        // Deactivating the GameObject stops the coroutines running on it, so a pending SmsReply
        // ends here and never records its reply.
        gameObject.SetActive(false);
        Main.instance.ShowPanelMainMenu();
        Main.instance.panel_newMainMenu.AllImageBgHide();
        // Reads a per-user counter whose key is userId plus "_smsSigle", defaulting to 1. The gift
        // shows when the value is divisible by 3, for example 3 or 6 but not 1 or 4; this method
        // never changes the counter.
        int showCount = PlayerPrefs.GetInt(Panel_Login.userId + "_smsSigle", 1);
        if (showCount%3 ==0)
        {
            Main.instance.ShowSigileGift();
        }

    }

    /// <summary>
    /// Does not save and does not stop coroutines: a pending SmsReply keeps running for curGirlId
    /// until InitChatInfo or deactivation stops it.
    /// </summary>
    public void OnClick_BackToChooseGirl()
    {
        //提示时停掉语音
        SoundManager.instance.StopDownSound();
        ChooseGirl.SetActive(true);
        Chat.SetActive(false);
        //大界面的topbar返回键功能
        Main.instance.ShowPanelNewSms();

    }

    /// <summary>
    /// Init girl sms info.
    /// </summary>
    /// <param name="girlId">0 for Jiajia.</param>
    public void InitChatInfo(int girlId)
    {
        // Clears every bubble so the replay below starts from an empty list; showSmsIndex is reset
        // to match.
        ToolFunc.RemoveAllChild(content);
        // A reply still pending for the chat shown before would land in this one: it is stopped, and
        // the code below starts it again when that chat is opened, for the time that is left.
        StopAllCoroutines();
        showSmsIndex = 0;
        int smsIndex = 0;
        // Closes the reply panel and removes its padding if they are open; the handler does not
        // read its argument, so null is passed.
        OnPointerDownDelegate(null);
        canInput = false;
        canSend = false;
        text_input.text = string.Empty;

        // Each case chooses the record to play, setting playerSmsIndex and smsIndex, then replays
        // the girl's earlier stages. The three cases differ only in the list used, the first stage
        // name and the logging.
        switch (girlId)
        {
            case 0:
                Debug.Log("girlID:" + girlId);
                // Starts at Count, one past the last record, which is the slot a newly appended
                // record takes; the branches that keep the last record decrement it.
                playerSmsIndex = PlayerManager.Instance.playerData.playerSmsList0.Count;
                Debug.Log("playerSmsIndex:" + playerSmsIndex);
                Debug.Log("InitDataManager._smsData0:" + InitDataManager._smsData0.Count);
                Debug.Log("==========");
                for (int i = 0; i < PlayerManager.Instance.playerData.playerSmsList0.Count; i++)
                {
                    for (int j = 0; j < PlayerManager.Instance.playerData.playerSmsList0[i].smsData.Count; j++)
                    {
                        Debug.Log("i:" + i + " j:" + j + " " + PlayerManager.Instance.playerData.playerSmsList0[i].smsData[j]);
                    }
                }
                Debug.Log("==========");
                // No records yet. The ToolFunc lookup only tells whether any stage is open: "-1"
                // returns before nowData is set, leaving the chat empty with input and send off.
                if (playerSmsIndex == 0)
                {
                    Debug.Log("playerSmsIndex:" + playerSmsIndex);
                    string smsStageName0 = ToolFunc.GetSmsStageNameByGirlSXAndVideoIsPlayed(girlId);
                    Debug.Log("smsStageName0:" + smsStageName0);
                    if (smsStageName0 == "-1")
                    {
                        return;
                    }
                    // A girl's first stage always uses a fixed stage name with stage index 0. The
                    // record is appended only when no record with that name exists, and
                    // playerSmsIndex stays 0, which is its position.
                    smsIndex = 0;
                    playerSmsData = new PlayerSmsData();
                    playerSmsData.smsIsEnd = false;
                    playerSmsData.smsSendTime = -1;
                    playerSmsData.smsStage = "s1007";
                    playerSmsData.smsData = new List<int>();
                    if(!ToolFunc.IsHaveSmsName(PlayerManager.Instance.playerData.playerSmsList0, playerSmsData.smsStage))
                    {
                      PlayerManager.Instance.playerData.playerSmsList0.Add(playerSmsData);
                    }
                }
                else
                {
                    playerSmsData = PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex - 1];
                    Debug.Log("playerSmsData.smsStage:" + playerSmsData.smsStage);
                    smsIndex = ToolFunc.GetSmsIndex(girlId, playerSmsData.smsStage);
                    Debug.Log("smsIndex :" + smsIndex);
                    // An unfinished last record is resumed by pointing playerSmsIndex at it.
                    if (!playerSmsData.smsIsEnd)
                    {
                        playerSmsIndex--;
                    }
                    else
                    {
                        // The last stage is over, so the next open stage is looked up. A new name
                        // gets a new record at position Count, with smsIndex taken from that name.
                        // The same name or "-1" keeps the ended record, which replays to its leaf
                        // and lands in the waiting state. Example: with two records and the second
                        // ended, a new name is appended at index 2 and playerSmsIndex stays 2; the
                        // same name gives playerSmsIndex 1.
                        string smsStageName = ToolFunc.GetSmsStageNameByGirlSXAndVideoIsPlayed(girlId);
                        Debug.Log("smsStageName:" + smsStageName);
                        if (!smsStageName.Equals("-1"))
                        {
                            if (smsStageName != playerSmsData.smsStage)
                            {
                                smsIndex = ToolFunc.GetSmsIndex(girlId, smsStageName);
                                Debug.Log("smsIndex :" + smsIndex);
                                playerSmsData = new PlayerSmsData();
                                playerSmsData.smsIsEnd = false;
                                playerSmsData.smsSendTime = -1;
                                playerSmsData.smsStage = smsStageName;
                                playerSmsData.smsData = new List<int>();
                                if (!ToolFunc.IsHaveSmsName(PlayerManager.Instance.playerData.playerSmsList0, playerSmsData.smsStage))
                                {
                                    PlayerManager.Instance.playerData.playerSmsList0.Add(playerSmsData);
                                }
                            }
                            else
                            {
                                playerSmsIndex--;
                            }
                        }
                        else
                        {
                            playerSmsIndex--;
                        }
                    }
                }
                // Replays every record before the last one, whose position is Count - 1 after any
                // append. Stage data is fetched by list position i, and each stored child index is
                // followed from the root, so smsData [1, 0] shows root.Nodes[1] and then that
                // node's Nodes[0]. Nothing more is added once a node has no children.
                for (int i = 0; i < PlayerManager.Instance.playerData.playerSmsList0.Count - 1; i++)
                {
                    HPTree<SmsDataItem> stageNode = ToolFunc.GetSmsData(girlId, i)[0];
                    PlayerSmsData tempPlayerSmsData = PlayerManager.Instance.playerData.playerSmsList0[i];
                    for (int j = 0; j < tempPlayerSmsData.smsData.Count; j++)
                    {
                        if (stageNode.Nodes.Count != 0)
                        {
                            AddSms(stageNode.Nodes[tempPlayerSmsData.smsData[j]], girlId);
                            stageNode = stageNode.Nodes[tempPlayerSmsData.smsData[j]];
                        }
                    }
                }
                break;
            // Same steps as case 0, using playerSmsList1 and its own first stage name.
            case 1:
                Debug.Log("girlID:" + girlId);
                playerSmsIndex = PlayerManager.Instance.playerData.playerSmsList1.Count;
                Debug.Log("playerSmsIndex:" + playerSmsIndex);
                Debug.Log("InitDataManager._smsData1:" + InitDataManager._smsData1);
                if (playerSmsIndex == 0)
                {
                    string smsStageName1 = ToolFunc.GetSmsStageNameByGirlSXAndVideoIsPlayed(girlId);
                    if (smsStageName1 == "-1")
                    {
                        return;
                    }
                    smsIndex = 0;
                    playerSmsData = new PlayerSmsData();
                    playerSmsData.smsIsEnd = false;
                    playerSmsData.smsSendTime = -1;
                    playerSmsData.smsStage = "s2004";
                    playerSmsData.smsData = new List<int>();
                    if(!ToolFunc.IsHaveSmsName(PlayerManager.Instance.playerData.playerSmsList1, playerSmsData.smsStage))
                    {
                      PlayerManager.Instance.playerData.playerSmsList1.Add(playerSmsData);
                    }
                }
                else
                {
                    playerSmsData = PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex - 1];
                    smsIndex = ToolFunc.GetSmsIndex(girlId, playerSmsData.smsStage);
                    if (!playerSmsData.smsIsEnd)
                    {
                        playerSmsIndex--;
                    }
                    else
                    {
                        string smsStageName = ToolFunc.GetSmsStageNameByGirlSXAndVideoIsPlayed(girlId);
                        if (!smsStageName.Equals("-1"))
                        {
                            if (smsStageName != playerSmsData.smsStage)
                            {
                                smsIndex = ToolFunc.GetSmsIndex(girlId, smsStageName);
                                Debug.Log("smsIndex :" + smsIndex);
                                playerSmsData = new PlayerSmsData();
                                playerSmsData.smsIsEnd = false;
                                playerSmsData.smsSendTime = -1;
                                playerSmsData.smsStage = smsStageName;
                                playerSmsData.smsData = new List<int>();
                                if (!ToolFunc.IsHaveSmsName(PlayerManager.Instance.playerData.playerSmsList1, playerSmsData.smsStage))
                                {
                                    PlayerManager.Instance.playerData.playerSmsList1.Add(playerSmsData);
                                }
                            }
                            else
                            {
                                playerSmsIndex--;
                            }

                        }
                        else
                        {
                            playerSmsIndex--;
                        }
                    }
                }
                for (int i = 0; i < PlayerManager.Instance.playerData.playerSmsList1.Count - 1; i++)
                {
                    HPTree<SmsDataItem> stageNode = ToolFunc.GetSmsData(girlId, i)[0];
                    PlayerSmsData tempPlayerSmsData = PlayerManager.Instance.playerData.playerSmsList1[i];
                    for (int j = 0; j < tempPlayerSmsData.smsData.Count; j++)
                    {
                        if (stageNode.Nodes.Count != 0)
                        {
                            AddSms(stageNode.Nodes[tempPlayerSmsData.smsData[j]], girlId);
                            stageNode = stageNode.Nodes[tempPlayerSmsData.smsData[j]];
                        }
                    }
                }
                break;
            // Same steps as case 0, using playerSmsList2 and its own first stage name.
            case 2:
                Debug.Log("girlID:" + girlId);
                playerSmsIndex = PlayerManager.Instance.playerData.playerSmsList2.Count;
                Debug.Log("存储短信数量:" + playerSmsIndex);
                Debug.Log("InitDataManager._smsData2:" + InitDataManager._smsData2);
                if (playerSmsIndex == 0)
                {
                    string smsStageName2 = ToolFunc.GetSmsStageNameByGirlSXAndVideoIsPlayed(girlId);
                    if (smsStageName2 == "-1")
                    {
                        return;
                    }
                    smsIndex = 0;
                    playerSmsData = new PlayerSmsData();
                    playerSmsData.smsIsEnd = false;
                    playerSmsData.smsSendTime = -1;
                    playerSmsData.smsStage = "s3001";
                    playerSmsData.smsData = new List<int>();
                    if(!ToolFunc.IsHaveSmsName(PlayerManager.Instance.playerData.playerSmsList2, playerSmsData.smsStage))
                    {
                      PlayerManager.Instance.playerData.playerSmsList2.Add(playerSmsData);
                    }
                }
                else
                {
                    playerSmsData = PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex - 1];
                    smsIndex = ToolFunc.GetSmsIndex(girlId, playerSmsData.smsStage);
                    if (!playerSmsData.smsIsEnd)
                    {
                        playerSmsIndex--;
                    }
                    else
                    {
                        string smsStageName = ToolFunc.GetSmsStageNameByGirlSXAndVideoIsPlayed(girlId);
                        Debug.Log("短信2章节名:" + smsStageName);
                        if (!smsStageName.Equals("-1"))
                        {
                            if (playerSmsData.smsStage != smsStageName)
                            {
                                smsIndex = ToolFunc.GetSmsIndex(girlId, smsStageName);
                                Debug.Log("smsIndex :" + smsIndex);
                                playerSmsData = new PlayerSmsData();
                                playerSmsData.smsIsEnd = false;
                                playerSmsData.smsSendTime = -1;
                                playerSmsData.smsStage = smsStageName;
                                playerSmsData.smsData = new List<int>();
                                if (!ToolFunc.IsHaveSmsName(PlayerManager.Instance.playerData.playerSmsList2, playerSmsData.smsStage))
                                {
                                    PlayerManager.Instance.playerData.playerSmsList2.Add(playerSmsData);
                                }
                            }
                            else
                            {
                                playerSmsIndex--;
                            }

                        }
                        else
                        {
                            playerSmsIndex--;
                        }
                    }
                }
                for (int i = 0; i < PlayerManager.Instance.playerData.playerSmsList2.Count - 1; i++)
                {
                    HPTree<SmsDataItem> stageNode = ToolFunc.GetSmsData(girlId, i)[0];
                    PlayerSmsData tempPlayerSmsData = PlayerManager.Instance.playerData.playerSmsList2[i];
                    for (int j = 0; j < tempPlayerSmsData.smsData.Count; j++)
                    {
                        if (stageNode.Nodes.Count != 0)
                        {
                            AddSms(stageNode.Nodes[tempPlayerSmsData.smsData[j]], girlId);
                            stageNode = stageNode.Nodes[tempPlayerSmsData.smsData[j]];
                        }
                    }
                }
                break;
        }
        Debug.Log("playerSmsIndex:" + playerSmsIndex);
        // Loads the current stage's tree, takes the root at index 0, and walks the current
        // record's stored indices from it, skipping -1 entries; each visited node is shown and
        // becomes nowData.
        smsData = ToolFunc.GetSmsData(girlId, smsIndex);
        nowData = smsData[0];
        Debug.Log("最开始的Excel数据:" + nowData.Data.smsData);
        Debug.Log("newData的节点数:" + nowData.Nodes.Count);
        Debug.Log("最开始的对话是谁说的：" + nowData.Nodes[0].Data.roleIndex);
        Debug.Log("showSmsIndex count:" + showSmsIndex);
        for (int i = 0; i < playerSmsData.smsData.Count; i++)
        {
            if (playerSmsData.smsData[i] != -1)
            {
                if (nowData.Nodes[playerSmsData.smsData[i]] != null)
                {
                    AddSms(nowData.Nodes[playerSmsData.smsData[i]], girlId);
                    nowData = nowData.Nodes[playerSmsData.smsData[i]];
                }
            }
        }
        Debug.Log("playerSmsData.smsData.Count : " + playerSmsData.smsData.Count);

        // Decides the turn from where the replay stopped. A leaf means the stage is over; a player
        // child allows input; a girl child waits and starts SmsReply, which waits only for
        // whatever remains of the delay measured from smsSendTime.
        if (nowData.Nodes.Count == 0)
        {
            SetSendState(SMS_SEND_ST_WHITE);
        }
        else if (nowData.Nodes[0].Data.roleIndex == 1) // 1 for player. 0 for girl.
        {
            SetSendState(SMS_SEND_ST_CANINPUT);
        }
        else
        {
            SetSendState(SMS_SEND_ST_WHITE);
            StartCoroutine(SmsReply());
        }
    }

    /// <summary>
    /// Creates one bubble for a node, parents it under content, then grows and scrolls content to
    /// fit the new count.
    /// </summary>
    private void AddSms(HPTree<SmsDataItem> _smsDataItem, int girlId)
    {
        GameObject item;
        if (_smsDataItem.Data.roleIndex == 0) // girl
        {
            // A girl's node whose text ToolFunc.StringHaveLetter reports as containing "s" becomes
            // a voice bubble that receives the whole data item; any other girl node is a text
            // bubble. Player nodes are always text.
            if (!ToolFunc.StringHaveLetter(_smsDataItem.Data.smsData, "s"))
            {
                item = Instantiate(pfb_smsText_left);
                ToolFunc.AddChild(item.transform, content);
                Pfb_SmsText smsText = item.GetComponent<Pfb_SmsText>();
                smsText.SetSmsText(_smsDataItem.Data.smsData, girlId);
            }
            else
            {
                item = Instantiate(pfb_smsVoice_Left);
                ToolFunc.AddChild(item.transform, content);
                Pfb_SmsVoice smsVoice = item.GetComponent<Pfb_SmsVoice>();
                smsVoice.InitHeadIcon(girlId);
                smsVoice.Init(_smsDataItem.Data);
            }
        }
        else // player
        {
            item = Instantiate(pfb_smsText_right);
            ToolFunc.AddChild(item.transform, content);
            Pfb_SmsText smsText = item.GetComponent<Pfb_SmsText>();
            smsText.SetSmsText(_smsDataItem.Data.smsData, girlId);
        }
        // Height is 5 + 100n for n bubbles. Past three bubbles, anchoredPosition.y becomes 5 +
        // 100(n - 3), so the view scrolls by the extra rows; for example, n = 5 gives height 505
        // and y 205. With three or fewer bubbles, y is left unchanged, and x and width are always
        // kept.
        showSmsIndex++;
        RectTransform contentRect = content.gameObject.GetComponent<RectTransform>();
        float posX = contentRect.anchoredPosition.x;
        float posY = contentRect.anchoredPosition.y;
        float width = contentRect.sizeDelta.x;
        float height = SMS_ITEM_Y + 100 * showSmsIndex;
        if (showSmsIndex > 3)
        {
            posY = SMS_ITEM_Y + 100 * (showSmsIndex-3);
        }
        contentRect.anchoredPosition = new Vector2(posX, posY);
        contentRect.sizeDelta = new Vector2(width, height);
    }

    /// <summary>
    /// Records the state and sets canInput, canSend, the input text and the send-close image for
    /// it; an unknown value only changes currentState.
    /// </summary>
    private void SetSendState(int _state)
    {
        currentState = _state;
        switch (_state)
        {
            case SMS_SEND_ST_CANINPUT:
                canInput = true;
                canSend = false;
                Debug.Log("玩家可输入");
                text_input.text = string.Empty;
                image_SendClose.gameObject.SetActive(true);
                break;
            case SMS_SEND_ST_CANSEND:
                canInput = true;
                canSend = true;
                Debug.Log("玩家可发送");
                // Needs selectSmsIndex to be a valid child of nowData. Text longer than 12
                // characters is cut to its first 12 plus "...", so a 20-character reply shows as
                // 15 characters.
                string s = nowData.Nodes[selectSmsIndex].Data.smsData;
                if (s.Length > 12)
                {
                    s = s.Substring(0, 12) + "...";
                }
                text_input.text = s;
                image_SendClose.gameObject.SetActive(false);
                break;
            case SMS_SEND_ST_WHITE:
                canInput = false;
                canSend = false;
                Debug.Log("等待");
                text_input.text = string.Empty;
                image_SendClose.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Closes the reply panel if it is open. When padding is present, it removes the five empty
    /// items and restores the height to 5 + 100n before sliding the panel back.
    /// </summary>
    void OnPointerDownDelegate(BaseEventData eventData)
    {
        if (isToast)
        {
            isToast = false;
            // Only padding that OnClick_InputBar added is removed, and the flag is cleared with it so
            // that OnClick_SendSms does not look for it again.
            if (isMoveed)
            {
                isMoveed = false;
                for (int i = 0; i < 5; i++)
                {
                    GameObject emptyItem = content.Find("empty_item" + i).gameObject;
                    Destroy(emptyItem);
                    emptyItem = null;
                }
                RectTransform contentRect = content.gameObject.GetComponent<RectTransform>();
                float posX = contentRect.anchoredPosition.x;
                float posY = contentRect.anchoredPosition.y;
                float width = contentRect.sizeDelta.x;
                float height = SMS_ITEM_Y + 100 * showSmsIndex;
                // The getter writes 0 to bar.value and the tween runs from 0 to 0 over 0.1 s, so
                // the scrollbar ends at 0.
                DOTween.To(() => bar.value = 0, v => bar.value = v, 0, 0.1f).SetEase(Ease.InElastic);
                contentRect.anchoredPosition = new Vector2(posX, posY);
                contentRect.sizeDelta = new Vector2(width, height);
            }
            // Snaps the panel to its open position, then tweens it to startPosition over 0.2 s;
            // the step callback only logs.
            image_InputBg.transform.position = endPosition.position;
            image_InputBg.transform.DOMove(startPosition.transform.position, 0.2f)
            .OnStepComplete(delegate ()
            {
                Debug.Log("--start--");
            });
        }
    }

    /// <summary>
    /// Acts only while canInput is true, which covers both CANINPUT and CANSEND: it opens the
    /// panel, pads the list if it is long, and fills the reply buttons.
    /// </summary>
    public void OnClick_InputBar()
    {
        if (canInput)
        {
            isToast = true;
            image_InputBg.transform.position = startPosition.position;
            // With four or more bubbles, five empty rows are appended and the height grows by 500:
            // for example, 6 bubbles give 5 + 100 * 11 = 1105.
            if (showSmsIndex >= 4)
            {
                // isMoveed records that padding exists, so OnClick_SendSms and OnPointerDownDelegate
                // only remove it when it was added.
                isMoveed = true;
                for (int i = 0; i < 5; i++)
                {
                    GameObject go = Instantiate(empty_item);
                    go.name = "empty_item" + i;
                    go.SetActive(true);
                    ToolFunc.AddChild(go.transform, content);
                }
                RectTransform contentRect = content.gameObject.GetComponent<RectTransform>();
                float posX = contentRect.anchoredPosition.x;
                float posY = contentRect.anchoredPosition.y;
                float width = contentRect.sizeDelta.x;
                float height = SMS_ITEM_Y + 100 * (showSmsIndex + 5);
                DOTween.To(() => bar.value = 0, v => bar.value = v, 0, 0.1f).SetEase(Ease.InElastic);
                contentRect.anchoredPosition = new Vector2(posX, posY);
                contentRect.sizeDelta = new Vector2(width, height);
            }
            // Slides the panel open from startPosition to endPosition over 0.2 s.
            image_InputBg.transform.DOMove(endPosition.transform.position, 0.2f)
            .OnStepComplete(delegate ()
            {
                Debug.Log("--start--");
            });

            // The options are the texts of all of nowData's children in child order, so a button's
            // position is the child index that OnClick_SendSms later stores.
            string[] tempText = new string[nowData.Nodes.Count];
            for (int i = 0; i < tempText.Length; i++)
            {
                tempText[i] = nowData.Nodes[i].Data.smsData;
                Debug.Log(i + ":" + tempText[i]);
            }
            InitChoose(tempText);
        }
    }

    /// <summary>
    /// _index is the button position, which is also the child index of nowData. This moves to
    /// CANSEND with a preview and does not check canInput.
    /// </summary>
    public void OnClick_ChooseSms(int _index)
    {
        selectSmsIndex = _index;
        SetSendState(SMS_SEND_ST_CANSEND);
    }

    /// <summary>
    /// Acts only in CANSEND. It appends the choice to the current record at playerSmsIndex and
    /// stamps smsSendTime, which SmsReply measures its delay from. The bubble itself is added by
    /// the save callback, not here.
    /// </summary>
    public void OnClick_SendSms()
    {
        if (canSend)
        {
            SoundManager.instance.PlayNewAUD(SoundManager.AUD_SEND);
            if (curGirlId == 0)
            {
                PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsData.Add(selectSmsIndex);
                PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
            }
            if (curGirlId == 1)
            {
                PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsData.Add(selectSmsIndex);
                PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
            }
            if (curGirlId == 2)
            {
                Debug.Log("" + PlayerManager.Instance.playerData.playerSmsList2.Count + " " + playerSmsIndex);
                PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsData.Add(selectSmsIndex);
                PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
            }
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSavePlayerSms);
            // canSend and canInput are cleared right away so a second tap, or a choice made again,
            // cannot append another reply before the save callback arrives.
            canSend = false;
            canInput = false;
            _nowTime = DateTimeUtils.instance.getCurrentDateTimeLong();
            // Sending clears this girl's unread marker; the stage stays unfinished until her last
            // line.
            refreshRedUi(false, curGirlId);
            // Padding is removed only when OnClick_InputBar added it, and the height goes back to
            // 5 + 100n.
            if (showSmsIndex >= 4)
            {
                if (isMoveed)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        GameObject emptyItem = content.Find("empty_item"+i).gameObject;
                        Destroy(emptyItem);
                        emptyItem = null;
                    }
                    RectTransform contentRect = content.gameObject.GetComponent<RectTransform>();
                    float posX = contentRect.anchoredPosition.x;
                    float posY = contentRect.anchoredPosition.y;
                    float width = contentRect.sizeDelta.x;
                    float height = SMS_ITEM_Y + 100 * showSmsIndex;
                    DOTween.To(() => bar.value = 0, v => bar.value = v, 0, 0.1f).SetEase(Ease.InElastic);
                    contentRect.anchoredPosition = new Vector2(posX, posY);
                    contentRect.sizeDelta = new Vector2(width, height);
                    isMoveed = false;
                }
            }

            // Slides the panel closed, snapping to endPosition and tweening to startPosition.
            image_InputBg.transform.position = endPosition.position;
            image_InputBg.transform.DOMove(startPosition.transform.position, 0.2f)
            .OnStepComplete(delegate ()
            {
                Debug.Log("--start--");
            });
            isToast = false;
        }
    }

    /// <summary>
    /// Does the same as the Header overload below, but without checking any response or syncing the
    /// clock.
    /// </summary>
    void OnSavePlayerSms()
    {
          if (Main.instance.panel_newMainMenu.isTutorial)
            {
                if (Main.instance.gameMainProgress == 80)
                {
                    if (Main.instance.gameSubProgress == 3)
                    {
                        Main.instance.gameSubProgress = 4;
                        Main.instance.panel_introduce.Event_PointerClick();
                    }
                }
            }
        AddSms(nowData.Nodes[selectSmsIndex], curGirlId);
        nowData = nowData.Nodes[selectSmsIndex];
        SetSendState(SMS_SEND_ST_WHITE);
        StartCoroutine(SmsReply());
    }

    /// <summary>
    /// On code 0 with data 0, it syncs the clock, advances the tutorial if due, shows the player's
    /// reply, moves nowData onto it, waits and starts SmsReply. Code 0 with any other data does
    /// nothing, so input stays locked; any other code shows header.desc as a warning.
    /// </summary>
    void OnSavePlayerSms(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
          // Only at main progress 80 with sub-progress 3 does it move the sub-progress to 4 and
          // forward a click to the introduce panel.
          if (Main.instance.panel_newMainMenu.isTutorial)
            {
                if (Main.instance.gameMainProgress == 80)
                {
                    if (Main.instance.gameSubProgress == 3)
                    {
                        Main.instance.gameSubProgress = 4;
                        Main.instance.panel_introduce.Event_PointerClick();
                    }
                }
            }
                // selectSmsIndex still holds the choice made in OnClick_ChooseSms; once nowData
                // moves onto the player's node, its first child is the girl's reply.
                AddSms(nowData.Nodes[selectSmsIndex], curGirlId);
                nowData = nowData.Nodes[selectSmsIndex];
                SetSendState(SMS_SEND_ST_WHITE);
                StartCoroutine(SmsReply());
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(
            WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    /// <summary>
    /// Measures _nowTime minus the current record's send time, forced to 0 in the tutorial's first
    /// record. Only a value of exactly 0 waits 3 seconds and then shows the unread marker; any
    /// other value ends at once, and nothing is recorded or shown.
    /// </summary>
    public IEnumerator UpdateSmsReply()
    {
        long smsReplyTime = 0;
        if (curGirlId == 0)
        {
            smsReplyTime = _nowTime - PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsSendTime;
        }
        if (curGirlId == 1)
        {
            smsReplyTime = _nowTime - PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsSendTime;
        }
        if (curGirlId == 2)
        {
            smsReplyTime = _nowTime - PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsSendTime;
        }

        Debug.Log("TestReply!!! _smsReplyTime " + smsReplyTime);

        if (Main.instance.panel_newMainMenu.isTutorial && playerSmsIndex == 0)
        {
            smsReplyTime = 0;
        }

        Debug.Log("回复时间：" + smsReplyTime);
        if (smsReplyTime == 0)
        {
            yield return new WaitForSeconds(3);
            refreshRedUi(true, curGirlId);
        }
    }
    /// <summary>
    /// Waits whatever is left of the reply delay, records the girl's reply as child 0, and saves
    /// with OnSaveGirlSms as the callback.
    /// </summary>
    IEnumerator SmsReply()
    {
        long _nowTime = DateTimeUtils.instance.getCurrentDateTimeLong();
        long smsReplyTime = 0;
        if (curGirlId == 0)
        {
            // Remaining time is 6000 ms minus the time elapsed since smsSendTime: a reply sent
            // 2000 ms ago leaves 4000.
            smsReplyTime = (long)(REPLAY_SECOND * 60 * 1000) - (_nowTime - PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsSendTime);
        }
        if (curGirlId == 1)
        {
            smsReplyTime = (long)(REPLAY_SECOND * 60 * 1000) - (_nowTime - PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsSendTime);
        }
        if (curGirlId == 2)
        {
            smsReplyTime = (long)(REPLAY_SECOND * 60 * 1000) - (_nowTime - PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsSendTime);
        }

        Debug.Log("TestReply!!! _smsReplyTime " + smsReplyTime);

        // The tutorial's first record replies with no delay.
        if (Main.instance.panel_newMainMenu.isTutorial && playerSmsIndex == 0)
        {
            smsReplyTime = 0;
        }

        Debug.Log("回复时间：" + smsReplyTime);
        // Long division turns milliseconds into whole seconds, so 4500 gives 4. More than 6000 ms
        // elapsed, as when a fresh record has smsSendTime -1, gives a negative value and no real
        // wait.
        yield return new WaitForSeconds(smsReplyTime / 1000);
        // The girl always takes child 0. It is stored before the save, and OnSaveGirlSms shows it
        // once the save succeeds.
        if (curGirlId == 0)
        {
            PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsData.Add(0);
        }
        if (curGirlId == 1)
        {
            PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsData.Add(0);
        }
        if (curGirlId == 2)
        {
            PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsData.Add(0);
        }
        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSaveGirlSms);
    }

    /// <summary>
    /// Parameterless variant: shows the girl's next line. At a leaf it asks the server to end the
    /// stage with SyncPlayerCmd.endSms and the text "girl|record", for example "1|3", with
    /// OnSaveSmsEnd as netCallback; it does not set smsIsEnd itself.
    /// </summary>
    void OnSaveGirlSms()
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_WECHAT);
        if (nowData.Nodes.Count != 0)
        {
            AddSms(nowData.Nodes[0], curGirlId);
            nowData = nowData.Nodes[0];
        }

        if (nowData.Nodes.Count == 0)
        {
            isCoercive = false;
            PlayerManager pm = PlayerManager.Instance;
            pm.netCallback = new PlayerManager.DelegateNetSuccessCallBack(OnSaveSmsEnd);
            string smsInfo = curGirlId + "|" + playerSmsIndex;
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.endSms, smsInfo, new DelegateGameNetCallBack(pm.updatePlayerInfo));
        }
        else
        {
            refreshRedUi(true, curGirlId);
            SetSendState(SMS_SEND_ST_CANINPUT);
        }
    }

    /// <summary>
    /// After a successful save, it plays the message sound, shows child 0 and advances nowData. At
    /// a leaf, the stage is closed and saved again; otherwise the turn goes back to the player.
    /// </summary>
    void OnSaveGirlSms(Header header, string s)
    {
        Debug.Log("执行到OnsaveGirlSms");
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                SoundManager.instance.PlayNewAUD(SoundManager.AUD_WECHAT);
                if (nowData.Nodes.Count != 0)
                {
                    AddSms(nowData.Nodes[0], curGirlId);
                    nowData = nowData.Nodes[0];
                    Debug.Log("====================================" + nowData.Data.smsData);

                }

                Debug.Log("nowData.Nodes.Count " + nowData.Nodes.Count);

                if (nowData.Nodes.Count == 0)
                {
                    isCoercive = false;
                    if (curGirlId == 0)
                    {
                        // smsIsEnd true is what makes InitChatInfo move to the next stage next
                        // time; smsSendTime is stamped at the end, and the girl's playerState is
                        // set to 3.
                        PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsIsEnd = true;
                        PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
                        PlayerManager.Instance.playerData.playerState0 = 3;
                    }
                    if (curGirlId == 1)
                    {
                        PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsIsEnd = true;
                        PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
                        PlayerManager.Instance.playerData.playerState1 = 3;
                    }
                    if (curGirlId == 2)
                    {
                        PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsIsEnd = true;
                        PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
                        PlayerManager.Instance.playerData.playerState2 = 3;
                    }

                    Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSaveSmsEnd);
                }
                else
                {
                    // Shows the unread marker, which also keeps smsIsEnd false, and lets the
                    // player open the reply choices.
                    refreshRedUi(true, curGirlId);
                    SetSendState(SMS_SEND_ST_CANINPUT);
                }



            }
        }
        else
        {
            WarningManager.instance.ShowWarning(
            WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    /// <summary>
    /// Same as OnSaveGirlSms, but with no sound, because it runs after the panel has already been
    /// closed. A girl's reply still pending then is given here and recorded as SmsReply records it;
    /// on the player's turn nothing advances.
    /// </summary>
    void OnSaveGirlSms2(Header header, string s)
    {
        Debug.Log("执行到OnsaveGirlSms");
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                // Only when the next line is the girl's is child 0 stored and shown, the same way
                // SmsReply and OnSaveGirlSms do it; on the player's turn, or at a leaf, nothing is
                // appended.
                if (nowData.Nodes.Count != 0 && nowData.Nodes[0].Data.roleIndex == 0)
                {
                    if (curGirlId == 0)
                    {
                        PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsData.Add(0);
                    }
                    if (curGirlId == 1)
                    {
                        PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsData.Add(0);
                    }
                    if (curGirlId == 2)
                    {
                        PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsData.Add(0);
                    }
                    AddSms(nowData.Nodes[0], curGirlId);
                    nowData = nowData.Nodes[0];
                    Debug.Log("====================================" + nowData.Data.smsData);

                }
                Debug.Log("nowData.Nodes.Count " + nowData.Nodes.Count);
                // The stage-end and turn handling from here on matches OnSaveGirlSms.
                if (nowData.Nodes.Count == 0)
                {
                    isCoercive = false;
                    if (curGirlId == 0)
                    {
                        PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsIsEnd = true;
                        PlayerManager.Instance.playerData.playerSmsList0[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
                        PlayerManager.Instance.playerData.playerState0 = 3;
                    }
                    if (curGirlId == 1)
                    {
                        PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsIsEnd = true;
                        PlayerManager.Instance.playerData.playerSmsList1[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
                        PlayerManager.Instance.playerData.playerState1 = 3;
                    }
                    if (curGirlId == 2)
                    {
                        PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsIsEnd = true;
                        PlayerManager.Instance.playerData.playerSmsList2[playerSmsIndex].smsSendTime = DateTimeUtils.instance.getCurrentDateTimeLong();
                        PlayerManager.Instance.playerData.playerState2 = 3;
                    }

                    Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSaveSmsEnd);
                }
                else
                {
                    refreshRedUi(true, curGirlId);
                    SetSendState(SMS_SEND_ST_CANINPUT);
                }



            }
        }
        else
        {
            WarningManager.instance.ShowWarning(
            WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    /// <summary>
    /// Puts the chat in the waiting state after a stage has been closed.
    /// </summary>
    void OnSaveSmsEnd()
    {
        SetSendState(SMS_SEND_ST_WHITE);
    }

    /// <summary>
    /// On a successful response, syncs the clock and waits; the end of the stage was already
    /// recorded before this save was sent.
    /// </summary>
    void OnSaveSmsEnd(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp resp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (resp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                SetSendState(SMS_SEND_ST_WHITE);
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(
            WarningManager.WARNING_TYPE_0, header.desc);
        }
    }

    /// <summary>
    /// Shows the first n buttons with their texts for one to three options. An empty array or more
    /// than three options changes nothing and leaves the buttons as they were, since only Start and
    /// this method hide them.
    /// </summary>
    void InitChoose(string[] _smsText)
    {
        int length = _smsText.Length;
        if (length == 1)
        {
            choose1.SetActive(true);
            choose2.SetActive(false);
            choose3.SetActive(false);
            text_choose1.text = _smsText[0];
        }
        if (length == 2)
        {
            choose1.SetActive(true);
            choose2.SetActive(true);
            choose3.SetActive(false);
            text_choose1.text = _smsText[0];
            text_choose2.text = _smsText[1];
        }
        if (length == 3)
        {
            choose1.SetActive(true);
            choose2.SetActive(true);
            choose3.SetActive(true);
            text_choose1.text = _smsText[0];
            text_choose2.text = _smsText[1];
            text_choose3.text = _smsText[2];
        }
    }

    /// <summary>
    /// Walks every stage of the given girl and shows one path through each stage's node array, then
    /// resets showSmsIndex to 0 while the bubbles stay; the next AddSms therefore lays out as if
    /// only one bubble existed.
    /// </summary>
    void ShowAllChatInfo(int girlId)
    {
        if (girlId == 0)
        {
            for (int i = 0; i < InitDataManager._smsData0.Count; i++)
            {
                HPTree<SmsDataItem>[] stageNodes = ToolFunc.GetSmsData(girlId, i);
                Debug.Log("长度：" + stageNodes.Length);
                int tempIndex = 0;
                for (int j = 0; j < stageNodes.Length; j++)
                {
                    // While the current node's smsMap[0] is not -1, its first child is shown and
                    // tempIndex jumps to that map value. A -1 leaves tempIndex in place, so the
                    // remaining passes add nothing, and at most stageNodes.Length bubbles come
                    // from one stage.
                    if (stageNodes[tempIndex].Data.smsMap[0] != -1)
                    {
                        AddSms(stageNodes[tempIndex].Nodes[0], girlId);
                        tempIndex = stageNodes[tempIndex].Data.smsMap[0];
                        Debug.Log("tempIndex:" + tempIndex);
                    }
                }
            }
            showSmsIndex = 0;
        }
        // Same walk for girl 1, over InitDataManager._smsData1.
        if (girlId == 1)
        {
            for (int i = 0; i < InitDataManager._smsData1.Count; i++)
            {
                HPTree<SmsDataItem>[] stageNodes = ToolFunc.GetSmsData(girlId, i);
                Debug.Log("长度：" + stageNodes.Length);
                int tempIndex = 0;
                for (int j = 0; j < stageNodes.Length; j++)
                {
                    if (stageNodes[tempIndex].Data.smsMap[0] != -1)
                    {
                        AddSms(stageNodes[tempIndex].Nodes[0], girlId);
                        tempIndex = stageNodes[tempIndex].Data.smsMap[0];
                        Debug.Log("tempIndex:" + tempIndex);
                    }
                }
            }
            showSmsIndex = 0;
        }
        // Same walk for girl 2, over InitDataManager._smsData2.
        if (girlId == 2)
        {
            for (int i = 0; i < InitDataManager._smsData2.Count; i++)
            {
                HPTree<SmsDataItem>[] stageNodes = ToolFunc.GetSmsData(girlId, i);
                Debug.Log("长度：" + stageNodes.Length);
                int tempIndex = 0;
                for (int j = 0; j < stageNodes.Length; j++)
                {
                    if (stageNodes[tempIndex].Data.smsMap[0] != -1)
                    {
                        AddSms(stageNodes[tempIndex].Nodes[0], girlId);
                        tempIndex = stageNodes[tempIndex].Data.smsMap[0];
                        Debug.Log("tempIndex:" + tempIndex);
                    }
                }
            }
            showSmsIndex = 0;
        }
    }
}
