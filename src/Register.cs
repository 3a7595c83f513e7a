/// <summary>
/// 注册
/// </summary>
public class RegisterReq : Req
{
    public string username;
    public string password;
    public string macid;
    public string channel;
}

/// <summary>
/// 注册
/// </summary>
public class RegisterResp : Resp
{
    /// <summary>
    /// Plain string payload, unlike the fill-account response, which returns a full RegisterInfo.
    /// </summary>
    public string data;
}

/// <summary>
/// 填充账号
/// </summary>
public class FillAccountReq : Req
{
    /// <summary>
    /// Field names are userid, passwd and macaddr here, not the username, password and macid used
    /// by RegisterReq.
    /// </summary>
    public string userid;
    public string passwd;
    public string macaddr;
}

/// <summary>
/// 填充账号
/// </summary>
public class FillAccountResp : Resp
{
    public RegisterInfo data;
}

/// <summary>
/// 登录pp
/// </summary>
public class RegisterInfo
{
    public string userid;
    public string mac;
    public long accountid;
    /// <summary>
    /// Creation time is kept as the raw string from the server.
    /// </summary>
    public string creattime;
}
