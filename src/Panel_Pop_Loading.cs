/*
 * Holds a text label that SetLoadingLabel replaces; showing and hiding do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Pop_Loading : MonoBehaviour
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
