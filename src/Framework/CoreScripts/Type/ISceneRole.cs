/*
 * Describes a role placed in a scene. It extends the unit contract for pause and speed together
 * with event dispatching. It exposes its role data, display styles for itself and its mount,
 * culling flags, transform values and helper units for motion, boxes, movement and physics.
 */
using Interface.Base;
using UnityEngine;

public interface ISceneRole : IUnit, IEventDispatcher
{
    AnimateAvatarInfo AnimateAvatarInfo { get; }

    Role role { get; }
    bool expired { get; }
    bool CSSync { get; }

    ISceneRoleStyle style { get; }
    ISceneRoleStyle mountStyle { get; }

    string actionType { get; set; }
    string defaultActionType { get; set; }

    bool autoCulling { get; set; }
    /// <summary>
    /// culling is read-only, while the four other culling flags can be set.
    /// </summary>
    bool culling { get; }
    bool extendCulling { get; set; }
    bool selfCulling { get; set; }
    bool filterCulling { get; set; }

    bool active { get; set; }
    int layer { get; set; }

    string path { get; set; }
    Vector3 position { get; }
    Vector3 localPosition { get; set; }
    Vector3 localEulerAngles { get; set; }
    Vector3 localScale { get; set; }

    int shadowId { get; set; }
    int mapId { get; set; }

    ShaderInfo shaderInfo { get; }
    ShaderInfo mountShaderInfo { get; }

    SceneRoleUIInfo uiInfo { get; }

    MotionUnit motionUnit { get; }
    MotionUnit mountMotionUnit { get; }
    BoxUnit boxUnit { get; }
    MoveUnit moveUnit { get; }
    PhyxUnit phyxUnit { get; }

    void SyncPosition(Vector3 position);
    void Dispose();
}
