/*
 * Shows a yes/no message popup whose closing runs through an Animator: closing sets the PopUpState
 * integer to 1, and Event_Close deactivates the object, though nothing in this class calls it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_PopUp : MonoBehaviour
{

  public OnYes onYes;
  public OnNo onNo;

  //Animator
  private Animator anim_popup;
  private void Awake()
  {
    //初始化Animator
    anim_popup = this.transform.GetComponent<Animator>();
    anim_popup.SetInteger("PopUpState", 0);
  }


  public Text text_title;
  public Text text_tisp;
  public Button button_close;
  public Button button_yes;
  public Button button_no;

  private void Start()
  {

  }

  private void Update()
  {

  }

  public delegate void OnYes();

  public delegate void OnNo();

  public void initPopUp(string _title, string _tisp, OnYes oy = null, OnNo on = null,bool isFreeVideo=false)
  {
    text_title.text = _title;
    text_tisp.text = _tisp;
    this.gameObject.SetActive(true);
    this.onYes = oy;
    this.onNo = on;
    button_yes.enabled = true;
    button_no.enabled = true;
    // Without the free-video flag only Yes shows, centred at x 0; with it, Yes and No sit side by
    // side at x −108 and 156.
    if (!isFreeVideo) {
      
      button_no.gameObject.SetActive(false);
      button_yes.transform.localPosition = new Vector3(0, -127, 0);
    } else {
      button_no.gameObject.SetActive(true);
      button_yes.transform.localPosition = new Vector3(-108, -127, 0);
      button_no.transform.localPosition = new Vector3(156, -127, 0);
    }
  }
  /// <summary>
  /// This overload leaves the title and button layout as the last call set them.
  /// </summary>
  public void initPopUp(string tisp, OnYes oy = null, OnNo on = null)
  {
    this.gameObject.SetActive(true);
    this.onYes = oy;
    this.onNo = on;
    button_yes.enabled = true;
    button_no.enabled = true;
    text_tisp.text = tisp;
  }

  /// <summary>
  /// No always starts the close animation; a set callback runs once, and its button stays disabled
  /// until the next initPopUp.
  /// </summary>
  public void OnClick_NO()
  {
    BtnClose();
    if (onNo != null) {
      button_no.enabled = false;
      onNo();
      onNo = null;
      BtnClose();
    } else {
      BtnClose();
    }

  }


  public void OnClick_OK()
  {
    // With no Yes callback the click does nothing and the popup stays open.
    if (onYes != null) {
      Debug.Log("OnClick_OK");
      button_yes.enabled = false;
      onYes();
      onYes = null;
      BtnClose();
    }

  }

  public void OnClick_Close()
  {
    BtnClose();
  }

  public void BtnClose()
  {
    anim_popup.SetInteger("PopUpState", 1);
  }
  public void Event_Open()
  {

  }

  public void Event_Close()
  {
    this.gameObject.SetActive(false);
  }
}
