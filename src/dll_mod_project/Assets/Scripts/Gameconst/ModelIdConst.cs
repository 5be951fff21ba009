// 各模块对模型编号的不同写法，全部指向EnumModel.Id

public class ModelType
{
    /// <summary>
    /// Every constant in this file except the two event strings is the int of an EnumModel.Id
    /// member. Being const, each value is copied into the calling code when it compiles, so a
    /// change to EnumModel.Id only reaches callers once they are rebuilt too.
    /// </summary>
    public const int SysModel = (int)EnumModel.Id.system;
    public const int ModelGuide = (int)EnumModel.Id.guide;
    public const int ModelLogin = (int)EnumModel.Id.login;
    public const int FuncModel = (int)EnumModel.Id.func;
    public const int ModelChat = (int)EnumModel.Id.chat;
    public const int SoundModel = (int)EnumModel.Id.sound;
    public const int SystemOpenModel = (int)EnumModel.Id.systemopen;
    public const int SceneModel = (int)EnumModel.Id.scene;
    public const int ModelMainView = (int)EnumModel.Id.mainView;
    public const int MainRoleModel = (int)EnumModel.Id.mainRole;
    /// <summary>
    /// MBag, BagModel and ModelBag are three names for the same bag id, as BattleModel and
    /// ModelBattle are for the battle id.
    /// </summary>
    public const int MBag = (int)EnumModel.Id.bag;
    public const int BagModel = (int)EnumModel.Id.bag;
    public const int ModelBag = (int)EnumModel.Id.bag;
    public const int SmithyModel = (int)EnumModel.Id.smithy;
    public const int BattleModel = (int)EnumModel.Id.battle;
    public const int ModelBattle = (int)EnumModel.Id.battle;
}

/// <summary>
/// A second spelling set: upper-case names and ...Model names pair on one id, for example GUIDE and
/// GuideModel both give EnumModel.Id.guide.
/// </summary>
public class ModelList
{
    public const int GUIDE = (int)EnumModel.Id.guide;
    public const int GuideModel = (int)EnumModel.Id.guide;
    /// <summary>
    /// PLAYER maps to the login id; there is no separate player id here.
    /// </summary>
    public const int PLAYER = (int)EnumModel.Id.login;
    public const int LoginModel = (int)EnumModel.Id.login;
    public const int FuncModel = (int)EnumModel.Id.func;
    public const int CHAT = (int)EnumModel.Id.chat;
    public const int ChatModel = (int)EnumModel.Id.chat;
    public const int SystemOpen = (int)EnumModel.Id.systemopen;
    public const int SystemOpenModel = (int)EnumModel.Id.systemopen;
    public const int SCENE = (int)EnumModel.Id.scene;
    public const int SceneModel = (int)EnumModel.Id.scene;
    public const int MainViewModel = (int)EnumModel.Id.mainView;
    public const int MainRoleModel = (int)EnumModel.Id.mainRole;
    /// <summary>
    /// GmModel is the only gm id in the file, and mail appears only here and in ModelEnum.
    /// </summary>
    public const int GmModel = (int)EnumModel.Id.gm;
    public const int Bag = (int)EnumModel.Id.bag;
    public const int BagModel = (int)EnumModel.Id.bag;
    public const int SmithyModel = (int)EnumModel.Id.smithy;
    public const int BATTLE = (int)EnumModel.Id.battle;
    public const int BattleModel = (int)EnumModel.Id.battle;
    public const int ClothModel = (int)EnumModel.Id.cloth;
    public const int Skill = (int)EnumModel.Id.skill;
    public const int SkillModel = (int)EnumModel.Id.skill;
    public const int CUPCONTEST = (int)EnumModel.Id.cupContest;
    public const int CupContestModel = (int)EnumModel.Id.cupContest;
    public const int MailModel = (int)EnumModel.Id.mail;
}

/// <summary>
/// SystemSettingModel is the one id here that neither ModelType nor ModelList carries.
/// </summary>
public class ModuleID
{
    public const int System = (int)EnumModel.Id.system;
    public const int GUIDE = (int)EnumModel.Id.guide;
    public const int CHAT = (int)EnumModel.Id.chat;
    public const int SystemOpenModel = (int)EnumModel.Id.systemopen;
    public const int SCENE = (int)EnumModel.Id.scene;
    public const int BATTLE = (int)EnumModel.Id.battle;
    public const int SystemSettingModel = (int)EnumModel.Id.systemSetting;
}

/// <summary>
/// Differs from ModuleID only by case.
/// </summary>
public class ModuleId
{
    /// <summary>
    /// Main names EnumModel.Id.main, whereas ModelID.Main below names mainView, so the two Main
    /// constants come from different members.
    /// </summary>
    public const int Main = (int)EnumModel.Id.main;
    public const int Main_Role = (int)EnumModel.Id.mainRole;
}

