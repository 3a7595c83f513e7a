/*
 * Redeems a package code typed into an input field and applies its rewards to the player.
 * OnClick_Send stores the code and then takes one of two paths. With CommnSdk.syncPlayerInfo set,
 * it sends the user id and code through a sync command whose result runs the parameterless
 * OnBaseAdd. Otherwise it fetches the code's contents over HTTP, adds stamina, items and gift
 * packages to local player data, saves them with ChangePlayerInfo, and after a successful save
 * reports the code as used with a second request. The Tili, JingLi and Diamond fields carry the
 * granted amounts from addBase to the UI refresh in the save callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Pfb_packagecode : MonoBehaviour {

	public InputField inputFiled;

    /// <summary>
    /// Kept from OnClick_Send so the saveUsecode request sent after saving names the same code.
    /// </summary>
    string Code = string.Empty;
    /// <summary>
    /// Set only by addBase; OnBaseAdd(Header, string) refreshes only the displays whose amount is
    /// positive.
    /// </summary>
    int Tili;
    int JingLi;
    int Diamond;
	// Use this for initialization
	void Start () {
	
	}
    
    public void OnClick_Close() {
        this.gameObject.SetActive(false);
    }

    public void OnClick_Send() {
        string code = inputFiled.text;
        Code = code;
        if (CommnSdk.syncPlayerInfo) {
            PlayerManager pm = PlayerManager.Instance;
            pm.netCallback = OnBaseAdd;
            // The payload is the user id and code joined by '|', e.g. user 42 and code ABC give
            // "42|ABC"; netCallback is assigned before the request so it already points at
            // OnBaseAdd.
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.packagecode, Panel_Login.userId + "|" + Code, new DelegateGameNetCallBack(pm.updatePlayerInfo));
        } else {
            // The query carries the user id and the code exactly as typed.
            string newurl = Config.cpUrl + "/getPackageCodeInfo?userId=" + Panel_Login.userId + "&code=" + code;
            StartCoroutine(SendUrl(newurl));
        }
    }


    public IEnumerator SendUrl(string url) {
        // The loading indicator is hidden on every finished request, error or not, before the
        // result is examined.
        LoadingManager.instance.ShowLoading();
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(url)) {
            yield return www.Send();
            if (www.error != null) {
                LoadingManager.instance.HideLoading();
                Debug.Log(www.error);
            } else {
                LoadingManager.instance.HideLoading();
                // Any HTTP status other than 200 ends here with no message, and the panel stays
                // open.
                if (www.responseCode == 200) {
                    PackageCodeResult pr = JsonParser.ToObject<PackageCodeResult>(www.downloadHandler.text);
                    // The JSON body carries its own code: 200 means the code was accepted, and
                    // anything else shows the server's message.
                    if (pr.code != 200)
                    {
                        WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, pr.message);
                    }
                    else {
                        Debug.Log(www.downloadHandler.text);
                        

                        // Rewards are applied to local player data first and only then saved; the
                        // save callback OnBaseAdd(Header, string) drives everything after.
                        addBase(pr.tiLi, pr.jingLi, pr.diamond);
                        addItem(pr.itemData);
                        addPackage(pr.giftDataTable);
                        Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, new DelegateGameNetCallBack(OnBaseAdd));
                    }
                }
            }
        }
    }

    private void addBase(int tili, int jingli, int diamond) {
        Tili = tili;
        JingLi = jingli;
        Diamond = diamond;
        System.DateTime tempTime = DateTimeUtils.ConvertLongDateTime(PlayerManager.Instance.playerData.playerUpdateTime);
        // Stamina values are capped at 100 after adding: 95 plus a grant of 10 gives 105, stored
        // as 100. Diamonds have no cap.
        PlayerManager.Instance.playerData.tili += tili;
        if (PlayerManager.Instance.playerData.tili > 100) {
            PlayerManager.Instance.playerData.tili = 100;
        }
        // JingLi is added to the stamina field.
        PlayerManager.Instance.playerData.stamina += jingli;
        if (PlayerManager.Instance.playerData.stamina > 100) {
            PlayerManager.Instance.playerData.stamina = 100;
        }
        PlayerManager.Instance.playerData.diamond += diamond;
    }



    public IEnumerator SendUseSuccessUrl(string url) {
        LoadingManager.instance.ShowLoading();
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(url)) {
            yield return www.Send();
            if (www.error != null) {
                LoadingManager.instance.HideLoading();
                Debug.Log(www.error);
                // The panel closes after the usage report whether it fails or succeeds; the
                // success tip shows only on HTTP 200.
                WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0,"网络错误");
                OnClick_Close();
            } else {
                LoadingManager.instance.HideLoading();
                if (www.responseCode == 200) {
                    WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, "领取成功");
                }
                OnClick_Close();
            }
        }
    }


    /// <summary>
    /// Callback for the sync path: refreshes the stamina, tili and top-bar displays without
    /// checking the amounts, then closes the panel.
    /// </summary>
    private void OnBaseAdd()
    {
        Main.instance.panel_Game.StaminaUIUpdate();
        Main.instance.panel_newTask.InitTiLiUI();
        Main.instance.obj_topBar.ShowDiamondEffect(Diamond);
        Main.instance.obj_topBar.UpdateTopBar();
        OnClick_Close();
    }

    private void OnBaseAdd(Header header, string s)
    {
        // A zero header code reports the code as used even when response data is nonzero; only a
        // nonzero header code closes the panel at once with the server's text.
        if (header.code == 0)
        {
            ChangePlayerInfoResp response = JsonParser.ToObject<ChangePlayerInfoResp>(s);
            if (response.data == 0)
            {
                DateTimeUtils.instance.initDefaultDateTime(header.time);
                if (JingLi > 0)
                {
                    Main.instance.panel_Game.StaminaUIUpdate();
                }
                if (Tili > 0) {
                    Main.instance.panel_newTask.InitTiLiUI();
                }
                if (Diamond > 0) {
                    Main.instance.obj_topBar.ShowDiamondEffect(Diamond);
                }
                Main.instance.obj_topBar.UpdateTopBar();
            }
            //发送验证码成功
            StartCoroutine(SendUseSuccessUrl(Config.cpUrl + "/saveUsecode?userId=" + Panel_Login.userId + "&code=" + Code));
            
        }
        else {
            OnClick_Close();
            WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE_0, header.desc);
        }
    }



    /// <summary>
    /// Each count field maps to a fixed slot, six in GiftTehuiData (0 to 5) and five in GiftSmsData
    /// (0 to 4). The completion call repeats once per count, e.g. jjcz = 2 calls BuyTehuiComplete
    /// twice with slot 0. A null table or counts of zero add nothing.
    /// </summary>
    private void addPackage(GiftDataTable table) {
        if (table != null) {
            if (table.jjcz > 0) {
                NewGiftInfo _info = GameInfoManager.GiftTehuiData[0];
                for (int i = 0; i < table.jjcz; i++) {
                    ToolFunc.BuyTehuiComplete(_info);
                }
            }
            if (table.nmcz > 0) {
                NewGiftInfo _info = GameInfoManager.GiftTehuiData[1];
                for (int i = 0; i < table.nmcz; i++) {
                    ToolFunc.BuyTehuiComplete(_info);
                }
            }
            if (table.slcz > 0) {
                NewGiftInfo _info = GameInfoManager.GiftTehuiData[2];
                for (int i = 0; i < table.slcz; i++) {
                    ToolFunc.BuyTehuiComplete(_info);
                }
            }
            if (table.jjhh > 0) {
                NewGiftInfo _info = GameInfoManager.GiftTehuiData[3];
                for (int i = 0; i < table.jjhh; i++) {
                    ToolFunc.BuyTehuiComplete(_info);
                }
            }
            if (table.nmhh > 0) {
                NewGiftInfo _info = GameInfoManager.GiftTehuiData[4];
                for (int i = 0; i < table.nmhh; i++) {
                    ToolFunc.BuyTehuiComplete(_info);
                }
            }
            if (table.slhh > 0) {
                NewGiftInfo _info = GameInfoManager.GiftTehuiData[5];
                for (int i = 0; i < table.slhh; i++) {
                    ToolFunc.BuyTehuiComplete(_info);
                }
            }
            if (table.jjzc > 0) {
                NewGiftInfo _info = GameInfoManager.GiftSmsData[0];
                for (int i = 0; i < table.jjzc; i++) {
                    ToolFunc.BuySmsComplete(_info);
                }
            }
            if (table.nmzc > 0) {
                NewGiftInfo _info = GameInfoManager.GiftSmsData[1];
                for (int i = 0; i < table.nmzc; i++) {
                    ToolFunc.BuySmsComplete(_info);
                }
            }
            if (table.slzc > 0) {
                NewGiftInfo _info = GameInfoManager.GiftSmsData[2];
                for (int i = 0; i < table.slzc; i++) {
                    ToolFunc.BuySmsComplete(_info);
                }
            }
            if (table.bjlb > 0) {
                NewGiftInfo _info = GameInfoManager.GiftSmsData[3];
                for (int i = 0; i < table.bjlb; i++) {
                    ToolFunc.BuySmsComplete(_info);
                }
            }
            if (table.ljwc > 0) {
                NewGiftInfo _info = GameInfoManager.GiftSmsData[4];
                for (int i = 0; i < table.ljwc; i++) {
                    ToolFunc.BuySmsComplete(_info);
                }
            }
            // Every pass sets the same four values, so any positive sdtq count has the effect of
            // one: god_Package becomes 1, and charm, knowledge and commerce become 9999.
            if (table.sdtq > 0) {
                for (int i = 0; i < table.sdtq; i++)
                {
                    PlayerManager.Instance.playerData.god_Package = 1;
                    PlayerManager.Instance.playerData.charm = 9999;
                    PlayerManager.Instance.playerData.knowledge = 9999;
                    PlayerManager.Instance.playerData.commerce = 9999;
                }
            }
        }
    }

    /// <summary>
    /// Fifteen count fields map in order to ItemData slots 0 to 14. Each positive count is passed
    /// once to AddItem as the quantity, so counts of zero or below add nothing.
    /// </summary>
    private void addItem(ItemDataTable table)
    {
        if (table != null)
        {
            if (table.aixinzaocan > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[0], table.aixinzaocan);
            }
            if (table.gaogengxie > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[1], table.gaogengxie);
            }
            if (table.jingshengliaofa > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[2], table.jingshengliaofa);
            }
            if (table.manhua > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[3], table.manhua);
            }
            if (table.kouhong > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[4], table.kouhong);
            }
            if (table.xuxiang > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[5], table.xuxiang);
            }
            if (table.shuji > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[6], table.shuji);
            }
            if (table.biao > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[7], table.biao);
            }
            if (table.hufuping > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[8], table.hufuping);
            }
            if (table.wanou > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[9], table.wanou);
            }
            if (table.xianglian > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[10], table.xianglian);
            }
            if (table.zhongzi> 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[11], table.zhongzi);
            }
            if (table.shouban > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[12], table.shouban);
            }
            if (table.baobao > 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[13], table.baobao);
            }
            if (table.xinlixue> 0)
            {
                ToolFunc.AddItem(GameInfoManager.ItemData[14], table.xinlixue);
            }
        }
    }

}
