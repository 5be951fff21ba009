// Stands in for the game server: the system module (the client's error-log upload, the announcements pushed to roles).
using System.Collections.Generic;
using System.IO;
using pb;

namespace GameServer
{
    public partial class Session
    {
        bool HandleSystem(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 10019: return true;   // the client's error log (LogHandler): taken quietly
                default: return false;
            }
        }

        // An announcement (AnnouncementTemplate id) to this role: one text for each entry of the template's contentType
        // (the client fills the template's {0}, {1}... with them), "" for those not given.
        public void Announce(int noticeId, params string[] texts)
        {
            Dictionary<string, string> row = Tables.Row("AnnouncementTemplate", noticeId);
            if (row == null) return;
            sc_15310 sc = new sc_15310 { notice_id = noticeId };
            int count = row.Ints("contentType").Length;
            for (int i = 0; i < count; i++) sc.content.Add(i < texts.Length ? texts[i] : "");
            Send(15310, sc);
        }
    }
}
