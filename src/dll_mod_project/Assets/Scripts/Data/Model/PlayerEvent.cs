/// <summary>
/// Names the player change events, each built with a type and optional data passed on to
/// CustomEvent. Player raises several of them, passing the changed enum key as data for info and
/// game-data changes and no data for the rest.
/// </summary>
public class PlayerEvent : CustomEvent
{
    public PlayerEvent(string type, object data = null)
        : base(type, data)
	{
	}

    // 玩家头衔改变
    public const string TitleChange = "TitleChange";
    // 玩家等级被改变
    public const string LevelChange = "LevelChange";
    // 首日标记被改变
    public const string PlayerFirstDayChange = "PlayerFirstDayChange";
    // 玩家性别改变
    public const string PlayerSexChange = "PlayerSexChange";
    // 玩家信息改变
    public const string PlayerInfoChange = "PlayerInfoChange";
    // 玩家公会改变
    public const string GuildInfoChange = "GuildInfoChange";
    // 伴侣改变
    public const string PartnerChange = "PartnerChange";
    // 成就点改变
    public const string AchivePointChange = "AchivePointChange";
    // 主角关卡进度改变
    public const string AreaStageChange = "AreaStageChange";

    // 玩家数据信息改变
    public const string GameDataChange = "GameDataChange";

    //个人介绍改变
    public const string PlayerIntroChanged = "PlayerIntroChanged";
}
