// Stands in for the game server: the skill module (the role's skills and props: the book, upgrades, carrying them in slots).
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Role
    {
        List<skill_props_info> skills;

        // The role's skills and props (SkillTemplate type 1 and 2), one a skill at its level: at first each skill's level 1
        // (the rows no upgrade leads to); the carried ones have is_equip and their 1-based slot skill_index.
        public List<skill_props_info> Skills
        {
            get
            {
                if (skills == null)
                {
                    skills = new List<skill_props_info>();
                    HashSet<string> upgraded = new HashSet<string>();
                    foreach (Dictionary<string, string> row in Tables.Rows("SkillUpgradeTemplate").Values) upgraded.Add(row["next_skill_id"]);
                    foreach (string id in Tables.Rows("SkillTemplate").Keys)
                        if (!upgraded.Contains(id)) skills.Add(new skill_props_info { skill_id = int.Parse(id) });
                }
                return skills;
            }
        }

        // A skill is open (and the role has it) from its SkillTemplate.open_level on.
        public skill_props_info Skill(int skillId)
        {
            skill_props_info skill = Skills.Find(s => s.skill_id == skillId);
            if (skill != null) skill.is_open = skill.is_active = Tables.Row("SkillTemplate", skillId).Int("open_level") <= Info.level;
            return skill;
        }

        // The slots of a type open at the role's level (SkillSlotTemplate need_level).
        public int Slots(int type)
        {
            int slots = 0;
            foreach (Dictionary<string, string> row in Tables.Rows("SkillSlotTemplate").Values)
                if (row.Int("type") == type && row.Int("need_level") <= Info.level) slots++;
            return slots;
        }
    }

    public partial class Session
    {
        bool HandleSkill(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 12300: SendSkills(2, inGame.Skills); SendSkills(1, inGame.Skills); return true;
                case 12301: UpgradeSkill(Serializer.Deserialize<cs_12301>(body).skill_id); return true;
                case 12302: CarrySkill(Serializer.Deserialize<cs_12302>(body)); return true;
                default: return false;
            }
        }

        // sc_12300: the skills of a type among these (the client merges them by skill_id) and the type's open slots.
        void SendSkills(int type, IEnumerable<skill_props_info> skills)
        {
            sc_12300 sc = new sc_12300 { type = type, blank = inGame.Slots(type) };
            foreach (skill_props_info s in skills)
                if (Tables.Row("SkillTemplate", s.skill_id).Int("type") == type) sc.info.Add(inGame.Skill(s.skill_id));
            Send(12300, sc);
        }

        // Upgrade to SkillUpgradeTemplate.next_skill_id for its cost in gold and need_item (template id, amount, ...):
        // 1 not open, 7 top level, 8 gold short, 6 items short.
        void UpgradeSkill(int skillId)
        {
            skill_props_info skill = inGame.Skill(skillId);
            Dictionary<string, string> upgrade = Tables.Row("SkillUpgradeTemplate", skillId);
            int[] need = upgrade == null ? new int[0] : upgrade.Ints("need_item");
            sc_12301 sc = new sc_12301 { old_skill_id = skillId };
            if (skill == null || !skill.is_open) sc.ret = 1;
            else if (upgrade.Int("next_skill_id") == 0) sc.ret = 7;
            else if (inGame.Values[PlayerInfoType.Gold] < upgrade.Int("cost")) sc.ret = 8;
            else if (!Holds(need)) sc.ret = 6;
            if (sc.ret == 0)
            {
                List<item_info> paid = new List<item_info>();
                for (int i = 0; i + 1 < need.Length; i += 2)
                {
                    int left = need[i + 1];
                    foreach (item_info it in inGame.Items.FindAll(it => it.template_id == need[i]))
                    {
                        if (left == 0) break;
                        int take = Math.Min(left, it.amount);
                        it.amount -= take;
                        left -= take;
                        paid.Add(it);
                    }
                }
                inGame.Items.RemoveAll(it => it.amount == 0);
                inGame.Values[PlayerInfoType.Gold] -= upgrade.Int("cost");
                skill.skill_id = upgrade.Int("next_skill_id");
                SendSkills(Tables.Row("SkillTemplate", skillId).Int("type"), new[] { skill });
                SendItems(1, paid);
                SendValues();
            }
            Send(12301, sc);
        }

        // Carry a skill in a slot of its type (1..open slots) or take it off: 1 not open, 2 no such slot, 3 the slot is
        // taken, 4 carried already.
        void CarrySkill(cs_12302 cs)
        {
            skill_props_info skill = inGame.Skill(cs.skill_id);
            sc_12302 sc = new sc_12302 { is_equip = cs.is_equip };
            if (skill == null || !skill.is_open) sc.ret = 1;
            else if (cs.is_equip)
            {
                int type = Tables.Row("SkillTemplate", cs.skill_id).Int("type");
                if (skill.is_equip) sc.ret = 4;
                else if (cs.skill_index < 1 || cs.skill_index > inGame.Slots(type)) sc.ret = 2;
                else if (inGame.Skills.Exists(s => s.is_equip && s.skill_index == cs.skill_index && Tables.Row("SkillTemplate", s.skill_id).Int("type") == type)) sc.ret = 3;
            }
            if (sc.ret == 0)
            {
                skill.is_equip = cs.is_equip;
                skill.skill_index = cs.is_equip ? cs.skill_index : 0;
                SendSkills(Tables.Row("SkillTemplate", cs.skill_id).Int("type"), new[] { skill });
            }
            Send(12302, sc);
        }
    }
}
