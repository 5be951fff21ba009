// Stands in for the game server: the cup contest module (system 208). Rooms of up to four roles: create (cs_13001),
// join through an invite (cs_13007), leave (cs_13002), the leader's kick (cs_13004), each member told the room
// (sc_13003); invites of one role (cs_13005), of every free role (cs_13012) and of the world channel (cs_13014), the last
// two with cool-downs, pop up on the invited (sc_13006); the online list (cs_13900). The leader's match (cs_13010, its
// cancel cs_13011) pairs the room with another matching room, or after MatchSeconds with robots, and starts the cup
// battle: system 1, 4v4 on the map of the arena stage (ArenaStageTemplate), robots in the empty seats. Its end
// (CupEnd) pays a win as any battle's (a crown and a victory box) and moves the arena score by the stage's rule, and
// the stage with it; then each member has its room again (sc_13003).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ProtoBuf;
using pb;

namespace GameServer
{
    public class CupRoom
    {
        static long lastId;
        public readonly long Id = Interlocked.Increment(ref lastId);
        public readonly List<Role> Members = new List<Role>();   // the leader first
        public bool Matching;
        public Timer Match;                                       // the wait for another room, then robots
        public DateTime NextOneKey, NextWorld;                    // the invites' cool-downs

        public bool InBattle { get { return Members.Exists(m => m.Fight != null); } }
    }

    public partial class Role
    {
        public CupRoom Room;       // the cup contest room the role is in
    }

    public partial class Session
    {
        const int RoomSize = 4, MatchSeconds = 5, OneKeyCd = 10, WorldCd = 30;
        const int VictoryBoxItem = 13;   // ItemTemplate 13 胜利宝箱: the victory box in a cup battle's awards

        bool HandleCupContest(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 13001: CreateRoom(); return true;
                case 13002: Send(13002, new sc_13002 { ret = Leave(Serializer.Deserialize<cs_13002>(body).room_id) }); return true;
                case 13003:
                    long roomId = Serializer.Deserialize<cs_13003>(body).room_id;
                    Send(13003, inGame.Room != null && inGame.Room.Id == roomId ? RoomInfo(inGame.Room) : new sc_13003 { ret = 3, room_id = -1 });
                    return true;
                case 13004: Kick(Serializer.Deserialize<cs_13004>(body).user_id); return true;
                case 13005:
                    cs_13005 invite = Serializer.Deserialize<cs_13005>(body);
                    Invite(invite.room_id, invite.user_id);
                    return true;
                case 13007: Join(Serializer.Deserialize<cs_13007>(body).room_id); return true;
                case 13010: Match(Serializer.Deserialize<cs_13010>(body).room_id); return true;
                case 13011: CancelMatch(Serializer.Deserialize<cs_13011>(body).room_id); return true;
                case 13012: InviteAll(cmd, Serializer.Deserialize<cs_13012>(body).room_id); return true;
                case 13014: InviteAll(cmd, Serializer.Deserialize<cs_13014>(body).room_id); return true;
                case 13900: Onlines(); return true;
                default: return false;
            }
        }

        // A role already in a room is told which (2, the client asks for it); else a new room with the role as its leader.
        void CreateRoom()
        {
            if (inGame.Room != null) { Send(13001, new sc_13001 { ret = 2, room_id = inGame.Room.Id }); return; }
            if (!Opened(208)) { Send(13001, new sc_13001 { ret = 20 }); return; }
            CupRoom room = new CupRoom();
            room.Members.Add(inGame);
            inGame.Room = room;
            server.CupRooms[room.Id] = room;
            Send(13001, new sc_13001 { ret = 0, room_id = room.Id });
            ToMembers(room, 13003, RoomInfo(room));
        }

        public static sc_13003 RoomInfo(CupRoom room)
        {
            sc_13003 sc = new sc_13003 { ret = 0, room_id = room.Id };
            foreach (Role m in room.Members) sc.info.Add(Member(room, m));
            return sc;
        }

