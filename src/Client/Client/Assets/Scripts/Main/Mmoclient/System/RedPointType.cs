namespace SystemOpenModule
{
    // 子系统红点的类型, 红点id为 "类型_子页签"
    public enum RedPointType
    {
        SkillPage = (int)SystemOpenID.Skill,   //技能界面页签
    }
}
