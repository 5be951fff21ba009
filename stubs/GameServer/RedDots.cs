// Stands in for the game server: the systems open to a role (SystemOpenTemplate's level conditions) and the red dots
// whose rules the role's holdings decide (sc_10510 sys_update: sys_id, sub_id, visual), sent again with each change of
// the role's items or values: 209_1/209_2 a career/prop skill can be upgraded, 300_1 an equipment can be strengthened,
// 300_2 one can be staged up; each only while its system is open.
using System.Collections.Generic;
using pb;

namespace GameServer
{
    public partial class Session
    {
        // Open when each {1,level} condition of its SystemOpenTemplate row is met.
        bool Opened(int systemId)
        {
            int[] conditions = Tables.Row("SystemOpenTemplate", systemId).Ints("open_condition");
            for (int i = 0; i + 1 < conditions.Length; i += 2)
                if (conditions[i] == 1 && inGame.Values[PlayerInfoType.Level] < conditions[i + 1]) return false;
            return true;
        }

        void SendRedDots()
        {
            sc_10510 sc = new sc_10510();
            sc.sys_update_list.Add(new sys_update { sys_id = 209, sub_id = 1, visual = Opened(210) && CanUpgradeSkill(1) });
            sc.sys_update_list.Add(new sys_update { sys_id = 209, sub_id = 2, visual = Opened(211) && CanUpgradeSkill(2) });
            sc.sys_update_list.Add(new sys_update { sys_id = 300, sub_id = 1, visual = Opened(301) && inGame.Items.Exists(CanStrengthen) });
            sc.sys_update_list.Add(new sys_update { sys_id = 300, sub_id = 2, visual = Opened(302) && inGame.Items.Exists(CanStageUp) });
            Send(10510, sc);
        }

        // How much of an ItemTemplate id the role holds: a currency in its values, anything else in its bag.
        long Holding(int templateId)
        {
            long amount = 0;
            if (Tables.Row("ItemTemplate", templateId).Int("category_id") == 1) inGame.Values.TryGetValue((PlayerInfoType)templateId, out amount);
            else foreach (item_info item in inGame.Items) if (item.template_id == templateId) amount += item.amount;
            return amount;
        }

        // A cost as the tables write it, [{id,amount},...], all held.
        bool Holds(int[] cost)
        {
            for (int i = 0; i + 1 < cost.Length; i += 2)
                if (Holding(cost[i]) < cost[i + 1]) return false;
            return true;
        }

        // A skill of the type (SkillTemplate: 1 career, 2 prop) the role has open whose SkillUpgradeTemplate row leads on
        // and whose items and gold the role holds.
        bool CanUpgradeSkill(int type)
        {
            foreach (skill_props_info skill in inGame.Skills)
            {
                if (Tables.Row("SkillTemplate", skill.skill_id).Int("type") != type || !inGame.Skill(skill.skill_id).is_open) continue;
                Dictionary<string, string> upgrade = Tables.Row("SkillUpgradeTemplate", skill.skill_id);
                if (upgrade != null && upgrade.Int("next_skill_id") != 0 && Holds(upgrade.Ints("need_item"))
                    && Holding((int)PlayerInfoType.Gold) >= upgrade.Int("cost")) return true;
            }
            return false;
        }

        // The client's rules (ItemData.IsCanStrength, IsCanStageUp): below its stage's strengthen limit with the next
        // level's cost held; below its top stage, the next stage's level and strength reached and its cost held.
        bool CanStrengthen(item_info item)
        {
            Dictionary<string, string> stage = Tables.Row("EquipQualityTemplate", item.template_id + "_" + item.stage);
            Dictionary<string, string> next = Tables.Row("EquipStrengthenTemplate", item.template_id + "_" + item.stage + "_" + (item.strength_level + 1));
            return stage != null && next != null && item.strength_level < stage.Int("strengthen_up") && Holds(next.Ints("strengthen_cost"));
        }

        bool CanStageUp(item_info item)
        {
            Dictionary<string, string> equip = Tables.Row("EquipTemplate", item.template_id);
            Dictionary<string, string> next = Tables.Row("EquipQualityTemplate", item.template_id + "_" + (item.stage + 1));
            return equip != null && next != null && item.stage < equip.Int("max_quality") && next.Int("need_level") <= inGame.Values[PlayerInfoType.Level]
                && item.strength_level >= next.Int("need_strengthen_lv") && Holds(next.Ints("cost"));
        }
    }
}
