//玩家的杯赛状态, 0为离线 (见 CupContestInviteCard.stateNames)
public enum TEAM_STATUS
{
    IDLE = 1,
    IN_ROOM = 2,
    ENTER_COMBAT = 3,
    MATCH = 4,
}
