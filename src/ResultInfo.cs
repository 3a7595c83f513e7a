/*
 * Carries a command id, a status code and a Resp payload.
 */
using UnityEngine;


//发送回来的消息结构
public class ResultInfo {
    public int cmdid;
    public int status;
    public Resp data;
}
