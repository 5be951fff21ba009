// Stands in for the game server: one battle (teams, turns, shots, impacts, deaths, the end), with its own timer.
// Start makes one for given teams (a player's role, a robot the server plays, a monster); the clients fly the shells
// and report where they land, the server works out the rest.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using pb;

namespace GameServer
{
    public class Fight
    {
        public const int NormalAttack = 100101;
        const double LoadTime = 60, StartDelay = 1, LandTime = 15, NextTurnDelay = 1;
        const int MoveCost = 2;   // strength a step of a move costs (a step is 0.2)

        public class Unit
        {
            public fight_object Info = new fight_object();
            public Role Role;          // the player's role; null for a robot or a monster
            public Dictionary<string, int> Attr;   // its level's attributes (Grow)
            public bool Loaded, Left;
            public int Hurt, Shots, Hits, Turns;
            public List<fight_skill> Skills = new List<fight_skill>();   // the carried skills: cooldowns, uses left (-1 no limit)
            public int Normal = NormalAttack, Chosen;                    // the shot's skill: the normal attack's level, or the one chosen this turn

            public bool Alive { get { return Info.alive_state == 0; } }
        }

        class Shot
        {
            public int SkillId, DisplayId;
            public string Type;                                  // its display's type
            public HashSet<int> Bullets = new HashSet<int>();   // not landed yet
            public List<int> Hit = new List<int>();
        }

        readonly Server server;
        readonly Random random = new Random();
        readonly List<Unit> units = new List<Unit>();
        readonly Timer timer;
        Action due;
        DateTime dueAt;
        public readonly int System;
        public bool Over { get; private set; }
        Unit turn;
        Shot shot;
        bool fired;
        int wind;

        Fight(Server server, int system)
        {
            this.server = server;
            System = system;
            timer = new Timer(_ => Tick());
        }

        // A player's unit: the role's name, look and growth at its level.
        public static Unit Player(Role role)
        {
            Unit u = Make(role.Info.nick_name, role.Info.level, 1, role.Info.user_id);
            u.Role = role;
            u.Info.sex = role.Info.sex;
            u.Info.career = role.Career;
            u.Info.model_list.AddRange(role.Avatar);
            foreach (skill_props_info s in role.Skills)
            {
                Dictionary<string, string> skill = Tables.Row("SkillTemplate", s.skill_id), data = Tables.Row("SkillDataTemplate", s.skill_id);
                if (skill["skill_template"] == Tables.Row("SkillTemplate", NormalAttack)["skill_template"]) u.Normal = s.skill_id;
                if (s.is_equip)
                    u.Skills.Add(new fight_skill { skill_id = s.skill_id, slot = s.skill_index, type = skill.Int("type"), pre_cd = data.Int("pre_cd"), match_max = data.Int("match_max") == 0 ? -1 : data.Int("match_max") });
            }
            return u;
        }

        // The monsters of a map: the NpcTemplate rows placed on it (their template id is the monster's id).
        public static List<Unit> Monsters(int mapId, int level)
        {
            List<Unit> list = new List<Unit>();
            foreach (Dictionary<string, string> row in Tables.Rows("NpcTemplate").Values)
            {
                if (row.Int("map_id") != mapId) continue;
                Unit u = Make(row["name"], level, 3, row.Int("template_id"));
                int[] at = row.Ints("location");
                u.Info.x = at[0] * 10000;
                u.Info.y = at[1] * 10000;
                u.Info.dir = at[0] > 0 ? 0 : 1;
                u.Info.model_list.Add(new model_info_send { type = 3, avator_id = row.Int("model") });
                list.Add(u);
            }
            return list;
        }

        public static Unit Make(string name, int level, int type, long uniqueId)
        {
            Unit u = new Unit();
            u.Info.type = type;
            u.Info.name = name;
            u.Info.level = level;
            u.Info.unique_id = uniqueId;
            u.Attr = Grow(level);
            u.Info.cur_hp = u.Info.total_hp = u.Attr["hp"];
            u.Info.total_fury = u.Attr["fury"];
            u.Info.strength = u.Attr["strength"];
            u.Info.act_rate = u.Attr["act_rate"];
            return u;
        }

