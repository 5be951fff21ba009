/*
 * Style kinds that a scene role can use, each tagged with a DataGUI label string.
 */
using Fight;
using UnityEngine;

public enum SceneRoleStyleType
{
    [DataGUI("未设置")]
    NotSet,
    [DataGUI("模型")]
    Character,
    [DataGUI("特效")]
    Effect,
    [DataGUI("hireachy中已经存在的GameObject")]
    GameObject,
    [DataGUI("Item")]
    Item,
    [DataGUI("换装模型")]
    AvatarCharacter,
}
