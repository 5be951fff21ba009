/*
 * Keeps client state for a team room: room id, members with the owner sorted first, the owner, an
 * online list sorted by state, invite cooldowns and the last battle result. UpdateRoomInfo and
 * UpdateOnlines take server messages directly. The roomer setter counts in PlayerPrefs how often
 * the local player becomes owner, and for the first two times it schedules an invite tip 20
 * seconds ahead. GetBattleResultTeam splits battleResultData into the local player's camp or the
 * other camps and orders the result with resultPlayerCompare. The constructor and Reset both go
 * through Init; Reset also dispatches the close-view event.
 */
using UnityEngine;
using System.Collections.Generic;

internal class CupContestConst {
}

public class CupContestModel : EventDispatcher, Interface.Base.IModel
{
    public const string EVENT_CLOSE_CUP_CONTEST_VIEW = "EVENT_CLOSE_CUP_CONTEST_VIEW";//关闭天策界面
    public const string EVENT_OPEN_CUP_CONTEST_VIEW = "EVENT_OPEN_CUP_CONTEST_VIEW";// 打开天策界面
    public const string EVENT_OPEN_CUP_CONTEST_RESULT_DETAIL_PANEL = "EVENT_OPEN_CUP_CONTEST_RESULT_DETAIL_PANEL";
    public const string EVENT_CLOSE_CUP_CONTEST_RESULT_DETAIL_PANEL = "EVENT_CLOSE_CUP_CONTEST_RESULT_DETAIL_PANEL"; 
    public const string EVENT_OPEN_CUP_CONTEST_RESULT_VIEW = "EVENT_OPEN_CUP_CONTEST_RESULT_VIEW";
    public const string EVENT_CLOSE_CUP_CONTEST_RESULT_VIEW = "EVENT_CLOSE_CUP_CONTEST_RESULT_VIEW";
    public const string EVENT_OPEN_CUP_CONTEST_INVITE_PANEL = "EVENT_OPEN_CUP_CONTEST_INVITE_PANEL";
    public const string EVENT_CLOSE_CUP_CONTEST_INVITE_PANEL = "EVENT_CLOSE_CUP_CONTEST_INVITE_PANEL";
    public const string EVENT_OPEN_CUP_CONTEST_MATCH_TIP_PANEL = "EVENT_OPEN_CUP_CONTEST_MATCH_TIP_PANEL";
    public const string EVENT_CHANGE_INVITE_PANEL_TYPE = "EVENT_CHANGE_INVITE_PANEL_TYPE";//更改邀请窗口类型
    public const string EVENT_CUP_ROOM_INFO_UPDATE = "EVENT_CUP_ROOM_INFO_UPDATE";//roominfo更新事件
    public const string EVENT_CUP_REQUIRE_MATCH = "EVENT_CUP_REQUIRE_MATCH";//请求匹配
    public const string EVENT_CUP_REQUIRE_MATCH_SUCCESS = "EVENT_CUP_REQUIRE_MATCH_SUCCESS";//请求匹配成功
    public const string EVENT_CUP_REQUIRE_LEAVE = "EVENT_CUP_REQUIRE_LEAVE";//请求离开
    public const string EVENT_CUP_REQUIRE_CREATE_ROOM = "EVENT_CUP_REQUIRE_CREATE_ROOM";//请求创建房间
    public const string EVENT_CUP_REQUIRE_CANCLE_MATCH = "EVENT_CUP_REQUIRE_CANCLE_MATCH";//请求取消匹配
    public const string EVENT_CUP_CANCLE_MATCH_SUCCESS = "EVENT_CUP_CANCLE_MATCH_SUCCESS";//请求取消匹配成功
    public const string EVENT_CUP_CLICK_ON_PLAYER = "EVENT_CUP_CLICK_ON_PLAYER";
    public const string EVENT_CUP_CLICK_ON_DETAIL = "EVENT_CUP_CLICK_ON_DETAIL";
    public const string EVENT_CUP_CLICK_ON_TALK = "EVENT_CUP_CLICK_ON_TALK";
    public const string EVENT_CUP_CLICK_ON_FOLLOW = "EVENT_CUP_CLICK_ON_FOLLOW_";
    public const string EVENT_CUP_CLICK_ON_KEEP_OUT = "EVENT_CUP_CLICK_ON_KEEP_OUT"; 
    public const string EVENT_CUP_INVITE_PERSON = "EVENT_CUP_INVITE_PERSON"; //点击邀请一个人
    public const string EVENT_CUP_UPDATE_INVITE_PANEL_PERSON = "EVENT_CUP_UPDATE_INVITE_PANEL_PERSON";//邀请好友面板更新
    public const string EVENT_CUP_REQUIRE_INVITE_PANEL_ONLINES = "EVENT_CUP_REQUIRE_INVITE_PANEL_ONLINES";//请求邀请好友面板情况
    public const string EVENT_CUP_INVITE_ONE_KEY = "EVENT_CUP_INVITE_ONE_KEY";//一键邀请
    public const string EVENT_CUP_INVITE_WORLD = "EVENT_CUP_INVITE_WORLD";//世界广播
    public const string EVENT_CUP_UPDATE_ONLINES_STATE = "EVENT_CUP_UPDATE_ONLINES_STATE";//更改在线状态
     
