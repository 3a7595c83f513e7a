/*
 * Shows one bag item and lets the player use it. InitItemInfo stores the item and fills the row,
 * hiding the use button for type 1 items. OnClick either sends a use command to the server or uses
 * one unit locally. The local path decrements the count, removes the bag entry at zero and adds
 * the item's stat bonuses to the player. It then refreshes the bag and main menu and uploads the
 * player info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pfb_NewBagItem : MonoBehaviour {
    public Image image_itemIcon;
    public Text text_itemName;
    public Text text_itemNum;
    public Text text_itemInfo;
    public GameObject Button;
    private NewItemInfo curNewItemInfo;

    public void InitItemInfo(NewItemInfo nii) {
        curNewItemInfo = nii;
        Debug.Log("道具ID：" + nii.id);
        image_itemIcon.overrideSprite = ToolFunc.loadSprite(nii.icon);
        text_itemName.text = nii.name;
        text_itemNum.text = nii.count.ToString();
        text_itemInfo.text = nii.des;
        if (nii.type == 1) {
            Button.SetActive(false);
        } else {
            Button.SetActive(true);
        }
    }

    public void OnClick() {
        Debug.Log("当前道具名称：" + curNewItemInfo.id);
        if (CommnSdk.syncPlayerInfo) {
            PlayerManager.Instance.netCallback = OnUseItem;
            // The command carries the id and the current count joined by "|": id 7 with 3 left
            // sends "7|3".
            Messager.Instance.SyncPlayerInfo(SyncPlayerCmd.useItemaddvalue, curNewItemInfo.id + "|" + curNewItemInfo.count, PlayerManager.Instance.updatePlayerInfo);
        } else {
            if (curNewItemInfo.count > 0) {
                curNewItemInfo.count--;
                //更新背包
                ToolFunc.UpdatePlayerBagItemData(curNewItemInfo.id, curNewItemInfo.count);
                //判断数量为0则移除道具
                if (curNewItemInfo.count == 0) {
                    // Scans the whole bag and keeps the last entry with a matching id. If none
                    // matches, Remove gets the fresh object, which is not in the list.
                    PlayerBagItemData pd = new PlayerBagItemData();
                    List<PlayerBagItemData> tempList = PlayerManager.Instance.playerData.playerBag;
                    for (int i = 0; i < tempList.Count; i++) {
                        if (tempList[i].itemID == curNewItemInfo.id) {
                            pd = tempList[i];
                        }
                    }
                    PlayerManager.Instance.playerData.playerBag.Remove(pd);
                }
                //增加角色的数值
                PlayerManager.Instance.playerData.charm += curNewItemInfo.charm;
                PlayerManager.Instance.playerData.knowledge += curNewItemInfo.knowledge;
                PlayerManager.Instance.playerData.commerce += curNewItemInfo.commerce;

                Main.instance.UpdateTopBar();
                Main.instance.panel_newBag.Init();
                Main.instance.JudgeMainMenuVideo();

                //网络数据发送
                Messager.Instance.ChangePlayerInfo(PlayerManager.Instance.SelfInfo, null);
            }
        }
    }

    /// <summary>
    /// Runs after the sync-path use completes and repeats the local path's UI refreshes.
    /// </summary>
    private void OnUseItem() {
        Main.instance.UpdateTopBar();
        Main.instance.panel_newBag.Init();
        Main.instance.JudgeMainMenuVideo();
    }

}
