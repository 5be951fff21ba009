/*
 * Holds the numeric codes the client uses to describe goods: message codes, goods type and
 * sub-type codes, the operation codes an item can offer, template ids for virtual currencies and
 * specific items, and the 0/1 values of item property flags. Sub-type values repeat across groups
 * (5 is both the enchant material and the character attack medicine), so a sub-type means
 * something only together with its goods type. The only shared state is two lazily created
 * dictionaries: one maps virtual goods ids to PlayerInfoType and starts empty, the other maps
 * goods types 2 to 9 to display names.
 */
using UnityEngine;
using System.Collections.Generic;


public class GoodsConst
{
	public const int PB_GOODS_DAILY_USE = 12201;
    public const int PB_REQUEST_GOODS_INFO  = 12009;
    public const int PB_CALCULATE_DIAMOND_REPLACE = 12011;
    public const int PB_CALCULATE_GOLD_REPLACE = 12012;

    /// <summary>
    /// A float factor below one: a value of 200 multiplied by it gives 190, and a value of 1 gives
    /// 0.95, so a caller that needs a whole amount has to round the result.
    /// </summary>
    public const float SELL_PRICE_RATE = 0.95f;

    /// <summary>
    /// Type 1 is declared apart from the other goods types, which run from 2 to 13 further down;
    /// keep all of them distinct when adding a type.
    /// </summary>
    public const int GOODS_TYPE_VIRTUAL = 1;

    /// <summary>
    /// Backing field for VIRTUAL_GOODS_TO_TYPE; it stays null until the property is first read.
    /// </summary>
    private static Dictionary<int, PlayerInfoType> _VIRTUAL_GOODS_TO_TYPE = null;

    /// <summary>
    /// Returns one shared dictionary. The first read creates it empty and nothing here fills it, so
    /// any mapping a caller sees comes from entries added to this same instance elsewhere.
    /// </summary>
    public static Dictionary<int, PlayerInfoType> VIRTUAL_GOODS_TO_TYPE
    {
        get 
        {
            if (_VIRTUAL_GOODS_TO_TYPE == null)
            {
                _VIRTUAL_GOODS_TO_TYPE = new Dictionary<int, PlayerInfoType>();    
            }

            return _VIRTUAL_GOODS_TO_TYPE;
        }
        
    }

    public const int GOODS_TYPE_EQUIP = 2;
    public const int GOODS_TYPE_COOKING = 3;
    public const int GOODS_TYPE_ANTIQUE = 4;
    public const int GOODS_TYPE_TREASURE_MAP = 5;
	public const int GOODS_TYPE_EQUIP_MATERIAL = 6;
    public const int GOODS_TYPE_SKILL_BOOK = 7;
    public const int GOODS_TYPE_GIFT = 8;
    public const int GOODS_TYPE_OTHERS = 9;
    public const int GOODS_TYPE_GEM = 10;
    public const int GOODS_TYPE_FESTIVAL = 11;
    public const int GOODS_TYPE_ATTR_MEDICINE = 12;
    public const int GOODS_TYPE_MERGE_SERVER = 13;


    //附魔材料 = 5
    public const int GOODS_SUB_TYPE_ENCHANT = 5;
    //融魂材料 = 7
    public const int GOODS_SUB_TYPE_EQUIP_SOUL = 7;
    //坐骑激情随机属性丹, 在背包中可以被使用
    public const int GOODS_SUB_TYPE_MOUNT_FURY = 3;
    //角色防御随机属性丹, 在背包中可以被使用
    public const int GOODS_SUB_TYPE_CHARACTER_DEF = 4;
    //角色攻击随机属性丹, 在背包中可以被使用
    public const int GOODS_SUB_TYPE_CHARACTER_ATTACK = 5;

    //玩家经验丹, 在背包中可以被使用
    public const int GOODS_SUB_TYPE_PLAYER_EXP = 1;

    //坐骑经验丹, 在背包中可以被使用
    public const int GOODS_SUB_TYPE_MOUNT_EXP = 2;
	
	//修炼秘籍, 在背包中可以被使用
    public const int GOODS_SUB_TYPE_TRAIN_BOOK = 3;

    //帮会技能功法书, 在背包中可以被使用
    public const int GOODS_SUB_TYPE_GUILD_SECRET_BOOK = 4;
		
