extern alias server;
using Xunit;

[Collection("Player")]
public class SettingsTests
{
    const string View = "UI Root/ui/SystemSettingView/";
    const string Rows = "UI Root/message/LoginView/chooseSeverPanel/ServerList/scrollView/Scroll View/Grid/";

    // The player started with the account's role in town opens the settings.
    static void OpenSettings(PlayerRun run, string name)
    {
        run.Start();
        run.Until("MainView/headPortraitPanel/playerName \"" + name + "\"");
        run.Do("click UI Root/background/MainView/menu2/settingButton");
    }

    // A gift code typed into the settings' redeem panel gives its reward once (a mail with the batch's attachments) and is
    // refused the second time; the refused cup invites the server keeps come with the login.
    [Fact]
    public void GiftCodeRedeemedOnce()
    {
        using (PlayerRun run = new PlayerRun("gifted"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "gifted"), 1, "设置达人", 1, 1);
            // The refused cup invites come with the login as the settings' first feature checkbox,
            // on.
            role.RefuseCup = 1;
            OpenSettings(run, "设置达人");
            Assert.Contains("featureSetting/checkBoxF_1 [click] [on]", run.Until(View + "currencyItemView/value \"0\""));

            run.Do("click " + View + "redeemPackageButton");
            run.Do("type " + View + "redeemGiftPanel/input XINSHOU01");
            run.Do("click " + View + "redeemGiftPanel/confirmButton");
            run.Until("textOriginal \"兑换成功\"");
            // Confirming again without retyping sends the same code, which must be refused.
            run.Do("click " + View + "redeemGiftPanel/confirmButton");
            run.Until("textOriginal \"你已兑换过该礼包\"");
            lock (run.Server.Sync)
            {
                // Two tries and still a single reward mail.
                server::pb.mail gift = Assert.Single(role.Mails, m => m.mail_id == 3);
                Assert.Equal(new[] { 1, 3, 30001 }, gift.items.ConvertAll(i => i.template_id));
                Assert.Equal("新手礼包", gift.content[0]);
            }
        }
    }

    // Change account in the settings goes back to the login screens: the server list (its new badge) with the account's
    // role under the server picked, and the role picked enters the castle again.
    [Fact]
    public void ChangeAccountAndEnterAgain()
    {
        using (PlayerRun run = new PlayerRun("changer"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "changer"), 1, "换号之人", 1, 1);
            OpenSettings(run, "换号之人");
            run.Do("click " + View + "changeUserButton");
            // The login screen is back once the current server's zone name shows.
            run.Until("LoginView/enterPanel/Child/currServer/Child/zoneName \"本地服\"");

            run.Do("click UI Root/message/LoginView/enterPanel/Child/currServer");
            run.Until(Rows + "RowOfServerList0/Servers/1/ServerName \"本地服\"");
            Assert.Contains(Rows + "RowOfServerList0/Servers/1/New", run.Do("ui UI Root/message/LoginView/chooseSeverPanel"));
            run.Do("click " + Rows + "RowOfServerList0/Servers/1");
            // The role's row is keyed by the role's user_id.
            run.Until(Rows + "RowOfServerList1/Roles/" + role.Info.user_id + "/Name \"换号之人\"");
            run.Do("click " + Rows + "RowOfServerList1/Roles/" + role.Info.user_id);
            string ui = run.Until("MainView/headPortraitPanel/playerName \"换号之人\"");
            Assert.DoesNotContain("LoginView", ui);
            // The first Start and the entry after changing account make two logins.
            lock (run.Server.Sync) Assert.Equal(2, role.Info.login_count);
        }
    }
}
