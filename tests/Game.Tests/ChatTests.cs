extern alias server;
using Xunit;

[Collection("Player")]
public class ChatTests
{
    const string Panel = "UI Root/ui/ChatMainPanel/";

    // Two roles in town on one server open the chat panel from the HUD chat and go to the area channel (both in the
    // default area, 火星): one sends a line; both get it back from the server, its filtered word masked, with the
    // sender's name. The sender, a GM, types "-gm gold 1000": the server gives the gold and the client shows the gain.
    // Its world line is refused at level 1 with the client's text.
    [Fact]
    public void AreaLineReachesBothRolesAndGmLineGivesGold()
    {
        using (PlayerRun first = new PlayerRun("chatter1", "chatter1"))
        using (PlayerRun second = new PlayerRun("chatter2", first))
        {
            server::GameServer.Role sender = first.Server.CreateRole(first.Server.GetAccount(1, 1, "chatter1"), 1, "说话人", 1, 1);
            first.Server.CreateRole(first.Server.GetAccount(1, 1, "chatter2"), 1, "听众", 0, 1);
            // Both roles are on the area tab before the line is sent, so both receive it.
            foreach (PlayerRun run in new[] { first, second })
            {
                run.Start();
                run.Until("ChatPreviewPanel/comps/btn_talk");
                run.Do("click UI Root/ui/ChatView/ChatPreviewPanel/comps/btn_talk");
                run.Do("click " + Panel + "tab_5");
                run.Until(Panel + "tab_5/Label \"火星\"");
            }

            first.Do("type " + Panel + "inputGroup/inputButtons/inputPanel/chatInputField fuck off");
            first.Do("click " + Panel + "inputGroup/inputButtons/btn_send");
            // The filtered word comes back masked as "***".
            first.Until("richText/Label(Clone) \"[639b47]*** off[-]\"");
            // The second role gets the same masked line, shown under the sender's user_id and
            // name.
            string ui = second.Until("*** off[-]\"");
            Assert.Contains("Container/" + sender.Info.user_id + "/name \"说话人\"", ui);

            first.Do("type " + Panel + "inputGroup/inputButtons/inputPanel/chatInputField -gm gold 1000");
            first.Do("click " + Panel + "inputGroup/inputButtons/btn_send");
            first.Until("textOriginal \" x 1000\"");
            lock (first.Server.Sync) Assert.Equal(1000, sender.Values[server::PlayerInfoType.Gold]);

            // Tab 6 is the world channel, closed below level 5.
            first.Do("click " + Panel + "tab_6");
            first.Do("type " + Panel + "inputGroup/inputButtons/inputPanel/chatInputField hello world");
            first.Do("click " + Panel + "inputGroup/inputButtons/btn_send");
            first.Until("textOriginal \"世界频道需要5级才能发言\"");
        }
    }
}
