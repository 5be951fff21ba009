/*
 * Event type names for PatrolUnit; StateChange is raised without data.
 */
using Engine.Utility;

/// <summary>
/// 巡逻单元事件
/// </summary>
public class PatrolUnitEvent : CustomEvent
{
    public const string StateChange = "StateChange";
    public PatrolUnitEvent( string type, object data = null ) : base( type, data )
    {
    }
}
