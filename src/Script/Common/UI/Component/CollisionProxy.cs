using System;
using UnityEngine;

/// <summary>
/// 碰撞、触发检测器
/// 既能检测NGUI碰撞体，又能检测现实碰撞体
/// 只需要把碰撞回调方法绑定在此即可
/// </summary>
public class CollisionProxy : MonoBehaviour
{
    /// <summary>
    /// 现实碰撞回调
    /// </summary>
    public Action<GameObject> onCollison;
    /// <summary>
    /// 现实触发检测回调
    /// </summary>
    public Action<GameObject> onTrigger;


    /// <summary>
    /// 现实碰撞检测
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (onCollison != null)
        {
            onCollison(collision.gameObject);
        }
    }

    /// <summary>
    /// 现实触发检测
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (onTrigger != null)
        {
            onTrigger(collider.gameObject);
        }
    }
}
