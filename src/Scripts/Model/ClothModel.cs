/*
 * Keeps the client-side clothing shop and wardrobe data, and names the events its views exchange.
 * ClothModel owns one ClothShop, which the constructor and Reset replace with an empty one.
 * UpdateShopItems turns a server shop message into goods data and replaces either the shop's cloth
 * list or its suit list, chosen by shop id, then dispatches EVENT_CLOTH_UPDATE_GOODS. ClothShop
 * matches cloths by goods id and groups suit goods by suit id. ClothWardrobe applies item changes
 * by UID, removes items whose count is zero, and drops a suit once it has no parts left.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothModel : EventDispatcher, Interface.Base.IModel
{
    public const string EVENT_CLOSE_CLOTH_VIEW = "EVENT_CLOSE_CLOTH_VIEW";//关闭霓裳坊界面

    public const string EVENT_OPEN_CLOTH_VIEW = "EVENT_OPEN_CLOTH_VIEW";// 打开霓裳坊界面

    public const string EVENT_OPEN_CLOTH_SUIT_SIMPLE_PANEL = "EVENT_OPEN_CLOTH_SUIT_SIMPLE_PANEL";//打开套装简淡

    public const string EVENT_CLOTH_SELECT_PANEL = "EVENT_CLOTH_SELECT_PANEL";//点击装备
    public const string EVENT_CLOTH_SELECT_PART = "EVENT_CLOTH_SELECT_PART";

    public const string EVENT_CLOTH_CLICK_CLOTH = "EVENT_CLOTH_CLICK_CLOTH";//衣橱点击装备
    public const string EVENT_CLOTH_CLICK_SUIT = "EVENT_CLOTH_CLICK_SUIT";//衣橱点击套装

    public const string EVENT_CLOTH_UPDATE_GOODS = "EVENT_CLOTH_UPDATE_GOODS";//更新商品列表

    public const string EVENT_CLOTH_SHOW_SUIT_DETAIL = "EVENT_CLOTH_SHOW_SUIT_DETAIL";//点击商品详细
    public const string EVENT_CLOTH_SUIT_GOODS_CLICK = "EVENT_CLOTH_SUIT_GOODS_CLICK";//点击详细部件

    public const string EVENT_CLOTH_BUY_CLOTH = "EVENT_CLOTH_BUY_CLOTH";//购买服装
    public const string EVENT_CLOTH_BUY_CLOTH_SUCCESS = "EVENT_CLOTH_BUY_CLOTH_SUCCESS";//购买服装
    public const string EVENT_CLOTH_BUY_SUIT = "EVENT_CLOTH_BUY_SUIT";//购买套装

    public const string EVENT_CLOTH_SAVE_DYE = "EVENT_CLOTH_SAVE_DYE";//保存染坊
    public const string EVENT_CLOTH_SAVE_DYE_SUCCESS = "EVENT_CLOTH_SAVE_DYE_SUCCESS";//保存染坊
    public const string EVENT_CLOTH_BUY_SAVE_DRESS = "EVENT_CLOTH_BUY_SAVE_DRESS";
    public const string EVENT_CLOTH_SAVE_DRESS = "EVENT_CLOTH_SAVE_DRESS";//保存衣橱

    public const string EVENT_CLOTH_UPDATE_TRY_ON = "EVENT_CLOTH_UPDATE_TRY_ON";//更新试衣

    public const string EVENT_CLOTH_TRY_DYE = "EVENT_CLOTH_TRY_DYE";//染坊试色

    /// <summary>
    /// Set by the constructor to the most recently built instance and read through the private
    /// static inst.
    /// </summary>
    private static ClothModel mInst;

    static ClothModel inst
    {
        get {
            return mInst;
        }
    }

    /// <summary>
    /// Never returns null; when no list exists it returns a new empty list, so anything added to
    /// that fallback is not kept by the shop.
    /// </summary>
    public List<ItemData> clothGoods
    {
        get { 
            if(mClothShop != null && mClothShop.cloths != null)
                return mClothShop.cloths;
            return new List<ItemData>();
        }
    }

    public List<SuitData> suitGoods
    {
        get {
            if (mClothShop != null && mClothShop.suits != null)
                return mClothShop.suits; 
            return new List<SuitData>();
        }
    }

    /// <summary>
    /// Compares the player's stage with each suit's stage and returns the first match; it returns
    /// null before any suit shop update, because the suit list is then empty.
    /// </summary>
    public SuitData CurrentStageSuitData
    {
        get { 
            int stage = (int)SelfPlayer.inst[PlayerInfoType.stage];
            foreach (SuitData data in mClothShop.suits) {
                if (data.stage == stage)
                    return data;
            }
            return null;
        }
    }
    
    /// <summary>
    /// The close event is sent before the shop is emptied, so open views shut before the data
    /// behind them is cleared.
    /// </summary>
    public void Reset()
    {
        DispatchEvent(new CustomEvent(EVENT_CLOSE_CLOTH_VIEW));
        Init();
    }
    
    public int Id { get { return 22; } }

    /// <summary>
    /// The constructor replaces this instance through Init straight away.
    /// </summary>
    private ClothShop mClothShop = new ClothShop();
    public ClothModel()
    {
        mInst = this;
        Init();
    }

    private void Init()
    {
        mClothShop = new ClothShop();
    }

    /// <summary>
    /// 更新商店物品 
    /// <param name="sc"></param>
    public void UpdateShopItems(pb.sc_12200 sc)
    {
        // A null message is ignored and no event is sent.
        if (sc != null)
        {
            List<ItemData> items;
            // Shop ids other than 1 and 2 fall through the switch, with no change to the shop and
            // no event.
            switch (sc.shop_id)
            {
                case 1://服装商店
                    items = new List<ItemData>();
                    for (int i = 0; i < sc.info.Count; i++)
                    {
                        // Goods whose id has no GoodsTemplate are left out of the list.
                        pb.goods_info goodInfo = sc.info[i] as pb.goods_info;
                        GoodsTemplate goodTemplate = TemplateManager.inst.GetTemplate<GoodsTemplate>(goodInfo.goods_id);
                        if (goodTemplate != null)
                            items.Add(new ClothGoodsData(goodInfo.goods_id, goodInfo.num, goodInfo.suit_id, goodTemplate.item_id));
                    }
                    // Clearing first makes each message a full replacement of the cloth list; the
                    // goods-id matching inside UpdateClothItem then only merges repeats within
                    // this message, and the later entry wins.
                    mClothShop.ClearCloth();
                    mClothShop.UpdateClothItem(items);
                    DispatchEvent(new CustomEvent(EVENT_CLOTH_UPDATE_GOODS));
                    break;
                case 2://套装商店
                    items = new List<ItemData>();
                    for (int i = 0; i < sc.info.Count; i++)
                    {
                        pb.goods_info goodInfo = sc.info[i] as pb.goods_info;
                        GoodsTemplate goodTemplate = TemplateManager.inst.GetTemplate<GoodsTemplate>(goodInfo.goods_id);
                        if (goodTemplate != null)
                            items.Add(new ClothGoodsData(goodInfo.goods_id, goodInfo.num, goodInfo.suit_id, goodTemplate.item_id));
                    }
                    // Resets both the suit map and the suit list, so suits are rebuilt from this
                    // message alone.
                    mClothShop.ClearSuit();
                    mClothShop.UpdateSuitItem(items);
                    DispatchEvent(new CustomEvent(EVENT_CLOTH_UPDATE_GOODS));
                    break;
            }
        }
    }

    /// <summary>
    /// 获取染坊色 
    /// <param name="colorId"></param>
    /// <returns></returns>
    public static Color GetDyeColorById(int colorId)
    {
        // Stays white if the template is missing or its color field has fewer than three entries.
        Color defaultColor = new Color(1f, 1f, 1f);

        DyeColorsTemplate template = TemplateManager.inst.GetTemplate<DyeColorsTemplate>(colorId);
        if (template != null)
        {
            // The first three entries are red, green and blue on a 0–255 scale; for example 255,
            // 128 and 0 give (1, about 0.502, 0). float.Parse throws a FormatException if an entry
            // is not a number.
            List<string> colorStras = TemplateUtil.ParseFieldToList(template.color);
            if (colorStras.Count > 2)
            {
                defaultColor.r = float.Parse(colorStras[0]) / 255.0f;
                defaultColor.g = float.Parse(colorStras[1]) / 255.0f;
                defaultColor.b = float.Parse(colorStras[2]) / 255.0f;
                // Alpha is always set to opaque, and any entries after the third are ignored.
                defaultColor.a = 1f;
            }
        }
        return defaultColor;
    }
}

/// <summary>
/// 霓裳坊物品
/// </summary>
public class ClothShop {

    /// <summary>
    /// Recreates the list on demand if the field is null, so callers can index and add without a
    /// null check.
    /// </summary>
    public List<ItemData> cloths
    {
        get { 
            if(mCloths == null)
                mCloths = new List<ItemData>();
            return mCloths;
        }
    }

    public List<SuitData> suits
    {
        get {
            if (mSuits == null)
                mSuits = new List<SuitData>();
            return mSuits;
        }
    }

    protected List<SuitData> mSuits = new List<SuitData>();
    protected List<ItemData> mCloths = new List<ItemData>();
    /// <summary>
    /// Maps suit id to its SuitData; mSuits is rebuilt from these values.
    /// </summary>
    protected Dictionary<int, SuitData> mSuitsMap = new Dictionary<int, SuitData>();

    public void ClearCloth()
    {
        mCloths = new List<ItemData>();
    }

    public void ClearSuit()
    {
        mSuitsMap = new Dictionary<int, SuitData>();
        mSuits = new List<SuitData>();
    }

    /// <summary>
    /// Items without a suitTemplate are skipped. Every other item finds or creates the SuitData for
    /// its suitID and adds itself through UpdatePart.
    /// </summary>
    public void UpdateSuitItem(List<ItemData> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            ItemData data = items[i];
            if (data.suitTemplate != null)
            {
                if (!mSuitsMap.ContainsKey(data.suitID))
                    mSuitsMap.Add(data.suitID, new SuitData(data.suitID));
                if (mSuitsMap.ContainsKey(data.suitID)) {
                    SuitData suitData = mSuitsMap[data.suitID];
                    suitData.UpdatePart(data);
                }
            }
        }
        // A new list is built from the map values, so the list order follows Dictionary
        // enumeration, which is not guaranteed to be insertion order.
        mSuits = new List<SuitData>(mSuitsMap.Values);
    }

    /// <summary>
    /// Each item replaces the entry with the same goodID in place, or is appended if there is none.
    /// The lookup is a linear scan of the current list for every item.
    /// </summary>
    public void UpdateClothItem(List<ItemData> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            ClothGoodsData data = items[i] as ClothGoodsData;

            bool isFind = false;
            for (int j = 0; j < cloths.Count; j++)
            {
                if ((cloths[j] as ClothGoodsData).goodID == data.goodID)
                {
                    cloths[j] = data;
                    isFind = true;
                    break;
                }
            }

            if (!isFind)
                cloths.Add(data);
        }
    }
}

/// <summary>
/// 我的衣橱物品
/// </summary>
public class ClothWardrobe
{
    /// <summary>
    /// Unlike the shop, wardrobe items are matched by UID, so two copies of the same goods are kept
    /// as separate entries.
    /// </summary>
    public List<ItemData> cloths
    {
        get {
            if (mCloths == null)
                mCloths = new List<ItemData>();
            return mCloths;
        }
    }

    public List<SuitData> suits
    {
        get {
            if (mSuits == null)
                mSuits = new List<SuitData>();
            return mSuits;
        }
    }

    protected Dictionary<int, SuitData> mSuitsMap = new Dictionary<int, SuitData>();
    protected List<SuitData> mSuits = new List<SuitData>();
    protected List<ItemData> mCloths = new List<ItemData>();

    /// <summary>
    /// Replaces the entry with the same UID or appends the item, then records it as a part of its
    /// suit when it has a suitTemplate.
    /// </summary>
    private void UpdateCloth(ItemData cloth)
    {
        bool isSingleEqp = false;
        for (int i = 0; i < cloths.Count; i++) {
            if (cloths[i].UID == cloth.UID) {
                cloths[i] = cloth;
                isSingleEqp = true;
                break;
            }
        }
        if (!isSingleEqp)
            cloths.Add(cloth);

        if (cloth.suitTemplate != null) {
            if (!mSuitsMap.ContainsKey(cloth.suitID))
                mSuitsMap.Add(cloth.suitID, new SuitData(cloth.suitID));

            if (mSuitsMap.ContainsKey(cloth.suitID)) {
                SuitData data = mSuitsMap[cloth.suitID];
                data.UpdatePart(cloth);
            }
        }
    }

    /// <summary>
    /// Removes only the first entry with a matching UID. A suit loses this part, and the suit is
    /// dropped from the map once ClothCurNum reaches 0.
    /// </summary>
    private void RemoveCloth(ItemData cloth)
    {
        for (int i = 0; i < cloths.Count; i++) {
            if (cloths[i].UID == cloth.UID) {
                cloths.Remove(cloths[i]);
                break;
            }
        }

        if (cloth.suitTemplate != null) {
            if (mSuitsMap.ContainsKey(cloth.suitID)) {
                mSuitsMap[cloth.suitID].RemovePart(cloth);
                if (mSuitsMap[cloth.suitID].ClothCurNum == 0)
                    mSuitsMap.Remove(cloth.suitID);
            }
        }

    }

    /// <summary>
    /// Only items for which IsCloth returns true are applied; a zero count means remove. The suit
    /// list is rebuilt when at least one cloth item was present, even if no suit changed.
    /// </summary>
    public void UpdateItems(List<ItemData> items)
    {
        bool isSuitChange = false;
        for (int i = 0; i < items.Count; i++) {
            ItemData item = items[i];
            if (item.IsCloth()) {
                isSuitChange = true;
                if (item.IsNumZero())
                    RemoveCloth(item);
                else
                    UpdateCloth(item);
            }
        }

        if (isSuitChange) {
            mSuits = new List<SuitData>(mSuitsMap.Values);
        }
    }
}
