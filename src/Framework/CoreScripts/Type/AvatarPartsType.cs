/*
 * Numbers avatar parts one to six, matching ClothPartType's first six values.
 */
using System;

[Flags]
public enum AvatarPartsType
{
    Hair = 1,
    Head = 2,
    Body = 3,
    Weapon = 4,
    Jewelry = 5,
    Wing = 6,
}
