/*
 * One numbered choice row: SetText stores the index and callback, and OnClick_Text hands the
 * stored index back to that callback if it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pfb_ChooseText : MonoBehaviour
{
    public delegate void OnClick(int _index);

    public Text text_num;
    public Text text_choose;
    public OnClick onClick;

    private int index;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetText(string _s,int _index,OnClick _onClick=null)
    {
        // The shown number is 1-based while the stored index stays 0-based: index 0 displays "1".
        text_num.text = string.Empty + (_index+1);
        text_choose.text = _s;
        index = _index;
        onClick = _onClick;
    }
    public void OnClick_Text()
    {
        Debug.Log("Pfb_ChooseText OnClick_Text : "+ index);
        if (onClick != null)
        {
            onClick(index);
        }
    }
}
