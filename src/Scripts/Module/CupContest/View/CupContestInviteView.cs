/*
 * Shows invite candidates as horizontally paged cards, six per page, in an NGUI grid that centers
 * one page at a time. Awake builds the page template once by cloning a card six times into it.
 * UpdateTypes picks which list feeds the cards, CreatePages clones the template until there are
 * enough pages, and UpdatePages shows, hides and fills them. Pages, cards and page dots are only
 * ever added, never destroyed, so surplus ones are hidden and reused when the list grows.
 * mCurIndex is shared by the arrow buttons, the dots and the centering callback, which keeps it in
 * step when the user drags.
 */
using System.Collections;
using System.Collections.Generic;
using pb;
using UnityEngine;

public class CupContestInvitePageView : CupContestBaseInjectView
{
    private const int LEVEL_ADJUST = 5;
    private const float SPRING_STRENTH_DEFAULT = 16.0f;
    private const float SPRING_STRENTH_MAX = 1000000.0f;
    private const int CARD_NUM_PER_COL = 6;
    private const int CARD_NUM_PER_ROW = 1;
    private const int CARD_NUM_PER_PAGE = 6;
    private List<GameObject> mPages = new List<GameObject>();
    private List<CupContestInviteCard> mCards = new List<CupContestInviteCard>();
    private List<user_temp_info> mDatas = new List<user_temp_info>();

    /// <summary>
    /// Number of entries in the current list, or zero when there is no list.
    /// </summary>
    private int mDataNums { get { return mDatas != null ? mDatas.Count : 0; } }
    /// <summary>
    /// Ceiling division with a floor of one page: 0 entries gives 1 page, 6 gives 1, and 13 gives
    /// (13+5)/6 = 3.
    /// </summary>
    private int totPage { get { return Mathf.Max(1, (mDataNums + CARD_NUM_PER_PAGE - 1) / CARD_NUM_PER_PAGE); } }

    private UICenterOnChild mGridCenterScript;
    private UIGrid mGridScript;
    private GameObject mPrefabPage;
    private UISprite mLeftArrow;
    private UISprite mRightArrow;

    private int mDefaultIndex = 0;
    /// <summary>
    /// Stays -1 until a page is first shown, so UpdateAllItems falls back to mDefaultIndex.
    /// </summary>
    private int mCurIndex = -1;
    /// <summary>
    /// While true, the next TurnToPage jumps straight to the page instead of scrolling.
    /// </summary>
    private bool mIsFirstOpen = true;

    private InvitePanelType mPanelType = InvitePanelType.party;

    private GameObject mPoints;
    private GameObject mPointPrefab;
    private List<UISprite> mPointList = new List<UISprite>();

    private void UnListen()
    {
    }

    public void Listen()
    {
        UnListen();
    }

    private void Awake()
    {
        mPoints = GameUITools.FindChild(gameObject, "Points");
        mPointPrefab = GameUITools.FindChild(gameObject, "Points/point");
        mGridCenterScript = GameUITools.FindChild<UICenterOnChild>(gameObject, "scrollview/pagegrids");
        mGridScript = GameUITools.FindChild<UIGrid>(gameObject, "scrollview/pagegrids");
        mGridCenterScript.onCenter = new UICenterOnChild.OnCenterCallback(OnCenterCallBack);

        mPrefabPage = GameUITools.FindChild(gameObject, "PageHolder");
        UIWidget cardWidget = GameUITools.FindChild<UIWidget>(gameObject, "card");
        UIWidget pageWidget = NGUITools.AddMissingComponent<UIWidget>(mPrefabPage);
        // Each card's corner is placed on a cell of a one-column, six-row layout over the page
        // widget. With a page 600 high, card i starts at 300 - (i-1)*100, so card1 is at 300 and
        // card6 at -200. The card is then offset by half its own width and height.
        for (int i = 1; i <= CARD_NUM_PER_PAGE; i++)
        {
            UIWidget card = GameUITools.AddNewChild<UIWidget>(mPrefabPage, cardWidget);
            card.name = "card" + i;
            Vector3 pos = new Vector3(-pageWidget.width / 2 + (i - 1) % CARD_NUM_PER_ROW * (pageWidget.width / CARD_NUM_PER_ROW),
                pageWidget.height / 2 - (i - 1) / CARD_NUM_PER_ROW * pageWidget.height / CARD_NUM_PER_COL);
            card.transform.localPosition = new Vector3(card.width / 2 + pos.x, -card.height / 2 + pos.y);

            var bg = GameUITools.FindChild<UISprite>(card.gameObject, "bg");
            if (bg != null)
            {
                // Odd and even slots alternate between two backgrounds, striping the rows.
                if (i % 2 == 1) bg.spriteName = "panel_xinxizidi";
                else bg.spriteName = "panel_xinxilandi";
            }

        }

        // The source card is only used for cloning, so it is hidden once the template is filled.
        cardWidget.gameObject.SetActive(false);

        mLeftArrow = GameUITools.FindChild<UISprite>(gameObject, "btnToLeft");
        mRightArrow = GameUITools.FindChild<UISprite>(gameObject, "btnToRight");

        UIEventListener.Get(mLeftArrow.gameObject).onClick = TurnLeft;
        UIEventListener.Get(mRightArrow.gameObject).onClick = TurnRight;

        UISprite moneyIcon = Find<UISprite>("titles/scoreIcon");
        IconUtils.LoadItemIcon(moneyIcon, 20);
    }

