/*
 * Template ids for six player role models, one for each career and sex; in each pair the male id
 * is one lower than the female id.
 */
using UnityEngine;
using Assets.Scripts.Data.Const;

namespace Assets.Scripts.Data.Const
{
    class RoleCharactorConst
    {
        public const int SOLDIER_WOMAN = 31102;//! 战士0
        public const int SOLDIER_MAN = 31101;//! 战士1
        public const int HUNTER_WOMAN = 31104;//! 猎手0
        public const int HUNTER_MAN = 31103;//! 猎手1
        public const int PRIEST_WOMAN = 31106;//! 牧师0
        public const int PRIEST_MAN = 31105;//! 牧师1
    }
}
