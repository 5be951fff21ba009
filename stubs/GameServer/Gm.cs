// Stands in for the game server: the GM commands a GM account (the server's gm accounts, permission 1 in sc_10004)
// types in chat as "-gm TYPE ARGS" (cs_10990; there is no answer, the server pushes what changed).
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Session
    {
        const int ArenaMap = 2002;      // MapTemplate 2002 竞技场

        bool HandleGm(int cmd, Stream body)
        {
            if (cmd != 10990) return false;
            cs_10990 cs = Serializer.Deserialize<cs_10990>(body);
            if (!account.Gm) return true;
            int n;
            int value = cs.para.Count > 0 && int.TryParse(cs.para[0], out n) ? n : 0;
            switch (cs.gm_type)
            {
                case "gold": Give((int)PlayerInfoType.Gold, value); break;
                case "diamond": Give((int)PlayerInfoType.Diamond, value); break;
                case "item":
                    if (Tables.Row("ItemTemplate", value) != null) Give(value, cs.para.Count > 1 && int.TryParse(cs.para[1], out n) ? n : 1);
                    break;
                case "level":
                    if (Tables.Row("GrowTemplate", value) == null) return true;   // the levels there are
                    inGame.SetLevel(value);
                    SendValues();
                    break;
                case "fight":   // GMPanel: 单人战斗 (1), 双人战斗 (2); system 0 (BattleSystem.gm)
                    if (inGame.Fight != null) return true;
                    if (value == 1) Fight.Start(server, 0, GuideMap, new List<Fight.Unit> { Fight.Player(inGame) }, Fight.Monsters(GuideMap, inGame.Info.level));
                    else if (value == 2)
                    {
                        Session other = null;
                        foreach (Session s in server.Online.Values)
                            if (s != this && s.inGame.Fight == null) other = s;
                        if (other == null) Console.WriteLine("gm: fight 2 needs another role in game");
                        else Fight.Start(server, 0, ArenaMap, new List<Fight.Unit> { Fight.Player(inGame) }, new List<Fight.Unit> { Fight.Player(other.inGame) });
                    }
                    break;
                case "delete_role":
                    Role role = inGame;
                    Send(10006, new sc_10006 { reason = 7 });   // 角色被删除: the client closes the connection
                    LeaveGame();
                    inGame = selected = null;
                    server.DeleteRole(account, role);
                    break;
                default: Console.WriteLine("gm: unknown command " + cs.gm_type); break;
            }
            return true;
        }

        // An award of an ItemTemplate id (a currency into the values), pushed with the notice that has the client show the gain.
        void Give(int templateId, int amount)
        {
            if (amount <= 0) return;
            item_info item = inGame.Award(templateId, amount);
            if (item == null) SendValues(1);
            else SendItems(1, new[] { item }, 1);
        }
    }
}
