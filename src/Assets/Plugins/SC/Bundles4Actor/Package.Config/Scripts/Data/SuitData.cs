/*
 * Tracks one clothing suit. It loads the suit template lazily from the suit ID, parses the
 * template's cloth list into a set of configured IDs, and keeps the pieces the player holds, one
 * per part type. UpdatePart and RemovePart maintain that part map. The whole suit counts as owned
 * when the part count equals the configured count. Cost and purchase checks treat the held pieces
 * as ClothGoodsData and compare the suit grade with the player's best stage.
 */
using System;
using System.Collections.Generic;

public class SuitData : BaseData 
{
    /// <summary>
    /// 套装中的物品装备， ConfigClothTotNum 为全配置的数量
    /// 如 数量相等，则为已获得整套
    /// </summary>
    private Dictionary<ClothPartType, ItemData> mParts = new Dictionary<ClothPartType, ItemData>();
    /// <summary>
    /// Filled by configCloths on first read; null means the list has not been parsed yet.
    /// </summary>
    private Dictionary<int, int> mCloths = null;
	private bool isNew
	{
		get
		{
			return mIsNew;
		}
		set
		{
			mIsNew = value;
		}
	}
    public  bool mIsNew = false;
    private int mSuitID = -1;
	private SuitTemplate mSuitTemplate = null;
	/// <summary>
	/// -1 means minScore has not been computed yet.
	/// </summary>
	private int mMinScore = -1;

    public SuitData(int suitID)
    {
        // Reset runs before the ID is assigned, so the ID set here is kept. Reset clears only the
        // suit ID and the parsed cloth set.
        Reset();
        mSuitID = suitID;
    }

    public void Reset()
    {
        mSuitID = -1;
        mCloths = null;
    }

	public SuitTemplate	suitTemplate
	{
		get
		{
            if (mSuitTemplate == null)
            {
				mSuitTemplate = TemplateManager.inst.GetTemplate<SuitTemplate>(mSuitID);
			}
			return mSuitTemplate;
		}
	}

    public int	stage
	{
		get
		{
			if(suitTemplate != null)
			{
				return suitTemplate.grade;
			}

			return 0;
		}
	}

    public List<ItemData> cloths
    {
        get
        {
            if (mParts != null)
                return new List<ItemData>(mParts.Values);
            return new List<ItemData>();
        }
    }

	private Dictionary<int, int> configCloths
	{
		get
		{
			// 配置信息获取
			if (suitTemplate != null && mCloths == null)
			{
				mCloths = new Dictionary<int, int>();
				// The suitTemplate check above has just loaded mSuitTemplate. Entries that fail to
				// parse or equal 0 are skipped, and a repeated ID makes Add throw. For example, a
				// list of 1001, 0, 1002 yields the keys 1001 and 1002. If no template exists,
				// mCloths stays null and ConfigClothTotNum returns 0.
				List<string> strs = TemplateUtil.ParseErlangList(mSuitTemplate.cloths);
				int n = -1;
				for (int i = 0; i < strs.Count; i++)
				if (int.TryParse(strs[i], out n) && n != 0)
				{
					mCloths.Add(n, n);
				}
			}
			return mCloths;
		}
	}

    /// <summary>
    /// 全照配置中的套装数量
    /// </summary>
    public int ConfigClothTotNum
    {
        get
        {
            if (configCloths != null)
                return configCloths.Count;
            return 0;
        }
    }

    /// <summary>
    /// 当前获得的物品装备数量
    /// </summary>
    public int ClothCurNum
    {
        get
        {
            if (mParts != null)
                return mParts.Count;
            return 0;
        }
    }

    /// <summary>
    /// 服饰商品数量
    /// </summary>
    public int ClothGoodsNum
    {
        get
        {
            return ClothCurNum;
        }
    }

    /// <summary>
    /// 服饰名称
    /// </summary>
    public string name
    {
        get
        {
            if (suitTemplate != null)
                return suitTemplate.name;
            return "?";
        }
    }

