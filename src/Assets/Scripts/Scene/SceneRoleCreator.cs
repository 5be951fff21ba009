/*
 * Maps a role's type to its view: players get ScenePlayerView, items get SceneItemView, and any
 * other type logs an error and yields null.
 */
using UnityEngine;
using Utils;

public class SceneRoleCreator
{
    public static ISceneRoleView CreateSceneRoleView(ISceneRole sceneRole, ResourceManager loader)
    {
        ISceneRoleView view = null;
        switch (sceneRole.role.type)
        {
            case RoleType.Player:
                // The as cast gives null when the role is not that class, and that null goes into
                // the view constructor.
                view = new ScenePlayerView(sceneRole as ScenePlayer, loader);
                break;
            case RoleType.Item:
                SceneItem sceneItem = sceneRole as SceneItem;
                view = new SceneItemView(sceneItem, loader);
                break;
            default:
                DebugUtil.LogError("不支持的类型：" + sceneRole.role.type);
                break;
        }

        return view;
    }
}
