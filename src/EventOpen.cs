/*
 * Stores one OnOpen callback through SetOpenEvent and invokes it from Event_Open; with no callback
 * set, Event_Open does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventOpen : MonoBehaviour
{
    public OnOpen onOpen;

    void Start()
    {
    }

    void Update()
    {
    }
    public void SetOpenEvent(OnOpen _open)
    {
        onOpen = _open;
    }
    public void Event_Open()
    {
        

            if (onOpen != null)
            {
                onOpen();
            }
        
    }
    public delegate void OnOpen();
}