    /// <summary>
    /// 最低进入当前套装竞技场的分数
    /// </summary>
    public int minScore
    {
        get
        {
            if (mMinScore == -1)
            {
                List<ArenaStageTemplate> stages = TemplateManager.inst.GetTemplateList<ArenaStageTemplate>();
                // Takes the lowest score among arena stages whose stage equals this suit's grade.
                // For example, grade 2 with rows scoring 500 and 300 gives 300. With no match the
                // result is 0, and that value is cached.
                mMinScore = int.MaxValue;
                for (int i = 0; i < stages.Count; i++)
                    if (stages[i].stage == stage)
                        mMinScore = Math.Min(mMinScore, stages[i].score);
                if (mMinScore == int.MaxValue)
                    mMinScore = 0;
            }
            return mMinScore;
        }
    }

    public int iconID
    {
        get
        {
            if (suitTemplate != null)
            {
                List<string> icon = TemplateUtil.ParseErlangList(suitTemplate.icon);
                // The icon list needs at least two entries: the first is for female players and
                // the second for male. Any other sex, or no player, gives -1.
                if (icon.Count >= 2)
                {
                    if (SelfPlayer.inst != null)
                    {
                        if (SelfPlayer.inst.sex == PlayerConst.Sex.Female)
                            return int.Parse(icon[0]);
                        if (SelfPlayer.inst.sex == PlayerConst.Sex.Male)
                            return int.Parse(icon[1]);
                    }
                }
            }
            return -1;
        }
    }

    public bool IsEquiped() 
	{
        // Only the counts are compared, not which IDs are held. Every held piece must also report
        // itself as equipped. With no template and no parts, both counts are 0 and the result is
        // true.
        if (ConfigClothTotNum == ClothCurNum)
        {
            foreach (ItemData item in mParts.Values)
            {
                if (!item.IsEquiped())
                    return false;
            }
            return true;
        }
        return false;
    }

    public List<ItemData> GetNotHaveParts(BagModel bagModel)
    {
        List<ItemData> parts = new List<ItemData>();
        // A held piece is returned when the bag lacks its template ID. The cloths property builds
        // a new list on every access.
        for (int i = 0; i < cloths.Count; i++)
            if (!bagModel.HasItem(cloths[i].templateID))
                parts.Add(cloths[i]);
        return parts;
    }

    public int GetNotHavePartsCost(BagModel bagModel)
    {
        int cost = 0;
        List<ItemData> parts = GetNotHaveParts(bagModel);
        for (int i = 0; i < parts.Count; i++)
            cost += (parts[i] as ClothGoodsData).costNum;
        return cost;
    }

    public void UpdatePart(ItemData itemData) 
	{
		if(itemData != null && itemData.IsCloth())
		{
			// Each part type has one slot, and a new item replaces whatever occupied it. Null and
			// non-cloth items are ignored.
			if(mParts.ContainsKey(itemData.partType))
				mParts[itemData.partType] = itemData;
			else
				mParts.Add(itemData.partType, itemData);

		}
	}
	
	public void RemovePart(ItemData itemData) 
	{		
		if(itemData != null && itemData.IsCloth())
		{
			// The slot is cleared only while it still holds this same item, so removing an older
			// item leaves a newer replacement in place.
			if(mParts.ContainsKey(itemData.partType) && mParts[itemData.partType] == itemData)
				mParts.Remove(itemData.partType);

		}
	}

    /// <summary>
    /// 玩家历史最大积分 是否可开启套装
    /// </summary>
    /// <returns></returns>
    public bool CanBuy()
    {
        // Uses the same rule as ClothGoodsData.CanBuy, but with the suit grade as the required
        // stage.
        if (SelfPlayer.inst != null && SelfPlayer.inst[PlayerInfoType.historyMaxStage] >= stage)
            return true;
        return false;
    }
}