public class ModelEnum
{
    public const int Login = (int)EnumModel.Id.login;
    public const int Scene = (int)EnumModel.Id.scene;
    public const int Bag = (int)EnumModel.Id.bag;
    public const int Smithy = (int)EnumModel.Id.smithy;
    public const int SystemSetting = (int)EnumModel.Id.systemSetting;
    public const int Mail = (int)EnumModel.Id.mail;
}

/// <summary>
/// Despite the class name these are int ids, not strings; CreateRole and Reconnect appear in no
/// other class.
/// </summary>
public class ModelName
{
    public const int Login = (int)EnumModel.Id.login;
    public const int ChatModel = (int)EnumModel.Id.chat;
    public const int CreateRole = (int)EnumModel.Id.createRole;
    public const int Reconnect = (int)EnumModel.Id.reconnect;
    public const int SceneModel = (int)EnumModel.Id.scene;
    public const int MainViewModel = (int)EnumModel.Id.mainView;
    public const int MainRoleModel = (int)EnumModel.Id.mainRole;
    public const int BattleModel = (int)EnumModel.Id.battle;
}

public class ModelID
{
    public const int System = (int)EnumModel.Id.system;
    public const int Main = (int)EnumModel.Id.mainView;   // its only callers (SystemOpenController) take a MainViewModel
    public const int SystemOpen = (int)EnumModel.Id.systemopen;
    /// <summary>
    /// Scene and SceneModel here, like Main and MainViewModel, name the same id twice.
    /// </summary>
    public const int Scene = (int)EnumModel.Id.scene;
    public const int SceneModel = (int)EnumModel.Id.scene;
    public const int MainViewModel = (int)EnumModel.Id.mainView;
    public const int Bag = (int)EnumModel.Id.bag;
    public const int Smithy = (int)EnumModel.Id.smithy;
    public const int Cloth = (int)EnumModel.Id.cloth;
    public const int Skill = (int)EnumModel.Id.skill;
    public const int CupContest = (int)EnumModel.Id.cupContest;
    public const int SystemSetting = (int)EnumModel.Id.systemSetting;
}

public class ModuleType
{
    /// <summary>
    /// Player maps to the system id and Item to the bag id; Annoucement is the only announcement id
    /// in the file.
    /// </summary>
    public const int Player = (int)EnumModel.Id.system;
    public const int Annoucement = (int)EnumModel.Id.announcement;
    public const int Login = (int)EnumModel.Id.login;
    public const int Chat = (int)EnumModel.Id.chat;
    public const int Scene = (int)EnumModel.Id.scene;
    public const int MainView = (int)EnumModel.Id.mainView;
    public const int Item = (int)EnumModel.Id.bag;
}

public class ModelEvent
{
    /// <summary>
    /// 模型编号的起始值
    /// </summary>
    public const int EventTypeNum = (int)EnumModel.Id.none;

    /// <summary>
    /// Unlike the rest of the file these are strings, each equal to its own name.
    /// </summary>
    public const string EVENT_CLOSE_CLOTH_VIEW = "EVENT_CLOSE_CLOTH_VIEW";
    public const string EVENT_SMITHY_REQUIR_EQUIP = "EVENT_SMITHY_REQUIR_EQUIP";
}

public class ConstInterface
{
    /// <summary>
    /// One more alias set; GuideModel here gives the same id as ModelList.GuideModel and
    /// UI.GUI.UI_VIEW_BASE.GUIDE_VIEW.
    /// </summary>
    public const int GuideModel = (int)EnumModel.Id.guide;
    public const int ChatModel = (int)EnumModel.Id.chat;
    public const int SceneModel = (int)EnumModel.Id.scene;
    public const int BattleModel = (int)EnumModel.Id.battle;
    public const int CupContestModel = (int)EnumModel.Id.cupContest;
}

public class ModelConst
{
    public const int CHAT_MODEL = (int)EnumModel.Id.chat;
    public const int SCENE_MODEL = (int)EnumModel.Id.scene;
    public const int BATTLE_MODEL = (int)EnumModel.Id.battle;
}

public class Constant
{
    public class ID
    {
        /// <summary>
        /// BattleJoystick is the battle model id itself, not an id of its own.
        /// </summary>
        public const int BattleJoystick = (int)EnumModel.Id.battle;
    }
}

namespace UI
{
    /// <summary>
    /// 界面用到的模型编号
    /// </summary>
    public class GUI
    {
        /// <summary>
        /// Nested holders, one per view, each exposing a single model id; GUIDE_VIEW, for example,
        /// is the guide model id.
        /// </summary>
        public class UI_VIEW_BASE
        {
            public const int GUIDE_VIEW = (int)EnumModel.Id.guide;
        }

        public class UI_VIEW_CHAT
        {
            public const int CHAT_MODEL = (int)EnumModel.Id.chat;
        }

        public class UI_VIEW_SCENE
        {
            public const int SCENE_MODEL = (int)EnumModel.Id.scene;
        }

        public class UI_VIEW_BAG
        {
            public const int BAG_MODEL = (int)EnumModel.Id.bag;
        }

        public class UI_VIEW_BATTLE
        {
            public const int BATTLE_MODEL = (int)EnumModel.Id.battle;
        }
    }
}
