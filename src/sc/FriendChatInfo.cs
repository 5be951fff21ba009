/// <summary>
/// Extends BaseChatInfo with name, icon, sociatyName, level, online flag and message count.
/// </summary>
public class FriendChatInfo : BaseChatInfo
{
    public string name;
    public int icon;
    public string sociatyName;
    public int level;
    public bool isOnline;
    public int msgCount;
}
