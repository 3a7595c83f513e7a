using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One picture on the reading board. Tapping it scores or costs time, and the panel rebuilds
/// the board either way.
/// </summary>
public class Prefab_ReadingItem : MonoBehaviour
{
    public Sprite[] sprite_Item;

    private ReadingItem item;

    public void Init(ReadingItem _item)
    {
        item = _item;
        GetComponent<Image>().sprite = sprite_Item[item.Type];
    }

    public void OnClick()
    {
        Main.instance.panel_TaskGame_Reading.InitTaskNewRound(item.RightClick);
    }
}
