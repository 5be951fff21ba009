/*
 * Runs the client side of a turn-based artillery battle. It turns BattleModel events, mostly built
 * from socket messages, into player units, launcher units, explosion effects and terrain cuts. It
 * also turns touch, scroll and AI requests back into model calls or socket sends. A battle begins
 * when a scene change loads its map; six init steps then count initFlag up to the value that
 * requests battle info, and players are spawned into bpuDict. Launches put BattleLauncherUnit
 * objects into bluDict by bullet id, and the later crash message removes them and carves the
 * terrain. ClearBattleBeforeSceneChange resets all of this state before every map switch.
 */
using Interface.Base;
using ClipperLib;
using pb;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
using Interface;
using System;
using sc;

/// <summary>
/// Gets its models by injection, registers its event listeners once the other models arrive, and
/// receives Update calls from the tick manager between construction and Dispose.
/// </summary>
public class BattleSceneController : IController, IModelInjection, IManagerInjection, ISocketHandler, IDisposable, ITick
{
    /// <summary>
    /// Number of InitFlagAdd calls one battle start makes: InitBattleParabola, InitDestruction,
    /// InitCulling, the InitEdge texture callback, InitLaunchers, and OpenBattleSceneViewResult
    /// when in battle. If a step is added or removed without changing this value, RequestBattleInfo
    /// fires at the wrong time or never.
    /// </summary>
    private const int BATTLE_SCENE_INIT_COMPLETE_FLAG = 6;

    /// <summary>
    /// Main model, set by InjectModel. RegisterEventHandlers dereferences it, so it must be set
    /// before InjectOtherModels runs.
    /// </summary>
    private BattleModel model;
    private LoginModel loginModel;
    private SceneModel sceneModel;
    private CupContestModel mCupContestModel;
    private GuideModel guideModel;
    private ChatModel mChatModel;


    private BattleCullingUnit bcu = null;
    private BattleEdgeEffectUnit beeu = null;
    private BattleParabolaUnit bpbu = null;

    /// <summary>
    /// One destruction unit per child of the map's colliders node. AddExplosion subtracts each
    /// blast circle from every one of them.
    /// </summary>
    private List<BattleDestructionUnit> bduList = new List<BattleDestructionUnit>();
    /// <summary>
    /// Player units keyed by fight object id. Handlers check ContainsKey and usually aliveState
    /// before touching an entry, because the id may belong to a unit that is still loading, already
    /// dead or removed.
    /// </summary>
    private Dictionary<int, BattlePlayerUnit> bpuDict = new Dictionary<int, BattlePlayerUnit>();
    /// <summary>
    /// Launchers in flight keyed by bullet id. Launching the same bullet id again replaces the
    /// entry; the crash message or ClearLaunchers removes it.
    /// </summary>
    private Dictionary<int, BattleLauncherUnit> bluDict = new Dictionary<int, BattleLauncherUnit>();
    /// <summary>
    /// Scene layers found by name in the loaded map. Background and middleground are moved for
    /// parallax by MovingBackground; foreground is only put on the culling layer.
    /// </summary>
    private Transform middlegroud = null;
    private Transform background = null;
    private Transform foreground = null;

    private BattleSceneView bsv;

    /// <summary>
    /// Playable rectangle stored as (minX, maxX, minY, maxY), read from the map template. Movement
    /// requests, camera zoom and camera focus are all clamped against it, and it is zero until
    /// InitInfos runs.
    /// </summary>
    private Vector4 sceneLimit = Vector4.zero;
    /// <summary>
    /// Orthographic size used when the battle camera opens. cameraSizeLim holds the allowed zoom
    /// range as percentages of it, so the default (100, 100) pins the size at originalSize.
    /// </summary>
    private float originalSize = 5f;
    private Vector2 cameraSizeLim = new Vector2(100f, 100f);

    /// <summary>
    /// One clipper reused for every destruction unit. It is cleared before each use so that paths
    /// from one unit never leak into the next difference.
    /// </summary>
    private BattleClipper clipper = new BattleClipper();

    private int _initFlag = 0;
    public int initFlag
    {
        get { return _initFlag; }
        // Only a set to exactly the complete value fires RequestBattleInfo, so extra increments
        // afterwards send nothing more. The reset to 0 in ClearBattleBeforeSceneChange also goes
        // through this setter, but it does not match, so nothing is sent.
        set 
        {
            _initFlag = value;
            if (_initFlag == BATTLE_SCENE_INIT_COMPLETE_FLAG)
            {
                model.RequestBattleInfo();
            }
        }
    }

    /// <summary>
    /// Counts one finished init step and reports progress in percent. For example, the third step
    /// sends 3 / 6 * 100 = 50; the float cast before dividing keeps the fraction from truncating to
    /// 0.
    /// </summary>
    public void InitFlagAdd()
    {
        initFlag++;
        model.SendBattleInitPercent((float)initFlag / BATTLE_SCENE_INIT_COMPLETE_FLAG * 100f);
    }

    //初始化_________________________________________________________________________
    public BattleSceneController()
    {
        // Units on the battle player layer never collide with each other in 2D physics. This is
        // global Physics2D state.
        Physics2D.IgnoreLayerCollision((int)LAYER.BATTLE_PLAYER, (int)LAYER.BATTLE_PLAYER, true);

        //添加刷新监听
        Manager.Instance.tickManager.AddTick(this);
    }
    /// <summary>
    /// Bullets of the latest split launch, keyed by bullet id. Layer 1 is the main bomb, and every
    /// other layer is a sub bomb that the main bomb's crash releases. SetSplitBombCache rebuilds it
    /// on each split launch.
    /// </summary>
    private Dictionary<int, bullet_index> splitCache = new Dictionary<int, bullet_index>();
    /// <summary>
    /// Handles a local move input, a signed x step in world units, by asking the model to sync a
    /// new position rather than moving the unit here. It acts only during fight, and only when the
    /// local player's fight object is the current fighter and is alive.
    /// </summary>
    private void OnControlMove(IEvent e)
    { 

        if (model.battleType == BattleConst.BattleMsgType.fight)
        {

            float move = (float)e.eventData;
            // During the movement tutorial, a negative (leftward) step is refused with a message
            // and nothing is sent.
            if ((guideModel.GuidingMoving)&& move < 0)
            {     
                GameUITools.ShowMsg("走错方向啦！", false);
            }
            else
            {
                if (guideModel.NotAllowMove) return;
                int myfightId = model.GetMyFightObjId(); 
                if (myfightId == model.fightObjId && bpuDict.ContainsKey(myfightId) && bpuDict[myfightId].aliveState == BattleConst.BattleObjectAliveState.alive)
                {
                    // Only x changes; y stays where it is. Example: a unit at x 3.2 with move 0.2
                    // asks for x 3.4.
                    Vector2 rsPos = new Vector2(bpuDict[myfightId].transform.position.x + move, bpuDict[myfightId].transform.position.y);
                    // The bounds are strict, so a target exactly on a limit is dropped without any
                    // message.
                    if (rsPos.x < this.sceneLimit.y && rsPos.x > this.sceneLimit.x && rsPos.y < this.sceneLimit.w && rsPos.y > this.sceneLimit.z)
                    {
                        model.SendSyncPosition(myfightId, false, rsPos);
                    }
               } 
            } 
        }
    }


