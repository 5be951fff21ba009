extern alias server;
using Xunit;

[Collection("Player")]
public class SkillTests
{
    const string View = "UI Root/ui/SkillView/";

    // A role in town with the gold and skill fragments (ItemTemplate 40001) given opens the skill book from MainView.
    static server::GameServer.Role OpenSkillBook(PlayerRun run, string account, long gold, int fragments)
    {
        server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, account), 1, "技能学徒", 1, 1);
        role.Values[server::PlayerInfoType.Gold] = gold;
        // Fragments are added only when the count is above zero.
        if (fragments > 0) role.AddItem(40001, fragments);
        run.Start();
        run.Until("MainView/headPortraitPanel/playerName");
        run.Do("click UI Root/background/MainView/menu1/skillButton");
        run.Until(View + "ContentBg2/desHoder/name \"普通攻击\"");
        return role;
    }

    // The normal attack upgraded for SkillUpgradeTemplate's 100 gold and 2 fragments: the success panel shows its next
    // level and the server's role holds 100102, paid for; then carried with the use button in the first slot.
    [Fact]
    public void UpgradeAndCarryASkill()
    {
        using (PlayerRun run = new PlayerRun("skiller"))
        {
            // Exactly the upgrade's 100 gold and 2 fragments, so both are used up.
            server::GameServer.Role role = OpenSkillBook(run, "skiller", 100, 2);

            run.Do("click " + View + "ContentBg2/upgradeBtn");
            string ui = run.Until("UpgradeSucessPanel/curDes \"发射一枚威力更大的炮弹。\"");
            Assert.Contains("ListItem0/SkillIcon100102/levelLabel \"2级\"", ui);
            lock (run.Server.Sync)
            {
                Assert.Contains(role.Skills, s => s.skill_id == 100102);
                Assert.Equal(0, role.Values[server::PlayerInfoType.Gold]);
                // Both fragments are spent, so no stack is left.
                Assert.DoesNotContain(role.Items, i => i.template_id == 40001);
            }

            run.Do("click " + View + "ContentBg2/useBtn");
            run.Until(View + "ContentBg3/iconHoder/SkillIcon100102/levelLabel \"2级\"");
            lock (run.Server.Sync)
            {
                var skill = role.Skills.Find(s => s.skill_id == 100102);
                Assert.True(skill.is_equip);
                // Slot index 1 is the first slot.
                Assert.Equal(1, skill.skill_index);
            }
        }
    }

    // With no gold the upgrade is refused before it is sent ("金币不足"), and closing the book with nothing carried asks.
    [Fact]
    public void NoGoldRefusesTheUpgrade()
    {
        using (PlayerRun run = new PlayerRun("pauper"))
        {
            // The fragments are there, so only the gold is lacking.
            server::GameServer.Role role = OpenSkillBook(run, "pauper", 0, 2);

            run.Do("click " + View + "ContentBg2/upgradeBtn");
            run.Until("textOriginal \"金币不足\"");
            // The skill stays at 100101, not upgraded.
            lock (run.Server.Sync) Assert.Contains(role.Skills, s => s.skill_id == 100101);

            // Nothing has been carried, so closing asks for confirmation.
            run.Do("click " + View + "buttonClose");
            run.Until("popupConfirmView/content \"你确定不装备任何技能和道具？\"");
        }
    }
}
