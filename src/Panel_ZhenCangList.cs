/*
 * Shows a slide-in panel of collectible video, photo and voice entries for three characters. Each
 * item list is built from a config table merged with the player's purchase records, and each
 * item's image is then downloaded one after another. Init slides the panel in and resets it to the
 * tab chooser. ClickTab picks a character, and ClickChooseList picks a category, builds its scroll
 * view and starts the first download. The fields downFileList, downIndex and downMaxIndex and the
 * three download flags link the builders, Update and OnDownOneComplete, so that each finished
 * image lets Update start the next file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel_ZhenCangList : MonoBehaviour
{
    public bool isOpen = false;
    public delegate void OnHideComplete();

    public Transform StartPosition;
    public Transform EndPosition;
    public ScrollRect ScrollView_Video;
    public ScrollRect ScrollView_Photo;
    public ScrollRect ScrollView_Voice;
    public GameObject ScrollView_Video_Content;
    public GameObject ScrollView_Photo_Content;
    public GameObject ScrollView_Voice_Content;
    public GameObject Image_Bg;
    public GameObject[] image_Down;
    public GameObject ChooseList;
    public GameObject Tab_Loli;
    public GameObject Tab_YuJie;
    public GameObject Tab_NvShen;
    public GameObject Collections_package;     //珍藏特典
    public GameObject ReturnButton;


    public Image Image_Video;
    public Image Image_Photo;
    public Image Image_Voice;
    public Text Text_Video;
    public Text Text_Photo;
    public Text Text_Voice;
    public Sprite[] ChooseSprite;

    public GameObject Prefab_Video;
    public GameObject Prefab_Photo;
    public GameObject Prefab_Voice;

    /// <summary>
    /// Character index 0–2; InitChooseList writes it and InitData, TabReturn and CollectionsPackage
    /// read it. It is not reset on close, so Init reopens on the last chosen character.
    /// </summary>
    private int curGirlID=0;         //当前的Tab界面 默认为0
    private int curChooseID = 0;    //当前所选 默认为0

    public Prefab_VideoScript[] prefab_VideoScript;
    public Prefab_PhotoScript[] prefab_PhotoScript;
    public Prefab_VoiceScript[] prefab_VoiceScript;

    //下载相关的
    public List<DownFile> downFileList = new List<DownFile>();//下载列表
    /// <summary>
    /// Position in downFileList of the file now downloading; Update advances it and
    /// OnDownOneComplete reads it to find the finished file's folder, name and target slot.
    /// </summary>
    public int downIndex = 0;
    /// <summary>
    /// Number of entries in downFileList for the current category; at zero, no download is started
    /// and Update stays idle.
    /// </summary>
    public int downMaxIndex = 0;
    int playerPhotoListIndex = 10000;
    //相册的下载序列
    private bool DownLoadVideo = false;
    /// <summary>
    /// ClickChooseList sets one of these three flags and clears the other two; the set flag selects
    /// which prefab array Update checks and OnDownOneComplete fills.
    /// </summary>
    private bool DownloadPhoto = false;
    private bool DownloadVoice = false;
    //下载界面关闭callback
    public OnHideComplete onHideComplete = null;

    static TweenCallback kl = null;

    // Update is called once per frame
    void Update()
    {
        // Downloads run one at a time: the next file starts only after the prefab at the current
        // index reports loadImageOK. With downMaxIndex 3 the chain goes 0 → 1 → 2 and then stops,
        // because 2 < 2 fails, so the last file started is downMaxIndex − 1.
        if (downIndex < downMaxIndex - 1)
        {
            // Each branch checks its own flag first, so only the chosen category's prefab array is
            // indexed.
            if (DownLoadVideo && prefab_VideoScript[downIndex].loadImageOK)
            {
                downIndex++;
                DownManager.instance.InitDown(
                    downFileList[downIndex].downUrl,
                    downFileList[downIndex].downFolder,
                    downFileList[downIndex].downFileName,
                    OnDown,
                    OnDownOneComplete
                    , true);
            }

            if (DownloadPhoto && prefab_PhotoScript[downIndex].loadImageOK)
            {
                downIndex++;
                DownManager.instance.InitDown(
                    downFileList[downIndex].downUrl,
                    downFileList[downIndex].downFolder,
                    downFileList[downIndex].downFileName,
                    OnDown,
                    OnDownOneComplete
                    , true);
            }

            if (DownloadVoice && prefab_VoiceScript[downIndex].loadImageOK)
            {
                downIndex++;
                DownManager.instance.InitDown(
                    downFileList[downIndex].downUrl,
                    downFileList[downIndex].downFolder,
                    downFileList[downIndex].downFileName,
                    OnDown,
                    OnDownOneComplete
                    , true);
            }
        }
    }

    public void OnDown(string _s, float _f)
    {
        // _s : url id
        // _f : progress ( 0 ~ 1.0f)
    }

    /// <summary>
    /// Runs for the file at the current downIndex. The entry's own downIndex picks which prefab
    /// slot receives the image. A late call after an empty category was chosen does nothing.
    /// </summary>
    public void OnDownOneComplete()
    {
        if (downFileList.Count == 0) return;
        Debug.Log("OnDownOneComplete " + downIndex + " downIndex " + downFileList[downIndex].downIndex + " downMaxIndex " + downMaxIndex);
        string filename= String.Empty;
        // downFolder already begins with a slash, so the path comes out as
        // persistentDataPath/url/stage/name plus the extension the builder chose.
        filename= Application.persistentDataPath + downFileList[downIndex].downFolder + "/" + downFileList[downIndex].downFileName;

        if (DownloadPhoto)
        {
            // The entry's own downIndex picks the slot; the builders set it to the same i as the
            // list position, so both agree.
            prefab_PhotoScript[downFileList[downIndex].downIndex].SetImage(filename);
        }

        if (DownloadVoice)
        {
            prefab_VoiceScript[downFileList[downIndex].downIndex].SetImage(filename);
        }

        if (DownLoadVideo)
        {
            prefab_VideoScript[downFileList[downIndex].downIndex].SetImage(filename);
        }
    }

    //Tween界面移动
    public void Init()
    {
        // The panel always slides in from StartPosition, whatever position a half-finished hide
        // left it at; that hide is killed, so its completion does not close the reopened panel.
        isOpen = true;
        Image_Bg.transform.DOKill();
        Image_Bg.transform.position = StartPosition.position;
        Tweener tw = Image_Bg.transform.DOMove(EndPosition.transform.position, Config.GameInitTime);
        // SetUpdate(true) runs the tween on unscaled time, so the slide still plays while
        // Time.timeScale is zero.
        tw.SetUpdate(true);
        tw.SetEase(Ease.OutCubic);
        tw.OnStepComplete(delegate ()
        {
        });

        // Reapplies the remembered character's tab so the package button and sprites reflect
        // current player data, then ClickReturn puts the panel back on the category chooser with
        // all three tabs showing.
        ClickTab(curGirlID);
        ClickReturn();
    }

    void InitChooseList(int girlID)
    {
        // curGirlID is stored even for an unknown ID. Each character owns three consecutive
        // ChooseSprite entries: character n uses 3n, 3n+1 and 3n+2, e.g. 1 → 3, 4, 5. The captions
        // are the same for every character.
        curGirlID = girlID;
        switch (curGirlID)
        {
            case 0:
                Image_Video.sprite = ChooseSprite[0];
                Image_Photo.sprite = ChooseSprite[1];
                Image_Voice.sprite = ChooseSprite[2];
                Text_Video.text = "珍藏视频";
                Text_Photo.text = "珍藏相册";
                Text_Voice.text = "珍藏语音";
                break;
            case 1:
                Image_Video.sprite = ChooseSprite[3];
                Image_Photo.sprite = ChooseSprite[4];
                Image_Voice.sprite = ChooseSprite[5];
		        Text_Video.text = "珍藏视频";
                Text_Photo.text = "珍藏相册";
                Text_Voice.text = "珍藏语音";
                break;
            case 2:
                Image_Video.sprite = ChooseSprite[6];
                Image_Photo.sprite = ChooseSprite[7];
                Image_Voice.sprite = ChooseSprite[8];

                Text_Video.text = "珍藏视频";
                Text_Photo.text = "珍藏相册";
                Text_Voice.text = "珍藏语音";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The panel is deactivated, isOpen cleared, the main menu backgrounds hidden and ohc run only
    /// when the slide-out tween ends. ohc is kept in onHideComplete, so a later Hide replaces it.
    /// </summary>
    public void Hide(OnHideComplete ohc = null)
    {
        onHideComplete = ohc;
        // Snapping to EndPosition first makes the slide-out always cover the full distance to
        // StartPosition.
        Image_Bg.transform.position = EndPosition.position;
        Tweener tw = Image_Bg.transform.DOMove(StartPosition.transform.position, Config.GameHideTime);
        tw.SetUpdate(true);
        tw.SetEase(Ease.OutCubic);
        tw.OnStepComplete(delegate ()
        {
            gameObject.SetActive(false);
            isOpen = false;
            Main.instance.panel_newMainMenu.AllImageBgHide();
            if (onHideComplete != null)
            {
                onHideComplete();
            }
        });
    }
    //直接关闭不回调
    public void HideAndClose()
    {
        // Silences the download sound and plays the close sound before the same slide-out as Hide;
        // the stored onHideComplete is neither run nor cleared.
        SoundManager.instance.StopDownSound();
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CLOSE, false);
        Image_Bg.transform.position = EndPosition.position;
        Tweener tw = Image_Bg.transform.DOMove(StartPosition.transform.position, Config.GameHideTime);
        tw.SetUpdate(true);
        tw.SetEase(Ease.OutCubic);
        tw.OnStepComplete(delegate ()
        {
            gameObject.SetActive(false);
            isOpen = false;
            Main.instance.panel_newMainMenu.AllImageBgHide();
        });
    }
    public void ClickTab(int id)
    {
        // Each case shows Collections_package only while that character's collections value in
        // player data is 0, plays the confirm sound, highlights image_Down at the same index and
        // loads that character's choose list. IDs outside 0–2 do nothing, not even the sound.
        switch (id)
        {
            case 0:
                Debug.Log("萝莉");
                if (PlayerManager.Instance.playerData.jia_jia_Collections == 0)
                {
                    Collections_package.gameObject.SetActive(true);
                }
                else
                {
                    Collections_package.gameObject.SetActive(false);
                }

                SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);


                image_Down[0].SetActive(true);
                image_Down[1].SetActive(false);
                image_Down[2].SetActive(false);

                InitChooseList(0);
                break;
            case 1:
                Debug.Log("御姐");
                if (PlayerManager.Instance.playerData.na_mei_Collections == 0)
                {
                    Collections_package.gameObject.SetActive(true);
                }
                else
                {
                    Collections_package.gameObject.SetActive(false);
                }
                SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);


                image_Down[0].SetActive(false);
                image_Down[1].SetActive(true);
                image_Down[2].SetActive(false);

                InitChooseList(1);
                break;
            case 2:
                Debug.Log("女神");
                if (PlayerManager.Instance.playerData.si_nuo_Collections== 0)
                {
                    Collections_package.gameObject.SetActive(true);
                }
                else
                {
                    Collections_package.gameObject.SetActive(false);
                }
                SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);


                image_Down[0].SetActive(false);
                image_Down[1].SetActive(false);
                image_Down[2].SetActive(true);

                InitChooseList(2);
                break;
            default:

                break;
        }
    }

    //选取不同的内容
    public void ClickChooseList(int id)
    {
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
        ChooseList.SetActive(false);
        // TabReturn runs before the category is built: it collapses the tab row to the chosen
        // character and empties the download state.
        TabReturn(curGirlID);
        curChooseID = id;
        Debug.Log("当前girlID：" + curGirlID + "当前选项ID：" + curChooseID);
        if (curChooseID == 0)
        {
            // The list must start empty because the builder appends one DownFile per item, and
            // entry positions are matched against prefab slots counted from 0.
            downFileList = new List<DownFile>();//下载列表
            downIndex = 0;
            downMaxIndex = 0;

            ScrollView_Video.gameObject.SetActive(true);
            ScrollView_Photo.gameObject.SetActive(false);
            ScrollView_Voice.gameObject.SetActive(false);
            // Fills the prefab array, downFileList and downMaxIndex; the category flag is then set
            // before the first download is started, so completions are routed to this category.
            InitScrollView_Video(curGirlID);

            //0号视频界面下载
            DownLoadVideo = true;
            DownloadPhoto = false;
            DownloadVoice = false;
           
            // An empty category starts nothing and leaves downMaxIndex 0; otherwise only file 0 is
            // started here and Update chains the rest.
            if (downMaxIndex > 0)
            {
                DownManager.instance.InitDown(
                    downFileList[downIndex].downUrl,
                    downFileList[downIndex].downFolder,
                    downFileList[downIndex].downFileName,
                    OnDown,
                    OnDownOneComplete
                    , false);
            }
             
        }

        //显示相册
        if (curChooseID == 1)
        {
            downFileList = new List<DownFile>();//下载列表
            downIndex = 0;
            downMaxIndex = 0;

            ScrollView_Video.gameObject.SetActive(false);
            ScrollView_Photo.gameObject.SetActive(true);
            ScrollView_Voice.gameObject.SetActive(false);
            InitScrollView_Photo(curGirlID);

            //相册的下载序列
            DownLoadVideo = false;
            DownloadPhoto = true;
            DownloadVoice = false;
    

            // Same start as for videos: only the first photo's file is requested here.
            if (downMaxIndex > 0)
            {
                DownManager.instance.InitDown(
                    downFileList[downIndex].downUrl,
                    downFileList[downIndex].downFolder,
                    downFileList[downIndex].downFileName,
                    OnDown,
                    OnDownOneComplete
                    , false);
            }
        }

        //显示语音
        if (curChooseID == 2)
        {
            downFileList = new List<DownFile>();//下载列表
            downIndex = 0;
            downMaxIndex = 0;

            ScrollView_Video.gameObject.SetActive(false);
            ScrollView_Photo.gameObject.SetActive(false);
            ScrollView_Voice.gameObject.SetActive(true);
            InitScrollView_Voice(curGirlID);

            DownLoadVideo = false;
            DownloadPhoto = false;
            DownloadVoice = true;

            if (downMaxIndex > 0)
            {
                DownManager.instance.InitDown(
                  downFileList[downIndex].downUrl,
                  downFileList[downIndex].downFolder,
                  downFileList[downIndex].downFileName,
                  OnDown,
                  OnDownOneComplete
                  , false);
            }
        }
    }
    
    //点击买包
    public void CollectionsPackage()
    {
        // Closes the panel first, then opens the package popup whose ID follows the current
        // character: 0 → 17, 1 → 18, 2 → 19; other values open nothing.
        HideAndClose();
        //打开特典礼包
        if(curGirlID==0)
        {
            PackageManager.instance.ShowPopPackage(17);
        }
        if (curGirlID == 1)
        {
            PackageManager.instance.ShowPopPackage(18);
        }
        if (curGirlID == 2)
        {
            PackageManager.instance.ShowPopPackage(19);
        }
    }
    /// <summary>
    /// 转换Tab显示
    /// girlId:萝莉：0  御姐：1  女神：2
    /// </summary>
    /// <param name="girlId"></param>
    void TabReturn(int girlId)
    {
        // Only the chosen character's tab stays visible, and all three slide over one second to
        // local x −170, the middle slot that ClickReturn uses, so the chosen tab appears to move
        // to the centre.
        Tab_Loli.SetActive(girlId == 0 ? true : false);
        Tab_YuJie.SetActive(girlId == 1 ? true : false);
        Tab_NvShen.SetActive(girlId == 2 ? true : false);

        ReturnButton.SetActive(true);

        Tab_Loli.transform.DOLocalMove(new Vector3(-170, -6.4f, 0), 1f);
        Tab_YuJie.transform.DOLocalMove(new Vector3(-170, -6.4f, 0), 1f);
        Tab_NvShen.transform.DOLocalMove(new Vector3(-170, -6.4f, 0), 1f);

        // Empties the download queue; the category builder refills it afterwards.
        downFileList = new List<DownFile>();//下载列表
        downIndex = 0;
        downMaxIndex = 0;
    }

    //返回Tab
    public void ClickReturn()
    {
        // Lays the three tabs back out at x −270, −170 and −70, hides the return button and all
        // scroll views, and shows the category chooser again.
        Tab_Loli.SetActive(true);
        Tab_YuJie.SetActive(true);
        Tab_NvShen.SetActive(true);
        ReturnButton.SetActive(false);
        Tab_Loli.transform.localPosition = new Vector3(-270, -6.4f, 0);
        Tab_YuJie.transform.localPosition = new Vector3(-170, -6.4f, 0);
        Tab_NvShen.transform.localPosition = new Vector3(-70, -6.4f, 0);

        ChooseList.SetActive(true);
        ScrollView_Video.gameObject.SetActive(false);
        ScrollView_Photo.gameObject.SetActive(false);
        ScrollView_Voice.gameObject.SetActive(false);
    }

    //将Excel表中的数据生成前台展示用的数据
    void InitScrollView_Video(int girlID)
    {
        // Clears old children, then builds one prefab and one DownFile per video row in the
        // character's config, in config order.
        ToolFunc.RemoveAllChild(ScrollView_Video_Content.transform);
        prefab_VideoScript = null;
        List<PlayerZhenCangUIData> pzcud = InitData(girlID, 0);
        downMaxIndex = 0;
        if (prefab_VideoScript == null)
        {
            prefab_VideoScript = new Prefab_VideoScript[pzcud.Count];
            RectTransform rt = ScrollView_Video_Content.transform.GetComponent<RectTransform>();
            float sizeX = rt.sizeDelta.x;
            // Two items per row, rounded up, at 293 each: 5 videos → 3 rows → content height 879.
            int rowCount = pzcud.Count % 2 == 0 ? pzcud.Count / 2 : pzcud.Count / 2 + 1;
            float sizeY = 293 * rowCount;
            rt.sizeDelta = new Vector2(sizeX, sizeY);
            for (int i = 0; i < pzcud.Count; i++)
            {
                GameObject pface = Instantiate(Prefab_Video);

                prefab_VideoScript[i] = pface.GetComponent<Prefab_VideoScript>();
                ToolFunc.AddChild(pface.transform, ScrollView_Video_Content.transform);
                prefab_VideoScript[i].Init(pzcud[i], girlID);
                //按照id取的时候保存对应的信息 在图片加载完成消息中转换为PrefabScript
                DownFile _downFile = new DownFile();
                _downFile.downIndex = i;
                _downFile.downUrl = Config.downLoadURL;
                // Folder is "/" + url + "/" + stage and the file is the item name plus ".jpg",
                // e.g. url a, stage b, name c → /a/b/c.jpg.
                _downFile.downFolder = "/" + pzcud[i].url + "/" + pzcud[i].stage;
                _downFile.downFileName = pzcud[i].name + ".jpg";
                Debug.Log("下载文件名：" + _downFile.downFileName);
                downMaxIndex++;
                downFileList.Add(_downFile);
            }
        }
    }

    //将Excel表中的数据生成前台展示用的数据
    void InitScrollView_Photo(int girlID)
    {
        ToolFunc.RemoveAllChild(ScrollView_Photo_Content.transform);
        prefab_PhotoScript = null;
        List<PlayerZhenCangUIData> pzcud = InitData(girlID, 1);
        // downMaxIndex is not zeroed in this builder; ClickChooseList and TabReturn have already
        // zeroed it before this runs.
        if (prefab_PhotoScript == null)
        {
            Debug.Log("pzcud长度：" + pzcud.Count);
            prefab_PhotoScript = new Prefab_PhotoScript[pzcud.Count];
            RectTransform rt = ScrollView_Photo_Content.transform.GetComponent<RectTransform>();
            float sizeX = rt.sizeDelta.x;
            // Four items per row, rounded up, at 217 each: 9 photos → 3 rows → height 651.
            int rowCount = pzcud.Count % 4 == 0 ? pzcud.Count / 4 : pzcud.Count / 4 + 1;
            float sizeY = 217 * rowCount;
            rt.sizeDelta = new Vector2(sizeX, sizeY);
            for (int i = 0; i < pzcud.Count; i++)
            {
                GameObject pface = Instantiate(Prefab_Photo);
                prefab_PhotoScript[i] = pface.GetComponent<Prefab_PhotoScript>();
                ToolFunc.AddChild(pface.transform, ScrollView_Photo_Content.transform);
                prefab_PhotoScript[i].Init(pzcud[i], curGirlID);

                //按照id取的时候保存对应的信息 在图片加载完成消息中转换为PrefabScript
                DownFile _downFile = new DownFile();
                _downFile.downIndex = i;
                _downFile.downUrl = Config.downLoadURL;
                _downFile.downFolder = "/" + pzcud[i].url + "/" + pzcud[i].stage;
                _downFile.downFileName = pzcud[i].name + ".jpg";
                downMaxIndex++;
                downFileList.Add(_downFile);
            }
        }
    }

    //将Excel表中的数据生成前台展示用的数据
    void InitScrollView_Voice(int girlID)
    {
        ToolFunc.RemoveAllChild(ScrollView_Voice_Content.transform);
        prefab_VoiceScript = null;
        List<PlayerZhenCangUIData> pzcud = InitData(girlID, 2);
        downMaxIndex = 0;
        if (prefab_VoiceScript == null)
        {
            prefab_VoiceScript = new Prefab_VoiceScript[pzcud.Count];
            RectTransform rt = ScrollView_Voice_Content.transform.GetComponent<RectTransform>();
            float sizeX = rt.sizeDelta.x;
            // Two items per row at 355 each: 3 entries → 2 rows → height 710. Voice images are
            // fetched as .png instead of .jpg.
            int rowCount = pzcud.Count % 2 == 0 ? pzcud.Count / 2 : pzcud.Count / 2 + 1;
            float sizeY = 355 * rowCount;
            rt.sizeDelta = new Vector2(sizeX, sizeY);
            for (int i = 0; i < pzcud.Count; i++)
            {
                GameObject pface = Instantiate(Prefab_Voice);

                prefab_VoiceScript[i] = pface.GetComponent<Prefab_VoiceScript>();
                ToolFunc.AddChild(pface.transform, ScrollView_Voice_Content.transform);
                prefab_VoiceScript[i].Init(pzcud[i], girlID);
                //按照id取的时候保存对应的信息 在图片加载完成消息中转换为PrefabScript
                DownFile _downFile = new DownFile();
                _downFile.downIndex = i;
                _downFile.downUrl = Config.downLoadURL;
                _downFile.downFolder = "/" + pzcud[i].url + "/" + pzcud[i].stage;
                _downFile.downFileName = pzcud[i].name + ".png";
                downMaxIndex++;
                downFileList.Add(_downFile);
            }
        }
    }


    /// <summary>
    /// Picks the config table for the character (ZhenCangData0, 1 or 2) and passes the player's
    /// whole collection list, which GetDataByExcelAndServer filters by girlID. Returns null for any
    /// other girlID.
    /// </summary>
    List<PlayerZhenCangUIData> InitData(int girlID, int chooseId)//chooseId:  0代表视频  1代表相册  2代表语音
    {

        if (girlID == 0)
        {
            NewZhenCangData[] _newZhenCangData = GameInfoManager.ZhenCangData0;
            List<PlayerZhenCangItemData> _playerZhenCangData = PlayerManager.Instance.playerData.playerZhenCangItemDataList;

            List<PlayerZhenCangUIData> pzcud = GetDataByExcelAndServer(_newZhenCangData,_playerZhenCangData, girlID, chooseId);
            return pzcud;
        }
        else if (girlID == 1)
        {
            NewZhenCangData[] _newZhenCangData = GameInfoManager.ZhenCangData1;
            List<PlayerZhenCangItemData> _playerZhenCangData = PlayerManager.Instance.playerData.playerZhenCangItemDataList;

            List<PlayerZhenCangUIData> pzcud = GetDataByExcelAndServer(_newZhenCangData, _playerZhenCangData, girlID, chooseId);
            return pzcud;
        }
        else if (girlID == 2)
        {
            NewZhenCangData[] _newZhenCangData = GameInfoManager.ZhenCangData2;
            List<PlayerZhenCangItemData> _playerZhenCangData = PlayerManager.Instance.playerData.playerZhenCangItemDataList;

            List<PlayerZhenCangUIData> pzcud = GetDataByExcelAndServer(_newZhenCangData, _playerZhenCangData, girlID, chooseId);
            return pzcud;
        }
        return null;
    }

    //通过Excel和服务器获取内容
    List<PlayerZhenCangUIData> GetDataByExcelAndServer(NewZhenCangData[] newZhenCangData, List<PlayerZhenCangItemData> playerZhenCangData,int girlId, int chooseId)
    {
        List<PlayerZhenCangUIData> pzcud = new List<PlayerZhenCangUIData>();
        // Keeps only config rows whose type equals chooseId (0 video, 1 photo, 2 voice), copies
        // their fields and starts each as locked; a null or empty table yields an empty list.
        if (newZhenCangData != null && newZhenCangData.Length > 0)
        {
            for (int i = 0; i < newZhenCangData.Length; i++)
            {
                if (newZhenCangData[i].type == chooseId)
                {
                    PlayerZhenCangUIData zcud = new PlayerZhenCangUIData();
                    zcud.id = newZhenCangData[i].id;
                    zcud.type = newZhenCangData[i].type;
                    zcud.charm = newZhenCangData[i].charm;
                    zcud.knowledge = newZhenCangData[i].knowledge;
                    zcud.commerce = newZhenCangData[i].commerce;
                    zcud.text = newZhenCangData[i].text;
                    zcud.price = newZhenCangData[i].price;
                    zcud.name = newZhenCangData[i].name;
                    zcud.url = newZhenCangData[i].url;
                    zcud.stage = newZhenCangData[i].stage;
                    zcud.cover = newZhenCangData[i].cover;
                    zcud.cd = newZhenCangData[i].cd;
                    zcud.isLock = true;
                    pzcud.Add(zcud);
                }
            }
        }
        //获取服务器存储的珍藏内容
        if (playerZhenCangData != null && playerZhenCangData.Count >0)
        {
            // A row is unlocked when a player record has the same id and girlID with isBuy set; a
            // matching record with isBuy false locks it again, and when several records match, the
            // last one decides. Rows without any record stay locked.
            for (int i = 0; i < pzcud.Count; i++)
            {
                for (int j = 0; j < playerZhenCangData.Count; j++)
                {
                    if (pzcud[i].id == playerZhenCangData[j].id && girlId == playerZhenCangData[j].girlID)
                    {
                        //加载显示解锁的
                        pzcud[i].isLock = playerZhenCangData[j].isBuy ? false : true;
                    }
                }
            }
        }
        return pzcud;
    }

}

/// <summary>
/// Display row for one collectible: a copy of its config fields plus isLock, which stays true until
/// a matching player record marks the item bought.
/// </summary>
public class PlayerZhenCangUIData
{
    public int id;
    public int type;
    public int charm;
    public int knowledge;
    public int commerce;
    public string text;
    public int price;
    public string name;
    public string url;
    public string stage;
    public string cover;
    public string cd;
    public bool isLock;
}
