/*
 * Holds one avatar part's color and whether to colorize it; the part is fixed at construction,
 * while Colorize and Color stay writable.
 */
using UnityEngine;

namespace Assets.Scripts.Data.Common.Role.Player
{
    public class ColorInfo
    {
        public ColorInfo(Color color, bool colorize, AvatarPartsType parts)
        {
            Color = color;
            Colorize = colorize;
            Parts = parts;
        }

        public bool Colorize;
        public UnityEngine.Color Color;
        public readonly AvatarPartsType Parts;
    }
}
