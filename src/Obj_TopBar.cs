/*
 * Drives the top bar UI. It shows the player's money, diamonds, charm, knowledge, commerce and
 * nickname, read from PlayerManager, and plays a short animated effect whenever one of those
 * values changes. A back button runs whatever callback setBackEvent last installed. Three per-user
 * markers, quan1 to quan3, stay visible until the player presses the matching info button, which
 * records that press in PlayerPrefs. The bar also opens the shop and the package-code panel, and
 * it offers a debug grant that saves player info and then returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Obj_TopBar : MonoBehaviour
{
    //Btn OnClick Back Event
    public delegate void OnClickBack();
    /// <summary>
    /// Installed by setBackEvent and run by OnClick_Back. While it is null the back button is
    /// hidden, and a press only goes through the tutorial handling.
    /// </summary>
    private OnClickBack onClickBack;

    public Image img_backBg;
    public Button btn_back;
    public Text text_money;
    public Text text_diamond;
    public Text text_Charm;
    public Text text_Konwledge;
    public Text text_Commerce;
    public Text text_Name;

    public Image img_rightBg;

    public GameObject obj_moneyEffect;
    public Animator anim_moneyEffect;           //增加的金币的效果
    public Text text_moneyEffect; 
    public GameObject obj_heartEffect;
    public Animator anim_heartEffect;
    public Text text_heartEffect;

    public GameObject obj_commerceEffect;
    public Animator anim_commerceEffect;
    public Text text_commerceEffect;
    public GameObject obj_knowledgeEffect;
    public Animator anim_knowledgeEffect;
    public Text text_knowledgeEffect;
    public GameObject obj_charmEffect;
    public Animator anim_charmEffect;
    public Text text_charmEffect;

    public GameObject FX_coin;
    public GameObject FX_diamond;
    public GameObject FX_commerce;
    public GameObject FX_knowledge;
    public GameObject FX_charm;

    /// <summary>
    /// Info pop-ups indexed by the number passed to OnDown_ShowInfo. ShowInPanel and HideInfo turn
    /// all of them off.
    /// </summary>
    public GameObject[] obj_info;

    public GameObject taskQuan;
    public GameObject shopQuan;
    public GameObject taskTips;

    /// <summary>
    /// Each marker is shown while its PlayerPrefs key for the current user is still absent, which
    /// reads back as the -1 default. OnDown_ShowInfo with index 0, 1 or 2 hides the marker and
    /// stores a value for it.
    /// </summary>
    public GameObject quan1;
    public GameObject quan2;
    public GameObject quan3;

    //礼包码
    public GameObject btn_packageCode;
    public GameObject panel_packagecode;
    private bool isShowing = false;

    private int FONT_W = 26;

    void Awake()
    {
        // Starts with the money effect and the package-code panel hidden, whatever state they have
        // in the scene.
        obj_moneyEffect.SetActive(false);

        panel_packagecode.SetActive(false);
    }
    void Start()
    {
        // Markers are considered only once gameMainProgress is at least 10000. Keys are prefixed
        // with Panel_Login.userId, so each user keeps separate flags: userId "u1" reads "u1quan1",
        // "u1quan2" and "u1quan3".
        if(Main.instance.gameMainProgress >= 10000)
        {
            int isShow1 = PlayerPrefs.GetInt(Panel_Login.userId + "quan1",-1);
            int isShow2 = PlayerPrefs.GetInt(Panel_Login.userId + "quan2", -1);
            int isShow3 = PlayerPrefs.GetInt(Panel_Login.userId + "quan3", -1);
            if(isShow1 == -1)
            {
                quan1.SetActive(true);
            }
            if (isShow2 == -1)
            {
                quan2.SetActive(true);
            }
            if (isShow3 == -1)
            {
                quan3.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Passing true repeats the marker check from Start, but without the progress threshold, and
    /// never hides a marker that is already shown. Passing false hides all three whatever flags are
    /// stored.
    /// </summary>
    public void hideTopAllChuan(bool isShow)
    {
        if(isShow)
        {
            int isShow1 = PlayerPrefs.GetInt(Panel_Login.userId + "quan1", -1);
            int isShow2 = PlayerPrefs.GetInt(Panel_Login.userId + "quan2", -1);
            int isShow3 = PlayerPrefs.GetInt(Panel_Login.userId + "quan3", -1);
            Debug.Log("quan_1:"+ isShow1);
            Debug.Log("quan_2" + isShow2);
            Debug.Log("quan_3" + isShow3);
            if (isShow1 == -1)
            {
                quan1.SetActive(true);
            }
            if (isShow2 == -1)
            {
                quan2.SetActive(true);
            }
            if (isShow3 == -1)
            {
                quan3.SetActive(true);
            }
        }else
        {
            // isShow is false in this branch, so all three markers are hidden.
            quan1.SetActive(isShow);
            quan2.SetActive(isShow);
            quan3.SetActive(isShow);
        }
    }

    void Update()
    {
    }

    public void showQuan(bool canShow)
    {
        shopQuan.SetActive(canShow);
        taskQuan.SetActive(canShow);
    }

    //临时方法
    public void showTaskTips(bool show)
    {
        taskTips.SetActive(show);
    }

    public void ShowInPanel(bool showBack)
    {
        gameObject.SetActive(true);

        // Rebind resets the animators to their default state, so a half-played change effect does
        // not linger. Only the money and heart effects are reset here; the commerce, knowledge and
        // charm effects are left as they are.
        anim_moneyEffect.Rebind();
        anim_heartEffect.Rebind();

        obj_moneyEffect.SetActive(false);
        obj_heartEffect.SetActive(false);

        img_rightBg.gameObject.SetActive(true);

        if (showBack)
        {
            img_backBg.gameObject.SetActive(true);
        }
        else
        {
            img_backBg.gameObject.SetActive(false);
        }

        // Every info pop-up is closed when the bar is shown inside a panel.
        for(int i = 0;i < obj_info.Length;i ++)
        {
            obj_info[i].SetActive(false);
        }
    }

    //主页的时候显示需要做的修改 
    public void ShowInMainMenu()
    {
        // Performs the same reset as ShowInPanel, but always hides the back background and leaves
        // the obj_info pop-ups untouched.
        gameObject.SetActive(true);

        anim_moneyEffect.Rebind();
        anim_heartEffect.Rebind();

        obj_moneyEffect.SetActive(false);
        obj_heartEffect.SetActive(false);

        img_rightBg.gameObject.SetActive(true);

        img_backBg.gameObject.SetActive(false);
    }

    public void Event_MoveIn()
    {

    }
    public void Move_Out()
    {

    }
    public void Event_MoveOut()
    {

    }

    //设置Btn Back OnClick Event
    public void setBackEvent(OnClickBack _onClickBack = null)
    {
        Debug.Log("Ojb_topBar setBackEvent!!!" + (_onClickBack == null? false:true));

        // A non-null callback shows the back button and is stored. Null, or no argument at all,
        // clears the callback and hides both the button and the money effect.
        if (_onClickBack != null)
        {
            btn_back.gameObject.SetActive(true);
            onClickBack = _onClickBack;
        }
        else
        {
            onClickBack = null;
            btn_back.gameObject.SetActive(false);
            obj_moneyEffect.gameObject.SetActive(false);
        }
    }
    //Btn OnClick Back
    public void OnClick_Back()
    {
        Debug.Log("Ojb_topBar Back!!!" + (onClickBack == null ? false : true));
        
        // The close sound plays only when a callback exists, and it plays before the callback
        // runs.
        if (onClickBack != null)
        {
            SoundManager.instance.PlayNewAUD((int)SOUND_NEW_TYPE.TYPE_CLOSE_DEFAULT);
            onClickBack();
            Debug.Log("Obj_topBar onClickBack End!!!");
        }

        Debug.Log("Main.instance.gameSubProgress : " + Main.instance.gameSubProgress);
        // During the tutorial the bar hides itself after a back press, except at main progress 45
        // with sub progress 3, where it stays visible. Outside the tutorial it always stays
        // visible.
        if (Main.instance.panel_newMainMenu.isTutorial)
        {
            if (Main.instance.gameMainProgress == 45 && Main.instance.gameSubProgress == 3)
            {

            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }


    //Update TopBar Info
    public void UpdateTopBar()
    {
        // Money and nickname come from SelfInfo; the other four values come from playerData.
        text_money.text = PlayerManager.Instance.SelfInfo.money.ToString();
        text_diamond.text = PlayerManager.Instance.playerData.diamond.ToString();

        text_Charm.text = PlayerManager.Instance.playerData.charm.ToString();
        text_Konwledge.text = PlayerManager.Instance.playerData.knowledge.ToString();
        text_Commerce.text = PlayerManager.Instance.playerData.commerce.ToString();

        text_Name.text = PlayerManager.Instance.SelfInfo.nickname;
    }

    //Show Money Effect
    public void ShowMoneyEffect(int _changeNum)
    {
        StartCoroutine(IE_ShowMoneyEffect(_changeNum));
    }
    /// <summary>
    /// The effect shows at once, and the bar refreshes through Main.instance.UpdateTopBar one
    /// second later, followed by the coin particles. A positive change plays "AddMoney" with "+n".
    /// Zero or a negative change plays "MinusMoney" and negates the value: -50 shows "-50", and 0
    /// shows "-0".
    /// </summary>
    public IEnumerator IE_ShowMoneyEffect(int _changeNum)
    {
        obj_moneyEffect.SetActive(true);
        if (_changeNum > 0)
        {
            anim_moneyEffect.Rebind();
            anim_moneyEffect.Play("AddMoney");
            text_moneyEffect.text = "+" + _changeNum;
        }
        else
        {
            anim_moneyEffect.Rebind();
            anim_moneyEffect.Play("MinusMoney");
            text_moneyEffect.text = "-" + (-_changeNum);
        }

        yield return new WaitForSeconds(1.0f);

        Main.instance.UpdateTopBar();

        FX_coin.GetComponentInChildren<ParticleSystem>().Play();
    }
  
    //Show Diamond Effect
    public void ShowDiamondEffect(int _changeHeart)
    {
        StartCoroutine(IE_ShowDiamondEffect(_changeHeart));
    }
    /// <summary>
    /// The order differs from the money effect: this waits one second before showing anything, then
    /// refreshes the bar right away. It drives the heart animator and text, using the same sign
    /// rule as the money effect.
    /// </summary>
    public IEnumerator IE_ShowDiamondEffect(int _changeHeart)
    {
        yield return new WaitForSeconds(1.0f);

        obj_heartEffect.SetActive(true);
        if (_changeHeart > 0)
        {
            anim_heartEffect.Rebind();
            anim_heartEffect.Play("AddHeart");
            text_heartEffect.text = "+" + _changeHeart;
        }
        else
        {
            anim_heartEffect.Rebind();
            anim_heartEffect.Play("MinusHeart");
            text_heartEffect.text = "-" + (-_changeHeart);
        }

        Main.instance.UpdateTopBar();
        
        FX_diamond.GetComponentInChildren<ParticleSystem>().Play();
    }


    public void ShowCommerceEffect(int _changeValue)
    {
        StartCoroutine(IE_ShowCommerceEffect(_changeValue));
    }
    /// <summary>
    /// Also makes its text visible at the start and hides only the text after one second, leaving
    /// obj_commerceEffect active. It reuses the "AddMoney" and "MinusMoney" state names on its own
    /// animator.
    /// </summary>
    public IEnumerator IE_ShowCommerceEffect(int _changeValue)
    {
        obj_commerceEffect.SetActive(true);
        text_commerceEffect.gameObject.SetActive(true);

        if (_changeValue > 0)
        {
            anim_commerceEffect.Rebind();
            anim_commerceEffect.Play("AddMoney");
            text_commerceEffect.text = "+" + _changeValue;
        }
        else
        {
            anim_commerceEffect.Rebind();
            anim_commerceEffect.Play("MinusMoney");
            text_commerceEffect.text = "-" + (-_changeValue);
        }

        yield return new WaitForSeconds(1.0f);

        text_commerceEffect.gameObject.SetActive(false);

        Main.instance.UpdateTopBar();

        FX_commerce.GetComponentInChildren<ParticleSystem>().Play();
    }


    public void ShowKnowledgeEffect(int changeValue)
    {
        StartCoroutine(IE_ShowKnowledgeEffect(changeValue));
    }
    /// <summary>
    /// Same sequence as the commerce effect, applied to the knowledge objects.
    /// </summary>
    public IEnumerator IE_ShowKnowledgeEffect(int changeValue)
    {
        obj_knowledgeEffect.SetActive(true);
        text_knowledgeEffect.gameObject.SetActive(true);

        if (changeValue> 0)
        {
            anim_knowledgeEffect.Rebind();
            anim_knowledgeEffect.Play("AddMoney");
            text_knowledgeEffect.text = "+" + changeValue;
        }
        else
        {
            anim_knowledgeEffect.Rebind();
            anim_knowledgeEffect.Play("MinusMoney");
            text_knowledgeEffect.text = "-" + (-changeValue);
        }

        yield return new WaitForSeconds(1.0f);

        text_knowledgeEffect.gameObject.SetActive(false);

        Main.instance.UpdateTopBar();

        FX_knowledge.GetComponentInChildren<ParticleSystem>().Play();
    }


    public void ShowCharmEffect(int changeValue)
    {
        StartCoroutine(IE_ShowCharmEffect(changeValue));
    }
    /// <summary>
    /// Same sequence as the commerce effect, applied to the charm objects.
    /// </summary>
    public IEnumerator IE_ShowCharmEffect(int changeValue)
    {
        obj_charmEffect.SetActive(true);
        text_charmEffect.gameObject.SetActive(true);

        if (changeValue > 0)
        {
            anim_charmEffect.Rebind();
            anim_charmEffect.Play("AddMoney");
            text_charmEffect.text = "+" + changeValue;
        }
        else
        {
            anim_charmEffect.Rebind();
            anim_charmEffect.Play("MinusMoney");
            text_charmEffect.text = "-" + (-changeValue);
        }

        yield return new WaitForSeconds(1.0f);

        text_charmEffect.gameObject.SetActive(false);

        Main.instance.UpdateTopBar();

        FX_charm.GetComponentInChildren<ParticleSystem>().Play();
    }



    public void DeBug_AddYouWant(int id)
    {
        // Does nothing in the two test game types.
        if (Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_MOVE || Main.instance.testGameType == Main.GameType.GAMETYPE_TEST_STORY)
            return;

        // Ids 0 to 4 add 1000 money, 1000 diamonds, 5 commerce, 5 knowledge or 5 charm in that
        // order. Any other id adds nothing but still sends the save below.
        switch (id)
        {
            case 0:
                int addMoney = 1000;
                PlayerManager.Instance.SelfInfo.money += addMoney;
            break;

            case 1:
                int addDia = 1000;
                PlayerManager.Instance.playerData.diamond += addDia;
            break;

            case 2:
                int addCommerce = 5;
                PlayerManager.Instance.playerData.commerce += addCommerce;
                break;

            case 3:
                int addKnowledge = 5;
                PlayerManager.Instance.playerData.knowledge += addKnowledge;
                break;

            case 4:
                int addCharm = 5;
                PlayerManager.Instance.playerData.charm += addCharm;
                break;
        }

        // Only SelfInfo is passed to the save, even though most of these values live on
        // playerData.
        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, OnSaveComplete);
    }

    /// <summary>
    /// Acts only when header.code is 0 and the parsed data is 0: it resets the clock from
    /// header.time, refreshes the bar and shows the main menu. Any other result is ignored without
    /// a message.
    /// </summary>
    private void OnSaveComplete(Header header, string s)
    {
        if (header.code == 0)
        {
            var changePlayerInfoResp = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (changePlayerInfoResp.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                
                
                Main.instance.UpdateTopBar();

                Main.instance.ShowPanelMainMenu();
            }
        }
    }



    /// <summary>
    /// Ignored while the activity panel is open. The shop opens only from the main menu, and then
    /// each of the four listed panels that is open gets closed, in this order.
    /// </summary>
    public void OnClick_GoToShop(int _index)
    {
        if (Main.instance.panel_activite.isOpen)
            return;

        if (Main.instance.isMainMenu)
        {
            Main.instance.ShowPanelShop(_index);
        }

        if (Main.instance.panel_movieList.isOpen)
        {
            Main.instance.panel_movieList.HideAndClose();
        }
   
        if (Main.instance.panel_newTask.isOpen)
        {
            Main.instance.panel_newTask.HideAndClose();
        }

        if (Main.instance.panel_Game.isOpen)
        {
            Main.instance.panel_Game.HideAndClose();
        }

        if (Main.instance.panel_zhenCangList.isOpen)
        {
            Main.instance.panel_zhenCangList.HideAndClose();
        }

    }

    public void OnDown_ShowInfo(int _index)
    {
        if (_index == 0)
        {
            quan1.SetActive(false);
            // Any stored value other than -1 keeps the marker hidden in Start and in
            // hideTopAllChuan.
            PlayerPrefs.SetInt(Panel_Login.userId + "quan1", 9);
        }
        else if (_index == 1)
        {
            PlayerPrefs.SetInt(Panel_Login.userId + "quan2", 9);
            quan2.SetActive(false);
        }
        else if (_index == 2)
        {
            PlayerPrefs.SetInt(Panel_Login.userId + "quan3", 9);
            quan3.SetActive(false);
        }

        // An index above 2 shows its pop-up without touching any marker. The index must still be
        // within obj_info.
        obj_info[_index].gameObject.SetActive(true);
        // An earlier press's HideInfo is cancelled, so each info pop-up stays its two seconds.
        CancelInvoke("HideInfo");
        Invoke("HideInfo", 2.0f);
    }

    public void OnUp_HideInfo(int _index)
    {
    }
    /// <summary>
    /// Called by name through Invoke. It closes every info pop-up, not only the one that was
    /// opened.
    /// </summary>
    public void HideInfo()
    {
        for (int i = 0; i < obj_info.Length; i++)
        {
            obj_info[i].gameObject.SetActive(false);
        }
    }

    //------------------------------礼包码---------------------------------

    public void OnClick_PackageCode()
    {
        // The package-code panel does not open while the activity panel is open.
        if (Main.instance.panel_activite.isOpen)
            return;

        panel_packagecode.SetActive(true);
    }

    public void OnClick_Close_Packagecode()
    {
        panel_packagecode.SetActive(false);
    }
}
