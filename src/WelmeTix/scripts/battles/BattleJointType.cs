/*
 * Holds the slash-separated hierarchy path of a neck joint in a skeleton.
 */
using UnityEngine;

public static class JointType
{
    public const string NECK = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Delegate03";
}