    private bool mIsToSortGoods = false;

    private void ResetPartyData()
    {
        // Only the online type takes entries from the model. Party and friend get a fresh empty
        // list, so all their cards show empty. Each Reset method acts only when its type is the
        // current one, so ResetData applies just one of them.
        if (mPanelType == InvitePanelType.party && mCupContestModel != null)
        {
            mDatas = new List<user_temp_info>();
        }
    }
    private void ResetFriendData()
    {
        if (mPanelType == InvitePanelType.friend && mCupContestModel != null)
        {
            mDatas = new List<user_temp_info>();
        }
    }
    private void ResetOnlineData()
    {
        if (mPanelType == InvitePanelType.online && mCupContestModel != null)
        {
            mDatas = mCupContestModel.onlines;
        }
    }

    public void ResetData()
    {
        ResetPartyData();
        ResetFriendData();
        ResetOnlineData();
    }

    public bool isAvailabel(object data)
    {
        return true;
    }

    public void UpdateTypes(InvitePanelType panelType)
    {
        // Switching to another type starts again at page 0. Refreshing the same type keeps the
        // current page, which UpdateAllItems clamps to the new page count.
        bool different = mPanelType != panelType;
        mPanelType = panelType;
        if (different)
        {
            mCurIndex = 0;
        }
        ResetData();
        UpdateAllItems();
    }

    public void UpdateOnlinesState()
    {
        // Refreshes every built card, hidden ones included, without binding new data.
        for (int i = 0; i < mCards.Count; i++) if (mCards[i] != null) mCards[i].UpdateState();
    }

    private void UpdateAllItems()
    {
        if (mCupContestModel == null) return;
        // The grid has just been rebuilt, so the coming TurnToPage jumps instead of scrolling.
        mIsFirstOpen = true;
        CreatePages();
        UpdatePages();
        // For example, if the view is on index 2 and the list shrinks to 7 entries, totPage is 2,
        // so the view goes to index 1.
        TurnToPage(Mathf.Min(mCurIndex >= 0 ? mCurIndex : mDefaultIndex, totPage - 1));
        UpdatePoints();
    }

    private void CreatePages()
    {
        // Starts after the pages already built, so repeated calls add only the shortfall. Cards
        // are appended page by page, so mCards[k] is slot k%6+1 of page k/6, which matches data
        // index k.
        for (int i = mPages.Count + 1; i <= totPage; i++)
        {
            GameObject page = GameUITools.AddNewChild(mGridCenterScript.gameObject, mPrefabPage);
            page.name = "pageHolder" + i;
            mPages.Add(page);
            for (int j = 1; j <= CARD_NUM_PER_PAGE; j++)
            {
                GameObject card = GameUITools.FindChild(page, "card" + j);
                card.SetActive(true);
                CupContestInviteCard invitecard = NGUITools.AddMissingComponent<CupContestInviteCard>(card);
                invitecard.InjectOtherModels(mModels);
                mCards.Add(invitecard);
            }
        }
        mGridScript.repositionNow = true;
        mGridScript.Reposition();
    }

    private void UpdatePages()
    {
        if (SelfPlayer.inst == null) return;
        mDefaultIndex = 0;
        for (int i = 0; i < mPages.Count; i++)
        {
            if (i < totPage)
            {
                // Pages past the needed count are moved out of the grid before repositioning, so
                // the grid lays out and centers only visible pages. They come back when they are
                // needed again.
                mPages[i].transform.parent = mGridCenterScript.transform;
                mPages[i].SetActive(true);
            }
            else
            {
                mPages[i].transform.parent = gameObject.transform;
                mPages[i].SetActive(false);
            }
        }

        if (mGridCenterScript != null)
        {
            mGridScript.repositionNow = true;
            mGridScript.Reposition();
        }

        // Card k shows entry k, and only the online type binds data. The next loop blanks the
        // cards past the end of the list.
        for (int i = 0; i < mDataNums && i < mCards.Count; i++)
        {
            if (mPanelType == InvitePanelType.online)
            {
                mCards[i].SetData(mDatas[i]);
            }
            else mCards[i].SetEmpty();
        }
        for (int i = mDataNums; i < mCards.Count; i++) mCards[i].SetEmpty();
        UpdatePoints();
    }

