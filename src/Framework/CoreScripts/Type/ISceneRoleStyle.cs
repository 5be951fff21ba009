/*
 * A role style as a type-and-id pair with a load state, supporting copying, comparison, validity
 * checks and events.
 */
using Interface.Base;

public interface ISceneRoleStyle : IEventDispatcher
{
    SceneRoleStyleState state { get; set; }
    SceneRoleStyleType type { get; }
    int id { get; }
    void SetStyle(SceneRoleStyleType type, int id);
    void SetStyle(ISceneRoleStyle style);
    bool StyleValid();
    bool StyleEquals(ISceneRoleStyle style);
    ISceneRoleStyle Clone();
}