    public System.Action battleEndCallBack;
    public pb.sc_11099 battleResultData;

    public int oneKeyCD = 0;
    public int worldInviteCD = 0;
    /// <summary>
    /// HasTeam and HasRoom both test roomID against the -1 sentinel.
    /// </summary>
    public bool HasTeam()
    {
        return roomID != -1;
    }
    /// <summary>
    /// -1 means no room; UpdateRoomInfo sets it and ClearRoom puts it back.
    /// </summary>
    public long roomID = -1;
    public List<pb.player_info> players = new List<pb.player_info>();
    public List<pb.user_temp_info> onlines = new List<pb.user_temp_info>();

    private pb.player_info mRoomer = null;
    private bool isToBeRoomer = false;

    /// <summary>
    /// A time on the realtimeSinceStartup clock at which the invite tip is due; -1 means no tip is
    /// pending.
    /// </summary>
    public float showInviteTipTime = -1;
    public pb.player_info roomer
    {
        get { return mRoomer; }
        // The counter changes only when the local player becomes owner and was not owner before. A
        // stored count of 0 or 1 schedules the tip, and the count is then increased; on the third
        // time the count read is 2, so there is no tip and 3 is stored.
        set {
            if (value != null && SelfPlayer.inst != null) {
                if (value.user_id == SelfPlayer.inst.id) {
                    if (mRoomer == null || mRoomer.user_id != SelfPlayer.inst.id) {
                        int times = PlayerPrefs.GetInt("TO_BE_ROOMER_TIMES");
                        if (times < 2) {
                            showInviteTipTime = Time.realtimeSinceStartup + 20;
                        }
                        PlayerPrefs.SetInt("TO_BE_ROOMER_TIMES", ++times);
                    }
                }
            }
            // Any other value (null, no local player, or another user) cancels a pending tip.
            if (value == null  || SelfPlayer.inst == null || value.user_id != SelfPlayer.inst.id) {
                showInviteTipTime = -1;
            }
            mRoomer = value;
        }
    }
    public void Reset()
    {
        Init();
        DispatchEvent(new CustomEvent(EVENT_CLOSE_CUP_CONTEST_VIEW));
    }

    public int Id
    {
        get { return 24; }
    }

    public CupContestModel()
    {
        Init();
    }


    /// <summary>
    /// Empties the online list and zeroes both cooldowns, then clears the room through ClearRoom.
    /// </summary>
    private void Init()
    {
        onlines = new List<pb.user_temp_info>();
        roomer = null;
        oneKeyCD = 0;
        worldInviteCD = 0;
        ClearRoom();
    }

    public void ClearRoom()
    {
        roomID = -1;
        players = new List<pb.player_info>();
        roomer = null;
    }

