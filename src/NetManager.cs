using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the network coroutines for Messager: the post, then the reply handling of the request.
/// </summary>
public class NetManager : MonoBehaviour
{
    public static NetManager instance;

    public static void Init()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("NetManager");
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<NetManager>();
        }
    }

    /// <summary>
    /// post runs to its end before end starts, so end sees the finished Net.
    /// </summary>
    public void StartNet(IEnumerator post, IEnumerator end)
    {
        StartCoroutine(DoNet(post, end));
    }

    IEnumerator DoNet(IEnumerator post, IEnumerator end)
    {
        yield return StartCoroutine(post);
        yield return StartCoroutine(end);
    }
}
