/*
 * Avatar settings kept per part: an integer, a color and material info for each part. It also
 * holds layer, scale ratio, brightness, animation speed and load state, and it dispatches events.
 */
using UnityEngine;

public interface IAvatarInfo : IActionInfo, Interface.Base.IEventDispatcher
{
    int this[AvatarPartsType p] { get; set; }
    bool ContainsAvatar(AvatarPartsType t);
    AvatarLoadState LoadState { get; set; }
    AvatarPartsType[] Parts { get; }
    void SetColor(AvatarPartsType p, Color c);
    Assets.Scripts.Data.Common.Role.Player.ColorInfo GetColorInfo(AvatarPartsType p);
    int Layer { get; set; }
    Vector3 ScaleRatio { get; set; }
    float Brightness { get; set; }
    MaterialInfo GetMaterialInfo(AvatarPartsType p);
    float AnimationSpeed { get; set; }
}