        // A level's attributes: GrowTemplate.fight_attribute, {name,0,value} per attribute.
        public static Dictionary<string, int> Grow(int level)
        {
            Dictionary<string, int> attributes = new Dictionary<string, int>();
            foreach (string part in Tables.Row("GrowTemplate", level)["fight_attribute"].Replace("[", "").Replace("]", "").Split('}'))
            {
                string[] f = part.Trim(',', '{', ' ').Split(',');
                if (f.Length == 3) attributes[f[0]] = int.Parse(f[2]);
            }
            return attributes;
        }

        // Starts a battle of system on map between two teams: players and robots stand at the map's born points (team 1
        // on the even seats, team 2 on the odd ones), monsters where their row puts them; every player gets sc_11001.
        public static Fight Start(Server server, int system, int mapId, List<Unit> team1, List<Unit> team2)
        {
            Fight fight = new Fight(server, system);
            int[] born = Tables.Row("MapTemplate", mapId).Ints("born_point");
            List<Unit>[] teams = { team1, team2 };
            for (int t = 0; t < 2; t++)
                for (int i = 0; i < teams[t].Count; i++)
                {
                    Unit u = teams[t][i];
                    u.Info.obj_id = fight.units.Count + 1;
                    u.Info.room_id = t + 1;
                    if (u.Info.type != 3)
                    {
                        int seat = (2 * i + t) * 3 % born.Length;
                        u.Info.x = born[seat] * 10000;
                        u.Info.y = born[seat + 1] * 10000;
                        u.Info.dir = t == 0 ? 1 : 0;
                    }
                    u.Loaded = u.Role == null;
                    if (u.Role != null) u.Role.Fight = fight;
                    fight.units.Add(u);
                }
            foreach (Unit u in fight.units)
            {
                if (u.Role == null) continue;
                sc_11001 sc = new sc_11001 { system = system, map_id = mapId };
                foreach (Unit o in fight.units)
                {
                    loading_object lo = new loading_object { unique_id = o.Info.unique_id, name = o.Info.name, level = o.Info.level, object_type = o.Info.type };
                    lo.model_list.AddRange(o.Info.model_list);
                    (o.Info.room_id == u.Info.room_id ? sc.my_team : sc.their_team).Add(lo);
                }
                fight.SendTo(u, 11001, sc);
            }
            Console.WriteLine("battle of system " + system + " on map " + mapId + ": " + string.Join(" vs ", team1.ConvertAll(u => u.Info.name)) + " / " + string.Join(", ", team2.ConvertAll(u => u.Info.name)));
            fight.After(LoadTime, fight.Begin);
            return fight;
        }

        Unit Obj(int objId)
        {
            return units.Find(u => u.Info.obj_id == objId);
        }

        public Unit Of(Role role)
        {
            return units.Find(u => u.Role == role);
        }

        // ---- sending ----

        void SendTo(Unit u, int cmd, object message)
        {
            if (Present(u)) server.Online[u.Role.Info.user_id].Send(cmd, message);
        }

        // A player still in the battle and online.
        bool Present(Unit u)
        {
            return u.Role != null && !u.Left && u.Role.Fight == this && server.Online.ContainsKey(u.Role.Info.user_id);
        }

        void Broadcast(int cmd, object message)
        {
            foreach (Unit u in units) SendTo(u, cmd, message);
        }

        // ---- the timer: one thing due at a time, run under server.Sync ----

        void After(double seconds, Action action)
        {
            due = action;
            dueAt = DateTime.UtcNow.AddSeconds(seconds);
            timer.Change((int)(seconds * 1000), Timeout.Infinite);
        }

