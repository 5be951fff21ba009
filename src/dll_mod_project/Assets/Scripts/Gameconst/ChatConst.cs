/*
 * Constants and helpers for chat: panel names, channel and item type codes, size limits, and local
 * paths for voice files and friend chat logs. It also maps a prompt subtype or channel to a hex
 * color and a sprite name. The prompt color and icon lookups both switch on PROMPT_SUBTYPE_ values
 * and return an empty string for an unknown subtype. GetChannelResName instead falls back to the
 * world sprite. MakeColorText wraps text in a bracketed color tag closed by [-], and the COLOR_
 * hex strings fit into that tag.
 */
using UnityEngine;

public class ChatConst
{
    public const string CHAT_VIEW_ATLAS = "ChatViewAtlas";
    public const string PANEL_CHAT_VIEW = "ChatView";
    public const string PANEL_MAIN = "ChatMainPanel";
    public const string PANEL_PREVIEW = "ChatPreviewPanel";
    public const string PANEL_MODULE = "ChatModuleviewPanel";

    /// <summary>
    /// CHANNEL_NUM equals the highest channel id, since the channel ids run from 1 to 7.
    /// </summary>
    public const int CHANNEL_NUM = 7;            //频道
    public const int CHANNEL_SYSTEM = 1;         //系统频道
    public const int CHANNEL_PARTY = 2;          //公会频道
    public const int CHANNEL_TEAM = 3;            //队伍频道
    public const int CHANNEL_CURRENT_MAP = 4;    //当前地图频道
    public const int CHANNEL_AREA = 5;           //大区频道
    public const int CHANNEL_WORLD = 6;          //世界频道
    public const int CHANNEL_LOOKING_FOR_TEAM = 7;          //招募队伍

    public const int MODULE_FACE = 1;
    public const int MODULE_SENTENCE = 2;

    public const int MAX_RECORD_COUNT = 50; //聊天记录总数
    public const int MAX_INPUT_BYTES = 50;  //输入框字符限制

    public const int SPEAK_CD = 1;          //聊天CD
    public const int MAX_MSG_COUNT = 9;     //综合频道显示的最大条数

    public const int PREVIEW_MSG_COUNT = 20; //预览窗口显示的最大条数

    public const string VOICE_AUTO_PLAY_NAME = "voiceAutoPlayFlag";
    public const string MSG_SHIELD_NAME = "msgShieldFlag";
    public const string VOICE_VOLUME_NAME = "voiceVolumeFlag";

    public const string CD_TIPS = "您说话太快了，喝杯茶休息一下吧！";
    public const string EMPTY_TIPS = "请输入聊天内容";
    public const string INPUT_DEFAULT_TEXT = "请点击输入";
    public const string SEARCH_DEFAULT_TEXT = "点击查找好友";

    public const string WORLD_CHANNEL_SHORTCUT_TIPS = "在综合频道可用快速命令聊天，格式为：“/1 + 空格 + 聊天内容”";
    public const string GROUP_CHANNEL_SHORTCUT_TIPS = "在综合频道可用快速命令聊天，格式为：“/2 + 空格 + 聊天内容”";

    public const string EMAIL_NAME = "邮箱";

    /// <summary>
    /// Bare six-digit hex without brackets, unlike ColorConst's tags; MakeColorText adds the
    /// brackets.
    /// </summary>
    public const string COLOR_SYSTEM = "cf31b9";
    public const string COLOR_SOCIATY = "df4319";
    public const string COLOR_NOTICE = "e7db13";
    public const string COLOR_HELP = "3cd10e";
    public const string COLOR_TEAM = "199de1";
    public const string COLOR_NAME = "eccb13";

    public const int CHAT_ITEM_TYPE_PLAYER_CHAT = 1;
    public const int CHAT_ITEM_TYPE_PROMPT = 2;
    public const int CHAT_ITEM_TYPE_EMAIL_ENTRY = 3;
    public const int CHAT_ITEM_TYPE_EMAIL_ITEM = 4;
    public const int CHAT_ITEM_TYPE_FRIEND = 5;
    public const int CHAT_ITEM_TYPE_FRIEND_REQUEST = 6;
    public const int CHAT_ITEM_TYPE_FRIEND_MATCH = 7;
    public const int CHAT_ITEM_TYPE_SOCAITY_NOTICE = 8;
    public const int CHAT_ITEM_TYPE_INVITION = 9;

    public const int PLAY_CHAT_TEXT = 1;
    public const int PLAY_CHAT_VOICE = 2;

    public const int PROMPT_SUBTYPE_SYS = 1;
    public const int PROMPT_SUBTYPE_SOCIATY = 2;
    public const int PROMPT_SUBTYPE_HELP = 3;
    public const int PROMPT_SUBTYPE_NOTICE = 4;
    public const int PROMPT_SUBTYPE_TEAM = 5;

    public const long CHAT_ITEM_SOCIATY_NOTICE_ID = 2;


    //===============================================
    // 聊天内容的特殊类型
    //===============================================
    public enum ContentSpecialType
    {
        Default = 0,      // 无特殊类型
        Voyage = 1,       // 征途组队
        Party = 2,        // 摆拜同盟的组队
        Task = 3,         // 透态 组队
        RedEnvelope = 4,  // 红包活动
    };

