extern alias server;
using System.Collections.Generic;
using Utils;
using Xunit;
using ServerRole = server::GameServer.Role;
using static SocketManagerTests;

[Collection("Player")]
public class BattleTests
{
    const string Joystick = "UI Root/fightground/BattleSceneView/playerHUD1/joyStick";
    const string Result = "UI Root/ui/GuideBattleResultPanel";
    const string Talk = "UI Root/middleground/GuideTalkView/Bottom/cover";
    const string Bar = "UI Root/background/BattleView/rightBottom/";

    /// <summary>
    /// The battle counts as over when either the result panel or a guide talk is in the ui dump.
    /// </summary>
    static bool Over(string ui)
    {
        return ui.Contains(Result) || ui.Contains(Talk);
    }

    // Aims and fires at the training dummy each turn until the battle ends (the result or a talk shows).
    static string Fight(PlayerRun run)
    {
        // Waits up to 900 for the joystick, which shows only on the role's own turn.
        string ui = run.Until(Joystick, 900);
        // the dummy stands 12 to the right: a pull of 8.36 down-left launches the shell at (7.5, 7.5) onto it, once the
        // skill panel has slid in (in the newbie battle a shot before that is dropped)
        for (int shot = 0; shot < 20 && !Over(ui); shot++)
        {
            run.Do("frames 40");
            run.Do("touch " + Joystick + " -8.36 -8.36 10");
            // Waits, 15 frames at a time, for the joystick to go (the shot is taken), at most 60
            // times.
            for (int n = 0; n < 60 && (ui = run.Do("ui")).Contains(Joystick) && !Over(ui); n++) run.Do("frames 15");
            // Then waits for it to come back (the role's next turn), or for the battle to end.
            for (int n = 0; n < 60 && !(ui = run.Do("ui")).Contains(Joystick) && !Over(ui); n++) run.Do("frames 15");
        }
        return ui;
    }

    /// <summary>
    /// Gives the first role of the first account with that name, or null if there is none.
    /// </summary>
    static ServerRole RoleOf(PlayerRun run, string account)
    {
        lock (run.Server.Sync)
            foreach (server::GameServer.Account a in run.Server.Accounts(account)) return a.Roles[0];
        return null;
    }

    // A new role's first battle, started as the player does (creating the role), aimed with a drag on the joystick and
    // fired at the training dummy each turn until the battle ends: the result panel shows what the server computed
    // (the win's award, paid to the role) and, once closed, the role is in town.
    [Fact]
    public void NewRoleFightsItsFirstBattleToTheEndAndGoesToTown()
    {
        using (PlayerRun run = new PlayerRun("battler"))
        {
            run.Start();
            run.Until("ShowroomPanel/right/bg/EnterGame");
            run.Do("click UI Root/ui/CreateRoleView/mainPanel/ShowroomPanel/right/bg/inputPart/random");
            // Gives the random name 15 frames to fill in before EnterGame is clicked.
            run.Do("frames 15");
            run.Do("click UI Root/ui/CreateRoleView/mainPanel/ShowroomPanel/right/bg/EnterGame");
            string ui = Fight(run);
            // a win's talk (GuideBattleNpcTalkTemplate 1_1) comes before the result
            if (ui.Contains(Talk))
            {
                run.Do("click " + Talk);
                ui = run.Until(Result + "/winHoder/awards/awardPre/name \"金币X100\"");
            }
            ServerRole role = RoleOf(run, "battler");
            lock (run.Server.Sync)
            {
                // A null Fight means the server has closed the battle.
                Assert.Null(role.Fight);
                // GuideTimes is 1 only after a won first battle, so it tells a win from a loss.
                bool won = role.GuideTimes == 1;
                Assert.Equal(won ? server::GameServer.Session.WinGold : 0, role.Values[server::PlayerInfoType.Gold]);
                Assert.Equal(won, ui.Contains(Result + "/winHoder/awards/awardPre/name \"金币X100\""));
            }
            run.Do("click UI Root/ui/coverPanel");
            run.Until("UI Root/background/MainView", 600);
            // the victory box's cup animation ends by lifting MainView's cover, though its cup button throws (DOTween's safe mode)
            run.Do("frames 150");
            Assert.DoesNotContain("UI Root/background/MainView/coverPanel", run.Do("ui"));
        }
    }

