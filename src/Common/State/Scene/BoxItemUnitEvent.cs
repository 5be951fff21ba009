/*
 * Event type names a BoxItemUnit dispatches when a setter changes a value, plus a constructor that
 * forwards the type and optional data to CustomEvent.
 */
using Interface.Base;

public class BoxItemUnitEvent
    : CustomEvent
{
    public const string LocalPathChange = "LocalPathChange";

    public const string ActiveChange = "ActiveChange";

    public const string PositionChange = "PositionChange";

    public const string LocalPositionChange = "LocalPositionChange";

    public const string LocalEulerAnglesChange = "LocalEulerAnglesChange";

    public const string LocalScaleChange = "LocalScaleChange";

    public BoxItemUnitEvent(string type, object data = null)
        : base(type, data)
    {

    }
}
