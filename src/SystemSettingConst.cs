/// <summary>
/// Event name strings for the system settings screen, most prefixed "SystemSetting_Event_". The
/// small classes after it hold string keys for voice, module and notice settings.
/// </summary>
public class SystemSettingConst
{
    public const string Event_OpenView        = "SystemSetting_Event_OpenView";
    public const string Event_CloseView       = "SystemSetting_Event_CloseView";
    public const string Event_RequestAnnounce = "SystemSetting_Event_RequestAnnounce";
    public const string Event_ModuleSettingChange = "SystemSetting_Event_ModuleSettingChange";
    public const string Event_ModuleSettingChangeFromView = "SystemSetting_Event_ModuleSettingChangeFromView";

    public const string Event_ExchangeGiftBag = "SystemSetting_Event_ExchangeGiftBag";

    /// <summary>
    /// These three drop the "SystemSetting_" prefix, so each value equals its field name.
    /// </summary>
    public const string Event_Touch_Change_Account = "Event_Touch_Change_Account";
    public const string Event_Touch_Change_Role = "Event_Touch_Change_Role";

    public const string Event_Change_Cup_Request_Setting_Success = "Event_Change_Cup_Request_Setting_Success";
    
}

public class SystemVoiceAutoPlaySet
{
	public const string Friend = "choose_auto_play_5";
}
public class SystemVoiceSet
{
    public const string BG = "SystemVoiceSet_BG";
    public const string EFFECT = "SystemVoiceSet_EFFECT";

}

/// <summary>
/// Three keys use "SystemFeature_" with suffixes 0 to 2, matching ToggleConst's values for the same
/// names; the other two use "SystemModuleSet_".
/// </summary>
public class SystemModuleSet
{
    public const string REFUSE_FRIEND_REQUEST = "SystemFeature_0";
    public const string REFUSE_CUP_INVITATION = "SystemFeature_1";
    public const string REFUSE_TEAM_INVITATION = "SystemFeature_2";
    public const string PK_INVITE = "SystemModuleSet_4";
    public const string REAL_PK_INVITE = "SystemModuleSet_PK_INVITE";
}

public class SystemNoticeSet
{
    public const string PARTY_MAZE = "SystemNoticeSet_1";
    public const string TREE_BATTLE = "SystemNoticeSet_2";
}
