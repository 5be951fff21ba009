using System;
using UnityEngine;

/// <summary>
/// 角色身上需要强化播放的特效节点
/// </summary>
[Serializable]
public class EnhanceInfo
{
    public string nodePath;
}

/// <summary>
/// 角色信息，由角色包0携带
/// </summary>
[Serializable]
public class CharacterPresistInfo
{
    public int id;
    public EnhanceInfo[] enhanceInfos;
}

/// <summary>
/// 角色信息表，挂在角色包0的根节点上
/// </summary>
public class CharacterPresist : MonoBehaviour
{
    public CharacterPresistInfo[] presists;
}
