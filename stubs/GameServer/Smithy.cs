// Stands in for the game server: the smithy (cs_12100 strengthen, cs_12101 stage up, cs_12102 transfer) on the role's
// equipment, by the rules the client mirrors (ItemData.IsCanStrength/IsCanStageUp, SmithyTransferView) from the same
// tables; each change goes out as sc_10010 (the gold) and sc_12001 (the items, the stones spent) before the result
// (0 done, else the code of SmithyController.ShowSocketErrorMsg's text).
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Session
    {
        bool HandleSmithy(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 12100: Send(12100, new sc_12100 { result = Strengthen(Serializer.Deserialize<cs_12100>(body).item_id) }); return true;
                case 12101: StageUp(Serializer.Deserialize<cs_12101>(body).item_id); return true;
                case 12102: Transfer(Serializer.Deserialize<cs_12102>(body)); return true;
                default: return false;
            }
        }

        // One of the role's items that has an EquipTemplate row, or null.
        item_info Equipment(long itemId)
        {
            return inGame.Items.Find(i => i.item_id == itemId && i.amount > 0 && Tables.Row("EquipTemplate", i.template_id) != null);
        }

        // One level more, below its stage's strengthen_up (EquipQualityTemplate), for the next level's strengthen_cost
        // (EquipStrengthenTemplate): 1 no such equipment, 13 not open, 2 at the limit, 3 stones short, 10 gold short.
        int Strengthen(long itemId)
        {
            item_info item = Equipment(itemId);
            if (item == null) return 1;
            if (!Opened(301)) return 13;
            Dictionary<string, string> stage = Tables.Row("EquipQualityTemplate", item.template_id + "_" + item.stage);
            Dictionary<string, string> next = Tables.Row("EquipStrengthenTemplate", item.template_id + "_" + item.stage + "_" + (item.strength_level + 1));
            if (next == null || item.strength_level >= stage.Int("strengthen_up")) return 2;
            int[] cost = next.Ints("strengthen_cost");
            int result = Short(cost);
            if (result != 0) return result;
            item.strength_level++;
            Changed(cost, item);
            return 0;
        }

        // One stage more, below its max_quality (EquipTemplate), at the next stage's need_level and need_strengthen_lv, for
        // its cost (EquipQualityTemplate): 1 no such equipment, 13 not open, 5 at the top, 6 level short, 7 strength short,
        // 3 stones short, 10 gold short; sc_12101 carries the item before and after.
        void StageUp(long itemId)
        {
            item_info item = Equipment(itemId);
            sc_12101 sc = new sc_12101();
            Dictionary<string, string> next = item == null ? null : Tables.Row("EquipQualityTemplate", item.template_id + "_" + (item.stage + 1));
            int[] cost = next == null ? new int[0] : next.Ints("cost");
            if (item == null) sc.result = 1;
            else if (!Opened(302)) sc.result = 13;
            else if (next == null || item.stage >= Tables.Row("EquipTemplate", item.template_id).Int("max_quality")) sc.result = 5;
            else if (inGame.Values[PlayerInfoType.Level] < next.Int("need_level")) sc.result = 6;
            else if (item.strength_level < next.Int("need_strengthen_lv")) sc.result = 7;
            else sc.result = Short(cost);
            if (sc.result == 0)
            {
                sc.old_item = Serializer.DeepClone(item);
                item.stage++;
                Changed(cost, item);
                sc.new_item = item;
            }
            Send(12101, sc);
        }

        // The stage and strength of the old equipment move to the new one (the old goes back to its EquipTemplate base),
        // which the old must outrank, for the difference of their EquipTransferTemplate costs in gold (none if below):
        // 1 no such equipment, 13 not open, 9 the old doesn't outrank the new, 10 gold short; sc_12102 carries the new one
        // before and after.
        void Transfer(cs_12102 cs)
        {
            item_info old = Equipment(cs.old_item_id), item = Equipment(cs.new_item_id);
            sc_12102 sc = new sc_12102();
            if (old == null || item == null) sc.result = 1;
            else if (!Opened(303)) sc.result = 13;
            else if (old.stage < item.stage || old.stage == item.stage && old.strength_level <= item.strength_level) sc.result = 9;
            int gold = sc.result != 0 ? 0 : Math.Max(0, Tables.Row("EquipTransferTemplate", old.stage + "_" + old.strength_level).Int("cost")
                - Tables.Row("EquipTransferTemplate", item.stage + "_" + item.strength_level).Int("cost"));
            if (sc.result == 0) sc.result = Short(new[] { (int)PlayerInfoType.Gold, gold });
            if (sc.result == 0)
            {
                sc.new_item_former_info = Serializer.DeepClone(item);
                item.stage = old.stage;
                item.strength_level = old.strength_level;
                Dictionary<string, string> equip = Tables.Row("EquipTemplate", old.template_id);
                old.stage = equip.Int("base_quality");
                old.strength_level = equip.Int("base_strengthen");
                Changed(new[] { (int)PlayerInfoType.Gold, gold }, item, old);
                sc.new_item_later_info = item;
            }
            Send(12102, sc);
        }

        // 0 when the role holds a cost as the tables write it ([{id,amount},...]), else 10 for gold short, 3 for items.
        int Short(int[] cost)
        {
            for (int i = 0; i + 1 < cost.Length; i += 2)
                if (Holding(cost[i]) < cost[i + 1]) return cost[i] == (int)PlayerInfoType.Gold ? 10 : 3;
            return 0;
        }

        // Takes the cost (the gold from the values, the rest from the bag's stacks), sets the items' attributes for their
        // new stage and strength and pushes the values (sc_10010), then the items with the stacks spent (sc_12001): the
        // smithy's panels redraw on the bag's update and read the gold then.
        void Changed(int[] cost, params item_info[] items)
        {
            List<item_info> changed = new List<item_info>(items);
            for (int i = 0; i + 1 < cost.Length; i += 2)
            {
                if (cost[i] == (int)PlayerInfoType.Gold)
                {
                    inGame.Values[PlayerInfoType.Gold] -= cost[i + 1];
                    continue;
                }
                int left = cost[i + 1];
                foreach (item_info stack in inGame.Items.FindAll(it => it.template_id == cost[i] && it.amount > 0))
                {
                    int take = Math.Min(left, stack.amount);
                    stack.amount -= take;
                    left -= take;
                    changed.Add(stack);
                    if (left == 0) break;
                }
            }
            inGame.Items.RemoveAll(it => it.amount == 0);
            foreach (item_info item in items) SetAttributes(item);
            SendValues();
            SendItems(1, changed);
        }

        // The attributes its smithing adds to the equipment's own (extra_attr): the equip_attr of each stage it reached
        // (EquipQualityTemplate) and the strengthen_attr of each level it has at its stage (EquipStrengthenTemplate).
        static void SetAttributes(item_info item)
        {
            item.equip_info.extra_attr.Clear();
            for (int stage = 1; stage <= item.stage; stage++)
                Role.AddAttributes(item.equip_info.extra_attr, Tables.Row("EquipQualityTemplate", item.template_id + "_" + stage)["equip_attr"]);
            for (int level = 1; level <= item.strength_level; level++)
                Role.AddAttributes(item.equip_info.extra_attr, Tables.Row("EquipStrengthenTemplate", item.template_id + "_" + item.stage + "_" + level)["strengthen_attr"]);
        }
    }
}
