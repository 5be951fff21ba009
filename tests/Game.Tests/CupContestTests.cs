extern alias server;
using Xunit;
using ServerRole = server::GameServer.Role;

[Collection("Player")]
public class CupContestTests
{
    const string CupBuilding = "touch Item_Teleport_900000000002/30002(Clone)(Clone)";
    const string View = "UI Root/ui/CupContestView/";

    // A role at level 5 (the cup contest opens there), set up on the server.
    static ServerRole Role(PlayerRun run, string account, string name)
    {
        ServerRole role = run.Server.CreateRole(run.Server.GetAccount(1, 1, account), 1, name, 1, 1);
        // The level is kept both in the role's info and in its values, so both are set to 5.
        role.Info.level = 5;
        role.Values[server::PlayerInfoType.Level] = 5;
        return role;
    }

    // A role 10 short of stage 1's score taps the castle's cup building: a room with the role as its leader. Begin shows
    // the match panel and, with no other room matching, the cup battle (system 1) starts against robots, 4v4, the wind
    // tip over the wind flag. The other side falling out of the map (the server's cs_11018 rule) ends it won: the result
    // view, then the detail panel with the arena score gained, the gold paid and the victory box, the crown and the box
    // counted on the server, the stage raised, and the role back in town with its room, its card showing the new score.
    [Fact]
    public void RoomMatchesAndTheWonCupBattleCountsACrown()
    {
        using (PlayerRun run = new PlayerRun("cupper"))
        {
            ServerRole role = Role(run, "cupper", "杯赛选手");
            // 990 plus the 20 arena points a win gives makes the 1010 checked afterwards.
            role.Values[server::PlayerInfoType.Score] = 990;
            run.Start();
            run.Until("gonggao/Label");
            run.Do(CupBuilding);
            run.Until(View + "room/cards/cardPrefab/info/name \"杯赛选手\"");
            // The trailing newline matches leaderTip itself rather than only some path that
            // continues past it.
            Assert.Contains(View + "room/cards/cardPrefab/leaderTip\n", run.Do("ui " + View + "room"));
            run.Do("click " + View + "btnBegin");
            run.Until("UI Root/foreground/CupContestMatchPanel/time");
            // Matching and loading the fight can outlast the default 600 frames; playerHUD8 is
            // there once all 8 fighters of the 4v4 are shown.
            Assert.Contains("BattleView/top/desc_root/desc_tip \"风会影响导弹的飞行轨迹，风越大影响越大\"", run.Until("BattleSceneView/playerHUD8", 900));
            lock (run.Server.Sync)
            {
                Assert.Equal(1, role.Fight.System);
                // Objects 5 to 8 are the other side; making each one fall ends the fight as a win.
                for (int objId = 5; objId <= 8; objId++) role.Fight.Fall(objId);
            }
            string result = "";
            // Polls the result view up to 20 times, 5 frames apart; the loop condition stores each
            // listing in result.
            for (int n = 0; n < 20 && !(result = run.Do("ui UI Root/message/CupContestBattleResultView_new")).Contains("/winPart"); n++) run.Do("frames 5");
            Assert.Contains("CupContestBattleResultView_new/winPart", result);
            string ui = run.Until("CupContestDetailResultPanel/cupAward/name \"+20\"");
            Assert.Contains("CupContestDetailResultPanel/awards/awardPre/name \"胜利宝箱X1\"", ui);
            Assert.Contains("CupContestDetailResultPanel/awards/awardPre/name \"金币X100\"", ui);
            lock (run.Server.Sync)
            {
                // The won battle counts one crown on this box.
                Assert.Equal(1, role.Boxes[1].progress);
                Assert.Contains(role.Boxes, b => b.box_type == 3);
                Assert.Equal(1010, role.Values[server::PlayerInfoType.Score]);
                Assert.Equal(1, role.Values[server::PlayerInfoType.stage]);
                Assert.Equal(1, role.Values[server::PlayerInfoType.historyMaxStage]);
            }
            // The return to town and the room can take longer than the default wait.
            run.Until(View + "room/cards/cardPrefab/info/scoreNum \"1010\"", 900);
            run.Until("MainView/chestPanel/commonChests/commonChest/crownLabel/condition \"1/10\"");
        }
    }

    // The leader's world invite pops up on another role in game; accepted, the role joins the room. Its Begin is refused
    // by its client (only the leader matches): "房主才能开始匹配", and the room does not match.
    [Fact]
    public void InvitedMemberJoinsButOnlyTheLeaderBegins()
    {
        using (PlayerRun leader = new PlayerRun("cupleader"))
        using (PlayerRun member = new PlayerRun("cupmember", leader))
        {
            Role(leader, "cupleader", "房主");
            // The member's role is created on the leader's server, which both runs share.
            ServerRole joiner = Role(leader, "cupmember", "队员");
            leader.Start();
            member.Start();
            leader.Until("gonggao/Label");
            member.Until("gonggao/Label");
            leader.Do(CupBuilding);
            leader.Until(View + "room/cards/cardPrefab/info/name \"房主\"");
            leader.Do("click " + View + "btnWorldInvite");
            leader.Until("textOriginal \"世界邀请成功\"");
            member.Until("popupConfirmView/content \"房主邀请你加入竞技模式，是否加入\"");
            member.Do("click UI Root/foreground/popupConfirmView/btnConfirm");
            member.Until(View + "room/cards/cardPrefab/info/name \"队员\"");
            member.Do("click " + View + "btnBegin");
            member.Until("textOriginal \"房主才能开始匹配\"");
            leader.Until(View + "room/cards/cardPrefab/info/name \"队员\"");
            // The member's refused Begin must leave the room not matching.
            lock (leader.Server.Sync) Assert.False(joiner.Room.Matching);
        }
    }
}
