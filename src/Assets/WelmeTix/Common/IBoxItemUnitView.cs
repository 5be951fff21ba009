/*
 * A disposable view that is placed at a given GameObject and advanced by elapsed time.
 */
using UnityEngine;

public interface IBoxItemUnitView : IDispose
{
    void InjectLocate(GameObject point);
    void Update(float deltaTime);
}
