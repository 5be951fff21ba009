/*
 * Fixed UI strings for connection states; ReconnectTip embeds a newline that splits it over two
 * lines.
 */
using UnityEngine;

public class LanguageConst
{
    public const string ReconnectTip = "网络异常\n建议确认网络通畅后重试";

    public const string Connecting = "连接中";
    public const string Reconnect = "重连";
    public const string Logout = "登出";

    public const string UpLoading = "上传中";
}
