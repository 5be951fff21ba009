/*
 * Shows cloth entries as swipeable pages of six cards each (three columns, two rows), fed either
 * from the bag's items (wardrobe) or from the cloth model's goods (shop). UpdateTypes or
 * ResetShopType sets the panel and part types and refills mDatas through ResetShop or
 * ResetWardrobe, which filter with isAvailabel and then sort. UpdateAllItems then clones pages as
 * needed, binds card i to data entry i, centres a page and redraws the page dots. mCards is one
 * flat list across all pages in page order, so a card's index equals its data index. mCurIndex is
 * shared by the arrows, the centre callback, the dots and TurnToPage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ClothViewPagePanel : ClothBaseInjectView
{
    private List<GameObject> mPages = new List<GameObject>();
    private List<ClothCard> mCards = new List<ClothCard>();
    private List<BaseData> mDatas = new List<BaseData>();
    private int mDefaultIndex = 0;
    /// <summary>
    /// -1 means no page has been chosen yet; UpdateAllItems then falls back to mDefaultIndex.
    /// </summary>
    private int mCurIndex = -1;
    /// <summary>
    /// While true, the next TurnToPage snaps to its page through a coroutine instead of animating.
    /// </summary>
    private bool mIsFirstOpen = true;
    private ClothPanelType mPanelType = ClothPanelType.wardrobe;
    private ClothPartType mPartType = ClothPartType.Hair;
    private List<UISprite> mPointList = new List<UISprite>();
    private bool mIsToSortGoods = false;



    private UICenterOnChild mGridCenterScript;
    private UIGrid mGridScript;
    private GameObject mPrefabPage;
    private UISprite mLeftArrow;
    private UISprite mRightArrow;
    private GameObject mPoints;
    private GameObject mPointPrefab;

    private const int LEVEL_ADJUST = 5;
    private const float SPRING_STRENTH_DEFAULT = 16f;
    /// <summary>
    /// A spring this strong makes UICenterOnChild finish its move almost at once.
    /// </summary>
    private const float SPRING_STRENTH_MAX = 1000000f;
    /// <summary>
    /// PER_ROW is the number of cards in a row (three columns) and PER_COL the number in a column
    /// (two rows); their product is CARD_NUM_PER_PAGE.
    /// </summary>
    private const int CARD_NUM_PER_COL = 2;
    private const int CARD_NUM_PER_ROW = 3;
    private const int CARD_NUM_PER_PAGE = 6;

    private int mDataNums { get { return (mDatas == null) ? 0 : mDatas.Count; } }

    /// <summary>
    /// Ceiling division with a floor of one page. For example, 7 entries give (7+5)/6 = 2, 12 give
    /// 17/6 = 2, and 0 give Max(1, 0) = 1.
    /// </summary>
    private int totPage { get { return Mathf.Max(1, (mDataNums + CARD_NUM_PER_PAGE - 1) / CARD_NUM_PER_PAGE); } }

    private void UnListen()
    {
    }

    public void Listen()
    {
        UnListen();
    }

    /// <summary>
    /// Fills the PageHolder template with six card clones before anything else, because CreatePages
    /// later clones the whole template for each page.
    /// </summary>
    void Awake()
    {
        mPoints = GameUITools.FindChild(this.gameObject, "Points");
        mPointPrefab = GameUITools.FindChild(this.gameObject, "Points/point");
        mGridCenterScript = GameUITools.FindChild<UICenterOnChild>(this.gameObject, "scrollview/pagegrids");
        mGridScript = GameUITools.FindChild<UIGrid>(this.gameObject, "scrollview/pagegrids");
        mGridCenterScript.onCenter = OnCenterCallBack;
        mPrefabPage = GameUITools.FindChild(this.gameObject, "PageHolder");

        var clothIcon = GameUITools.FindChild<UIWidget>(this.gameObject, "ClothIcon");
        // The template's widget size is the area the six cards are spread over; an existing widget
        // is reused.
        UIWidget widgetScrollView = NGUITools.AddMissingComponent<UIWidget>(mPrefabPage);
       for (int i = 1; i <= CARD_NUM_PER_PAGE; i++)
        {
           var item = GameUITools.AddNewChild<UIWidget>(mPrefabPage, clothIcon);
           item.name = "card" + i;
           //计算cloth在pagePanel中的位置
           Vector3 pos = new Vector3(-widgetScrollView.width / 2 + ((i - 1) % CARD_NUM_PER_ROW) * (widgetScrollView.width / CARD_NUM_PER_ROW), widgetScrollView.height / 2 - ((i - 1) / CARD_NUM_PER_ROW) * widgetScrollView.height / CARD_NUM_PER_COL);
           // With width W and height H, card 5 has column 4%3 = 1 and row 4/3 = 1, which gives x =
           // -W/2 + W/3 and y = H/2 - H/2 = 0. Each lower row is then raised by 15 units per row
           // index.
           pos.y += 15 * (((i - 1) / CARD_NUM_PER_ROW));
           // Moves the point from the card's top-left corner to its centre, using the card's own
           // size.
           item.transform.localPosition = new Vector3(item.width / 2 + pos.x, -item.height / 2 + pos.y);
        }
     

        mLeftArrow = GameUITools.FindChild<UISprite>(this.gameObject, "btnToLeft");
        mRightArrow = GameUITools.FindChild<UISprite>(this.gameObject, "btnToRight");

        UIEventListener.Get(mLeftArrow.gameObject).onClick = TurnLeft;
        UIEventListener.Get(mRightArrow.gameObject).onClick = TurnRight;
        

    }

    /// <summary>
    /// Acts only in shop mode with a cloth model; otherwise mDatas is left untouched. Suits come
    /// from suitGoods and are sorted by SuitGoodCompare, and every other part comes from clothGoods
    /// and is sorted by hasCompare.
    /// </summary>
    void ResetShop()
    {
        if (mPanelType == ClothPanelType.shop && mClothModel != null)
        {
            mDatas.Clear();
            if (mPartType == ClothPartType.suit)
            {
                for (int i = 0; i < mClothModel.suitGoods.Count; i++)
                    if (isAvailabel(mClothModel.suitGoods[i]))
                        mDatas.Add(mClothModel.suitGoods[i]);
                mDatas.Sort(SuitGoodCompare);
            }
            else
            {
                for (int i = 0; i < mClothModel.clothGoods.Count; i++)
                    if (isAvailabel(mClothModel.clothGoods[i]))
                        mDatas.Add(mClothModel.clothGoods[i]);
                mDatas.Sort(hasCompare);
            }
        }

    }
    /// <summary>
    /// Acts only in wardrobe mode with a bag model. Non-suit items are sorted by isNewCompare,
    /// while suits keep the order of suitItemList.
    /// </summary>
    void ResetWardrobe()
    {
        if (mPanelType == ClothPanelType.wardrobe && mBagModel != null)
        {
            mDatas.Clear();
            if (mPartType != ClothPartType.suit)
            {
                for (int i = 0; i < mBagModel.clothItemList.Count; i++)
                {
                    if (isAvailabel(mBagModel.clothItemList[i]))
                    {
                        mDatas.Add(mBagModel.clothItemList[i]);
                    }

                }
                mDatas.Sort(isNewCompare);
            }
            else
            {
                for (int i = 0; i < mBagModel.suitItemList.Count; i++)
                {
                    if (isAvailabel(mBagModel.suitItemList[i]))
                    {
                        mDatas.Add(mBagModel.suitItemList[i]);
                    }

                }
            }
        }

    }
    /// <summary>
    /// At most one of the two reset methods matches mPanelType. In dye mode neither runs, so mDatas
    /// keeps its previous contents.
    /// </summary>
    public void ResetData()
    {
        ResetShop();
        ResetWardrobe();
    }
    /// <summary>
    /// Suits with no missing parts in the bag sort after suits that still miss parts, and ties are
    /// ordered by ascending stage. The extreme return values matter only for their sign. For
    /// example, two owned suits with stages 3 and 5 return -2, so the stage 3 suit comes first.
    /// Without a bag model, only stage is compared.
    /// </summary>
    int SuitGoodCompare(BaseData bleft, BaseData bright)
    {
        SuitData left = bleft as SuitData;
        SuitData right = bright as SuitData;
        if (mBagModel != null)
        {
            int lp = left.GetNotHaveParts(mBagModel).Count;
            int rp = right.GetNotHaveParts(mBagModel).Count;
            if (lp <= 0 && rp > 0)
                return int.MaxValue;
            if (rp <= 0 && lp > 0)
                return int.MinValue + 1;
        }
        return left.stage - right.stage;
    }
    /// <summary>
    /// Items the bag does not hold come first. Then ascending template_id is compared, but only
    /// when both templates exist, and then the larger num comes first.
    /// </summary>
    int hasCompare(BaseData bleft, BaseData bright)
    {
        ItemData left = bleft as ItemData;
        ItemData right = bright as ItemData;
        if (mBagModel != null)
        {
            if (mBagModel.HasItem(left.templateID) != mBagModel.HasItem(right.templateID))
            {
                if (!mBagModel.HasItem(left.templateID))
                    return -100;
                if (!mBagModel.HasItem(right.templateID))
                    return 100;
            }
        }
        if (left.itemTemplate != null && right.itemTemplate != null)
        {
            if (left.itemTemplate.template_id > right.itemTemplate.template_id)
                return 10;
            if (left.itemTemplate.template_id < right.itemTemplate.template_id)
                return -10;
        }
        if (left.num < right.num)
            return 1;
        else if (left.num > right.num)
            return -1;
        else
            return 0;


    }
    /// <summary>
    /// Newly obtained items come first, then equipped ones. When both are equipped, the decrement
    /// and increment cancel to 0 and the comparison falls through to ascending template_id, and
    /// then to the larger num first.
    /// </summary>
    int isNewCompare(BaseData bleft, BaseData bright)
    {
        ItemData left = bleft as ItemData;
        ItemData right = bright as ItemData;
        if (left.isNewGet != right.isNewGet)
            return left.isNewGet ? -1 : 1;
        int compare = 0;
        if (left.netData != null && left.netData.is_equip)
        {
            compare--;
        }
        if (right.netData != null && right.netData.is_equip)
        {
            compare++;
        }
        if (compare != 0)
            return compare;
        if (left.itemTemplate != null && right.itemTemplate != null)
        {
            if (left.itemTemplate.template_id > right.itemTemplate.template_id)
                return 1;
            if (left.itemTemplate.template_id < right.itemTemplate.template_id)
                return -1;
        }
        if (left.num < right.num)
            return 1;
        else if (left.num > right.num)
            return -1;
        else
            return 0;

    }
    /// <summary>
    /// Dye mode accepts nothing. Suit mode accepts any SuitData, and other parts accept ItemData of
    /// the current part that is not a default cloth. Null, or data of the wrong type, returns
    /// false.
    /// </summary>
    public bool isAvailabel(object data)
    {
        if (mPanelType == ClothPanelType.dye)
            return false;
        if (mPartType == ClothPartType.suit)
        {
            SuitData suit = data as SuitData;
            if (suit != null)
                return true;
        }
        else
        {
            ItemData item = data as ItemData;
            if (item != null && item.partType == mPartType && !item.IsDefaultCloth())
            {
                return true;
            }
        }
        return false;
    }
    public void UpdateTypes(ClothPanelType panelType, ClothPartType partType)
    {
        // A change of panel or part sends the view back to page 0.
        var willRest = mPanelType != panelType || mPartType != partType;
        mPanelType = panelType;
        mPartType = partType;
        if (willRest)
        {
            mCurIndex = 0;


        }
        // The wardrobe list is always rebuilt, but the shop list is rebuilt only when the types
        // changed or the list is empty, so repeated calls with the same types keep the shop order.
        ResetWardrobe();
        if (willRest || mDatas == null || mDatas.Count <= 0)
            ResetShop();
        UpdateAllItems();
    }
    /// <summary>
    /// Same as UpdateTypes, except that the list matching the panel type is always rebuilt.
    /// </summary>
    public void ResetShopType(ClothPanelType panelType, ClothPartType partType)
    {
        var willRest = mPanelType != panelType || mPartType != partType;
        mPanelType = panelType;
        mPartType = partType;
        if (willRest)
        {
            mCurIndex = 0;
        }
        ResetData();
        UpdateAllItems();
    }
    void UpdateAllItems()
    {
        // Needs both models; otherwise nothing on screen changes.
        if (mClothModel == null || mBagModel == null)
            return;

        // Set so that the TurnToPage below snaps instead of animating. CreatePages must come
        // before UpdatePages so that every card to be bound already exists.
        mIsFirstOpen = true;
        CreatePages();
        UpdatePages();
        TurnToPage(mCurIndex >= 0 ? mCurIndex : mDefaultIndex);
        UpdatePoints();
    }
    /// <summary>
    /// Only adds the pages that are missing between mPages.Count and totPage and never removes any.
    /// Each new page appends its six cards to mCards, so card k+1 of page p sits at mCards[p*6 +
    /// k]. For example, 8 entries build 2 pages and 12 cards; a later count of 3 builds nothing
    /// new.
    /// </summary>
    void CreatePages()
    {
        for (int i = mPages.Count + 1; i <= totPage; i++)
        {
            var page = GameUITools.AddNewChild(mGridCenterScript.gameObject, mPrefabPage);
            page.name = "pageHolder" + i;
            mPages.Add(page);

            for (int j = 1; j <= CARD_NUM_PER_PAGE; j++)
            {
                var card = GameUITools.FindChild(page, "card" + j);
                card.SetActive(true);
                ClothCard clothCard = NGUITools.AddMissingComponent<ClothCard>(card);
                // Each card receives the same models this panel holds.
                clothCard.InjectOtherModels(mModels);
                mCards.Add(clothCard);
            }

        }
        mGridScript.repositionNow = true;
        mGridScript.Reposition();
    }
    /// <summary>
    /// Returns without changes while SelfPlayer.inst is null.
    /// </summary>
    void UpdatePages()
    {
        if (SelfPlayer.inst == null)
            return;
        mDefaultIndex = 0;
        // Pages beyond totPage are moved out of the grid and hidden, so the grid and the centring
        // script see only the pages in use. For example, with 3 pages built and 1 needed, pages 2
        // and 3 go under this object.
        for (int i = 0; i < mPages.Count; i++)
        {
            if (i < totPage)
            {
                mPages[i].transform.parent = mGridCenterScript.transform;
                mPages[i].SetActive(true);
            }
            else
            {
                mPages[i].transform.parent = this.gameObject.transform;
                mPages[i].SetActive(false);
            }
        }
        if (mGridCenterScript != null)
        {
            mGridScript.repositionNow = true;
            mGridScript.Reposition();
        }
        // Wardrobe cards use SetData and shop cards use SetGoodsData, each cast by part type. In
        // dye mode the loop binds nothing.
        for (int i = 0; i < mDataNums && i < mCards.Count; i++)
        {
            if (mPanelType == ClothPanelType.wardrobe)
            {
                if (mPartType != ClothPartType.suit)
                    mCards[i].SetData(mDatas[i] as ItemData);
                else
                    mCards[i].SetData(mDatas[i] as SuitData);
            }
            else if (mPanelType == ClothPanelType.shop)
            {
                if (mPartType != ClothPartType.suit)
                    mCards[i].SetGoodsData(mDatas[i] as ItemData);
                else
                    mCards[i].SetGoodsData(mDatas[i] as SuitData);
            }
        }
        // Every card past the data count is emptied, including the cards on hidden pages.
        for (int i = mDataNums; i < mCards.Count; i++)
            mCards[i].SetEmpty();
        // In the wardrobe, the first empty slot becomes a plus card that requests the shop panel.
        // With exactly 6 entries and 6 cards, no slot is free and no plus card appears.
        if (mPanelType == ClothPanelType.wardrobe && mDataNums < mCards.Count)
            mCards[mDataNums].SetPlus(() =>
            {
                if (mClothModel != null)
                    mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_SELECT_PANEL", ClothPanelType.shop));
            });
        UpdatePoints();

    }
    /// <summary>
    /// The arrows stop at page 0 and at totPage - 1; clicks beyond either end are ignored.
    /// </summary>
    void TurnLeft(GameObject go)
    {
        int index = mCurIndex - 1;
        if (index >= 0)
            TurnToPage(index);
    }
    void TurnRight(GameObject go)
    {
        int index = mCurIndex + 1;
        if (index < totPage)
            TurnToPage(index);
    }
    void OnCenterCallBack(GameObject centerGO)
    {
        // Restores the normal spring after a snap from jumpToPage.
        mGridCenterScript.springStrength = SPRING_STRENTH_DEFAULT;
        for (int i = 0; i < mPages.Count; i++)
        {

            if (mPages[i] == centerGO)
            {
                DebugUtil.Log("Dev OnCenterCallBack: " + i);
                // The centred page's position in mPages becomes the current page, and the arrows
                // grey out at either end.
                mCurIndex = i;
                mLeftArrow.gray = mCurIndex == 0;
                mRightArrow.gray = mCurIndex == totPage - 1;
            }
        }
        UpdatePoints();
    }
    /// <summary>
    /// Creates dots up to totPage and never removes them. The spare dots are hidden.
    /// </summary>
    void UpdatePoints()
    {
        for (int i = mPointList.Count + 1; i <= totPage; i++)
        {
            var go = GameUITools.AddNewChild(mPoints, mPointPrefab);
            mPointList.Add(NGUITools.AddMissingComponent<UISprite>(go));
        }
        // Dots are 36 apart and centred on zero. For example, totPage 3 gives m = -36 and
        // positions -36, 0 and 36.
        int d = 36; int m = -(totPage - 1) * (d / 2);
        for (int i = 0; i < mPointList.Count; i++)
        {
            if (i < totPage)
            {

                mPointList[i].gameObject.SetActive(true);
                // The dot at mCurIndex gets the sprite name ending in 2, and every other dot gets
                // the plain name.
                if (i == mCurIndex)
                    mPointList[i].spriteName = "panel_dijiyexianshi2";
                else
                    mPointList[i].spriteName = "panel_dijiyexianshi";
                mPointList[i].transform.localPosition = new Vector3(m + i * d, 0, 0);
            }
            else
                mPointList[i].gameObject.SetActive(false);
        }
    }
    void TurnToPage(int toIndex)
    {
        // An out-of-range index leaves mCurIndex as it is, but the arrow greying below still
        // refreshes.
        if (mPages != null && toIndex >= 0 && toIndex < mPages.Count)
        {
            if (!mIsFirstOpen)
            {
                mGridCenterScript.springStrength = SPRING_STRENTH_DEFAULT;
                mGridCenterScript.CenterOn(mPages[toIndex].transform);
            }
            else
                FirstOpen(toIndex);
            mCurIndex = toIndex;
        }
        mLeftArrow.gray = mCurIndex == 0;
        mRightArrow.gray = mCurIndex == totPage - 1;

    }
    void FirstOpen(int toIndex)
    {
        StartCoroutine(jumpToPage(toIndex));
        // Clearing the flag makes later page turns animate with the default spring.
        mIsFirstOpen = false;

    }
    /// <summary>
    /// Delays the centring by a short wait, then uses the maximum spring so the move finishes
    /// almost at once; OnCenterCallBack restores the default strength afterwards.
    /// </summary>
    IEnumerator jumpToPage(int toIndex)
    {
        yield return new WaitForSeconds(.001f);
        mGridCenterScript.springStrength = SPRING_STRENTH_MAX;
        mGridCenterScript.CenterOn(mPages[toIndex].transform);
    }
    /// <summary>
    /// Rebinds the pages only when the event's data is the Level player-info type.
    /// </summary>
    void UpdatePlayerInfo(Interface.Base.IEvent e = null)
    {
        if ((PlayerInfoType)(e.eventData) == PlayerInfoType.Level)
            UpdatePages();
    }

    /// <summary>
    /// Clears the equipped mark on every filled card first. Suit cards each check the whole item
    /// list, while each item marks only the first card that accepts it. A null list changes
    /// nothing.
    /// </summary>
    public void UpdateCardsSelectState(List<ItemData> items)
    {
        if (items == null)
            return;
        if (mPartType == ClothPartType.suit)
        {
            for (int i = 0; i < mDataNums && i < mCards.Count; i++)
            {
                mCards[i].UpdateEquiped(false);
                mCards[i].UpdateEquipedState(items);
            }
        }
        else
        {
            for (int i = 0; i < mDataNums && i < mCards.Count; i++)
            {
                mCards[i].UpdateEquiped(false);
            }
            for (int j = 0; j < items.Count; j++)
                for (int i = 0; i < mDataNums && i < mCards.Count; i++)
                    if (mCards[i].UpdateEquipedState(items[j]))
                        break;
        }
    }
    /// <summary>
    /// Every card, including empty and hidden ones, recomputes the positions of its own components.
    /// </summary>
    public void UpdataCardsPos()
    {
        for (int i = 0; i < mCards.Count; i++)
        {
            if (mCards[i] != null)
            {
                mCards[i].UpdateCompsPos();
            }
        }
    }
}
