/*
 * UI bound to one scene role through Setup and disposable; its depth can only be set.
 */
using UnityEngine;

public interface ISceneRoleUI : IDispose
{
    void Setup(ISceneRole sceneRole);
    ISceneRole sceneRole
    {
        get;
    }
    GameObject gameObject
    {
        get;
    }
    int depth
    {
        set;
    }
}
