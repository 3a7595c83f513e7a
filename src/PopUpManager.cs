/*
 * Owns the persistent confirmation pop-up. Init creates a host that survives scene loads. InitData
 * runs once a canvas tagged _UICanvas exists; it instantiates Panel_PopUp beneath that canvas and
 * starts it hidden. The two ShowPopUp overloads only forward to the panel's initPopUp, one with a
 * title and a free-video flag and one with just the tips text. Neither calls SetActive itself, and
 * both need InitData first.
 */
using UnityEngine;

public class PopUpManager : MonoBehaviour {

    public static PopUpManager instance;

    public Panel_PopUp popUp;

    public static void Init()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("PopUpManager");
            DontDestroyOnLoad(obj);

            instance = obj.AddComponent<PopUpManager>();
        }
    }

    void Awake () {
        instance = this;
    }

    public void InitData()
    {
        if (popUp == null)
        {
            Canvas[] canvass = GameObject.FindObjectsOfType<Canvas>();
            for (int i = 0; i < canvass.Length; i++)
            {
                if (canvass[i].tag.Equals("_UICanvas"))
                {
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Panel_PopUp"));
                    obj.transform.SetParent(canvass[i].transform, false);
                    popUp = obj.transform.GetComponent<Panel_PopUp>();
                    popUp.gameObject.SetActive(false);
                }
            }
        }
    }

    public void ShowPopUp(string _title, string _tips, Panel_PopUp.OnYes _onYes, Panel_PopUp.OnNo _onNo, bool _isFreeVideo)
    {
        popUp.initPopUp(_title, _tips, _onYes, _onNo, _isFreeVideo);
    }

    public void ShowPopUp(string _tips, Panel_PopUp.OnYes _onYes, Panel_PopUp.OnNo _onNo)
    {
        popUp.initPopUp(_tips, _onYes, _onNo);
    }
}
