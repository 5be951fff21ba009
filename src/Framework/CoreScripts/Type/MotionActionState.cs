/// <summary>
/// Motion action state: started or stopped.
/// </summary>
public enum MotionActionState
{
    Start,
    Stop
}
