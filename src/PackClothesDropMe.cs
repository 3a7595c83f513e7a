using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Takes a dragged piece of clothing. The right one (named ReceiveName) is packed into its
/// outline, and the third right drop of a round starts the next round; a wrong one costs time.
/// </summary>
public class PackClothesDropMe : MonoBehaviour, IDropHandler
{
    public string ReceiveName;

    public void OnDrop(PointerEventData eventData)
    {
        Panel_TaskGame_PackClothes panel = Main.instance.panel_TaskGame_PackClothes;
        GameObject dragObj = eventData.pointerDrag;
        if (dragObj.name == ReceiveName)
        {
            GetComponent<Image>().sprite = dragObj.GetComponent<Image>().sprite;
            Destroy(dragObj);
            panel.PlayFX();
            panel.Count++;
            if (panel.Count == 3)
            {
                // Started on the panel: the new round destroys this outline.
                panel.StartCoroutine(panel.InitNewRound());
            }
        }
        else
        {
            panel.ShowWrongFX();
            panel.TimeSpend();
        }
    }
}
