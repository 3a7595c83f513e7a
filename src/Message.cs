/*
 * Holds a text message together with a user id.
 */
using UnityEngine;


public class Message
{
    public long uid;
    public string msg;
}
