extern alias server;
using System.Linq;
using Xunit;

[Collection("Player")]
public class ClothTests
{
    const string View = "UI Root/ui/ClothView/";
    const string Card = View + "rightPart/showPanel/scrollview/pagegrids/pageHolder1/card1/";

    // A woman (sex 0) in town with the diamonds given, and the wing a GM gives (-gm item 100601: Role.Award), opens the
    // cloth shop's dresses (GoodsTemplate 1: 蔷薇长裙, 60 diamonds).
    static server::GameServer.Role OpenDressShop(PlayerRun run, string account, long diamonds)
    {
        server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, account), 1, "霓裳客", 0, 0);
        // Set on the server role before Start, so the first login already carries the amount; 60
        // pays exactly for the dress.
        role.Values[server::PlayerInfoType.Diamond] = diamonds;
        // The wing is given here as an item, so the later wear step can put it on next to the
        // dress.
        role.Award(100601, 1);
        run.Start();
        run.Until("MainView/headPortraitPanel/playerName");
        run.Do("click UI Root/background/MainView/menu1/socialButton");
        run.Until(View + "bgPanel/modelPanel/btnOK/txtCancel");
        run.Do("click " + View + "rightPart/tabButton/button2");
        run.Do("click " + View + "rightPart/tabButton/partButtons/button3");
        run.Until(Card + "name \"蔷薇长裙\"");
        return role;
    }

    // The dress bought with the card's buy button, then tried on in the wardrobe with the GM's wing and worn with btnOK:
    // the server's role wears them (the body part the dress's ClothTemplate avatar 100302, the wing 100601) and so does
    // the player's avatar in the castle.
    [Fact]
    public void BuyAndWearADress()
    {
        using (PlayerRun run = new PlayerRun("dresser"))
        {
            server::GameServer.Role role = OpenDressShop(run, "dresser", 60);

            run.Do("click " + Card + "buyPart/buyBtn");
            run.Until("textOriginal \"购买成功\"");
            // Role state is read under the server's Sync lock, since the in-process server changes
            // it from its own threads.
            lock (run.Server.Sync)
            {
                // 60 diamonds less the dress's 60 leaves 0.
                Assert.Equal(0, role.Values[server::PlayerInfoType.Diamond]);
                // Buying only adds the dress to the bag; it is not worn until btnOK.
                Assert.False(role.Items.Single(i => i.template_id == 100302).is_equip);
            }

            run.Do("click " + View + "rightPart/tabButton/button1");
            run.Do("click " + Card + "icon");
            run.Do("click " + View + "rightPart/tabButton/partButtons/button6");
            run.Do("click " + Card + "icon");
            run.Do("click " + View + "bgPanel/modelPanel/btnOK");
            run.Until("textOriginal \"穿戴成功\"");
            lock (run.Server.Sync)
            {
                Assert.True(role.Items.Single(i => i.template_id == 100302).is_equip);
                Assert.False(role.Items.Single(i => i.template_id == 100301).is_equip);
                Assert.Equal(100302, role.Avatar.Single(p => p.type == 3).avator_id);
                Assert.True(role.Items.Single(i => i.template_id == 100601).is_equip);
            }
            // Closing the wardrobe and running 10 frames gives the castle avatar time to load the
            // worn parts.
            run.Do("click " + View + "buttonClose");
            run.Do("frames 10");
            string avatar = run.Do("ui Player_" + role.Info.user_id);
            Assert.Contains("AvatarCharacter/100302(Clone)", avatar);
            Assert.Contains("/100601(Clone)", avatar);
        }
    }

    // With too few diamonds the buy button says so and nothing is bought.
    [Fact]
    public void BuyingWithTooFewDiamonds()
    {
        using (PlayerRun run = new PlayerRun("pauper"))
        {
            // 59 is one diamond short of the dress's 60.
            server::GameServer.Role role = OpenDressShop(run, "pauper", 59);

            run.Do("click " + Card + "buyPart/buyBtn");
            run.Until("textOriginal \"你的钻石不足！\"");
            lock (run.Server.Sync) Assert.DoesNotContain(role.Items, i => i.template_id == 100302);
        }
    }
}
