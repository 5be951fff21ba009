// Stands in for the game server: the chat module (the area and world sub-channels of ChatChannelAreaTemplate, lines
// relayed to every role in the sender's sub-channel, the sender included, and the voices of voice lines).
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Role
    {
        public string Region = "";                 // where the client says it is (cs_15001)
        public int AreaChannel;                    // the area sub-channel (channel 5), 0 until the client asks for one
        public int WorldChannel = 1;               // the world sub-channel (channel 6)
        public DateTime NextWorldLine;             // the world channel's interval (ChatChannelTemplate 6_1)
    }

    public partial class Session
    {
        const int ChannelCapacity = 50;   // roles in one sub-channel: at it the sub-channel is full (sc_15007 ret 7)

        bool HandleChat(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 15001: Region(Serializer.Deserialize<cs_15001>(body)); return true;
                case 15002: Talk(Serializer.Deserialize<cs_15002>(body)); return true;
                case 15005: Voice(Serializer.Deserialize<cs_15005>(body).voice_id); return true;
                case 15006: SubChannelStates(Serializer.Deserialize<cs_15006>(body).channel); return true;
                case 15007:
                    cs_15007 join = Serializer.Deserialize<cs_15007>(body);
                    Send(15007, new sc_15007 { ret = JoinSubChannel(join.channel, join.sub_channel, false) });
                    return true;
                case 15008:
                    cs_15008 place = Serializer.Deserialize<cs_15008>(body);
                    Send(15008, new sc_15008 { ret = JoinSubChannel(place.channel, place.sub_channel, true), channel = place.channel, sub_channel = place.sub_channel });
                    return true;
                default: return false;
            }
        }

        // The role's sub-channels: an area of 0 makes the client ask for its default one (cs_15008).
        void Region(cs_15001 cs)
        {
            inGame.Region = cs.real_region ?? "";
            Send(15001, new sc_15001 { region_sub_channel = inGame.AreaChannel, public_sub_channel = inGame.WorldChannel });
        }

        // The role in a sub-channel of the area (5) or world (6) channel: 0 ok, 4 no such sub-channel, 6 already in it, 7 full.
        int JoinSubChannel(int channel, int subChannel, bool placing)
        {
            if (channel != 5 && channel != 6 || Tables.Row("ChatChannelAreaTemplate", channel + "_" + subChannel) == null) return 4;
            if (SubChannelOf(inGame, channel) == subChannel) return placing ? 0 : 6;
            if (Members(channel, subChannel).Count >= ChannelCapacity) return 7;
            if (channel == 5) inGame.AreaChannel = subChannel;
            else inGame.WorldChannel = subChannel;
            return 0;
        }

        static int SubChannelOf(Role role, int channel)
        {
            return channel == 5 ? role.AreaChannel : role.WorldChannel;
        }

        // The sessions of the roles in game in a sub-channel.
        List<Session> Members(int channel, int subChannel)
        {
            List<Session> members = new List<Session>();
            foreach (Session s in server.Online.Values)
                if (SubChannelOf(s.inGame, channel) == subChannel) members.Add(s);
            return members;
        }

        // How full each sub-channel of the channel is: 1 full, 2 busy, 3 lively, 4 idle (the chooser's icons).
        void SubChannelStates(int channel)
        {
            sc_15006 sc = new sc_15006 { channel = channel };
            foreach (Dictionary<string, string> row in Tables.Rows("ChatChannelAreaTemplate").Values)
            {
                if (row.Int("channel_id") != channel) continue;
                int count = Members(channel, row.Int("channel_category_id")).Count;
                int state = count >= ChannelCapacity ? 1 : count >= ChannelCapacity / 2 ? 2 : count > 0 ? 3 : 4;
                sc.state.Add(new sub_channel_state { sub_channel = row.Int("channel_category_id"), state = state });
            }
            Send(15006, sc);
        }

        // A line: 1 ok, 2 too soon, 4 wrong parameters (a channel the role may not talk in: only area and world lines are
        // relayed, to every role in the sender's sub-channel).
        void Talk(cs_15002 cs)
        {
            Dictionary<string, string> rule = Tables.Row("ChatChannelTemplate", cs.channel + "_1");
            int ret = 1;
            if (cs.channel != 5 && cs.channel != 6 || inGame.Info.level < rule.Int("level")) ret = 4;
            else if (cs.channel == 6 && DateTime.Now < inGame.NextWorldLine) ret = 2;
            Send(15002, new sc_15002 { ret = ret });
            if (ret != 1) return;
            if (cs.channel == 6) inGame.NextWorldLine = DateTime.Now.AddSeconds(rule.Int("intervals"));

            chat line = new chat { channel = cs.channel, type = cs.type, user_send = new user_brief_chat
            {
                user_id = inGame.Info.user_id, user_name = inGame.Info.nick_name, level = inGame.Info.level, sex = inGame.Info.sex, real_region = inGame.Region
            } };
            line.user_send.info_list.AddRange(inGame.Avatar);
            line.content.AddRange(cs.texts);
            if (cs.type == 2)
            {
                server.Voices.Add(cs.voice ?? new byte[0]);
                line.voice_id = server.Voices.Count;
                line.voice_time = cs.voice_time;
            }
            sc_15004 sc = new sc_15004();
            sc.msg.Add(line);
            foreach (Session s in Members(cs.channel, SubChannelOf(inGame, cs.channel))) s.Send(15004, sc);
        }

        // A voice line's recording: 1 with the data, 2 no such voice.
        void Voice(int voiceId)
        {
            if (voiceId < 1 || voiceId > server.Voices.Count) Send(15005, new sc_15005 { ret = 2, voice_id = voiceId });
            else Send(15005, new sc_15005 { ret = 1, voice_id = voiceId, voice = server.Voices[voiceId - 1] });
        }
    }
}
