/*
 * Wraps one item, built either from a server item record or from a template id alone, and derives
 * its display and rule data from config templates fetched through TemplateManager. The templates
 * chain together: the item template keys the equip template, and the item template id plus the
 * player's sex keys the cloth template, whose avatar id leads on to the dye model and model reuse
 * templates used for colours and model ids. When a link in the chain is missing, most getters fall
 * back to -1, 0, "?", an empty string or white. Changes to the try-on flag and the new-item flag
 * raise events through DispatchEvent. The stage-up and strengthen checks compare config
 * requirements with the player's level, bag counts and virtual currencies, and report the first
 * failure as a reason string.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 物品类型的数据
/// </summary>
public class ItemData : BaseData 
{
	/// <summary>
	/// Event names raised by the tryOn and isNewGet setters, and only when the value actually
	/// changes.
	/// </summary>
	public const string TRY_ON_CHANGE = "TRY_ON_CHANGE";
	public const string IS_NEW_CHANGE = "IS_NEW_CHANGE";
    public  pb.item_info	            netData	;							// 物品网络数据
    private ItemTemplate 				mItemTemplate ;						//   物品配置表
    private EquipTemplate 				mEquipTemplate;	   					//装备配置表	
    private AvatarTemplate				mAvatarTemplate;					//服装模型配置表
    private ClothTemplate				mClothTemplate;						//服装配置表
    /// <summary>
    /// Static, so it is shared by every ItemData; it is built lazily by IsDefaultCloth and cleared
    /// by ResetDefautClothMap.
    /// </summary>
    private static Dictionary<int, bool> mDefaultClothMap;				//默认装备映射
    public ItemTemplate itemTemplate
    {
        // Lazily cached from netData.template_id; an item built with the template-id constructor
        // has this set directly and no netData.
        get
        {
            if (mItemTemplate == null && netData != null && TemplateManager.inst != null)
            {
                mItemTemplate = TemplateManager.inst.GetTemplate<ItemTemplate>(netData.template_id);
            }
            return mItemTemplate;
        }
    }

    private static BagModel mBagModel
    {
        get
        {
            return BagModel.inst;
        }
    }

    public EquipTemplate equipTemplate
    {
        // Fetched again on every read while itemTemplate exists, so the mEquipTemplate field only
        // keeps the last lookup result.
        get
        {
            if (itemTemplate != null && TemplateManager.inst != null)
            {
                mEquipTemplate = TemplateManager.inst.GetTemplate<EquipTemplate>(itemTemplate.template_id);
            }
            return mEquipTemplate;
        }
    }

	private bool mTryOn = false;	// 是否试穿标识

	private ModelReuseTemplate mModelReuseTemplate = null;

    public ItemData(pb.item_info netData)
    {
        this.netData = netData;
    }

    /// <summary>
    /// Leaves netData null, so UID and suitID read -1, num reads 0, and the net-only checks
    /// (IsCanStageUp, IsCanStrength, IsEquiped) return false.
    /// </summary>
    public ItemData(int templateID)
    {
        mItemTemplate = TemplateManager.inst.GetTemplate<ItemTemplate>(templateID);
    }

    /// <summary>
    /// 物品配置ID
    /// </summary>
    public int templateID
    {
        get
        {
            if (itemTemplate != null)
                return itemTemplate.template_id;
            else
                return -1;
        }
    }

	/// <summary>
	/// 套装ID
	/// </summary>
	public virtual int suitID
	{
		get
		{
			if (netData != null && netData.cloth_info != null)
				return netData.cloth_info.suit_id;
			else
				return -1;
		}
	}

    public long UID
    {
        get
        {
            if (netData != null)
                return netData.item_id;
            else
                return -1;
        }
    }

    public int IconID
    {
        get
        {
            if (itemTemplate != null)
                return itemTemplate.icon;
            else
                return -1;
        }
    }

    public int ClothIconID
    {
        get
        {
            if(avatarTemplate != null)
                return avatarTemplate.icon;

            return -1;
        }
    }

    public string ClothDescribe
    {
        get
        {
            if(clothTemplate != null)
                return clothTemplate.description;

            return "?";
        }
    }

    public string EquipBaseAttrConfig
    {
        get
        {
            if (equipTemplate != null)
                return equipTemplate.basic_attr;

            return "[]";
        }
    }

    /// <summary>
    /// Stage goes in front and strength goes after; for example, stage 2, name "Sword" and strength
    /// 5 give "2阶Sword+5", and zero values are left out.
    /// </summary>
    public string fullName
    {
        get
        {
            string s = "?";
            if (itemTemplate != null)
                s = itemTemplate.name;
            if (stage > 0)
                s = stage + "阶" + s;
            if (strengthLevel > 0)
                s = s + "+" + strengthLevel;
            return s;
        }
    }

	// 服饰名称优于物品名称
	public string name
	{
		// Returns the cloth template name straight away when one exists, so for clothing the plain
		// item name never appears.
		get
		{
			string s = "?";
			if (clothTemplate != null)
                return clothTemplate.name;

			if (itemTemplate != null)
				s = itemTemplate.name;

			return s;
		}
	}

	public string	clothName
	{
		get
		{
			string s = "?";

			if (clothTemplate != null)
				s = clothTemplate.name;
			
			return s;
		}
	}
	
    public int strengthLevel
    {
        // Takes the larger of the config base value and the server value, never below 0; for
        // example, base_strengthen 3 and a server level of 1 give 3.
        get
        {
			int lv = 0;
			if (equipTemplate != null)
			    lv = Mathf.Max(lv, equipTemplate.base_strengthen);

            if (netData != null)
                lv = Mathf.Max(lv, netData.strength_level);

            return lv;
        }
    }

    public int stage
    {
        // Uses the same max rule as strengthLevel: the larger of base_quality and netData.stage,
        // floored at 0.
        get
        {
            int lv = 0;
			if (equipTemplate != null)
		        lv = Mathf.Max(lv, equipTemplate.base_quality);

			if (netData != null)
                lv = Mathf.Max(lv, netData.stage);
			
            return lv;
        }
    }

    public int num
    {
        get
        {
            int n = 0;
            if (netData != null)
                return  netData.amount;
            return n;
        }
    }

	/// <summary>
	/// 是否试穿
	/// </summary>
	/// <value><c>true</c> if try on; otherwise, <c>false</c>.</value>
	public bool tryOn
	{
		get
		{
			return mTryOn;
		}
		// Raises TRY_ON_CHANGE only on a real change, so setting the same value twice fires no
		// event.
		set
		{
			if(mTryOn != value)
			{
				mTryOn = value;
				DispatchEvent(new CustomEvent(TRY_ON_CHANGE, null));
			}
		}
	}

	/// <summary>
	/// 是否为新获得
	/// </summary>
	/// <value><c>true</c> if is new get; otherwise, <c>false</c>.</value>
	public bool isNewGet
	{
		get
		{
			if(netData == null)
				return false;

			return netData.is_new_get;
		}
		// Writes straight into netData; without netData the set is ignored and no event fires.
		set
		{
			if(netData != null)
			{
				if(netData.is_new_get != value)
				{
					netData.is_new_get = value;
					DispatchEvent(new CustomEvent(IS_NEW_CHANGE, null));
				}
			}
		}
	}

	public string obtainment
	{
		get
		{
			if(itemTemplate != null)
				return itemTemplate.obtainment;

			return "";
		}
	}

	public string use_pars
	{
		get
		{
			if(itemTemplate != null)
				return itemTemplate.use_pars;

			return "";
		}
	}

	/// <summary>
	/// 默认染色值
	/// </summary>
	/// <value>The default color.</value>
	public Color defaultColor
	{
		// Reads the first entry of the reuse template's default_color list, which must hold at
		// least three numbers on a 0-255 scale; for example, 255, 128 and 0 become 1.0, about
		// 0.502 and 0.0. Any missing piece gives white.
		get
		{
			if(modelReuseTemplate != null)
			{
				List<string>	defaultColorTree	= TemplateUtil.ParseErlangList(modelReuseTemplate.default_color);
				if(defaultColorTree.Count >= 1)
				{
					List<string> colorList = TemplateUtil.ParseErlangList(defaultColorTree[0]);
					if(colorList.Count >= 3)
						return new Color(float.Parse(colorList[0]) / 255.0f
						                 , float.Parse(colorList[1]) / 255.0f
						                 , float.Parse(colorList[2]) / 255.0f);
				}
			}
			
			return new Color(1.0f, 1.0f, 1.0f);
		}
	}

	public int clothColorID
	{
		get
		{
			if(netData != null && 
			    netData.cloth_info != null)
			{
				return netData.cloth_info.color;
			}

			return 0;
		}
	}

	/// <summary>
	/// 当前染色值
	/// </summary>
	/// <value>The color of the current.</value>
	public Color clothColor
	{
		// A colour id of 0 means the cloth is not dyed; both that case and an unknown dye template
		// fall back to defaultColor.
		get
		{
			if(clothColorID != 0)
			{
				DyeColorsTemplate	colorTemplate	= TemplateManager.inst.GetTemplate<DyeColorsTemplate>(clothColorID);
				if(colorTemplate != null)
				{
					List<string>	colorTree	= TemplateUtil.ParseErlangList(colorTemplate.color);
					if(colorTree.Count >= 3)
						return new Color(float.Parse(colorTree[0]) / 255.0f
						                 , float.Parse(colorTree[1]) / 255.0f
						                 , float.Parse(colorTree[2]) / 255.0f);
				}
			}

			return defaultColor;
		}
	}

	public ModelReuseTemplate modelReuseTemplate
	{
		get
		{
			// Only a non-null result is cached, so a missing template is looked up again on the
			// next read.
			if(mModelReuseTemplate == null)
			{
				if(dyeModelID != 0)
					mModelReuseTemplate = TemplateManager.inst.GetTemplate<ModelReuseTemplate>(dyeModelID);
			}
			return mModelReuseTemplate;
		}
	}

	public AvatarTemplate avatarTemplate
	{
		get
		{
			// Cached once found; a cloth whose avatar_id has no template logs an error on every
			// read, because the null is not cached.
			if(mAvatarTemplate == null)
			{
				if(clothTemplate != null)
				{
					mAvatarTemplate = TemplateManager.inst.GetTemplate<AvatarTemplate>(clothTemplate.avatar_id);

					if(mAvatarTemplate == null)
					{
						DebugUtil.LogError("qtx cloth_" + clothTemplate.template_id
						               + ": cant find avatar_id " + clothTemplate.avatar_id);
					}
				}
			}
			return mAvatarTemplate;
		}
	}

	public ClothTemplate clothTemplate
	{
		get
		{
			if(mClothTemplate == null)
			{
				// The key is the item template id, an underscore and the player's sex id, for
				// example "1001_2"; if SelfPlayer is not ready yet, nothing is cached and a later
				// read tries again.
				if(SelfPlayer.inst != null)
				{
					int sex	= 0;
					sex		= SelfPlayer.inst.sexID;
					
					mClothTemplate = TemplateManager.inst.GetTemplate<ClothTemplate>(itemTemplate.template_id
					                                                                 +"_"+sex);
				}
			}

			return mClothTemplate;
		}
	}

	public ClothPartType partType
	{
		get
		{
			// A missing item template maps to Hair; otherwise the sub-category id is cast
			// directly, so the enum values must match the config sub-category ids.
			if(itemTemplate == null)
				return ClothPartType.Hair;

			// 武器分类
			return (ClothPartType)itemTemplate.sub_category_id;
		}
	}

	public AvatarPartsType avatarPartType
	{
		get
		{
			// Depends on AvatarPartsType using the same numeric values as ClothPartType.
			return (AvatarPartsType)partType;
		}
	}

	public int	metaModelID
	{
		get
		{
			// Unlike clothTemplate, this uses sex 0 when SelfPlayer is missing and still caches
			// the result, which clothTemplate will then reuse.
			int sexID = 0;
			if(SelfPlayer.inst != null)
				sexID = SelfPlayer.inst.sexID;

			if(mClothTemplate == null)
				mClothTemplate = TemplateManager.inst.GetTemplate<ClothTemplate>(itemTemplate.template_id+"_"+sexID);

			if(mClothTemplate != null)
				return mClothTemplate.avatar_id;
			
			return 0;

		}
	}

	public int	dyeModelID
	{
		get
		{
			// Chains metaModelID (the cloth's avatar id) into DyeModelTemplate; 0 means the item
			// has no dye model.
			DyeModelTemplate dyeModelTemplate = TemplateManager.inst.GetTemplate<DyeModelTemplate>(metaModelID);
			if(dyeModelTemplate != null)
				return dyeModelTemplate.dye_model_id;

			return 0;
		}
	}

	public int modelID
	{
		get
		{
			// Dyed clothes, where the colour id is non-zero, use the dye model; all others use the
			// base avatar model.
			if(netData != null && 
			    netData.cloth_info != null && 
			    netData.cloth_info.color != 0)
				return dyeModelID;
			else
				return metaModelID;
		}
	}

    public SkillTemplate skillTemplate
    {
        get
        {
            if (itemTemplate != null)
            {
                EquipTemplate equip = TemplateManager.inst.GetTemplate<EquipTemplate>(itemTemplate.template_id);
                if (equip != null)
                    return TemplateManager.inst.GetTemplate<SkillTemplate>(equip.power_skill);
            }

            return null;
        }
    }

	public SuitTemplate	suitTemplate
	{
		get
		{
			// A net-less item gives suitID -1, so the lookup uses -1 as its key.
			SuitTemplate suitTemplate = TemplateManager.inst.GetTemplate<SuitTemplate>(suitID);
			
			return suitTemplate;
		}
	}

    public int subType
    {
        get
        {
            if (itemTemplate != null)
                return itemTemplate.sub_category_id;
            return -1;
        }
    }

    public int type
    {
        get
        {
            if (itemTemplate != null)
                return itemTemplate.category_id;
            return -1;
        }
    }


	//*******************************action 

	public Dictionary<AttrType, int> GetAttrs()
	{
		// Base attributes are added first; a duplicated attr id inside base_attr would make
		// Dictionary.Add throw.
		Dictionary<AttrType, int>	attrs = new Dictionary<AttrType, int>();
		if (netData != null && netData.equip_info != null)
		{
			List<pb.equip_attr> attrTemp = netData.equip_info.base_attr;
			if (attrTemp != null)
			{
				for (int i = 0; i < attrTemp.Count; i++)
					attrs.Add((AttrType)attrTemp[i].attr, attrTemp[i].attr_val);
			}
			
			attrTemp = netData.equip_info.extra_attr;
			if (attrTemp != null)
			{
				// Extra values only add onto attributes already present from base_attr; for
				// example, base {Atk:10} plus extra {Atk:5, Def:3} gives {Atk:15}, and Def is
				// dropped.
				for (int i = 0; i < attrTemp.Count; i++)
					if (attrs.ContainsKey((AttrType)attrTemp[i].attr))
					attrs[(AttrType)attrTemp[i].attr] = attrs[(AttrType)attrTemp[i].attr] + attrTemp[i].attr_val;
			}
		}
		return attrs;
	}
    
    public bool IsCanStageUp()
    {
        string reason = "";
        return IsCanStageUp(ref reason);

    }

    /// <summary>
    /// The checks run in order (max stage, player level, required strength, materials), and reason
    /// holds the first failure; a null netData returns false and leaves reason untouched.
    /// </summary>
    public bool IsCanStageUp(ref string reason)
    {
        if (netData == null)
            return false;

        EquipTemplate eq = TemplateManager.inst.GetTemplate<EquipTemplate>(templateID);
        if (netData.stage >= eq.max_quality)
        {
            reason = "装备已达最高品阶";
            return false;
        }
        // The next stage's requirements are keyed as templateID_nextStage, for example "1001_3" at
        // stage 2; if no such config exists, every later check is skipped and the method returns
        // true.
        EquipQualityTemplate quality = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(templateID + "_" + (netData.stage + 1));
        if (quality != null)
        {
            if ((int)SelfPlayer.inst[PlayerInfoType.Level] < quality.need_level)
            {
                reason = "进阶需要玩家达到" + quality.need_level + "级";
                return false;
            }
            if (netData.strength_level < quality.need_strengthen_lv)
            {
                reason = "装备强化等级+" + quality.need_strengthen_lv + "后才能进阶";
                return false;
            }
            Dictionary<int, int> m = ItemUtil.GetMaterials(quality.cost);

            foreach (int tid in m.Keys)
            {
                ItemTemplate itemTemplat = TemplateManager.inst.GetTemplate<ItemTemplate>(tid);
                if (itemTemplat == null || SelfPlayer.inst == null || mBagModel == null)
                {
                    reason = "数据初始化中";
                    return false;
                }
                int curNum = 0;
                // Virtual-category materials such as currencies are read from player info by
                // casting the template id to PlayerInfoType, and real items are counted in the
                // bag.
                if (itemTemplat.category_id == ItemConst.ItemType.virtrul && mBagModel != null)
                {
                    curNum = (int)SelfPlayer.inst[(PlayerInfoType)tid];
                }
                else
                    curNum = mBagModel.GetNumByTID(tid);
                if (curNum < m[tid])
                {
                    reason = itemTemplat.name + "不足";
                    return false;
                }
            }
        }
        return true;
    }

    public bool IsCanStrength()
    {
        string reason = "";
        return IsCanStrength(ref reason);
    }

    public bool IsCanStrength(ref string reason)
    {
        if (netData == null)
            return false;
        // The current stage's config supplies the strengthen cap for this stage; if it is missing,
        // an error is logged and the method returns false.
        EquipQualityTemplate stageTempl = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(templateID + "_" + netData.stage);
        if (stageTempl == null)
        {
            Debug.LogError("qtx IsCanStrength config can not find:  EquipQualityTemplate " + templateID + "_" + netData.stage);
            return false;
        }
        
        if (netData.strength_level >= stageTempl.strengthen_up)
        {
            reason = "已达此等阶强化上限";
            return false;
        }
        // The next step's cost is keyed as templateID_stage_nextLevel, for example "1001_2_5" at
        // stage 2 and level 4; a missing entry means no material check, and the method returns
        // true.
        EquipStrengthenTemplate strengthen = TemplateManager.inst.GetTemplate<EquipStrengthenTemplate>(templateID + "_" + netData.stage + "_" + (netData.strength_level + 1));
        if (strengthen != null)
        {
            Dictionary<int, int> m = ItemUtil.GetMaterials(strengthen.strengthen_cost);

            foreach (int tid in m.Keys)
            {
                ItemTemplate itemTemplat = TemplateManager.inst.GetTemplate<ItemTemplate>(tid);
                if (itemTemplat == null || SelfPlayer.inst == null || mBagModel == null)
                {
                    reason = "数据初始化中";
                    return false;
                }
                int curNum = 0;
                if (itemTemplat.category_id == ItemConst.ItemType.virtrul && mBagModel != null)
                {
                    curNum = (int)SelfPlayer.inst[(PlayerInfoType)tid];
                }
                else
                    curNum = mBagModel.GetNumByTID(tid);
                if (curNum < m[tid])
                {
                    reason = itemTemplat.name + "不足";
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Called from ItemModel's Init, so the default cloth set is rebuilt for the current player on
    /// the next IsDefaultCloth call.
    /// </summary>
    public static void ResetDefautClothMap()
    {
        mDefaultClothMap = null;
    }

    public bool IsDefaultCloth()
    {
        if (!IsCloth())
            return false;

        // Built once from the CareerTemplate keyed by the player's sex id, with dress ids of 0
        // skipped; while SelfPlayer is absent the map stays null and every call returns false.
        if (mDefaultClothMap == null)
        {
            if (SelfPlayer.inst != null)
            {
                mDefaultClothMap = new Dictionary<int, bool>();
                CareerTemplate temp = TemplateManager.inst.GetTemplate<CareerTemplate>(SelfPlayer.inst.sexID);		// sex id 就是职业尸id
                if (temp != null)
                {
                    List<string> tid = TemplateUtil.ParseErlangList(temp.dress);

                    for (int i = 0; i < tid.Count; i++)
                    {
                        if (int.Parse(tid[i]) == 0)
                            continue;
                        mDefaultClothMap.Add(int.Parse(tid[i]), true);
                    }
                }
            }
        }
        if (null != itemTemplate && mDefaultClothMap != null)
        {
            if (itemTemplate.template_id != 0 && mDefaultClothMap.ContainsKey(itemTemplate.template_id))
                return true;
        }
        return false;
    }

    public bool IsDefaultWeapon()
    {
        // IsDefaultCloth already requires IsCloth, and weapons count as clothes, so this comes
        // down to a default-dress entry that is also a weapon.
        return IsDefaultCloth() && IsWeapon();
    }


    public bool IsEquiped()
    {
        return netData != null && netData.is_equip;
    }

    public bool IsEquipMent()
    {
        // Weapons are cloth-category items, so they are matched here separately from the equip
        // category.
        if (null != itemTemplate)
        {
            if (IsWeapon())
                return true;
            if (itemTemplate.category_id == ItemConst.ItemType.equip)
                return true;
        }
        return false;
    }

    public bool IsWeapon()
    {
        if (null != itemTemplate)
        {
            //武器
            if (itemTemplate.category_id == ItemConst.ItemType.cloth && itemTemplate.sub_category_id == ItemConst.SubItemType.clothWeapon)
                return true;
        }
        return false;
    }

    public bool IsCloth()
    {
        if (null != itemTemplate)
        {
            if (IsWeapon())
                return true;
            if (itemTemplate.category_id == ItemConst.ItemType.cloth)
                return true;
        }
        return false;
    }
    public bool IsTreasureBox()
    {

        if (null != itemTemplate)
        {
            if (type == ItemConst.ItemType.virtrul && subType == ItemConst.SubItemType.treasureBox)
                return true;
        }
        
        return false;
    }

    /// <summary>
    /// 是否为网络物品
    /// </summary>
    public bool isNetItem()
    {
        return netData != null;
    }

	/// <summary>
	/// Only true for a server item whose amount is 0; a template-only item returns false even
	/// though num reports 0 for it.
	/// </summary>
	public virtual bool IsNumZero()
	{
		if(netData != null && netData.amount == 0)
			return true;
		else
			return false;
	}
}
