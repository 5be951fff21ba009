// Stands in for the game server: the battle module (the newbie battle cs_10017, and what a player sends in a battle).
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Session
    {
        const int GuideMap = 2001;      // the training ground (MapTemplate 2001 训练场)
        const int GuideBattles = 5;     // the training battles a role may fight (SceneController: 你已通过所有的训练赛了)
        public const int WinGold = 100, WinExp = 50;

        bool HandleBattle(int cmd, Stream body)
        {
            Fight fight = inGame == null ? null : inGame.Fight;
            switch (cmd)
            {
                case 10017: GuideBattle(); return true;
                case 11002: if (fight != null) fight.Loaded(fight.Of(inGame)); return true;
                case 11003:
                    int percent = Serializer.Deserialize<cs_11003>(body).percent;
                    if (fight != null) fight.Loading(fight.Of(inGame), percent);
                    return true;
                case 11005:
                    int skill = Serializer.Deserialize<cs_11005>(body).skill_id;
                    if (fight != null) fight.UseSkill(inGame, skill, this);
                    else Send(11005, new sc_11005 { ret = 1 });
                    return true;
                case 11007:
                    cs_11007 shot = Serializer.Deserialize<cs_11007>(body);
                    if (fight != null) fight.Fire(inGame, shot.x, shot.y, this);
                    else Send(11007, new sc_11007 { ret = 1 });
                    return true;
                case 11009:
                    cs_11009 move = Serializer.Deserialize<cs_11009>(body);
                    if (fight != null) fight.Move(inGame, move.obj_id, move.x, move.y, move.is_fall, this);
                    return true;
                case 11012: if (fight != null) fight.Quit(inGame, this); return true;
                case 11013: if (fight != null) fight.Pass(inGame, this); return true;
                case 11014:
                    bool auto = Serializer.Deserialize<cs_11014>(body).is_auto;
                    if (fight != null) fight.Auto(inGame, auto, this);
                    return true;
                case 11016:
                    cs_11016 land = Serializer.Deserialize<cs_11016>(body);
                    if (fight != null) fight.Land(land.x, land.y, land.bullet_id, land.is_border);
                    return true;
                case 11018:
                    int fell = Serializer.Deserialize<cs_11018>(body).obj_id;
                    if (fight != null) fight.Fall(fell);
                    return true;
                case 11022:
                    int dir = Serializer.Deserialize<cs_11022>(body).dir;
                    if (fight != null) fight.Face(inGame, dir);
                    return true;
                default: return false;
            }
        }

        // The newbie battle (system 3): the role against the monsters of the training ground, while it has training battles left.
        void GuideBattle()
        {
            if (inGame == null) return;
            if (inGame.Fight != null || inGame.GuideTimes >= GuideBattles)
            {
                Send(10017, new sc_10017 { ret = 1 });
                return;
            }
            Send(10014, new sc_10014 { guide_times = inGame.GuideTimes });
            Send(10017, new sc_10017 { ret = 0 });
            Fight.Start(server, 3, GuideMap, new List<Fight.Unit> { Fight.Player(inGame) }, Fight.Monsters(GuideMap, 1));
        }

        // A battle won: its award (gold and exp, into the role's values), a newbie battle counted, a victory box.
        public List<award_info> Won(int system)
        {
            List<award_info> awards = new List<award_info>
            {
                new award_info { template_id = (int)PlayerInfoType.Gold, add_amount = WinGold },
                new award_info { template_id = (int)PlayerInfoType.Exp, add_amount = WinExp }
            };
            foreach (award_info award in awards)
            {
                inGame.Award(award.template_id, award.add_amount);
                award.amount = (int)inGame.Values[(PlayerInfoType)award.template_id];
            }
            SendValues();
            if (system == 3) inGame.GuideTimes++;
            AddVictoryBox();
            return awards;
        }
    }
}
