/*
 * Holds a fly action's integer data and reports its type as fly; the interval stays -1 because the
 * setter discards its argument.
 */
namespace sc
{
    public class AIFly : IAIAction
    {
        public int spId;
        public int tgId;
        public int dir;

        public BattleConst.BattleAIActionType GetActionType()
        {
            return BattleConst.BattleAIActionType.fly;
        }

        public void SetUpdateInterval(float f)
        {

        }

        public float GetUpdateInterval()
        {
            return -1;
        }
    }
}
