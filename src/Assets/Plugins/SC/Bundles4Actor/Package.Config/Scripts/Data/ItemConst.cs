/*
 * Collects item constants: sell and use flags, display names for attributes, a mapping from
 * English attribute keys to AttrType, and nested classes of item type, virtual item ID and subtype
 * codes.
 */
using UnityEngine;

internal class ItemConst
{
    public const int CAN_SELL = 1;
    public const int CANT_SELL = 0;

	public const int CAN_USE = 1;
	public const int CANT_USE = 0;

	/// <summary>
	/// Index 0 is empty and the last entry is "?". The names in between follow the same order as
	/// the keys matched in GetAttrType.
	/// </summary>
	static public readonly string[] ATTR_NAMES_CN = { "",
												"生命",
												"伤害",
												"攻击",
												"防御",
												"护甲",
												"敏捷",
												"暴击",
												"抗暴",
												"暴伤",
												"伤害增加",
												"怒气",
                                                "体力",
                                                "爆炸范围",
                                                "行动值",
                                                "行动值恢复速度",
                                                "?"		};

	/// <summary>
	/// 属性类型
	/// to combat.proto AttrType
	/// </summary>
	static public AttrType GetAttrType(string name_en)
	{
		// Keys must match exactly and are case-sensitive. Any other key, including null, falls to
		// default and returns AttrType.none.
		switch(name_en)
		{
		case "hp":
			return AttrType.hp;
		case "dmg":
			return AttrType.dmg;
		case "atk":
			return AttrType.atk;
		case "def":
			return AttrType.def;
		case "armor":
			return AttrType.armor;
		case "agility":
			return AttrType.agility;
		case "crit":
			return AttrType.crit;
		case "crit_res":
			return AttrType.crit_res;
		case "crit_inc":
			return AttrType.crit_inc;
		case "dmg_inc":
			return AttrType.dmg_inc;
		case "fury":
			return AttrType.fury;
		case "strength":
			return AttrType.strength;
		case "radius":
			return AttrType.radius;
		case "act":
			return AttrType.act;
		case "act_rate":
			return AttrType.act_rate;
		default:
			return AttrType.none;
		}
	}

    public class ID
    {

    }

    public class ItemType
    {
        public const int virtrul = 1;
        public const int equip = 2;
        public const int cloth = 3;
        public const int material = 4;
        public const int skillChip = 5;
        public const int clothChip = 7;
        public const int other = 9;
    }

    public class VitrulItemID
    {
        public const int diamond = 1;
        public const int gold = 3;
        public const int score = 20;
        public const int exp = 5;
        public const int lolly = 6;
        public const int cup = 8;
    }

    public class SubItemType
    {
        public const int weapon = 1;        //武器
        public const int clothWeapon = 4;   //换装武器
        public const int treasureBox = 11;  //宝箱
    }
}
