/// <summary>
/// An AI action that reports its battle action type and keeps an update interval.
/// </summary>
public interface IAIAction
{
    BattleConst.BattleAIActionType GetActionType();
    void SetUpdateInterval(float i);
    float GetUpdateInterval();
}
