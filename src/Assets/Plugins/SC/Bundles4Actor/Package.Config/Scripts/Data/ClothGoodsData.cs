/*
 * Wraps one clothing goods entry: it keeps the goods ID, count and suit ID passed in, and loads
 * the goods template by goods ID on first use to derive price and required stage. Price and stage
 * fall back to -1 or 0 when no template is found, and CanBuy compares that stage with the player's
 * best stage.
 */
using UnityEngine;

public class ClothGoodsData : ItemData 
{
    private int	mNum;		// 货币类型物品无此属性
    private GoodsTemplate	mGoodsTemplate;

	private int mSuitID = -1;
	private int mGoodsID = -1;

    /// <summary>
    /// 服装商品构造，未购买时服饰数据只有商品数据和物品id
    /// </summary>
    public ClothGoodsData(int goodsID, int num, int suitID, int templateID):base(templateID) 
	{
        mGoodsID = goodsID;
		mNum = num;
		mSuitID = suitID;
	}

	public override int suitID
	{
		get
		{
			return mSuitID;
		}
	}

	public int goodID
	{
		get
		{
			return mGoodsID;
		}
    }

	public GoodsTemplate goodsTemplate
	{
		get
		{
			if (mGoodsTemplate == null)
				mGoodsTemplate = TemplateManager.inst.GetTemplate<GoodsTemplate>(goodID);
			return mGoodsTemplate;
		}
	}

	public int	costIcon
	{
		get
		{
			if(goodsTemplate != null)
			{
				string config = goodsTemplate.cost;
				string[,] config2V = TemplateUtil.ParseFieldTo2DArray(config);
				// The cost field is parsed into a 2D array. Row 0 column 0 is read as the cost
				// icon and column 1 as the amount. int.Parse throws if either cell is not a
				// number.
				return int.Parse(config2V[0, 0]);
			}
			return -1;
		}
	}

	public int	costNum
	{
		get
		{
			if(goodsTemplate != null)
			{
				string config = goodsTemplate.cost;
				string[,] config2V = TemplateUtil.ParseFieldTo2DArray(config);
				return int.Parse(config2V[0, 1]);
			}
			return 0;
		}
	}

	public int	clothStage
	{
		get
		{
			if(goodsTemplate != null)
			{
				return goodsTemplate.arena_stage;
			}
			
			return 0;
		}
	}
	
	
	public bool	CanBuy()
	{
        // With no SelfPlayer instance, buying is refused. With no template clothStage is 0, so any
        // non-negative best stage passes.
        if (SelfPlayer.inst != null && SelfPlayer.inst[PlayerInfoType.historyMaxStage] >= clothStage)
            return true;
        return false;
    }
}
