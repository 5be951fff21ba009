/*
 * Shows suits as horizontally scrolling pages, one suit per page, each page holding up to six
 * clothing cards in three columns and two rows. Awake builds a six-card page template from one
 * card widget. Refresh copies the cloth model's suits sorted by stage, grows the pages, cards and
 * dots to match, fills the cards and centers on the suit matching the player's stage. When a page
 * is centered, OnCenterCallBack records its index, greys the arrows at either end, shows that
 * suit's name, score and stage sprite and passes the suit to pageChangeCallBack.
 */
using System.Collections;

using System.Collections.Generic;
using Interface.Base;
using com.ralvezo.mdop;
using UnityEngine;

public class ClothSuitSimplePagePanel : ClothBaseInjectView
{


    private const int LEVEL_ADJUST = 5;
    /// <summary>
    /// The default strength animates centering; the max strength is used for jumps so the grid
    /// snaps almost at once, and OnCenterCallBack restores the default afterwards.
    /// </summary>
    private const float SPRING_STRENTH_DEFAULT = 16;
    private const float SPRING_STRENTH_MAX = 1000000;
    private const int CARD_NUM_PER_COL = 2;
    private const int CARD_NUM_PER_ROW = 3;
    private const int CARD_NUM_PER_PAGE = CARD_NUM_PER_COL * CARD_NUM_PER_ROW;
    private UICenterOnChild mGridCenterScript;
    private UIGrid mGridScript;
    private GameObject mPrefabPage;
    private UISprite mLeftArrow;
    private UISprite mRightArrow;
    private GameObject mPoints;
    private GameObject mPointPrefab;

    private UILabel mSuitName;
    private UILabel mSuitScore;
    private UISprite mScoreIcon;
    private UISprite mCupNum;
    private int curPageItemNum
    {
        get { return CARD_NUM_PER_PAGE;}
    }

    /// <summary>
    /// One page per suit, but never fewer than one, so an empty suit list still keeps one page and
    /// one dot.
    /// </summary>
    private int totPageNum
    {
        get
        {
            int pageNum = 0;
            if (mDatas != null)
                pageNum = mDatas.Count;
            return UnityEngine.Mathf.Max(1, pageNum);
        }
    }

    private List<GameObject> mPages = new List<GameObject>();
    /// <summary>
    /// Holds the cards of all pages in page order, six per page, so card j of page i is at i * 6 +
    /// j.
    /// </summary>
    private List<ClothSuitSimplePageCard> mCards = new List<ClothSuitSimplePageCard>();
    private List<BaseData> mDatas = new List<BaseData>();
    private int mDefaultIndex = 0;
    /// <summary>
    /// Stays -1 until a page is first shown; TurnToPage, OnCenterCallBack and UpdatePageContent all
    /// set it.
    /// </summary>
    private int mCurIndex = -1;
    private bool mIsFirstOpen = true;
    private List<UISprite> mPointList = new List<UISprite>();


    #region ListModele & other Model
    void UnListen()
    {
    }
    public void Listen()
    {
        UnListen();
    }

    #endregion
    #region Framework

    void Awake()
    {
        mPoints = GameUITools.FindChild(gameObject, "Points");
        mPointPrefab = GameUITools.FindChild(gameObject, "Points/point");
        mGridCenterScript = GameUITools.FindChild<UICenterOnChild>(gameObject, "scrollview/pagegrids");
        mGridScript = GameUITools.FindChild<UIGrid>(gameObject, "scrollview/pagegrids");
        mGridCenterScript.onCenter = OnCenterCallBack;
        mPrefabPage = GameUITools.FindChild(gameObject, "PageHolder");
        // This card widget is cloned six times into the page holder and then hidden, so it serves
        // only as a template.
        UIWidget widget = GameUITools.FindChild<UIWidget>(gameObject, "simpleCard");
        UIWidget holderScript = mPrefabPage.AddMissingComponent<UIWidget>();
        for (int i = 1; i <= CARD_NUM_PER_PAGE; i++)
        {
            UIWidget card = GameUITools.AddNewChild<UIWidget>(mPrefabPage, widget);
            card.transform.localScale = widget.transform.localScale;
            card.name = "card" + i;
            // Top-left of the card's cell in a 3 by 2 grid over the holder, using integer
            // division; the next line offsets from there by half the scaled card size. For a 600
            // by 400 holder, card 5 has (i-1) = 4, column 4 % 3 = 1 and row 4 / 3 = 1, so x = -300
            // + 200 = -100 and y = 200 - 200 = 0, then 5 lower.
            UnityEngine.Vector3 loc = new UnityEngine.Vector3(-holderScript.width / 2 + (i - 1) % CARD_NUM_PER_ROW * (holderScript.width / CARD_NUM_PER_ROW), holderScript.height / 2 - (i - 1) / CARD_NUM_PER_ROW * holderScript.height / CARD_NUM_PER_COL);
            loc.y -= 5;
            card.transform.localPosition = new UnityEngine.Vector3(card.width / 2 * card.transform.localScale.x + loc.x, -card.height / 2 * card.transform.localScale.y + loc.y);
        }
        widget.gameObject.SetActive(false);
        mLeftArrow = GameUITools.FindChild<UISprite>(gameObject, "btnToLeft");
        mRightArrow = GameUITools.FindChild<UISprite>(gameObject, "btnToRight");
        UIEventListener.Get(mLeftArrow.gameObject).onClick = TurnLeft;
        UIEventListener.Get(mRightArrow.gameObject).onClick = TurnRight;
        mSuitName = GameUITools.FindChild<UILabel>(gameObject, "name");
        mSuitScore = GameUITools.FindChild<UILabel>(gameObject, "score");
        mScoreIcon = GameUITools.FindChild<UISprite>(gameObject, "scoreIcon");
        mCupNum = GameUITools.FindChild<UISprite>(gameObject, "cupNum");
    }

