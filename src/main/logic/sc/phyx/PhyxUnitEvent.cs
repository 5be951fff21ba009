/*
 * Event type names raised by PhyxUnit when gravity or trigger changes, sent without data.
 */
using Engine.Utility;

/// <summary>
/// 物理单元事件
/// </summary>
public class PhyxUnitEvent : CustomEvent
{
    public const string GravityChange = "GravityChange";
    public const string TriggerChange = "TriggerChange";
    public PhyxUnitEvent( string type, object data = null ) : base( type, data )
    {
    }
}
