/*
 * Spawns pfb_effect[effectType] at a random spot inside each of two rects, replacing the previous
 * effect in that rect. Each side repeats every 6 seconds, and the two sides are offset by 3
 * seconds. An effectType of -1 stops spawning.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_BgEffect : MonoBehaviour
{
    

    //0-icon
    public int bgType = 0;
    //effectType
    public int effectType = 0;

    public Image img_bg0;
    public Image img_bg1;
    public RectTransform rt_leftEffectBg;
    public RectTransform rt_rightEffectBg;

    public GameObject[] pfb_effect;

    private float time0 = 0f;
    private float time1 = 0f;

    // Use this for initialization
    void Start()
    {
        // time0 starts at 6, so the left side spawns on the first Update. time1 starts at 3, so
        // the right side spawns 3 seconds later, and after that the two sides alternate every 3
        // seconds.
        time0 = 6f;
        time1 = 3f;
    }

    // Update is called once per frame
    void Update()
    {
        if(effectType != -1)
        {
            time0 += Time.deltaTime;
            time1 += Time.deltaTime;

            if (time0 >= 6f)
            {
                time0 = 0f;
                CreateEffect(rt_leftEffectBg);
            }
            if (time1 >= 6f)
            {
                time1 = 0f;
                CreateEffect(rt_rightEffectBg);
            }
        }
    }

    void CreateEffect(RectTransform _rtPanel)
    {
        // Removes the previous effect so that, once destruction completes at the end of the frame,
        // each rect holds a single effect.
        for (int i = 0; i < _rtPanel.transform.childCount; i++)
        {
            GameObject delObj = _rtPanel.transform.GetChild(i).gameObject;
            Destroy(delObj);
        }

        GameObject childObj = GameObject.Instantiate(pfb_effect[effectType]);
        childObj.name = "_effect";
        // SetParent without false keeps the world transform, which is why the scale is reset to 1
        // below.
        childObj.transform.SetParent(_rtPanel);

        RectTransform rttmp = childObj.transform.GetComponent<RectTransform>();
        // The range is half the rect size on either side of its anchor: a width of 200 gives an x
        // between -100 and 100.
        float _x = Random.Range(-_rtPanel.sizeDelta.x / 2, _rtPanel.sizeDelta.x / 2);
        float _y = Random.Range(-_rtPanel.sizeDelta.y / 2, _rtPanel.sizeDelta.y / 2);
        rttmp.anchoredPosition = new Vector2(_x, _y);
      
        rttmp.localScale = new Vector3(1, 1, 1);
    }

}
