/*
 * Shows a pop-up warning by creating a new Panel_Pop_Warning prefab under this object on each call
 * and passing it the type and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour {

    public Text text_warning;

    void Awake() {

    }
	
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }

    public void ShowWarning(int type,string _warning)
    {
        GameObject panel_obj = GameObject.Instantiate(Resources.Load<GameObject>("Panel_Pop_Warning"));
        // Passing false keeps the prefab's local layout instead of its world position.
        panel_obj.transform.SetParent(transform, false);
        panel_obj.GetComponent<Panel_Pop_Warning>().ShowWarning(type, _warning);
    }
}
