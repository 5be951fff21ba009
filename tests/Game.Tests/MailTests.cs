extern alias server;
using System;
using Xunit;

[Collection("Player")]
public class MailTests
{
    const string Card = "click UI Root/ui/MailView/mailsPanel/scrollView/Scroll View/Grid/mailCard0";
    const string Get = "click UI Root/ui/MailView/mailsPanel/mailDetailPanel/PosHolder/btnGet";
    const string OneKeyGet = "click UI Root/ui/MailView/mailsPanel/oneKeyInvite";

    static server::GameServer.Role OpenMailbox(PlayerRun run, string account)
    {
        server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, account), 1, "收信人", 1, 1);
        run.Start();
        run.Until("MainView/headPortraitPanel/playerName \"收信人\"");
        run.Do("click UI Root/background/MainView/menu2/mailButton");
        run.Until("mailCard0/name \"欢迎信\"");
        return role;
    }

    // A new role's welcome mail, opened in the mailbox (read on the server), its attachment claimed into the bag: the
    // mail shows claimed; claiming it again is refused by the mail and by one-key get, each with its text.
    [Fact]
    public void WelcomeMailReadAndClaimed()
    {
        using (PlayerRun run = new PlayerRun("mailreader"))
        {
            server::GameServer.Role role = OpenMailbox(run, "mailreader");
            run.Do(Card);
            // The mail's text starts with two ideographic spaces, matched as the client shows it.
            run.Until("PosHolder/describe \"　　亲爱的玩家，欢迎来到炮弹大陆！\"");
            // Opening the card marks the mail read on the server.
            lock (run.Server.Sync) Assert.Equal(1, role.Mails[0].read);

            run.Do(Get);
            string ui = run.Until("btnGet/txtCancel \"已领取\"");
            Assert.Contains("textOriginal \"领取成功\"", ui);
            // The attachment arrives as one stack of 5.
            lock (run.Server.Sync) Assert.Contains(role.Items, i => i.template_id == 30001 && i.amount == 5);

            run.Do(Get);
            run.Until("textOriginal \"附件已领取\"");
            run.Do(OneKeyGet);
            run.Until("textOriginal \"没有附件可以领取\"");
            // Both refused claims leave a single stack, so nothing was added twice.
            lock (run.Server.Sync) Assert.Single(role.Items, i => i.template_id == 30001);
        }
    }

    // A mail that expired while the mailbox was open: its claim is refused (5) and the server deletes it (sc_14012).
    [Fact]
    public void ExpiredMailRefusedAndDeleted()
    {
        using (PlayerRun run = new PlayerRun("mailexpired"))
        {
            server::GameServer.Role role = OpenMailbox(run, "mailexpired");
            // Expired one second ago, in Unix seconds; it is set after the mailbox has listed the
            // mail, so the client still offers its claim.
            lock (run.Server.Sync) role.Mails[0].deadtime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1;
            run.Do(OneKeyGet);
            string ui = run.Until("textOriginal \"存在过期的物品\"");
            // The deleted mail's card is gone from the listing.
            Assert.DoesNotContain("mailCard0", ui);
            lock (run.Server.Sync)
            {
                Assert.Empty(role.Mails);
                Assert.DoesNotContain(role.Items, i => i.template_id == 30001);
            }
        }
    }
}
