//杯赛房间协议返回码, 对应 CupContestController.ShowSocketErrorMsg
public enum CupContestError
{
    SUCCESS = 0,
    USER_NO_ROOM = 1,//该玩家没有房间
    SELF_IS_ROOM_LEADER = 2,//自己已有房间
    PLAYER_NOT_EXIST = 5,//该玩家已不在房间
    USER_ALREAD_HAS_ROOM = 6,//玩家已加入其它房间
    MAX_NUMBER = 10,//房间已满
    CONTEST_EXTED = 13,//队伍已开始战斗
    ONE_KEY_CD = 18,//邀请cd中
}
