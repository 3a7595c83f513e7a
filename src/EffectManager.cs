/*
 * Keeps one persistent effects host with a coin-flight panel attached to the UI canvas. Init
 * creates a GameObject that survives scene loads and adds this component, and Awake points
 * instance at it. InitData must run once a canvas tagged _UICanvas exists and before ShowCoinMove
 * is called, because it instantiates Panel_Effect there and leaves it hidden.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

    public static EffectManager instance;

    public Panel_Effect effect;

    public static void Init()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("EffectManager");
            DontDestroyOnLoad(obj);

            instance = obj.AddComponent<EffectManager>();
        }
    }

    void Awake () {
        instance = this;
    }

    public void InitData()
    {
        if (effect == null)
        {
            Canvas[] canvass = GameObject.FindObjectsOfType<Canvas>();
            // If several canvases carry the tag, a panel is made under each of them and effect
            // keeps the last one.
            for (int i = 0; i < canvass.Length; i++)
            {
                if (canvass[i].tag.Equals("_UICanvas"))
                {
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Panel_Effect"));
                    obj.transform.SetParent(canvass[i].transform, false);
                    effect = obj.transform.GetComponent<Panel_Effect>();
                    effect.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The panel hides itself when the coins have landed, so it is shown again for every flight.
    /// </summary>
    public void ShowCoinMove(RectTransform _rtBegin, RectTransform _rtEnd, int _num)
    {
        effect.gameObject.SetActive(true);
        effect.ShowCoinMove(_rtBegin, _rtEnd, _num);
    }
}
