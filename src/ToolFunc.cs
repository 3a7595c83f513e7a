/*
 * Static helpers over the loaded tables in GameInfoManager and the save data in
 * PlayerManager.Instance. Lookups use Array.Find or List.Find and return the first match, or
 * default when nothing matches; the bag-list and clothes helpers hand out JSON copies so callers
 * can write to them without touching the tables. Level, story and SMS helpers pick one of three
 * per-girl tables, with index 0 or 1 choosing its own and any other value the third. Purchases and
 * gifts write straight into playerData and SelfInfo, and all four gift-completion methods end in
 * GiveGift, which adds the base rewards and then applies effects by gift id. The list-item UI
 * helpers share the static staticSR and canClick across every item set up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 工具函数：表格查询、关卡/剧情/短信、背包与购买、UI 辅助
/// </summary>
public static class ToolFunc
{
    /// <summary>
    /// Receives the index that was given to setScrollRectItem for the clicked item.
    /// </summary>
    public delegate void ScrollRectClick(int index);

    /** 当前接收拖动的滚动列表 */
    public static ScrollRect staticSR;
    /** 拖动中为 false */
    public static bool canClick = true;

    /// <summary>
    /// CreateName joins one entry from each array, giving 13 × 10 = 130 possible names; whole
    /// entries are picked, so two-character family names stay intact.
    /// </summary>
    static readonly string[] familyNames = { "李", "王", "张", "刘", "陈", "杨", "赵", "黄", "周", "吴", "林", "欧阳", "上官" };
    static readonly string[] givenNames = { "子轩", "浩然", "宇航", "俊杰", "明", "博文", "天佑", "一鸣", "思远", "晨" };

    #region 表格查询
    public static NewItemInfo searchNewItem(int id)
    {
        // getItemIcon and getItemName read a field of this result straight away, so they need an
        // id that exists in ItemData.
        return System.Array.Find(GameInfoManager.ItemData, item => item.id == id);
    }

    public static NewGiftInfo searchNewGift(int id)
    {
        return System.Array.Find(GameInfoManager.GiftData, gift => gift.id == id);
    }

    public static NewStoryVideoInfo searchStoryVideoIndex(int id)
    {
        return System.Array.Find(GameInfoManager.StoryVideoData, video => video.id == id);
    }

    public static NewStoryVideoInfo searchStoryVideoName(int name)
    {
        // The int is matched against the name string through ToString, so 105 finds a row named
        // "105" but not one named "0105".
        return System.Array.Find(GameInfoManager.StoryVideoData, video => video.name == name.ToString());
    }

    public static NewTouchVideoData searchTouchVideoIndex(int id)
    {
        return System.Array.Find(GameInfoManager.TouchVideoData, video => video.id == id);
    }

    public static PlayerBagItemData searchPlayerBagItem(int itemId)
    {
        // Searches the live save list, so the returned entry is the player's own object and
        // changing it changes the save.
        return PlayerManager.Instance.playerData.playerBag.Find(bag => bag.itemID == itemId);
    }

    // 旧版商店（台球）的物品表已不存在
    public static AllItemGoodsData searchGoods(int itemid)
    {
        return null;
    }

    public static AllItemCueData searchCue(int itemid)
    {
        return null;
    }

    public static int getGrade(int grade)
    {
        return grade;
    }

    public static string getItemIcon(int itemID)
    {
        return searchNewItem(itemID).icon;
    }

    public static string getItemName(int itemID)
    {
        return searchNewItem(itemID).name;
    }

    /// <summary>
    /// 背包里的道具：道具表行的副本，count 为背包数量
    /// </summary>
    public static List<NewItemInfo> getNewItemListByPlayerBagItemDataList(List<PlayerBagItemData> bag)
    {
        List<NewItemInfo> list = new List<NewItemInfo>();
        for (int i = 0; i < bag.Count; i++)
        {
            // The copy is needed because count is written next; setting count on the shared table
            // row would change every later lookup of that item.
            NewItemInfo item = Copy(searchNewItem(bag[i].itemID));
            item.count = bag[i].itemNum;
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// 商店礼包页：23、24 只在弹窗出售
    /// </summary>
    public static List<NewGiftInfo> getShowGiftPackageData()
    {
        // Keeps rows of type 2 and drops ids 23 and 24 even when they have that type; FindAll
        // returns a new list, so removing from it leaves GiftPackageData whole.
        return GameInfoManager.GiftPackageData.FindAll(gift => gift.type == 2 && gift.id != 23 && gift.id != 24);
    }

    /// <summary>
    /// 衣服表的副本（调用方会写入 isBuy）
    /// </summary>
    public static NewClothesData[] InitClothesData()
    {
        // ConvertAll builds a new array of copies, so writing isBuy on them leaves
        // GameInfoManager.ClothesData as loaded.
        return System.Array.ConvertAll(GameInfoManager.ClothesData, row => Copy(row));
    }

    public static NewIdleVideoData[] InitIdleVideoData()
    {
        // Unlike InitClothesData, this and the next two return the table arrays themselves, so
        // writes to their rows change the shared data.
        return GameInfoManager.IdleVideoData;
    }

    public static NewTouchVideoData[] InitTouchVideoData()
    {
        return GameInfoManager.TouchVideoData;
    }

    public static NewGameData[] InitGameData()
    {
        return GameInfoManager.GameData;
    }

    public static List<NewVideoDialogInfo> GetVideoDialogInfo(string dialog, int girlId)
    {
        // The table array is wrapped in a new list only to use FindAll; the result keeps table
        // order.
        return new List<NewVideoDialogInfo>(GameInfoManager.VideoDialogData).FindAll(d => d.videoName == dialog);
    }

    static T Copy<T>(T row)
    {
        // A JSON round trip builds a new object from the serialised fields, so it shares no
        // reference with the table row.
        return JsonParser.ToObject<T>(JsonParser.ToString(row));
    }
    #endregion

    #region 关卡 剧情 短信
    static NewLevelData[] LevelData(int girl)
    {
        // 0 and 1 pick their own tables and any other value, such as 2, 5 or -1, picks LevelData2;
        // SmsStages maps girls the same way, so the two stay aligned.
        return girl == 0 ? GameInfoManager.LevelData0 : girl == 1 ? GameInfoManager.LevelData1 : GameInfoManager.LevelData2;
    }

    static List<HPTree<SmsDataItem>[]> SmsStages(int girl)
    {
        return girl == 0 ? InitDataManager._smsData0 : girl == 1 ? InitDataManager._smsData1 : InitDataManager._smsData2;
    }

    /// <summary>
    /// 下一关视频之前的短信（即含此视频那一关的短信）是否已结束；没有短信（"-1"）算结束。
    /// 为 false 时该女孩之后的关卡不再解锁。
    /// </summary>
    public static bool GetPreviousSmsIsEndByVideoNameInLevelData(int girl, int video)
    {
        // Find returns the first level that uses this video; if two levels share a video, the
        // later ones are ignored.
        NewLevelData level = System.Array.Find(LevelData(girl), l => l.video == video);
        // A video found in no level counts as ended, e.g. video 999 that is absent from the table
        // gives true, as does a level whose sms is "-1".
        return level == null || level.sms == "-1" || level.smsIsEnd;
    }

    public static bool VideoNameIsHaveInLevelData(int girl, int videoName)
    {
        return System.Array.Exists(LevelData(girl), l => l.video == videoName);
    }

    public static string GetSmsNameByVideoName(string videoName, int girl)
    {
        // Compares the video number's text with videoName, so "7" matches video 7 but "07"
        // doesn't; no match gives "-1", the same value a level without SMS holds.
        NewLevelData level = System.Array.Find(LevelData(girl), l => l.video.ToString() == videoName);
        return level == null ? "-1" : level.sms;
    }

    /// <summary>
    /// end 是该女孩某关卡的视频时，剧情结束
    /// </summary>
    public static bool StoryVideoIsEnd(int girlId, string end)
    {
        // The "-1" test comes first, so int.Parse never sees it; any other non-numeric end makes
        // int.Parse throw FormatException.
        return end != "-1" && VideoNameIsHaveInLevelData(girlId, int.Parse(end));
    }

    /// <summary>
    /// 属性达到、视频已播放、短信未结束的第一关的短信章节名，没有则 "-1"
    /// </summary>
    public static string GetSmsStageNameByGirlSXAndVideoIsPlayed(int girl)
    {
        PlayerData pd = PlayerManager.Instance.playerData;
        // All six conditions must hold, and Find returns the first such level in table order, so
        // with two open stages the earlier one is returned.
        NewLevelData level = System.Array.Find(LevelData(girl), l => pd.charm >= l.charm && pd.knowledge >= l.knowledge && pd.commerce >= l.commerce
            && l.videoIsPlayed && l.sms != "-1" && !l.smsIsEnd);
        return level == null ? "-1" : level.sms;
    }

    public static int GetSmsIndex(int girl, string stage)
    {
        // Each entry of SmsStages is one stage's node array, found when any node with Data carries
        // that stage. FindIndex gives -1 when no stage matches, and GetSmsData(girl, -1) would
        // then throw, so check the index first.
        return SmsStages(girl).FindIndex(nodes => System.Array.Exists(nodes, n => n.Data != null && n.Data.stage == stage));
    }

    public static HPTree<SmsDataItem>[] GetSmsData(int girl, int stageIndex)
    {
        return SmsStages(girl)[stageIndex];
    }

    public static bool IsHaveSmsName(List<PlayerSmsData> list, string stage)
    {
        return list.Exists(sms => sms.smsStage == stage);
    }

    public static bool StringHaveLetter(string s, string letter)
    {
        return s.Contains(letter);
    }

    static DownFile StoryDownFile(NewStoryVideoInfo video, int index)
    {
        DownFile downFile = new DownFile();
        downFile.downIndex = index;
        downFile.downUrl = Config.downLoadURL;
        // For a video with url "story", stage "2" and name "105", the file is fetched from
        // Config.downLoadURL into folder "/story/2" as "105.mp4".
        downFile.downFolder = "/" + video.url + "/" + video.stage;
        downFile.downFileName = video.name + ".mp4";
        downFile.isDown = false;
        return downFile;
    }

    /// <summary>
    /// 沿 nextName 接着播放的视频
    /// </summary>
    public static List<DownFile> GetDownStoryVideoNext(int videoId)
    {
        List<DownFile> list = new List<DownFile>();
        NewStoryVideoInfo video = searchStoryVideoIndex(videoId);
        // The starting video isn't added; each step follows nextName. For 10 → 11 → 12, with 12's
        // nextName "-1", the list holds 11 at downIndex 0 and 12 at 1. The loop stops only at
        // "-1", so every chain must end there.
        while (video.nextName != "-1")
        {
            video = searchStoryVideoIndex(int.Parse(video.nextName));
            list.Add(StoryDownFile(video, list.Count));
        }
        return list;
    }

    /// <summary>
    /// 新手剧情视频 from 到 to - 1
    /// </summary>
    public static List<DownFile> GetGuideStoryVideoNext(int from, int to)
    {
        List<DownFile> list = new List<DownFile>();
        // to is exclusive: from 3 to 6 gives ids 3, 4 and 5 at downIndex 0, 1 and 2, and from ≥ to
        // gives an empty list.
        for (int id = from; id < to; id++)
        {
            list.Add(StoryDownFile(searchStoryVideoIndex(id), list.Count));
        }
        return list;
    }

    public static List<int> RemoveList(List<int> list, int value)
    {
        // Removes only the first occurrence of value and changes the caller's list; the same list
        // is returned.
        list.Remove(value);
        return list;
    }

    public static bool EqualList(List<PlayerVideoItemData> a, List<PlayerVideoItemData> b)
    {
        // Order matters: the lists are equal only when the entries at each index match on girlID,
        // videoName, isPlayed and State; other fields aren't compared.
        if (a.Count != b.Count)
        {
            return false;
        }
        for (int i = 0; i < a.Count; i++)
        {
            if (a[i].girlID != b[i].girlID || a[i].videoName != b[i].videoName || a[i].isPlayed != b[i].isPlayed || a[i].State != b[i].State)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 女孩单品礼包（25 + girl）未购买
    /// </summary>
    public static bool canShowSigle(int girl)
    {
        PlayerData pd = PlayerManager.Instance.playerData;
        // 0 means not bought; girls 0 and 1 read their own flag and any other value reads
        // si_nuo_sigle.
        return (girl == 0 ? pd.jia_jia_sigle : girl == 1 ? pd.na_mei_sigle : pd.si_nuo_sigle) == 0;
    }

    /// <summary>
    /// 未购买的女孩单品礼包的礼包号（25、26、27），Main 直接用它打开礼包弹窗
    /// </summary>
    public static List<int> GetNoBuySigleGirl()
    {
        List<int> list = new List<int>();
        for (int girl = 0; girl < 3; girl++)
        {
            if (canShowSigle(girl))
            {
                // Gift ids follow girl order, so an unbought girl 1 yields 26, the id that
                // GiveGift turns into na_mei_sigle.
                list.Add(25 + girl);
            }
        }
        return list;
    }
    #endregion

    #region 背包 购买
    static void AddBag(int itemId, int count)
    {
        // A missing entry is created with itemNum 0 and added to the save before the count is
        // added, so each id has one entry.
        PlayerBagItemData bag = searchPlayerBagItem(itemId);
        if (bag == null)
        {
            bag = new PlayerBagItemData();
            bag.itemID = itemId;
            PlayerManager.Instance.playerData.playerBag.Add(bag);
        }
        bag.itemNum += count;
    }

    public static void AddItem(NewItemInfo item, int count)
    {
        AddBag(item.id, count);
    }

    /// <summary>
    /// 金币购买道具，金币不足返回 false
    /// </summary>
    public static bool BuyItem(NewItemInfo item, int count)
    {
        PlayerInfo self = PlayerManager.Instance.SelfInfo;
        // The full cost is price × count: price 50 and count 3 need 150 coins, so with 149 the
        // method returns false and changes nothing.
        if (self.money < item.price * count)
        {
            return false;
        }
        self.money -= item.price * count;
        AddBag(item.id, count);
        return true;
    }

    public static void PlayerUseItem(int itemId)
    {
        PlayerBagItemData bag = searchPlayerBagItem(itemId);
        // The item must be in the bag, or bag is null here. An entry that reaches zero is removed,
        // so a use never leaves an empty entry behind.
        bag.itemNum--;
        if (bag.itemNum <= 0)
        {
            PlayerManager.Instance.playerData.playerBag.Remove(bag);
        }
    }

    public static void UpdatePlayerBagItemData(int itemId, int count)
    {
        // Sets rather than adds; the entry must already exist, and a count of 0 keeps the entry,
        // unlike PlayerUseItem.
        searchPlayerBagItem(itemId).itemNum = count;
    }

    public static void UpdateZhenCangData(int id, int girlId, bool isBuy)
    {
        List<PlayerZhenCangItemData> list = PlayerManager.Instance.playerData.playerZhenCangItemDataList;
        // Entries are keyed by the pair of id and girlID; the same id for another girl is a
        // separate entry.
        PlayerZhenCangItemData data = list.Find(d => d.id == id && d.girlID == girlId);
        if (data == null)
        {
            data = new PlayerZhenCangItemData();
            data.id = id;
            data.girlID = girlId;
            list.Add(data);
        }
        data.isBuy = isBuy;
    }

    /// <summary>
    /// 特惠（11-16）
    /// </summary>
    public static void BuyTehuiComplete(NewGiftInfo gift)
    {
        // The four Complete methods all just call GiveGift; the id ranges in their summaries
        // aren't checked here.
        GiveGift(gift);
    }

    /// <summary>
    /// 礼包（20-27）
    /// </summary>
    public static void BuyPakcageComplete(NewGiftInfo gift)
    {
        GiveGift(gift);
    }

    /// <summary>
    /// 常规礼包（珍藏特典 17-19 等，兑换码也用它发礼包）
    /// </summary>
    public static void BuySmsComplete(NewGiftInfo gift)
    {
        GiveGift(gift);
    }

    /// <summary>
    /// 全无限特权每日领取
    /// </summary>
    public static void GetPakcageComplete(NewGiftInfo gift)
    {
        GiveGift(gift);
    }

    /// <summary>
    /// 发放礼包：金币、钻石、属性、道具，再按礼包号：
    /// 17/18/19 佳佳/娜美/思诺珍藏特典（解锁她的全部珍藏），20/24 通关，21/23 全无限（体力精力补满，记为当天已领），
    /// 22 爽翻（属性全满），25/26/27 女孩单品
    /// </summary>
    static void GiveGift(NewGiftInfo gift)
    {
        PlayerData pd = PlayerManager.Instance.playerData;
        // Base rewards are added for every gift before the id-specific effects, so the cases below
        // can override them.
        PlayerManager.Instance.SelfInfo.money += gift.addCoin;
        pd.diamond += gift.addDiamond;
        pd.charm += gift.charm;
        pd.knowledge += gift.knowledge;
        pd.commerce += gift.commerce;
        // itemID and itemNum are parallel arrays: itemNum[i] is the count for itemID[i], so
        // itemNum must be at least as long as itemID.
        for (int i = 0; i < gift.itemID.Length; i++)
        {
            AddBag(gift.itemID[i], gift.itemNum[i]);
        }
        switch (gift.id)
        {
            case 17:
                pd.jia_jia_Collections = 1;
                UnlockZhenCang(GameInfoManager.ZhenCangData0, 0);
                break;
            case 18:
                pd.na_mei_Collections = 1;
                UnlockZhenCang(GameInfoManager.ZhenCangData1, 1);
                break;
            case 19:
                pd.si_nuo_Collections = 1;
                UnlockZhenCang(GameInfoManager.ZhenCangData2, 2);
                break;
            case 20:
            case 24:
                pd.finish_Package = 1;
                break;
            case 21:
            case 23:
                pd.nolimit_Package = 1;
                // Fills tili and stamina to 100 and stamps the time of this grant in
                // getNolimitPackageTime.
                pd.tili = 100;
                pd.stamina = 100;
                pd.getNolimitPackageTime = DateTimeUtils.getCurrentDateTimeLongStatic();
                break;
            case 22:
                pd.god_Package = 1;
                // These values replace, rather than add to, the totals raised above, so for id 22
                // the gift's own attribute amounts make no difference.
                pd.charm = 9999;
                pd.knowledge = 9999;
                pd.commerce = 9999;
                break;
            case 25:
                pd.jia_jia_sigle = 1;
                break;
            case 26:
                pd.na_mei_sigle = 1;
                break;
            case 27:
                pd.si_nuo_sigle = 1;
                break;
        }
    }

    static void UnlockZhenCang(NewZhenCangData[] zhenCang, int girlId)
    {
        for (int i = 0; i < zhenCang.Length; i++)
        {
            // Marks every entry of the given table as bought for girlId, creating any missing
            // ones.
            UpdateZhenCangData(zhenCang[i].id, girlId, true);
        }
    }
    #endregion

    #region UI
    public static void AddChild(Transform child, Transform parent)
    {
        // With worldPositionStays false the prefab's local values are kept; the next lines then
        // put the child at the parent's origin at scale one, whatever it had.
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
    }

    public static void RemoveAllChild(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount and each index
            // stay valid during the loop, and the children still count until then.
            Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    public static void ClearTransform(Transform parent)
    {
        RemoveAllChild(parent);
    }

    /// <summary>
    /// 列表项：拖动转给滚动列表，点击回调 index
    /// </summary>
    public static void setScrollRectItem(GameObject item, ScrollRect sr, int index, ScrollRectClick onClick)
    {
        // staticSR is shared: each call replaces it, so drags on any item already set up go to the
        // ScrollRect of the latest call.
        staticSR = sr;
        EventTrigger trigger = item.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = item.AddComponent<EventTrigger>();
        }
        // canClick is false from drag start to drag end, so click handlers can tell a drag from a
        // tap.
        AddTrigger(trigger, EventTriggerType.BeginDrag, data => { canClick = false; staticSR.OnBeginDrag((PointerEventData)data); });
        AddTrigger(trigger, EventTriggerType.Drag, data => staticSR.OnDrag((PointerEventData)data));
        AddTrigger(trigger, EventTriggerType.EndDrag, data => { staticSR.OnEndDrag((PointerEventData)data); canClick = true; });
        // This entry doesn't read canClick, so onClick runs on any click. Entries are appended, so
        // a second call on the same item adds a second set and onClick then runs twice.
        AddTrigger(trigger, EventTriggerType.PointerClick, data => onClick(index));
    }

    static void AddTrigger(EventTrigger trigger, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> action)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// 文字（如 "-5"）向上飘出后隐藏，再回调
    /// </summary>
    public static void FlyTo(Text text, TweenCallback onComplete = null)
    {
        Transform t = text.transform;
        Vector3 from = t.localPosition;
        text.gameObject.SetActive(true);
        t.DOLocalMove(from + new Vector3(0, 100, 0), 1f).OnComplete(() =>
        {
            text.gameObject.SetActive(false);
            // Resetting to the start position lets the text fly again from the same place.
            t.localPosition = from;
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    public static Sprite loadSprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }

    /// <summary>
    /// 显示第 priceType 个货币图标
    /// </summary>
    public static void addMoneyIcon(int priceType, GameObject holder)
    {
        for (int i = 0; i < holder.transform.childCount; i++)
        {
            // Only the child at index priceType stays active; an index out of range hides them
            // all.
            holder.transform.GetChild(i).gameObject.SetActive(i == priceType);
        }
    }

    /// <summary>
    /// 特效时长：所有粒子系统中 duration + startLifetime 的最大值
    /// </summary>
    public static float ParticleSystemLength(Transform transform)
    {
        float length = 0;
        foreach (ParticleSystem ps in transform.GetComponentsInChildren<ParticleSystem>())
        {
            // GetComponentsInChildren includes the object's own systems. A duration of 2 plus a
            // startLifetime of 1.5 gives 3.5; with no particle system the result is 0.
            length = Mathf.Max(length, ps.duration + ps.startLifetime);
        }
        return length;
    }
    #endregion

    public static string CreateName()
    {
        // Unity's int Random.Range excludes the upper bound, so every index from 0 to Length - 1
        // can be picked.
        return familyNames[Random.Range(0, familyNames.Length)] + givenNames[Random.Range(0, givenNames.Length)];
    }

    /// <summary>
    /// [min, max] 中 count 个不重复的随机数
    /// </summary>
    public static List<int> GetRandomNumberList(int min, int max, int count)
    {
        List<int> pool = new List<int>();
        for (int i = min; i <= max; i++)
        {
            pool.Add(i);
        }
        List<int> result = new List<int>();
        // Each pick removes the number from the pool, so none repeats; min 1, max 5 and count 3
        // might give 4, 1, 5. A count above the range size returns the whole range shuffled, and
        // max < min gives an empty list.
        for (int i = 0; i < count && pool.Count > 0; i++)
        {
            int k = Random.Range(0, pool.Count);
            result.Add(pool[k]);
            pool.RemoveAt(k);
        }
        return result;
    }

    public static int[] RandomArray(int min, int max, int count)
    {
        return GetRandomNumberList(min, max, count).ToArray();
    }
}
