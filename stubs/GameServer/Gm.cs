// Stands in for the game server: the GM commands a GM account (the server's gm accounts, permission 1 in sc_10004)
// types in chat as "-gm TYPE ARGS" (cs_10990; there is no answer, the server pushes what changed).
using System;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Session
    {
        bool HandleGm(int cmd, Stream body)
        {
            if (cmd != 10990) return false;
            cs_10990 cs = Serializer.Deserialize<cs_10990>(body);
            if (!account.Gm) return true;
            int n;
            int value = cs.para.Count > 0 && int.TryParse(cs.para[0], out n) ? n : 0;
            switch (cs.gm_type)
            {
                case "gold": AddValue(PlayerInfoType.Gold, value); break;
                case "diamond": AddValue(PlayerInfoType.Diamond, value); break;
                case "level":
                    if (value < 1) return true;
                    inGame.Info.level = value;
                    inGame.Values[PlayerInfoType.Level] = value;
                    SendValues();
                    break;
                case "item":
                    if (Tables.Row("ItemTemplate", value) == null) return true;
                    int amount = cs.para.Count > 1 && int.TryParse(cs.para[1], out n) && n > 0 ? n : 1;
                    SendItems(1, new[] { inGame.AddItem(value, amount) }, 1);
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

        void AddValue(PlayerInfoType type, long amount)
        {
            long held;
            inGame.Values.TryGetValue(type, out held);
            inGame.Values[type] = Math.Max(0, held + amount);
            SendValues(1);
        }
    }
}
