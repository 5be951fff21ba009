/// <summary>
/// Groups battle constants: enums for object kinds, skill types and display specials, phases,
/// actions, AI actions, field-update selectors, battle and result types, and battle systems. It
/// also holds string keys for skill display and effect types, and Z offsets for the battle scene.
/// Most enums start at 1, but alive state, action type and battle system start at 0.
/// BattleUpdateObjectField uses 99 for all and 0 for none, and BattleSystem has no 2.
/// BattleType.NEW3V3PVP equals player (2), so the two cannot be told apart by value. Moving
/// directions are -1, 0 and 1.
/// </summary>
public class BattleConst
{
    #region 战斗对象类型
    public enum BattleObjectType
    {
        player = 1,
        robot = 2,
        monster = 3,
    };
    #endregion

    // Battle skills constant define
    #region 战斗技能类型常量
    public enum BattleSkillType
    {
        normal = 1,
        item,
        ultra,
        fly,
    };
    #endregion
    // Battle skills constant define - end

    // Battle skills effect constant defines
    #region 战斗技能表现形式
    public enum BattleSkillSpecial
    {
        fly = 1,
        spread,
        series,
        split,
        mix,
    };

    public const string BATTLE_SKILL_DISPLAY_TYPE_FLY = "fly";
    public const string BATTLE_SKILL_DISPLAY_TYPE_SPREAD = "spread";
    public const string BATTLE_SKILL_DISPLAY_TYPE_SERIES = "series";
    public const string BATTLE_SKILL_DISPLAY_TYPE_SPLIT = "split";
    public const string BATTLE_SKILL_DISPLAY_TYPE_MIX = "mix";
    public const string BATTLE_SKILL_DISPLAY_TYPE_ITEM = "item";
    public const string BATTLE_SKILL_DISPLAY_TYPE_BUFF = "buff";

    public const string BATTLE_SKILL_DISPLAY_EFFECT_POSITION_TYPE_ABSOLUTE = "absolute";
    public const string BATTLE_SKILL_DISPLAY_EFFECT_POSITION_TYPE_RELATIVE = "relative";

    public const string BATTLE_SKILL_DISPLAY_EFFECT_TYPE_NORMAL = "normal";
    public const string BATTLE_SKILL_DISPLAY_EFFECT_TYPE_INVISIBLE = "invisible";
    public const string BATTLE_SKILL_DISPLAY_EFFECT_TYPE_SPEED = "speed";
    public const string BATTLE_SKILL_DISPLAY_EFFECT_TYPE_COLOR = "color";
    public const string BATTLE_SKILL_DISPLAY_EFFECT_TYPE_BOUNCE = "bounce";
    public const string BATTLE_SKILL_DISPLAY_EFFECT_TYPE_OVERTIME = "overtime";
    #endregion
    // Battle skills effect constant defines - end

    #region 战斗对象状态
    public enum BattleObjectAliveState
    {
        alive = 0,
        dead = 1,
    };
    #endregion

    #region 战斗状态
    public enum BattleState
    {
        start = 1,
        turn,
        over,
        end,
    };
    #endregion

    #region 战斗行为类型
    public enum BattleActionType
    {
        attack = 0,
        quit = 1,
        dead = 2,
    };

    public enum BattleActionEffectType
    {
        hp = 1,
    };
    #endregion

    #region 战场AI行为类型
    public enum BattleAIActionType
    {
        attack = 1,
        move = 2,
        fly = 3,
    };
    #endregion

    #region 战斗对象属性更新类型
    public enum BattleUpdateObjectField
    {
        all = 99,
        none = 0,
        motion = 1,
        direction = 2,
        fury = 3,
        strength = 4,
        hp = 5,
        killnum = 6,
    }
    #endregion

    #region 战斗回合类型
    public enum BattleType
    {
        player = 2,
        monster = 3,
        NEW3V3PVP = player,
    };

    public class BattleMsgType
    {
        public const int fight = 2;
    }
    #endregion

    #region 战斗结果
    public enum BattleResultType
    {
        WIN = 1,
        LOSE = 2,
    };
    #endregion

    #region 战斗对象移动方向
    public class BattleObjectMovingDir
    {
        public const int left = -1;
        public const int stop = 0;
        public const int right = 1;
    }
    #endregion

    #region 战斗系统
    public enum BattleSystem
    {
        gm = 0,
        cup = 1,

        // 2 to miss
        guide = 3,
    }
    #endregion

    #region 战斗场景坐标偏移
    public const float BATTLE_SCENE_Z_OFFSET_EFFECT = -25;
    public const float BATTLE_SCENE_Z_OFFSET_CULL = -20;
    public const float BATTLE_SCENE_Z_OFFSET_EDGE = -19;
    #endregion
}
