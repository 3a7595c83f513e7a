/// <summary>
/// Empty request, and a reply holding one integer count each for mail, task, bag, achievement and
/// activity.
/// </summary>
public class RedPointReq : Req
{
}

public class RedPointResp : Resp
{
    public RedPointData data;
}

public class RedPointData
{
    public int mail;        //邮件
    public int task;        //任务
    public int bag;         //背包
    public int achievement; //成就
    public int activity;    //活动
}