	//增加背包格子, 在背包中可以被使用
    public const int GOODS_SUB_TYPE_BAG_PACK = 6;
	//成长技能功法书, 在背包里可以被使用
    public const int GOODS_SUB_TYPE_DRIVE_BOOK = 7;
	//角色属性重置丹
    public const int GOODS_SUB_TYPE_ROLE_RESET_ATTR = 8;
	//坐骑蛋
    public const int GOODS_SUB_TYPE_MOUNT_EGG = 15;
	//通缉令
	public const int GOODS_SUB_TYPE_WANTED = 18;
	//坐骑重置丹
	public const int GOODS_SUB_TYPE_MOUNT_RESET_MEDICINE = 20;
	//红包
	public const int GOODS_SUB_TYPE_RED_PACKET = 22;
	//宠物
	public const int GOODS_SUB_TYPE_EXPLORER = 23;
    //改名卡
    public const int GOODS_SUB_TYPE_CHANGE_NAME_CARD = 24;
    //帮名卡
    public const int GOODS_SUB_TYPE_CHANGE_GUILD_NAME_CARD = 26;
    //研习
    public const int GOODS_SUB_TYPE_STUDY_FORMATION = 27;
    //大礼包
    public const int GOODS_SUB_TYPE_GIFT = 80;

    //年糕
    public const int GOODS_SUB_TYPE_RICE_CAKE = 1;
    /// <summary>
    /// These sub-types reuse the values 1 to 3, which also belong to RICE_CAKE, PLAYER_EXP and the
    /// cooking sub-types, so a sub-type test must be paired with a check of the goods type.
    /// </summary>
    public const int GOODS_SUB_TYPE_SPRING_FESTIVAL_COUPLETS = 1;
    public const int GOODS_SUB_TYPE_FIRECRACKER = 2;
    public const int GOODS_SUB_TYPE_EXP_TREASURE = 3;

    //大餐香辣
    public const int GOODS_SUB_TYPE_COOKING_SATURATION = 1;
    //大餐飙速
    public const int GOODS_SUB_TYPE_COOKING_MOUNTS_LIFE = 2;
    //大餐狂暴
    public const int GOODS_SUB_TYPE_COOKING_INITIAL_FURY = 3;
    //临时装备
    public const int GOODS_SUB_TYPE_COOKING_TEMP_ATTR = 4;


    /////////////////////////////////////////////////////////////////////////////////

    //使用次数无限, 这是一个不正常的情况, 后端检查问题.
    public const int GOODS_HAS_NO_USE_TIMES = 0;

    //可执行操作

    //使用
    public const int GOODS_EXCUTE_TYPE_USE = 1;
    //装备
    public const int GOODS_EXCUTE_TYPE_EQUIP = 2;
    //镶嵌
    public const int GOODS_EXCUTE_TYPE_INLAY = 3;
    //脱离
    public const int GOODS_EXCUTE_TYPE_GET_OFF = 4;
    //卸下
    public const int GOODS_EXCUTE_TYPE_TAKE_DOWN = 5;
    //修理
    public const int GOODS_EXCUTE_TYPE_FIX = 6;
    //出售铜钱
    public const int GOODS_EXCUTE_TYPE_SELL_COPPER_COIN = 7;
    //出售银两
    public const int GOODS_EXCUTE_TYPE_SELL_SILVER_COIN = 8;
    //摆摊
    public const int GOODS_EXCUTE_TYPE_STALL = 9;
    //放入仓库
    public const int GOODS_EXCUTE_TYPE_TO_STORAGE = 10;
    //更多 更多物品会增加更多按钮 带此图标的物品会弹出TIP 点击更多进入物品信息界面
    public const int GOODS_EXCUTE_TYPE_MORE = 13;
    
    /// <summary>
    /// The operation codes run from 1 to 13 without gaps, but 11 and 12 are declared after 13, so
    /// read the whole block before choosing a new value.
    /// </summary>
    public const int GOODS_EXCUTE_TYPE_TO_BAG = 11;
    public const int GOODS_EXCUTE_TYPE_TO_GET = 12;
    //////////////////////////////////////////////////////////////////////////////////


    //物品info表	 miscType
    //藏宝图
    public const int GOODS_INFO_MISC_TYPE_TREASURE_MAP = 1;
    /// <summary>
    /// Only misc types 1 and 4 are named here.
    /// </summary>
    public const int GOODS_INFO_MISC_TYPE_EXP_TREASURE = 4;

    //发包时候的使用物品类型 itemId or templateId
    public const int GOODS_USE_TYPE_ITEM_ID = 1;
    public const int GOODS_USE_TYPE_TEMPLATE_ID = 2;     

