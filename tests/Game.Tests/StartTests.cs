/*
 * Builds the player's first scene inside the test process against an in-process server and its web
 * front. It then steps frames until login reaches the create-role view for a new account.
 */
extern alias player;
extern alias server;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class StartTests
{
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    // The first scene started as the player does, against the server stand-in: SDK login, verify, server list,
    // socket login (cs_10001), and a new account lands on the create-role view.
    [Fact]
    public void StartReachesCreateRoleView()
    {
        server::GameServer.Server gameServer = new server::GameServer.Server();
        gameServer.Start(0);
        int httpPort = FreePort();
        new server::GameServer.Web(gameServer).Start(httpPort);

        // Copies the player's data into a temp folder named by the HTTP port and points its
        // settings at that port, so the source data is never changed.
        string data = Path.Combine(Path.GetTempPath(), "GameStartTest" + httpPort);
        foreach (string file in Directory.GetFiles(player::Player.FindData(), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(player::Player.FindData(), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string settings = Path.Combine(data, "settings.txt");
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("127.0.0.1:12080", "127.0.0.1:" + httpPort));
        EngineLoop.SetDataRoot(data);
        // The save folder sits inside the temp copy, so deleting the copy also removes anything
        // saved.
        EngineLoop.SetPersistentDataPath(Path.Combine(data, "save"));
        EngineLoop.LogOutput = TextWriter.Null;
        player::Player.BuildScene();

        Stopwatch clock = Stopwatch.StartNew();
        // Each frame advances 1/30 s of game time; the 20 s limit is wall-clock time from the
        // Stopwatch, not game time.
        while (!(LoginModel.Inst != null && LoginModel.Inst.IsLoginServer && Object.FindObjectOfType<CreateRoleView>() != null)
            && clock.Elapsed.TotalSeconds < 20)
            EngineLoop.Frame(1f / 30f);
        // Cleanup runs before the asserts, so a failed assert still leaves the server stopped and
        // the temp data gone.
        gameServer.Stop();
        Directory.Delete(data, true);

        Assert.True(LoginModel.Inst.IsLoginServer);
        Assert.Empty(LoginModel.Inst.Roles);
        Assert.NotNull(Object.FindObjectOfType<CreateRoleView>());
    }
}
