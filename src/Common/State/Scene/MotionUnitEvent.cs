/*
 * Names the single event MotionUnit dispatches when its action reference changes.
 */
using Interface.Base;

public class MotionUnitEvent
    : CustomEvent
{
    public const string ActionChange = "ActionChange";

    public MotionUnitEvent(string type, object data = null)
        : base(type, data)
    {

    }
}
