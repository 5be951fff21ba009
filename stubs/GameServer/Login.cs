// Stands in for the game server: the login module (accounts, roles, entering the game).
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Session
    {
        /// <summary>
        /// Dispatches the login module's commands and returns false for any other command, so the
        /// session can offer it to the next module. Login accepts a non-empty name unless signs
        /// were issued for it and this sign is not among them. It then finds or creates the account
        /// and lists its roles. CreateRole and SelectRole need that account. EnterGame does nothing
        /// until a role is selected; it then registers this session in Online and pushes the role's
        /// state.
        /// </summary>
        bool HandleLogin(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 10001: Login(Serializer.Deserialize<cs_10001>(body)); return true;
                case 10002: CreateRole(Serializer.Deserialize<cs_10002>(body)); return true;
                case 10003: EnterGame(); return true;
                case 10004: SystemInfo(); return true;
                case 10009: PlayerInfo(); return true;
                case 10057: Send(10057, new sc_10057 { nick_name = server.RandomName(Serializer.Deserialize<cs_10057>(body).sex) }); return true;
                case 10058: SelectRole(Serializer.Deserialize<cs_10058>(body).user_id); return true;
                case 10059: DeleteRole(Serializer.Deserialize<cs_10059>(body).user_id); return true;
                default: return false;
            }
        }

        void Login(cs_10001 cs)
        {
            string name = string.IsNullOrEmpty(cs.suid) ? cs.account_name : cs.suid;
            HashSet<string> signs;
            sc_10001 sc = new sc_10001();
            if (string.IsNullOrEmpty(name) || server.IssuedSigns.TryGetValue(name, out signs) && !signs.Contains(cs.sign))
            {
                sc.result = 7; // 登陆校验失败
                Send(10001, sc);
                return;
            }
            account = server.GetAccount(cs.platform_id, cs.server_id, name);
            serverId = cs.server_id;
            sc.result = account.Roles.Count > 0 ? 1 : 2;
            foreach (Role r in account.Roles) sc.role_list.Add(r.Brief());
            Send(10001, sc);
        }

        void CreateRole(cs_10002 cs)
        {
            sc_10002 sc = new sc_10002();
            string name = cs.nick_name == null ? "" : cs.nick_name.Trim();
            if (account == null) sc.ret = 7;
            else if (account.Roles.Count >= Server.MaxRoles) sc.ret = 6;
            else if (name.Length == 0 || name.Length > Server.MaxNameLength) sc.ret = 4;
            else if (server.NameTaken(name)) sc.ret = 2;
            else
            {
                server.CreateRole(account, serverId, name, cs.sex, cs.career);
                sc.ret = 1;
            }
            if (account != null)
                foreach (Role r in account.Roles) sc.role_list.Add(r.Brief());
            Send(10002, sc);
        }

        void SelectRole(long userId)
        {
            Role role = server.FindRole(userId);
            sc_10058 sc = new sc_10058 { user_id = userId };
            if (account == null) sc.result = 9;
            else if (role == null) sc.result = 12;
            else if (!account.Roles.Contains(role)) sc.result = 11;
            else
            {
                selected = role;
                sc.result = 1;
            }
            Send(10058, sc);
        }

        void EnterGame()
        {
            if (selected == null) return;
            LeaveGame();
            inGame = selected;
            server.Online[inGame.Info.user_id] = this;
            inGame.Info.login_count++;
            account.LastLogin = DateTime.Now;
            account.LastUserId = inGame.Info.user_id;
            inGame.Info.first_day = inGame.Created.Date == DateTime.Today;
            SendGuide();
            Send(10003, new sc_10003 { role_info = inGame.Info });

            sc_10500 opened = new sc_10500();
            opened.opened_list.AddRange(inGame.OpenedSystems);
            Send(10500, opened);
            SendValues();
            sc_10011 avatar = new sc_10011();
            avatar.info_list.AddRange(inGame.Avatar);
            Send(10011, avatar);
            SendItems(0, inGame.Items);
            SendShops();
            SendMails();
            SendRefuseCup();
        }

        void SystemInfo()
        {
            Send(10004, new sc_10004
            {
                time_zone = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours,
                permission = account != null && account.Gm ? 1 : 0,
                server_now = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
            });
        }

        void PlayerInfo()
        {
            if (inGame == null) return;
            Send(10009, new sc_10009 { fight_attribute = inGame.Attribute, data_info = inGame.GameData, introduction = inGame.Introduction });
        }

        void DeleteRole(long userId)
        {
            Role role = server.FindRole(userId);
            sc_10059 sc = new sc_10059 { user_id = userId };
            if (account == null || role == null || !account.Roles.Contains(role)) sc.result = 2;
            else if (server.Online.ContainsKey(userId)) sc.result = 1;
            else
            {
                server.DeleteRole(account, role);
                if (selected == role) selected = null;
                sc.result = 0;
            }
            Send(10059, sc);
        }
    }
}