        static player_info Member(CupRoom room, Role m)
        {
            player_info p = new player_info { user_id = m.Info.user_id, user_name = m.Info.nick_name, guild_name = "", user_lv = m.Info.level, is_room_owner = m == room.Members[0], score = Score(m) };
            p.info_list.AddRange(m.Avatar);
            return p;
        }

        static int Score(Role role)
        {
            long score;
            role.Values.TryGetValue(PlayerInfoType.Score, out score);
            return (int)score;
        }

        void ToMembers(CupRoom room, int cmd, object message)
        {
            foreach (Role m in room.Members)
            {
                Session s;
                if (server.Online.TryGetValue(m.Info.user_id, out s)) s.Send(cmd, message);
            }
        }

        // Leaving (1 no room, 3 another room, 14 in battle): a match waiting is called off; the last one out closes the room.
        int Leave(long roomId)
        {
            CupRoom room = inGame.Room;
            int ret = room == null ? 1 : room.Id != roomId ? 3 : room.InBattle ? 14 : 0;
            if (ret != 0) return ret;
            StopMatch(room);
            room.Members.Remove(inGame);
            inGame.Room = null;
            if (room.Members.Count == 0) server.CupRooms.Remove(room.Id);
            else ToMembers(room, 13003, RoomInfo(room));
            return 0;
        }

        // The leader puts a member out (4 not the leader, 5 no such member, 12 matching, 14 in battle): the kicked get ret 5.
        void Kick(long userId)
        {
            CupRoom room = inGame.Room;
            Role kicked = room == null ? null : room.Members.Find(m => m.Info.user_id == userId && m != inGame);
            int ret = room == null ? 1 : room.Members[0] != inGame ? 4 : kicked == null ? 5 : room.Matching ? 12 : room.InBattle ? 14 : 0;
            sc_13004 sc = new sc_13004 { ret = ret };
            if (ret == 0)
            {
                sc.kicked_user = Member(room, kicked);
                room.Members.Remove(kicked);
                kicked.Room = null;
                Session s;
                if (server.Online.TryGetValue(userId, out s)) s.Send(13003, new sc_13003 { ret = 5, room_id = room.Id });
                ToMembers(room, 13003, RoomInfo(room));
            }
            Send(13004, sc);
        }

        // Whether the role of a session may be asked into the room: 0, or 7 in it, 6 in another, 9 in battle, 19 refuses
        // invites, 20 the cup contest not open to it, 10 the room full.
        int Invitable(Session s, CupRoom room)
        {
            Role r = s.inGame;
            if (r.Room == room) return 7;
            if (r.Room != null) return 6;
            if (r.Fight != null) return 9;
            if (r.RefuseCup == 1) return 19;
            if (!s.Opened(208)) return 20;
            return room.Members.Count >= RoomSize ? 10 : 0;
        }

        int RoomBusy(CupRoom room, long roomId)
        {
            return room == null ? 1 : room.Id != roomId ? 3 : room.Matching ? 12 : room.InBattle ? 14 : 0;
        }

        void Invite(long roomId, long userId)
        {
            CupRoom room = inGame.Room;
            Session target;
            server.Online.TryGetValue(userId, out target);
            int ret = RoomBusy(room, roomId);
            if (ret == 0) ret = target == null ? 8 : Invitable(target, room);
            if (ret == 0) target.Send(13006, new sc_13006 { room_id = room.Id, invitor_name = inGame.Info.nick_name });
            Send(13005, new sc_13005 { ret = ret, user_id = userId, state = target == null ? 0 : State(target.inGame) });
        }

