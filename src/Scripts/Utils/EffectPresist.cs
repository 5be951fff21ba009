using System;
using UnityEngine;

/// <summary>
/// 特效信息，由特效包0携带
/// </summary>
[Serializable]
public class EffectPresistInfo
{
    public int id;
    public float duration;
}

/// <summary>
/// 特效信息表，挂在特效包0的根节点上
/// </summary>
public class EffectPresist : MonoBehaviour
{
    public EffectPresistInfo[] presists;
}
