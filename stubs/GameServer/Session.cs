// Stands in for the game server: one client connection, its frames (the client's wire format) and the dispatch to the modules.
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
    public partial class Session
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
                lock (server.Sync) LeaveGame();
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

        public void Send(int cmd, object message)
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

        // The role leaves the game (another role entered, or the connection closed); a newer connection of the role stays.
        void LeaveGame()
        {
            Session online;
            if (inGame != null && server.Online.TryGetValue(inGame.Info.user_id, out online) && online == this)
                server.Online.Remove(inGame.Info.user_id);
        }

        // The server closes the connection: Run sees it end, the role leaves the game and the client finds itself cut off.
        public void Drop()
        {
            client.Client.Shutdown(SocketShutdown.Both);
        }

        // Each module's file answers its own messages (HandleLogin, ...) and says whether it took the message.
        // Without a role in game (a client logging in again sends what it queued meanwhile) only the login module answers.
        void Handle(int cmd, Stream body)
        {
            if (!HandleLogin(cmd, body) && inGame != null && !HandleSystem(cmd, body) && !HandleMainRole(cmd, body) && !HandleChests(cmd, body)
                && !HandleSkill(cmd, body) && !HandleBag(cmd, body) && !HandleMail(cmd, body)
                && !HandleChat(cmd, body) && !HandleGm(cmd, body) && !HandleSettings(cmd, body) && !HandleSmithy(cmd, body)
                && !HandleCloth(cmd, body) && !HandleBattle(cmd, body) && !HandleGuide(cmd, body) && !HandleCupContest(cmd, body))
                Console.WriteLine("unhandled cs_" + cmd);
        }
    }
}