    // A role 10 exp short of level 5 wins a training battle (50 exp): the server raises it to level 5 with GrowTemplate 5's
    // attributes, the rest of the exp counting there, and back in town the level-up panel shows the gain and the skill
    // level 5 unlocks.
    [Fact]
    public void AWonBattleThatFillsTheLevelRaisesItWithItsAttributes()
    {
        using (PlayerRun run = new PlayerRun("climber"))
        {
            ServerRole role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "climber"), 1, "攀登者", 1, 1);
            // Past the first battle, so the teleport item starts a training battle.
            role.GuideTimes = 1;
            // The level is set both in Info and in Values, and the test reads Values.
            role.Info.level = 4;
            role.Values[server::PlayerInfoType.Level] = 4;
            // 1590 + 50 from the win gives 1640. Level 5 takes 1600 of it and leaves the 40
            // checked below.
            role.Values[server::PlayerInfoType.Exp] = 1590;
            run.Start();
            run.Until("MainView/headPortraitPanel/playerName");
            run.Do("frames 30");
            run.Do("touch Item_Teleport_900000000001/30001(Clone)(Clone)");
            run.Until(Talk);
            run.Do("click " + Talk);
            Assert.Contains(Result, Fight(run));
            run.Do("click UI Root/ui/coverPanel");
            string ui = run.Until("UI Root/message/levelUpPanel/skillName1 \"三连弹\"", 900);
            Assert.Contains("levelUpPanel/attrIncPanel/newIncAttr(Clone)/attribute \"生命: 1300\"", ui);
            lock (run.Server.Sync)
            {
                Assert.Equal(5, role.Values[server::PlayerInfoType.Level]);
                Assert.Equal(40, role.Values[server::PlayerInfoType.Exp]);
                Assert.Equal(1400, role.Attribute.hp);
            }
        }
    }

    // A role in town carrying 三连弹 and the prop 飞行 starts a battle from the castle's training item: both show in the
    // skill bar (sc_11021); 三连弹 tapped with no fury is refused ("怒气不足"), 飞行 is taken (cs_11005) and the shot flies
    // the role itself to where it lands; its one use in a battle spent, the bar drops it.
    [Fact]
    public void ACarriedSkillIsUsedInBattleAndOneShortOfFuryIsRefused()
    {
        using (PlayerRun run = new PlayerRun("skiller"))
        {
            ServerRole role = run.Server.CreateRole(run.Server.GetAccount(1, 1, "skiller"), 1, "技能手", 1, 1);
            role.Info.level = 5;
            role.Values[server::PlayerInfoType.Level] = 5;
            role.GuideTimes = 1;   // past the first training battle, where the client shows no skills (GuideController)
            role.GuideGroup = 1;   // and the skill book's tutorial
            // Both 三连弹 and 飞行 are equipped in slot 1, which puts one in the left buttons and one
            // in the top buttons of the bar.
            foreach (int id in new[] { 100201, 200201 })
            {
                role.Skill(id).is_equip = true;
                role.Skill(id).skill_index = 1;
            }
            run.Start();
            run.Until("nameSp1/process/num");   // the training item's count
            run.Do("frames 60");
            run.Do("touch Item_Teleport_900000000001/30001(Clone)(Clone)");
            run.Until(Talk);   // 2_0 before the second training battle
            run.Do("click " + Talk);
            run.Until(Joystick, 900);
            server::GameServer.Fight.Unit unit;
            // The unit is taken once so that its x can be polled after the shot.
            lock (run.Server.Sync) unit = role.Fight.Of(role);
            int start = unit.Info.x;

            run.Until(Bar + "topBtns/btn1/content/count/value \"120\"");   // 飞行 in the bar, its act
            run.Do("frames 40");
            run.Do("click " + Bar + "leftBtns/btn1");
            // The refusal is only a passing text, so it is waited for briefly.
            run.Until("textOriginal \"怒气不足\"", 30);
            run.Do("click " + Bar + "topBtns/btn1");
            run.Do("frames 5");
            run.Do("touch " + Joystick + " -4 -6 10");
            // Polls every 15 frames, at most 40 times, until the flight has moved the unit.
            for (int n = 0; n < 40 && unit.Info.x == start; n++) run.Do("frames 15");
            lock (run.Server.Sync) Assert.InRange(unit.Info.x - start, 20000, 50000);
            Assert.DoesNotContain(Bar + "topBtns/btn1/content/count", run.Do("ui"));   // its one use a battle spent
        }
    }

    // The server's rules of a turn, through the game's socket: a shot before the role's turn is refused (1), a second
    // shot in one turn too (2); a move, the client's step from where its unit stands (its position lags the last x by
    // what the unit still walks), costs 2 strength, and with the 100 spent the next is refused (2); the impact every
    // client reports counts once, and its damage is attack and damage less defence (a crit times crit_inc); the dummy's
    // turn is aimed and fired by the client, and so is the role's on auto.
    [Fact]
    public void ShotsOutOfTurnAreRefusedAndAnImpactCountsOnce()
    {
        server::GameServer.Server gameServer = new server::GameServer.Server();
        // Started on port 0; the port in use is read back from gameServer.Port.
        gameServer.Start(0);
        Handler handler = new Handler();
        // The ids passed are the replies Pump waits for below.
        SocketManager socket = Connect(gameServer.Port, handler, 10002, 10003, 11001, 11002, 11004, 11007, 11008, 11009, 11015, 11016, 11019, 11023);
        try
        {
            socket.SendLogin(10001, new pb.cs_10001 { account_name = "gunner", suid = "gunner", platform_id = 1, server_id = 1 });
            socket.SendLogin(10002, new pb.cs_10002 { nick_name = "炮手", sex = 1, career = 1 });
            // The role just created is entered by the user_id that sc_10002 lists.
            socket.SendLogin(10058, new pb.cs_10058 { user_id = Pump<pb.sc_10002>(socket, handler, 10002).role_list[0].user_id });
            socket.SendLogin(10003, new pb.cs_10003());
            Pump<pb.sc_10003>(socket, handler, 10003);
            // From here on the messages go with Send rather than SendLogin.
            socket.gameState = GameState.InGame;
            socket.Send(10017, new pb.cs_10017());
            Assert.Equal(3, Pump<pb.sc_11001>(socket, handler, 11001).system);

            // No turn has started yet, so this shot is refused with 1.
            socket.Send(11007, new pb.cs_11007 { x = 75000, y = 75000 });
            Assert.Equal(1, Pump<pb.sc_11007>(socket, handler, 11007).ret);
            socket.Send(11002, new pb.cs_11002());
            List<pb.fight_object> units = Pump<pb.sc_11002>(socket, handler, 11002).obj_list;
            Assert.Equal(1, Pump<pb.sc_11004>(socket, handler, 11004).type);
            Assert.Equal(1, Pump<pb.sc_11004>(socket, handler, 11004).obj_id);

            // The moves go 400 further each time from the unit's first x. 50 moves at 2 strength
            // spend all 100, so the 51st is refused with 2.
            for (int step = 1; step <= 51; step++)
                socket.Send(11009, new pb.cs_11009 { obj_id = 1, x = units[0].x + step * 400, y = units[0].y });
            for (int step = 1; step <= 50; step++) Assert.Equal(0, Pump<pb.sc_11009>(socket, handler, 11009).ret);
            Assert.Equal(2, Pump<pb.sc_11009>(socket, handler, 11009).ret);

            // The first shot of the turn is taken (0) and the second refused (2).
            socket.Send(11007, new pb.cs_11007 { x = 75000, y = 75000 });
            socket.Send(11007, new pb.cs_11007 { x = 75000, y = 75000 });
            Assert.Equal(0, Pump<pb.sc_11007>(socket, handler, 11007).ret);
            Assert.Equal(2, Pump<pb.sc_11007>(socket, handler, 11007).ret);
            Assert.Equal(1, Pump<pb.sc_11008>(socket, handler, 11008).obj_id);

            pb.fight_object dummy = units[1];
            // Both clients report the same impact. It must hit the dummy (obj 2) and be listed
            // once.
            for (int client = 0; client < 2; client++)
                socket.Send(11016, new pb.cs_11016 { x = dummy.x, y = dummy.y + 3000, bullet_id = 0 });
            Assert.Equal(new List<int> { 2 }, Pump<pb.sc_11016>(socket, handler, 11016).obj_id_list);
            pb.fight_effect hit = Pump<pb.sc_11019>(socket, handler, 11019).action_list[0].effect_list[0];
            // Base damage is 150. A crit, marked by extra 1, gives 225.
            Assert.Equal(hit.extra == 1 ? -225 : -150, hit.effect_value);
            Assert.Equal(2, Pump<pb.sc_11004>(socket, handler, 11004).obj_id);
            // The repeated report produces no second sc_11016 within the wait of 5.
            Assert.Null(Pump<pb.sc_11016>(socket, handler, 11016, 5));
            // The dummy's turn is passed to this client to aim and fire.
            Assert.Equal(1, Pump<pb.sc_11023>(socket, handler, 11023).tg_obj_id);

            // the client fires for the dummy; on auto, the role's own turn is aimed by its client too
            socket.Send(11014, new pb.cs_11014 { is_auto = true });
            Assert.True(Pump<pb.sc_11015>(socket, handler, 11015).is_auto);
            // This shot is fired for the dummy, obj 2, whose turn it is.
            socket.Send(11007, new pb.cs_11007 { x = -75000, y = 75000 });
            Assert.Equal(2, Pump<pb.sc_11008>(socket, handler, 11008).obj_id);
            // An impact at (0, 0) hits no one, so the list is empty.
            socket.Send(11016, new pb.cs_11016 { x = 0, y = 0, bullet_id = 0 });
            Assert.Empty(Pump<pb.sc_11016>(socket, handler, 11016).obj_id_list);
            Assert.Equal(1, Pump<pb.sc_11004>(socket, handler, 11004).obj_id);
            // On auto, the role's turn is also given to the client to aim (sp_obj_id 1).
            Assert.Equal(1, Pump<pb.sc_11023>(socket, handler, 11023).sp_obj_id);
        }
        finally
        {
            // Runs even when an assert fails, so the socket and server never outlive the test.
            socket.Close();
            gameServer.Stop();
        }
    }
}
