/*
 * A disposable scene role view that exposes its Unity GameObject.
 */
using UnityEngine;

public interface ISceneRoleView : IDispose
{
    GameObject gameObject { get; }
}