    /// <summary>
    /// Holds only const members, so the struct acts as a namespace mapping emotion numbers 1 to 6
    /// to sprite names.
    /// </summary>
    public struct EMOTION
    {
        public const string ID_1 = "panel_beishang";
        public const string ID_2 = "panel_deyi";
        public const string ID_3 = "panel_fadai";
        public const string ID_4 = "panel_fennu";
        public const string ID_5 = "panel_ganga";
        public const string ID_6 = "panel_gaoxing";
    };

    /// <summary>
    /// These codes are strings rather than ints, so any comparison must use string values.
    /// </summary>
    public const string ERROR_AUDIO_RECORD = "20006";
    public const string ERROR_NO_SPPECH = "10118";
    public const string ERROR_NO_MORE_SPPECH = "10119";
    public const string ERROR_COMPONENT_NOT_INSTALLED = "21001";

    public const string RECORD_AUDIO_FORMAT = ".mp3";
    public const string RECORD_AUDIO_NAME = "recordAudio.mp3";

    /// <summary>
    /// Rebuilt on every read from Application.persistentDataPath, Unity's per-user writable data
    /// folder.
    /// </summary>
    public static string friendChatLogDir
    {
        get
        {
            string temp = "friendChatLog";
            temp = UnityEngine.Application.persistentDataPath + "/friendChatLog";
            return temp;
        }
    }

    public static string voiceDir
    {
        get
        {
            string temp = "";
            temp = UnityEngine.Application.persistentDataPath + "/voice";
            return temp;
        }
    }

    /// <summary>
    /// Example: resolves to &lt;persistentDataPath&gt;/voice/recordAudio.mp3, inside voiceDir.
    /// </summary>
    public static string recordAudioPath
    {
        get
        {
            string temp = "";
            temp = voiceDir + "/" + RECORD_AUDIO_NAME;
            return temp;
        }
    }

    /// <summary>
    /// A subfolder of voiceDir, built from the same root.
    /// </summary>
    public static string tempVoiceDir
    {
        get
        {
            string temp = "";
            temp = UnityEngine.Application.persistentDataPath + "/voice/temp";
            return temp;
        }
    }

    /// <summary>
    /// Example: PROMPT_SUBTYPE_TEAM (5) returns 199de1. Any value outside 1 to 5 returns an empty
    /// string, which MakeColorText would turn into an empty [] tag.
    /// </summary>
    public static string GetPromptTextColor(int type)
    {
        switch (type)
        {
            case PROMPT_SUBTYPE_SYS:
                return COLOR_SYSTEM;
            case PROMPT_SUBTYPE_NOTICE:
                return COLOR_NOTICE;
            case PROMPT_SUBTYPE_HELP:
                return COLOR_HELP;
            case PROMPT_SUBTYPE_TEAM:
                return COLOR_TEAM;
            case PROMPT_SUBTYPE_SOCIATY:
                return COLOR_SOCIATY;
        }
        return "";
    }


    /// <summary>
    /// The TEAM and SOCIATY sprites are the same names GetChannelResName returns for the team and
    /// party channels.
    /// </summary>
    public static string GetPromptTypeResName(int type)
    {
        switch (type)
        {
            case ChatConst.PROMPT_SUBTYPE_SYS:
                return "panel_xitong";
            case ChatConst.PROMPT_SUBTYPE_NOTICE:
                return "panel_gonggao";
            case ChatConst.PROMPT_SUBTYPE_HELP:
                return "panel_bangzhu";
            case ChatConst.PROMPT_SUBTYPE_TEAM:
                return "panel_duiwu";
            case ChatConst.PROMPT_SUBTYPE_SOCIATY:
                return "panel_gonghui";
        }
        return "";
    }

    /// <summary>
    /// Only team (3) and party (2) get their own sprite. Every other value, including system and
    /// unknown channels, returns panel_shijie.
    /// </summary>
    public static string GetChannelResName(int channel)
    {
        switch (channel)
        {
            case ChatConst.CHANNEL_TEAM:
                return "panel_duiwu";
            case ChatConst.CHANNEL_PARTY:
                return "panel_gonghui";
        }
        return "panel_shijie";
    }

    // 临时增加一些拼接文字的方法
    public static string MakeColorText(string text, string color)
    {
        // Example: MakeColorText("hi", COLOR_TEAM) returns [199de1]hi[-].
        return "[" + color + "]" + text + "[-]";
    }

    /// <summary>
    /// Invitation kinds; the PARAM_ keys below name the parameters an invitation carries.
    /// </summary>
    public const int INVITION_TEAM = 1;
    public const int INVITION_PARTY = 2;
    public const int INVITION_NEW_SOCIATY = 3;
    public const int INVITION_PARTY_RESPONSE = 4;

    // 下面是邀请的参数定义
    public const int PARAM_PLAYER_NAME = 1;
    public const int PARAM_TEAM_TYPE = 2;
    public const int PARAM_INSTANCE_ID = 3;
    public const int PARAM_TEAM_ID = 4;
    public const int PARAM_SOCIATY_NAME = 5;
    public const int PARAM_SOCIATY_ID = 6;
    public const int PARAM_TEAM_INSTANCE_ID = 7;

    public const int TEAM_TYPE_INSTANCE = 1;
    public const int TEAM_TYPE_ARENA = 2;
    public const int TEAM_TYPE_TASK = 3;
}
