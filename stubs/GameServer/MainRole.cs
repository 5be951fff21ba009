// Stands in for the game server: the main role module (the rename in the role's info panel, the introduction).
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Session
    {
        const int ChangeNameCost = 500;   // diamonds after the first free rename (MainRoleChangeNameView.CHANGE_NAME_COST)
        const int MaxIntroduction = 90;

        bool HandleMainRole(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 10012: ChangeName(Serializer.Deserialize<cs_10012>(body).new_name ?? ""); return true;
                case 10013: if (inGame != null) Send(10013, new sc_10013 { change_times = inGame.NameChanges }); return true;
                case 10056: ChangeIntroduction(Serializer.Deserialize<cs_10056>(body).introduction ?? ""); return true;
                default: return false;
            }
        }

        // The client's rule (TemplateUtil.GetStringCount): 4-12, a character past ASCII counting two.
        static int NameLength(string name)
        {
            int count = 0;
            foreach (char c in name) count += c > 0x7f ? 2 : 1;
            return count;
        }

        // Whether the text holds a word of WordsFilterTemplate that the given type column (type1 others, type2 names) blocks.
        static bool Blocked(string text, string type)
        {
            foreach (Dictionary<string, string> row in Tables.Rows("WordsFilterTemplate").Values)
                if (row.Int(type) > 0 && text.Contains(row["blocking_words"])) return true;
            return false;
        }

        void ChangeName(string name)
        {
            sc_10012 sc = new sc_10012();
            int cost = inGame != null && inGame.NameChanges > 0 ? ChangeNameCost : 0;
            if (inGame == null) sc.result = 1;
            else if (NameLength(name) < 4 || NameLength(name) > 12) sc.result = 2;
            else if (Blocked(name, "type2")) sc.result = 3;
            else if (inGame.Values[PlayerInfoType.Diamond] < cost) sc.result = 4;
            else if (server.NameTaken(name)) sc.result = 5;
            else
            {
                inGame.NameChanges++;
                inGame.Info.nick_name = name;
                sc.new_name = name;
                if (cost > 0)
                {
                    inGame.Values[PlayerInfoType.Diamond] -= cost;
                    SendValues();
                }
            }
            Send(10012, sc);
        }

        void ChangeIntroduction(string text)
        {
            sc_10056 sc = new sc_10056();
            if (inGame == null) sc.result = 1;
            else if (Blocked(text, "type1")) sc.result = 2;
            else if (text.Length > MaxIntroduction) sc.result = 3;
            else
            {
                inGame.Introduction = text;
                sc.introduction = text;
            }
            Send(10056, sc);
        }
    }
}
