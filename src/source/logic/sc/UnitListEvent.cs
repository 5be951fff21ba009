/*
 * Event type names for adding and removing children in a unit list, each built with optional data.
 */
using Engine.Utility;

/// <summary>
/// 单元列表事件
/// </summary>
public class UnitListEvent : CustomEvent
{
    public const string AddChild = "AddChild";
    public const string RemoveChild = "RemoveChild";
    public UnitListEvent( string type, object data = null ) : base( type, data )
    {
    }
}
