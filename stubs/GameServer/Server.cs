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
    public class Role
    {
        public role Info = new role();
        public int Career;
        public DateTime Created = DateTime.Now;
        public string Introduction = "";
        public attribute Attribute = new attribute();
        public game_data GameData = new game_data();
        public Dictionary<PlayerInfoType, long> Values = new Dictionary<PlayerInfoType, long>();
        public List<model_info_send> Avatar = new List<model_info_send>();
        public List<item_info> Items = new List<item_info>();
        public List<mail> Mails = new List<mail>();
        public List<int> OpenedSystems = new List<int>();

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
        public readonly Dictionary<string, string> IssuedSigns = new Dictionary<string, string>();
        public readonly HashSet<long> Online = new HashSet<long>();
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
            role.Info.level = 1;
            role.Values[PlayerInfoType.Level] = 1;
            role.Values[PlayerInfoType.Exp] = 0;
            role.Values[PlayerInfoType.Diamond] = 0;
            role.Values[PlayerInfoType.Gold] = 0;
            role.Attribute.hp = 1000;
            role.Attribute.atk = 100;
            role.Attribute.def = 50;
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

        public string RandomName(int sex)
        {
            string[] given = Given[sex == 0 ? 0 : 1];
            string name;
            do
            {
                name = Surnames[random.Next(Surnames.Length)] + given[random.Next(given.Length)];
                if (NameTaken(name)) name += random.Next(10, 100);
            } while (NameTaken(name));
            return name;
        }
    }

    class Session
    {
        readonly Server server;
        readonly TcpClient client;
        NetworkStream stream;
        Account account;
        int serverId;
        Role selected;
        Role inGame;

        public Session(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
        }

        public void Run()
        {
            stream = client.GetStream();
            try
            {
                byte[] head;
                while ((head = Read(5)) != null)
                {
                    int length = head[0] << 8 | head[1];
                    int cmd = head[3] << 8 | head[4];
                    byte[] body = Read(length - 3);
                    if (body == null) break;
                    if (head[2] == 1) body = Inflate(body);
                    lock (server.Sync) Handle(cmd, new MemoryStream(body));
                }
            }
            catch (IOException) { }
            finally
            {
                lock (server.Sync) if (inGame != null) server.Online.Remove(inGame.Info.user_id);
                client.Close();
            }
        }

        byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        static byte[] Inflate(byte[] body)
        {
            using (var output = new MemoryStream())
            {
                using (var z = new ZLibStream(new MemoryStream(body), CompressionMode.Decompress)) z.CopyTo(output);
                return output.ToArray();
            }
        }

        void Send(int cmd, object message)
        {
            var ms = new MemoryStream();
            Serializer.Serialize(ms, message);
            byte[] body = ms.ToArray();
            byte zip = 0;
            if (body.Length > Server.ZipAbove)
            {
                var packed = new MemoryStream();
                using (var z = new ZLibStream(packed, CompressionLevel.Optimal)) z.Write(body, 0, body.Length);
                body = packed.ToArray();
                zip = 1;
            }
            int length = body.Length + 3;
            byte[] frame = new byte[length + 2];
            frame[0] = (byte)(length >> 8);
            frame[1] = (byte)length;
            frame[2] = zip;
            frame[3] = (byte)(cmd >> 8);
            frame[4] = (byte)cmd;
            Buffer.BlockCopy(body, 0, frame, 5, body.Length);
            stream.Write(frame, 0, frame.Length);
        }

        void Handle(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 10001: Login(Serializer.Deserialize<cs_10001>(body)); break;
                case 10002: CreateRole(Serializer.Deserialize<cs_10002>(body)); break;
                case 10003: EnterGame(); break;
                case 10004: SystemInfo(); break;
                case 10009: PlayerInfo(); break;
                case 10057: Send(10057, new sc_10057 { nick_name = server.RandomName(Serializer.Deserialize<cs_10057>(body).sex) }); break;
                case 10058: SelectRole(Serializer.Deserialize<cs_10058>(body).user_id); break;
                case 10059: DeleteRole(Serializer.Deserialize<cs_10059>(body).user_id); break;
                default: Console.WriteLine("unhandled cs_" + cmd); break;
            }
        }

        void Login(cs_10001 cs)
        {
            string name = string.IsNullOrEmpty(cs.suid) ? cs.account_name : cs.suid;
            string sign;
            sc_10001 sc = new sc_10001();
            if (string.IsNullOrEmpty(name) || server.IssuedSigns.TryGetValue(name, out sign) && sign != cs.sign)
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
            if (inGame != null) server.Online.Remove(inGame.Info.user_id);
            inGame = selected;
            server.Online.Add(inGame.Info.user_id);
            inGame.Info.login_count++;
            account.LastLogin = DateTime.Now;
            account.LastUserId = inGame.Info.user_id;
            inGame.Info.first_day = inGame.Created.Date == DateTime.Today;
            Send(10003, new sc_10003 { role_info = inGame.Info });

            sc_10500 opened = new sc_10500();
            opened.opened_list.AddRange(inGame.OpenedSystems);
            Send(10500, opened);
            sc_10010 values = new sc_10010();
            foreach (KeyValuePair<PlayerInfoType, long> v in inGame.Values)
                values.info_list.Add(new user_info { type = (int)v.Key, value = v.Value });
            Send(10010, values);
            sc_10011 avatar = new sc_10011();
            avatar.info_list.AddRange(inGame.Avatar);
            Send(10011, avatar);
            sc_12001 bag = new sc_12001 { update_flag = 0 };
            bag.item_list.AddRange(inGame.Items);
            Send(12001, bag);
            sc_14010 mails = new sc_14010();
            mails.mail_list.AddRange(inGame.Mails);
            Send(14010, mails);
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
            else if (server.Online.Contains(userId)) sc.result = 1;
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
