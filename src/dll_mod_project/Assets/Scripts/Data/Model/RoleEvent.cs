/// <summary>
/// Event carrying an optional data payload, plus string type names for role changes such as
/// nickname, cup info, guide progress, life state, HP, icon, model id and fighting state.
/// </summary>
public class RoleEvent : CustomEvent
{
    public RoleEvent(string type, object data = null)
		: base(type, data)
	{
	}

    // 昵称被改变
    public const string NameChange = "NameChange";
    // 演武成绩被改变
    public const string CupInfoChange = "CupInfoChange";
    // 引导改变
    public const string GuideProcessChange = "GuideProcessChange";
    // 死亡状态改变
    public const string LifeStateChange = "LifeStateChange";

    public const string HpChange = "HpChange";

    public const string IconChange = "IconChange";

    public const string ModelIdChange = "ModelIdChange";

    // 战斗状态被改变
    public const string IsFightingChange = "IsFightingChange";
}
