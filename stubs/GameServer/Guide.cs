// Stands in for the game server: the guide (tutorial) module (after login the training battles fought, sc_10014, and the
// last tutorial group completed, sc_10016; a group the client completes, cs_10016; the guide chest, cs_14015).
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Role
    {
        public int GuideGroup;     // the last tutorial group completed, 0 for none
    }

    public partial class Session
    {
        bool HandleGuide(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 10016:
                    inGame.GuideGroup = Serializer.Deserialize<cs_10016>(body).group_id;
                    Send(10016, new sc_10016 { ret = 0, group_id = inGame.GuideGroup });
                    return true;
                case 14015: GuideChest(); return true;
                default: return false;
            }
        }

        // Sent as the role enters, before sc_10003: the client's guide state is set before its town (MainView) first shows.
        void SendGuide()
        {
            Send(10014, new sc_10014 { guide_times = inGame.GuideTimes });
            Send(10016, new sc_10016 { ret = 0, group_id = inGame.GuideGroup });
        }

        // The guide chest: the awards the client shows for it (language GUIDE_CHEST_AWARD, [{item,num},...]) into the bag and values.
        void GuideChest()
        {
            string language = Path.Combine(Tables.Folder, "..", "..", "src", "StreamingAssets", "config", "language.txt");
            string awards = "";
            foreach (string line in File.ReadAllLines(language))
                if (line.StartsWith("GUIDE_CHEST_AWARD=")) awards = line.Substring("GUIDE_CHEST_AWARD=".Length);
            int[] pairs = new Dictionary<string, string> { { "awards", awards } }.Ints("awards");
            List<item_info> changed = new List<item_info>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                item_info item = inGame.Award(pairs[i], pairs[i + 1]);
                if (item != null && !changed.Contains(item)) changed.Add(item);
            }
            if (changed.Count > 0) SendItems(1, changed);
            SendValues();
        }
    }
}
