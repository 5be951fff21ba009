/*
 * Event names RoleEffect dispatches from its effectId, state, progress and timeLimit setters.
 */
using Interface.Base;

public class RoleEffectEvent
    : CustomEvent
{
    public const string EffectIdChange = "EffectIdChange";

    public const string StateChange = "StateChange";
    public const string ProgressChange = "ProgressChange";
    public const string TimeLimitChange = "TimeLimitChange";

    public RoleEffectEvent(string type, object data = null)
       : base(type, data)
    {

    }
}