	//虚拟物品类型.
	public const int GOODS_TEMPLATE_ID_DIAMOND_COIN = 1;
	/// <summary>
	/// The virtual template ids are declared out of numeric order, and 2, 14, 15, 16, 18 and 19 are
	/// not used by any constant here, so check the whole list before adding one.
	/// </summary>
	public const int GOODS_TEMPLATE_ID_GOLD_COIN = 3;
	public const int GOODS_TEMPLATE_ID_SCORE = 4;
	public const int GOODS_TEMPLATE_ID_ROLE_EXP = 5;
    public const int GOODS_TEMPLATE_ID_LOLLY = 6;
    public const int GOODS_TEMPLATE_ID_ACHIVE = 7;
    public const int GOODS_TEMPLATE_ID_CUP = 8;
    public const int GOODS_TEMPLATE_ID_PARTY_CONTRIBUTION = 12;
    public const int GOODS_TEMPLATE_ID_VIGOUR = 10;// 体力
    public const int GOODS_TEMPLATE_ID_PARTY_MONEY = 11;
	public const int GOODS_TEMPLATE_ID_GLORY_CHIP = 17;
    public const int GOODS_TEMPLATE_ID_CULTIVATE_EXP = 9;
    public const int GOODS_TEMPLATE_ID_ARENA_SCORE = 13;
    public const int GOODS_TEMPLATE_ID_STAR = 21;
    public const int GOODS_TEMPLATE_ID_CHIVALRY = 22;
    public const int GOODS_TEMPLATE_ID_CLASH_SCORE = 23;
    public const int GOODS_TEMPLATE_ID_GUILD_SCORE = 24;
    public const int GOODS_TEMPLATE_ID_HOLY_TREE_ESSENCE = 20;

    /// <summary>
    /// Item template ids such as these gift boxes have six digits and do not overlap the small
    /// virtual ids above.
    /// </summary>
    public const int GOODS_TEMPLATE_ID_SILVER_GIFT = 980004;
    public const int GOODS_TEMPLATE_ID_GOLD_GIFT = 980005;

    //藏宝图.
    public const int GOODS_TEMPLATE_ID_TREASURE_MAP = 501001;
    public const int GOODS_TEMPLATE_ID_CHANGE_NAME_CARD = 920001;
    
    //坐骑装备：项链id
    public const int GOODS_TEMPLATE_ID_MOUNT_EQUIP_NECKLACE = 211001;
    //坐骑装备：护符id
    public const int GOODS_TEMPLATE_ID_MOUNT_EQUIP_TALIS = 212001;
    //坐骑装备：护甲id
    public const int GOODS_TEMPLATE_ID_MOUNT_EQUIP_ARMOR = 213001;

    //坐骑副象重置一级id
    public const int GOODS_TEMPLATE_ID_MOUNT_EQUIP_RESET_ONE = 220001;
    //坐骑副象重置二级id
    public const int GOODS_TEMPLATE_ID_MOUNT_EQUIP_RESET_TWO = 220002;
    //坐骑副象重置三级id
    public const int GOODS_TEMPLATE_ID_MOUNT_EQUIP_RESET_THREE = 220003;


    //物品canUse可用性类型  物品是否可用
    public const int GOODS_CAN_NOT_USE = 0;
    /// <summary>
    /// Most flag pairs below use 0 for no and 1 for yes; canGive is the exception.
    /// </summary>
    public const int GOODS_CAN_USE = 1;
    
    //canUseRightNow

    public const int GOODS_CAN_NOT_USE_RIGHT_NOW = 0;
    public const int GOODS_USE_RIGHT_NOW = 1;

    //IsBinding
    //物品绑定与否

    public const int GOODS_IS_NOT_BINDING = 0;
    public const int GOODS_IS_BINDING = 1;

    //canSell是否可以出售物品

    public const int GOODS_CAN_NOT_SELL = 0;
    public const int GOODS_CAN_SELL = 1;
    
    //canPack是否可以装包
    public const int GOODS_CAN_NOT_PACK = 0;
    public const int GOODS_CAN_PACK = 1;

    
	//canGive是否可以给别人,如果不可以设置-1,如果可以设置0或1
    public const int GOODS_CAN_NOT_GIVE = -1;
    /// <summary>
    /// The comment above says both 0 and 1 allow giving, so a test against GOODS_CAN_GIVE alone
    /// misses 1; comparing against GOODS_CAN_NOT_GIVE covers both.
    /// </summary>
    public const int GOODS_CAN_GIVE = 0;

    
    //canSellBatch是否可以批量出售
    public const int GOODS_CAN_NOT_SELL_BATCH = 0;
    public const int GOODS_CAN_SELL_BATCH = 1;