    private void TurnLeft(GameObject go)
    {
        int toIndex = mCurIndex - 1;
        // The left arrow stops at the first page.
        if (toIndex >= 0) TurnToPage(toIndex);
    }

    private void TurnRight(GameObject go)
    {
        int toIndex = mCurIndex + 1;
        // The right arrow stops at totPage - 1, even when hidden pages exist beyond it.
        if (toIndex < totPage) TurnToPage(toIndex);
    }

    void OnCenterCallBack(GameObject centerGO)
    {
        // Restores the normal spring after a jump made at maximum strength, so later drags and
        // arrow turns animate.
        mGridCenterScript.springStrength = SPRING_STRENTH_DEFAULT;
        // Also fires when a drag settles, which keeps mCurIndex and the arrows in step with the
        // page that ended up in the center.
        for (int i = 0; i < mPages.Count; i++) if (mPages[i] == centerGO)
            {
                DebugUtil.Log("Kpr OnCenterCallBack: " + i);
                mCurIndex = i;
                mLeftArrow.gray = mCurIndex == 0;
                mRightArrow.gray = mCurIndex == totPage - 1;
            }
        UpdatePoints();
    }

    private void UpdatePoints()
    {
        for (int i = mPointList.Count + 1; i <= totPage; i++)
        {
            var item = GameUITools.AddNewChild(mPoints, mPointPrefab);
            mPointList.Add(item.AddMissingComponent<UISprite>());
        }
        // Dots sit 36 apart, centered on zero. With 3 pages startPos is -36, so the dots are at
        // -36, 0 and 36.
        int pitch = 36;
        int startPos = -(totPage - 1) * (pitch / 2);
        for (int i = 0; i < mPointList.Count; i++)
        {
            if (i < totPage)
            {
                mPointList[i].gameObject.SetActive(true);
                if (i == mCurIndex) mPointList[i].spriteName = "panel_dijiyexianshi2";
                else mPointList[i].spriteName = "panel_dijiyexianshi";

                mPointList[i].transform.localPosition = new Vector3(startPos + i * pitch, 0);
            }
            else mPointList[i].gameObject.SetActive(false);
        }
    }

    public void TurnToPage(int toIndex)
    {
        // Bounded by the pages built, which can exceed totPage because pages are kept. An index
        // out of range leaves mCurIndex unchanged but still refreshes the arrows.
        if (mPages != null && toIndex >= 0 && toIndex < mPages.Count)
        {
            if (!mIsFirstOpen)
            {
                mGridCenterScript.springStrength = SPRING_STRENTH_DEFAULT;//smoorth
                mGridCenterScript.CenterOn(mPages[toIndex].transform);
            }
            else
            {
                FirstOpen(toIndex);
            }
            // Set before the scroll finishes. OnCenterCallBack sets it again when the page
            // arrives.
            mCurIndex = toIndex;
        }

        mLeftArrow.gray = mCurIndex == 0;
        mRightArrow.gray = mCurIndex == totPage - 1;
    }

    public void TurnToPageIEnumerator(int toIndex)
    {
        // Jumps like the first open does, but also sets mCurIndex and the arrows itself and leaves
        // mIsFirstOpen untouched.
        StartCoroutine(jumpToPageTwo(toIndex));
    }

    private void FirstOpen(int toIndex)
    {
        // The flag is cleared at once, before the coroutine runs, so only this call jumps.
        StartCoroutine(jumpToPage(toIndex));
        mIsFirstOpen = false;
    }

    /*去力王当前页*/
    private IEnumerator jumpToPage(int toIndex)
    {
        // The short wait lets the grid repositioning done just before take effect first. The very
        // large spring strength then makes the centering almost immediate.
        yield return new WaitForSeconds(0.001f);
        mGridCenterScript.springStrength = SPRING_STRENTH_MAX;
        mGridCenterScript.CenterOn(mPages[toIndex].transform);
    }

    /*去力王当前页*/
    private IEnumerator jumpToPageTwo(int toIndex)
    {
        yield return new WaitForSeconds(0.001f);
        mGridCenterScript.springStrength = SPRING_STRENTH_MAX;
        mGridCenterScript.CenterOn(mPages[toIndex].transform);
        mCurIndex = toIndex;
        mLeftArrow.gray = mCurIndex == 0;
        mRightArrow.gray = mCurIndex == totPage - 1;
    }
}
