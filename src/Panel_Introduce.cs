using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

/// <summary>
/// Shows one of its child pages, chosen by index, and hides itself on tap. Children must be named
/// Obj_Intro_0 upward with no gaps.
/// </summary>
public class Panel_Introduce : MonoBehaviour {

    private GameObject[] obj_intro;
	// Use this for initialization
	void Awake () {
        int _childCount = transform.childCount;
        obj_intro = new GameObject[_childCount];
        for (int i = 0; i < obj_intro.Length; i++)
        {
            // Every child is assumed to follow the naming; a missing index makes Find return null
            // and this line throw.
            obj_intro[i] = transform.Find("Obj_Intro_" + i).gameObject;
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    public OnClick onClick;

    public void Init(int _index,OnClick _onClick)
    {
        CloseAll();
        onClick = _onClick;
        // Without a callback the panel stops taking raycasts, so taps pass through and it is never
        // closed by a tap; with one it takes them again.
        if (_onClick==null)
        {
            gameObject.GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            gameObject.GetComponent<Image>().raycastTarget = true;
        }
        // _index must be below the child count, or this throws.
        obj_intro[_index].SetActive(true);
    }

    private void CloseAll()
    {
        for (int i = 0; i < obj_intro.Length; i++)
        {
            obj_intro[i].SetActive(false);
        }
    }

    public void Event_PointerClick()
    {
        // Hidden before the callback runs, so the callback may show it again via Init.
        gameObject.SetActive(false);
        if (onClick != null)
        {
            onClick();
        }
    }

    public delegate void OnClick();
}