        void Tick()
        {
            lock (server.Sync)
            {
                if (Over || due == null || DateTime.UtcNow < dueAt.AddMilliseconds(-10)) return;   // an earlier arming
                Action action = due;
                due = null;
                action();
            }
        }

        // ---- loading ----

        public void Loading(Unit u, int percent)
        {
            Broadcast(11003, new sc_11003 { user_id = u.Info.unique_id, percent = percent });
        }

        public void Loaded(Unit u)
        {
            sc_11002 sc = new sc_11002 { can_quit = System != 3 };
            foreach (Unit o in units) sc.obj_list.Add(o.Info);
            SendTo(u, 11002, sc);
            SendSkills(u);
            SendTo(u, 11020, new sc_11020 { wind = wind });
            if (u.Loaded) return;
            u.Loaded = true;
            if (units.TrueForAll(o => o.Loaded)) Begin();
        }

        void Begin()
        {
            if (turn != null || Over) return;
            Broadcast(11004, new sc_11004 { type = 1 });
            After(StartDelay, NextTurn);
        }

        // ---- turns ----

        // The next to act is the living unit that has waited longest (least act), the lower obj_id first.
        void NextTurn()
        {
            if (CheckEnd()) return;
            Unit next = null;
            foreach (Unit u in units)
                if (u.Alive && (next == null || u.Info.cur_act < next.Info.cur_act)) next = u;
            int least = next.Info.cur_act;
            foreach (Unit u in units) u.Info.cur_act -= least;
            turn = next;
            turn.Turns++;
            turn.Chosen = 0;
            shot = null;
            fired = false;
            turn.Info.strength = turn.Attr["strength"];
            wind = System == 3 ? 0 : random.Next(-9, 10);
            int seconds = int.Parse(Tables.Row("RealTimeValueTemplate", "battle_round_time")["value"]);
            sc_11011 acts = new sc_11011();
            foreach (Unit u in units) acts.list.Add(Update(u, 1, u.Info.cur_act));
            acts.list.Add(Update(turn, 4, turn.Info.strength));
            Broadcast(11011, acts);
            Broadcast(11004, new sc_11004 { type = 2, obj_id = turn.Info.obj_id, time = seconds * 100000000 });
            Broadcast(11020, new sc_11020 { wind = wind });
            if (System == 3 && turn.Role != null) SendTo(turn, 10015, new sc_10015 { fire_round = turn.Turns - 1 });
            if (turn.Role == null || turn.Info.is_auto) Aim(turn);
            Console.WriteLine("turn of " + turn.Info.name + " (hp " + turn.Info.cur_hp + "/" + turn.Info.total_hp + ")");
            After(seconds, TimeOut);
        }

        // A client aims and fires for a robot, a monster or a player on auto: the player's own client, else the first player's.
        void Aim(Unit shooter)
        {
            Unit target = null;
            foreach (Unit u in units)
                if (u.Alive && u.Info.room_id != shooter.Info.room_id && (target == null || Math.Abs(u.Info.x - shooter.Info.x) < Math.Abs(target.Info.x - shooter.Info.x))) target = u;
            Unit client = shooter.Role != null ? shooter : units.Find(Present);
            if (target != null && client != null)
                SendTo(client, 11023, new sc_11023 { sp_obj_id = shooter.Info.obj_id, tg_obj_id = target.Info.obj_id, radius = shooter.Attr["radius"], rate = random.Next(10001) });
        }

        void TimeOut()
        {
            Console.WriteLine("turn of " + turn.Info.name + " timed out");
            EndTurn(NormalAttack);
        }

        // A turn passed: its skill's act makes the unit wait, its skills' cooldowns count down.
        void EndTurn(int skillId)
        {
            turn.Info.cur_act += Tables.Row("SkillDataTemplate", skillId).Int("act") * 100;
            foreach (fight_skill s in turn.Skills)
            {
                s.pre_cd = Math.Max(0, s.pre_cd - 1);
                s.round_cd = Math.Max(0, s.round_cd - 1);
            }
            SendSkills(turn);
            After(NextTurnDelay, NextTurn);
        }

