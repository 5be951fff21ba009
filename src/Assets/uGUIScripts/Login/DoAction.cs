// 弹窗自动关闭的动作(AlertContainer.ShowAlert 的 autoCloseAlertTime)
public class DoAction
{
    public const int ACTION_NONE = 0;   //不自动关闭
}
