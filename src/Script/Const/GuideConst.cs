using UnityEngine;

public class GuideConst
{
    public const string Level = "Level";
    public const string GroupComplete = "GroupComplete";
    public const string CompleteGuideGroup = "CompleteGuideGroup";
    public const string DressEquipment = "DressEquipment";
    public const string UpSkill = "UpSkill";
    //战斗回合
    public const string BattleRound = "BattleRound";
    //回合开始动作前
    public const string BattleRoundBeforeMotion = "BattleRoundBeforeMotion";
    //回合开始动作后
    public const string BattleRoundAfterMotion = "BattleRoundAfterMotion";
    //怒气满
    public const string BattleFuryFull = "BattleFuryFull";
    //刷新怪物
    public const string BattleRefreshMonster = "BattleRefreshMonster";
    //战斗回合结束, 即将回子界面
    public const string BattleRoundBackToCity = "BattleRoundBackToCity";
    /// <summary>
    /// 战斗UI准备好
    /// </summary>
    public const string BattleUIReady = "BattleUIReady";
    /// <summary>
    /// 战斗UI准备好, 并且是我的回合
    /// </summary>
    public const string BattleUIReadyMyTurn = "BattleUIReadyMyTurn";
    //关闭任意UI面板
    public const string CloseUiPanel = "CloseUiPanel";
    //怪物死了
    public const string BattleMonsterDie = "BattleMonsterDie";

    //无特殊步骤
    public const string GuideTypeNormal = "None";
    //基础操作引导
    public const string GuideTypeBaseOpper = "BaseOpper";
    //自动打怪引导
    public const string AutoPlay = "AutoPlay";
    /// <summary>
    /// 移动引导
    /// </summary>
    public const string MoveOpper = "MoveOpper";
    /// <summary>
    /// 放大界面
    /// </summary>
    public const string ScaleScreen = "ScaleScreen";
    /// <summary>
    /// 点击传送门引导
    /// </summary>
    public const string ClickTranning = "ClickTranning";
    /// <summary>
    /// 邀请其他玩家参加活动,并掉落宝箱
    /// </summary>
    public const string DropBox = "DropBox";
    /// <summary>
    /// 领取宝箱
    /// </summary>
    public const string GetBox = "GetBox";
    /// <summary>
    /// 使用怒气大招
    /// </summary>
    public const string UsingSelfSkill = "UsingSelfSkill";
}
