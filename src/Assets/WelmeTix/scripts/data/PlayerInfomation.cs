public enum PlayerInfoType
{
    None,

    //以下为通用货币
    Diamond, //钻石
    Silver, //银币
    Gold, //金币
    Score = 20, //积分
    Exp = 5,
    Lolly,
    Achievement,//成就
    Cup,//杯子 专用

    //以下为特殊信息
    Level = 1001,
    stage = 1003,
    historyMaxStage = 1004,
    ServerId = 31,
    LoginCount = 32,
    AccountId = 35,
    AchivePoint = 36,
}
