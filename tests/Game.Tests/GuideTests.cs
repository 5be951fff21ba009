extern alias server;
using Xunit;

[Collection("Player")]
public class GuideTests
{
    const string Talk = "UI Root/middleground/GuideTalkView/Bottom/";
    const string Step = "UI Root/foreground/GuideView/desc_root/desc_tip ";

    // A role at level 2 gets the tutorial's town group (GuideSystemTemplate group 1, condition Level 2) as it enters:
    // 艾琳's talk, then each step's text over the control to click (a tap on the mask instead only says so), through
    // MainView's skill button into the skill book; the closing talk ends the group, which the server records (cs_10016),
    // and the next login doesn't start it again.
    [Fact]
    public void TheTownGroupLeadsToTheSkillBookAndIsRecorded()
    {
        using (PlayerRun run = new PlayerRun("pupil"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "pupil"), 1, "新手学徒", 1, 1);
            role.Info.level = 2;
            // Both the info and the values carry the level; level 2 is the group's start
            // condition.
            role.Values[server::PlayerInfoType.Level] = 2;
            run.Start();

            run.Until(Talk + "Text/Name \"艾琳\"");
            // Two taps on the talk's cover pass its two lines.
            run.Do("click " + Talk + "cover");
            run.Do("click " + Talk + "cover");
            run.Until(Step + "\"点击这里打开技能册\"");
            // A tap on the mask away from the target only shows the warning and does not move the
            // step on.
            run.Do("click UI Root/foreground/coverPanel");
            run.Until("\"要按指引进行操作哦！\"");
            run.Do("click UI Root/background/MainView/menu1/skillButton");
            run.Until(Step + "\"点击这里携带普通攻击\"");
            run.Do("click UI Root/ui/SkillView/ContentBg2/useBtn");
            run.Until(Step + "\"关闭技能册回到城堡\"");
            run.Do("click UI Root/ui/SkillView/buttonClose");
            run.Until("很好，技能会让你在战斗中更强大。");
            // The group is not recorded until the closing talk is tapped.
            lock (run.Server.Sync) Assert.Equal(0, role.GuideGroup);
            run.Do("click " + Talk + "cover");
            int group = 0;
            // The record reaches the server only after the tap, so it is polled up to 20 times, 15
            // frames apart.
            for (int n = 0; n < 20 && group == 0; n++)
            {
                run.Do("frames 15");
                lock (run.Server.Sync) group = role.GuideGroup;
            }
            Assert.Equal(1, group);

            run.Do("quit");
            // A restart keeps the saved data; the 60 frames give the guide a chance to show if it
            // wrongly started again.
            run.Start();
            run.Until("MainView/headPortraitPanel/playerName");
            run.Do("frames 60");
            Assert.DoesNotContain("GuideTalkView", run.Do("ui"));
        }
    }
}