        // The leader's invite of every free role in game (13012) or in its world sub-channel (13014), each with its
        // cool-down (18 and the seconds left; on success the whole cool-down).
        void InviteAll(int cmd, long roomId)
        {
            CupRoom room = inGame.Room;
            int ret = RoomBusy(room, roomId), cd = 0;
            if (ret == 0 && room.Members[0] != inGame) ret = 4;
            else if (ret == 0 && room.Members.Count >= RoomSize) ret = 10;
            if (ret == 0)
            {
                DateTime next = cmd == 13012 ? room.NextOneKey : room.NextWorld;
                cd = (int)Math.Ceiling((next - DateTime.Now).TotalSeconds);
                if (cd > 0) ret = 18;
            }
            if (ret == 0)
            {
                cd = cmd == 13012 ? OneKeyCd : WorldCd;
                if (cmd == 13012) room.NextOneKey = DateTime.Now.AddSeconds(cd);
                else room.NextWorld = DateTime.Now.AddSeconds(cd);
                foreach (Session s in server.Online.Values)
                    if (s != this && Invitable(s, room) == 0 && (cmd == 13012 || s.inGame.WorldChannel == inGame.WorldChannel))
                        s.Send(13006, new sc_13006 { room_id = room.Id, invitor_name = inGame.Info.nick_name });
            }
            if (cmd == 13012) Send(13012, new sc_13012 { ret = ret, remain_cd = Math.Max(cd, 0) });
            else Send(13014, new sc_13014 { ret = ret, remain_cd = Math.Max(cd, 0) });
        }

        // An accepted invite (11 no such room, 6 in a room, 9 in battle, 20 not open, 10 full, 12 matching, 13 in battle).
        void Join(long roomId)
        {
            CupRoom room;
            server.CupRooms.TryGetValue(roomId, out room);
            int ret = room == null ? 11 : inGame.Room != null ? 6 : inGame.Fight != null ? 9 : !Opened(208) ? 20
                : room.Members.Count >= RoomSize ? 10 : room.Matching ? 12 : room.InBattle ? 13 : 0;
            Send(13007, new sc_13007 { ret = ret, room_id = roomId });
            if (ret != 0) return;
            room.Members.Add(inGame);
            inGame.Room = room;
            ToMembers(room, 13003, RoomInfo(room));
        }

        // TEAM_STATUS of a role in game: 1 free, 2 in a room, 3 in battle, 4 matching.
        static int State(Role r)
        {
            return r.Fight != null ? 3 : r.Room == null ? 1 : r.Room.Matching ? 4 : 2;
        }

        void Onlines()
        {
            sc_13900 sc = new sc_13900();
            foreach (Session s in server.Online.Values)
            {
                if (s == this) continue;
                Role r = s.inGame;
                user_temp_info u = new user_temp_info { user_id = r.Info.user_id, name = r.Info.nick_name, level = r.Info.level, score = Score(r), cup_stage = s.ArenaStage(), state = State(r) };
                u.info_list.AddRange(r.Avatar);
                sc.users.Add(u);
            }
            Send(13900, sc);
        }

        // The leader's match (4 not the leader): every member sees the match panel; a room already matching is the
        // other side at once, else robots are after MatchSeconds.
        void Match(long roomId)
        {
            CupRoom room = inGame.Room;
            int ret = RoomBusy(room, roomId);
            if (ret == 0 && room.Members[0] != inGame) ret = 4;
            if (ret != 0) { Send(13010, new sc_13010 { ret = ret }); return; }
            room.Matching = true;
            ToMembers(room, 13010, new sc_13010 { ret = 0 });
            Console.WriteLine(inGame.Info.nick_name + "'s room " + room.Id + " matches");
            CupRoom other = null;
            foreach (CupRoom r in server.CupRooms.Values)
                if (r != room && r.Matching) other = r;
            if (other != null) StartCup(room, other);
            else room.Match = new Timer(_ => { lock (server.Sync) if (room.Matching) StartCup(room, null); }, null, MatchSeconds * 1000, Timeout.Infinite);
        }

        // The leader calls the match off (4 not the leader, 15 not matching): every member's match panel closes.
        void CancelMatch(long roomId)
        {
            CupRoom room = inGame.Room;
            int ret = room == null ? 1 : room.Id != roomId ? 3 : room.Members[0] != inGame ? 4 : !room.Matching ? 15 : 0;
            if (ret != 0) { Send(13011, new sc_13011 { ret = ret }); return; }
            StopMatch(room);
        }

