/*
 * Builds an outgoing request from a Req body and a Header filled from player, SDK and config
 * state.
 */
using UnityEngine;


public class RequestGameMsg
{
    public Header header;
    public Req body;

    public RequestGameMsg()
    {

    }
    public RequestGameMsg(int cmdId, Req req)
    {
        body = req;
        header = new Header();
        header.cmd = cmdId;
        // Without SelfInfo the uid is 0; the token is copied only when non-empty, otherwise
        // Header's empty default stays.
        if (PlayerManager.Instance.SelfInfo != null)
        {
            header.uid = PlayerManager.Instance.SelfInfo.id;
        }
        else
        {
            header.uid = 0;
        }

        if (PlayerManager.token != null && PlayerManager.token.Length > 0)
        {
            header.token = PlayerManager.token;
        }
        header.channel = CommnSdk.instance.channlType;
        // Millisecond gives only the 0–999 part of the current local time.
        header.time = System.DateTime.Now.Millisecond;
        header.version = Config.VERSION;
        header.type = 0;
        header.code = -1;
        header.desc = string.Empty;
    }
}
