using UnityEngine;

/// <summary>
/// Guide page of a task game. Its button calls the panel's ClickGuide, which hides the guide.
/// </summary>
public class TaskGuideScript : MonoBehaviour
{
    public GameObject guide1;

    public void ShowGuide1()
    {
        guide1.SetActive(true);
    }
}
