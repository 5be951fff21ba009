/*
 * Keeps this object across scene loads, then hands it to InternalEntry.
 */
using UnityEngine;

/// <summary>
/// 启动组件，挂在首个场景的GameObject上
/// </summary>
public class GameStart : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        new InternalEntry(gameObject);
    }
}
