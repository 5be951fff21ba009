/*
 * Evaluates one named condition through the factory's checker. Any exception, such as an unknown
 * key, a wrong value type or an unparsable number, is logged and counted as not satisfied.
 */
using System;


public class GuideConditionHandler
{
    public bool HandleRequest(string conditionName, object requireValue, object currValue)
    {
        try
        {
            IGuideConditionCommand command = GuideConditionCommandFactory.inst.MakeCommand(conditionName);

            bool satisfy = command.Satisfy(requireValue, currValue);

            return satisfy;
        }
        catch (Exception e)
        {
            DebugUtil.LogError("新手引导配置报错 "+e.StackTrace);

            return false;
        }
    }
}
