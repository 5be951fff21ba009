/*
 * Builds a team invitation record from a pb.sc_15311 message. The message's params list carries
 * typed string values, which Update parses into captain, room, member count, score and state
 * fields. A record counts as open only while its member count is between 1 and 3, and ChatModel
 * uses that test to add or drop invites.
 */
using pb;

public class TeamInviteInfo
{
    public const int TotMemberNumber = 4;

    public const int InviteID = 1;

    /// <summary>
    /// teamID is an alias for roomID, so matching by team means matching the type 2 param.
    /// </summary>
    public long teamID{
        get{ 
          return roomID;  
        }
    }

    public long captainID;

    public int captainCareer;

    public int captainSex;

    public string captainName;

    public string duplicateID;

    public int duplicateLowerLimitLevel;

    public int duplicateUpperLimitLevel;

    public int curMemberNumber;

    public int inviteState;

    public int score;

    public long roomID;

    public user_brief_chat sender;

    public TeamInviteInfo()
    {
        inviteState = InviteID;
    }

    /// <summary>
    /// Sets inviteState before Update, so a message with no type 5 param leaves it at 1.
    /// </summary>
    public TeamInviteInfo(sc_15311 sc)
    {
        inviteState = InviteID;
        Update(sc);
    }

    public void Update(sc_15311 sc)
    {
        // Messages with another invite_id leave every field untouched, and unknown param types are
        // skipped. System.Convert throws FormatException on non-numeric values.
        if (sc.invite_id == InviteID)
        {            
            for (int i = 0; i < sc.@params.Count; ++i)
            {
                param p = sc.@params[i];
                switch (p.type)
                {
                    case 1:
                        captainID = System.Convert.ToInt64(p.value);
                        break;
                    case 2:
                        roomID = System.Convert.ToInt64(p.value);
                        break;
                    case 3:
                        curMemberNumber = System.Convert.ToInt32(p.value);
                        break;

                    case 4:
                        score = System.Convert.ToInt32(p.value);
                        break;

                    case 5:
                        inviteState = System.Convert.ToInt32(p.value);
                        break;
                }
            }

            if (sc.user_send != null)
            {
                sender = sc.user_send;
            }
        }       
    }

    /// <summary>
    /// Example: 4 members, which equals TotMemberNumber, or 0 members give true, while 1 to 3 give
    /// false.
    /// </summary>
    public bool IsTeamMemberFullOrEmpty()
    {
        if (curMemberNumber >= TotMemberNumber || curMemberNumber == 0)
            return true;
        else
            return false;
    }

    public bool IsTeamLevelMeetCondition()
    {
        return true;
    }
}
