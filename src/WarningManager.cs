/*
 * Keeps one persistent WarningManager that forwards warnings to a Warning panel. Init creates the
 * manager if none exists, InitData attaches the Add_Warning prefab to the canvas tagged _UICanvas,
 * and ShowWarning hands each request to that panel. InitData must have found such a canvas first.
 */
using UnityEngine;

public class WarningManager : MonoBehaviour {

    public static WarningManager instance;

    public Warning warning;

    public static int WARNING_TYPE_0 = 0;
    public static int WARNING_TYPE_1 = 1;
    public static int WARNING_TYPE_2 = 2;
    public static class WARNING_TYPE { public const int NORMAL = 0; }

    public static bool NoHide = false;

    public static void Init()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("WarningManager");
            DontDestroyOnLoad(obj);
            
            instance = obj.AddComponent<WarningManager>();
        }
    }

	void Awake () {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitData()
    {
        // Unity's null check is also true once the panel has been destroyed, for example by a
        // scene change, so a later call builds it again.
        if (warning == null)
        {
            Canvas[] canvass = GameObject.FindObjectsOfType<Canvas>();
            for (int i = 0; i < canvass.Length; i++)
            {
                // If several canvases carry the tag, each one gets a panel and warning ends up
                // holding the last.
                if (canvass[i].tag.Equals("_UICanvas"))
                {
                    GameObject obj = Instantiate(Resources.Load<GameObject>("Add_Warning"));
                    obj.transform.SetParent(canvass[i].transform, false);
                    warning = obj.transform.GetComponent<Warning>();
                    warning.gameObject.SetActive(true);
                }
            }
        }
    }

    public void ShowWarning(int type,string _warning)
    {
        // This throws if InitData has not yet set warning.
        warning.ShowWarning(type,_warning);
    }
}
