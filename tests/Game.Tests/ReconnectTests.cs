extern alias server;
using System;
using Xunit;

[Collection("Player")]
public class ReconnectTests
{
    // The server drops the connection of a role in game: the client logs in again on its own and enters the same role
    // (the server sees it enter a second time), without dying.
    [Fact]
    public void DroppedConnectionReconnectsIntoTheSameRole()
    {
        using (PlayerRun run = new PlayerRun("reconnect"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "reconnect"), 1, "重连者", 1, 1);
            // Online is changed by the server's threads, so it is read under Sync.
            Func<bool> online = () => { lock (run.Server.Sync) return run.Server.Online.ContainsKey(role.Info.user_id); };
            run.Start();
            // Up to 40 times 15 frames for the role to come online, then 30 more frames so
            // entering is complete.
            for (int i = 0; i < 40 && !online(); i++) run.Do("frames 15");
            run.Do("frames 30");
            Assert.Equal(1, role.Info.login_count);

            Assert.Equal(1, run.Server.Drop("reconnect"));
            // Waits the same way for the client's own second login.
            for (int i = 0; i < 40 && role.Info.login_count < 2; i++) run.Do("frames 15");
            Assert.Equal(2, role.Info.login_count);
            Assert.True(online());
        }
    }
}
