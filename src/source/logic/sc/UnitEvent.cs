/*
 * Event type names for pause and speed changes on units, each built with optional data.
 */
using Engine.Utility;

/// <summary>
/// 单元事件
/// </summary>
public class UnitEvent : CustomEvent
{
    public const string PauseChange = "PauseChange";
    public const string SpeedChange = "SpeedChange";
    public UnitEvent( string type, object data = null ) : base( type, data )
    {
    }
}
