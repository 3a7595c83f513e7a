/*
 * Runs three video-driven guessing games on one panel: a three-way hand game, a coin-face guess
 * and a dice-face guess. StartGame plays the chosen game's start clip. When that clip ends,
 * Event_OnMovieEnd opens the game's choice panel; a Click method stores the pick and a Confirm
 * method clones the pick's image and draws a random result. The RandomResult methods keep a
 * per-game last result and repeat counter, which the Get…VideoName methods turn into a clip name,
 * and ShowResult runs when the last clip ends. Rewards, stamina and diamonds go either through
 * Messager server commands or straight into PlayerManager data, chosen by CommnSdk.syncPlayerInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_GameVideoPlay : MonoBehaviour
{
    /// <summary>
    /// Holds every row returned by ToolFunc.InitGameData. The three arrays below keep only the rows
    /// whose name column matches one game; the VideoName lookups search them by type.
    /// </summary>
    private NewGameData[] newGameData;
    private NewGameData[] newGameData_JDSTBu;
    private NewGameData[] newGameData_Coin;
    private NewGameData[] newGameData_Dice;
    /// <summary>
    /// Win payouts, each read from the first row of that game's rows in InitVideoData and paid in
    /// ShowResult.
    /// </summary>
    private int money_JDSTBu;
    private int money_Coin;
    private int money_Dice;
    public GameObject Parent;


    public GameVideoPlayCtrl gameVideoPlayCtrl;

    public GameObject panel_JDSTBu;
    public GameObject panel_Coin;
    public GameObject panel_Dice;
    public GameObject Panel_PopUp;//弹出面板  显示赢  失败
    public Text text_Title;
    public Text text_Pop;

    /// <summary>
    /// The random draw for each round. The dice value is a face from 1 to 6, while
    /// curPlayerChoose_Dice is a 0-based index, so the two are compared with a +1.
    /// </summary>
    private int girlChoose_JDSTBu;//女孩的选择  0为布  1为剪刀  2为 石头
    private int girlChoose_Coin; //0为正   1位反
    private int girlChoose_Dice;//为几

    /// <summary>
    /// Outcome of the latest round, seen from the player's side. Each enum defaults to its first
    /// member, WIN, so a win in the very first round counts as a repeat.
    /// </summary>
    private JDSTBuResultEnum LastResult;
    private CoinResultEnum LastCoinResult;
    private DiceResultEnum LastDiceResult;

    enum JDSTBuResultEnum
    {
        WIN,
        DRAW,
        LOSE
    }

    enum CoinResultEnum
    {
        WIN,
        LOSE
    }

    enum DiceResultEnum
    {
        WIN,
        LOSE
    }

    /// <summary>
    /// -1 means nothing is picked yet. The Confirm methods return early on -1, and Event_OnMovieEnd
    /// sets these back to -1 each round.
    /// </summary>
    private int curPlayerChoose_JDSTBu = -1;// 玩家的选择  0为布 1为剪刀  2为 石头
    private int curPlayerChoose_Coin = -1;//0为正   1位反
    private int curPlayerChoose_Dice = -1;//为几

    /// <summary>
    /// Counts repeats of the same result: 0 on the first result of a run, then +1 for each
    /// identical result after it. Example: LOSE, WIN, WIN, WIN gives 0, 0, 1, 2.
    /// </summary>
    private int ContinueNum_JDSTBu = 0;
    private int ContinueNum_Coin = 0;
    private int ContinueNum_Dice = 0;

    /// <summary>
    /// Set to 0 by StartGame and to the game's money on a win in ShowResult. A non-zero value makes
    /// ShowResult save the local player data.
    /// </summary>
    private int RewardCoin = 0;
    private MiniGameType curMiniGameType;//当前小游戏类型
    public GameObject panel_MovieTitle;

    /// <summary>
    /// InitTexture reads entries 3, 4 and 5, so this array needs at least six textures.
    /// </summary>
    public Texture2D[] texture2D;//3,4,5 暂停页面，猜拳模式，猜硬币模式，猜骰子模式
    public Image[] imageBg;

    public GameObject panel_ads;//看广告按钮
    /// <summary>
    /// Ids sent to the server as strings with the draw, win and start commands. When several rows
    /// share a game name, the last row's id is kept.
    /// </summary>
    int gameIdJ = 0;
    int gameIdC = 0;
    int gameIdD = 0;

    /// <summary>
    /// Set when a reward ad succeeds and cleared by StartGame. While it is true, showVideoAdsPanel
    /// does not reopen the ad prompt this round.
    /// </summary>
    bool isCheckAd = false;
    /// <summary>
    /// 猜拳部分
    /// </summary>
    public Image[] image_JDSTBuBg;//0是布 1是剪刀 2是石头 

    /// <summary>
    /// 猜硬币部分
    /// </summary>
    public Image[] image_CYBBg;//0是正面 1是反面

    /// <summary>
    /// 猜骰子部分
    /// </summary>
    public Image[] Image_DiceBg;//1~6很明显

    /// <summary>
    /// Doubles the win payout in ShowResult and GameWin. VideoAdsSuccess sets it; StartGame and
    /// OnAdsClick_no clear it.
    /// </summary>
    bool isDouble = false;

    void Awake()
    {
        // Loads the tables before any StartGame call, so the money, stamina and id fields are
        // ready for the first round.
        InitVideoData();
    }

    /// <summary>
    /// Sorts the table rows into three arrays by their name column. For stamina and id, each later
    /// matching row overwrites the value from an earlier one. Each game needs at least one row,
    /// because money is read from index 0 of each array.
    /// </summary>
    void InitVideoData()
    {
        //表中读取一列出来用
        //表中读取
        newGameData = ToolFunc.InitGameData();

        List<NewGameData> listJ = new List<NewGameData>();
        List<NewGameData> listCoin = new List<NewGameData>();
        List<NewGameData> listDice = new List<NewGameData>();
        if (newGameData != null && newGameData.Length > 0)
        {
            for (int i = 0; i < newGameData.Length; i++)
            {
                if (newGameData[i].name == "猜拳")
                {
                    listJ.Add(newGameData[i]);
                    staminaJ = newGameData[i].stamina;
                    gameIdJ = newGameData[i].id;
                }
                if (newGameData[i].name == "猜硬币")
                {
                    listCoin.Add(newGameData[i]);
                    staminaC = newGameData[i].stamina;
                    gameIdC = newGameData[i].id;
                }
                if (newGameData[i].name == "猜骰子")
                {
                    listDice.Add(newGameData[i]);
                    staminaD = newGameData[i].stamina;
                    gameIdD = newGameData[i].id;
                }
            }
        }
        newGameData_JDSTBu = listJ.ToArray();
        newGameData_Coin = listCoin.ToArray();
        newGameData_Dice = listDice.ToArray();

        // If a game has no rows, its array is empty and reading index 0 throws
        // IndexOutOfRangeException, which stops Awake at this point.
        money_JDSTBu = newGameData_JDSTBu[0].money;
        money_Coin = newGameData_Coin[0].money;
        money_Dice = newGameData_Dice[0].money;
    }

    /// <summary>
    /// Defaults used when no row matches a game. Field initializers run before Awake, so values
    /// from the table replace these.
    /// </summary>
    private int staminaJ = 20;
    private int staminaC = 10;
    private int staminaD = 30;

    /// <summary>
    /// Each round clears the ad flags and RewardCoin. Last results and streak counters are left
    /// alone, so streaks carry over from one round to the next.
    /// </summary>
    public void StartGame(MiniGameType miniGameType)
    {
        Debug.Log("开始游戏");

        isCheckAd = false;
        isDouble = false;

        curMiniGameType = miniGameType;
        // The pick clones made by CreateChooseInGame live under Parent, so this removes the
        // previous round's clone before the new start clip.
        ToolFunc.RemoveAllChild(Parent.transform);
        PlayStartGameVideo(miniGameType);
        RewardCoin = 0;
    }

    //播放开始时的视频
    private void PlayStartGameVideo(MiniGameType miniGameType)
    {
        switch (miniGameType)
        {
            case MiniGameType.JDSTBuGame:
                panel_JDSTBu.SetActive(false);
                // The pause-page texture for each game (index 3, 4 or 5) is applied only on a
                // first play. PlayReturn sets that flag to true and PlayAgain sets it to false.
                if (Main.instance.GetFirstPlay())
                    InitTexture(3);
                // The previous clip is unloaded before the start clip loads. Its play callback
                // hides the backgrounds, and its end callback, Event_OnMovieEnd, opens the choice
                // panel.
                gameVideoPlayCtrl.mmt.UnLoad();
                gameVideoPlayCtrl.InitPlayMovie("game", "finger", "start", true, () => { Event_PlayMovie(); }, Event_OnMovieEnd);
                break;
            case MiniGameType.CoinGame:
                panel_Coin.SetActive(false);
                if (Main.instance.GetFirstPlay())
                    InitTexture(4);
                gameVideoPlayCtrl.mmt.UnLoad();
                gameVideoPlayCtrl.InitPlayMovie("game", "coin", "start", true, () => { Event_PlayMovie(); }, Event_OnMovieEnd);
                break;
            case MiniGameType.DiceGame:
                panel_Dice.SetActive(false);
                if (Main.instance.GetFirstPlay())
                    InitTexture(5);
                gameVideoPlayCtrl.mmt.UnLoad();
                gameVideoPlayCtrl.InitPlayMovie("game", "dice", "start", true, () => { Event_PlayMovie(); }, Event_OnMovieEnd);
                break;
        }
    }

    /// <summary>
    /// 点击布 点击确认
    /// </summary>
    public void ClickBu()
    {
        // Each tap may show the ad prompt. Then only the tapped option's highlight stays visible,
        // and index 0 becomes the stored choice.
        showVideoAdsPanel();
        Debug.Log("点击布");
        curPlayerChoose_JDSTBu = 0;
        image_JDSTBuBg[0].gameObject.SetActive(true);
        image_JDSTBuBg[1].gameObject.SetActive(false);
        image_JDSTBuBg[2].gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击剪刀
    /// </summary>
    public void ClickJD()
    {
        showVideoAdsPanel();
        Debug.Log("点击剪刀");
        curPlayerChoose_JDSTBu = 1;
        image_JDSTBuBg[0].gameObject.SetActive(false);
        image_JDSTBuBg[1].gameObject.SetActive(true);
        image_JDSTBuBg[2].gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击石头
    /// </summary>
    public void ClickST()
    {
        showVideoAdsPanel();
        Debug.Log("点击石头");
        curPlayerChoose_JDSTBu = 2;
        image_JDSTBuBg[0].gameObject.SetActive(false);
        image_JDSTBuBg[1].gameObject.SetActive(false);
        image_JDSTBuBg[2].gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击确认按钮 猜拳
    /// </summary>
    public void Confirm_JDSTBu()
    {
        // Confirm does nothing until a pick has been made after Event_OnMovieEnd reset the choice
        // to -1.
        if (curPlayerChoose_JDSTBu == -1)
            return;
        // The clone is made first, from the highlighted image's current position. The panel is
        // hidden after that, and the result is drawn last.
        CreateChooseInGame(MiniGameType.JDSTBuGame, curPlayerChoose_JDSTBu);
        panel_JDSTBu.SetActive(false);
        RandomResult_JDSTBu();
    }

    //创建玩家选择的东西
    private void CreateChooseInGame(MiniGameType type, int playerChoose)
    {
        switch (type)
        {
            case MiniGameType.JDSTBuGame:
                // Instantiate copies the highlighted image. Setting the parent after the position
                // keeps its world position, and the scale is reset to one because reparenting
                // changes local scale. DOMove then slides the clone to Parent's position over one
                // second.
                GameObject temp_JDSTBu = Instantiate(image_JDSTBuBg[playerChoose].gameObject);
                temp_JDSTBu.transform.position = image_JDSTBuBg[playerChoose].gameObject.transform.position;
                temp_JDSTBu.transform.parent = Parent.transform;
                temp_JDSTBu.transform.localScale = Vector3.one;
                temp_JDSTBu.transform.DOMove(Parent.transform.position, 1f);
                break;
            case MiniGameType.CoinGame:
                // The coin and dice cases index by the choice fields, which hold the same value
                // that the Confirm methods pass in.
                GameObject temp_Coin = Instantiate(image_CYBBg[curPlayerChoose_Coin].gameObject);
                temp_Coin.transform.position = image_CYBBg[curPlayerChoose_Coin].gameObject.transform.position;
                temp_Coin.transform.parent = Parent.transform;
                temp_Coin.transform.localScale = Vector3.one;
                temp_Coin.transform.DOMove(Parent.transform.position, 1f);
                break;
            case MiniGameType.DiceGame:
                GameObject temp_Dice = Instantiate(Image_DiceBg[curPlayerChoose_Dice].gameObject);
                temp_Dice.transform.position = Image_DiceBg[curPlayerChoose_Dice].gameObject.transform.position;
                temp_Dice.transform.parent = Parent.transform;
                temp_Dice.transform.localScale = Vector3.one;
                temp_Dice.transform.DOMove(Parent.transform.position, 1f);
                break;
        }
    }

    /// <summary>
    /// 根据玩家的选择，进行随机运算处理
    /// </summary>
    public void RandomResult_JDSTBu()
    {
        // Random.Range with int bounds excludes the upper bound, so the draw is 0, 1 or 2.
        girlChoose_JDSTBu = UnityEngine.Random.Range(0, 3); //0为布    1为剪刀  2为石头

        //玩家出布
        if (curPlayerChoose_JDSTBu == 0)
        {
            // The logs name the girl's move, but LastResult stores the player's outcome. Example:
            // the player picks 0 and the girl draws 2, so LastResult becomes WIN. In every branch,
            // a result equal to the previous one adds 1 to the streak; any other result resets it
            // to 0.
            if (girlChoose_JDSTBu == 0)//布--平局
            {
                Debug.Log("女孩出布-平");
                if (LastResult == JDSTBuResultEnum.DRAW)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为平局，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.DRAW;

            }
            if (girlChoose_JDSTBu == 1)//剪刀--赢
            {
                Debug.Log("女孩出剪刀-赢");
                if (LastResult == JDSTBuResultEnum.LOSE)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为胜利，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.LOSE;
            }
            if (girlChoose_JDSTBu == 2)//石头-输
            {
                Debug.Log("女孩出石头-输");
                if (LastResult == JDSTBuResultEnum.WIN)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为失败，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.WIN;
            }
        }

        //玩家出剪刀
        if (curPlayerChoose_JDSTBu == 1)    //剪刀
        {
            if (girlChoose_JDSTBu == 0)//布--输
            {
                Debug.Log("女孩出布-输");
                if (LastResult == JDSTBuResultEnum.WIN)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为失败，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.WIN;

            }
            if (girlChoose_JDSTBu == 1)//剪刀--平
            {
                Debug.Log("女孩出剪刀-平");
                if (LastResult == JDSTBuResultEnum.DRAW)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为平局，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.DRAW;
            }
            if (girlChoose_JDSTBu == 2)//石头-赢
            {
                Debug.Log("女孩出石头-赢");
                if (LastResult == JDSTBuResultEnum.LOSE)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为胜利，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.LOSE;
            }
        }

        //玩家出石头
        if (curPlayerChoose_JDSTBu == 2)
        {
            if (girlChoose_JDSTBu == 0)//布--赢
            {
                Debug.Log("女孩出布-赢");
                if (LastResult == JDSTBuResultEnum.LOSE)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为胜利，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.LOSE;

            }
            if (girlChoose_JDSTBu == 1)//剪刀--输
            {
                Debug.Log("女孩出剪刀-输");
                if (LastResult == JDSTBuResultEnum.WIN)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为失败，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.WIN;
            }
            if (girlChoose_JDSTBu == 2)//石头--平
            {
                Debug.Log("女孩出石头-平");
                if (LastResult == JDSTBuResultEnum.DRAW)
                {
                    ContinueNum_JDSTBu++;
                    Debug.Log("本局游戏结果为平局，并且已经连续" + ContinueNum_JDSTBu + "次");
                }
                else
                {
                    ContinueNum_JDSTBu = 0;
                }
                LastResult = JDSTBuResultEnum.DRAW;
            }
        }
        // On a draw, sync mode sends gameDraw with this game's id. Local mode adds back staminaJ,
        // the same amount PlayAgain takes for this game, then refreshes the stamina UI and saves.
        if (LastResult == JDSTBuResultEnum.DRAW)
        {
            if (CommnSdk.syncPlayerInfo)
            {
                PlayerManager playerM = PlayerManager.Instance;
                playerM.netCallback = null;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.gameDraw, gameIdJ + string.Empty, new DelegateGameNetCallBack(playerM.updatePlayerInfo));
            }
            else
            {
                PlayerManager.Instance.playerData.stamina += staminaJ;
                Main.instance.panel_Game.StaminaUIUpdate();
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
            }
        }
        Debug.Log("==" + LastResult + "==");
        //最终视频播放的结果
        string videoName = GetJDSTBuVideoNameByResultAndContinueNum(LastResult, ContinueNum_JDSTBu, girlChoose_JDSTBu);

        Debug.Log("LastResult:" + LastResult + "ContinueNum:" + ContinueNum_JDSTBu + "girlChoose:" + girlChoose_JDSTBu);//游戏结果,连赢次数,女孩动作
        // The result clip's end callback is ShowResult, which turns LastResult into the popup and
        // the payout.
        gameVideoPlayCtrl.InitPlayMovie("game", "finger", videoName, true, () => { Debug.Log("complete"); }, ShowResult);
    }

    /// <summary>
    /// 猜拳 
    /// </summary>
    /// <param name="result"></param>
    /// <param name="continueNum"></param>
    /// <param name="girlChoose"></param>
    /// <returns></returns>
    private string GetJDSTBuVideoNameByResultAndContinueNum(JDSTBuResultEnum result, int continueNum, int girlChoose)
    {
        // Scans every row whose type equals the girl's move; if several match, the last one wins,
        // and no match returns an empty string. A streak of 0 or 1 picks the base column, 2 picks
        // the second column and 3 or more picks the third. Example: three wins after a loss give
        // streaks 0, 1, 2, so the clips are win, win, then win2.
        string video = string.Empty;
        if (newGameData_JDSTBu != null && newGameData_JDSTBu.Length > 0)
        {
            for (int i = 0; i < newGameData_JDSTBu.Length; i++)
            {
                if (newGameData_JDSTBu[i].type == girlChoose)
                {
                    if (result == JDSTBuResultEnum.WIN)
                    {
                        if (continueNum <= 1)
                            video = newGameData_JDSTBu[i].win;
                        else if (continueNum == 2)
                            video = newGameData_JDSTBu[i].win2;
                        else
                            video = newGameData_JDSTBu[i].win3;
                    }
                    if (result == JDSTBuResultEnum.DRAW)
                    {
                        if (continueNum <= 1)
                            video = newGameData_JDSTBu[i].draw;
                        else if (continueNum == 2)
                            video = newGameData_JDSTBu[i].draw2;
                        else
                            video = newGameData_JDSTBu[i].draw3;
                    }
                    if (result == JDSTBuResultEnum.LOSE)
                    {
                        if (continueNum <= 1)
                            video = newGameData_JDSTBu[i].lose;
                        else if (continueNum == 2)
                            video = newGameData_JDSTBu[i].lose2;
                        else
                            video = newGameData_JDSTBu[i].lose3;
                    }
                }
            }
        }
        Debug.Log("videoName:" + video);
        return video;
    }

    //显示视频前贴片广告
    public void showVideoAdsPanel()
    {
        // The prompt is shown only when an ad is ready and none has been watched this round, and
        // it is hidden when no ad is ready.
        if (AdsManager.instance.canShowVideoAds())
        {
            if (!isCheckAd)
                panel_ads.SetActive(true);
        }
        else
        {
            panel_ads.SetActive(false);
        }
    }

    /// <summary>
    /// 点击正   
    /// </summary>
    public void ClickZheng()
    {
        showVideoAdsPanel();
        Debug.Log("点击正");
        curPlayerChoose_Coin = 0;
        image_CYBBg[0].gameObject.SetActive(true);
        image_CYBBg[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击反
    /// </summary>
    public void ClickFan()
    {
        showVideoAdsPanel();
        Debug.Log("点击反");
        curPlayerChoose_Coin = 1;
        image_CYBBg[0].gameObject.SetActive(false);
        image_CYBBg[1].gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击确认按钮 猜硬币
    /// </summary>
    public void Confirm_Coin()
    {
        // Same guard as the hand game: Confirm needs a pick made after the panel opened.
        if (curPlayerChoose_Coin == -1)
            return;
        CreateChooseInGame(MiniGameType.CoinGame, curPlayerChoose_Coin);
        panel_Coin.SetActive(false);
        RandomResult_Coin();
    }

    /// <summary>
    /// 根据玩家的选择，进行随机运算处理
    /// </summary>
    public void RandomResult_Coin()
    {
        // Draws 0 or 1. A draw equal to the player's pick is a WIN, and the streak follows the
        // same repeat rule as the hand game.
        girlChoose_Coin = UnityEngine.Random.Range(0, 2); //0为正面   1为反面
        if (curPlayerChoose_Coin == 0)    //玩家出正面,硬币正面就赢,硬币反面就输
        {
            if (girlChoose_Coin == 0)//硬币正面
            {
                Debug.Log("硬币是正面，玩家赢");
                if (LastCoinResult == CoinResultEnum.WIN)
                {
                    ContinueNum_Coin++;
                    Debug.Log("本局游戏结果为玩家胜利，并且已经连续" + ContinueNum_Coin + "次");
                }
                else
                {
                    ContinueNum_Coin = 0;
                }
                LastCoinResult = CoinResultEnum.WIN;
            }

            if (girlChoose_Coin == 1)//硬币反面
            {
                Debug.Log("硬币是反面，玩家输");
                if (LastCoinResult == CoinResultEnum.LOSE)
                {
                    ContinueNum_Coin++;
                    Debug.Log("本局游戏结果为玩家胜利，并且已经连续" + ContinueNum_Coin + "次");
                }
                else
                {
                    ContinueNum_Coin = 0;
                }
                LastCoinResult = CoinResultEnum.LOSE;
            }
        }

        //玩家出反面  硬币正面就错，硬币反面就对
        if (curPlayerChoose_Coin == 1)
        {
            // The player picked face 1 here, so face 0 is a LOSE and face 1 is a WIN.
            if (girlChoose_Coin == 0)
            {
                if (LastCoinResult == CoinResultEnum.LOSE)
                {
                    ContinueNum_Coin++;
                }
                else
                {
                    ContinueNum_Coin = 0;
                }
                LastCoinResult = CoinResultEnum.LOSE;
            }
            if (girlChoose_Coin == 1)
            {
                if (LastCoinResult == CoinResultEnum.WIN)
                {
                    ContinueNum_Coin++;
                }
                else
                {
                    ContinueNum_Coin = 0;
                }
                LastCoinResult = CoinResultEnum.WIN;
            }
        }

        // Three clips are chained through end callbacks: the spin, then the face clip for the
        // drawn side, then the result clip, whose end runs ShowResult. The result clip name is
        // worked out only after the face clip ends, from the fields set above.
        gameVideoPlayCtrl.InitPlayMovie("game", "coin", "rotate", true, null,
            () =>//转圈播放完毕
            {
                gameVideoPlayCtrl.InitPlayMovie("game", "coin", girlChoose_Coin == 0 ? "zheng" : "fan", true, null, () =>
                {
                    //把结果播放
                    string videoName = GetCoinVideoNameByResultAndContinueNum(LastCoinResult, ContinueNum_Coin, girlChoose_Coin);
                    Debug.Log("LastCoinResult:" + LastCoinResult + "ContinueNum_Coin:" + ContinueNum_Coin + "girlChoose_Coin:" + girlChoose_Coin + "videoName:" + videoName);//游戏结果,连赢次数,女孩动作,播放视频名称
                    gameVideoPlayCtrl.InitPlayMovie("game", "coin", videoName, true, () => { Debug.Log("complete"); }, ShowResult);
                });
            }
        );
    }

    /// <summary>
    /// Matches rows by girlChoose_Coin and picks the column from ContinueNum_Coin. A streak of
    /// exactly 2 gives the second column and exactly 3 the third; any other value, including 0, 1
    /// or 4, gives the base column. Example: a fifth win in a row has streak 4 and plays win.
    /// </summary>
    private string GetCoinVideoNameByResultAndContinueNum(CoinResultEnum result, int continueNum, int girlChoose)
    {
        string video = string.Empty;
        if (newGameData_Coin != null && newGameData_Coin.Length > 0)
        {
            for (int i = 0; i < newGameData_Coin.Length; i++)
            {
                if (newGameData_Coin[i].type == girlChoose_Coin)
                {
                    if (result == CoinResultEnum.WIN)
                    {
                        if (ContinueNum_Coin == 2)
                            video = newGameData_Coin[i].win2;
                        else if (ContinueNum_Coin == 3)
                            video = newGameData_Coin[i].win3;
                        else
                            video = newGameData_Coin[i].win;
                    }
                    if (result == CoinResultEnum.LOSE)
                    {
                        if (ContinueNum_Coin == 2)
                            video = newGameData_Coin[i].lose2;
                        else if (ContinueNum_Coin == 3)
                            video = newGameData_Coin[i].lose3;
                        else
                            video = newGameData_Coin[i].lose;
                    }
                }
            }
        }
        return video;
    }

    /// <summary>
    /// 点击骰子
    /// </summary>
    public void ClickDice(int num)
    {
        // num is an index from 0 (face one) to 5 (face six). All six highlights are hidden first,
        // then the one at num is shown.
        curPlayerChoose_Dice = num;
        Image_DiceBg[0].gameObject.SetActive(false);
        Image_DiceBg[1].gameObject.SetActive(false);
        Image_DiceBg[2].gameObject.SetActive(false);
        Image_DiceBg[3].gameObject.SetActive(false);
        Image_DiceBg[4].gameObject.SetActive(false);
        Image_DiceBg[5].gameObject.SetActive(false);
        if (num == 0)
            Image_DiceBg[0].gameObject.SetActive(true);
        if (num == 1)
            Image_DiceBg[1].gameObject.SetActive(true);
        if (num == 2)
            Image_DiceBg[2].gameObject.SetActive(true);
        if (num == 3)
            Image_DiceBg[3].gameObject.SetActive(true);
        if (num == 4)
            Image_DiceBg[4].gameObject.SetActive(true);
        if (num == 5)
            Image_DiceBg[5].gameObject.SetActive(true);
        showVideoAdsPanel();
    }

    /// <summary>
    /// 点击确认按钮 猜骰子
    /// </summary>
    public void Confirm_Dice()
    {
        // The dice Confirm also waits for a fresh pick, because Event_OnMovieEnd resets the choice
        // to -1.
        if (curPlayerChoose_Dice == -1)
            return;
        CreateChooseInGame(MiniGameType.DiceGame, curPlayerChoose_Dice);
        panel_Dice.SetActive(false);
        RandomResult_Dice();
    }

    private string GetDiceVideoNameByResultAndContinueNum(DiceResultEnum result, int continueNum, int girlChoose)
    {
        // Uses the same streak-to-column rule as the coin game. The lose columns hold
        // '|'-separated lists, and one entry is chosen at random on every call.
        string video = string.Empty;
        if (newGameData_Dice != null && newGameData_Dice.Length > 0)
        {
            for (int i = 0; i < newGameData_Dice.Length; i++)
            {
                if (newGameData_Dice[i].type == girlChoose_Dice)
                {
                    if (result == DiceResultEnum.WIN)
                    {
                        if (ContinueNum_Dice == 2)
                            video = newGameData_Dice[i].win2;
                        else if (ContinueNum_Dice == 3)
                            video = newGameData_Dice[i].win3;
                        else
                            video = newGameData_Dice[i].win;
                        Debug.Log("选对了：" + video);
                    }
                    if (result == DiceResultEnum.LOSE)
                    {
                        if (ContinueNum_Dice == 2)
                            video = GetRandomStringByALongString(newGameData_Dice[i].lose2);
                        else if (ContinueNum_Dice == 3)
                            video = GetRandomStringByALongString(newGameData_Dice[i].lose3);
                        else
                            video = GetRandomStringByALongString(newGameData_Dice[i].lose);
                        Debug.Log("选错了：" + video);
                    }
                }
            }
        }
        return video;
    }

    /// <summary>
    /// 根据玩家的选择，进行随机运算处理
    /// </summary>
    private void RandomResult_Dice()
    {
        // Random.Range(1, 7) excludes 7, so the roll is a face from 1 to 6.
        girlChoose_Dice = UnityEngine.Random.Range(1, 7);////色子1点到6一共6个点

        //猜中
        if (curPlayerChoose_Dice + 1 == girlChoose_Dice)
        {
            // The 0-based pick is compared with the roll plus one. Example: tapping index 2 means
            // face 3, so a roll of 3 is a win; the streak follows the same repeat rule as the
            // other games.
            if (LastDiceResult == DiceResultEnum.WIN)
            {
                ContinueNum_Dice++;
                Debug.Log("本局游戏为胜利，并且已经连续" + ContinueNum_Dice + "次");
            }
            else
            {
                ContinueNum_Dice = 0;
            }
            LastDiceResult = DiceResultEnum.WIN;
        }
        else
        {
            if (LastDiceResult == DiceResultEnum.LOSE)
            {
                ContinueNum_Dice++;
            }
            else
            {
                ContinueNum_Dice = 0;
            }
            LastDiceResult = DiceResultEnum.LOSE;
        }

        // The switch covers every value the roll can take, so a name from point1 to point6 is
        // always chosen.
        string video = string.Empty;

        switch (girlChoose_Dice)
        {
            case 1:
                video = "point1";
                break;
            case 2:
                video = "point2";
                break;
            case 3:
                video = "point3";
                break;
            case 4:
                video = "point4";
                break;
            case 5:
                video = "point5";
                break;
            case 6:
                video = "point6";
                break;
        }

        // The roll clip plays first. Its end callback looks up and plays the result clip, whose
        // end runs ShowResult.
        gameVideoPlayCtrl.InitPlayMovie("game", "dice", video, true, null,//播放完骰子后
            () =>
            {
                //再播放骰子的结果
                string videoName = GetDiceVideoNameByResultAndContinueNum(LastDiceResult, ContinueNum_Dice, girlChoose_Dice);
                Debug.Log("curPlayerChoose_Dice:" + (curPlayerChoose_Dice + 1) + "girlChoose_Dice:" + girlChoose_Dice + "结果：" + LastDiceResult + "videoName:" + videoName);
                gameVideoPlayCtrl.InitPlayMovie("game", "dice", videoName, true, () => { Debug.Log("complete"); }, ShowResult);
            });

    }

    /// <summary>
    /// End callback of each start clip. It opens only the current game's panel, hides the other
    /// two, clears every highlight and sets the choice back to -1, so Confirm needs a new tap.
    /// </summary>
    private void Event_OnMovieEnd()
    {
        Debug.Log("播放完视频，弹出选项面板");
        switch (curMiniGameType)
        {
            case MiniGameType.JDSTBuGame:
                panel_JDSTBu.SetActive(true);//弹出四个选项
                panel_Coin.SetActive(false);
                panel_Dice.SetActive(false);
                image_JDSTBuBg[0].gameObject.SetActive(false);
                image_JDSTBuBg[1].gameObject.SetActive(false);
                image_JDSTBuBg[2].gameObject.SetActive(false);
                curPlayerChoose_JDSTBu = -1;
                break;
            case MiniGameType.CoinGame:
                panel_JDSTBu.SetActive(false);
                panel_Coin.SetActive(true);
                panel_Dice.SetActive(false);
                image_CYBBg[0].gameObject.SetActive(false);
                image_CYBBg[1].gameObject.SetActive(false);
                curPlayerChoose_Coin = -1;
                break;
            case MiniGameType.DiceGame:
                panel_JDSTBu.SetActive(false);
                panel_Coin.SetActive(false);
                panel_Dice.SetActive(true);
                Image_DiceBg[0].gameObject.SetActive(false);
                Image_DiceBg[1].gameObject.SetActive(false);
                Image_DiceBg[2].gameObject.SetActive(false);
                Image_DiceBg[3].gameObject.SetActive(false);
                Image_DiceBg[4].gameObject.SetActive(false);
                Image_DiceBg[5].gameObject.SetActive(false);
                curPlayerChoose_Dice = -1;
                break;
        }
    }

    /// <summary>
    /// The success callback is registered before the ad is requested, so a finished ad reaches
    /// VideoAdsSuccess.
    /// </summary>
    public void OnAdsClick_yes()
    {
        panel_ads.SetActive(false);
        AdsManager.instance.videoSuccessCallback = VideoAdsSuccess;
        AdsManager.instance.showVideoAd_gamePop();
    }

    /// <summary>
    /// isDouble makes ShowResult and GameWin pay twice. isCheckAd keeps the ad prompt closed for
    /// the rest of this round.
    /// </summary>
    void VideoAdsSuccess()
    {
        //成功
        isDouble = true;
        isCheckAd = true;
        CommnSdk.instance.OnTDEvent("视频广告：小游戏 双倍奖励", null);
    }

    public void OnAdsClick_no()
    {
        // Turning the ad down keeps the single payout.
        isDouble = false;
        panel_ads.SetActive(false);
    }

    /// <summary>
    /// Picks a title and a "+N" text for the current game's result. On a win, sync mode hands the
    /// payout to GameWin; local mode adds the money directly. Only the hand game has a separate
    /// draw title.
    /// </summary>
    public void ShowResult()
    {
        string result = string.Empty;
        string title = string.Empty;
        bool tips = false;
        switch (curMiniGameType)
        {
            case MiniGameType.CoinGame:
                Debug.Log("猜硬币结果：" + LastCoinResult);
                if (LastCoinResult == CoinResultEnum.WIN)
                {
                    Debug.Log("猜硬币Win获取：" + money_Coin);
                    title = "获胜";
                    result = "+" + money_Coin;
                    RewardCoin = money_Coin;
                    if (CommnSdk.syncPlayerInfo)
                        GameWin(gameIdC, text_Pop, RewardCoin);
                    else
                        PlayerManager.Instance.SelfInfo.money += money_Coin;
                }
                else if (LastCoinResult == CoinResultEnum.LOSE)
                {
                    Debug.Log("猜硬币Lose什么都没获取到");
                    title = "失败";
                    result = "+" + 0;
                    tips = true;
                }
                else
                {
                    title = "失败";
                    result = "+" + 0;
                    tips = true;
                }
                break;
            case MiniGameType.JDSTBuGame:
                Debug.Log("猜拳结果：" + LastResult);
                if (LastResult == JDSTBuResultEnum.WIN)
                {
                    Debug.Log("猜拳Win获取：" + money_JDSTBu);
                    title = "获胜";
                    result = "+" + money_JDSTBu;
                    RewardCoin = money_JDSTBu;
                    // In sync mode, GameWin sends the win to the server; the money is not changed
                    // here.
                    if (CommnSdk.syncPlayerInfo)
                        GameWin(gameIdJ, text_Pop, RewardCoin);
                    else
                        PlayerManager.Instance.SelfInfo.money += money_JDSTBu;
                }
                else if (LastResult == JDSTBuResultEnum.LOSE)
                {
                    Debug.Log("猜拳Lose什么都没获取到");
                    title = "失败";
                    result = "+" + 0;
                    tips = true;
                }
                else
                {
                    title = "平局";
                    result = "+" + 0;
                    tips = true;
                }
                break;
            case MiniGameType.DiceGame:
                Debug.Log("猜骰子结果：" + LastDiceResult);
                if (LastDiceResult == DiceResultEnum.WIN)
                {
                    Debug.Log("猜骰子Win获取：" + money_Dice);
                    title = "获胜";
                    result = "+" + money_Dice;
                    RewardCoin = money_Dice;
                    if (CommnSdk.syncPlayerInfo)
                        GameWin(gameIdD, text_Pop, RewardCoin);
                    else
                        PlayerManager.Instance.SelfInfo.money += money_Dice;
                }
                else if (LastDiceResult == DiceResultEnum.LOSE)
                {
                    title = "失败";
                    Debug.Log("猜骰子Lose什么都没获取到");
                    result = "+" + 0;
                    tips = true;
                }
                else
                {
                    title = "失败";
                    result = "+" + 0;
                    tips = true;
                }
                break;
        }
        // Local mode: the win's money, twice over after the reward ad, is saved at once.
        if (RewardCoin != 0 && !CommnSdk.syncPlayerInfo)
        {
            // The case above has already added RewardCoin once, so this second add makes it
            // double. Example: a payout of 50 raises money by 100, and the popup shows "+100".
            if (isDouble)
            {
                PlayerManager.Instance.SelfInfo.money += RewardCoin;
                result = "+" + RewardCoin * 2;
            }
            // Every local win is saved, whether doubled or not.
            Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
        }
        Debug.Log("看看显示不显示返回按钮");
        // The banner opens with the result popup; PlayAgain and PlayReturn hide it again.
        AdsManager.instance.showBanner();
        Panel_PopUp.SetActive(true);
        // In sync double mode, this sets "+reward" first; playTeXiao counts it up to twice that
        // value after one second.
        text_Pop.text = result;
        text_Title.text = title;
        Main.instance.UpdateTopBar();
    }

    /// <summary>
    /// Waits one second, then appends a one-second tween from mOldScore to newScore, writing each
    /// floored value as "+N". GameWin turns auto-kill off, so the sequence is killed here when the
    /// tween completes. Example: 50 to 100 counts up through 50, 51 … 100.
    /// </summary>
    IEnumerator playTeXiao(Sequence mScoreSequence, Text currentScoreText, int mOldScore, int newScore)
    {
        yield return new WaitForSeconds(1f);
        mScoreSequence.Append(DOTween.To(value =>
        {
            double roundNum = Math.Floor(value);
            currentScoreText.text = "+" + roundNum;
        }, mOldScore, newScore, 1f).OnComplete(() => mScoreSequence.Kill()));

    }

    /// <summary>
    /// Sets OnGameWin as the response callback so the top bar refreshes, then sends gamewindouble
    /// or OnYes with the game id. In double mode the count-up animation starts before the request
    /// is sent.
    /// </summary>
    private void GameWin(int gameId, Text text, int rewardWin)
    {
        PlayerManager player = PlayerManager.Instance;
        player.netCallback = OnGameWin;
        if (isDouble)
        {
            Sequence mScoreSequence = DOTween.Sequence();
            mScoreSequence.SetAutoKill(false);
            StartCoroutine(playTeXiao(mScoreSequence, text, rewardWin, rewardWin * 2));
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.gamewindouble, gameId + string.Empty, new DelegateGameNetCallBack(player.updatePlayerInfo));
        }
        else
        {
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.OnYes, gameId + string.Empty, new DelegateGameNetCallBack(player.updatePlayerInfo));
        }
    }

    void OnGameWin()
    {
        Main.instance.UpdateTopBar();
    }

    /// <summary>
    /// Chooses the stamina cost and id for the current game. With enough stamina, sync mode sends
    /// StartGame and continues in OnStartGame; local mode deducts the stamina, saves, clears the
    /// first-play flag and restarts at once. Without enough stamina, it offers to buy more.
    /// </summary>
    public void PlayAgain()
    {
        AdsManager.instance.hideBanner();
        int stamina = 0;
        int id = 0;
        if (curMiniGameType == MiniGameType.JDSTBuGame)
        {
            stamina = staminaJ;
            id = gameIdJ;
        }
        if (curMiniGameType == MiniGameType.CoinGame)
        {
            stamina = staminaC;
            id = gameIdC;
        }
        if (curMiniGameType == MiniGameType.DiceGame)
        {
            stamina = staminaD;
            id = gameIdD;
        }
        if (PlayerManager.Instance.playerData.stamina >= stamina)//free
        {
            if (CommnSdk.syncPlayerInfo)
            {
                Debug.Log("agien");
                PlayerManager player = PlayerManager.Instance;
                player.netCallback = OnStartGame;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.StartGame, id + string.Empty, new DelegateGameNetCallBack(player.updatePlayerInfo));
            }
            else
            {
                PlayerManager.Instance.playerData.stamina -= stamina;
                Main.instance.panel_Game.StaminaUIUpdate();
                Main.instance.UpdateTopBar();
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
                Main.instance.SetFirstPlay(false);
                StartGame(curMiniGameType);
                Panel_PopUp.SetActive(false);
            }
        }
        else//弹出面板，让其选择购买精力
        {
            // The purchase multiplier is clamped to 1–5. Example: 0 becomes 1 and 7 becomes 5.
            int staminaBuyCount = PlayerManager.Instance.playerData.staminaBuyCount;
            if (staminaBuyCount <= 0)
            {
                staminaBuyCount = 1;
            }
            if (staminaBuyCount >= 5)
            {
                staminaBuyCount = 5;
            }
            // Example: a multiplier of 3 makes the cost three times
            // Config.TaskBuyStaminaUseDiamond.
            int cost = Config.TaskBuyStaminaUseDiamond * staminaBuyCount;
            PopUpManager.instance.ShowPopUp("精力不足", "是否花费" + cost + "钻石补满精力", OnYes, OnNo, true);
        }
    }

    /// <summary>
    /// Runs after the server answers StartGame and repeats the local restart steps, apart from the
    /// stamina deduction.
    /// </summary>
    void OnStartGame()
    {
        Main.instance.panel_Game.StaminaUIUpdate();
        Main.instance.UpdateTopBar();
        Main.instance.SetFirstPlay(false);
        Panel_PopUp.SetActive(false);
        StartGame(curMiniGameType);
    }

    /// <summary>
    /// Compares the diamond balance with one unit of Config.TaskBuyStaminaUseDiamond. Sync mode
    /// sends the stamina command and refreshes the UI on the response. Local mode deducts one unit,
    /// sets stamina to 100 and saves with the header-checking callback.
    /// </summary>
    public void OnYes()
    {
        //判断钻石是否足够
        if (PlayerManager.Instance.playerData.diamond >= Config.TaskBuyStaminaUseDiamond)
        {
            //完成购买
            if (CommnSdk.syncPlayerInfo)
            {
                PlayerManager player = PlayerManager.Instance;
                player.netCallback = UpdateStaminaUI;
                Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.stamina, string.Empty, new DelegateGameNetCallBack(player.updatePlayerInfo));
            }
            else
            {
                PlayerManager.Instance.playerData.diamond -= Config.TaskBuyStaminaUseDiamond;
                PlayerManager.Instance.playerData.stamina = 100;//精力设为一百点
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, new DelegateGameNetCallBack(UpdateStaminaUI));
            }
        }
        else
        {
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, StaticText.TIPS_NOT_ENOUGH_DIAMOND);
        }
    }

    /// <summary>
    /// Declining the purchase offers a reward ad instead; a finished ad leads to VideoAdsJLSuccess.
    /// </summary>
    public void OnNo()
    {
        Debug.Log("免费精力");
        AdsManager.instance.videoSuccessCallback = VideoAdsJLSuccess;
        AdsManager.instance.showVideoAd_jl();
    }

    /// <summary>
    /// Sends addJl with the argument "ads"; addSuccessJl refreshes the stamina display once the
    /// server answers.
    /// </summary>
    public void VideoAdsJLSuccess()
    {
        //广告成功+精力
        CommnSdk.instance.OnTDEvent("视频广告：小游戏界面 奖励精力", null);
        PlayerManager player = PlayerManager.Instance;
        player.netCallback = addSuccessJl;
        Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.addJl, "ads", new DelegateGameNetCallBack(player.updatePlayerInfo));
    }

    void addSuccessJl()
    {
        UpdateStaminaUI();
    }

    private void UpdateStaminaUI()
    {
        Main.instance.panel_Game.StaminaUIUpdate();
    }

    /// <summary>
    /// Refreshes stamina only when the header code is 0 and the parsed data is 0. On that path it
    /// also resets the default time from header.time.
    /// </summary>
    private void UpdateStaminaUI(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp playerResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (playerResp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                Main.instance.panel_Game.StaminaUIUpdate();
            }
        }
    }

    private void OnGameComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            ChangePlayerInfoResp playerResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (playerResp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                if (RewardCoin != 0)
                {
                    Main.instance.obj_topBar.ShowMoneyEffect(RewardCoin);
                }
            }
        }
    }

    /// <summary>
    /// Sets the first-play flag back to true, so the next StartGame applies the pause texture
    /// again, then returns to the main menu and game panels.
    /// </summary>
    public void PlayReturn()//结束返回
    {
        AdsManager.instance.hideBanner();//关闭banner
        AdsManager.instance.showInsertAds_game();//载入插屏广告
        gameObject.SetActive(false);
        Main.instance.SetFirstPlay(true);
        Panel_PopUp.SetActive(false);
        Main.instance.ShowPanelMainMenu();
        Main.instance.ShowPanelGame();
    }

    /// <summary>
    /// 根据传入的值返回随机字符串
    /// </summary>
    /// <param name="_data"></param>
    /// <returns></returns>
    private string GetRandomStringByALongString(string _data)
    {
        // Splits a '|' list and returns a random entry. Random.Range excludes its upper bound, so
        // any index can be chosen. Example: "a|b|c" returns a, b or c. Empty entries are kept, so
        // "a||b" can return an empty string.
        string[] strs = null;
        int count = 0;
        if (_data != null && !_data.Equals(string.Empty))
        {
            strs = _data.Split('|');
            count = strs.Length;
        }
        // A null or empty input never reaches Split and returns an empty string.
        if (strs == null)
            return string.Empty;
        return strs[UnityEngine.Random.Range(0, count)];
    }

    /// <summary>
    /// Play callback of each start clip. It hides the first three background images, so imageBg
    /// needs at least three entries.
    /// </summary>
    public void Event_PlayMovie()
    {
        Debug.Log("开始播放？");
        imageBg[0].gameObject.SetActive(false);
        imageBg[1].gameObject.SetActive(false);
        imageBg[2].gameObject.SetActive(false);
    }

    IEnumerator IE_PlayMovie()
    {
        yield return new WaitForSeconds(.5f);
        panel_MovieTitle.SetActive(false);
    }

    /// <summary>
    /// Puts texture2D[index] on every non-null target in mmt.m_TargetMaterial: on the
    /// MeshRenderer's material, on the RawImage, or on both, writing only when the texture differs.
    /// In Unity, reading .material gives that renderer its own material instance, so the change
    /// stays on that object.
    /// </summary>
    void InitTexture(int index)
    {
        Texture2D texture2d = texture2D[index];
        GameObject[] target = gameVideoPlayCtrl.mmt.m_TargetMaterial;
        if (target != null)
        {
            foreach (GameObject renderer in target)
            {
                if (renderer == null)
                    continue;
                if (renderer.GetComponent<MeshRenderer>() != null)
                {
                    if (renderer.GetComponent<MeshRenderer>().material.mainTexture != texture2d)
                    {
                        renderer.GetComponent<MeshRenderer>().material.mainTexture = texture2d;
                    }
                }
                if (renderer.GetComponent<RawImage>() != null)
                {
                    if (renderer.GetComponent<RawImage>().texture != texture2d)
                    {
                        renderer.GetComponent<RawImage>().texture = texture2d;
                    }
                }
            }
        }
    }
}
