using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The little speech bubble on the task games. Right and wrong lines show for a moment; the
/// low-time line is asked for every frame but said once, until HideTimeLess.
/// </summary>
public class SmallDuiHuaControl : MonoBehaviour
{
    public GameObject obj_DuiHua;
    public Text text_DuiHua;

    private const float SHOW_TIME = 1.5f;
    private bool isTimeLess = false;

    public void ShowRight()
    {
        Say("太棒了！");
    }

    public void ShowWrong()
    {
        Say("不对哦，再想想~");
    }

    public void ShowTimeLess()
    {
        if (isTimeLess)
        {
            return;
        }
        isTimeLess = true;
        Say("时间快到了，加油！");
    }

    public void HideTimeLess()
    {
        if (!isTimeLess)
        {
            return;
        }
        isTimeLess = false;
        Hide();
    }

    void Say(string _text)
    {
        text_DuiHua.text = _text;
        obj_DuiHua.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", SHOW_TIME);
    }

    void Hide()
    {
        CancelInvoke("Hide");
        obj_DuiHua.SetActive(false);
    }
}
