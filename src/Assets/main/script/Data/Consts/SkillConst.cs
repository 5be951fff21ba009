public class SkillConst
{
    public const int SKILL_TYPE = 1;//技能
    public const int PROP_TYPE = 2;//道具

}
