/*
 * Keeps one static SelfPlayer for the local player and fills it from a server role message.
 * InitializeSelfPlayer creates the instance on the first call. After that it reuses the instance,
 * changing only the id before overwriting fields. dumpInitSelfPlayer makes an id-0 instance only
 * if none exists yet. GetTotExp turns level and exp into lifetime experience.
 */
using UnityEngine;
using pb;

public class SelfPlayer : Player
{
    static SelfPlayer mInst;
    public static SelfPlayer inst
    {
        set { mInst = value; }
        get { return mInst; }
    }


    public static void InitializeSelfPlayer(role role_info)
    {
        if (SelfPlayer.inst == null)
        {
            SelfPlayer.inst = new SelfPlayer(role_info.user_id);
        }
        else
        {
            // Reusing the instance keeps every reference already held to inst pointing at the
            // refreshed data.
            SelfPlayer.inst.id = role_info.user_id;
        }
        inst[PlayerInfoType.AccountId] = role_info.account_id;
        inst.name = role_info.nick_name;
        inst[PlayerInfoType.ServerId] = role_info.server_id;
        inst[PlayerInfoType.LoginCount] = role_info.login_count;
        inst.sex = (PlayerConst.Sex)role_info.sex;
        inst[PlayerInfoType.Level] = role_info.level;
        inst[PlayerInfoType.Exp] = role_info.exp;
        inst.firstDay = role_info.first_day;
    }

    public static void dumpInitSelfPlayer()
    {
        if (SelfPlayer.inst == null)
            SelfPlayer.inst = new SelfPlayer(0);
    }

    public SelfPlayer(long id)
        : base(id)
    {
    }

    /// <summary>
    /// Example: at level 3 with exp 40, this returns 40 plus the exp of GrowTemplate 1 and 2. A
    /// missing template adds nothing, and without a TemplateManager only the current exp is
    /// returned.
    /// </summary>
    public long GetTotExp()
    {
        long tot = this[PlayerInfoType.Exp];
        long lv = this[PlayerInfoType.Level];
        if (TemplateManager.inst != null)
            for (int i = 1; i < lv; i++)
            {
                GrowTemplate t = TemplateManager.inst.GetTemplate<GrowTemplate>(i);
                if (t != null) tot += t.exp;
            }
        return tot;
    }
}
