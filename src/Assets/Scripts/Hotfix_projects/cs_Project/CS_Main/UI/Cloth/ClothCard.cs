/*
 * Drives one cloth card in a grid, filling it in one of five modes: the "+" placeholder, an owned
 * suit, an owned cloth piece, a suit to make, or a cloth piece to make. Each Set method first
 * calls SetEmpty, which detaches the item listener, clears all four data fields and hides the
 * card's parts, so only the last mode's data stays live. Icon and buy-button clicks become events
 * dispatched on the cloth or bag model inherited from the base view, with the current data as
 * payload. Callers push worn state through UpdateEquipedState, which matches a piece by UID or
 * template, or a suit by template coverage; UpdateEquiped then refreshes the flag, background and
 * new mark.
 */
using Interface.Base;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时装卡牌视图
/// </summary>
class ClothCard : ClothBaseInjectView
{
    /// <summary>
    /// These widgets are looked up by child name in Awake, and later methods use most of them
    /// without null checks, so the prefab must contain those children.
    /// </summary>
    private UILabel mName;
    private UILabel mNum;
    private UISprite mIcon;
    private UISprite mCover;
    private UISprite mBg;
    private UISprite mStage;
    /// <summary>
    /// self in use equiped flag
    /// </summary>
    private GameObject mEquipedFlag;
    /// <summary>
    /// self in bag, but not try on 
    /// </summary>
    private GameObject mNewFlag;
    /// <summary>
    /// self is in a selecting state.
    /// </summary>
    private GameObject mSelectedFlag;
    /// <summary>
    /// "+" button, used in edit mode.
    /// </summary>
    private GameObject mPlusFlag;
    /// <summary>
    /// buy part for making clothes.
    /// </summary>
    private GameObject mBuyPart;//items in this permition can be exchanged.
    /// <summary>
    /// Shown only when the item is neither fully owned nor buyable.
    /// </summary>
    private GameObject mStageLimitFlag;//if this cloth need compete stage

    /// <summary>
    /// Data of cloth piece.
    /// </summary>
    private ItemData mItemData;
    /// <summary>
    /// Data of the suit, the using activity suit.
    /// </summary>
    private SuitData mSuitData;
    /// <summary>
    /// Cloth to use
    /// </summary>
    private ClothGoodsData mClothGoodsData;
    /// <summary>
    /// Suits to make.
    /// </summary>
    private SuitData mSuitGoodsData;
    /// <summary>
    /// Cloth piece is try on.
    /// </summary>
    private bool mIsEquiped;

    /// <summary>
    /// Non-null only while the last call was SetData(ItemData); goodsData likewise only after
    /// SetGoodsData(ItemData).
    /// </summary>
    public ItemData itemData { get { return mItemData; } }
    public ClothGoodsData goodsData { get { return mClothGoodsData; } }
    private GameObject mHasFlag;
    private UIButton mBuyBtn;
    private UIButton mStageBtn;
    private UISprite mCostIcon;
    private UILabel mCostNum;

