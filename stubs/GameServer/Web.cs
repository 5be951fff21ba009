// Stands in for the game's web side: the server list and the login verify answer, over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Web
    {
        readonly Server server;
        readonly HttpListener listener = new HttpListener();
        readonly string secret = Guid.NewGuid().ToString("N");
        readonly long openTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        public string ServerName = "本地服";
        public int PlatformId = 1;
        public int ServerId = 1;

        public Web(Server server)
        {
            this.server = server;
        }

        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                string text = Answer(context.Request);
                context.Response.StatusCode = text == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        string Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            // zone|name|ip|port|platform_id|server_id|state|open|display|open_time|tips|priority
            if (path.EndsWith("_sl.xml"))
                return string.Join("|", "1", ServerName, "127.0.0.1", server.Port, PlatformId, ServerId, "[fdff38]新服[-]", 1, 1, openTime, "", 100) + "\n";
            if (path == "/verify")
            {
                string user = request.QueryString["user"] ?? "";
                string suid = string.IsNullOrEmpty(request.QueryString["suid"]) ? user : request.QueryString["suid"];
                if (suid.Length == 0) return "0";
                long time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                string sign = Md5(suid + "&" + time + "&" + secret);
                lock (server.Sync)
                {
                    if (!server.IssuedSigns.ContainsKey(suid)) server.IssuedSigns[suid] = new HashSet<string>();
                    server.IssuedSigns[suid].Add(sign);
                }
                return string.Join("|@#", "1", suid, user, request.QueryString["ext"] ?? "", sign, time, Md5(sign + secret));
            }
            if (path == "/preference")
                return Preference(request.QueryString["suid"] ?? "");
            return null;
        }

        // <Roles>platform|server|count</Roles> per server, then the server and role entered last
        string Preference(string suid)
        {
            StringBuilder xml = new StringBuilder("<Preference>");
            Account last = null;
            lock (server.Sync)
                foreach (Account account in server.Accounts(suid))
                {
                    xml.Append("<Roles>" + account.PlatformId + "|" + account.ServerId + "|" + account.Roles.Count + "</Roles>");
                    if (account.LastUserId != 0 && (last == null || account.LastLogin > last.LastLogin)) last = account;
                }
            if (last != null)
                xml.Append("<ServerNo>" + last.ServerId + "</ServerNo><UserId>" + last.LastUserId + "</UserId>");
            return xml.Append("</Preference>").ToString();
        }

        static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
