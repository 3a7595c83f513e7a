/// <summary>
/// 任务结算界面的布局类型
/// </summary>
public enum PanelYname
{
    New_Learn_Performance = 5,
}