    /// <summary>
    /// eventData is an object array of {objId, dir}. Only alive units turn.
    /// </summary>
    private void OnDoFaceTo(IEvent e)
    {
        object[] objs = (object[])e.eventData; 
        int objId = (int)objs[0];
        int dir = (int)objs[1];

        if (bpuDict.ContainsKey(objId) && bpuDict[objId].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            bpuDict[objId].FaceTo(dir); 
        } 
    }
    /// <summary>
    /// Position values arrive scaled by 10000, so 32500 becomes 3.25. Only x is used: the unit
    /// animates by the x difference over 0.4 s, and the message's y is ignored.
    /// </summary>
    private void OnDoMove(IEvent e)
    {
        sc_11010 sc = (sc_11010)e.eventData;
        Vector2 pos = Vector2.zero;
        pos.x = (float)sc.x / 10000f;
        pos.y = (float)sc.y / 10000f; 

        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            float move = pos.x - bpuDict[sc.obj_id].transform.position.x; 
            bpuDict[sc.obj_id].MoveTo(move, 0.4f); 
        }
    }

    /// <summary>
    /// Handles the crash of one bullet. The bullet's launcher, if any, is ended and destroyed
    /// first. Then the display type for this weapon and sex picks the visual outcome; any type
    /// other than the five listed does nothing.
    /// </summary>
    private void OnBattleCrash(IEvent e)
    {
        sc_11016 sc = (sc_11016)e.eventData;

        if (bluDict.ContainsKey(sc.bullet_id) && bluDict[sc.bullet_id]!=null)
        {
            bluDict[sc.bullet_id].LaunchEnd(); 
            GameObject g = bluDict[sc.bullet_id].gameObject;
            // The component is destroyed immediately and its GameObject is passed to DestroyUtil.
            // The key is then dropped, so a repeated crash for the same id skips this block.
            GameObject.DestroyImmediate(bluDict[sc.bullet_id]);
            DestroyUtil.Destroy(g);
            bluDict.Remove(sc.bullet_id);
        }

        SkillDisplay display = model.GetSkillDisplayBySkillId(sc.skill_id, sc.display_id);
        if (display != null)
        {
            switch (display.node.skill_type.GetSkillDisplayType(sc.weapon.ToString(), sc.sex.ToString()))
            {
                case "fly":
                    CrashObject(sc, display);
                    break;
                case "split":
                    CrashSplitBomb(sc, display);
                    break;
                case "spread":
                case "series":
                case "mix":
                    CrashBomb(sc, display);
                    break;
            }
        }
    }
    /// <summary>
    /// Only the crash of the cached layer-1 main bomb spawns sub bombs. Inside the map it fans them
    /// out from the crash point; on the border it reports them all as ended there. Every split
    /// crash, main or sub, then goes on to the normal explosion path.
    /// </summary>
    private void CrashSplitBomb(sc_11016 sc, SkillDisplay sd)
    {
        if (splitCache.ContainsKey(sc.bullet_id) && splitCache[sc.bullet_id].layer == 1)
        {                
            if (!sc.is_border)
            {
                LaunchSplitSubBomb(sc, sd);
            }
            else
            {
                OutSplitSubBomb(sc);
            } 
        }
        CrashBomb(sc, sd);
    } 
    /// <summary>
    /// Border crashes produce no explosion, no hit reactions and no terrain cut.
    /// </summary>
    private void CrashBomb(sc_11016 sc, SkillDisplay sd)
    {
        if (!sc.is_border)
        {
            CrashExplosion(sc, sd);
        }
    } 
    /// <summary>
    /// For the fly type the player unit itself was the projectile. When it hits the border it is
    /// put back at the message's origin coordinates (scaled by 10000). Non-border fly crashes
    /// change nothing here.
    /// </summary>
    private void CrashObject(sc_11016 sc, SkillDisplay sd)
    {
        if (sc.is_border)
        {
            if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
            {
                Vector2 p = Vector2.zero;
                p.x = (float)sc.origx / 10000f;
                p.y = (float)sc.origy / 10000f;
                bpuDict[sc.obj_id].SetPostition(p);
            }
        }
    }

    //爆炸动作回调
    private void CrashExplosion(sc_11016 sc, SkillDisplay sd)
    {
        Vector2 v2 = Vector2.zero;
        v2.x = (float)sc.x / 10000f;
        v2.y = (float)sc.y / 10000f;

        SkillDisplayBullet sdb = sd.node.GetSkillDisplayBulletById(sc.bullet_id.ToString());
        if (sdb != null)
        {
            
            // The effect id comes from the bullet's display entry for this weapon and sex.
            // int.Parse throws if that entry is not numeric.
            int effectId = int.Parse(sdb.GetSkillDisplayBulletBoomEffectId(sc.weapon.ToString(), sc.sex.ToString()));
            // The effect arrives asynchronously from the resource pool and is placed at z -25 on
            // the bomb layer. When playback finishes it is reset to the default layer and returned
            // under the same id, so a pooled effect does not keep the bomb layer.
            Manager.Instance.resourceManager.GetEffect(effectId, (effect) => 
            {
                effect.SetActive(true); 

                GameUITools.SetModelLayerRecursively(effect, (int)LAYER.BATTLE_BOMB);
                effect.transform.position = new Vector3(v2.x, v2.y, -25);
                effect.GetComponent<EffectPlayInfo>().state = EffectPlayInfo.EffectPlayState.Play;
                effect.GetComponent<EffectPlayInfo>().playOverAction = () =>
                {
                    GameUITools.SetModelLayerRecursively(effect, (int)LAYER.DEFAULT);
                    Manager.Instance.resourceManager.ReturnEffect(effectId,effect);
                };
            });
        }

        //受击动作
        for (int i = 0; i < sc.obj_id_list.Count; i++)
        {
            // Each listed unit that is loaded and alive stops its current action, plays the hit
            // action, then returns to stand when that action finishes.
            if (bpuDict.ContainsKey(sc.obj_id_list[i]) && bpuDict[sc.obj_id_list[i]].aliveState == BattleConst.BattleObjectAliveState.alive)
            {
                System.Action handler = null;
                BattlePlayerUnit b = bpuDict[sc.obj_id_list[i]];
                if (b != null)
                {
                    b.StopAction();
                    // handler is null at this point, so the ?? always supplies the stand callback.
                    b.PlayAction("CommonState.beHit", handler ?? new System.Action(() =>
                    {
                        b.PlayAction("CommonState.stand", null);
                    }));
                }
            }
        }

        // Terrain is carved only when the bullet has a display entry and the map allows
        // destruction. The blast radius is the message's surface value.
        if (sdb != null && model.IsMapCanDestroy())
        {
            AddExplosion(new Vector3(v2.x, v2.y, 0), sc.surface, sdb, sc);
        }
    }
    
    /// <summary>
    /// Cuts a circular hole in the terrain. bcu returns the circle both as mesh vertices and as an
    /// integer clip path, and draws the cull polygon; beeu draws the edge ring. The clip path is
    /// then subtracted from every destruction unit's broken collider paths, and a unit whose
    /// difference fails keeps its old colliders.
    /// </summary>
    private void AddExplosion(Vector3 pos, int r, SkillDisplayBullet sdb, sc_11016 sc)
    {
        float bomb_radius = r;
        DebugUtil.Log("the explosion radius is " + bomb_radius);
        Vector3 v3 = pos;
        Vector2 v2 = new Vector2(v3.x, v3.y);
        List<IntPoint> clip = null;
        // clip is filled through the out parameter and reused for every unit in the loop below.
        Vector2[] newArea = bcu.GetCircleCollider(v2, bomb_radius, out clip);
        bcu.CreateNewPolygonMesh(newArea);

        // The edge id is parsed as an int from the bullet's display entry for the current weapon
        // and sex.
        beeu.CreateNewSimpleMesh(v3, bomb_radius, int.Parse(sdb.GetSkillDisplayBulletBoomEdgeId(sc.weapon.ToString(), sc.sex.ToString())));

        for (int j = 0; j < bduList.Count; j++)
        {
            List<List<IntPoint>> brokenClips = bduList[j].GetBrokenColliders();
            // Clearing first is required because the clipper is shared across units and across
            // explosions.
            clipper.Clear();
            // The circle is the clip and the unit's current paths are the subject, so ctDifference
            // yields the terrain minus the blast. Passing true marks both sides as closed
            // polygons.
            clipper.AddPath(clip, PolyType.ptClip, true);
            clipper.AddPaths(brokenClips, PolyType.ptSubject, true);
            List<List<IntPoint>> destruction = new List<List<IntPoint>>();
            bool succ = clipper.Execute(ClipType.ctDifference, destruction);
            if (succ)
            {
                bduList[j].SetBrokenColliders(destruction); 
            }
        }
    }

    /// <summary>
    /// Handles a launch message during fight. The shooter first turns toward the launch vector,
    /// then the display type picks one of five launch styles. The message's x and y, scaled by
    /// 10000, give the vector that each style passes to Launch.
    /// </summary>
    private void OnBattleLaunch(IEvent e)
    {
        sc_11008 sc = (sc_11008)e.eventData;

        if (model.battleType == BattleConst.BattleMsgType.fight)
        {
            Vector2 launchDir;
            if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
            {
                launchDir = Vector2.zero;
                launchDir.x = (float)sc.x / 10000f;
                launchDir.y = (float)sc.y / 10000f;
                // An x of exactly 0 counts as facing 1, the same side as positive x.
                if (launchDir.x >= 0)
                {
                    bpuDict[sc.obj_id].FaceTo(1);
                }
                else
                {
                    bpuDict[sc.obj_id].FaceTo(0);
                }
            }

            SkillDisplay display = model.GetSkillDisplayBySkillId(sc.skill_id, sc.display_id);
            if (display != null)
            {
                switch (display.node.skill_type.GetSkillDisplayType(sc.weapon.ToString(), sc.sex.ToString()))
                {
                    case "fly":
                        LaunchObject(sc, display);
                        break;
                    case "series":
                        LaunchContinuumBomb(sc, display);
                        break;
                    case "spread":
                        LaunchBomb(sc, display);
                        break;
                    case "split":
                        LaunchSplitMainBomb(sc, display);
                        break;
                    case "mix":
                        LaunchMixBomb(sc, display);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Only the "item" display type does anything; other types are ignored here.
    /// </summary>
    private void OnBattleItemSkill(IEvent e)
    {
        sc_11027 sc = (sc_11027)e.eventData;

        if (model.battleType == BattleConst.BattleMsgType.fight)
        {
            SkillDisplay display = model.GetSkillDisplayBySkillId(sc.skill_id, sc.display_id);
            if (display != null)
            {
                switch (display.node.skill_type.GetSkillDisplayType(sc.weapon.ToString(), sc.sex.ToString()))
                {
                    case "item":
                        ShowItemSkill(sc, display);
                        break; 
                }
            }
        }
    }

    /// <summary>
    /// Plays each "normal" base effect of the display once on the user. Offsets and scales are
    /// parsed from strings, so a non-numeric template value throws from float.Parse.
    /// </summary>
    private void ShowItemSkill(sc_11027 sc, SkillDisplay sd)
    { 
        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            for (int i = 0; i < sd.node.skill_base_effects.Count; i++)
            {
                if (sd.node.skill_base_effects[i].effect_type == "normal")
                {
                    string effect = sd.node.skill_base_effects[i].GetSkillDisplayBaseEffectId(sc.weapon.ToString(), sc.sex.ToString());
                    Vector3 pos = new Vector3(float.Parse(sd.node.skill_base_effects[i].position_x), float.Parse(sd.node.skill_base_effects[i].position_y), float.Parse(sd.node.skill_base_effects[i].position_z));
                    Vector3 scale = new Vector3(float.Parse(sd.node.skill_base_effects[i].scale_x), float.Parse(sd.node.skill_base_effects[i].scale_y), float.Parse(sd.node.skill_base_effects[i].scale_z));
                    bpuDict[sc.obj_id].PlayEffectOnce(int.Parse(effect), pos, scale, sd.node.skill_base_effects[i].position_type);
                }
            }
        }

    }


    /// <summary>
    /// Fires bullets grouped by layer: every bullet of one layer leaves together as a fan through
    /// LaunchMultiBomb. Each layer waits 0.6 s plus 0.3 s per layer above 1, so layers 1, 2 and 3
    /// fire at 0.6, 0.9 and 1.2 s, and layer 0 or below is timed like layer 1. Meanwhile the
    /// shooter plays the attack action and returns to stand after 1.2 s if still alive.
    /// </summary>
    private void LaunchMixBomb(sc_11008 sc, SkillDisplay sd)
    {
        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            Vector2 startPoint = Vector2.zero;
            startPoint.x = (float)sc.x / 10000f;
            startPoint.y = (float)sc.y / 10000f;

            float sleep = 0.6f;
            float workSleep = 0.3f;

            bpuDict[sc.obj_id].StopAction();
            bpuDict[sc.obj_id].PlayAction("CommonState.atsk100", null);

            float hitActionTime = 1.2f;
            
            Timer.Add(hitActionTime, (k, j) =>
            {
                if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
                {
                    bpuDict[sc.obj_id].StopAction();
                    bpuDict[sc.obj_id].PlayAction("CommonState.stand", null);
                }
                
            }, 1);

            // Groups bullets by layer. Within a layer, bullets keep their bullet_list order, which
            // sets their fan order.
            Dictionary<int, List<bullet_index>> layers = new Dictionary<int, List<bullet_index>>();
            for (int i = 0; i < sc.bullet_list.Count; i++)
            {
                if (!layers.ContainsKey(sc.bullet_list[i].layer))
                {
                    layers[sc.bullet_list[i].layer] = new List<bullet_index>();
                }
                layers[sc.bullet_list[i].layer].Add(sc.bullet_list[i]);
            }
            foreach (KeyValuePair<int, List<bullet_index>> kvp in layers)
            {
                // The timer closure captures temp, so each timer launches only its own layer's
                // list.
                var temp = kvp.Value;
                int layerWaitTime = kvp.Key - 1;
                if (layerWaitTime < 0)
                    layerWaitTime = 0;

                Timer.Add(sleep + layerWaitTime * workSleep, (k, j) =>
                {
                    LaunchMultiBomb(sc.obj_id, startPoint, temp, sd, sc);
                }, 1);
            }
        }
    }
    /// <summary>
    /// Launches a fan. With n bullets, each direction is v2 rotated by a multiple of 7 degrees and
    /// keeps v2's length. Even n uses 7*index starting at -n/2, so n = 4 gives -14, -7, 0 and +7
    /// degrees. Odd n subtracts 3.5 degrees and starts at -n/2 + 1 using integer halves, so n = 3
    /// gives -3.5, 3.5 and 10.5 degrees. A single bullet flies along v2 unchanged.
    /// </summary>
    private void LaunchMultiBomb(int objId, Vector2 v2, List<bullet_index> lIds, SkillDisplay sd, sc_11008 sc)
    {
        if (bpuDict.ContainsKey(objId) && bpuDict[objId].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            if (bpuDict.ContainsKey(objId) && bpuDict[objId].aliveState == BattleConst.BattleObjectAliveState.alive)
            {
                int count = lIds.Count;
                int startIndex = 0;
                if (count % 2 == 0)
                {
                    startIndex = -Mathf.FloorToInt((float)(lIds.Count / 2));
                }
                else
                { 
                    startIndex = -Mathf.FloorToInt((float)(lIds.Count / 2)) + 1;
                }
                int length = Mathf.FloorToInt((float)(lIds.Count / 2));
                int index = startIndex;
                for (int i = 0; i < lIds.Count; ++i)
                {
                    Vector2 dir = v2;
                    if (count > 1)
                    {
                        if (count % 2 == 0)
                        {
                            // The atan2, cos, sin and length terms rotate v2 by the added angle
                            // without changing its magnitude.
                            float xIn = Mathf.Cos(Mathf.Atan2(v2.y, v2.x) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(v2.x, 2) + Mathf.Pow(v2.y, 2));
                            float yIn = Mathf.Sin(Mathf.Atan2(v2.y, v2.x) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(v2.x, 2) + Mathf.Pow(v2.y, 2));
                            dir = new Vector2(xIn, yIn);
                        }
                        else
                        {
                            float xIn = Mathf.Cos(Mathf.Atan2(v2.y, v2.x) - (3.5f * Mathf.PI / 180) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(v2.x, 2) + Mathf.Pow(v2.y, 2));
                            float yIn = Mathf.Sin(Mathf.Atan2(v2.y, v2.x) - (3.5f * Mathf.PI / 180) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(v2.x, 2) + Mathf.Pow(v2.y, 2));
                            dir = new Vector2(xIn, yIn);
                        }
                        index++;
                    }
                    // Each bullet gets its own launcher GameObject, registered under its bullet id
                    // before Launch, so the end callback and the later crash message can find it.
                    GameObject g = new GameObject("Battle Launcher");
                    BattleLauncherUnit blu = g.AddMissingComponent<BattleLauncherUnit>();
                    blu.SetModel(model);
                    bluDict[lIds[i].id] = blu;
                    blu.SetLaunchEndCallBack(OnBattleLaunchEnd);
                    BattleBombUnit bbu = new BattleBombUnit();
                    // The bomb copies the shooter's visibility, so a shooter hidden by an
                    // invisible buff also fires hidden bombs.
                    bbu.UpdateVisibleState(bpuDict[objId].IsVisible());
                    SkillDisplayBullet sdb = sd.node.GetSkillDisplayBulletById(lIds[i].id.ToString());
                    if(sdb != null)bbu.SetupModel(sdb.GetSkillDisplayBulletModel(sc.weapon.ToString(), sc.sex.ToString()));
                    blu.laucherId = lIds[i].id;
                    DebugUtil.Log("射出了子弹id为" + blu.laucherId);
                    // The start point is the shooter's position raised by 0.5 on y, the same
                    // offset every launch style uses.
                    blu.Launch(bpuDict[objId].gameObject, dir, bbu, bpuDict[objId].transform.position + new Vector3(0, 0.5f, 0));
                    // Only the first bullet of a visible shooter takes focus.
                    if (i == 0 && bpuDict[objId].IsVisible())
                        blu.focus = true;
                } 
            }
        }
    }

    /// <summary>
    /// Records the full bullet list in splitCache before any other check, so the later crash of the
    /// layer-1 bullet can find its sub bombs. After 0.6 s, if the shooter is still alive, only the
    /// main bomb is launched along the message vector. Sub bombs are not launched here;
    /// CrashSplitBomb releases them.
    /// </summary>
    private void LaunchSplitMainBomb(sc_11008 sc, SkillDisplay sd)
    { 
        SetSplitBombCache(sc.bullet_list);
        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            Vector2 startPoint = Vector2.zero;
            startPoint.x = (float)sc.x / 10000f;
            startPoint.y = (float)sc.y / 10000f;
            bpuDict[sc.obj_id].StopAction();
            bpuDict[sc.obj_id].PlayAction("CommonState.atsk100", null);

            float hitActionTime = 1.2f;

            Timer.Add(hitActionTime, (k, j) =>
            {
                if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
                {
                    bpuDict[sc.obj_id].StopAction();
                    bpuDict[sc.obj_id].PlayAction("CommonState.stand", null);
                }

            }, 1);

            Timer.Add(0.6f, (k, j) =>
            {
                if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
                {
                    // Takes the first bullet with layer 1. If there is none, no launcher is
                    // created.
                    bullet_index layer1Bullet = null;
                    for(int i = 0 ; i < sc.bullet_list.Count ; i++)
                    {
                        if(sc.bullet_list[i].layer == 1)
                        {
                            layer1Bullet = sc.bullet_list[i];
                            break;
                        }
                    }
                    if (layer1Bullet != null)
                    {
                        GameObject g = new GameObject("Battle Launcher");
                        BattleLauncherUnit blu = g.AddMissingComponent<BattleLauncherUnit>();
                        blu.SetModel(model);
                        bluDict[layer1Bullet.id] = blu;
                        blu.SetLaunchEndCallBack(OnBattleLaunchEnd);
                        BattleBombUnit bbu = new BattleBombUnit();
                        bbu.UpdateVisibleState(bpuDict[sc.obj_id].IsVisible());
                        SkillDisplayBullet sdb = sd.node.GetSkillDisplayBulletById(layer1Bullet.id.ToString());
                        if (sdb != null) bbu.SetupModel(sdb.GetSkillDisplayBulletModel(sc.weapon.ToString(), sc.sex.ToString()));
                        blu.laucherId = layer1Bullet.id;
                        blu.Launch(bpuDict[sc.obj_id].gameObject, startPoint, bbu, bpuDict[sc.obj_id].transform.position + new Vector3(0, 0.5f, 0));
                        if (bpuDict[sc.obj_id].IsVisible())
                            blu.focus = true;
                    } 
                }
            }, 1);
        }
    }

    /// <summary>
    /// Replaces the cache with this launch's bullets. Dictionary.Add throws if the list holds the
    /// same id twice.
    /// </summary>
    private void SetSplitBombCache(List<bullet_index> lIds)
    {
        splitCache.Clear();
        for(int i = 0 ; i < lIds.Count ; i ++ )
        {
            splitCache.Add(lIds[i].id,lIds[i]);
        }
    }

    /// <summary>
    /// When the main bomb crashes on the border the sub bombs are never launched. Instead each
    /// cached non-layer-1 bullet is reported to the model as ended at the crash point, with
    /// isBorder true and bounce id 0.
    /// </summary>
    private void OutSplitSubBomb(sc_11016 sc)
    {
        Vector2 position = Vector2.zero;
        position.x = (float)sc.x / 10000f;
        position.y = (float)sc.y / 10000f;

        List<bullet_index> lIds = new List<bullet_index>();
        foreach (KeyValuePair<int, bullet_index> kvp in splitCache)
        {
            if (kvp.Value.layer == 1)
            {
                continue;
            }
            else
            {
                model.SendLaunchEnd(position, kvp.Key, true, 0);
            }
        }
    }

    /// <summary>
    /// Launches every cached non-layer-1 bullet from the crash point as a fan around straight up.
    /// It uses the same spacing rule as LaunchMultiBomb; for example, two sub bombs leave at 83 and
    /// 90 degrees. These launchers get no owner, no visibility copy and no focus.
    /// </summary>
    private void LaunchSplitSubBomb(sc_11016 sc, SkillDisplay sd)
    {
        Vector2 position = Vector2.zero;
        position.x = (float)sc.x / 10000f;
        position.y = (float)sc.y / 10000f;

        List<bullet_index> lIds = new List<bullet_index>();
        foreach(KeyValuePair<int,bullet_index> kvp in splitCache)
        {
           if (kvp.Value.layer == 1)
           {
               continue;
           }
           else
           {
               lIds.Add(kvp.Value);
           }
        }

        int count = lIds.Count;
        int startIndex = 0;
        if (count % 2 == 0)
        {
            startIndex = -Mathf.FloorToInt((float)(lIds.Count / 2));
        }
        else
        {
            startIndex = -Mathf.FloorToInt((float)(lIds.Count / 2)) + 1;
        }
        int length = Mathf.FloorToInt((float)(lIds.Count / 2));
        int index = startIndex;
        // (0, 4) points straight up with length 4, and the rotations keep that length.
        Vector2 pow = new Vector2(0, 4);
        for (int i = 0; i < lIds.Count; ++i)
        {
            Vector2 dir = pow;
            if (count > 1)
            {
                if (count % 2 == 0)
                {
                    float xIn = Mathf.Cos(Mathf.Atan2(pow.y, pow.x) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(pow.x, 2) + Mathf.Pow(pow.y, 2));
                    float yIn = Mathf.Sin(Mathf.Atan2(pow.y, pow.x) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(pow.x, 2) + Mathf.Pow(pow.y, 2));
                    dir = new Vector2(xIn, yIn);
                }
                else
                {
                    float xIn = Mathf.Cos(Mathf.Atan2(pow.y, pow.x) - (3.5f * Mathf.PI / 180) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(pow.x, 2) + Mathf.Pow(pow.y, 2));
                    float yIn = Mathf.Sin(Mathf.Atan2(pow.y, pow.x) - (3.5f * Mathf.PI / 180) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(pow.x, 2) + Mathf.Pow(pow.y, 2));
                    dir = new Vector2(xIn, yIn);
                }
                index++;
            }

            GameObject g = new GameObject("Battle Launcher");
            BattleLauncherUnit blu = g.AddMissingComponent<BattleLauncherUnit>();
            blu.SetModel(model);
            bluDict[lIds[i].id] = blu;
            blu.SetLaunchEndCallBack(OnBattleLaunchEnd);
            BattleBombUnit bbu = new BattleBombUnit();
            SkillDisplayBullet sdb = sd.node.GetSkillDisplayBulletById(lIds[i].id.ToString());
            if (sdb != null) bbu.SetupModel(sdb.GetSkillDisplayBulletModel(sc.weapon.ToString(), sc.sex.ToString()));
            blu.laucherId = lIds[i].id;
            // There is no owning GameObject, and the start point is the crash position at z 0.
            blu.Launch(null, dir, bbu, new Vector3(position.x, position.y, 0));
        }
    }

    /// <summary>
    /// Fires the bullets one after another along the same vector: bullet i leaves at 0.6 + 0.3 * i
    /// seconds, so three bullets go at 0.6, 0.9 and 1.2 s. Each timer re-checks that the shooter is
    /// alive, so a shooter that dies mid-series fires no further bullets.
    /// </summary>
    private void LaunchContinuumBomb(sc_11008 sc, SkillDisplay sd)
    {
        
        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            Vector2 startPoint = Vector2.zero;
            startPoint.x = (float)sc.x / 10000f;
            startPoint.y = (float)sc.y / 10000f; 

            float sleep = 0.6f;
            float workSleep = 0.3f; 
            
            bpuDict[sc.obj_id].StopAction();
            bpuDict[sc.obj_id].PlayAction("CommonState.atsk100", null);

            float hitActionTime = 1.2f;

            Timer.Add(hitActionTime, (k, j) =>
            {
                if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
                {
                    bpuDict[sc.obj_id].StopAction();
                    bpuDict[sc.obj_id].PlayAction("CommonState.stand", null);
                }

            }, 1);

            for (int i = 0; i < sc.bullet_list.Count; i++)
                {
                    // index is a copy made per iteration. All closures share the for-loop variable
                    // i in C#, so capturing i directly would make every timer read the final
                    // count.
                    int index = i;
                    Timer.Add(sleep+index * workSleep, (k, j) =>
                    {
                        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
                        {
                            GameObject g = new GameObject("Battle Launcher");
                            BattleLauncherUnit blu = g.AddMissingComponent<BattleLauncherUnit>();
                            blu.SetModel(model);
                            bluDict[sc.bullet_list[index].id] = blu;
                            blu.SetLaunchEndCallBack(OnBattleLaunchEnd);

                            BattleBombUnit bbu = new BattleBombUnit();
                            bbu.UpdateVisibleState(bpuDict[sc.obj_id].IsVisible());
                            SkillDisplayBullet sdb = sd.node.GetSkillDisplayBulletById(sc.bullet_list[index].id.ToString());
                            if (sdb != null) bbu.SetupModel(sdb.GetSkillDisplayBulletModel(sc.weapon.ToString(), sc.sex.ToString()));
                            blu.laucherId = sc.bullet_list[index].id;
                            // Focus is set before Launch, and only for the first bullet of a
                            // visible shooter.
                            if (index == 0 && bpuDict[sc.obj_id].IsVisible())
                                blu.focus = true;
                            blu.Launch(bpuDict[sc.obj_id].gameObject, startPoint, bbu, bpuDict[sc.obj_id].transform.position + new Vector3(0, 0.5f, 0));
                        }
                    }, 1);
                }
        }
    }

    /// <summary>
    /// Fires all bullets at once after 0.6 s as a fan around the message vector, using the same
    /// spacing rule as LaunchMultiBomb. The shooter's attack action reverts to stand after 1.2 s.
    /// </summary>
    private void LaunchBomb(sc_11008 sc, SkillDisplay sd)
    {
        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            Vector2 startPoint = Vector2.zero;
            startPoint.x = (float)sc.x / 10000f;
            startPoint.y = (float)sc.y / 10000f;

            bpuDict[sc.obj_id].StopAction();
            bpuDict[sc.obj_id].PlayAction("CommonState.atsk100", null);

            float hitActionTime = 1.2f;

            Timer.Add(hitActionTime, (k, j) =>
            {
                if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
                {
                    bpuDict[sc.obj_id].StopAction();
                    bpuDict[sc.obj_id].PlayAction("CommonState.stand", null);
                }

            }, 1);

            Timer.Add(0.6f, (k, j) =>
            {
                if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
                {
                    // The count is read inside the timer, from the message captured when the
                    // launch arrived.
                    int count = sc.bullet_list.Count;
                    int startIndex = 0;
                    if (count % 2 == 0)
                    {
                        startIndex = -Mathf.FloorToInt((float)(sc.bullet_list.Count / 2));
                    }
                    else
                    { 
                        startIndex = -Mathf.FloorToInt((float)(sc.bullet_list.Count / 2)) + 1;
                    }
                    int length = Mathf.FloorToInt((float)(sc.bullet_list.Count / 2));
                    int index = startIndex;
                    for (int i = 0; i < sc.bullet_list.Count; ++i)
                    {
                        Vector2 dir = startPoint;
                        if (count > 1)
                        {
                            if (count % 2 == 0)
                            {
                                float xIn = Mathf.Cos(Mathf.Atan2(startPoint.y, startPoint.x) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(startPoint.x, 2) + Mathf.Pow(startPoint.y, 2));
                                float yIn = Mathf.Sin(Mathf.Atan2(startPoint.y, startPoint.x) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(startPoint.x, 2) + Mathf.Pow(startPoint.y, 2));
                                dir = new Vector2(xIn, yIn);
                            }
                            else
                            {
                                float xIn = Mathf.Cos(Mathf.Atan2(startPoint.y, startPoint.x) - (3.5f * Mathf.PI / 180) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(startPoint.x, 2) + Mathf.Pow(startPoint.y, 2));
                                float yIn = Mathf.Sin(Mathf.Atan2(startPoint.y, startPoint.x) - (3.5f * Mathf.PI / 180) + (7 * index) * Mathf.PI / 180) * Mathf.Sqrt(Mathf.Pow(startPoint.x, 2) + Mathf.Pow(startPoint.y, 2));
                                dir = new Vector2(xIn, yIn);
                            }
                            index++;
                        }
                        GameObject g = new GameObject("Battle Launcher");
                        BattleLauncherUnit blu = g.AddMissingComponent<BattleLauncherUnit>();
                        blu.SetModel(model);
                        bluDict[sc.bullet_list[i].id] = blu;
                        blu.SetLaunchEndCallBack(OnBattleLaunchEnd);
                        BattleBombUnit bbu = new BattleBombUnit();
                        bbu.UpdateVisibleState(bpuDict[sc.obj_id].IsVisible());
                        SkillDisplayBullet sdb = sd.node.GetSkillDisplayBulletById(sc.bullet_list[i].id.ToString());
                        if (sdb != null) bbu.SetupModel(sdb.GetSkillDisplayBulletModel(sc.weapon.ToString(), sc.sex.ToString()));
                        blu.laucherId = sc.bullet_list[i].id;
                         
                        blu.Launch(bpuDict[sc.obj_id].gameObject, dir, bbu, bpuDict[sc.obj_id].transform.position + new Vector3(0, 0.5f, 0));
                        if (i == 0 && bpuDict[sc.obj_id].IsVisible())
                            blu.focus = true;
                    }
                }
            }, 1);
        }
    }

    /// <summary>
    /// Fly type: only the first bullet id is used, and the player unit itself is handed to the
    /// launcher as the flying object after SetupFlyingSkillDisplay prepares it. bullet_list must
    /// hold at least one entry.
    /// </summary>
    private void LaunchObject(sc_11008 sc, SkillDisplay sd)
    {
        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            Vector2 launchDir = Vector2.zero;
            launchDir.x = (float)sc.x / 10000f;
            launchDir.y = (float)sc.y / 10000f;
            GameObject g = new GameObject("Battle Launcher");
            BattleLauncherUnit blu = g.AddMissingComponent<BattleLauncherUnit>();
            blu.SetModel(model);
            bluDict[sc.bullet_list[0].id] = blu;
            blu.SetLaunchEndCallBack(OnBattleLaunchEnd);
            blu.laucherId = sc.bullet_list[0].id;
            bpuDict[sc.obj_id].SetupFlyingSkillDisplay(sd, sc);
            blu.Launch(bpuDict[sc.obj_id].gameObject, launchDir, bpuDict[sc.obj_id], bpuDict[sc.obj_id].transform.position + new Vector3(0, 0.5f, 0));
            if (bpuDict[sc.obj_id].IsVisible())
                blu.focus = true;
        }
    }  

    /// <summary>
    /// End callback for every launcher. It reports the launcher's current x/y, bullet id, border
    /// flag and bounce id. The launcher stays in bluDict until the crash message or ClearLaunchers
    /// removes it.
    /// </summary>
    private void OnBattleLaunchEnd(BattleLauncherUnit blu)
    {
        DebugUtil.Log("爆炸了子弹id为" + blu.laucherId);
        Vector2 pos = new Vector2(blu.transform.position.x, blu.transform.position.y);
        model.SendLaunchEnd(pos, blu.laucherId, blu.isBorder, blu.bounceObjId);
    }

    /// <summary>
    /// Shows the aiming curve from 0.5 above the current fighter, but only during fight when that
    /// fighter is the local player's and is alive. eventData is a Vector2 whose x and y are copied
    /// into the curve's xVecs and yVecs. In the basic-operation tutorial it also sets the guide
    /// flag that hides the hand.
    /// </summary>
    private void OnChangeParabola(IEvent e)
    {
        Vector2 angleAndSpeed = (Vector2)e.eventData;
        if (bpbu != null && model.battleType == BattleConst.BattleMsgType.fight && model.IsMyFightObj(model.fightObjId) && bpuDict.ContainsKey(model.fightObjId) && bpuDict[model.fightObjId].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            Vector3 playerPosition = bpuDict[model.fightObjId].transform.position + new Vector3(0, 0.5f, 0);
            bpbu.gameObject.SetActive(true);
            bpbu.transform.position = playerPosition;
            bpbu.xVecs = angleAndSpeed.x;
            bpbu.yVecs = angleAndSpeed.y;
            if (guideModel.GuidingBaseOpperation)
            {
                guideModel.GuidingHideHandRequie = true;
            }
        }
    }

    /// <summary>
    /// Reset does not check fight state or turn; only a missing curve object is skipped.
    /// </summary>
    private void OnResetParabola(IEvent e)
    {
        if (bpbu != null)
        {
            bpbu.Reset();
        }
    }

    /// <summary>
    /// Marks the unit dead, so every alive-guarded handler ignores it from then on; the unit stays
    /// in bpuDict until a remove event. In the newcomer system, the guide model is told the dead
    /// unit's unique_id.
    /// </summary>
    private void OnDeadPlayer(IEvent e)
    {
        int onlyObjId = (int)e.eventData;
        if (bpuDict.ContainsKey(onlyObjId) && bpuDict[onlyObjId].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            bpuDict[onlyObjId].aliveState = BattleConst.BattleObjectAliveState.dead;
            bpuDict[onlyObjId].UpdateAliveState();
            bpuDict[onlyObjId].GoDie();
            if (model.battleSystem == (int)SYSTEM_ID.NEW_COMER)
                guideModel.DispatchEvent(new CustomEvent("EVENT_CHECK_BATTLE_MONSTER_DIE", bpuDict[onlyObjId].selfFo.unique_id));
        }
    }

    /// <summary>
    /// HUD removal runs even for ids not in bpuDict. For a known unit, DoDestroy runs before the
    /// component is destroyed immediately, and the bare container GameObject goes back to the
    /// resource pool rather than being destroyed.
    /// </summary>
    private void OnRemovePlayer(IEvent e)
    {
        int onlyObjId = (int)e.eventData;

        bsv.RemovePlayerHUD(onlyObjId);

        if (bpuDict.ContainsKey(onlyObjId))
        {
            bpuDict[onlyObjId].DoDestroy();
            GameObject g = bpuDict[onlyObjId].gameObject;
            GameObject.DestroyImmediate(bpuDict[onlyObjId]);
            Manager.Instance.resourceManager.ReturnCharacterContainer2D(g);
            bpuDict.Remove(onlyObjId);
        }
    }

    //添加_________________________________________________________________________

    private void OnAddPlayers(IEvent e)
    {
        // Spawns a unit for each alive fight object not yet in bpuDict. Loading is asynchronous,
        // so the dictionary entry and the HUD appear only when the pooled container arrives; each
        // callback captures its own kvp.
        Dictionary<int, pb.fight_object> fDict = model.GetAliveBattleObjectDict();
        DebugUtil.Log("on init players dict count = " + fDict.Count);
        foreach (KeyValuePair<int, pb.fight_object> kvp in fDict)
        {
            
            if (!bpuDict.ContainsKey(kvp.Key))
            {
                DebugUtil.Log("begin load player name = " + kvp.Value.name);
                 
                Manager.Instance.resourceManager.GetCharacterContainer2D((playerGo) => 
                {
                    playerGo.SetActive(true);
                    playerGo.name = "Battle Player " + kvp.Key;
                    BattlePlayerUnit bpu = playerGo.AddMissingComponent<BattlePlayerUnit>();
                    bpu.Setup(kvp.Value, model, guideModel);
                    bpuDict.Add(kvp.Key, bpu);
                    DebugUtil.Log("begin load player ok = " + kvp.Value.name);

                    bsv.AddPlayerHUD(kvp.Value, bpu);
                }); 
            }
        }
    }

    /// <summary>
    /// Runs only after every init step has completed. It spawns every alive fight object and
    /// assigns through the indexer, so an id already present takes the newly loaded unit instead of
    /// throwing.
    /// </summary>
    private void OnInitPlayers(IEvent e)
    {
        if (initFlag >= BATTLE_SCENE_INIT_COMPLETE_FLAG)
        {
            Dictionary<int, pb.fight_object> fDict = model.GetAliveBattleObjectDict();
            DebugUtil.Log("on init players dict count = " + fDict.Count);
            foreach (KeyValuePair<int, pb.fight_object> kvp in fDict)
            {
                {
                    DebugUtil.Log("begin load player name = " + kvp.Value.name);
                    
                    Manager.Instance.resourceManager.GetCharacterContainer2D((playerGo) => { 
                        playerGo.SetActive(true);
                        playerGo.name = "Battle Player " + kvp.Key;
                        BattlePlayerUnit bpu = playerGo.AddMissingComponent<BattlePlayerUnit>();
                        bpu.Setup(kvp.Value, model, guideModel);
                        bpuDict[kvp.Key] = bpu;
                        DebugUtil.Log("begin load player ok = " + kvp.Value.name);
                      
                        bsv.AddPlayerHUD(kvp.Value, bpu);
                    }); 
                }
            }
        }
    }


    /// <summary>
    /// Only the "BaseOpper" guide type acts. It sets the base-operation flag and, if the current
    /// fighter is loaded, asks the guide to draw the assist curve from 0.5 above it.
    /// </summary>
    private void OnBattleGuideHandler(IEvent e)
    {
        string guideType = (string)e.eventData;
        if (guideType == "BaseOpper")
        { 
            guideModel.GuidingBaseOpperation = true;
            if (bpuDict.ContainsKey(model.fightObjId))
            {
                Vector3 playerPosition = bpuDict[model.fightObjId].transform.position + new Vector3(0, 0.5f, 0);
                guideModel.DispatchEvent(new CustomEvent("EVENT_DRAW_ASSIST_PARA", playerPosition));
            }
        }
    }

    //初始化___________________________________________________________________________________________
    private void OnBattleSceneChange(IEvent e)
    {
        //切场景之前须清除当前战斗载入信息
        ClearBattleBeforeSceneChange();
        // A battleSceneId of 0 means leaving battle: the battle camera is hidden with size 5 and
        // the scene model is moved to map 1001. Any other id forces a load of model.mapId, and
        // OnSceneStateChange finishes the set-up once that map reports Loaded.
        if (model.battleSceneId == 0)
        {
            //不在战斗中，重置相机位置，发起地图切换请求
            model.isInBattle = false;
            BattleCamera.inst.ShowBattleCamera(false, 5f);
            sceneModel.mapId = 1001;
        }
        else
        {
            model.isInBattle = true;
            //发起战斗地图切换请求
            sceneModel.ForceChangeMap(model.mapId);
        }
    }

    
    /// <summary>
    /// The order matters. InitInfos sets sceneLimit and the camera values before anything uses
    /// them. InitDestruction fills bduList and InitCulling sets bcu synchronously, and PreExecute
    /// needs both. The view and the edge texture can load asynchronously, so initFlag may reach its
    /// final count after this method returns.
    /// </summary>
    private void InitBattleAfterSceneChange(GameObject battleSceneGo)
    {
        InitBattleSceneView();

        InitInfos();

        InitBattleParabola();

        InitDestruction(battleSceneGo);

        InitExplosion();

        InitLaunchers();
        //预执行一次爆炸效果
        PreExecute();
    }

    /// <summary>
    /// Runs one difference of a radius-10 circle at the origin against every destruction unit's
    /// broken colliders, using the shared clipper. It needs bcu and bduList to be set already.
    /// </summary>
    private void PreExecute()
    {
        float bomb_radius = 10;
        DebugUtil.Log("the PreExecute radius is " + bomb_radius);
        Vector3 v3 = Vector3.zero;
        Vector2 v2 = new Vector2(v3.x, v3.y);
        List<IntPoint> clip = null;
        Vector2[] newArea = bcu.GetCircleCollider(v2, bomb_radius, out clip);

        for (int j = 0; j < bduList.Count; j++)
        {
            List<List<IntPoint>> brokenClips = bduList[j].GetBrokenColliders();
            clipper.Clear();
            clipper.AddPath(clip, PolyType.ptClip, true);
            clipper.AddPaths(brokenClips, PolyType.ptSubject, true);
            List<List<IntPoint>> destruction = new List<List<IntPoint>>();
            bool succ = clipper.Execute(ClipType.ctDifference, destruction);
        }
    }
    //Initing...

    private void InitInfos()
    {
        // Reads the playable limits from the second row of the map's limit field and the camera
        // settings from its camera field. Each missing entry keeps its current value: zero limits,
        // size 5, and range 100 to 100 after a clear. A non-numeric entry throws from float.Parse.
        MapTemplate mt = Manager.Instance.templateManager.GetTemplate<MapTemplate>(model.mapId);
        List<string[]> temp = new List<string[]>();
        List<string> limition = new List<string>();
        List<string> camera = new List<string>();
        if (mt != null)
        {
            // Only row 1 of the parsed field is used for limits; a field with a single row leaves
            // the limits unchanged.
            temp = TemplateUtil.ParseFieldTo2DList(mt.map_limination);
            if (temp.Count > 1)
            {
                limition = new List<string>(temp[1]);
            }

            camera = TemplateUtil.ParseFieldToList(mt.map_camera);
        }
        // The four entries fill minX, maxX, minY and maxY in that order, matching how sceneLimit
        // is read elsewhere.
        if (limition.Count > 0)
        {
            sceneLimit.x = float.Parse(limition[0]);
        }
        if (limition.Count > 1)
        {
            sceneLimit.y = float.Parse(limition[1]);
        }
        if (limition.Count > 2)
        {
            sceneLimit.z = float.Parse(limition[2]);
        }
        if (limition.Count > 3)
        {
            sceneLimit.w = float.Parse(limition[3]);
        }
        // The model keeps its own copy of the limits, so any later change to sceneLimit must be
        // pushed again the same way.
        model.SetCurrentSceneLimit(sceneLimit);

        // camera[0] is the start size; camera[1] and camera[2] are the min and max zoom in percent
        // of it. For example, 5, 80, 150 allows sizes from 4 to 7.5.
        if (camera.Count > 0)
        {
            originalSize = float.Parse(camera[0]);
        }
        if (camera.Count > 1)
        {
            cameraSizeLim.x = float.Parse(camera[1]);
        }
        if (camera.Count > 2)
        {
            cameraSizeLim.y = float.Parse(camera[2]);
        }
    }

    /// <summary>
    /// Creates the curve object and counts one init step. OnChangeParabola positions and fills it
    /// later.
    /// </summary>
    private void InitBattleParabola()
    {
        GameObject g = new GameObject("Battle Parabola");
        bpbu = g.AddMissingComponent<BattleParabolaUnit>();
        InitFlagAdd();
    }

    /// <summary>
    /// Every direct child of "colliders" becomes a destruction unit on the culling layer.
    /// Background and middleground are only stored for parallax. The foreground lookup is used
    /// without a null check, so the loaded scene must contain a "foreground" child.
    /// </summary>
    private void InitDestruction(GameObject battleSceneGo)
    { 
        Transform cols = battleSceneGo.transform.FindChild("colliders");
        if (cols != null)
        {
            LayerHelper.SetLayer(cols.gameObject, (int)LAYER.BATTLE_CULLING);
            foreach (Transform col in cols)
            {
                bduList.Add(col.gameObject.AddMissingComponent<BattleDestructionUnit>());
            }
        }
        middlegroud = battleSceneGo.transform.FindChild("middleground");
        background = battleSceneGo.transform.FindChild("background");
        foreground = battleSceneGo.transform.FindChild("foreground");
        LayerHelper.SetLayer(foreground.gameObject, (int)LAYER.BATTLE_CULLING);
        InitFlagAdd();
    }

    private void InitExplosion()
    {
        InitCulling();
        InitEdge();
    }

    /// <summary>
    /// Builds a unit quad (-0.5 to 0.5) with the cull shader on the culling layer at z -20 and
    /// attaches the culling unit. bcu is assigned before this method returns, which PreExecute and
    /// AddExplosion rely on.
    /// </summary>
    private void InitCulling()
    {
        GameObject go = new GameObject("Battle Culling");
        go.layer = (int)LAYER.BATTLE_CULLING;
        MeshRenderer mr = go.AddMissingComponent<MeshRenderer>();
        MeshFilter mf = go.AddMissingComponent<MeshFilter>();
        Material mm = new Material(ShaderConst.Find("DDCullPolygon"));
        mm.name = "cull_material";
        Mesh m = new Mesh();
        m.name = "cull_mesh";
        var ver = new List<Vector3>();
        ver.Add(new Vector3(-0.5f, -0.5f, 0));
        ver.Add(new Vector3(0.5f, -0.5f, 0));
        ver.Add(new Vector3(0.5f, 0.5f, 0));
        ver.Add(new Vector3(-0.5f, 0.5f, 0));
        var tri = new List<int>();
        // The triangles (0,2,1) and (0,3,2) split the quad along its diagonal.
        tri.Add(0);
        tri.Add(2);
        tri.Add(1);
        tri.Add(0);
        tri.Add(3);
        tri.Add(2);
        m.vertices = ver.ToArray();
        m.triangles = tri.ToArray();
        mr.material = mm;
        mf.mesh = m;
        bcu = go.AddMissingComponent<BattleCullingUnit>();
        bcu.transform.position = new Vector3(0, 0, -20);

        InitFlagAdd();
    }

    /// <summary>
    /// Builds the same quad with the edge shader and the named texture at z -19. It is built only
    /// when the texture callback fires, so until then beeu is null and this init step is not
    /// counted.
    /// </summary>
    private void InitEdge()
    {
        Manager.Instance.resourceManager.GetTexture("dankeng",(t) => 
        {
            GameObject go = new GameObject("Battle Edge");
            go.layer = (int)LAYER.BATTLE_EDGE;
            MeshRenderer mr = go.AddMissingComponent<MeshRenderer>();
            MeshFilter mf = go.AddMissingComponent<MeshFilter>();
            Material mm = new Material(ShaderConst.Find("DDCullPolygonEdge"));
            mm.name = "edge_material";
            mm.mainTexture = t;
            Mesh m = new Mesh();
            m.name = "edge_mesh";
            var ver = new List<Vector3>();
            ver.Add(new Vector3(-0.5f, -0.5f, 0));
            ver.Add(new Vector3(0.5f, -0.5f, 0));
            ver.Add(new Vector3(0.5f, 0.5f, 0));
            ver.Add(new Vector3(-0.5f, 0.5f, 0));
            var tri = new List<int>();
            tri.Add(0);
            tri.Add(2);
            tri.Add(1);
            tri.Add(0);
            tri.Add(3);
            tri.Add(2);
            // The UVs cover the 0 to 0.25 corner of the texture, with the quad's x running along v
            // and its y along u.
            var uv = new List<Vector2>();
            uv.Add(new Vector2(0, 0f));
            uv.Add(new Vector2(0, 0.25f));
            uv.Add(new Vector2(0.25f, 0.25f));
            uv.Add(new Vector2(0.25f, 0f));
            m.vertices = ver.ToArray();
            m.triangles = tri.ToArray();

            m.uv = uv.ToArray();

            m.RecalculateBounds();
            m.RecalculateNormals();

            mr.material = mm;
            mf.mesh = m;

            beeu = go.AddMissingComponent<BattleEdgeEffectUnit>();
            beeu.transform.position = new Vector3(0, 0, -19);

            InitFlagAdd();
        });
    }

    /// <summary>
    /// Adds no objects; it only counts its init step.
    /// </summary>
    private void InitLaunchers()
    {

        InitFlagAdd();
    }


    //view Init
    private void InitBattleSceneView()
    {
        OpenBattleSceneView();
    }

    //打开战斗场景UI，返回的信息经过Update后调用Setup初始化
    private void OpenBattleSceneView()
    {


        // The view is loaded once and kept across battles. Later battles call the result handler
        // directly with no GameObject, which works because the handler reads the argument only
        // while bsv is null.
        if (bsv == null)
        {
            //等待战斗场景资源

            ViewUtils.LoadView("BattleSceneView", "BattleViewAtlas",
                OpenBattleSceneViewResult, false, true);
        }
        else
        {
            OpenBattleSceneViewResult();
        }


    }

    /// <summary>
    /// On first load, creates and sets up the view component and parents it under the fight layer.
    /// It then shows the view and counts an init step only when in battle.
    /// </summary>
    private void OpenBattleSceneViewResult(GameObject o = null)
    {
        if (bsv == null)
        {
            bsv = o.AddMissingComponent<BattleSceneView>();
            bsv.Setup(model);
            bsv.parent = GameUITools.fightground.gameObject;
        }

        if (model.isInBattle)
        {
            bsv.Show(true);
            InitFlagAdd();
        }
        else
        {
            bsv.Show(false);
        }
    }

    private void CloseBattleSceneView()
    {
        if (bsv != null)
        {
            bsv.Show(false);
        }
    }

    /// <summary>
    /// Local AI step: the unit turns and moves by 0.2 over 0.4 s, and nothing is sent to the
    /// socket.
    /// </summary>
    private void OnSendAutoMove(IEvent e)
    {
        AIMove move = (AIMove)e.eventData; 

        if (bpuDict.ContainsKey(move.obId) && bpuDict[move.obId].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            // The default is a 0.2 step to the right, facing 1. The step is reversed, to -0.2
            // facing 0, when the target is to the right and move.dir is 1, or when the target is
            // left or level and move.dir is 0. Example: target at x 5, unit at 2, move.dir 1 gives
            // dirX 3 > 0, so the step is -0.2 and the unit faces 0.
            float xSteps = 0.2f;

            int dir = 1;

            if (bpuDict.ContainsKey(move.tagId))
            {
                Vector3 vtg = bpuDict[move.tagId].transform.position;
                Vector3 vsp = bpuDict[move.obId].transform.position;

                float dirX = vtg.x - vsp.x;
                if (dirX > 0)
                {
                    if (move.dir == 1)
                    {
                        xSteps = -xSteps;
                        dir = 0;
                    }
                }
                else
                {
                    if (move.dir == 0)
                    {
                        xSteps = -xSteps;
                        dir = 0;
                    }
                }
            }


            bpuDict[move.obId].FaceTo(dir); 
            bpuDict[move.obId].MoveTo(xSteps, 0.4f);
        }
    }

    /// <summary>
    /// Computes an AI shot as a velocity under gravity 9.81 and wind, then sends it with command
    /// 11007.
    /// </summary>
    private void OnSendAutoFly(IEvent e)
    {
        AIFly sf = (AIFly)e.eventData;
        Vector2 launchDir = Vector2.zero;

        if (bpuDict.ContainsKey(sf.tgId) && bpuDict.ContainsKey(sf.spId))
        {
            Vector3 tg = bpuDict[sf.tgId].transform.position;
            Vector3 sp = bpuDict[sf.spId].transform.position;

            // dirY is taken from the real target before the x adjustment below, even when the
            // adjusted point uses the shooter's own height.
            float dirY = tg.y - sp.y;

            float gimmeTime = -1f;

            // 19.62 is 2 × 9.81, so sqrt(2 g dy) is the vertical speed that just reaches a target
            // dy higher. A target below leaves yVecs at 0.
            float tmp = 19.62f * dirY;
            float yVecs = 0f;
            float xVecs = 0f;

            if (tmp >= 0)
            {
                yVecs = Mathf.Sqrt(tmp);
            }

            // With dir 0 the aim point shifts by -10 % to +20 % of the horizontal distance around
            // the target, toward the shooter for a positive value. Otherwise the shot lands on the
            // far side of the shooter from the target, 20 % to 80 % of that distance away.
            float dirX = tg.x - sp.x;
            if (dirX > 0)
            {
                if (sf.dir == 0)
                {
                    var rand = UnityEngine.Random.Range(-0.1f, 0.2f);
                    tg = new Vector3(tg.x - rand * Mathf.Abs(dirX), tg.y, tg.z);
                }
                else
                {
                    var rand = UnityEngine.Random.Range(0.2f, 0.8f);
                    tg = new Vector3(sp.x - rand * Mathf.Abs(dirX), sp.y, sp.z);
                }
            }
            else
            {
                if (sf.dir == 0)
                {
                    var rand = UnityEngine.Random.Range(-0.1f, 0.2f);
                    tg = new Vector3(tg.x + rand * Mathf.Abs(dirX), tg.y, tg.z);
                }
                else
                {
                    var rand = UnityEngine.Random.Range(0.2f, 0.8f);
                    tg = new Vector3(sp.x + rand * Mathf.Abs(dirX), sp.y, sp.z);
                }
            }


            var distance = Mathf.Abs(tg.x - sp.x);

            // The vertical speed is at least 8. A faster start gets an extra 0.3 to 0.7 times the
            // horizontal distance.
            if (yVecs <= 8)
            {
                yVecs = 8;
            }
            else
            {
                yVecs += UnityEngine.Random.Range(0.3f * distance, 0.7f * distance);
            }

            // The flight time solves dy = vy t - 0.5 g t². The two roots are (vy ∓ sqrt(vy² - 2 g
            // dy)) / g, and a negative discriminant leaves gimmeTime at -1.
            tmp = Mathf.Pow(yVecs, 2) + -19.62f * dirY;
            if (tmp >= 0)
            {
                var tempTime = (-1 * yVecs + Mathf.Sqrt(tmp)) / -9.81f;
                var tempTime2 = (-1 * yVecs - Mathf.Sqrt(tmp)) / -9.81f;

                // The later, descending crossing is preferred: with roots of mixed sign or one
                // zero the larger is taken, and two positive roots also give the larger. Two
                // negative roots leave -1.
                if (tempTime * tempTime2 <= 0)
                {
                    if (tempTime < tempTime2)
                    {
                        gimmeTime = tempTime2;
                    }
                    else
                    {
                        gimmeTime = tempTime;
                    }
                }
                else
                {
                    if (tempTime > 0 && tempTime2 > 0)
                    {
                        if (tempTime < tempTime2)
                        {
                            gimmeTime = tempTime2;
                        }
                        else
                        {
                            gimmeTime = tempTime;
                        }
                    }
                }
            }

            // x speed solves dx = vx t + 0.5 a t², with wind acceleration a = windPower × 0.45.
            // Without a positive time, xVecs stays 0 and the shot goes straight up.
            if (gimmeTime > 0)
            {
                var windSpeed = model.windPower * 0.45f;
                xVecs = (tg.x - sp.x - 0.5f * windSpeed * Mathf.Pow(gimmeTime, 2)) / gimmeTime;
            }

            // Example: dy 0 and dx 5 give yVecs 8 and roots 0 and 1.631, so t = 1.631. With no
            // wind, vx = 5 / 1.631 ≈ 3.07.
            launchDir = new Vector2(xVecs, yVecs);
        }

        // The velocity is sent scaled by 10000 and truncated to int, so 3.066 becomes 30660. If
        // either unit is missing, the message still goes out as (0, 0).
        cs_11007 cs = new cs_11007();

        cs.x = (int)(launchDir.x * 10000f);

        cs.y = (int)(launchDir.y * 10000f);

        DebugUtil.Log("cs11007");
        DebugUtil.Log(cs.x);
        DebugUtil.Log(cs.y);

        Manager.Instance.socketManager.Send(11007, cs);
    }


    /// <summary>
    /// Same flight solve as OnSendAutoFly, but the aim point is the target moved sideways by a miss
    /// distance taken from the attack's radius and rate.
    /// </summary>
    private void OnSendAutoLaunch(IEvent e)
    {
        AIAttack attack = (AIAttack)e.eventData;
        Vector2 launchDir = Vector2.zero;
        if (bpuDict.ContainsKey(attack.tgId) && bpuDict.ContainsKey(attack.spId))
        {


            Vector3 tg = bpuDict[attack.tgId].transform.position;
            Vector3 sp = bpuDict[attack.spId].transform.position;

            float dirY = tg.y - sp.y;

            float gimmeTime = -1f;

            float tmp = 19.62f * dirY;
            float yVecs = 0f;
            float xVecs = 0f;

            if (tmp >= 0)
            {
                yVecs = Mathf.Sqrt(tmp);
            }

            // Miss distance = radius × (1 - rate / 10000) / 100, on a random side. Example: radius
            // 200 and rate 7500 give 0.5 world units left or right.
            float dirXW = attack.radius - attack.rate / 10000f * attack.radius;
            dirXW /= 100;
            var randDir = UnityEngine.Random.Range(0, 2);
            if (randDir == 0)
            {
                dirXW = -dirXW;
            }
            tg = new Vector3(tg.x + dirXW, tg.y, tg.z);

            var distance = Mathf.Abs(tg.x - sp.x);

            if (yVecs <= 8)
            {
                yVecs = 8;
            }
            else
            {
                yVecs += UnityEngine.Random.Range(0.3f * distance, 0.7f * distance);
            }

            tmp = Mathf.Pow(yVecs, 2) + -19.62f * dirY;
            if (tmp >= 0)
            {
                var tempTime = (-1 * yVecs + Mathf.Sqrt(tmp)) / -9.81f;
                var tempTime2 = (-1 * yVecs - Mathf.Sqrt(tmp)) / -9.81f;

                if (tempTime * tempTime2 <= 0)
                {
                    if (tempTime < tempTime2)
                    {
                        gimmeTime = tempTime2;
                    }
                    else
                    {
                        gimmeTime = tempTime;
                    }
                }
                else
                {
                    if (tempTime > 0 && tempTime2 > 0)
                    {
                        if (tempTime < tempTime2)
                        {
                            gimmeTime = tempTime2;
                        }
                        else
                        {
                            gimmeTime = tempTime;
                        }
                    }
                }


            }

            if (gimmeTime > 0)
            {
                var windSpeed = model.windPower * 0.45f;
                xVecs = (tg.x - sp.x - 0.5f * windSpeed * Mathf.Pow(gimmeTime, 2)) / gimmeTime;
            }

            launchDir = new Vector2(xVecs, yVecs);
        }
        cs_11007 cs = new cs_11007();


        cs.x = (int)(launchDir.x * 10000f);

        cs.y = (int)(launchDir.y * 10000f);


        DebugUtil.Log("cs11007");
        DebugUtil.Log(cs.x);
        DebugUtil.Log(cs.y);

        Manager.Instance.socketManager.Send(11007, cs);



    }

    /// <summary>
    /// Refreshes the turn display with the current fighter and whether it belongs to the local
    /// player. It does nothing before the view exists.
    /// </summary>
    private void OnBattleTypeChange(IEvent e)
    {
        if (bsv != null)
        {
            bsv.UpdateTurns(model.fightObjId,model.IsMyFightObj(model.fightObjId));
        }
    }
    //事件分离____________________________________________________________________________
    private void OnSceneStateChange(IEvent e)
    {
        //初始化战斗需等待自身资源
        if (sceneModel.mapId != 1001 && sceneModel.state == SceneState.Loaded)
        {
            // Only a battle map reaching Loaded while in battle is set up.
            // InitBattleAfterSceneChange runs first so that InitInfos has set originalSize and
            // sceneLimit before the camera opens and its start point is clamped.
            if (model.isInBattle)
            {
                InitBattleAfterSceneChange(sceneModel.LoadedSceneObj);

                BattleCamera.inst.ShowBattleCamera(true, originalSize);

                Vector3 initCameraPos = Vector3.zero;
                MapTemplate mt = TemplateManager.inst.GetTemplate<MapTemplate>(model.mapId);
                if (mt != null)
                {
                    List<string> temp = TemplateUtil.ParseFieldToList(mt.map_camera_init_pos);
                    // map_camera_init_pos is split into x and y, and z is 0. Without a template
                    // the camera starts from the origin.
                    initCameraPos = new Vector3(float.Parse(temp[0]), float.Parse(temp[1]), 0);
                }
                
                initCameraPos = CheckCameraPosition(initCameraPos);
                // Moves the parallax layers and the camera together.
                UpdateCameraPosition(initCameraPos);
            }
        }
    }



    //事件注册_____________________________________________________________________

    private void RegisterEventHandlers()
    {
        // Every listener added here has a matching removal in UnregisterEventHandlers, and Dispose
        // relies on that pairing. The chat listener is attached only when a ChatModel was
        // injected.
        model.AddEventListener("EVENT_BATTLE_GUIDE", OnBattleGuideHandler);
        model.AddEventListener("EVENT_BATTLE_SCENE_CHANGE", OnBattleSceneChange);
        model.AddEventListener("EVENT_BATTLE_INIT_PLAYERS", OnInitPlayers);
        model.AddEventListener("EVENT_BATTLE_ADD_PLAYERS", OnAddPlayers);
        model.AddEventListener("EVENT_BATTLE_REMOVE_PLAYER", OnRemovePlayer);
        model.AddEventListener("EVENT_BATTLE_DEAD_PLAYER", OnDeadPlayer);
        model.AddEventListener("EVENT_BATTLE_CHANGE_PARABOLA", OnChangeParabola);
        model.AddEventListener("EVENT_BATTLE_RESET_PARABOLA", OnResetParabola);
        model.AddEventListener("EVENT_BATTLE_LAUNCH", OnBattleLaunch);
        model.AddEventListener("EVENT_BATTLE_ITEM_SKILL", OnBattleItemSkill);
        model.AddEventListener("EVENT_BATTLE_CRASH", OnBattleCrash);
        model.AddEventListener("EVENT_BATTLE_CONTROL_MOVE", OnControlMove);
        model.AddEventListener("EVENT_BATTLE_DO_MOVE", OnDoMove);
        model.AddEventListener("EVENT_BATTLE_DO_FACE_TO", OnDoFaceTo);

        sceneModel.AddEventListener("SceneStateChange", OnSceneStateChange);
        model.AddEventListener("EVENT_BATTLE_BATTLE_TYPE_CHANGE", OnBattleTypeChange);
        model.AddEventListener("EVENT_BATTLE_SEND_AUTO_LAUNCH", OnSendAutoLaunch);
        model.AddEventListener("EVENT_BATTLE_SEND_AUTO_MOVE", OnSendAutoMove);
        model.AddEventListener("EVENT_BATTLE_SEND_AUTO_FLY", OnSendAutoFly);
        model.AddEventListener("EVENT_BATTLE_START", OnBattleStart);
        model.AddEventListener("EVENT_BATTLE_END", OnBattleEnd);
        model.AddEventListener("EVENT_BATTLE_QUIT", OnBattleQuit);

        model.AddEventListener("EVENT_BATTLE_CAMERA_AUTO_MOVE", OnBattleCameraAutoMove);
        model.AddEventListener("EVENT_BATTLE_CAMERA_AUTO_MOVE_TO_BOJECT", OnBattleCameraAutoMoveToObject);

        model.AddEventListener("EVENT_BATTLE_ADD_BATTLE_BUFF", OnAddBattleBuff);
        model.AddEventListener("EVENT_BATTLE_REMOVE_BATTLE_BUFF", OnRemoveBattleBuff);
        model.AddEventListener("EVENT_BATTLE_ACTIVE_BATTLE_BUFF", OnActiveBattleBuff);
        model.AddEventListener("EVENT_GUIDE_RESET_PLAYER_LAYER", OnGuideResetPlayerLayer);

        model.AddEventListener("EVENT_BATTLE_UPDATE_OBJECT_SKILL_SHOW", OnUpdateObjectSkillShow);

        if (mChatModel != null)
            mChatModel.AddEventListener("EVENT_REQUEST_BATTLE_PLAYER_POSITION", OnHandleBattlePlayerRequest);
    }

    private void UnregisterEventHandlers()
    {
        // Mirrors RegisterEventHandlers entry for entry, including the conditional chat listener.
        model.
            RemoveEventListener("EVENT_BATTLE_GUIDE", OnBattleGuideHandler);
        model.RemoveEventListener("EVENT_BATTLE_SCENE_CHANGE", OnBattleSceneChange);
        model.RemoveEventListener("EVENT_BATTLE_INIT_PLAYERS", OnInitPlayers);
        model.RemoveEventListener("EVENT_BATTLE_ADD_PLAYERS", OnAddPlayers);
        model.RemoveEventListener("EVENT_BATTLE_REMOVE_PLAYER", OnRemovePlayer);
        model.RemoveEventListener("EVENT_BATTLE_DEAD_PLAYER", OnDeadPlayer);
        model.RemoveEventListener("EVENT_BATTLE_CHANGE_PARABOLA", OnChangeParabola);
        model.RemoveEventListener("EVENT_BATTLE_RESET_PARABOLA", OnResetParabola);
        model.RemoveEventListener("EVENT_BATTLE_LAUNCH", OnBattleLaunch);
        model.RemoveEventListener("EVENT_BATTLE_ITEM_SKILL", OnBattleItemSkill);
        model.RemoveEventListener("EVENT_BATTLE_CRASH", OnBattleCrash);
        model.RemoveEventListener("EVENT_BATTLE_CONTROL_MOVE", OnControlMove);
        model.RemoveEventListener("EVENT_BATTLE_DO_MOVE", OnDoMove);
        model.RemoveEventListener("EVENT_BATTLE_DO_FACE_TO", OnDoFaceTo);

        sceneModel.RemoveEventListener("SceneStateChange", OnSceneStateChange);
        model.RemoveEventListener("EVENT_BATTLE_BATTLE_TYPE_CHANGE", OnBattleTypeChange);
        model.RemoveEventListener("EVENT_BATTLE_SEND_AUTO_LAUNCH", OnSendAutoLaunch);
        model.RemoveEventListener("EVENT_BATTLE_SEND_AUTO_MOVE", OnSendAutoMove);
        model.RemoveEventListener("EVENT_BATTLE_SEND_AUTO_FLY", OnSendAutoFly);
        model.RemoveEventListener("EVENT_BATTLE_START", OnBattleStart);
        model.RemoveEventListener("EVENT_BATTLE_END", OnBattleEnd);
        model.RemoveEventListener("EVENT_BATTLE_QUIT", OnBattleQuit);

        model.RemoveEventListener("EVENT_BATTLE_CAMERA_AUTO_MOVE", OnBattleCameraAutoMove);
        model.RemoveEventListener("EVENT_BATTLE_CAMERA_AUTO_MOVE_TO_BOJECT", OnBattleCameraAutoMoveToObject);

        model.RemoveEventListener("EVENT_BATTLE_ADD_BATTLE_BUFF", OnAddBattleBuff);
        model.RemoveEventListener("EVENT_BATTLE_REMOVE_BATTLE_BUFF", OnRemoveBattleBuff);
        model.RemoveEventListener("EVENT_BATTLE_ACTIVE_BATTLE_BUFF", OnActiveBattleBuff);
        model.RemoveEventListener("EVENT_GUIDE_RESET_PLAYER_LAYER", OnGuideResetPlayerLayer);

        model.RemoveEventListener("EVENT_BATTLE_UPDATE_OBJECT_SKILL_SHOW",OnUpdateObjectSkillShow);

        if (mChatModel != null)
            mChatModel.RemoveEventListener("EVENT_REQUEST_BATTLE_PLAYER_POSITION", OnHandleBattlePlayerRequest);
    }

    /// <summary>
    /// For an alive unit whose skill template exists and whose type is not 2, plays effect 11021
    /// once at zero offset and unit scale.
    /// </summary>
    private void OnUpdateObjectSkillShow(IEvent e)
    {
        sc_11006 sc = (sc_11006)e.eventData;
        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        { 
            SkillTemplate st = TemplateManager.inst.GetTemplate<SkillTemplate>(sc.skill_id);
            if (st != null && st.type != 2)
            {
                bpuDict[sc.obj_id].PlayEffectOnce(11021, new Vector3(0, 0, 0), new Vector3(1, 1, 1), "absolute");
            }
        }
    }

    /// <summary>
    /// For an alive unit with a buff-type display, plays each "overtime" base effect once, with
    /// offsets and scales parsed from the template.
    /// </summary>
    private void OnActiveBattleBuff(IEvent e)
    {
        sc_11031 sc = (sc_11031)e.eventData;

        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
            SkillDisplay display = model.GetSkillDisplayByBuffId(sc.buff_id);
            if (display != null && display.node.skill_type.fixed_type == "buff")
            {
                for (int i = 0; i < display.node.skill_base_effects.Count; i++)
                {
                    if (display.node.skill_base_effects[i].effect_type == "overtime")
                    {
                        string effect = display.node.skill_base_effects[i].fixed_effect_id;
                        Vector3 pos = new Vector3(float.Parse(display.node.skill_base_effects[i].position_x), float.Parse(display.node.skill_base_effects[i].position_y), float.Parse(display.node.skill_base_effects[i].position_z));
                        Vector3 scale = new Vector3(float.Parse(display.node.skill_base_effects[i].scale_x), float.Parse(display.node.skill_base_effects[i].scale_y), float.Parse(display.node.skill_base_effects[i].scale_z));
                        bpuDict[sc.obj_id].PlayEffectOnce(int.Parse(effect), pos, scale, display.node.skill_base_effects[i].position_type);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies each buff in the list to an alive unit by effect type. A "normal" effect stays
    /// attached, "invisible" hides the unit, "speed" changes the action speed, and "color" tints
    /// the unit. Values are parsed from template strings.
    /// </summary>
    private void OnAddBattleBuff(IEvent e)
    {
        sc_11029 sc = (sc_11029)e.eventData;

        if (bpuDict.ContainsKey(sc.obj_id) && bpuDict[sc.obj_id].aliveState == BattleConst.BattleObjectAliveState.alive)
        {
           
            for (int i = 0; i < sc.buff_list.Count; i++)
            {
                SkillDisplay display = model.GetSkillDisplayByBuffId(sc.buff_list[i]);
                if (display != null && display.node.skill_type.fixed_type == "buff")
                {
                    for (int j = 0; j < display.node.skill_base_effects.Count; j++)
                    {
                        if (display.node.skill_base_effects[j].effect_type == "normal")
                        {
                            string effect = display.node.skill_base_effects[j].fixed_effect_id;
                            Vector3 pos = new Vector3(float.Parse(display.node.skill_base_effects[j].position_x), float.Parse(display.node.skill_base_effects[j].position_y), float.Parse(display.node.skill_base_effects[j].position_z));
                            Vector3 scale = new Vector3(float.Parse(display.node.skill_base_effects[j].scale_x), float.Parse(display.node.skill_base_effects[j].scale_y), float.Parse(display.node.skill_base_effects[j].scale_z));
                            bpuDict[sc.obj_id].PlayEffectStay(int.Parse(effect), pos, scale, display.node.skill_base_effects[j].position_type);
                        }
                        else if (display.node.skill_base_effects[j].effect_type == "invisible")
                        {
                            // Invisibility hides only units whose room differs from the local
                            // player's room, so the local player's own room keeps seeing them.
                            if (bpuDict[sc.obj_id].selfFo.room_id != model.myRoomId)
                            {
                                bpuDict[sc.obj_id].UpdateVisibleState(false);
                            }
                        }
                        else if (display.node.skill_base_effects[j].effect_type == "speed")
                        {
                            bpuDict[sc.obj_id].UpdateActionSpeed(float.Parse(display.node.skill_base_effects[j].obj_action_speed));

                        }
                        else if (display.node.skill_base_effects[j].effect_type == "color")
                        {
                            bpuDict[sc.obj_id].UpdateObjColor(float.Parse(display.node.skill_base_effects[j].obj_color_r), float.Parse(display.node.skill_base_effects[j].obj_color_g), float.Parse(display.node.skill_base_effects[j].obj_color_b));
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Undoes the effects of OnAddBattleBuff. It has no alive check, so dead units are still
    /// cleaned up. Invisibility removal shows the unit whatever its room, and speed always goes
    /// back to 1.
    /// </summary>
    private void OnRemoveBattleBuff(IEvent e)
    {
        sc_11030 sc = (sc_11030)e.eventData;

        if (bpuDict.ContainsKey(sc.obj_id))
        {
            for (int i = 0; i < sc.buff_list.Count; i++)
            {
                SkillDisplay display = model.GetSkillDisplayByBuffId(sc.buff_list[i]);
                if (display != null && display.node.skill_type.fixed_type == "buff")
                {
                    for (int j = 0; j < display.node.skill_base_effects.Count; j++)
                    {
                        if (display.node.skill_base_effects[j].effect_type == "normal")
                        {
                            string effect = display.node.skill_base_effects[j].fixed_effect_id;
                            bpuDict[sc.obj_id].RemoveEffect(int.Parse(effect));
                        }
                        else if (display.node.skill_base_effects[j].effect_type == "invisible")
                        {
                            bpuDict[sc.obj_id].UpdateVisibleState(true);
                        }
                        else if (display.node.skill_base_effects[j].effect_type == "speed")
                        {
                            bpuDict[sc.obj_id].UpdateActionSpeed(1);

                        }
                        else if (display.node.skill_base_effects[j].effect_type == "color")
                        {
                            bpuDict[sc.obj_id].RecoveryObjColor();
                        }
                    }
                }
            }
        }


    }

    /// <summary>
    /// Puts every unit, children included, back on the battle player layer.
    /// </summary>
    private void OnGuideResetPlayerLayer(IEvent e)
    {
        foreach (BattlePlayerUnit bpu in bpuDict.Values)
        {
            GameUITools.SetModelLayerRecursively(bpu.gameObject, (int)LAYER.BATTLE_PLAYER);
        }
    }

    /// <summary>
    /// Only visible units are followed. The clamped position goes to model.BattleCameraAutoMove
    /// rather than straight to the camera.
    /// </summary>
    private void OnBattleCameraAutoMoveToObject(IEvent e)
    {
        int objId = (int)e.eventData;
        if (bpuDict.ContainsKey(objId) && bpuDict[objId].IsVisible())
        {
            Vector3 to = CheckCameraPosition(bpuDict[objId].transform.position);
            model.BattleCameraAutoMove(to);
        }
    }

    /// <summary>
    /// Starts a camera move with keepTime 0. When it completes, the parallax layers follow the
    /// camera's last focus.
    /// </summary>
    private void OnBattleCameraAutoMove(IEvent e)
    {
        Vector3 to = (Vector3)e.eventData;
        BattleCamera.inst.DoMoveAction(to, () =>
        {
            MovingBackground(BattleCamera.inst.GetLastFocus());
        },(vv3)=>
        {


            Vector3 nvv3;

            // Each step is clamped to the limits. When the step is out of bounds on both axes at
            // once, ClearProcess stops the move, and the clamped position is still returned.
            bool re = IsCameraPositionOutLimitation(vv3.Value, out nvv3);

            if (re)
            {
                BattleCamera.inst.ClearProcess();
            }
            
            return nvv3;
        },keepTime:0);
    }
    

    private void RegisterSocketHandlers()
    {

    }

    private void UnregisterSocketHandlers()
    {

    }



    //update________________________________________________________________________
    private void UpdateCameraZoom(float axis)
    {
        // Applies a zoom delta while in battle: sets the clamped size, mirrors it to the zoom
        // tutorial, and re-centres the focus when the new size pushes the view outside the map.
        if (model != null && model.isInBattle)
        {
            float dis;
            Vector3 newFocus = Vector3.zero;
            bool needSetFocus;
            CheckCameraZoom(axis, out dis, out newFocus, out needSetFocus);
            BattleCamera.inst.CameraZooming(dis);
            if (guideModel.GuidingScaleScreen)
                guideModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_BATTLE_SYC_ZOOM", dis));
            if (needSetFocus)
            {
                UpdateCameraPosition(newFocus);
            }
        }
    }

    /// <summary>
    /// Clamps the size to the percentage range, then checks whether the view still fits the map. If
    /// the map is narrower than the screen's aspect and the view is wider than the map, the size is
    /// cut so the width fits and x is centred. Otherwise, if the view is taller than the map, the
    /// size becomes half the map height and y is centred. Those two cases return early and change
    /// only one axis of the focus.
    /// </summary>
    private void CheckCameraZoom(float axis, out float dis, out Vector3 newFocus, out bool needSetFocus)
    {
        float bb = BattleCamera.inst.cameraOrthographicSize + axis;
        if (bb < originalSize * cameraSizeLim.x / 100)
        {
            bb = originalSize * cameraSizeLim.x / 100;
        }
        if (bb > originalSize * cameraSizeLim.y / 100)
        {
            bb = originalSize * cameraSizeLim.y / 100;
        }
        needSetFocus = false;
        float c1 = bb;
        float c2 = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        float cc = c1 * c2;
        newFocus = BattleCamera.inst.GetLastFocus();
        // Example: a map from -20 to 20 in x and -5 to 15 in y has a ratio of 2, which is not
        // below 16:9 (1.78). So the else branch applies, and any size above 10 becomes 10 with the
        // focus y at 5.
        if ((sceneLimit.y - sceneLimit.x) / (sceneLimit.w - sceneLimit.z) < c2)
        {
            if (cc * 2 > sceneLimit.y - sceneLimit.x)
            {
                float temp;
                temp = ((sceneLimit.y - sceneLimit.x) / 2f) / c2;
                dis = temp;
                newFocus.x = (sceneLimit.y + sceneLimit.x) / 2;
                needSetFocus = true;
                return;
            }
        }
        else
        {
            if (c1 * 2f > sceneLimit.w - sceneLimit.z)
            {
                float temp;
                temp = (sceneLimit.w - sceneLimit.z) / 2f;
                dis = temp;
                newFocus.y = (sceneLimit.w + sceneLimit.z) / 2;
                needSetFocus = true;
                return;
            }
        }

        // With the size accepted, the focus is pushed inward so the view edges (half-height c1,
        // half-width cc) stay inside the limits.
        if (newFocus.x - cc < sceneLimit.x)
        {
            newFocus.x = sceneLimit.x + cc;
            needSetFocus = true;
        }
        if (newFocus.x + cc > sceneLimit.y)
        {
            newFocus.x = sceneLimit.y - cc;
            needSetFocus = true;
        }
        if (newFocus.y - c1 < sceneLimit.z)
        {
            newFocus.y = sceneLimit.z + c1;
            needSetFocus = true;
        }
        if (newFocus.y + c1 > sceneLimit.w)
        {
            newFocus.y = sceneLimit.w - c1;
            needSetFocus = true;
        }
        dis = bb;
    }

    /// <summary>
    /// Turns a finger drag in pixels into a camera move. Dividing by 100 and negating x and y moves
    /// the view opposite to the finger; the result is clamped to the map.
    /// </summary>
    private void UpdateCameraFocus(Vector3 lastMove)
    {
        if (model != null && model.isInBattle)
        {

            Vector3 moveValue = new Vector3(-lastMove.x / 100f, -lastMove.y / 100f, lastMove.z / 100f);

            Vector3 rsPos = CheckCameraPosition(BattleCamera.inst.GetLastFocus() + moveValue);
            
            UpdateCameraPosition(rsPos);
        }
    }

    private void UpdateCameraPosition(Vector3 newFocus)
    {
        MovingBackground(newFocus);
        BattleCamera.inst.CameraMoving(newFocus);
    }
    /// <summary>
    /// Parallax: the background follows half of the focus and the middleground a quarter, both
    /// around a y offset of 5, and each keeps its own z. Example: focus (10, 9) puts the background
    /// at (5, 2) and the middleground at (2.5, 1).
    /// </summary>
    private void MovingBackground(Vector3 newFocus)
    {
        Vector3 moveValue;
        Vector3 newBgV3;
        if (background != null)
        {
            moveValue = new Vector3(newFocus.x / 2, (newFocus.y - 5) / 2, background.position.z);
            newBgV3 = moveValue;
            background.position = newBgV3;
        }
        if (middlegroud != null)
        {
            moveValue = new Vector3(newFocus.x / 4, (newFocus.y - 5) / 4, middlegroud.position.z);
            newBgV3 = moveValue;
            middlegroud.position = newBgV3;
        }
    }

    /// <summary>
    /// Clamps like CheckCameraPosition, but returns true only when both x and y had to be
    /// corrected.
    /// </summary>
    private bool IsCameraPositionOutLimitation(Vector3 oldFocus, out Vector3 newFocus) 
    { 
        float c1 = BattleCamera.inst.cameraOrthographicSize;
        float c2 = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        float cc = c1 * c2;

        bool isOutWidth = false;
        bool isOutHeigth = false;

        newFocus = oldFocus;

        if (newFocus.x - cc < sceneLimit.x)
        {
            newFocus.x = sceneLimit.x + cc;

            isOutWidth = true;
        }
        if (newFocus.x + cc > sceneLimit.y)
        {
            newFocus.x = sceneLimit.y - cc;


            isOutWidth = true;
        }
        if (newFocus.y - c1 < sceneLimit.z)
        {
            newFocus.y = sceneLimit.z + c1;

            isOutHeigth = true;
        }
        if (newFocus.y + c1 > sceneLimit.w)
        {
            newFocus.y = sceneLimit.w - c1;
            isOutHeigth = true;
        }

        return isOutWidth && isOutHeigth;
    }

    /// <summary>
    /// Clamps a focus so that the camera's half-height c1 and half-width c1 × aspect stay inside
    /// sceneLimit. Example: size 5 on 16:9 gives a half-width of about 8.89, so with minX -20 a
    /// focus x of -15 becomes -11.11. When the view is larger than the map, both opposite checks
    /// fire and the later one wins.
    /// </summary>
    private Vector3 CheckCameraPosition(Vector3 newFocus)
    {
        float c1 = BattleCamera.inst.cameraOrthographicSize;
        float c2 = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
        float cc = c1 * c2;

        Vector3 rsNewFocus = newFocus;

        if (rsNewFocus.x - cc < sceneLimit.x)
        {
            rsNewFocus.x = sceneLimit.x + cc;
        }
        if (rsNewFocus.x + cc > sceneLimit.y)
        {
            rsNewFocus.x = sceneLimit.y - cc;
        }
        if (rsNewFocus.y - c1 < sceneLimit.z)
        {
            rsNewFocus.y = sceneLimit.z + c1;
        }
        if (rsNewFocus.y + c1 > sceneLimit.w)
        {
            rsNewFocus.y = sceneLimit.w - c1;
        }

        return rsNewFocus;
    }

    /// <summary>
    /// 对方通过Chat发起获取战斗队友信息请求
    /// </summary>
    /// <param name="e"></param>
    private void OnHandleBattlePlayerRequest(IEvent e)
    {
        // Looks up the HUD for the chat sender's ID and hands the content and that HUD back
        // through the chat model as an object array.
        ChatContent mC = (ChatContent)e.eventData;
        long clientid = mC.sender.ID;
 
        BattlePlayerHUD BUnit = bsv.getBattlePlayerUnitWithCharacId(clientid);
 
        mChatModel.DispatchEvent(new CustomEvent("EVENT_RESPONSE_BATTLE_PLAYER_POSITION", new object[]{mC, BUnit}));
    }

    /// <summary>
    /// Per-tick input handling: touch and scroll drive the camera and movement only while in
    /// battle, outside battle UI and when the pointer is not over UI. Otherwise the movement state
    /// is reset.
    /// </summary>
    public void Update(int count, float deltaTime)
    {
        if (model != null)
        {
            // Two fingers dispatch the cancel event on every frame they are down, even outside
            // battle and over UI.
            if (Input.touchCount == 2)
            {
                model.
                    DispatchEvent(new CustomEvent("EVENT_BATTLE_CANCEL_LAUNCH_PRE"));

            }
            if (model.isInBattle && !model.isClickBattleUI && !Singleton<InputUtil>.inst.IsHitUI())
            {
                // UpdateTouchInfo compares against the previous frame's touches, so
                // RecordLastTouches must run after it.
                UpdateTouchInfo(deltaTime);
                RecordLastTouches();
                float axis = Singleton<InputUtil>.inst.GetMouseScrollWheelAxis();
                if (axis != 0)
                {
                    // Scroll zoom is scaled by 50 and by the frame time.
                    UpdateCameraZoom(axis * 50f * Time.deltaTime);
                }
            }
            else
            {
                // Any frame spent outside battle, or over UI, stops movement and clears the
                // long-press and drag state.
                model.movingDir = BattleConst.BattleObjectMovingDir.stop;
                longPressInterval = 0;
                lastPosition = null;
                dragFlag = false;
            }
        }
    }
    /// <summary>
    /// Seconds a single touch has stayed still; past MAX_LONG_PRESS_TIME it starts movement.
    /// </summary>
    private float longPressInterval = 0f;
    private float MAX_LONG_PRESS_TIME = 0.6f;
    /// <summary>
    /// Two fingers on consecutive frames mean pinch zoom. One finger on consecutive frames means a
    /// drag, or a long press that moves the player. Any other touch state stops movement.
    /// </summary>
    private void UpdateTouchInfo(float deltaTime)
    {
        // A pinch also stops movement and cancels the long-press and drag state.
        if (Input.touchCount == 2 && lastTouches.Count == 2)
        {
            model.movingDir = BattleConst.BattleObjectMovingDir.stop;
            longPressInterval = 0;
            lastPosition = null;
            dragFlag = false;

            Touch touch0 = Input.GetTouch(0);

            Touch touch1 = Input.GetTouch(1);

            if (touch0.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Moved)
            {
                // Squared distances are compared. Fingers moving closer give a positive value,
                // which grows the orthographic size (zooming out); the value is divided by screen
                // height and 10 and scaled by frame time.
                float oldDis = (lastTouches[0].position - lastTouches[1].position).sqrMagnitude;

                float newDis = (touch0.position - touch1.position).sqrMagnitude;
                float value = oldDis - newDis;


                float axis = value / Screen.height / 10f * Time.deltaTime;
                if (axis != 0)
                {
                    UpdateCameraZoom(axis);
                }
            }
        }
        else if (Input.touchCount == 1 && lastTouches.Count == 1)
        {
            var newTouch = Input.GetTouch(0);
            var lastTouch = lastTouches[0];

            Vector3 move = newTouch.position - lastTouch.position;

            move.z = 0;

            // Only a still finger adds to the long-press time; a moving one leaves the time as it
            // is.
            if (!CalculateMove(move))
            {
                longPressInterval += deltaTime;
            }
            // After 0.6 s without a drag, the player moves toward the side of the screen the
            // finger is on, split at the player's own screen x, or at the screen middle if the
            // player's unit is not loaded.
            if (!dragFlag && longPressInterval > MAX_LONG_PRESS_TIME)
            {
                float midScreen = Screen.width / 2f;

                int myFightObjId = model.GetMyFightObjId();
                if (bpuDict.ContainsKey(myFightObjId))
                {
                    Vector3 posInScreen = BattleCamera.inst.WorldToScreenPoint(bpuDict[myFightObjId].transform.position);
                    midScreen = posInScreen.x;
                }
                if (newTouch.position.x > midScreen)
                {
                    model.movingDir = BattleConst.BattleObjectMovingDir.right;
                }
                else
                {
                    model.movingDir = BattleConst.BattleObjectMovingDir.left;
                }
            }
            // Once a move direction is set, dragging no longer pans the camera. Otherwise a moving
            // finger marks a drag and pans.
            if (CalculateMove(move) && model.movingDir == BattleConst.BattleObjectMovingDir.stop)
            {
                dragFlag = true;
                UpdateCameraFocus(move);
            }
        }
        else
        {
            model.movingDir = BattleConst.BattleObjectMovingDir.stop;
            longPressInterval = 0;
            lastPosition = null;
            dragFlag = false;
        }
    }

    /// <summary>
    /// A move counts when its squared length exceeds 10, that is more than about 3.16 pixels in one
    /// frame.
    /// </summary>
    private bool CalculateMove(Vector3 move)
    {
        bool result = false;
        if (move.x * move.x + move.y * move.y > 10)
        {
            result = true;
        }
        return result;
    }
    private Vector3? lastPosition = null;
    /// <summary>
    /// Touches from the previous frame, used for pinch distance and drag delta.
    /// </summary>
    private List<Touch> lastTouches = new List<Touch>();
    /// <summary>
    /// Set by the first camera drag of a touch, which blocks the long-press move until the touch
    /// state resets.
    /// </summary>
    private bool dragFlag = false;
    /// <summary>
    /// Snapshots this frame's touches for the next frame's comparison.
    /// </summary>
    private void RecordLastTouches()
    {
        lastTouches.Clear();
        foreach (Touch t in Input.touches)
        {
            lastTouches.Add(t);
        }
    }
    //model 注入
    public int ModelId
    {
        get { return (int)ModelList.BATTLE; }
    }

    /// <summary>
    /// The as cast leaves model null if the injected model is not a BattleModel.
    /// </summary>
    public void InjectModel(IModel modelI)
    {
        this.model = modelI as BattleModel;
    }

    //other model 注入
    public int[] OtherModelId
    {
        // The order here must match the indices read in InjectOtherModels: player, scene, cup
        // contest, guide, chat.
        get { return new int[]{(int)ModelList.PLAYER,(int)ModelList.SCENE, (int)ModelList.CUPCONTEST, (int)ModelList.GUIDE, (int)ModelList.CHAT}; }
    }

    /// <summary>
    /// Listeners are registered here, so every model they use, including the main model, must
    /// already be injected when this runs.
    /// </summary>
    public void InjectOtherModels(List<IModel> modelsI)
    {
        this.loginModel = modelsI[0] as LoginModel;
        this.sceneModel = modelsI[1] as SceneModel;
        mCupContestModel = modelsI[2] as CupContestModel;
        guideModel = modelsI[3] as GuideModel;
        mChatModel = modelsI[4] as ChatModel;

        RegisterEventHandlers();
        RegisterSocketHandlers();
    }

    //manager注入
    public void InjectManager(IManager managerI)
    { }

    public void handleSocketMsg(int cmdCode, object proto)
    { 
  
    }

    #region Renew
    /// <summary>
    /// Removes every listener and the tick registration; units and launchers are not destroyed
    /// here.
    /// </summary>
    public void Dispose()
    {
        UnregisterEventHandlers();
        UnregisterSocketHandlers();

        //移除刷新监听
        Manager.Instance.tickManager.RemoveTick(this);
    }
    #endregion

    #region 战斗相关
    /// <summary>
    /// Hides the multi-player loading view 0.6 s after the battle start, if it is showing.
    /// </summary>
    private void OnBattleStart(IEvent e)
    {
        if (BattleMultiLoadingView.instance.isShowing)
        {
            Timer.Add(0.6f, (t1, t2) => { BattleMultiLoadingView.instance.Show(false); }, 1);
        }
    }

    /// <summary>
    /// Decides how to leave a finished battle. action opens a result view when the fight config has
    /// battle_result_type 1 and a cup contest model exists, using the guide's view for the newcomer
    /// system and the cup contest view otherwise, with LeaveBattleMap stored as that view's
    /// callback. In every other case it leaves at once.
    /// </summary>
    private void OnBattleEnd(IEvent e)
    {
        sc_11099 sc = (sc_11099)e.eventData;
        System.Action<bool> action = (ignore) =>
        {
            FightConfigTemplate ft = TemplateManager.inst.GetTemplate<FightConfigTemplate>(sc.system);
            if (ft != null && mCupContestModel != null && ft.battle_result_type == 1)
            {
                if (sc.system == (int)SYSTEM_ID.NEW_COMER)
                {
                    guideModel.battleEndCallBack = LeaveBattleMap;
                    guideModel.battleResultData = sc;
                    guideModel.DispatchEvent(new CustomEvent("EVENT_OPEN_GUIDE_BATTLE_RESULT_VIEW"));
                }
                else
                {
                    mCupContestModel.battleEndCallBack = LeaveBattleMap;
                    mCupContestModel.battleResultData = sc;
                    mCupContestModel.DispatchEvent(new CustomEvent("EVENT_OPEN_CUP_CONTEST_RESULT_VIEW"));
                }
            }
            else
            {
                LeaveBattleMap();
            }


        };
        // The newcomer system first restores skills and movement and tells the guide the battle
        // ended.
        if (model.battleSystem == (int)SYSTEM_ID.NEW_COMER)
        {
            guideModel.AllowBattleUpdateSkills = true;
            guideModel.NotAllowMove = false;
            guideModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_BATTLE_END"));
            // On a win, action waits for the guide talk: the talk key is the battle count plus
            // "_1", so count 2 gives "2_1".
            if (sc.result == (int)BattleConst.BattleResultType.WIN)
            {
                int g = guideModel.GuideBattleTimes;
                guideModel.GuideTalkEndAction = action;
                guideModel.DispatchEvent(new CustomEvent("EVENT_CHECK_BATTLE_TALK", g + "_1"));
            }
            guideModel.GuideBattleFireRound = 0;
            // A loss runs action at once. A newcomer result that is neither win nor lose runs
            // nothing here.
            if (sc.result == (int)BattleConst.BattleResultType.LOSE)
                action(false);
        }
        else
        {
            action(false);
        }
    }

    /// <summary>
    /// Drops any stored cup contest callback and result, and closes the result panel and view.
    /// </summary>
    private void ClearResultView()
    {
        if (mCupContestModel != null)
        {
            mCupContestModel.battleEndCallBack = null;
            mCupContestModel.battleResultData = null;
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_CUP_CONTEST_RESULT_DETAIL_PANEL"));
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_CUP_CONTEST_RESULT_VIEW"));
        }
    }

    private void OnBattleQuit(IEvent e)
    { 
        LeaveBattleMap();
    }

    /// <summary>
    /// Closes any result and loading views, then sets model.mapId to 0.
    /// </summary>
    private void LeaveBattleMap()
    {
        ClearResultView();
        if (BattleMultiLoadingView.instance != null && BattleMultiLoadingView.instance.isShowing)
        {
            BattleMultiLoadingView.instance.Show(false);
        }

        model.mapId = 0;
    }

    /// <summary>
    /// Resets every battle-scoped value to its start state before a map switch. Units are removed
    /// while bsv still exists, since CloseBattleSceneView only hides it.
    /// </summary>
    private void ClearBattleBeforeSceneChange()
    {
        model.currentMySelectNormalSkillId = 0;
        model.ClearBattleBuff();
        model.movingDir = BattleConst.BattleObjectMovingDir.stop;


        model.isAuto = false;

        longPressInterval = 0;
        lastPosition = null;
        dragFlag = false;

        model.currentAction = null;

        model.aiActionList.Clear();

        ClearResultView();
        
        CloseBattleSceneView();

        bduList.Clear();

        ClearLaunchers();

        ClearPlayers();

        bcu = null;

        beeu = null;

        // Goes through the initFlag setter; 0 never matches the complete value, so no battle info
        // is requested.
        initFlag = 0;

        middlegroud = null;

        background = null;

        foreground = null;

        sceneLimit = Vector4.zero;
        model.SetCurrentSceneLimit(sceneLimit);

        model._fightObjId = 0;

        originalSize = 5f;

        // The camera defaults match the field initialisers, so the next InitInfos starts from the
        // same values.
        cameraSizeLim = new Vector2(100f, 100f);
    }

    /// <summary>
    /// Ends and destroys every launcher in flight, component first and then its GameObject, and
    /// empties the dictionary only after the loop.
    /// </summary>
    private void ClearLaunchers()
    {
        foreach (KeyValuePair<int, BattleLauncherUnit> kvp in bluDict)
        {
            kvp.Value.LaunchEnd();
            GameObject g = kvp.Value.gameObject;
            GameObject.DestroyImmediate(kvp.Value);
            DestroyUtil.Destroy(g);

        }
        bluDict.Clear();
    }

    /// <summary>
    /// Removes each HUD and unit and returns each container to the pool; the dictionary is cleared
    /// only after the loop.
    /// </summary>
    private void ClearPlayers()
    {
        foreach (KeyValuePair<int, BattlePlayerUnit> kvp in bpuDict)
        {
            bsv.RemovePlayerHUD(kvp.Key);
            kvp.Value.DoDestroy(); //提前控制粒子销毁播放，粒子从destroy至播放Finish需要一个Update周期

            GameObject g = kvp.Value.gameObject;
            GameObject.DestroyImmediate(kvp.Value);
            Manager.Instance.resourceManager.ReturnCharacterContainer2D(g);
        }
        bpuDict.Clear();
    }
    #endregion
}
