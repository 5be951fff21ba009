/*
 * Drives the client SocketManager against a live in-process game server, and against a bare
 * TcpListener that plays the server by hand. Connect registers the test Handler for each expected
 * command and calls Update until the connect callback answers. Pump then keeps calling Update
 * until the Handler has queued a message of the wanted command. One test walks login, role
 * creation, role choice and entering the game, and shows a normal Send held back until gameState
 * is InGame. The other builds one zlib frame by hand and delivers it in three pieces.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Interface.Base;
using Utils;
using Xunit;

public class SocketManagerTests
{
    /// <summary>
    /// Keeps one queue per command, so two messages with the same command are taken by Pump in
    /// arrival order rather than the later replacing the earlier.
    /// </summary>
    internal class Handler : ISocketHandler
    {
        public readonly Dictionary<int, Queue<object>> Received = new Dictionary<int, Queue<object>>();
        public void handleSocketMsg(int cmd, object data)
        {
            if (!Received.ContainsKey(cmd)) Received[cmd] = new Queue<object>();
            Received[cmd].Enqueue(data);
        }
    }

    // The next message of cmd that arrived (in arrival order), or null after the tries.
    internal static T Pump<T>(SocketManager socket, Handler handler, int cmd, int tries = 500) where T : class
    {
        for (int i = 0; i < tries && !(handler.Received.ContainsKey(cmd) && handler.Received[cmd].Count > 0); i++)
        {
            // Each try runs one Update and then waits 10 ms, so the default 500 tries give about
            // five seconds before Pump gives up.
            socket.Update(1, 0.01f);
            Thread.Sleep(10);
        }
        // Returns null instead of failing, so a caller can assert that nothing arrived, as the
        // InGame check does with 20 tries.
        return handler.Received.ContainsKey(cmd) && handler.Received[cmd].Count > 0 ? (T)handler.Received[cmd].Dequeue() : null;
    }

    internal static SocketManager Connect(int port, Handler handler, params int[] cmds)
    {
        SocketManager socket = new SocketManager();
        foreach (int cmd in cmds) socket.RegisterListener(cmd, handler);
        // Null means the callback has not answered yet; if it still has not after 300 updates,
        // Assert.True on the null value fails the test.
        bool? connected = null;
        socket.Connect("127.0.0.1", port, ok => connected = ok);
        for (int i = 0; i < 300 && connected == null; i++)
        {
            socket.Update(1, 0.01f);
            Thread.Sleep(10);
        }
        Assert.True(connected);
        return socket;
    }

    [Fact]
    public void LoginCreateRoleAndEnterGame()
    {
        server::GameServer.Server gameServer = new server::GameServer.Server();
        gameServer.Start(0);
        Handler handler = new Handler();
        SocketManager socket = Connect(gameServer.Port, handler, 10001, 10002, 10058, 10003, 10010, 12001, 10004);
        try
        {
            socket.SendLogin(10001, new pb.cs_10001 { account_name = "tester", suid = "tester", platform_id = 1, server_id = 1 });
            pb.sc_10001 login = Pump<pb.sc_10001>(socket, handler, 10001);
            Assert.Equal((int)LoginResult.OPEN_SUCCESS_IN_GAME, login.result);
            Assert.Empty(login.role_list);

            socket.SendLogin(10002, new pb.cs_10002 { nick_name = "小明", sex = 1, career = 1 });
            pb.sc_10002 created = Pump<pb.sc_10002>(socket, handler, 10002);
            Assert.Equal(1, created.ret);
            Assert.Equal("小明", Assert.Single(created.role_list).nick_name);

            socket.SendLogin(10058, new pb.cs_10058 { user_id = created.role_list[0].user_id });
            Assert.Equal(1, Pump<pb.sc_10058>(socket, handler, 10058).result);
            socket.SendLogin(10003, new pb.cs_10003());
            pb.sc_10003 entered = Pump<pb.sc_10003>(socket, handler, 10003);
            Assert.Equal(created.role_list[0].user_id, entered.role_info.user_id);
            pb.sc_10010 values = Pump<pb.sc_10010>(socket, handler, 10010);
            Assert.Contains(values.info_list, v => v.type == (int)PlayerInfoType.Level && v.value == 1);
            Assert.Equal(0, Pump<pb.sc_12001>(socket, handler, 12001).update_flag);

            // a normal send waits until the game state is InGame
            socket.Send(10004, new pb.cs_10004());
            // Twenty tries, about 0.2 s, with no reply shows the request was held while gameState
            // was not InGame.
            Assert.Null(Pump<pb.sc_10004>(socket, handler, 10004, 20));
            socket.gameState = GameState.InGame;
            Assert.True(Pump<pb.sc_10004>(socket, handler, 10004).server_now > 0);
        }
        finally
        {
            socket.Close();
            gameServer.Stop();
        }
    }

    [Fact]
    public void ZlibFrameArrivingInPieces()
    {
        pb.sc_10001 sent = new pb.sc_10001 { result = 1 };
        for (int i = 0; i < 40; i++) sent.role_list.Add(new pb.role_info { user_id = 1000 + i, nick_name = "角色" + i, level = i });
        MemoryStream body = new MemoryStream();
        ProtoBuf.Serializer.Serialize(body, sent);
        MemoryStream packed = new MemoryStream();
        using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal)) body.WriteTo(z);
        byte[] zipped = packed.ToArray();
        // The two-byte length counts the flag byte and the two command bytes but not itself: a
        // 100-byte zipped body gives length 103 and a 105-byte frame.
        int length = zipped.Length + 3;
        byte[] frame = new byte[length + 2];
        // The header is big-endian: 10001 is 0x2711, so bytes 3 and 4 are 0x27 and 0x11, after the
        // flag byte set to 1.
        frame[0] = (byte)(length >> 8); frame[1] = (byte)length; frame[2] = 1; frame[3] = 10001 >> 8; frame[4] = 10001 & 0xff;
        Buffer.BlockCopy(zipped, 0, frame, 5, zipped.Length);

        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Handler handler = new Handler();
        SocketManager socket = Connect(((IPEndPoint)listener.LocalEndpoint).Port, handler, 10001);
        using (TcpClient peer = listener.AcceptTcpClient())
        {
            peer.NoDelay = true;
            NetworkStream stream = peer.GetStream();
            // The first piece holds only the length and flag, so the client has to keep a partial
            // header; the 50 ms pauses with NoDelay let the pieces arrive apart.
            int[] cuts = { 0, 3, frame.Length / 2, frame.Length };
            for (int i = 1; i < cuts.Length; i++)
            {
                stream.Write(frame, cuts[i - 1], cuts[i] - cuts[i - 1]);
                Thread.Sleep(50);
            }
            pb.sc_10001 received = Pump<pb.sc_10001>(socket, handler, 10001);
            socket.Close();
            listener.Stop();
            Assert.Equal(40, received.role_list.Count);
            Assert.Equal("角色39", received.role_list[39].nick_name);
        }
    }
}
