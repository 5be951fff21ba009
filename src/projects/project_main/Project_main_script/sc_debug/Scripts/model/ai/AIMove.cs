/*
 * Carries a move action whose interval counts down: each set call subtracts the given amount after
 * saving the prior value.
 */
namespace sc
{
	public class AIMove : IAIAction
	{
        public int obId;
        public int tagId;
        public int dir;
        public float lastTime;
        public float nowTime;

	    public BattleConst.BattleAIActionType GetActionType()
	    {
	        return BattleConst.BattleAIActionType.move;
	    }

	    public void SetUpdateInterval(float f)
	    {
	        // For example, nowTime 1.0 and f 0.25 give lastTime 1.0 and nowTime 0.75.
	        lastTime = nowTime;
	        nowTime -= f;
	    }

        public float GetUpdateInterval()
        {
            return nowTime;
        }
	}
}
