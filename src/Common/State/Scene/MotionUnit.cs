/*
 * Holds the action currently assigned to a role and dispatches ActionChange whenever a different
 * MotionAction reference is set, including null. Setting the same object again is silent.
 */
using Interface.Base;

public class MotionUnit
    : Unit
{
    private MotionAction mAction;

    public MotionUnit()
        : base()
    {

    }

    public MotionAction action
    {
        get
        {
            return mAction;
        }
        set
        {
            if (mAction != value)
            {
                mAction = value;

                DispatchEvent(new MotionUnitEvent(MotionUnitEvent.ActionChange));
            }
        }
    }
}
