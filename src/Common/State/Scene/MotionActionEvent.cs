/*
 * Names the two events a MotionAction dispatches: StateChange from its state setter and
 * ProgressChange from its progress setter.
 */
using Interface.Base;

public class MotionActionEvent
    : CustomEvent
{
    public const string StateChange = "StateChange";

    public const string ProgressChange = "ProgressChange";

    public MotionActionEvent(string type, object data = null)
        : base(type, data)
    {

    }
}
