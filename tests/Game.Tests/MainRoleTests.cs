extern alias server;
using Xunit;

[Collection("Player")]
public class MainRoleTests
{
    const string Panel = "UI Root/ui/CharacterInfoView/";
    const string NamePanel = Panel + "newNamePanel/";

    static server::GameServer.Role RoleInTown(PlayerRun run, string account, string name)
    {
        return run.Server.CreateRole(run.Server.GetAccount(1, 1, account), 1, name, 1, 1);
    }

    // The head in MainView opens the role's info panel with the server's values; the first rename is free: "ab" stops at
    // the client's length check, a name another role has is refused, a free one is kept on the role and shown over MainView.
    [Fact]
    public void RoleRenamedThroughThePanel()
    {
        using (PlayerRun run = new PlayerRun("renamer"))
        {
            server::GameServer.Role role = RoleInTown(run, "renamer", "改名之前");
            // This second role holds the name the rename must be refused.
            RoleInTown(run, "other", "别人的名字");
            run.Start();
            run.Until("MainView/headPortraitPanel/playerName \"改名之前\"");

            run.Do("click UI Root/background/MainView/headPortraitPanel/headPortraitPlaceHolder");
            // Waits for a value the panel fills from the server, so the panel is loaded.
            string ui = run.Until("roleStatus/content/base_data2/value \"100\"");
            Assert.Contains("CharacterInfoView/playerName/playerNameValue \"改名之前\"", ui);

            run.Do("click " + Panel + "playerName");
            // "ab" is 2 characters, under the 4 to 12 allowed, and is refused on the client.
            run.Do("type " + NamePanel + "inputBg ab");
            run.Do("click " + NamePanel + "confirmButton");
            run.Until("textOriginal \"名字长度要在4-12个字符之间\"");
            run.Do("type " + NamePanel + "inputBg 别人的名字");
            run.Do("click " + NamePanel + "confirmButton");
            run.Until("textOriginal \"名字已被使用\"");

            run.Do("type " + NamePanel + "inputBg 改名之后");
            run.Do("click " + NamePanel + "confirmButton");
            ui = run.Until("CharacterInfoView/playerName/playerNameValue \"改名之后\"");
            Assert.Contains("MainView/headPortraitPanel/playerName \"改名之后\"", ui);
            Assert.DoesNotContain("newNamePanel", ui);
            lock (run.Server.Sync) Assert.Equal("改名之后", role.Info.nick_name);
        }
    }

    // A rename after the first costs 500 diamonds (shown on the panel, taken by the server); an introduction typed into
    // the panel is kept on the role when the input loses focus.
    [Fact]
    public void PaidRenameAndIntroduction()
    {
        using (PlayerRun run = new PlayerRun("payer"))
        {
            server::GameServer.Role role = RoleInTown(run, "payer", "付费改名");
            // One earlier rename makes this one the paid kind.
            role.NameChanges = 1;
            // 600 less the 500 rename cost leaves the 100 checked below.
            role.Values[server::PlayerInfoType.Diamond] = 600;
            run.Start();
            run.Until("MainView/headPortraitPanel/playerName \"付费改名\"");
            run.Do("click UI Root/background/MainView/headPortraitPanel/headPortraitPlaceHolder");
            run.Until("CharacterInfoView/playerName/playerNameValue");

            run.Do("click " + Panel + "playerName");
            run.Until("newNamePanel/cost/costValue \"500\"");
            run.Do("type " + NamePanel + "inputBg 又改名了");
            run.Do("click " + NamePanel + "confirmButton");
            run.Until("CharacterInfoView/playerName/playerNameValue \"又改名了\"");
            lock (run.Server.Sync) Assert.Equal(100, role.Values[server::PlayerInfoType.Diamond]);

            // Focusing the input, typing, then closing takes focus away, which is what sends the
            // introduction.
            run.Do("click " + Panel + "status/Panel/content");
            run.Do("type " + Panel + "status 喜欢打炮弹");
            run.Do("click " + Panel + "buttonClose");
            // Gives the introduction time to reach the server before it is read.
            run.Do("frames 10");
            lock (run.Server.Sync) Assert.Equal("喜欢打炮弹", role.Introduction);
        }
    }
}
