extern alias server;
using System.Linq;
using Xunit;

[Collection("Player")]
public class BagTests
{
    const string FirstItem = "UI Root/ui/BagView/ContentBg1/itemScrollView/itemsContainer/ItemIcon/icon";
    const string Buttons = "UI Root/ui/BagItemDetailPanel/PosHolder/buttonsPart/";

    // A role's bag opened as the player does, each item through its tip: a chest used gives its gold (TreasureBoxtemplate
    // 1_0_0: 100-200) and is gone; the bag opened again, the starting 新手炮筒 equipped moves to its slot (耳环) and
    // 新手护甲 sold raises the gold by its sell price (10) and leaves the bag.
    [Fact]
    public void UseEquipAndSellFromTheBag()
    {
        using (PlayerRun run = new PlayerRun("bagger"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "bagger"), 1, "背包客", 1, 1);
            // The chest is awarded before Start, so the bag the client loads holds it and lists it
            // first.
            role.Award(9001, 1);
            run.Start();
            run.Until("MainView/headPortraitPanel/playerName");
            run.Do("click UI Root/background/MainView/menu1/bagButton");

            run.Until(FirstItem);
            run.Do("click " + FirstItem);
            run.Until("titlePart/name \"青铜宝箱\"");
            run.Do("click " + Buttons + "btnUse");
            run.Until("textOriginal \"使用成功\"");
            long gold;
            // The role is read under the server's Sync lock, as every check on server state in
            // these tests is.
            lock (run.Server.Sync)
            {
                gold = role.Values[server::PlayerInfoType.Gold];
                Assert.InRange(gold, 100, 200);
                Assert.DoesNotContain(role.Items, i => i.template_id == 9001);
            }

            // The bag is closed and opened again so it lists anew without the used chest; its
            // first item is then 新手炮筒.
            run.Do("click UI Root/ui/BagView/buttonClose");
            run.Do("click UI Root/background/MainView/menu1/bagButton");
            run.Until(FirstItem);
            run.Do("click " + FirstItem);
            run.Until("titlePart/name \"新手炮筒\"");
            run.Do("click " + Buttons + "btnMore");
            run.Do("click " + Buttons + "buttonHolder/btnDress");
            run.Until("equips/equip2/bg/ItemIcon/icon");
            lock (run.Server.Sync) Assert.True(role.Items.Single(i => i.template_id == 20001).is_equip);

            // The equipped 新手炮筒 has left the bag list, so the first item is now 新手护甲.
            run.Do("click " + FirstItem);
            run.Until("titlePart/name \"新手护甲\"");
            run.Do("click " + Buttons + "btnRecycle");
            // The sell price is 10, so a chest that gave 150 gold must now show "160".
            run.Until("currencyItemView/value \"" + (gold + 10) + "\"");
            lock (run.Server.Sync) Assert.DoesNotContain(role.Items, i => i.template_id == 20002);
        }
    }
}