        // Whose move it is: the unit whose turn it is, if the role may act for it (its own, or the first player for the others).
        bool MayAct(Role role)
        {
            if (turn == null || Over) return false;
            if (turn.Role != null) return turn.Role == role;
            Unit client = units.Find(Present);
            return client != null && client.Role == role;
        }

        // ---- what the clients send ----

        public void Fire(Role role, int x, int y, Session from)
        {
            if (!MayAct(role)) { from.Send(11007, new sc_11007 { ret = 1 }); return; }
            if (fired) { from.Send(11007, new sc_11007 { ret = 2 }); return; }
            fired = true;
            from.Send(11007, new sc_11007 { ret = 0 });
            shot = new Shot { SkillId = turn.Chosen != 0 ? turn.Chosen : turn.Normal };
            string display = Display(shot.SkillId, out shot.DisplayId);
            shot.Type = DisplayType(display);
            turn.Shots++;
            sc_11008 sc = new sc_11008 { obj_id = turn.Info.obj_id, x = x, y = y, sex = turn.Info.sex, skill_id = shot.SkillId, display_id = shot.DisplayId, weapon = 0 };
            // the shells its display lists (bullet_id 0, 1, ...); a split's first one (layer 1) splits into the others (layer 2)
            for (int i = 0; i < Regex.Matches(display, "\"bullet_id\"").Count; i++)
            {
                shot.Bullets.Add(i);
                sc.bullet_list.Add(new bullet_index { id = i, layer = i > 0 && shot.Type == "split" ? 2 : 1 });
            }
            Broadcast(11008, sc);
            Console.WriteLine(turn.Info.name + " fires (" + x / 10000f + ", " + y / 10000f + ")");
            After(LandTime, () => EndTurn(shot.SkillId));
        }

        // Every client reports where each shell landed; the first report of a shell counts, the others are dropped.
        public void Land(int x, int y, int bulletId, bool border)
        {
            if (shot == null || !shot.Bullets.Remove(bulletId)) return;
            Unit shooter = turn;
            Console.WriteLine("shell lands at (" + x / 10000f + ", " + y / 10000f + ")" + (border ? " off the field" : ""));
            int surface = shooter.Attr["surface"];
            float r = surface / 200f;
            sc_11016 crash = new sc_11016
            {
                obj_id = shooter.Info.obj_id, x = x, y = y, origx = shooter.Info.x, origy = shooter.Info.y, bullet_id = bulletId, is_border = border,
                skill_id = shot.SkillId, display_id = shot.DisplayId, sex = shooter.Info.sex, weapon = 0, surface = surface
            };
            sc_11019 result = new sc_11019();
            List<sc_11024> kills = new List<sc_11024>();
            int percent = Effect(shot.SkillId, "dmg");
            if (!border && shot.Type == "fly")
            {
                shooter.Info.x = x;   // the shooter flew there
                shooter.Info.y = y;
            }
            foreach (Unit u in units)
            {
                if (border || !u.Alive || percent == 0) continue;
                // hit where the crater or the shell (0.3 across, BattleLauncherUnit) reaches the body: the octagon of 0.3
                // over the unit's feet that the client's container carries (ResourceManager.GetCharacterContainer2D)
                float dx = u.Info.x / 10000f - x / 10000f, dy = u.Info.y / 10000f + 0.3f - y / 10000f, reach = r + 0.15f + 0.3f;
                if (dx * dx + dy * dy > reach * reach) continue;
                bool crit = random.Next(100) < shooter.Attr["crit"];
                int damage = Damage(shooter, u, percent, crit);
                u.Info.cur_hp = Math.Max(0, u.Info.cur_hp - damage);
                shooter.Hurt += damage;
                crash.obj_id_list.Add(u.Info.obj_id);
                if (!shot.Hit.Contains(u.Info.obj_id)) shot.Hit.Add(u.Info.obj_id);
                fight_action action = new fight_action { obj_id = u.Info.obj_id };
                action.effect_list.Add(new fight_effect { effect_type = 1, effect_value = -damage, extra = crit ? 1 : 0 });
                result.list.Add(Update(u, 5, u.Info.cur_hp));
                // fury: the hit's share of the victim's life, to the shooter and to the victim
                foreach (Unit f in new[] { shooter, u })
                {
                    f.Info.cur_fury = Math.Min(f.Info.total_fury, f.Info.cur_fury + damage * f.Info.total_fury / u.Info.total_hp);
                    result.list.Add(Update(f, 3, f.Info.cur_fury));
                }
                if (u.Info.cur_hp == 0)
                {
                    u.Info.alive_state = 1;
                    action.action_type = 2;
                    shooter.Info.kill_num++;
                    result.list.Add(Update(shooter, 6, shooter.Info.kill_num));
                    kills.Add(new sc_11024 { sp_obj_id = shooter.Info.obj_id, sp_name = shooter.Info.name, tg_name = u.Info.name });
                }
                result.action_list.Add(action);
                Console.WriteLine(shooter.Info.name + " hits " + u.Info.name + " for " + damage + (crit ? " (crit)" : "") + ", hp " + u.Info.cur_hp + "/" + u.Info.total_hp);
            }
            Broadcast(11016, crash);
            Broadcast(11019, result);
            foreach (sc_11024 kill in kills) Broadcast(11024, kill);
            if (shot.Bullets.Count > 0) return;
            if (shot.Hit.Exists(id => Obj(id).Info.room_id != shooter.Info.room_id)) shooter.Hits++;
            EndTurn(shot.SkillId);
        }

