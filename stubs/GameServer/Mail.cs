// Stands in for the game server: the mail module (each role's inbox: mails of the MailTemplate rows, read, their
// attachments claimed into the bag, expired mails deleted, and the mail red dot).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Role
    {
        static long lastMailId;

        // A mail of the MailTemplate id in the role's inbox, with its attachments (ItemTemplate id and amount) and the texts
        // the template's content takes; it expires the template's deadtime days after now (-1: never).
        public mail AddMail(int mailId, IEnumerable<award_info> items, params string[] content)
        {
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            int days = Tables.Row("MailTemplate", mailId).Int("deadtime");
            mail m = new mail { mail_uid = Interlocked.Increment(ref lastMailId), mail_id = mailId, message_title = "", create_time = now, deadtime = days > 0 ? now + days * 86400 : -1 };
            m.content.AddRange(content);
            m.items.AddRange(items);
            Mails.Add(m);
            return m;
        }

        // The welcome mail of a new role (MailTemplate 1), its attachment the stand-in's own: 5 强化石.
        public void AddWelcomeMail()
        {
            AddMail(1, new[] { new award_info { template_id = 30001, amount = 5 } });
        }
    }

    public partial class Session
    {
        bool HandleMail(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 14011: ClaimMails(Serializer.Deserialize<cs_14011>(body).mail_uid); return true;
                case 14013: ReadMails(Serializer.Deserialize<cs_14013>(body).mail_uid); return true;
                default: return false;
            }
        }

        // A mail to a role (other modules call this: rewards by mail); a role in game gets its inbox pushed at once.
        public void SendMail(Role role, int mailId, IEnumerable<award_info> items, params string[] content)
        {
            role.AddMail(mailId, items, content);
            Session online;
            if (server.Online.TryGetValue(role.Info.user_id, out online)) online.SendMails();
        }

        void ReadMails(List<long> uids)
        {
            sc_14013 sc = new sc_14013 { ret = 2 };   // 2 邮件不存在
            foreach (mail m in inGame.Mails)
                if (uids.Contains(m.mail_uid))
                {
                    m.read = 1;
                    sc.ret = 1;
                    sc.mail_uids.Add(m.mail_uid);
                }
            SendMails();
            Send(14013, sc);
        }

        // The attachments of each mail into the bag (a currency into the role's values); ret 1 when all were claimed, else
        // the last refusal: 2 no such mail, 3 no attachment (or claimed already), 5 expired (the mail is deleted then).
        void ClaimMails(List<long> uids)
        {
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            int ret = 1;
            bool values = false;
            List<item_info> got = new List<item_info>();
            foreach (long uid in uids)
            {
                mail m = inGame.Mails.Find(x => x.mail_uid == uid);
                if (m == null) ret = 2;
                else if (m.items.Count == 0 || m.is_receive == 1) ret = 3;
                else if (m.deadtime != -1 && m.deadtime <= now) ret = 5;
                else
                {
                    foreach (award_info a in m.items)
                    {
                        item_info item = inGame.Award(a.template_id, a.amount);
                        if (item == null) values = true;
                        else if (!got.Contains(item)) got.Add(item);
                    }
                    m.is_receive = 1;
                    m.read = 1;
                }
            }
            if (got.Count > 0) SendItems(1, got);
            if (values) SendValues();
            SendMails();
            Send(14011, new sc_14011 { ret = ret });
        }

        // The inbox: expired mails deleted (sc_14012), the rest (the client keeps them by mail_uid), and the red dot of
        // system 204 shown while a mail is unread or has an attachment not claimed.
        void SendMails()
        {
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (mail m in inGame.Mails.FindAll(x => x.deadtime != -1 && x.deadtime <= now))
            {
                inGame.Mails.Remove(m);
                Send(14012, new sc_14012 { ret = 1, mail_uid = m.mail_uid });
            }
            sc_14010 mails = new sc_14010();
            mails.mail_list.AddRange(inGame.Mails);
            Send(14010, mails);
            bool dot = inGame.Mails.Exists(x => x.read != 1 || x.items.Count > 0 && x.is_receive != 1);
            sc_10510 red = new sc_10510();
            red.sys_update_list.Add(new sys_update { sys_id = 204, sub_id = 1, visual = dot });
            Send(10510, red);
        }
    }
}
