using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Takes a dragged vegetable. The right one (named ReceiveName) is laid on the board, and the
/// third right drop of a round starts the next round; a wrong one costs time.
/// </summary>
public class CutVegetableDropMe : MonoBehaviour, IDropHandler
{
    public string ReceiveName;

    public void OnDrop(PointerEventData eventData)
    {
        Panel_TaskGame_CutVegetable panel = Main.instance.panel_TaskGame_CutVegetable;
        GameObject dragObj = eventData.pointerDrag;
        if (dragObj.name == ReceiveName)
        {
            GetComponent<Image>().sprite = dragObj.GetComponent<Image>().sprite;
            Destroy(dragObj);
            panel.PlayFX();
            panel.Count++;
            if (panel.Count == 3)
            {
                // Started on the panel: the new round destroys this target.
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
