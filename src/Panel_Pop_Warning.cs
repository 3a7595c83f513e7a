/*
 * Shows a short warning popup: Awake caches the Animator and plays an intro state. ShowWarning
 * sets the text, widens the background to fit it and plays one of three type-specific animation
 * states. WarningCloseEvent then hides and destroys the popup's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Pop_Warning : MonoBehaviour
{
    public Image img_warningBg;
    public Text text_warning;

    private Animator anim_pop_warning;

    void Awake()
    {
        // The Animator must sit on this same GameObject; ShowWarning relies on this cached
        // reference.
        anim_pop_warning = transform.GetComponent<Animator>();
        anim_pop_warning.Play("PopWarningNew");
    }

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void ShowWarning(int type, string _warning)
    {
        text_warning.text = _warning;

        RectTransform rect_bg = img_warningBg.gameObject.GetComponent<RectTransform>();
        float y = rect_bg.sizeDelta.y;
        // Width grows by 30 per character plus 60 padding while the height is kept; for example, a
        // 10-character message gives 60 + 300 = 360.
        float x = 60 + text_warning.text.Length * 30;
        rect_bg.sizeDelta = new Vector2(x, y);
        // Only types 0, 1 and 2 start an animation; any other value updates the text and width but
        // plays no new state.
        switch (type)
        {
                case 0:
                    anim_pop_warning.Play("PopWarning0_On");
                    break;
                case 1:
                    anim_pop_warning.Play("PopWarning1_On");
                    break;
                case 2:
                    anim_pop_warning.Play("PopWarning2_On");
                    break;
        }
    }


    public void WarningCloseEvent()
    {
        // Hiding takes effect at once, and Destroy removes the object at the end of the frame.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

   
}
