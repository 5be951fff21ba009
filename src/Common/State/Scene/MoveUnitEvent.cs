/*
 * Event names dispatched by MoveUnit's setters, one for each observable property. PathInfoChange
 * fires only when a new path is actually stored, not when a path is marked as a repeat or as
 * broken.
 */
using Interface.Base;

public class MoveUnitEvent
    : CustomEvent
{
    public const string MoveEnableChange = "MoveEnableChange";

    public const string MoveSpeedChange = "MoveSpeedChange";

    public const string PathInfoChange = "PathInfoChange";

    public const string MovingChange = "MovingChange";

    public const string TeleportingChange = "TeleportingChange";

    public const string TeleportPathChange = "TeleportPathChange";

    public const string CollectingChange = "CollectingChange";

    public const string CollectProgressChange = "CollectProgressChange";

    public MoveUnitEvent(string type, object data = null)
        : base(type, data)
    {

    }
}
