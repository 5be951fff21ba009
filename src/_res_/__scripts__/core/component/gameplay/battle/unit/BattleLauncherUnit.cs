/*
 * Moves a launched projectile along a wind-affected gravity arc computed from elapsed flight time
 * rather than by physics, and reports its velocity to the attached ILaunchCarrier at each fixed
 * step. Launch starts a flight and FixedUpdate advances it. Update or a trigger contact ends the
 * flight through Crash, which stops movement and invokes the callback set by SetLaunchEndCallBack.
 * LaunchEnd clears all flight state and notifies the carrier. A player with a bounce buff can send
 * the projectile back along its path once per flight by reversing the direction of time. SetModel
 * must be called first, because both update loops do nothing while the model is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleLauncherUnit : MonoBehaviour
{
    const float MAX_INTERVAL = 0.1f;   // 炮弹摔死的允许执行间隔                                         

    public int bounceObjId = 0;

    /// <summary>
    /// Either 1 or -1. It multiplies the time step and the reported velocity, so a reversed flight
    /// retraces its arc.
    /// </summary>
    private int reverse = 1;
    private BattleModel model;
    private System.Action<BattleLauncherUnit> launchEndCallBack = null;
    private BoxCollider2D bc2d;
    private Rigidbody2D rigi2d;
    //投射本体
    private GameObject starter;

    private ILaunchCarrier carrier;
    //进行的标记
    private bool flying = false;
    //运动进行时间
    private float flyTime = 0f;
    /// <summary>
    /// Unlike flyTime, this value always grows, so it measures real flight duration even after a
    /// reversal.
    /// </summary>
    private float flyRealTime = 0f;
    private float flyX = 0f;
    private float flyY = 0f;

    private Vector3 startPos = Vector3.zero;
    /// <summary>
    /// 表示发射物体是否从侧面飞出边界
    /// </summary>
    public bool isBorder = false;
    /// <summary>
    /// 标记是否冲进镜头聚焦
    /// </summary>
    public bool focus = false;

    public int laucherId;

    /// <summary>
    /// 设置地图变量
    /// </summary>
    /// <param name="bm"></param>
    public void SetModel(BattleModel bm)
    {
        model = bm;
    }

    void Awake()
    {
        //碰撞之后无速度
        bc2d = NGUITools.AddMissingComponent<BoxCollider2D>(gameObject);
        bc2d.isTrigger = true;
        bc2d.size = new Vector2(0.3f, 0.3f);

        rigi2d = NGUITools.AddMissingComponent<Rigidbody2D>(gameObject);
        rigi2d.gravityScale = 0;

        LaunchEnd();
    }

    void Update()
    {
        if ((flying == true) && (model != null))
        {
            Vector4 vd = model.GetCurrentSceneLimit();

            //坐标
            Vector2 v2 = new Vector2(transform.position.x, transform.position.y);
            // The scene limit is read as the left x bound, the right x bound and the bottom y
            // bound. There is no top bound, so leaving upward does not end the flight.
            if(v2.x<vd.x||v2.x>vd.y||v2.y<vd.z)
            {
                Crash(true);
            }
        }
    }

    void FixedUpdate()
    {
        if ((flying == true) && (model != null))
        {
            float WindScale = 0.45f;

            float WindPower = WindScale * model.windPower;

            //位移
            transform.position = startPos + new Vector3(flyX * flyTime + 1.0f / 2 * WindPower * Mathf.Pow(flyTime, 2), flyY * flyTime + -4.905f * Mathf.Pow(flyTime, 2), 0);

            //判断炮弹是否需要聚焦,如果开启聚焦功能
            if (focus) model.BattleCameraAutoMove(transform.position);

            // These are the time derivatives of the position terms, flipped when reversed. In the
            // same example the carrier receives (2, about 0.10).
            if (carrier != null) carrier.OnFlying((flyX + WindPower * flyTime) * reverse, (flyY - 9.81f * flyTime) * reverse);
            // Inside FixedUpdate, Time.deltaTime returns the fixed step length.
            flyTime += reverse * Time.deltaTime;
            flyRealTime += Time.deltaTime;
        }
    }

    public void SetLaunchEndCallBack(System.Action<BattleLauncherUnit> a)
    {
        launchEndCallBack = a;
    }

    private void Crash(bool isB)
    {
        flying = false;
        isBorder = isB;
        if (launchEndCallBack != null)
        {
            launchEndCallBack(this);
        }
    }

    public void LaunchEnd()
    {
        // The carrier is notified before its reference is dropped. When called from Awake this
        // does nothing, because no carrier has been set yet.
        if (carrier != null) carrier.OnLaunchEnd();
        isBorder=false;
        reverse = 1;
        bounceObjId = 0;
        carrier = null;
        flying = false;
        flyTime = 0;
        flyRealTime = 0f;
        flyX = 0;
        flyY = 0;
        startPos = Vector3.zero;
        starter = null;
        transform.position = Vector3.zero;
    }

    public void Launch(GameObject s, Vector2 v2, ILaunchCarrier c, Vector3 sp)
    {
        carrier = c;
        starter = s;
        startPos = sp;
        transform.position = startPos;
        flying = true;

        flyTime = 0f;
        flyRealTime = 0f;

        flyX = v2.x;
        flyY = v2.y;
        // c must not be null here, because it is called directly.
        c.OnLaunch(gameObject);
    }

    public void Reverse()
    {
        reverse = -reverse;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        var carrierObj = other.gameObject;
        // Contacts with the carrier's own object are ignored.
        if (carrierObj == carrier.GetCarrier())
            return;

        var battleDestruction = carrierObj.GetComponent<BattleDestructionUnit>();
        if (battleDestruction != null)
        {
            DebugUtil.Log("launcher撞到了地面 = " + carrierObj.gameObject);
            Crash(false);
        }
        else
        {
            // When the carrier is a player, contacts with players never stop the flight; only
            // destruction objects do.
            if (carrier is BattlePlayerUnit)
            {
                return;
            }
            var battlePlayer = carrierObj.GetComponent<BattlePlayerUnit>();
            if (battlePlayer != null)
            {
                if (flyRealTime > MAX_INTERVAL)
                {
                    DebugUtil.Log("launcher撞到了人 = " + carrierObj.gameObject);

                    // A bounceObjId of 0 means no bounce has happened yet, so a second player
                    // contact crashes even if that player could also bounce.
                    if ((CheckBounce(battlePlayer.fightObjectId) == true) && (bounceObjId == 0))
                    {
                        bounceObjId = battlePlayer.fightObjectId;
                        Reverse();
                        DebugUtil.Log("launcher反弹了从 = " + carrierObj.gameObject);
                    }
                    else
                    {   
                        Crash(false);
                    }

                }
            }
        }
    }

    /// <summary>
    /// 检测该模型身上的buff是否有反弹技能
    /// </summary>
    /// <returns></returns>
    private bool CheckBounce(int objId)
    {
        Dictionary<int, bool> buffs = model.GetBattleBuffByObjId(objId);
        // Only the keys are used; the bool values are not checked.
        foreach (KeyValuePair<int, bool> data in buffs)
        {
            int skillId = data.Key;
            //判断 skillId 是不是buff
            SkillDisplay skillDisplay = model.GetSkillDisplayByBuffId(skillId);
            if (skillDisplay != null)
            {
                // Returns true as soon as any buff-type skill on the object has a base effect of
                // type "bounce".
                if (skillDisplay.node.skill_type.fixed_type == "buff")
                {
                    for (int i = 0; i < skillDisplay.node.skill_base_effects.Count; i++)
                    {
                        if (skillDisplay.node.skill_base_effects[i].effect_type == "bounce")
                        {
                            return true;
                        }
                    }
                }

            }
        }
        return false;
    }
}
