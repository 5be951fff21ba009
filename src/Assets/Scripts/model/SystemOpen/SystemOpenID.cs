/*
 * Assigns fixed integer ids to systems and their sub-pages, grouped by hundreds (201–211, 300–306,
 * 400–406); names that differ only in case or spelling, such as Mail and mail, are separate
 * values.
 */
namespace SystemOpenModule
{
    /// <summary>
    /// 系统id，对应SystemOpenTemplate的id，也是红点协议的sys_id
    /// </summary>
    public enum SystemOpenID
    {
        Bag = 201,
        Prop = 202,
        treasureBox = 203,
        Mail = 204,
        mail = 205,
        mailBattleResult = 206,
        SystemSetting = 207,
        CupContest = 208,
        Skill = 209,
        Skiil_Skill = 210,
        Skill_Prop = 211,

        Smithy = 300,
        Smithy_Strength = 301,
        Smithy_StageUp = 302,
        Smithy_Transfer = 303,
        SmithyStrength = 304,
        SmithyStageUp = 305,
        SmithyTranfer = 306,

        Cloth = 400,
        ClothWardrobe = 401,
        ClothShop = 402,
        ClothDye = 403,
        Cloth_Strength = 404,
        Cloth_StageUp = 405,
        Cloth_SoulSam = 406
    }

    /// <summary>
    /// 红点所属系统，对应红点协议的sys_id
    /// </summary>
    public enum RedPointType
    {
        /// <summary>
        /// Equal to SystemOpenID.Skill, so an int cast from either enum reads as the other.
        /// </summary>
        SkillPage = 209
    }
}
