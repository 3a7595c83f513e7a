/*
 * Login request with account, device, nickname, identity, name and phone fields, and a reply
 * carrying code, token and message. QuickLoginInfo holds only the token and message.
 */
using UnityEngine;

/// <summary>
/// 登陆
/// </summary>
public class QuickLoginReq : Req
{
    public string username;
    public string password;
    public string macid;
    public string nickname;
    public string identity;
    public string name;
    public string phone;
}

/// <summary>
/// 登陆
/// </summary>
public class QuickLoginResp : Resp
{
    public int code;
    public string token;
    public string msg;
}

/// <summary>
/// 登陆
/// </summary>
public class QuickLoginInfo
{
    public string token;
    public string msg;
}
