/*
 * Shows which of three character buttons get a red-dot badge and routes the player from this
 * choice screen to the costume panel or back to the main menu. Init rebuilds the outfit table,
 * copies the player's saved purchase flags onto it by id, and then lights a character's badge when
 * at least one of her outfits meets the player's charm, knowledge and commerce stats but is not
 * yet bought. The three Click handlers each play the confirm sound and open the costume panel for
 * one ChooseType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel_Choose : MonoBehaviour
{    
    public Image imageRedPointGirl0;
    public Image imageRedPointGirl1;
    public Image imageRedPointGirl2;

    /// <summary>
    /// Hides this panel, then shows the main menu, resets its menu video and refreshes the top bar.
    /// </summary>
    public void OnClick_Back()
    {
        gameObject.SetActive(false);
		Main.instance.ShowPanelMainMenu();
		Main.instance.panel_newMainMenu.mainMenuMovieCtrl.InitVideoData();
		Main.instance.obj_topBar.UpdateTopBar();
    }

    public void Init()
    {
        // All badges start hidden so a badge from an earlier Init call does not linger; only the
        // loop below turns them back on.
        imageRedPointGirl0.gameObject.SetActive(false);
        imageRedPointGirl1.gameObject.SetActive(false);
        imageRedPointGirl2.gameObject.SetActive(false);

        int charm = PlayerManager.Instance.playerData.charm;
        int knowledge = PlayerManager.Instance.playerData.knowledge;
        int commerce = PlayerManager.Instance.playerData.commerce;

        //取得衣服数据
        NewClothesData[] clothesData = ToolFunc.InitClothesData();

        //更新玩家数据是否购买
        if(PlayerManager.Instance.playerData.playerClothesDataList==null)
        {
            // Stores an empty list on the player data itself, so the purchase merge below simply
            // finds no records.
            PlayerManager.Instance.playerData.playerClothesDataList = new List<PlayerClothesData>();
        }

        List<PlayerClothesData> playerClothesDataList = PlayerManager.Instance.playerData.playerClothesDataList;
        if(playerClothesDataList!=null)
        {
            if (playerClothesDataList.Count > 0)
            {
                // Each saved record overwrites isBuy on the outfit with the same id; if two
                // records share an indexId, the later one wins.
                for (int a = 0; a < playerClothesDataList.Count; a++)
                {
                    for (int b = 0; b < clothesData.Length; b++)
                    {
                        if (clothesData[b].id == playerClothesDataList[a].indexId)
                        {
                            clothesData[b].isBuy = playerClothesDataList[a].isBuy;
                        }
                    }
                }
            }
        }

        for(int i=0;i<clothesData.Length;i++)
        {
            // Every stat must reach the outfit's requirement: charm 50, knowledge 30 and commerce
            // 10 meet an outfit needing 40, 30 and 0, but not one needing 40, 31 and 0.
            if(charm>=clothesData[i].charm&&knowledge>=clothesData[i].knowledge&&commerce>=clothesData[i].commerce)
            {
                if(clothesData[i].isBuy==false)
                {
                    // A girl value other than 0, 1 or 2 lights no badge.
                    if(clothesData[i].girl==0)
                    {
                        imageRedPointGirl0.gameObject.SetActive(true);
                    }
                    if (clothesData[i].girl == 1)
                    {
                        imageRedPointGirl1.gameObject.SetActive(true);
                    }
                    if (clothesData[i].girl == 2)
                    {
                        imageRedPointGirl2.gameObject.SetActive(true);
                    }
                    Debug.Log("达到了属性值但没有购买过，显示红点,衣服ID：" + clothesData[i].id+"女孩ID："+clothesData[i].girl);
                }
            }
        }
    }


    public void ClickLuoLi()
    {
        Debug.Log("点击萝莉");
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
        Main.instance.ShowPanelCos(ChooseType.LuoLi);
    }

    public void ClickYuJie()
    {
        Debug.Log("点击御姐");
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
        Main.instance.ShowPanelCos(ChooseType.YuJie);
    }

    public void ClickNvShen()
    {
        Debug.Log("点击女神");
        SoundManager.instance.PlayNewAUD(SoundManager.AUD_CONFIRM, false);
        Main.instance.ShowPanelCos(ChooseType.NvShen);
    }
}
