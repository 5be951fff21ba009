/*
 * Event type names for style objects. SceneRoleStyle raises the first two without data and does
 * not raise StyleLoadedFinish.
 */
using Engine.Utility;

/// <summary>
/// 模型类事件
/// </summary>
public class SceneRoleStyleEvent : CustomEvent
{
    public const string StateChange = "StateChange";
    public const string StyleChange = "StyleChange";
    public const string StyleLoadedFinish = "StyleLoadedFinish";
    public SceneRoleStyleEvent( string type, object data = null ) : base( type, data )
    {
    }
}
