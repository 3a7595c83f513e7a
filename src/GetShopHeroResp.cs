/// <summary>
/// 商城角色
/// </summary>
public class GetShopHeroResp : Resp
{
}
