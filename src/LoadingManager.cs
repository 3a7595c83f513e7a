/*
 * Owns the persistent loading overlay shown while network requests run. Init creates a host that
 * survives scene loads. InitData runs once a canvas tagged _UICanvas exists; it instantiates
 * Obj_Loading under that canvas and calls its initData. ShowLoading and HideLoading toggle the
 * pop_loading child, and both need InitData first, since loading is null until then.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {

    public static LoadingManager instance;

    public Obj_Loading loading;

    /// <summary>
    /// While true, HideLoading leaves the loading overlay up.
    /// </summary>
    public static bool NoHide = false;

    public static void Init()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("LoadingManager");
            DontDestroyOnLoad(obj);

            instance = obj.AddComponent<LoadingManager>();
        }
    }

    void Awake () {
        instance = this;
    }

    public void InitData()
    {
        if (loading == null)
        {
            Canvas[] canvases = GameObject.FindObjectsOfType<Canvas>();
            for (int i = 0; i < canvases.Length; i++)
            {
                if (canvases[i].tag.Equals("_UICanvas"))
                {
                    GameObject loadingObject = Instantiate(Resources.Load<GameObject>("Obj_Loading"));
                    loadingObject.transform.SetParent(canvases[i].transform, false);
                    loading = loadingObject.transform.GetComponent<Obj_Loading>();
                    loading.initData();
                }
            }
        }
    }

    public void ShowLoading()
    {
        loading.pop_loading.gameObject.SetActive(true);
        loading.pop_loading.ShowLoading();
    }

    public void HideLoading()
    {
        // With NoHide set, hide calls do nothing; the overlay stays up until NoHide is cleared and
        // HideLoading runs again.
        if (NoHide)
        {
            return;
        }
        loading.pop_loading.HideLoading();
        loading.pop_loading.gameObject.SetActive(false);
    }
}
