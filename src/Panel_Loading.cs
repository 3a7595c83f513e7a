/*
 * Loads one of three scenes asynchronously while a fill bar and percent text climb one percent per
 * frame toward the load's progress. Scene activation is held back until the display reaches 100.
 * initLoadingData picks the scene, stores the operation and starts the coroutine that reads it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Panel_Loading : MonoBehaviour
{
    public Text TextValue;
    public Image ImageLoadingBar;

    private AsyncOperation op;

    void Start()
    {
    }

    void Update()
    {

    }

    public void initLoadingData(int _sceneID)
    {
        setProgressValue(0);
        switch (_sceneID)
        {
            case 0:
                op = Application.LoadLevelAsync("Scene_Logo");
                break;
            case 1:
                op = Application.LoadLevelAsync("Scene_MainMenu");
                break;
            case 2:
                op = Application.LoadLevelAsync("Scene_Game");
                break;
        }
        StartCoroutine(LoadingScene());
    }

    private void setProgressValue(int value)
    {
        ImageLoadingBar.fillAmount = value / 100f;
        TextValue.text = value + "%";
    }

    IEnumerator LoadingScene()
    {
        int displayProgress = 0;
        int toProgress = 0;
        // With activation held, Unity's progress stops at 0.9, which is why the loop ends there
        // and not at 1.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            // Example: progress 0.45 gives 45, so the display climbs from its current value to 45,
            // one step per frame.
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                setProgressValue(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            setProgressValue(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
    }

}
