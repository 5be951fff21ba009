/*
 * Destroys any Unity object, skipping null and already destroyed ones.
 */
using UnityEngine;

public class DestroyUtil
{
    /// <summary>
    /// 销毁对象(组件、GameObject、资源)，空对象忽略
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj != null) Object.Destroy(obj);
    }
}
