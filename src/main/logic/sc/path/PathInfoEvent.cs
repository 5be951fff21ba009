/*
 * Event type names raised by PathInfo; only StateChange carries the PathInfo itself as data.
 */
using Engine.Utility;

/// <summary>
/// 寻路事件
/// </summary>
public class PathInfoEvent : CustomEvent
{
    public const string StateChange = "StateChange";
    public const string CurrentPathChange = "CurrentPathChange";
    public const string AutoPathChange = "AutoPathChange";
    public PathInfoEvent( string type, object data = null ) : base( type, data )
    {
    }
}
