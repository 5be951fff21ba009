// 协议号
public enum ProtoConst
{
    cs_10000 = 10000,
    cs_10001 = 10001,
    /// <summary>
    /// cs_10001 and sc_10001 share 10001, so a switch cannot list both as case labels, and ToString
    /// on 10001 may give either name.
    /// </summary>
    sc_10001 = 10001,
    sc_10002 = 10002,
    cs_10003 = 10003,
    sc_10003 = 10003,
    cs_10009 = 10009,
    cs_10017 = 10017,
    sc_10058 = 10058,
    sc_10059 = 10059,
}

public enum SocketCmd
{
    /// <summary>
    /// Takes its value from EnumSocket, so it moves with that constant.
    /// </summary>
    CS_SYSTEM_INFO = EnumSocket.SYSTEM_TIME,
    ERROR_PROTO = 10019,
    GS_PULSE_TIME = EnumSocket.SYSTEM_BREATH,
}

public enum SCPacketId
{
    SCPacketShutdownNotice = 10006,
    SCPacketGetMyPlayerInfo = 10009,
    SCPacketGetOtherPlayerInfo = 10010,
    SCPacketUserAvatarNotice = 10011,
    SCPacketChangeNameInBar = 10012,
    SCPacketFirstChangeName = 10013,
    SCPacketUserChangeIntro = 10056,
}

public enum CSPacketId
{
    /// <summary>
    /// These reuse the numbers of the matching SCPacketId members, 10012 and 10013; the enums are
    /// separate types, so the shared values only meet after a cast to int.
    /// </summary>
    CSPacketChangeNameInBar = 10012,
    CSPacketFirstChangeName = 10013,
    CSPacketGetRandomName = 10057,
}

public class CMD_ID
{
    /// <summary>
    /// Same value as CSPacketId.CSPacketGetRandomName, but as an int constant usable without a
    /// cast.
    /// </summary>
    public const int Cmd10057 = 10057;
}

public enum MessageID
{
    ID_sc_10014 = 10014,
    ID_sc_10015 = 10015,
    ID_sc_10016 = 10016,
    /// <summary>
    /// Equal to ID_sc_10016; casting 10016 back yields one value that compares equal to both names.
    /// </summary>
    ID_cs_10016 = 10016,
    ID_sc_10017 = 10017,
}

public enum CMDType
{
    /// <summary>
    /// CS_ and SC_ members with the same digits share a value, e.g. CS_11002 and SC_11002 are both
    /// 11002, so the same duplicate-name rules apply.
    /// </summary>
    CS_11002 = 11002,
    CS_11003 = 11003,
    CS_11005 = 11005,
    CS_11007 = 11007,
    CS_11009 = 11009,
    CS_11012 = 11012,
    CS_11013 = 11013,
    CS_11014 = 11014,
    CS_11016 = 11016,
    CS_11018 = 11018,
    CS_11022 = 11022,
    SC_11001 = 11001,
    SC_11002 = 11002,
    SC_11003 = 11003,
    SC_11004 = 11004,
    SC_11005 = 11005,
    SC_11006 = 11006,
    SC_11007 = 11007,
    SC_11008 = 11008,
    SC_11009 = 11009,
    SC_11010 = 11010,
    SC_11011 = 11011,
    SC_11012 = 11012,
    SC_11013 = 11013,
    SC_11014 = 11014,
    SC_11015 = 11015,
    SC_11016 = 11016,
    SC_11017 = 11017,
    SC_11018 = 11018,
    SC_11019 = 11019,
    SC_11020 = 11020,
    SC_11021 = 11021,
    SC_11022 = 11022,
    SC_11023 = 11023,
    SC_11024 = 11024,
    SC_11025 = 11025,
    SC_11026 = 11026,
    SC_11027 = 11027,
    SC_11028 = 11028,
    SC_11029 = 11029,
    SC_11030 = 11030,
    SC_11031 = 11031,
    SC_11098 = 11098,
    SC_11099 = 11099,
}

public enum MessageProtocolID
{
    SMITHY_STRENGTH = 12100,
    SMITHY_STAGEUP = 12101,
    SMITHY_TRANSFER = 12102,
    SMITHY_EQUIP = 12103,
}

public enum ProtoID
{
    CS_12302_UNEQUIP_SKILL = 12302,
}

public enum ProtoCode
{
    CS_10990 = 10990,
}

public class Command
{
    public const int guide_receive_skill_cs_14015 = 14015;
}

// 登陆结果
public enum LoginResult
{
    OPEN_SUCCESS_NEW = 1,       // 成功 -- 创角
    OPEN_SUCCESS_IN_GAME = 2,   // 成功 -- 未创角
    OPEN_ACCOUNT_ERROR = 7,     // 登陆校验失败
}

public enum EChangeNameResult
{
    CHANGE_NAME_SUCCESS = 0,
}

public enum EChangeIntroResult
{
    CHANGE_INTRO_FAIL = 1,
    SENSITIVE_WORDS = 2,
    OVERLENGTH = 3,
}

public enum SYSTEM_ID
{
    NEW_COMER = 3,
}
