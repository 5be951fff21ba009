/*
 * Holds an attack action's integer data and reports its type as attack, with a fixed update
 * interval.
 */
namespace sc
{
    public class AIAttack : IAIAction
    {
        public int spId;
        public int tgId;
        public int rate;
        public int radius;

        public BattleConst.BattleAIActionType GetActionType()
        {
            return BattleConst.BattleAIActionType.attack;
        }

        public void SetUpdateInterval(float f)
        {
        }

        public float GetUpdateInterval()
        {
            // This is constant because the setter ignores its argument.
            return -1;
        }
    }
}
