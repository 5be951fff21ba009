/// <summary>
/// Extends BaseChatInfo with subtype, player name, team id and name, socaityId, sociatyName, team
/// type and instance id.
/// </summary>
public class InvitionChatInfo : BaseChatInfo
{
    public int subType;
    public string playerName;
    public long teamId;
    public string teamName;
    public int socaityId;
    public string sociatyName;
    public int teamType;
    public int instanceId;
}
