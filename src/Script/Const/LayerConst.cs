/*
 * Names the Unity layer indices used by the game, and gives helpers that turn an index into a bit
 * mask or add it to or remove it from an existing mask or a camera's culling mask.
 */
using UnityEngine;

public class LayerConst
{
    /// <summary>
    /// 0
    /// </summary>
    public const int Default = 0;
    /// <summary>
    /// 1
    /// </summary>
    public const int TranparentFx = 1;
    /// <summary>
    /// 2
    /// </summary>
    public const int IgnoreRaycast = 2;
    /// <summary>
    /// 3
    /// </summary>
    public const int BuiltIn3 = 3;
    /// <summary>
    /// 4
    /// </summary>
    public const int Water = 4;
    /// <summary>
    /// 5
    /// </summary>
    public const int BuiltIn5 = 5;
    /// <summary>
    /// 6
    /// </summary>
    public const int BuiltIn6 = 6;
    /// <summary>
    /// 7
    /// </summary>
    public const int BuiltIn7 = 7;
    /// <summary>
    /// 8
    /// </summary>
    public const int UI = 8;
    /// <summary>
    /// 9
    /// </summary>
    public const int GUIDE = 9;
    /// <summary>
    /// 10
    /// </summary>
    public const int UIModel = 10;
    /// <summary>
    /// 11
    /// </summary>
    public const int UIEffect2 = 11;
    /// <summary>
    /// 12
    /// </summary>
    public const int SceneRole = 12;
    /// <summary>
    /// 13
    /// </summary>
    public const int SelfScenePlayer = 13;
    /// <summary>
    /// 14
    /// </summary>
    public const int FormationRole = 14;
    /// <summary>
    /// 15
    /// </summary>
    public const int Castle = 15;
    /// <summary>
    /// 16
    /// </summary>
    public const int Dragging = 16;
    /// <summary>
    /// 21
    /// </summary>
    public const int BattleMember = 21;
    /// <summary>
    /// 22
    /// </summary>
    public const int BattleCaster = 22;
    /// <summary>
    /// 24
    /// </summary>
    public const int Floor = 24;
    /// <summary>
    /// 31
    /// </summary>
    public const int Destructible = 31;

    /// <summary>
    /// Layer indices must be 0 to 31. C# masks an int shift count to five bits, so 32 wraps to bit
    /// 0, and L(31) gives int.MinValue, a valid mask with only bit 31 set. For example, L(UI) is 1
    /// &lt;&lt; 8 = 256.
    /// </summary>
    public static int L(int layer)
    {
        return 1 << layer;
    }

    /// <summary>
    /// Every bit except the given layer: L_Except(8) is ~256, which is -257 as an int.
    /// </summary>
    public static int L_Except(int layer)
    {
        return ~(1 << layer);
    }

    /// <summary>
    /// Add(0, 8) is 256, and Add(256, 9) is 768; adding a layer that is already set leaves the mask
    /// unchanged.
    /// </summary>
    public static int Add(int orgMask, int layer)
    {
        return orgMask | (1 << layer);
    }

    /// <summary>
    /// Del(768, 8) is 512; removing a layer that is not set changes nothing.
    /// </summary>
    public static int Del(int orgMask, int layer)
    {
        return orgMask & ~(1 << layer);
    }

    /// <summary>
    /// Changes the camera's own cullingMask in place and returns nothing.
    /// </summary>
    public static void AddLayerMask(Camera camera, int layer)
    {
        camera.cullingMask |= 1 << layer;
    }

    public static void DelLayerMask(Camera camera, int layer)
    {
        camera.cullingMask &= ~(1 << layer);
    }
}
