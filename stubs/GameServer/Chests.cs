// Stands in for the game server: the treasure chests module (each role's boxes: the free box, the cup box opened by ten
// crowns, up to three victory boxes won in battle; the list, cs_14001, and opening one, cs_14002, with its awards from
// TreasureBoxtemplate and TreasureExperiencetemplate). Times are server seconds, as in sc_10004.
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Role
    {
        public const int FreeOpens = 2;       // the free box holds up to two opens, one more each cool time
        public const int Crowns = 10;         // the cup box opens at ten crowns, then cools down
        public const int VictorySlots = 3;
        public List<treasure_box> Boxes = new List<treasure_box>();   // the free box, the cup box, then the victory boxes
        public int LastBoxId;
    }

    public partial class Session
    {
        static readonly Random chance = new Random();

        bool HandleChests(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 14001: SendBoxes(); return true;
                case 14002: OpenBox(Serializer.Deserialize<cs_14002>(body)); return true;
                default: return false;
            }
        }

        static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        int ArenaStage()
        {
            long stage;
            inGame.Values.TryGetValue(PlayerInfoType.stage, out stage);
            return (int)stage;
        }

        static int CoolTime(treasure_box box)
        {
            return Tables.Row("TreasureBoxtemplate", box.box_type + "_" + box.arean_stage + "_" + box.box_stage).Int("cool_time");
        }

        // The role's boxes as they stand now. A new role's free box has one open and the next comes a cool time later; a
        // free open comes each cool time while it holds fewer than two. The cup box can be opened at ten crowns once it
        // has cooled down. The free and cup boxes are of the role's arena stage, a victory box of the stage it was won at.
        List<treasure_box> Boxes()
        {
            List<treasure_box> boxes = inGame.Boxes;
            int now = Now();
            if (boxes.Count == 0)
            {
                boxes.Add(new treasure_box { box_id = 1, box_type = 1, open_times = 1, arean_stage = ArenaStage() });
                boxes.Add(new treasure_box { box_id = 2, box_type = 2 });
                boxes[0].next_open_time = now + CoolTime(boxes[0]);
                inGame.LastBoxId = 2;
            }
            treasure_box free = boxes[0], cup = boxes[1];
            free.arean_stage = cup.arean_stage = ArenaStage();
            while (free.open_times < Role.FreeOpens && free.next_open_time <= now)
            {
                free.open_times++;
                free.next_open_time = free.open_times < Role.FreeOpens ? free.next_open_time + CoolTime(free) : 0;
            }
            cup.open_times = cup.progress >= Role.Crowns ? 1 : 0;
            return boxes;
        }

        void SendBoxes()
        {
            if (inGame == null) return;
            sc_14001 sc = new sc_14001();
            sc.box_list.AddRange(Boxes());
            Send(14001, sc);
        }

        // Opens a box: the free box while it holds an open, the cup box at ten crowns once cooled down, a victory box once
        // its timer has run out, or before that for ceil(minutes left / 10) diamonds (is_cost). The awards go into the
        // bag and the values (sc_12001, sc_10010), then the result (0 ok, 1 failed: too few diamonds, 2 no such box,
        // 3 it can't be opened now) with the award list.
        void OpenBox(cs_14002 cs)
        {
            if (inGame == null) return;
            sc_14002 sc = new sc_14002();
            treasure_box box = Boxes().Find(b => b.box_id == cs.box_id);
            int now = Now();
            int left = box == null || box.box_type == 1 ? 0 : box.next_open_time - now;
            int cost = left > 0 && cs.is_cost && box.box_type == 3 ? (left + 599) / 600 : 0;
            long diamonds;
            inGame.Values.TryGetValue(PlayerInfoType.Diamond, out diamonds);
            if (box == null) sc.result = 2;
            else if (box.open_times == 0 || left > 0 && cost == 0) sc.result = 3;
            else if (diamonds < cost) sc.result = 1;
            else
            {
                if (cost > 0) inGame.Values[PlayerInfoType.Diamond] = diamonds - cost;
                List<item_info> changed = new List<item_info>();
                foreach (award_info award in BoxAwards(box))
                {
                    item_info item = inGame.Award(award.template_id, award.amount);
                    if (item != null && !changed.Contains(item)) changed.Add(item);
                    sc.award_list.Add(award);
                }
                if (box.box_type == 1)
                {
                    if (box.open_times == Role.FreeOpens) box.next_open_time = now + CoolTime(box);   // the next open starts coming
                    box.open_times--;
                }
                else if (box.box_type == 2)
                {
                    box.progress -= Role.Crowns;
                    box.next_open_time = now + CoolTime(box);
                }
                else inGame.Boxes.Remove(box);
                if (changed.Count > 0) SendItems(1, changed);
                SendValues();
            }
            Send(14002, sc);
        }

        // What a box gives: each certain drop {id,min,max} of its template, each may drop with one chance in two, and the
        // experience TreasureExperiencetemplate gives at the role's level.
        List<award_info> BoxAwards(treasure_box box)
        {
            string key = box.box_type + "_" + box.arean_stage + "_" + box.box_stage;
            Dictionary<string, string> row = Tables.Row("TreasureBoxtemplate", key);
            List<award_info> awards = new List<award_info>();
            AddDrops(awards, row.Ints("certain_drop"), false);
            AddDrops(awards, row.Ints("may_drop"), true);
            Dictionary<string, string> experience = Tables.Row("TreasureExperiencetemplate", inGame.Values[PlayerInfoType.Level] + "_" + key);
            if (experience != null) AddDrops(awards, experience.Ints("certain_drop"), false);
            return awards;
        }

        static void AddDrops(List<award_info> awards, int[] drops, bool may)
        {
            for (int i = 0; i + 2 < drops.Length; i += 3)
                if (!may || chance.Next(2) == 0)
                    awards.Add(new award_info { template_id = drops[i], amount = chance.Next(drops[i + 1], drops[i + 2] + 1) });
        }

        // After a won battle: a victory box in the first free slot, its timer started (a wood box while the cup contest
        // is locked to the role, else silver, gold or diamond by chance), and a crown for the cup box; the list pushed.
        public void AddVictoryBox()
        {
            List<treasure_box> boxes = Boxes();
            if (boxes[1].progress < Role.Crowns) boxes[1].progress++;
            for (int index = 1; index <= Role.VictorySlots; index++)
            {
                if (boxes.Exists(b => b.box_type == 3 && b.index == index)) continue;
                treasure_box box = new treasure_box { box_id = ++inGame.LastBoxId, box_type = 3, index = index, open_times = 1, arean_stage = ArenaStage() };
                box.box_stage = Opened(208) ? chance.Next(1, 4) : 4;
                box.next_open_time = Now() + CoolTime(box);
                boxes.Add(box);
                break;
            }
            SendBoxes();
        }
    }
}
