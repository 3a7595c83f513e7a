/*
 * Owns the gift-package pop-up and declares plain data holders for package-code results. Init
 * creates one persistent PackageManager object, and Awake points the static instance at whichever
 * component wakes. InitData loads the "Panel_Pop_Package" prefab from Resources, places it under
 * the canvas tagged "_UICanvas" and hides it. ShowPopPackage relies on InitData having set
 * pop_package first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftDataTable{
    public int id;
    public int jjcz;
    public int nmcz;
    public int slcz;
    public int jjhh;
    public int nmhh;
    public int slhh;
    public int jjzc;
    public int nmzc;
    public int slzc;
    public int ljwc;
    public int bjlb;
    public int sdtq;
}
public class ItemDataTable
{
    public int id;
    public int aixinzaocan;
    public int gaogengxie;
    public int jingshengliaofa;
    public int manhua;
    public int kouhong;
    public int xuxiang;
    public int shuji;
    public int biao;
    public int hufuping;
    public int wanou;
    public int xianglian;
    public int zhongzi;
    public int shouban;
    public int baobao;
    public int xinlixue;
}
public class PackageCodeResult
{
    public string message;
    public int code;
    public int jingLi;
    public int tiLi;
    public int diamond;
    public ItemDataTable itemData;
    public GiftDataTable giftDataTable;
}
public class PackageManager : MonoBehaviour {


    public static PackageManager instance;
    public static void Init()
    {
        // Creates the object only when no instance exists. AddComponent runs Awake, which assigns
        // the same component to instance as the next line does.
        if (instance == null)
        {
            GameObject go = new GameObject("PackageManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PackageManager>();
        }
    }

    public Panel_Pop_Package pop_package;

    //数据

    public void InitData()
    {
        // Runs only while pop_package is null. The loop does not stop at the first match, so if
        // several canvases carry the tag, each one gets a pop-up and pop_package keeps the last.
        if(pop_package == null)
        {
            Canvas[] allCanvas = GameObject.FindObjectsOfType<Canvas>();
            for(int i =0;i < allCanvas.Length;i ++)
            {
                if(allCanvas[i].tag.Equals("_UICanvas"))
                {
                    GameObject popupObj = Instantiate(Resources.Load<GameObject>("Panel_Pop_Package"));
                    Transform parentTransform = allCanvas[i].transform;
                    // Passing false keeps the prefab's local layout instead of its world position.
                    popupObj.transform.SetParent(parentTransform, false);
                    pop_package = popupObj.transform.GetComponent<Panel_Pop_Package>();
                    pop_package.gameObject.SetActive(false);
                }
            }
        }
       
    }
    void Awake()
    {
        instance = this;
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ShowPopPackage(int _packageIndex)
    {
        // Indexes 25, 26 and 27 show the tips object and every other index hides it. This is set
        // before the pop-up becomes active and before InitData fills it.
        if(_packageIndex == 25 || _packageIndex ==26 || _packageIndex == 27)
        {
            pop_package.tips.SetActive(true);
        }else
        {
            pop_package.tips.SetActive(false);
        }

        pop_package.gameObject.SetActive(true);

        Debug.Log("ShowPopPackage " + _packageIndex);

        pop_package.InitData(_packageIndex);

    }
}
