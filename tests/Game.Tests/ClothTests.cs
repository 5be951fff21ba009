extern alias server;
using System.Linq;
using Xunit;

[Collection("Player")]
public class ClothTests
{
    const string View = "UI Root/ui/ClothView/";
    const string Card = View + "rightPart/showPanel/scrollview/pagegrids/pageHolder1/card1/";

    // A woman (sex 0) in town with the diamonds given opens the cloth shop's dresses (GoodsTemplate 1: 蔷薇长裙, 60 diamonds).
    static server::GameServer.Role OpenDressShop(PlayerRun run, string account, long diamonds)
    {
        server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, account), 1, "霓裳客", 0, 0);
        role.Values[server::PlayerInfoType.Diamond] = diamonds;
        run.Start();
        run.Until("MainView/headPortraitPanel/playerName");
        run.Do("click UI Root/background/MainView/menu1/socialButton");
        run.Until(View + "bgPanel/modelPanel/btnOK/txtCancel");
        run.Do("click " + View + "rightPart/tabButton/button2");
        run.Do("click " + View + "rightPart/tabButton/partButtons/button3");
        run.Until(Card + "name \"蔷薇长裙\"");
        return role;
    }

    // The dress bought with the card's buy button, then tried on in the wardrobe and worn with btnOK: the server's role
    // wears it (its body part the dress's ClothTemplate avatar 100302) and so does the player's avatar in the castle.
    [Fact]
    public void BuyAndWearADress()
    {
        using (PlayerRun run = new PlayerRun("dresser"))
        {
            server::GameServer.Role role = OpenDressShop(run, "dresser", 60);

            run.Do("click " + Card + "buyPart/buyBtn");
            run.Until("textOriginal \"购买成功\"");
            lock (run.Server.Sync)
            {
                Assert.Equal(0, role.Values[server::PlayerInfoType.Diamond]);
                Assert.False(role.Items.Single(i => i.template_id == 100302).is_equip);
            }

            run.Do("click " + View + "rightPart/tabButton/button1");
            run.Do("click " + Card + "icon");
            run.Do("click " + View + "bgPanel/modelPanel/btnOK");
            run.Until("textOriginal \"穿戴成功\"");
            lock (run.Server.Sync)
            {
                Assert.True(role.Items.Single(i => i.template_id == 100302).is_equip);
                Assert.False(role.Items.Single(i => i.template_id == 100301).is_equip);
                Assert.Equal(100302, role.Avatar.Single(p => p.type == 3).avator_id);
            }
            run.Do("click " + View + "buttonClose");
            run.Do("frames 10");
            Assert.Contains("AvatarCharacter/100302(Clone)", run.Do("ui Player_" + role.Info.user_id));
        }
    }

    // With too few diamonds the buy button says so and nothing is bought.
    [Fact]
    public void BuyingWithTooFewDiamonds()
    {
        using (PlayerRun run = new PlayerRun("pauper"))
        {
            server::GameServer.Role role = OpenDressShop(run, "pauper", 59);

            run.Do("click " + Card + "buyPart/buyBtn");
            run.Until("textOriginal \"你的钻石不足！\"");
            lock (run.Server.Sync) Assert.DoesNotContain(role.Items, i => i.template_id == 100302);
        }
    }
}
