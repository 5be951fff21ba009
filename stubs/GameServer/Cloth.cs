// Stands in for the game server: the cloth module (霓裳坊): the two shops pushed at login (sc_12200), buying (cs_12201) and
// dyeing (cs_12202); wearing is cs_12103 (Bag.cs's Equip, which puts the parts on the avatar here).
// The changed items (sc_12001), values (sc_10010) and avatar parts (sc_10011) go out before the result.
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Role
    {
        // An item for the role's sex: ItemTemplate.need_sex (2 both).
        public bool ForSex(int templateId)
        {
            int sex = Tables.Row("ItemTemplate", templateId).Int("need_sex");
            return sex == 2 || sex == Info.sex;
        }

        // The suit (SuitTemplate) of the role's sex that holds the cloth, 0 for none.
        public int SuitOf(int templateId)
        {
            foreach (Dictionary<string, string> suit in Tables.Rows("SuitTemplate").Values)
            {
                int[] cloths = suit.Ints("cloths");
                if (Array.IndexOf(cloths, templateId) >= 0 && Array.TrueForAll(cloths, ForSex)) return suit.Int("suit_id");
            }
            return 0;
        }
    }

    public partial class Session
    {
        const int DyeTool = 702001;
        const int DyeCost = 10;   // dye tools a changed part

        bool HandleCloth(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 12201: Buy(Serializer.Deserialize<cs_12201>(body)); return true;
                case 12202: Dye(Serializer.Deserialize<cs_12202>(body)); return true;
                default: return false;
            }
        }

        // The shops of the role's sex: 1 every cloth (GoodsTemplate), 2 the cloths of its suits, each with its suit.
        void SendShops()
        {
            sc_12200 cloths = new sc_12200 { shop_id = 1 };
            sc_12200 suits = new sc_12200 { shop_id = 2 };
            foreach (Dictionary<string, string> goods in Tables.Rows("GoodsTemplate").Values)
            {
                if (!inGame.ForSex(goods.Int("item_id"))) continue;
                goods_info info = new goods_info { goods_id = goods.Int("goods_id"), num = 1, suit_id = inGame.SuitOf(goods.Int("item_id")) };
                cloths.info.Add(info);
                if (info.suit_id != 0) suits.info.Add(info);
            }
            Send(12200, cloths);
            Send(12200, suits);
        }

        // Takes an amount of an ItemTemplate id from the values (a currency) or the bag; the bag items it took from go into paid.
        void Take(int templateId, long amount, List<item_info> paid)
        {
            if (Tables.Row("ItemTemplate", templateId).Int("category_id") == 1)
            {
                inGame.Values[(PlayerInfoType)templateId] -= amount;
                return;
            }
            foreach (item_info item in inGame.Items.FindAll(i => i.template_id == templateId))
            {
                int take = (int)Math.Min(amount, item.amount);
                item.amount -= take;
                amount -= take;
                paid.Add(item);
                if (amount == 0) break;
            }
            inGame.Items.RemoveAll(i => i.amount == 0);
        }

        // Buy goods for their GoodsTemplate.cost ([{id,amount},...] a piece), put on at once when is_use_now is 1:
        // 7 nothing asked, 2 no amount, 3 no such goods, 4 not for the role's sex, 8 its arena_stage above the role's
        // highest, 1 the cost not held.
        void Buy(cs_12201 cs)
        {
            int result = cs.info.Count == 0 ? 7 : 0;
            Dictionary<int, long> cost = new Dictionary<int, long>();
            long stage;
            inGame.Values.TryGetValue(PlayerInfoType.historyMaxStage, out stage);
            foreach (goods_info info in cs.info)
            {
                Dictionary<string, string> goods = Tables.Row("GoodsTemplate", info.goods_id);
                if (info.num <= 0) result = 2;
                else if (goods == null) result = 3;
                else if (!inGame.ForSex(goods.Int("item_id"))) result = 4;
                else if (goods.Int("arena_stage") > stage) result = 8;
                else
                {
                    int[] price = goods.Ints("cost");
                    for (int i = 0; i + 1 < price.Length; i += 2)
                    {
                        long sum;
                        cost.TryGetValue(price[i], out sum);
                        cost[price[i]] = sum + (long)price[i + 1] * info.num;
                    }
                }
                if (result != 0) break;
            }
            foreach (KeyValuePair<int, long> c in cost)
                if (result == 0 && Holding(c.Key) < c.Value) result = 1;
            if (result == 0)
            {
                List<item_info> changed = new List<item_info>();
                foreach (KeyValuePair<int, long> c in cost) Take(c.Key, c.Value, changed);
                List<item_info> bought = new List<item_info>();
                foreach (goods_info info in cs.info)
                {
                    int templateId = Tables.Row("GoodsTemplate", info.goods_id).Int("item_id");
                    item_info item = inGame.AddItem(templateId, info.num);
                    bought.Add(item);
                }
                changed.AddRange(bought);
                SendItems(1, changed);
                SendValues();
                if (cs.is_use_now == 1) PutOn(bought);
            }
            Send(12201, new sc_12201 { ret = result });
        }

        // Dye worn parts with DyeColorsTemplate colours, DyeCost dye tools for each part whose colour changes:
        // 1 no such cloth, 2 not worn, 3 no such colour, 4 the dye tools not held.
        void Dye(cs_12202 cs)
        {
            int result = cs.dye.Count == 0 ? 1 : 0;
            int tools = 0;
            foreach (dye_info dye in cs.dye)
            {
                item_info item = FindItem(dye.item_id);
                if (item == null || item.cloth_info == null) result = 1;
                else if (!item.is_equip) result = 2;
                else if (Tables.Row("DyeColorsTemplate", dye.color_index) == null) result = 3;
                else if (item.cloth_info.color != dye.color_index) tools += DyeCost;
                if (result != 0) break;
            }
            if (result == 0 && Holding(DyeTool) < tools) result = 4;
            if (result == 0)
            {
                List<item_info> dyed = new List<item_info>();
                foreach (dye_info dye in cs.dye)
                {
                    item_info item = FindItem(dye.item_id);
                    item.cloth_info.color = dye.color_index;
                    dyed.Add(item);
                }
                List<item_info> changed = new List<item_info>(dyed);
                Take(DyeTool, tools, changed);
                SendItems(1, changed);
                SendAvatar(dyed);
            }
            Send(12202, new sc_12202 { ret = result });
        }

        // The worn cloth parts (category 3) onto the role's avatar: the part (AvatarTemplate.part) of its ClothTemplate
        // avatar_id for the role's sex, or of that avatar's DyeModelTemplate model when dyed, with the colour; sc_10011.
        void SendAvatar(IEnumerable<item_info> items)
        {
            sc_10011 sc = new sc_10011();
            foreach (item_info item in items)
            {
                if (!item.is_equip || Tables.Row("ItemTemplate", item.template_id).Int("category_id") != 3) continue;
                int avatarId = Tables.Row("ClothTemplate", item.template_id + "_" + inGame.Info.sex).Int("avatar_id");
                if (item.cloth_info.color != 0) avatarId = Tables.Row("DyeModelTemplate", avatarId).Int("dye_model_id");
                model_info_send part = new model_info_send
                {
                    type = Tables.Row("AvatarTemplate", avatarId).Int("part"), avator_id = avatarId, color_index = item.cloth_info.color
                };
                inGame.Avatar.RemoveAll(p => p.type == part.type);
                inGame.Avatar.Add(part);
                sc.info_list.Add(part);
            }
            if (sc.info_list.Count > 0) Send(10011, sc);
        }
    }
}