    /// <summary>
    /// The message's own list becomes players and is sorted in place. If no member is flagged as
    /// owner, roomer keeps its previous value.
    /// </summary>
    public void UpdateRoomInfo(pb.sc_13003 sc)
    {
        if (sc != null) {
            roomID = sc.room_id;
            players = sc.info;
            players.Sort(hostCompare);
            for (int i = 0; i < players.Count; i++) {
                if (players[i].is_room_owner) {
                    roomer = players[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sorts the owner first; two non-owners compare equal, and since List.Sort is not stable,
    /// their order can change on each sort.
    /// </summary>
    private int hostCompare(pb.player_info left,pb.player_info right) {
        if (left.is_room_owner)
            return -1;
        else if (right.is_room_owner)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// The message's list is kept and sorted in place; a null message leaves the old list.
    /// </summary>
    public void UpdateOnlines(pb.sc_13900 sc)
    {
        if (sc != null) {
            onlines = sc.users;
            onlines.Sort(OnlineCompare);
        }
    }

    /// <summary>
    /// Sets the state on every entry with this id but does not sort again, so the list can fall out
    /// of state order until the next UpdateOnlines.
    /// </summary>
    public void UpdateOnlinesState(long id,int state)
    {
        for (int i = 0; i < onlines.Count; i++)
            if (onlines[i].user_id == id)
                onlines[i].state = state;
    }

    /// <summary>
    /// Ranks ENTER_COMBAT, then MATCH, then IN_ROOM, then IDLE, with any other state last. For
    /// example, IDLE on the left against MATCH on the right returns 1, so the MATCH entry comes
    /// first.
    /// </summary>
    private int OnlineCompare(pb.user_temp_info left,pb.user_temp_info right)
    {
        if (left.state == ((int)TEAM_STATUS.ENTER_COMBAT) && right.state != ((int)TEAM_STATUS.ENTER_COMBAT)) return -1;
        else if (left.state != ((int)TEAM_STATUS.ENTER_COMBAT) && right.state == ((int)TEAM_STATUS.ENTER_COMBAT)) return 1;
        else if (left.state == ((int)TEAM_STATUS.MATCH) && right.state != ((int)TEAM_STATUS.MATCH)) return -1;
        else if (left.state != ((int)TEAM_STATUS.MATCH) && right.state == ((int)TEAM_STATUS.MATCH)) return 1;
        else if (left.state == ((int)TEAM_STATUS.IN_ROOM) && right.state != ((int)TEAM_STATUS.IN_ROOM)) return -1;
        else if (left.state != ((int)TEAM_STATUS.IN_ROOM) && right.state == ((int)TEAM_STATUS.IN_ROOM)) return 1;
        else if (left.state == ((int)TEAM_STATUS.IDLE) && right.state != ((int)TEAM_STATUS.IDLE)) return -1;
        else if (left.state != ((int)TEAM_STATUS.IDLE) && right.state == ((int)TEAM_STATUS.IDLE)) return 1;
        else return 0;
    }

    /// <summary>
    /// Reads the owner flags in players rather than the roomer field, and returns false when there
    /// is no local player.
    /// </summary>
    public bool IsSelfBeTheLeader()
    {
        if (SelfPlayer.inst != null) {
            for (int i = 0; i < players.Count; i++) {
                if (players[i].is_room_owner && players[i].user_id == SelfPlayer.inst.id)
                    return true;
            }
        }
        return false;
    }

    public bool HasRoom() {
        return roomID != -1;
    }

    /// <summary>
    /// Full means a room is set and it has at least 4 players.
    /// </summary>
    public bool IsRoomFull() {
        if (roomID == -1 || players == null || players.Count< 4)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Lower weight sorts first. The local player starts at 0 and others at int.MaxValue / 3
    /// (715827882), so self leads. Each title id of 1 or 2 subtracts 10000, more titles 1000, more
    /// kills 100, more hurt 10. For example, A with title 1 and 5 kills gives 715816882, and B with
    /// no titles and 8 kills gives 715827782, so A comes first. The start value keeps the final
    /// subtraction within int range.
    /// </summary>
    public int resultPlayerCompare(pb.fight_result left, pb.fight_result right) {
        int leftWeight = 0;
        int rightWeight = 0;
        if (SelfPlayer.inst!=null) {
            leftWeight = left.user_id == SelfPlayer.inst.id ? 0 : int.MaxValue / 3;
            rightWeight = right.user_id == SelfPlayer.inst.id ? 0 : int.MaxValue / 3;
        }

        int leftTitleNum = 0;
        int rightTitleNum = 0;
        if (left.title_id != null) {
            leftTitleNum = left.title_id.Count;
            for (int i = 0; i < left.title_id.Count; i++)
                if (left.title_id[i] == 1 || left.title_id[i] == 2)
                    leftWeight -= 10000;
        }
        if (right.title_id != null) {
            rightTitleNum = right.title_id.Count;
            for (int i = 0; i < right.title_id.Count; i++)
                if (right.title_id[i] == 1 || right.title_id[i] == 2)
                    rightWeight -= 10000;
        }
        if (leftTitleNum > rightTitleNum) leftWeight -= 1000;
        if (rightTitleNum > leftTitleNum) rightWeight -= 1000;
        if (left.kill_num > right.kill_num) leftWeight -= 100;
        if (right.kill_num > left.kill_num) rightWeight -= 100;
        if (left.hurt > right.hurt) leftWeight -= 10;
        if (right.hurt > left.hurt) rightWeight -= 10;
        return leftWeight - rightWeight;
    }

    /// <summary>
    /// Index 0 gives the local player's camp and 1 gives every other camp; any other index, a null
    /// result or no local player gives an empty list. If the local player is not in the results,
    /// the camp stays -1, so index 0 matches only camp -1.
    /// </summary>
    public List<pb.fight_result> GetBattleResultTeam(int index) {
        List<pb.fight_result> ret = new List<pb.fight_result>();
        if (battleResultData == null)
            return ret;

        List<pb.fight_result> players = battleResultData.end_result;

        if (index == 0) {
            if (SelfPlayer.inst != null) {
                int targetCampID = -1;
                for (int i = 0; i < players.Count; i++) {
                    if (players[i].user_id == SelfPlayer.inst.id) {
                        targetCampID = players[i].camp_id;
                    }
                }
                for (int i = 0; i < players.Count; i++) {
                    if (players[i].camp_id == targetCampID)
                        ret.Add(players[i]);
                }
            }
        }
        else if (index == 1) {
            if (SelfPlayer.inst != null) {
                int targetCampID = -1;
                for (int i = 0; i < players.Count; i++) {
                    if (players[i].user_id == SelfPlayer.inst.id) {
                        targetCampID = players[i].camp_id;
                    }
                }
                for (int i = 0; i < players.Count; i++) {
                    if (players[i].camp_id != targetCampID)
                        ret.Add(players[i]);
                }
            }
        }
        ret.Sort(resultPlayerCompare);
        return ret;
    }
}
