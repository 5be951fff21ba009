/*
 * Holds a goods ID and count copied from a server goods_info message, and fetches the matching
 * GoodsTemplate on first access. A null lookup is not cached, so it is retried on the next access.
 */
using UnityEngine;

public class GoodsData : BaseData 
{
    private int mGoodsID;
    private int mNum;
    private GoodsTemplate mGoodsTemplate;

    public GoodsTemplate goodsTemplate
    {
        get
        {
            if (mGoodsTemplate == null)
                mGoodsTemplate = TemplateManager.inst.GetTemplate<GoodsTemplate>(mGoodsID);
            return mGoodsTemplate;
        }
    }

    public GoodsData(pb.goods_info goodsInfo)
    {
        mNum = goodsInfo.num;
        mGoodsID = goodsInfo.goods_id;
    }
}
