/*
 * Holds one OnClose callback set by SetCloseEvent and calls it from Event_Close, doing nothing
 * while none is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventClose : MonoBehaviour
{
    public OnClose onClose;

    void Start()
    {
    }

    void Update()
    {
    }
    public void SetCloseEvent(OnClose _close)
    {
        onClose = _close;
    }
    public void Event_Close()
    {
        if (onClose != null)
        {
            onClose();

        }
    }
    public delegate void OnClose();
}