        // A skill chosen in the role's turn (cs_11005): 1 not its turn, 7 fired already, 8 not carried, 2 a skill for the shot
        // chosen already, 6 no uses left in the battle, 5 cooling down, 3 too little fury. Its fury is spent and its cooldown
        // starts; a prop shown as an item (the heal) works at once, the others make the shot.
        public void UseSkill(Role role, int skillId, Session from)
        {
            Unit u = Of(role);
            fight_skill skill = u == null ? null : u.Skills.Find(s => s.skill_id == skillId);
            Dictionary<string, string> data = Tables.Row("SkillDataTemplate", skillId);
            int index = 0;
            string type = skill == null ? null : DisplayType(Display(skillId, out index));
            int ret = 0;
            if (turn == null || Over || u != turn) ret = 1;
            else if (fired) ret = 7;
            else if (skill == null) ret = 8;
            else if (type != "item" && u.Chosen != 0) ret = 2;
            else if (skill.match_max == 0) ret = 6;
            else if (Math.Max(skill.pre_cd, skill.round_cd) > 0) ret = 5;
            else if (u.Info.cur_fury < data.Int("fury")) ret = 3;
            from.Send(11005, new sc_11005 { ret = ret });
            if (ret != 0) return;
            u.Info.cur_fury -= data.Int("fury");
            skill.round_cd = data.Int("round_cd");
            if (skill.match_max > 0) skill.match_max--;
            sc_11011 fury = new sc_11011();
            fury.list.Add(Update(u, 3, u.Info.cur_fury));
            Broadcast(11011, fury);
            SendSkills(u);
            Broadcast(11006, new sc_11006 { obj_id = u.Info.obj_id, skill_id = skillId });
            Console.WriteLine(u.Info.name + " uses " + data["name"] + " (fury " + u.Info.cur_fury + "/" + u.Info.total_fury + ")");
            if (type != "item")
            {
                u.Chosen = skillId;
                return;
            }
            u.Info.cur_act += data.Int("act") * 100;
            Broadcast(11027, new sc_11027 { obj_id = u.Info.obj_id, skill_id = skillId, display_id = index, sex = u.Info.sex, weapon = 0 });
            int heal = Math.Min(Effect(skillId, "heal"), u.Info.total_hp - u.Info.cur_hp);
            u.Info.cur_hp += heal;
            sc_11019 result = new sc_11019();
            fight_action action = new fight_action { obj_id = u.Info.obj_id };
            action.effect_list.Add(new fight_effect { effect_type = 1, effect_value = heal });
            result.action_list.Add(action);
            result.list.Add(Update(u, 5, u.Info.cur_hp));
            Broadcast(11019, result);
        }

