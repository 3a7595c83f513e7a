using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One board cell of the clean-room game. Tapping it scores or costs time, and the panel
/// rebuilds the board either way.
/// </summary>
public class Prefab_CleanRoomItem : MonoBehaviour
{
    public Sprite[] sprite_Item;

    private CleanRoomItem item;

    public void Init(CleanRoomItem _item)
    {
        item = _item;
        GetComponent<Image>().sprite = sprite_Item[item.Type];
    }

    public void OnClick()
    {
        Main.instance.panel_TaskGame_CleanRoom.InitTaskNewRound(item.RightClick);
    }
}
