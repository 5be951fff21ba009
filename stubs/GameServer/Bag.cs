// Stands in for the game server: the bag module (use, sell, the new-item mark, the bag closed) and equipping (cs_12103).
// The changed items (sc_12001) and values (sc_10010) go out before the result: the client refreshes on them.
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Session
    {
        bool HandleBag(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 12002: UseItem(Serializer.Deserialize<cs_12002>(body)); return true;
                case 12003: SellItem(Serializer.Deserialize<cs_12003>(body)); return true;
                case 12004: return true;   // the bag closed (arrange): the client waits for no answer
                case 12005: SeeNewItems(Serializer.Deserialize<cs_12005>(body)); return true;
                case 12103: Equip(Serializer.Deserialize<cs_12103>(body)); return true;
                default: return false;
            }
        }

        item_info FindItem(long itemId)
        {
            return inGame.Items.Find(i => i.item_id == itemId);
        }

        // Use (type 1: an item of the bag by id, use_cnt of it). A chest (category 1, sub-type 11; use_effect [box type])
        // gives the drops of its TreasureBoxtemplate row at arena stage 0 as a treasure box does (AddDrops); no other item
        // has an effect here. Results as BagController.ShowSocketErrorMsg reads them.
        void UseItem(cs_12002 cs)
        {
            item_info item = cs.type == 1 ? FindItem(cs.id) : null;
            Dictionary<string, string> template = item == null ? null : Tables.Row("ItemTemplate", item.template_id);
            Dictionary<string, string> box = template == null || template.Int("sub_category_id") != 11 ? null
                : Tables.Row("TreasureBoxtemplate", template.Ints("use_effect")[0] + "_0_0");
            int count = Math.Max(cs.use_cnt, 1);
            int result = 0;
            if (cs.type != 1) result = 3;
            else if (item == null) result = 1;
            else if (item.amount < count) result = 2;
            else if (template.Int("need_level") > inGame.Info.level) result = 4;
            else if (template.Int("need_sex") != 2 && template.Int("need_sex") != inGame.Info.sex) result = 5;
            else if (template.Int("can_use") == 0 || box == null) result = 7;
            if (result == 0)
            {
                item.amount -= count;
                if (item.amount == 0) inGame.Items.Remove(item);
                List<award_info> awards = new List<award_info>();
                for (int n = 0; n < count; n++)
                {
                    AddDrops(awards, box.Ints("certain_drop"), false);
                    AddDrops(awards, box.Ints("may_drop"), true);
                }
                List<item_info> changed = new List<item_info> { item };
                foreach (award_info award in awards)
                {
                    item_info got = inGame.Award(award.template_id, award.amount);
                    if (got != null && !changed.Contains(got)) changed.Add(got);
                }
                SendItems(1, changed, 1);
                SendValues();
            }
            Send(12002, new sc_12002 { result = result, template_id = item == null ? 0 : item.template_id });
        }

        // Sell (recycle): sell_cnt of the item (0: all of it) for its sell_price each in sell_type; a worn item stays.
        void SellItem(cs_12003 cs)
        {
            item_info item = FindItem(cs.item_id);
            Dictionary<string, string> template = item == null ? null : Tables.Row("ItemTemplate", item.template_id);
            int count = cs.sell_cnt == 0 && item != null ? item.amount : cs.sell_cnt;
            int result = 0;
            if (item == null) result = 1;
            else if (count <= 0 || count > item.amount) result = 2;
            else if (template.Int("can_sell") == 0 || item.is_equip) result = 8;
            else if (count > 1 && template.Int("can_sell_batch") == 0) result = 9;
            else
            {
                item.amount -= count;
                if (item.amount == 0) inGame.Items.Remove(item);
                item_info got = inGame.Award(template.Int("sell_type"), template.Int("sell_price") * count);
                SendItems(1, got == null ? new[] { item } : new[] { item, got });
                SendValues();
            }
            Send(12003, new sc_12003 { result = result });
        }

        // The new-item marks the player has seen.
        void SeeNewItems(cs_12005 cs)
        {
            sc_12005 sc = new sc_12005 { result = 0 };
            foreach (long id in cs.item_id)
            {
                item_info item = FindItem(id);
                if (item == null) continue;
                item.is_new_get = false;
                sc.item_id.Add(id);
            }
            Send(12005, sc);
        }

        // Equip: each item into its slot, one worn item a category and sub-type; the one it replaces comes off first (the
        // bag shows the old one where the new one was). Equipment (category 2) and cloth parts (3, onto the avatar: Cloth.cs).
        // 11 worn already, 12 neither, 13 the dressing system (400) not open at the role's level.
        void Equip(cs_12103 cs)
        {
            List<item_info> items = new List<item_info>();
            int result = 0;
            foreach (long id in cs.item_id)
            {
                item_info item = FindItem(id);
                if (item == null) result = 1;
                else if (item.is_equip) result = 11;
                else if (Array.IndexOf(new[] { 2, 3 }, Tables.Row("ItemTemplate", item.template_id).Int("category_id")) < 0) result = 12;
                items.Add(item);
            }
            if (result == 0 && !Opened(400)) result = 13;
            if (result == 0) PutOn(items);
            Send(12103, new sc_12103 { result = result });
        }

        // Puts the items on (also a bought cloth worn at once), each in place of the worn one of its slot.
        void PutOn(List<item_info> items)
        {
            Func<item_info, string> slot = i =>
                Tables.Row("ItemTemplate", i.template_id)["category_id"] + "_" + Tables.Row("ItemTemplate", i.template_id)["sub_category_id"];
            foreach (item_info item in items)
            {
                item_info worn = inGame.Items.Find(i => i.is_equip && slot(i) == slot(item));
                if (worn != null)
                {
                    worn.is_equip = false;
                    SendItems(1, new[] { worn });
                }
                item.is_equip = true;
                SendItems(1, new[] { item });
            }
            SendAvatar(items);
        }
    }
}
