/// <summary>
/// Plain data holder for a party's id and name, plus its captain's id, career, sex, name and level.
/// </summary>
public class PartyInviteInfo {
    public int partyID;
    public string partyName;
    public long captainID;
    public int captainCareer;
    public int captainSex;
    public string captainName;
    public int captainLevel;
}
