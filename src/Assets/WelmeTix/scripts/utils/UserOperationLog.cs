/// <summary>
/// Defines five integer operation-log ids and a static Log entry point that takes one id.
/// </summary>
public class UserOperationLog
{
    public const int LOG_GUILD_SKILL = 1;
    public const int LOG_GUILD_BLESS = 2;
    public const int LOG_MALL = 3;
    public const int LOG_CLICK_MAINVIEW_ROLE_HEAD = 4;
    public const int LOG_CLICK_MAINVIEW_MOUNT_HEAD = 5;

    public static void Log(int id)
    {
    }
}
