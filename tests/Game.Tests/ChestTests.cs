extern alias server;
using System;
using Xunit;

[Collection("Player")]
public class ChestTests
{
    const string MainView = "UI Root/background/MainView/";

    // Closes the get-chest panel: a tap shows the next award, the last tap closes it.
    static void TakeAwards(PlayerRun run)
    {
        // Each tap shows the next award or closes the panel. There are at most 6 taps, 45 frames
        // apart, and the loop stops once the panel is gone.
        for (int i = 0; i < 6 && run.Do("ui").Contains("getChestPanel"); i++)
        {
            run.Do("click UI Root/ui/TreasureView/coverPanel");
            run.Do("frames 45");
        }
    }

    // A role at the level that shows the free chest taps it in MainView: the server gives the awards of its
    // TreasureBoxtemplate row (the gold shown on the get-chest panel is in the role's values; with it the role can
    // strengthen its weapon, so the smithy's red dot shows) and the chest's countdown shows; tapped again before the
    // time, it only shows its preview with the time left and gives nothing.
    [Fact]
    public void FreeChestOpensThenCountsDown()
    {
        using (PlayerRun run = new PlayerRun("chester"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "chester"), 1, "宝箱猎人", 1, 1);
            // Level 5 is the level at which the free chest shows.
            role.Values[server::PlayerInfoType.Level] = role.Info.level = 5;
            role.AddItem(20001, 1);
            role.AddItem(30001, 1);
            run.Start();
            run.Until("commonChest/crownLabel/condition \"0/10\"");
            // The smithy's red dot is not shown before the chest's gold arrives.
            Assert.Contains("no active object", run.Do("ui " + MainView + "menu1/achievementButton/rp"));

            run.Do("click " + MainView + "chestPanel/commonChests/freeChest");
            string ui = run.Until("getChestPanel/bg/itemSmall/lbName \"金币\"");
            Assert.Contains("getChestPanel/bg/title \"免费宝箱（〇阶）\"", ui);
            long gold = role.Values[server::PlayerInfoType.Gold];
            Assert.InRange(gold, 100, 200);
            Assert.Contains("getChestPanel/bg/itemSmall/lbNum \"+" + gold + "\"", ui);
            Assert.Equal(0, role.Boxes[0].open_times);
            // The next opening is about 4 hours away (14400 s), which the timer then shows as
            // "03:5x".
            Assert.InRange(role.Boxes[0].next_open_time - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 14000, 14400);
            TakeAwards(run);
            Assert.Contains("freeChest/timelabel/time \"03:5", run.Do("ui"));
            // The red dot is now listed as an active object.
            Assert.StartsWith(MainView + "menu1/achievementButton/rp\n", run.Do("ui " + MainView + "menu1/achievementButton/rp"));

            run.Do("click " + MainView + "chestPanel/commonChests/freeChest");
            // Before its time, the chest only opens its preview and gives no gold.
            run.Until("viewChestPanel/bg/timeSp/timeLabel \"3小时5");
            Assert.Equal(gold, role.Values[server::PlayerInfoType.Gold]);
        }
    }

    // Victory boxes the battle's end adds (wood boxes while the cup contest is locked, and the free chest hidden): one
    // opened before its time for ceil(minutes left / 10) diamonds, the next refused for too few diamonds.
    [Fact]
    public void VictoryChestOpensEarlyForDiamonds()
    {
        using (PlayerRun run = new PlayerRun("victor"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "victor"), 1, "常胜将军", 1, 1);
            // One diamond pays for the first early box only. With, say, 8 minutes left, ceil(8 /
            // 10) = 1.
            role.Values[server::PlayerInfoType.Diamond] = 1;
            run.Start();
            Assert.DoesNotContain("freeChest", run.Until("specialChest1/chestSlotHint \"宝箱位\""));
            lock (run.Server.Sync)
            {
                // Each call adds one wood box. They are added under the lock since the server runs
                // alongside.
                run.Server.Online[role.Info.user_id].AddVictoryBox();
                run.Server.Online[role.Info.user_id].AddVictoryBox();
            }
            run.Until("specialChest2/title \"木宝箱\"");

            run.Do("click " + MainView + "chestPanel/specialChests/specialChest1");
            run.Until("viewChestPanel/bg/openBtn/goodLb \"1\"");
            run.Do("click UI Root/ui/TreasureView/viewChestPanel/bg/openBtn");
            run.Until("getChestPanel/bg/title \"木宝箱\"");
            Assert.Equal(0, role.Values[server::PlayerInfoType.Diamond]);
            Assert.Equal(3, role.Boxes.Count);
            TakeAwards(run);

            run.Do("click " + MainView + "chestPanel/specialChests/specialChest2");
            run.Until("viewChestPanel/bg/openBtn/goodLb \"1\"");
            run.Do("click UI Root/ui/TreasureView/viewChestPanel/bg/openBtn");
            // The second box also costs 1, but no diamond is left.
            run.Until("钻石不足");
        }
    }
}