    //canUseBatch可用批量
    public const int GOODS_CAN_NOT_USE_BATCH = 0;
    public const int GOODS_CAN_USE_BATCH = 1;

    //canUseInStorage仓库能不能使用
    public const int GOODS_CAN_NOT_USE_IN_STORAGE = 0;
    public const int GOODS_CAN_USE_IN_STORAGE = 1;


    //摆摊交易类型.
    public const int GOODS_TRADE_TYPE_NO = 0; //关闭摆摊,和市场
    public const int GOODS_TRADE_TYPE_MARKET = 1; //市场交易
    public const int GOODS_TRADE_TYPE_STALL = 2; //摆摊交易


    //穿戴看是否能穿的属性配置  --------------------

    ///性别需求	0 - 女;1 - 男;2 - 双性

    //服装的时候:2为全性别  0为女  1为男
    public const int GOODS_NEED_SEX_ALL = 2;
    /// <summary>
    /// The values 0 and 1 match PlayerConst.Sex.Female and Male, and 2 sits outside that enum to
    /// mean either sex.
    /// </summary>
    public const int GOODS_NEED_SEX_FEMAIL = 0;
    public const int GOODS_NEED_SEX_MAIL = 1;

    /// 0 - 通用
    //1 - 战士
    //2 - 猎人
    //3 - 牧师  职业需要
    //服装的时候:1为战士 2为猎人 3是牧师 0 为全职业通用
    public const int GOODS_NEED_CAREER_ALL = 0;
    /// <summary>
    /// 0 means every career rather than a career of its own, and ResConst has role_career_1 to 3
    /// but no role_career_0 entry.
    /// </summary>
    public const int GOODS_NEED_CAREER_WARRIOR = 1;
    public const int GOODS_NEED_CAREER_HUNTER = 2;
    public const int GOODS_NEED_CAREER_PRIEST = 3;

    //物品使用提示
    public const int GOODS_USE_TIPS_NO = 0;     //没提示
    public const int GOODS_USE_TIPS_EQUIP = 1;  //装备提示
    public const int GOODS_USE_TIPS_OTHER_GOODS = 2;    //其他物品提示


    //掉落等级对应的常用表格.
    public const int DROPS_LEVEL_TYPE_PLAYER = 0; //对应玩家角色的等级.
    public const int DROPS_LEVEL_TYPE_WORLD = 1; //对应世界地图的当前等级.


    public const int GOODS_CONTINUOUS_USE_TIMES_TIPS = 2;                 //大量使用提示时使用
    private static Dictionary<int, string> _GOODS_TYPE_NAME = null;

    /// <summary>
    /// Built once on the first read and shared afterward. It names types 2 to 9 only, so indexing
    /// it with GOODS_TYPE_VIRTUAL, GOODS_TYPE_GEM (10) or any later type throws
    /// KeyNotFoundException; TryGetValue avoids that.
    /// </summary>
    public static Dictionary<int, string> GOODS_TYPE_NAME
    {
        get
        {
            if (_GOODS_TYPE_NAME == null)
            {
                // The field is assigned before the Add calls and every key is distinct; adding a
                // duplicate type here would throw ArgumentException on the first read.
                _GOODS_TYPE_NAME = new Dictionary<int, string>();
                _GOODS_TYPE_NAME.Add(GOODS_TYPE_EQUIP, "装备");
                _GOODS_TYPE_NAME.Add(GOODS_TYPE_COOKING, "烹饪");
                _GOODS_TYPE_NAME.Add(GOODS_TYPE_ANTIQUE, "古董");
                _GOODS_TYPE_NAME.Add(GOODS_TYPE_TREASURE_MAP, "藏宝图");
                _GOODS_TYPE_NAME.Add(GOODS_TYPE_EQUIP_MATERIAL, "装备材料");
                _GOODS_TYPE_NAME.Add(GOODS_TYPE_SKILL_BOOK, "技能书");
                _GOODS_TYPE_NAME.Add(GOODS_TYPE_GIFT, "礼物");
                _GOODS_TYPE_NAME.Add(GOODS_TYPE_OTHERS, "其他道具");
            }

            return _GOODS_TYPE_NAME;
        }
    }

}