        // A match called off: the members' match panels close (sc_13011).
        void StopMatch(CupRoom room)
        {
            if (room.Matching) ToMembers(room, 13011, new sc_13011 { ret = 0 });
            room.Matching = false;
            if (room.Match != null) room.Match.Dispose();
            room.Match = null;
        }

        // The cup battle of a matched room against another, or against robots, on the map of the role's arena stage.
        void StartCup(CupRoom room, CupRoom other)
        {
            foreach (CupRoom r in new[] { room, other })
            {
                if (r == null) continue;
                r.Matching = false;
                if (r.Match != null) r.Match.Dispose();
            }
            int map = Tables.Row("ArenaStageTemplate", ArenaStage()).Ints("map_id")[0];
            List<string> names = new List<string>();
            Fight.Start(server, 1, map, Team(room, 0, names), Team(other, RoomSize, names));
        }

        // A side of the cup battle: the room's members in game, and robots of the room's leader's level in the empty
        // seats, each in the default dress of a sex by chance (ids from firstId + 1 on, below any role's), named apart from
        // the names the battle has given already.
        List<Fight.Unit> Team(CupRoom room, int firstId, List<string> names)
        {
            List<Fight.Unit> team = new List<Fight.Unit>();
            if (room != null)
                foreach (Role m in room.Members)
                    if (server.Online.ContainsKey(m.Info.user_id)) team.Add(Fight.Player(m));
            int level = room == null ? inGame.Info.level : room.Members[0].Info.level;
            while (team.Count < RoomSize)
            {
                Role look = new Role();
                look.Info.sex = chance.Next(2);
                look.PutOnDefaultDress();
                Fight.Unit robot = Fight.Make(server.RandomName(look.Info.sex, names), level, 2, firstId + team.Count + 1);
                robot.Info.sex = look.Info.sex;
                robot.Info.model_list.AddRange(look.Avatar);
                team.Add(robot);
            }
            return team;
        }

        // The end of a cup battle for the role: the arena score moves by its stage's add_base_score or reduce_base_score
        // (not below 0; award 20) and the stage follows it (the highest ArenaStageTemplate row it reaches; the highest
        // stage reached only rises); a win pays as any battle's, each award in amount as the cup's result panel reads it,
        // a victory box shown by its item (none: the slots are full).
        public List<award_info> CupEnd(bool win)
        {
            Dictionary<string, string> stage = Tables.Row("ArenaStageTemplate", ArenaStage());
            int score = Score(inGame), change = win ? stage.Int("add_base_score") : -Math.Min(score, stage.Int("reduce_base_score"));
            inGame.Values[PlayerInfoType.Score] = score + change;
            int reached = 0;
            foreach (Dictionary<string, string> row in Tables.Rows("ArenaStageTemplate").Values)
                if (score + change >= row.Int("score")) reached = Math.Max(reached, row.Int("stage"));
            long highest;
            inGame.Values.TryGetValue(PlayerInfoType.historyMaxStage, out highest);
            inGame.Values[PlayerInfoType.stage] = reached;
            inGame.Values[PlayerInfoType.historyMaxStage] = Math.Max(highest, reached);
            List<award_info> awards = new List<award_info>();
            if (win)
            {
                int boxes = inGame.Boxes.FindAll(b => b.box_type == 3).Count;
                foreach (award_info award in Won(1)) awards.Add(new award_info { template_id = award.template_id, amount = award.add_amount });
                if (inGame.Boxes.FindAll(b => b.box_type == 3).Count > boxes) awards.Add(new award_info { template_id = VictoryBoxItem, amount = 1 });
            }
            else SendValues();
            awards.Add(new award_info { template_id = (int)PlayerInfoType.Score, amount = change });
            return awards;
        }
    }
}
