/*
 * Holds one OnBig callback, replaced on each SetBigEvent call, and invokes it when Event_Big runs
 * and a callback is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventBig : MonoBehaviour
{  public OnBig onBig;

    void Start()
    {
    }

    void Update()
    {
    }
    public void SetBigEvent(OnBig _big)
    {
        onBig=_big;
    }
    public void Event_Big()
    {
           if (onBig != null)
        {
            onBig();

        }
    }
    public delegate void OnBig();
}
