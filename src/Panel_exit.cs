/*
 * Exit confirmation dialog: confirming calls the Android bridge's exitGame, cancelling destroys
 * the dialog, and Awake stores the instance statically.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_exit : MonoBehaviour
{
    public static Panel_exit intsance = null;

    private void Awake()
    {
        intsance = this;
    }

    public void exitGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.raldabex.love.AndroidAPI");
        jc.CallStatic("exitGame");
    }

    public void cancel()
    {
        Destroy(gameObject);
    }
}
