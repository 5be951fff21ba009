/// <summary>
/// Lists the codes for why the network connection ended and turns a code into the message shown to
/// the player. The switch matches on numeric literals equal to the constants. Codes 4 and 6 share
/// one message, and 5, 100 and any unlisted code all fall through to the generic disconnect
/// message.
/// </summary>
public class NetBreakReason {
	public const int					SERVER_CLOSE				= 1;            // 服务器主动断开网络
	public const int					LOGIN_BY_SOMEONE_ELSE		= 2;			// 账号在其他地方重复登录
	public const int					MONITERING					= 3;			// 服务器在监控状态
	public const int					EXCEPTION					= 4;			// 账号异常
    public const int                    NET_CLOSE                   = 5;			// 网络中断
    public const int                    EXCEPTION1                  = 6;			// 账号少存在时间返回3003
    public const int                    DEL                         = 7;			// 角色被删除
    public const int                    FRONT_CLOSE                 = 100;	     // 前端主动断开网络

	public static string GetReasonTip(int reason)
    {
		switch(reason)
        {
		case 1:
			return "服务器断开，请重新登陆";
		case 2:
            return "您的账号在其它地方登录";
		case 3:
            return "您的账号已纳入防沉迷";
        case 4:
        case 6:
            return "您的账号存在异常，请联系GM";
        case 7:
            return "角色被删除";
		case 5: case 100:default:
			return "断开连接";
		}
	}
}
