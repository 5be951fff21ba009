/*
 * Event type names raised by ShaderInfo: one for type changes and one for color changes.
 */
using Engine.Utility;

/// <summary>
/// 光影信息事件
/// </summary>
public class ShaderInfoEvent : CustomEvent
{
    public const string ShaderTypeChange = "ShaderTypeChange";
    public const string PropertyChange = "PropertyChange";
    public ShaderInfoEvent( string type, object data = null ) : base( type, data )
    {
    }
}
