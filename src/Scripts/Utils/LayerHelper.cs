/*
 * Passes straight through to SceneUtil.SetLayer with the same arguments.
 */
using UnityEngine;

public class LayerHelper
{
    /// <summary>
    /// 设置对象及其全部子对象的层
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        SceneUtil.SetLayer(go, layer);
    }
}
