/// <summary>
/// Integer codes that tell user attributes apart, such as gold, level and energy; codes 1 to 20
/// skip 13 and 17.
/// </summary>
public class UserConst
{
    public const int GOLD = 1;
    public const int CRYSTAL = 2;
    public const int EXP = 3;
    public const int LEVEL = 4;
    public const int ENERGY = 5;     //行动力
    public const int SKILL_POINT = 6;
    public const int PIRATE_GOLD = 7; //海盗金
    public const int VIP_LEVEL = 8;   //Vip等级
    public const int ACC_RECHARGE_CRYSTAL = 9;
    public const int DRAGON_GOLD = 10;//龙骑士barachas
    public const int HONOUR_MEDAL = 11;  //荣誉徽章
    public const int TOWER_TRIAL_GOLD = 12;  //试炼塔代金券
    public const int GROUP_ID = 14; //部队id
    public const int PARTY_ID = 15;
    public const int PARTY_DEVOTE = 16; //工会贡献
    public const int MAGIC_CRYSTAL = 18; // 符文水晶
    public const int TALENT_POINT = 19; // 天赋点数
    public const int GM_LEVEL = 20;//GM等级上限
    /// <summary>
    /// Codes 100 and 101 sit apart from the rest and, by their own comments, are not real player
    /// attributes.
    /// </summary>
    public const int MAX_ENERGY = 100;//最大行动力（注：并非实际玩家属性，临时用）
    public const int TOTAL_POWER= 101; // 总战力(假属性)

    /// <summary>
    /// A plain limit that sits beside the attribute codes without being one of them.
    /// </summary>
    public const int VIP_LEVEL_LIMIT = 15;

    /// <summary>
    /// 300 seconds is five minutes.
    /// </summary>
    public const int SKILL_RECOVER_TIME = 300;//技能升级恢复时间(单位:秒)
}
