extern alias server;
using Xunit;

[Collection("Player")]
public class TownTests
{
    // An account that already has a role starts as the player does and lands in the castle: MainView shows the role's
    // name and level from the server, the welcome marquee (AnnouncementTemplate 4) runs and the loading cover is gone;
    // the connection panel's dress button takes the camera to the dress room, where only the way back shows.
    [Fact]
    public void RoleEntersTheCastle()
    {
        using (PlayerRun run = new PlayerRun("towner"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "towner"), 1, "城堡骑士", 1, 1);
            // Info and Values are both set, so the level MainView shows can only be the server's
            // 7.
            role.Info.level = 7;
            role.Values[server::PlayerInfoType.Level] = 7;
            run.Start();

            string ui = run.Until("MainView/headPortraitPanel/playerName \"城堡骑士\"");
            Assert.Contains("MainView/headPortraitPanel/level \"7\"", ui);
            ui = run.Until("AnnouceView/announceSceneView/gonggao/Label \"欢迎回到炮弹大陆！\"");
            // By the time the marquee runs, the loading cover must be gone.
            Assert.DoesNotContain("coverPanel", ui);
            run.Do("click UI Root/background/MainView/connectionPanel/toDressViewButton");
            ui = run.Until("MainView/connectionPanel/rightBackToMainButton");
            // In the dress room the dress button is hidden, and only the way back shows.
            Assert.DoesNotContain("connectionPanel/toDressViewButton", ui);
        }
    }
}
