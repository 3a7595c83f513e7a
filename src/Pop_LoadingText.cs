/*
 * Popup holding a text label; SetLoadingLabel writes the given text straight into it.
 */
using UnityEngine;
using UnityEngine.UI;
public class Pop_LoadingText : MonoBehaviour
{
    public Text label;

    void Start()
    {

    }

    public void ShowLoading()
    {
    }

    public void HideLoading()
    {
        
    }

    public void SetLoadingLabel(string text)
    {
        label.text = text;
    }

}
