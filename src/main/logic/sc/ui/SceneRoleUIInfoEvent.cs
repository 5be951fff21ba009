/*
 * Event type names for SceneRoleUIInfo, which raises ActiveChange; ColorChange is not raised
 * there.
 */
using Engine.Utility;

/// <summary>
/// 场景角色UI信息事件
/// </summary>
public class SceneRoleUIInfoEvent : CustomEvent
{
    public const string ActiveChange = "ActiveChange";
    public const string ColorChange = "ColorChange";
    public SceneRoleUIInfoEvent( string type, object data = null ) : base( type, data )
    {
    }
}
