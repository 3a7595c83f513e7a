using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the network coroutines for Messager, one request at a time in the order they were made:
/// the post, then the reply handling of the request, then the next one. So two saves in a row
/// reach the server in that order.
/// </summary>
public class NetManager : MonoBehaviour
{
    public static NetManager instance;
    readonly Queue<IEnumerator[]> queue = new Queue<IEnumerator[]>();
    bool running;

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
        queue.Enqueue(new[] { post, end });
        if (!running)
        {
            StartCoroutine(DoNet());
        }
    }

    IEnumerator DoNet()
    {
        running = true;
        while (queue.Count > 0)
        {
            IEnumerator[] net = queue.Dequeue();
            yield return StartCoroutine(net[0]);
            yield return StartCoroutine(net[1]);
        }
        running = false;
    }
}
