/// <summary>
/// Integer message ids for server time, server open time, SYSTEM_BREATH and the big announcement.
/// </summary>
public class EnumSocket
{
    //服务器时间
    public const int SYSTEM_TIME = 10004;
    //服务器开服时间
    public const int SYSTEM_OPEN_SERVER_TIME = 10030;
    public const int SYSTEM_BREATH = 10999;

    //大公告
    public const int ANNOUNCEMENT = 15310;
}
