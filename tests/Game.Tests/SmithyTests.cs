extern alias server;
using Xunit;

[Collection("Player")]
public class SmithyTests
{
    /// <summary>
    /// Prefix of every smithy control path, so the taps and waits below name only the part inside
    /// the view.
    /// </summary>
    const string Smithy = "UI Root/ui/SmithyView/";

    // A role with the stone and gold of one strengthening opens the smithy from MainView on its weapon (the career's
    // default dress, selected first) and taps strengthen: the server takes EquipStrengthenTemplate's cost (a stone, 100
    // gold) and the weapon is +1 with that level's attack; the next tap, with no stone left, is refused with its text.
    [Fact]
    public void StrengthensTheWeapon()
    {
        using (PlayerRun run = new PlayerRun("smith"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "smith"), 1, "铁匠", 0, 0);
            // 150 gold covers one strengthening at 100 and leaves 50, the value the currency view
            // must then show.
            role.Values[server::PlayerInfoType.Gold] = 150;
            // Only one stone, so the second tap has none left and must be refused.
            role.AddItem(30001, 1);
            // The career's default weapon; the asserts read this item, so they check the server's
            // own state.
            server::pb.item_info weapon = role.Items.Find(i => i.template_id == 100401);
            run.Start();
            run.Until("MainView/headPortraitPanel/playerName");
            // On MainView this button is the one that opens the smithy.
            run.Do("click UI Root/background/MainView/menu1/achievementButton");
            // Wait until the strengthen part shows 0/3 before tapping, or the tap could hit a view
            // still loading.
            run.Until("strengthCount/attrNum \"0/3\"");

            run.Do("click " + Smithy + "ContentBg2/strengthPart/btnStrength");
            string ui = run.Until("strengthCount/attrNum \"1/3\"");
            Assert.Contains("titlePart/name \"短管火枪+1\"", ui);
            Assert.Contains("strengthPart/strengthAttr/attr1/attrNum \"105\"", ui);
            Assert.Contains(Smithy + "currencyItemView/value \"50\"", ui);
            Assert.Equal(1, weapon.strength_level);
            Assert.Equal(50, role.Values[server::PlayerInfoType.Gold]);
            Assert.DoesNotContain(role.Items, i => i.template_id == 30001);

            run.Do("click " + Smithy + "ContentBg2/strengthPart/btnStrength");
            // A refused tap must leave the level at +1 and show its text.
            run.Until("textOriginal \"强化石不足\"");
            Assert.Equal(1, weapon.strength_level);
        }
    }

    // At level 8 a weapon at +3 stages up (EquipQualityTemplate 100401_1: level 5, +3, a stage stone and 500 gold) and
    // the success panel shows the stage gained; its stage and strength then move onto a second weapon for the difference
    // of their EquipTransferTemplate costs (1_3 less 0_0: 1300 gold), the first going back to its base.
    [Fact]
    public void StagesUpThenTransfers()
    {
        using (PlayerRun run = new PlayerRun("forger"))
        {
            server::GameServer.Role role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "forger"), 1, "锻造师", 0, 0);
            // Info and Values are both set to 8, above the stage-up's level 5.
            role.Values[server::PlayerInfoType.Level] = role.Info.level = 8;
            // 1800 is the 500 for stage-up plus the 1300 for the transfer, so the gold ends at
            // exactly 0.
            role.Values[server::PlayerInfoType.Gold] = 1800;
            role.AddItem(30002, 1);
            // A second weapon of the same template, at base stage and strength, as the transfer
            // target.
            server::pb.item_info weapon = role.Items.Find(i => i.template_id == 100401), second = role.AddItem(100401, 1);
            // +3 is the strength the stage-up requires.
            weapon.strength_level = 3;
            run.Start();
            run.Until("MainView/headPortraitPanel/playerName");
            run.Do("click UI Root/background/MainView/menu1/achievementButton");
            run.Do("click " + Smithy + "tabButton/button2");
            run.Until("stageUpCount/attrNum \"0/3\"");

            run.Do("click " + Smithy + "ContentBg2/stageUpPart/btnStageUp");
            run.Until("stageUpTipPanel/strengthAttr/stageUpCount/attrAdd \"+1\"");
            Assert.Equal(1, weapon.stage);
            Assert.Equal(1300, role.Values[server::PlayerInfoType.Gold]);
            Assert.DoesNotContain(role.Items, i => i.template_id == 30002);

            // Close the success panel first; it covers the tab buttons.
            run.Do("click " + Smithy + "coverPanel");
            run.Do("click " + Smithy + "tabButton/button3");
            // The first icon in the list goes into card1 and the second into card2; the asserts
            // show the first is weapon, the source.
            run.Do("click " + Smithy + "ContentBg2/transferPart/card1/selectBtn");
            run.Do("click " + Smithy + "ContentBg1/itemScrollView/itemsContainer/ItemIcon/icon");
            run.Do("click " + Smithy + "ContentBg2/transferPart/card2/selectBtn");
            run.Do("click " + Smithy + "ContentBg1/itemScrollView/itemsContainer/ItemIcon#2/icon");
            run.Do("click " + Smithy + "ContentBg2/transferPart/btnTransfer");
            run.Until("transferTipPanel/strengthAttr/strengthCount/attrAdd \"+3\"");
            Assert.Equal(new[] { 1, 3, 0, 0 }, new[] { second.stage, second.strength_level, weapon.stage, weapon.strength_level });
            Assert.Equal(0, role.Values[server::PlayerInfoType.Gold]);
        }
    }
}