    public void ResetData()
    {
        if (mClothModel == null)
            return;
        mDatas.Clear();
        for (int i = 0; i < mClothModel.suitGoods.Count; i++)
            mDatas.Add(mClothModel.suitGoods[i]);
        // Sorted ascending by stage, so page order follows stage order.
        mDatas.Sort(SuitGoodCompare);
    }

    private int SuitGoodCompare(BaseData bleft, BaseData bright)
    {
        SuitData dleft = bleft as SuitData;
        SuitData dright = bright as SuitData;
        return dleft.stage - dright.stage;
    }

    public void Refresh()
    {
        ResetData();
        UpdateAllItems();
    }

    private void UpdateAllItems()
    {
        if (mClothModel == null || mBagModel == null)
            return;
        // Makes the following TurnToPage jump straight to the stage page rather than animate from
        // wherever the grid was.
        mIsFirstOpen = true;
        CreatePages();
        UpdatePages();
        
        mCurIndex = curStagePageIndex();
        TurnToPage(mCurIndex >= 0 ? mCurIndex : mDefaultIndex);
        UpdatePoints();
        UpdatePageContent(mCurIndex);
    }
    
    public void JumpToCurStagePage()
    {
        jumpToPage(curStagePageIndex());
    }

    /// <summary>
    /// Returns the index of the first suit whose stage equals the player's stage, or 0 when there
    /// is no player or no match.
    /// </summary>
    private int curStagePageIndex()
    {
        if (SelfPlayer.inst != null && mDatas != null)
        {
            for (int i = 0; i < mDatas.Count; i++)
            {
                SuitData suit = mDatas[i] as SuitData;
                if (suit != null && suit.stage == SelfPlayer.inst[PlayerInfoType.stage])
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Only ever adds pages, starting after the existing ones, so a refresh with fewer suits leaves
    /// the extras for UpdatePages to hide. Each new page's six cards get the card script and this
    /// panel's injected models.
    /// </summary>
    private void CreatePages()
    {
        for (int i = mPages.Count + 1; i <= totPageNum; i++)
        {
            GameObject Page = GameUITools.AddNewChild(mGridCenterScript.gameObject, mPrefabPage);
            Page.name = "pageHolder" + i;
            mPages.Add(Page);

            for (int j = 1; j <= CARD_NUM_PER_PAGE; j++)
            {
                GameObject card = GameUITools.FindChild(Page, "card" + j);
                card.SetActive(true);
                ClothSuitSimplePageCard cardScript = card.AddMissingComponent<ClothSuitSimplePageCard>();
                cardScript.InjectOtherModels(mModels);
                mCards.Add(cardScript);
            }
        }
        mGridScript.repositionNow = true;
        mGridScript.Reposition();
    }

    private void UpdatePages()
    {
        if (SelfPlayer.inst == null)
            return;


        mDefaultIndex = 0;
        int i = 0;
        for (; i < mPages.Count; i++)
        {
            // Pages beyond the page count are moved out of the grid and disabled, so repositioning
            // and centering see only the pages in use.
            if (i < totPageNum)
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
        // Every card is emptied first, so a hidden page, or a page whose suit has fewer cloths,
        // keeps no earlier item.
        for (i = 0; i < mCards.Count; i++)
            mCards[i].SetEmpty();
        for (i = 0; i < mPages.Count && i < mDatas.Count ; i++)
        {
            for (int j = 0; j < CARD_NUM_PER_PAGE; j++)
            {
                // Page i shows suit i, and card j shows that suit's cloth j; cloths past the sixth
                // get no card. Example: page 2, card 3 is mCards[2 * 6 + 3] = mCards[15].
                int cardIndex = i * CARD_NUM_PER_PAGE + j;
                int dataIndex = j;
                SuitData curData = mDatas[i] as SuitData;
                if (cardIndex < mCards.Count && dataIndex < curData.cloths.Count)
                    mCards[cardIndex].SetData(curData.cloths[dataIndex]);
            }
        }
        UpdatePoints();
    }
    private void TurnLeft(GameObject go)
    {
        int toIndex = mCurIndex - 1;
        if (toIndex >= 0)
            TurnToPage(toIndex);
    }
    private void TurnRight(GameObject go)
    {
        int toIndex = mCurIndex + 1;
        if (toIndex < totPageNum)
            TurnToPage(toIndex);
    }
    private void OnCenterCallBack(GameObject centerGO)
    {
        mGridCenterScript.springStrength = SPRING_STRENTH_DEFAULT;
        // centerGO is matched against the page list to get its index; a page outside the list
        // leaves mCurIndex unchanged.
        for (int i = 0; i < mPages.Count; i++)
            if (mPages[i] == centerGO)
            {
                DebugUtil.Log("Dev OnCenterCallBack: " + i);
                mCurIndex = i;
                SetGray(mLeftArrow, mCurIndex == 0);
                SetGray(mRightArrow, mCurIndex == totPageNum - 1);
            }
        UpdatePageContent(mCurIndex);
        UpdatePoints();
    }
    private void SetGray(UISprite sp, bool isGray)
    {
        GameUITools.SetDark(sp.gameObject, isGray);
    }
    /// <summary>
    /// Shows the suit on page i: its name, its minimum score with a plus sign and a cup sprite
    /// named by stage, then hands the suit to pageChangeCallBack. An index past the suit list only
    /// updates mCurIndex and the score icon.
    /// </summary>
    private void UpdatePageContent(int i)
    {
        mCurIndex = i;
        IconUtils.LoadItemIcon(mScoreIcon, 20);
        if (mDatas != null && i < mDatas.Count)
        {
            SuitData curData = mDatas[i] as SuitData;
            if (curData != null)
            {
                mSuitName.text = curData.name;
                mSuitScore.text = curData.minScore+"+";
            }
            if (pageChangeCallBack != null)
                pageChangeCallBack(curData);
            if(mCupNum != null)
                mCupNum.spriteName = "word_renshu_" + curData.stage;
        }
    }
    /// <summary>
    /// Adds dots until there is one per page, then lays out the active dots centered on zero, 36
    /// units apart, with the highlighted sprite on the current page. For three pages, curX = -(3 -
    /// 1) * 18 = -36, so the dots sit at -36, 0 and 36.
    /// </summary>
    private void UpdatePoints()
    {
        int i = mPointList.Count + 1;
        GameObject go;
        for (; i <= totPageNum; i++)
        {
            go = GameUITools.AddNewChild(mPoints, mPointPrefab);
            mPointList.Add(go.AddMissingComponent<UISprite>());
        }
        const int width = 36;
        int curX = -(totPageNum - 1) * (width / 2);
        i = 0;
        for (; i < mPointList.Count; i++)
        {
            if (i < totPageNum)
            {
                mPointList[i].gameObject.SetActive(true);
                if (i == mCurIndex)
                    mPointList[i].spriteName = "panel_dijiyexianshi2";
                else
                    mPointList[i].spriteName = "panel_dijiyexianshi";
                mPointList[i].transform.localPosition = new UnityEngine.Vector3(curX + i * width, 0, 0);
            }
            else
                mPointList[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// An index outside the page list only updates the arrow greying. The first call after a
    /// refresh jumps through FirstOpen; later calls animate with the default spring. mCurIndex is
    /// set at once rather than waiting for OnCenterCallBack.
    /// </summary>
    private void TurnToPage(int toIndex)
    {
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
        SetGray(mLeftArrow, mCurIndex == 0);
        SetGray(mRightArrow, mCurIndex == totPageNum - 1);
    }

    /// <summary>
    /// 外部调用滚动条翻页信息接口
    /// </summary>
    /// <param name="toIndex"></param>
    public void TurnToPageIEnumerator(int toIndex)
    {
        // Makes the same instant jump as on first open, but also updates mCurIndex and the arrows
        // itself.
        StartCoroutine(jumpToPageTwo(toIndex));
    }

    private void FirstOpen(int toIndex)
    {
        StartCoroutine(jumpToPage(toIndex));
        mIsFirstOpen = false;
    }

    private IEnumerator jumpToPage(int toIndex)
    {
        // WaitForSeconds defers the centering to a later frame, after this frame's grid
        // reposition; the max spring strength then makes the move almost instant.
        yield return new UnityEngine.WaitForSeconds(0.001f);
        mGridCenterScript.springStrength = SPRING_STRENTH_MAX;
        mGridCenterScript.CenterOn(mPages[toIndex].transform);
    }

    private IEnumerator jumpToPageTwo(int toIndex)
    {
        yield return new UnityEngine.WaitForSeconds(0.001f);
        mGridCenterScript.springStrength = SPRING_STRENTH_MAX;
        mGridCenterScript.CenterOn(mPages[toIndex].transform);
        mCurIndex = toIndex;
        SetGray(mLeftArrow, mCurIndex == 0);
        SetGray(mRightArrow, mCurIndex == totPageNum - 1);
    }


    #endregion
    public System.Action<BaseData> pageChangeCallBack = null;

}
