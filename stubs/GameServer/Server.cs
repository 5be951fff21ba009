// Stands in for the game server: TCP on 127.0.0.1 in the client's frame format, with in-memory accounts and roles.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Role
    {
        public role Info = new role();
        public int Career;
        public DateTime Created = DateTime.Now;
        public string Introduction = "";
        public int NameChanges;
        public attribute Attribute = new attribute();
        public game_data GameData = new game_data();
        public Dictionary<PlayerInfoType, long> Values = new Dictionary<PlayerInfoType, long>();
        public List<model_info_send> Avatar = new List<model_info_send>();
        public List<item_info> Items = new List<item_info>();
        public List<mail> Mails = new List<mail>();
        public List<int> OpenedSystems = new List<int>();
        public int GuideTimes;     // newbie (training) battles won
        public Fight Fight;        // the battle the role is in

        public role_info Brief()
        {
            return new role_info { user_id = Info.user_id, nick_name = Info.nick_name, sex = Info.sex, career = Career, level = Info.level };
        }
    }

    public class Account
    {
        public int Id;
        public string Name;
        public DateTime LastLogin;
        public long LastUserId;
        public int PlatformId;
        public int ServerId;
        public bool Gm;
        public List<Role> Roles = new List<Role>();   // newest first: the client enters Roles[0] after creating one
    }

    public class Server
    {
        public const int MaxRoles = 6;
        public const int MaxNameLength = 12;
        public const int ZipAbove = 512;   // bodies longer than this go out zlib-compressed
        static readonly string[] Surnames = { "赵", "钱", "孙", "李", "周", "吴", "郑", "王", "欧阳", "司马" };
        static readonly string[][] Given = {
            new[] { "婉清", "雪儿", "灵芸", "若曦", "紫萱", "梦瑶" },   // 0 female
            new[] { "子轩", "浩然", "天宇", "逸飞", "凌云", "志远" } }; // 1 male

        public readonly object Sync = new object();
        public readonly HashSet<string> GmAccounts = new HashSet<string>();
        public readonly Dictionary<string, HashSet<string>> IssuedSigns = new Dictionary<string, HashSet<string>>();   // each sign the verify gave an account stays good
        public readonly Dictionary<long, Session> Online = new Dictionary<long, Session>();   // the role in game on each connection
        public readonly List<byte[]> Voices = new List<byte[]>();   // the voice lines' recordings, voice_id = index + 1
        public readonly HashSet<string> UsedGiftCodes = new HashSet<string>();   // each gift code is taken once
        public readonly Dictionary<long, CupRoom> CupRooms = new Dictionary<long, CupRoom>();   // the cup contest's rooms by id
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly Dictionary<long, Role> roles = new Dictionary<long, Role>();
        readonly Random random = new Random();
        long lastUserId = 100000;
        TcpListener listener;

        public int Port { get; private set; }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                new Thread(new Session(this, client).Run) { IsBackground = true }.Start();
            }
        }

        public Account GetAccount(int platformId, int serverId, string name)
        {
            string key = platformId + "/" + serverId + "/" + name;
            Account account;
            if (!accounts.TryGetValue(key, out account))
            {
                account = new Account { Id = accounts.Count + 1, Name = name, PlatformId = platformId, ServerId = serverId, Gm = GmAccounts.Contains(name) };
                accounts[key] = account;
            }
            return account;
        }

        public IEnumerable<Account> Accounts(string name)
        {
            foreach (Account account in accounts.Values)
                if (account.Name == name) yield return account;
        }

        public Role FindRole(long userId)
        {
            Role role;
            roles.TryGetValue(userId, out role);
            return role;
        }

        public bool NameTaken(string name)
        {
            foreach (Role r in roles.Values)
                if (r.Info.nick_name == name) return true;
            return false;
        }

        public Role CreateRole(Account account, int serverId, string name, int sex, int career)
        {
            Role role = new Role { Career = career };
            role.Info.user_id = ++lastUserId;
            role.Info.account_id = account.Id;
            role.Info.nick_name = name;
            role.Info.server_id = serverId;
            role.Info.sex = sex;
            role.SetLevel(1);
            role.Values[PlayerInfoType.Exp] = 0;
            role.Values[PlayerInfoType.Diamond] = 0;
            role.Values[PlayerInfoType.Gold] = 0;
            role.PutOnDefaultDress();
            // The starting equipment, in the bag: the equipment (category 2) the EquipTemplate rows describe.
            foreach (string templateId in Tables.Rows("EquipTemplate").Keys)
                if (Tables.Row("ItemTemplate", templateId).Int("category_id") == 2) role.AddItem(int.Parse(templateId), 1);
            role.AddWelcomeMail();
            account.Roles.Insert(0, role);
            roles[role.Info.user_id] = role;
            return role;
        }

        public void DeleteRole(Account account, Role role)
        {
            account.Roles.Remove(role);
            roles.Remove(role.Info.user_id);
            if (account.LastUserId == role.Info.user_id) account.LastUserId = 0;
        }

        // Closes the connections of the account's roles in game (the stdin command `drop ACCOUNT`); returns how many.
        public int Drop(string accountName)
        {
            int dropped = 0;
            lock (Sync)
                foreach (Account account in Accounts(accountName))
                    foreach (Role role in account.Roles)
                    {
                        Session session;
                        if (!Online.TryGetValue(role.Info.user_id, out session)) continue;
                        session.Drop();
                        dropped++;
                    }
            return dropped;
        }

        // A name no role has, nor one of the names taken (which then holds it too).
        public string RandomName(int sex, List<string> taken = null)
        {
            string[] given = Given[sex == 0 ? 0 : 1];
            string name;
            do
            {
                name = Surnames[random.Next(Surnames.Length)] + given[random.Next(given.Length)];
                if (NameTaken(name)) name += random.Next(10, 100);
            } while (NameTaken(name) || taken != null && taken.Contains(name));
            if (taken != null) taken.Add(name);
            return name;
        }
    }
}
