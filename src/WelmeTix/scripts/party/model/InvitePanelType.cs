/// <summary>
/// Identifies invite panel tabs, numbered one to three: party, friend, online.
/// </summary>
public enum InvitePanelType
{
    party = 1,
    friend = 2,
    online = 3,
}