        // sc_11021: a player's carried skills.
        void SendSkills(Unit u)
        {
            sc_11021 sc = new sc_11021();
            sc.skill_list.AddRange(u.Skills);
            SendTo(u, 11021, sc);
        }

        // A skill's display: the first of SkillTemplate.skill_display {index, SkillDisplayTemplate id}, its index (the
        // messages' display_id) and its text.
        static string Display(int skillId, out int index)
        {
            int[] display = Tables.Row("SkillTemplate", skillId).Ints("skill_display");
            index = display[0];
            return Tables.Row("SkillDisplayTemplate", display[1])["display"];
        }

        // A display's type: fly, series, split, spread, item, buff.
        static string DisplayType(string display)
        {
            return Regex.Match(display, "\"fixed_type\":\"(\\w+)\"").Groups[1].Value;
        }

        // A skill's effect by name in SkillDataTemplate.effect ([{dmg,100}], [{heal,300}], []), 0 if it has none.
        static int Effect(int skillId, string name)
        {
            foreach (string part in Tables.Row("SkillDataTemplate", skillId)["effect"].Split('}'))
            {
                string[] f = part.Trim(',', '{', '[', ']', ' ').Split(',');
                if (f.Length == 2 && f[0] == name) return int.Parse(f[1]);
            }
            return 0;
        }

        // Damage: the shooter's attack and damage at the skill's percent, less the target's defence; a crit adds crit_inc.
        static int Damage(Unit shooter, Unit target, int percent, bool crit)
        {
            int damage = Math.Max(1, (shooter.Attr["atk"] + shooter.Attr["dmg"]) * percent / 100 - target.Attr["def"]);
            return crit ? damage * shooter.Attr["crit_inc"] / 100 : damage;
        }

        static update_obj Update(Unit u, int key, int value)
        {
            update_obj uo = new update_obj { obj_id = u.Info.obj_id };
            uo.info.Add(new obj_attr { key = key, val = value });
            return uo;
        }

        // A move the user asked for (is_fall false) costs strength and is shown to all; a fall only keeps the position.
        public void Move(Role role, int objId, int x, int y, bool fall, Session from)
        {
            Unit u = Obj(objId);
            if (u == null || !u.Alive) return;
            if (fall)
            {
                u.Info.x = x;
                u.Info.y = y;
                return;
            }
            if (u != turn || !MayAct(role) || fired) { from.Send(11009, new sc_11009 { ret = 1 }); return; }
            // the client sends a step from where its unit stands (BattleSceneController.OnControlMove: its position plus
            // 0.2), behind the last x while the unit still walks there (OnDoMove, 0.4 s): a move walks a step, or the steps
            // from the last x if farther
            int cost = Math.Max(1, (int)Math.Round(Math.Abs(x - u.Info.x) / 2000f)) * MoveCost;
            if (u.Info.strength < cost) { from.Send(11009, new sc_11009 { ret = 2 }); return; }
            u.Info.strength -= cost;
            u.Info.x = x;
            u.Info.y = y;
            from.Send(11009, new sc_11009 { ret = 0 });
            Broadcast(11010, new sc_11010 { obj_id = objId, x = x, y = y });
            sc_11011 sc = new sc_11011();
            sc.list.Add(Update(u, 4, u.Info.strength));
            Broadcast(11011, sc);
        }