    /// <summary>
    /// Order matters: hasFlag, buyBtn, stageFlag and stageLimitFlag are searched under buyPart, and
    /// costNum and costIcon under buyBtn, so those parents must be found first.
    /// </summary>
    void Awake()
    {
        //UI组件赋值
        mName = GameUITools.FindChild<UILabel>(gameObject, "name");
        mNum = GameUITools.FindChild<UILabel>(gameObject, "num");
        mIcon = GameUITools.FindChild<UISprite>(gameObject, "icon");
        // The icon is the click target in every mode, so it gets the scale-on-press feedback.
        NGUITools.AddMissingComponent<UIButtonScaleCustom>(mIcon.gameObject);
        mCover = GameUITools.FindChild<UISprite>(gameObject, "cover");
        mBg = GameUITools.FindChild<UISprite>(gameObject, "background");
        mStage = GameUITools.FindChild<UISprite>(gameObject, "stage");
        mEquipedFlag = GameUITools.FindChild(gameObject, "equiped");
        mNewFlag = GameUITools.FindChild(gameObject, "newed");
        mSelectedFlag = GameUITools.FindChild(gameObject, "selected");
        mPlusFlag = GameUITools.FindChild(gameObject, "plus");
        mBuyPart = GameUITools.FindChild(gameObject, "buyPart");
        mHasFlag = GameUITools.FindChild(mBuyPart, "hasFlag");
        mBuyBtn = GameUITools.FindChild<UIButton>(mBuyPart, "buyBtn");
        mStageBtn = GameUITools.FindChild<UIButton>(mBuyPart, "stageFlag");
        mStageLimitFlag = GameUITools.FindChild(mBuyPart, "stageLimitFlag");
        mCostNum = GameUITools.FindChild<UILabel>(mBuyBtn.gameObject, "costNum");
        mCostIcon = GameUITools.FindChild<UISprite>(mBuyBtn.gameObject, "costIcon");
        if (mCostIcon != null)
        {
            // Forces the cost icon to a 42 by 42 square, so icons loaded later all show at the
            // same size.
            mCostIcon.width = mCostIcon.height = 42;
        }
    }
    /// <summary>
    /// 清楚当前卡牌数据，Card会把自身设置为不可见。
    /// 可用于Card的回收再利用，无需调用SetActive(false)
    /// </summary>
    public void SetEmpty()
    {
        // Unsubscribe before dropping the reference, or the old item would keep calling ResetIsNew
        // on this reused card whenever its new state changed.
        if (mItemData != null)
            mItemData.RemoveEventListener("IS_NEW_CHANGE", ResetIsNew);

        mItemData = null;
        mSuitData = null;
        mClothGoodsData = null;
        mSuitGoodsData = null;
        mIsEquiped = false;
        mName.gameObject.SetActive(false);
        mNum.gameObject.SetActive(false);
        mIcon.gameObject.SetActive(false);
        mCover.gameObject.SetActive(false);
        mStage.gameObject.SetActive(false);
        mEquipedFlag.gameObject.SetActive(false);
        mNewFlag.gameObject.SetActive(false);
        mSelectedFlag.gameObject.SetActive(false);
        mPlusFlag.gameObject.SetActive(false);
        mBuyPart.gameObject.SetActive(false);
        // Besides the flag, this resets mIsEquiped and the background sprite, and re-runs
        // ResetIsNew, which hides the new mark because mItemData is now null.
        UpdateEquiped(false);
    }
    /// <summary>
    /// 浮动位置偏移
    /// 用于UIGrid的被重新设置引起的问题
    /// 比如，Equip Flag的scale会被重置为1，但实际比例不为1
    /// </summary>
    public void UpdateCompsPos()
    {
        // Deactivating and reactivating makes Unity run OnDisable and OnEnable on the card's
        // components again.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        mEquipedFlag.gameObject.transform.localPosition = mEquipedFlag.gameObject.transform.localPosition;
    }
    /// <summary>
    /// 设置为“+”模式
    /// 通常用于编辑模式
    /// </summary>
    /// <param name="callBack"></param>
    public void SetPlus(System.Action callBack = null)
    {
        SetEmpty();
        mPlusFlag.gameObject.SetActive(true);
        // Assigning onClick replaces any earlier handler, so repeated SetPlus calls do not stack;
        // with a null callBack the click does nothing.
        UIEventListener.Get(mPlusFlag.gameObject).onClick = delegate
        {
            if (callBack != null)
                callBack();
        };
    }
    /// <summary>
    /// 为卡牌提供Suit(套装)数据，通常BagView每个格子应是一式
    /// </summary>
    /// <param name="suitData"></param>
    public void SetData(SuitData suitData)
    {
        SetEmpty();
        mSuitData = suitData;
        mName.gameObject.SetActive(true);
        mName.text = suitData.name;
        mNum.gameObject.SetActive(true);
        // Shows owned over total, e.g. 3 owned of 5 gives "3/5".
        mNum.text = mSuitData.ClothCurNum + "/" + mSuitData.ConfigClothTotNum;
        mIcon.gameObject.SetActive(true);
        IconUtils.LoadIcon(mIcon, "Icon_Fashion", mSuitData.iconID);
        UIEventListener.Get(mIcon.gameObject).onClick = ClickOnSuit;
        
        // Only stages 1 to 8 get a sprite; stage 3 picks "panel_jiewei3", while 0 or 9 hides the
        // stage mark.
        var isShowStage = mSuitData.stage > 0 && mSuitData.stage <= 8;
        mStage.gameObject.SetActive(isShowStage);
        if (isShowStage) mStage.spriteName = "panel_jiewei" + mSuitData.stage;
        
        // A complete suit hides the cover; with a total of 0 and 0 owned the test is false, so the
        // division below never sees zero.
        var mIsShowCover = mSuitData.ClothCurNum < mSuitData.ConfigClothTotNum;
        mCover.gameObject.SetActive(mIsShowCover);
        if (mIsShowCover)
            mCover.fillAmount = 1 - mSuitData.ClothCurNum / (float)mSuitData.ConfigClothTotNum;
    }
    /// <summary>
    /// 为卡牌提供ItemData（净时装类型的ItemData）数据，通常ClothView->SuitInfoView中应是一式
    /// </summary>
    /// <param name="itemData"></param>
    public void SetData(ItemData itemData)
    {
        SetEmpty();
        mItemData = itemData;
        mName.gameObject.SetActive(true);
        mName.text = itemData.clothName;
        mIcon.gameObject.SetActive(true);
        IconUtils.LoadIcon(mIcon, "Icon_Fashion", itemData.ClothIconID);
        // Piece cards use the extra listener to tell a short tap from a long press, while suit
        // cards use the plain onClick.
        UIEventListenerExtra.Get(mIcon.gameObject).onShortClick = ClickOnCloth;
        UIEventListenerExtra.Get(mIcon.gameObject).onLongContinueClick = LongClickOnCloth;
        SetEquipedInternal(mItemData.tryOn);
        // SetEmpty removed any earlier subscription, and it removes this one when the card is next
        // reused.
        mItemData.AddEventListener("IS_NEW_CHANGE", ResetIsNew);
        // Applies the current new state at once instead of waiting for the first change event.
        ResetIsNew();
    }
    /// <summary>
    /// 是否新物
    /// </summary>
    /// <param name="e"></param>
    private void ResetIsNew(IEvent e = null)
    {
        // The new mark needs an item, isNewGet and not being worn; a worn card never shows it.
        mNewFlag.gameObject.SetActive(mItemData != null && mItemData.isNewGet && !mIsEquiped);
    }
    /// <summary>
    /// Event-handler form that recomputes the worn state from tryOn, treating a missing item as not
    /// worn.
    /// </summary>
    private void TryOnItemData(IEvent e)
    {
        SetEquipedInternal(mItemData != null && mItemData.tryOn);
    }
    private void TryOnClothGoodsItem(IEvent e)
    {
        SetEquipedInternal(mClothGoodsData != null && mClothGoodsData.tryOn);
    }
    /// <summary>
    /// 为卡牌提供Suit(套装)数据。（数据需可用于制作，这种数据大部分不能真正出现在ClothView->SuitInfoView中）
    /// 通常TryOnClothGoodsView每个格子应是一式
    /// </summary>
    /// <param name="suitData"></param>
    public void SetGoodsData(SuitData suitData)
    {
        SetEmpty();
        mSuitGoodsData = suitData;
        mName.gameObject.SetActive(true);

        mName.text = mSuitGoodsData.name;
        mIcon.gameObject.SetActive(true);
        IconUtils.LoadIcon(mIcon, "Icon_Fashion", mSuitGoodsData.iconID);
        UIEventListener.Get(mIcon.gameObject).onClick = ClickOnSuitGoods;
        var isShowStage = mSuitGoodsData.stage > 0 && mSuitGoodsData.stage <= 8;
        mStage.gameObject.SetActive(isShowStage);
        if (isShowStage) mStage.spriteName = "panel_jiewei" + mSuitGoodsData.stage;
        // Parts of the suit not found in the bag; their count drives the owned, buyable or
        // stage-locked state below.
        List<ItemData> notHaveParts = mSuitGoodsData.GetNotHaveParts(mBagModel); //不足的部件
        mBuyPart.SetActive(true);
        bool hasAll = notHaveParts.Count<=0;
        bool canBuy = mSuitGoodsData.CanBuy();
        // 隐藏闪烁提示
        mStageBtn.gameObject.SetActive(false);
        // Exactly one of three marks shows: all owned gives hasFlag, missing but buyable gives the
        // buy button, and missing and not buyable gives the stage limit flag.
        mStageLimitFlag.gameObject.SetActive(!hasAll && !canBuy);
        mBuyBtn.gameObject.SetActive(hasAll ? false : canBuy);
        mHasFlag.SetActive(hasAll);
        UIEventListener.Get(mBuyBtn.gameObject).onClick = ClickOnBuySuit;
        UIEventListener.Get(mStageBtn.gameObject).onClick = ClickOnBuySuit;
        if (notHaveParts.Count > 0)
            IconUtils.LoadIcon(mCostIcon, "Icon_Goods", (notHaveParts[0] as ClothGoodsData).costIcon);
        mCostNum.text = mSuitGoodsData.GetNotHavePartsCost(mBagModel).ToString();
        // E.g. a 5-piece suit with 2 parts missing shows "3/5".
        int curNum = mSuitGoodsData.ConfigClothTotNum - notHaveParts.Count;
        mNum.gameObject.SetActive(true);
        mNum.text = curNum + "/" + mSuitGoodsData.ConfigClothTotNum;
        var needCover = curNum < mSuitGoodsData.ConfigClothTotNum;
        needCover = false;
        mCover.gameObject.SetActive(needCover);
        if (needCover)
            mCover.fillAmount = 1 - curNum / (float)mSuitGoodsData.ConfigClothTotNum;
    }
    /// <summary>
    /// 为卡牌提供ItemData（服务器不出的“时装制作道具”，相比较于“净时装”）数据。（数据需可用于制作，这种数据大部分不能真正出现在ClothView->SuitInfoView中）
    /// 通常ClothView->TryOnClothGoodsView每个格子应是一式
    /// </summary>
    /// <param name="itemData"></param>
    public void SetGoodsData(ItemData itemData)
    {
        // itemData must be a ClothGoodsData, since mClothGoodsData is used below without a null
        // check.
        ClothGoodsData goodsdata = itemData as ClothGoodsData; // 时装制作道具
        SetEmpty();
        mClothGoodsData = goodsdata;
        mName.gameObject.SetActive(true);
        mName.text = itemData.clothName;
        mIcon.gameObject.SetActive(true);
        IconUtils.LoadIcon(mIcon, "Icon_Fashion", itemData.ClothIconID);
        UIEventListenerExtra.Get(mIcon.gameObject).onShortClick = ClickOnClothGoods;
        UIEventListenerExtra.Get(mIcon.gameObject).onLongContinueClick = LongClickOnClothGoods;
        mBuyPart.SetActive(true);
        var canBuy = mClothGoodsData.CanBuy();
        // Owned means the bag holds at least one item of this template; without a bag model the
        // piece counts as not owned.
        var hasAll = mBagModel != null &&mBagModel.GetNumByTID(mClothGoodsData.templateID)>0;
        mStageLimitFlag.gameObject.SetActive(!hasAll && !canBuy);
        mBuyBtn.gameObject.SetActive(hasAll ? false : canBuy);
        mStageBtn.gameObject.SetActive(false);
        mHasFlag.SetActive(hasAll);
        UIEventListener.Get(mBuyBtn.gameObject).onClick = ClickOnBuyCloth;
        UIEventListener.Get(mStageBtn.gameObject).onClick = ClickOnBuyCloth;
        IconUtils.LoadIcon(mCostIcon, "Icon_Goods", mClothGoodsData.costIcon);
        mCostNum.text = mClothGoodsData.costNum.ToString();
        SetEquipedInternal(mClothGoodsData.tryOn);
    }
    /// <summary>
    /// 设置是否被穿着
    /// </summary>
    /// <param name="isEquiped"></param>
    private void SetEquipedInternal(bool isEquiped)
    {
    }
    /// <summary>
    /// 设置穿着状态，刷新穿着标记、背景和新物标记
    /// </summary>
    /// <param name="isEquiped"></param>
    public void UpdateEquiped(bool isEquiped)
    {
        // The worn state swaps the background sprite, and ResetIsNew runs after mIsEquiped is set
        // so a worn card drops its new mark.
        mIsEquiped = isEquiped;
        mEquipedFlag.SetActive(isEquiped);
        if (isEquiped)
            mBg.spriteName = "panel_2jidilv";
        else
            mBg.spriteName = "panel_2jidi";
        ResetIsNew();
    }
    /// <summary>
    /// 传入一件时装，若与本卡牌对应则设置为穿着状态
    /// </summary>
    /// <param name="cloth"></param>
    public bool UpdateEquipedState(ItemData cloth)
    {

        // Items from the server match by UID, so two copies of one template stay distinct; other
        // items, and goods cards, match by template ID.
        if (mItemData != null)
        {
            if (cloth.isNetItem())
            {
                if (cloth.UID == mItemData.UID)
                {
                    UpdateEquiped(true);
                    return true;
                }
            }
            else
            {
                if (cloth.templateID == mItemData.templateID)
                {
                    UpdateEquiped(true);
                    return true;
                }
            }
        }
        if (mClothGoodsData != null)
        {
            if (cloth.templateID == mClothGoodsData.templateID)
            {
                UpdateEquiped(true);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    ///  传入一组时装，若包含本套装的全部部件则设置为穿着状态
    /// </summary>
    /// <param name="cloths"></param>
    public bool UpdateEquipedState(List<ItemData> cloths)
    {
        // Every suit part's template must appear in cloths; a card with no suit or no part list
        // falls through and is marked worn, returning true.
        SuitData suit = mSuitData != null ? mSuitData : mSuitGoodsData;
        if (suit != null && suit.cloths != null)
        {
            for (int i = 0; i < suit.cloths.Count; i++)
            {
                bool has = false;
                for (int j = 0; j < cloths.Count; j++)
                    if (cloths[j].templateID == suit.cloths[i].templateID)
                    {
                        has = true;
                        break;
                    }
                if (!has)
                    return false;
            }
        }
        UpdateEquiped(true);
        return true;
    }
    /// <summary>
    /// ClickOnSuit
    /// </summary>
    /// <param name="go"></param>
    private void ClickOnSuit(GameObject go)
    {
        DebugUtil.Log("kjp ClickOnSuit");
        // The payload is the owned suit set by SetData(SuitData).
        mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_CLICK_SUIT", mSuitData));
    }

    private void ClickOnCloth(GameObject go)
    {
        DebugUtil.Log("kjp ClickOnCloth");
        // A new item first tells the bag model its UID, then the cloth click event is sent; the
        // cloth event goes out even when mItemData is null.
        if (mBagModel != null && mItemData != null)
        {
            if (mItemData.isNewGet)
            {
                mBagModel.DispatchEvent(new CustomEvent("EVENT_BAG_CLICK_ON_NEW_ITEM", mItemData.UID));
            }
        }

        mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_CLICK_CLOTH", mItemData));
    }
    private void LongClickOnCloth(GameObject go)
    {
        DebugUtil.Log("kjp LongClickOnCloth");
        if (mItemData != null)
            ClothDetailPanel.instance.ShowItem(mItemData, 0f, 0f, 0, true, 2);
    }
   /// <summary>
   /// ClickOnClothGoods
   /// </summary>
    private void ClickOnClothGoods(GameObject go)
    {
        DebugUtil.Log("kjp ClickOnClothGoods");
        if (mClothModel != null)    
            mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_CLICK_CLOTH", mClothGoodsData));
    }
    private void LongClickOnClothGoods(GameObject go)
    {
        DebugUtil.Log("kjp LongClickOnClothGoods");
        if (mClothGoodsData != null)
            ClothDetailPanel.instance.ShowItem(mClothGoodsData, 0f, 0f, 8, true, 2);
    }
    private void ClickOnSuitGoods(GameObject go)
    {
        DebugUtil.Log("kjp ClickOnSuitGoods");
        if (mSuitGoodsData != null)
            mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_SUIT_GOODS_CLICK", mSuitGoodsData));
    }
    private void ClickOnBuyCloth(GameObject go)
    {
        // Checks run in order: stage, then materials, then dispatch; each failure shows a message
        // and stops, and the stage message includes clothStage.
        if (mBagModel == null || mClothGoodsData == null) return;
        if (!mClothGoodsData.CanBuy())
        {
            GameUITools.ShowMsg("需要达到" + mClothGoodsData.clothStage + "阶杯赛才可兑换该套装", false);
            return;
        }
        // IsEnoughMaterail takes a list, so the single piece is wrapped; noitemList is filled by
        // ref with the names used in the shortage message.
        List<ItemData> needMaterial = new List<ItemData>();
        needMaterial.Add(mClothGoodsData);
        string errorMsg = "";
        string noitemList = "";
        if (!ClothView.IsEnoughMaterail(ref errorMsg, needMaterial, ref noitemList,mBagModel))
        {
            GameUITools.ShowMsg("你的" + noitemList + "不足！", false);
            return;
        }
        if (mClothGoodsData != null && mClothModel != null)
        {
            mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_BUY_CLOTH", mClothGoodsData));
        }
    }
    private void ClickOnBuySuit(GameObject go)
    {
        if (mBagModel == null || mSuitGoodsData == null) return;
        if (!mSuitGoodsData.CanBuy())
        {
            GameUITools.ShowMsg("需要达到" + mSuitGoodsData.stage + "阶杯赛才可兑换该套装", false);
            return;
        }
        // Only the parts still missing are checked, the same list whose count and cost the card
        // shows.
        List<ItemData> needMaterail = mSuitGoodsData.GetNotHaveParts(mBagModel);
        string errorMsg = "";
        string noItemList = "";
        if (!ClothView.IsEnoughMaterail(ref errorMsg, needMaterail,ref noItemList, mBagModel))
        {
            GameUITools.ShowMsg("你的" + noItemList + "不足！", false);
            return;
        }
        // The buy event carries the suit, which the listener handles once all checks pass.
        if (mSuitGoodsData != null && mClothModel != null) mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_BUY_SUIT", mSuitGoodsData));
    }
}
