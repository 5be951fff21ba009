// Stands in for the game server: the role's items and values (currencies, level, exp), shared by the modules: an item
// made from its template with an id unique on the server, an award into the bag or values, and the pushes the client
// keeps them by (sc_12001, sc_10010; each followed by the red dots they decide).
using System;
using System.Collections.Generic;
using System.Threading;
using pb;

namespace GameServer
{
    public partial class Role
    {
        static long lastItemId;

        // A new item of the ItemTemplate id in the role's bag; equipment carries its EquipTemplate.basic_attr, a cloth part
        // (category 3) its cloth_info with its suit.
        public item_info AddItem(int templateId, int amount)
        {
            item_info item = new item_info { item_id = Interlocked.Increment(ref lastItemId), template_id = templateId, amount = amount };
            Dictionary<string, string> equip = Tables.Row("EquipTemplate", templateId);
            if (equip != null)
            {
                item.equip_info = new equip_info();
                AddAttributes(item.equip_info.base_attr, equip["basic_attr"]);
            }
            if (Tables.Row("ItemTemplate", templateId).Int("category_id") == 3) item.cloth_info = new cloth_info { suit_id = SuitOf(templateId) };
            Items.Add(item);
            return item;
        }

        // Adds an attribute list as the tables write it ([{name,0,value},...]: the AttrType name and the value) to the
        // item's attributes, those of one type summed.
        public static void AddAttributes(List<equip_attr> attrs, string list)
        {
            foreach (string attr in list.Trim('[', ']').Split("},{", StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = attr.Trim('{', '}').Split(',');
                int type = (int)Enum.Parse<AttrType>(f[0]);
                equip_attr sum = attrs.Find(a => a.attr == type);
                if (sum == null) attrs.Add(new equip_attr { attr = type, attr_val = int.Parse(f[2]) });
                else sum.attr_val += int.Parse(f[2]);
            }
        }

        // An award of an ItemTemplate id: a currency (category 1, sub-type 0; its id is its PlayerInfoType) adds to the role's
        // values, anything else goes into the bag, onto the role's stack of it if it stacks; returns the bag item (null for a value).
        public item_info Award(int templateId, int amount)
        {
            Dictionary<string, string> row = Tables.Row("ItemTemplate", templateId);
            if (row.Int("category_id") == 1 && row.Int("sub_category_id") == 0)
            {
                long value;
                Values.TryGetValue((PlayerInfoType)templateId, out value);
                Values[(PlayerInfoType)templateId] = value + amount;
                // exp fills a level at its GrowTemplate.exp, and what is over counts in the next one, up to the last level
                Dictionary<string, string> grow;
                while (templateId == (int)PlayerInfoType.Exp && Tables.Row("GrowTemplate", Values[PlayerInfoType.Level] + 1) != null
                    && Values[PlayerInfoType.Exp] >= (grow = Tables.Row("GrowTemplate", Values[PlayerInfoType.Level])).Int("exp"))
                {
                    Values[PlayerInfoType.Exp] -= grow.Int("exp");
                    SetLevel(Info.level + 1);
                }
                return null;
            }
            item_info item = Items.Find(i => i.template_id == templateId);
            if (item == null || row.Int("max_count") <= 1) return AddItem(templateId, amount);
            item.amount += amount;
            return item;
        }

        // The role at a level (from exp or a GM's): the level and its attributes, named as sc_10009's fields.
        public void SetLevel(int level)
        {
            Values[PlayerInfoType.Level] = Info.level = level;
            foreach (KeyValuePair<string, int> a in Fight.Grow(level))
                typeof(attribute).GetProperty(a.Key)?.SetValue(Attribute, a.Value);
        }

        // The default dress of the role's career (CareerTemplate.dress, one cloth item a part, 0 for none; the client keys
        // the career by sex), in the bag and put on; each part's ClothTemplate row (item_sex) names its AvatarTemplate.
        public void PutOnDefaultDress()
        {
            foreach (int templateId in Tables.Row("CareerTemplate", Info.sex).Ints("dress"))
            {
                if (templateId == 0) continue;
                item_info item = AddItem(templateId, 1);
                item.is_equip = true;
                int avatarId = Tables.Row("ClothTemplate", templateId + "_" + Info.sex).Int("avatar_id");
                Avatar.Add(new model_info_send { type = Tables.Row("AvatarTemplate", avatarId).Int("part"), avator_id = avatarId });
            }
        }
    }

    public partial class Session
    {
        // The bag: update_flag 0 is the whole bag, 1 the items that changed (the client merges them by item_id; amount 0 removes one);
        // notice_type 1 shows what was gained as a floating tip and in chat, 2 in chat only.
        void SendItems(int updateFlag, IEnumerable<item_info> items, int noticeType = 0)
        {
            sc_12001 sc = new sc_12001 { update_flag = updateFlag, notice_type = noticeType };
            sc.item_list.AddRange(items);
            Send(12001, sc);
            SendRedDots();
        }

        // The role's values as it holds them now (notice type as for the bag: the client shows the values that grew).
        void SendValues(int noticeType = 0)
        {
            sc_10010 sc = new sc_10010();
            foreach (KeyValuePair<PlayerInfoType, long> v in inGame.Values)
                sc.info_list.Add(new user_info { type = (int)v.Key, value = v.Value, notice_type = noticeType });
            Send(10010, sc);
            SendRedDots();
        }
    }
}