        // A unit fell out of the map.
        public void Fall(int objId)
        {
            Unit u = Obj(objId);
            if (u == null || !u.Alive) return;
            u.Info.alive_state = 1;
            u.Info.cur_hp = 0;
            sc_11019 sc = new sc_11019();
            sc.action_list.Add(new fight_action { obj_id = objId, action_type = 2 });
            sc.list.Add(Update(u, 5, 0));
            Broadcast(11019, sc);
            Console.WriteLine(u.Info.name + " fell out");
            if (u == turn && !fired) EndTurn(NormalAttack);
            else CheckEnd();
        }

        public void Face(Role role, int dir)
        {
            Unit u = Of(role);
            if (u == null || !u.Alive) return;
            u.Info.dir = dir;
            sc_11011 sc = new sc_11011();
            sc.list.Add(Update(u, 2, dir));
            Broadcast(11011, sc);
        }

        public void Pass(Role role, Session from)
        {
            if (!MayAct(role) || turn.Role != role || fired) { from.Send(11013, new sc_11013 { ret = 1 }); return; }
            from.Send(11013, new sc_11013 { ret = 0 });
            fired = true;
            EndTurn(NormalAttack);
        }

        public void Auto(Role role, bool on, Session from)
        {
            Unit u = Of(role);
            u.Info.is_auto = on;
            from.Send(11014, new sc_11014 { ret = 0 });
            Broadcast(11015, new sc_11015 { obj_id = u.Info.obj_id, is_auto = on });
            if (on && u == turn && !fired) Aim(u);
        }

        // Leaving a battle that may be left: the unit goes from the field; the battle goes on without it.
        public void Quit(Role role, Session from)
        {
            Unit u = Of(role);
            if (System == 3) { from.Send(11012, new sc_11012 { ret = 2 }); return; }
            from.Send(11012, new sc_11012 { ret = 0 });
            u.Left = true;
            u.Info.alive_state = 1;
            role.Fight = null;
            sc_11019 sc = new sc_11019();
            sc.action_list.Add(new fight_action { obj_id = u.Info.obj_id, action_type = 1 });
            Broadcast(11019, sc);
            if (u == turn) EndTurn(NormalAttack);
            else CheckEnd();
        }

        // ---- the end ----

        // Once a side has no one alive (or no player is left), each player gets the result: its side won or lost.
        bool CheckEnd()
        {
            if (Over) return true;
            bool alive1 = units.Exists(u => u.Alive && u.Info.room_id == 1), alive2 = units.Exists(u => u.Alive && u.Info.room_id == 2);
            if (alive1 && alive2 && units.Exists(Present)) return false;
            Over = true;
            timer.Dispose();
            int winner = alive1 ? 1 : alive2 ? 2 : 0;
            foreach (Unit u in units)
            {
                if (!Present(u)) continue;
                bool win = u.Info.room_id == winner;
                sc_11099 sc = new sc_11099 { system = System, result = win ? 1 : 2 };
                foreach (Unit o in units)
                {
                    fight_result fr = new fight_result
                    {
                        user_id = o.Info.unique_id, user_name = o.Info.name, camp_id = o.Info.room_id, kill_num = o.Info.kill_num,
                        hurt = o.Hurt, hit_rate = o.Shots == 0 ? 0 : o.Hits * 10000 / o.Shots
                    };
                    fr.info_list.AddRange(o.Info.model_list);
                    sc.end_result.Add(fr);
                }
                if (System == 1) sc.award.AddRange(server.Online[u.Role.Info.user_id].CupEnd(win));
                else if (win) sc.award.AddRange(server.Online[u.Role.Info.user_id].Won(System));
                if (System == 3) SendTo(u, 10014, new sc_10014 { guide_times = u.Role.GuideTimes });
                SendTo(u, 11099, sc);
                Console.WriteLine(u.Info.name + (win ? " wins" : " loses") + " the battle");
            }
            if (System == 1)
                foreach (Unit u in units)
                    if (Present(u) && u.Role.Room != null) SendTo(u, 13003, Session.RoomInfo(u.Role.Room));
            foreach (Unit u in units)
                if (u.Role != null && u.Role.Fight == this) u.Role.Fight = null;
            return true;
        }
    }
}
