/*
 * Runs the chat add-on popup with two module tabs. Module 1 is a paged grid of face icons, and
 * module 2 hands off to SentencePanel. Clicking a face dispatches eventTouchOnFace on ChatModel.
 * While open, the panel listens for event_chat_content_sending and closes itself when the outgoing
 * content has certain unit types. It never hides itself directly: closing dispatches eventOpenView
 * with isShow false. Page-indicator tabs are cloned from a hidden prefab, and scrolling the face
 * panel keeps the highlighted tab in step with the visible page.
 */
using UnityEngine;
using System.Collections.Generic;
using pb;
using Interface.Base;

public class ChatModulePanel : PopContainer
{
    /// <summary>
    /// Per-module flags indexed module-1; SetModule selects a tab only when its flag is true.
    /// </summary>
    bool[] Module_Open_State = new bool[] { true, true };

    private const int MODULE_NUM = 2;

    private ChatModel mChatModel;
    private BagModel mBagModel;
    private bool mInitDone = false;

    private List<GameObject> mPageTabs = new List<GameObject>();

    UIScrollView mScrollView;
    GameObject mPageTabParent;
    GameObject mPageTabPrefab;
    GameObject mContainer;
    UISprite mFaceItemSpritePrefab;
    /// <summary>
    /// Clip region of the scroll panel recorded at Init. Its z (width) and w (height) are one page
    /// of the face grid.
    /// </summary>
    Vector4 mScrollViewRegion;
    /// <summary>
    /// Module numbers count from 1 and match the tab_N suffixes.
    /// </summary>
    private int mCurrentModule = 1;

    private ViewInfo.Opener mOpener = ViewInfo.Opener.None;

    SentencePanel mSentencePanel;

    GameObject mTouchBg;

    void Awake()
    {
        parent = GameUITools.ui.gameObject;
    }

    void Init()
    {
        if (!mInitDone)
        {
            base.Start();
            mInitDone = true;
            // mChatModel is taken from the ChatModel singleton, replacing anything that
            // InjectOtherModels stored earlier.
            mChatModel = ChatModel.GetInstance();
            UIEventListener.Get(Find("btn_close")).onClick = SelfClose;
            for (int i = 1; i <= MODULE_NUM; i++)
            {
                UIToggle tab = Find<UIToggle>("moduleTabs/tab_" + i);
                if (tab != null)
                {
                    EventDelegate.Add(tab.onChange, OnModuleChange);
                }
            }

            mContainer = Find("Container");
            mScrollView = Find("scrollView").GetComponent<UIScrollView>();

            mScrollViewRegion = mScrollView.panel.baseClipRegion;
            // The first page tab in the scene acts only as a hidden template for BuildPageTabs.
            mPageTabPrefab = Find("pageTab_1");
            mPageTabPrefab.SetActive(false);
            mPageTabParent = Find("pageTabs");
            mFaceItemSpritePrefab = Find("faceItem").GetComponent<UISprite>();
            // Every clip move of the scroll panel updates the page indicator through OnScroll.
            mScrollView.gameObject.GetComponent<UIPanel>().onClipMove = OnScroll;

            GameObject sentenceBg = Find("sentenceBg");
            mSentencePanel = sentenceBg.AddMissingComponent<SentencePanel>();
            mSentencePanel.Init(mChatModel);

            mTouchBg = Find("touchBg");
            // Tapping the background outside the popup closes it through the same path as the
            // close button.
            UIEventListener.Get(mTouchBg).onClick = SelfClose;
        }
    }

    public override int[] OtherModelId
    {
        get { return new int[] { 7, 18 }; }
    }
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        mChatModel = modelsI[0] as ChatModel;
        mBagModel = modelsI[1] as BagModel;
    }

    public void Show(bool isShow = true, ViewInfo.Opener opener = ViewInfo.Opener.None)
    {
        // The opener is stored before base.Show, so it is already set when ToShow runs.
        mOpener = opener;
        base.Show(isShow);
    }

    protected override void ToShow()
    {
        base.ToShow();
        if (isShowing)
        {
            Init();

            ShowModuleContent();

            mChatModel.AddEventListener("event_chat_content_sending", TryToClose);
        }
        else
        {
            mChatModel.RemoveEventListener("event_chat_content_sending", TryToClose);
        }
    }

    void OnModuleChange()
    {
        // NGUI sets UIToggle.current to the toggle whose change is being reported. The active tab
        // hides its sprite, and the inactive one shows it again.
        UIToggle tab = UIToggle.current;
        if (tab.value)
        {
            tab.gameObject.GetComponent<UISprite>().enabled = false;
            string name = tab.name;
            // Strips the first four characters, so "tab_2" becomes module 2.
            int moduleIndex = int.Parse(name.Remove(0, 4));
            if (!IsEnableToShowModule(moduleIndex, true))
            {
                SetModule(mCurrentModule);
            }
            else
            {
                // Reselecting the module that is already open does not rebuild its content.
                if (moduleIndex != mCurrentModule)
                {
                    mCurrentModule = moduleIndex;
                    ShowModuleContent();
                }
            }
        }
        else
        {
            tab.gameObject.GetComponent<UISprite>().enabled = true;
        }
    }

    bool IsEnableToShowModule(int moduleIndex, bool showTip = false)
    {
        switch (moduleIndex)
        {
            case 1:
            case 2:
            default:
                return true;
        }
    }

    void OnFace(GameObject go)
    {
        mChatModel.DispatchEvent(new CustomEvent("eventTouchOnFace", int.Parse(go.name)));
    }

    void SetModule(int module)
    {
        UIToggle tab = Find<UIToggle>("moduleTabs/tab_" + module);
        if (tab != null)
        {
            // Module numbers beyond the flag array are ignored, so tab.value is set only for
            // modules 1 and 2.
            if (module <= Module_Open_State.Length)
            {
                if (Module_Open_State[module - 1])
                {
                    tab.value = true;
                    mCurrentModule = module;
                }
            }
        }
    }

    void ShowModuleContent()
    {
        if (!IsEnableToShowModule(mCurrentModule)) {
            SetModule(1);
            return;
        }

        // GetComponentsInChildren includes the container itself, so it is skipped, and every
        // descendant left from the previous module is destroyed.
        Transform[] tfGameObjTemp = mContainer.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tfGameObjTemp.Length; i++)
        {
            if (tfGameObjTemp[i].gameObject != mContainer)
                Destroy(tfGameObjTemp[i].gameObject);
        }

        mSentencePanel.Show(false, 100);
        mScrollView.gameObject.SetActive(false);

        switch (mCurrentModule)
        {
            case 1:
                {
                    mScrollView.gameObject.SetActive(true);
                    // Draws the face scroll view one level above this popup's panel.
                    mScrollView.panel.depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
                    AddFacesToContainer();
                    break;
                }
            case 2:
                {
                    ShowSentences();
                    break;
                }
        }

        mScrollView.ResetPosition();
    }

    void OnScroll(UIPanel panel)
    {
        // Turns the horizontal offset into a 1-based page number. With a width of 400, offsets
        // from 0 to 380 give page 1, and 381 gives ceil(401/400) = 2, so the page flips 20 units
        // before the boundary. Max keeps overscroll to the left at page 1.
        int index = Mathf.Max(1, Mathf.CeilToInt((panel.clipOffset.x + 20) / panel.baseClipRegion.z));
        SetPageTab(index);
    }

    void SetPageTab(int index)
    {
        for (int i = 0; i < mPageTabs.Count; i++)
        {
            mPageTabs[i].GetComponent<UISprite>().enabled = true;
        }
        // Every sprite is re-enabled first; then the tab for the current page is switched on and
        // its sprite hidden. An index past the tab count changes nothing.
        if (mPageTabs.Count >= index && mPageTabs[index - 1] != null)
        {
            mPageTabs[index - 1].GetComponent<UIToggle>().value = true;
            mPageTabs[index - 1].GetComponent<UISprite>().enabled = false;
        }
    }

    /// <summary>
    /// Reuses existing tab objects and clones only the shortfall. Tabs are laid out 77 units apart
    /// starting at x = 17, and any beyond number are deactivated. Since the layout loop turns every
    /// tab off, the closing block selects the first tab again.
    /// </summary>
    void BuildPageTabs(int number, bool isResetCurrentIndex = true)
    {
        if (isResetCurrentIndex)
        {
            if (mPageTabs.Count > 0 && mPageTabs[0] != null)
            {
                mPageTabs[0].GetComponent<UIToggle>().startsActive = true;
                mPageTabs[0].GetComponent<UISprite>().enabled = false;
                mPageTabs[0].GetComponent<UIToggle>().value = true;
            }
        }

        for (int i = mPageTabs.Count; i < number; i++)
        {
            GameObject tab = NGUITools.AddChild(mPageTabParent, mPageTabPrefab);
            tab.SetActive(true);
            tab.GetComponent<UISprite>().enabled = true;
            mPageTabs.Add(tab);
        }
        Vector3 orginalPos = mPageTabPrefab.transform.localPosition;
        int xOffset = 17;
        for (int i = 0; i < mPageTabs.Count; i++)
        {
            if (i < number)
            {
                mPageTabs[i].SetActive(true);
                mPageTabs[i].transform.localPosition = new Vector3(xOffset + 77 * i, orginalPos.y, orginalPos.z);
                mPageTabs[i].GetComponent<UIToggle>().value = false;
            }
            else mPageTabs[i].SetActive(false);
        }
        if (isResetCurrentIndex)
        {
            if (mPageTabs.Count > 0 && mPageTabs[0] != null)
            {
                mPageTabs[0].GetComponent<UIToggle>().startsActive = true;
                mPageTabs[0].GetComponent<UISprite>().enabled = false;
                mPageTabs[0].GetComponent<UIToggle>().value = true;
            }
        }
    }

    void HidePageTabs()
    {
        for (int i = 0; i < mPageTabs.Count; i++)
        {
            mPageTabs[i].SetActive(false);
        }
    }

    void AddFacesToContainer()
    {
        int faceMapCount = 39;
        float originalX, originalY;
        // 32 faces per page, laid out as 8 per row (totalFaceRow) in 4 rows (totalFaceColumn).
        int totalFace = 32; //一页显示多少个
        int totalFaceRow = 8;
        int totalFaceColumn = 4;//一页显示几行
        int pageId = 1;

        float scrollViewWidth = mScrollViewRegion.z;
        float scrollViewHeight = mScrollViewRegion.w;

        for (int i = 1; i <= faceMapCount; i++)
        {
            pageId = Mathf.CeilToInt((float)i / totalFace);
            // Rows are counted across pages. For face 33: page 2, row (33+7)/8 = 5, column 1. Its
            // y is h - 4·h/4 + h = h, the same as the top row of page 1, and its x is shifted one
            // page width. This lines up because 32 = 8·4.
            int row_id = (i + totalFaceRow - 1) / totalFaceRow;
            int column_id = i - (row_id - 1) * totalFaceRow;
            originalX = (pageId - 1) * scrollViewWidth + (column_id - 1) * scrollViewWidth / totalFaceRow;
            originalY = (pageId - 1) * scrollViewHeight + (row_id - 1) * scrollViewHeight / totalFaceColumn * -1 + scrollViewHeight;
            int index = i % faceMapCount;
            index = index == 0 ? faceMapCount : index;
            // The prefab's sprite name is changed before each clone, so every copy takes the
            // current face. For i up to 39 the sprite index equals i.
            mFaceItemSpritePrefab.spriteName = "face_#" + index;
            mFaceItemSpritePrefab.MakePixelPerfect();
            GameObject go = NGUITools.AddChild(mContainer, mFaceItemSpritePrefab.gameObject);
            go.SetActive(true);
            // Naming the clone with its number lets OnFace parse the face id back from the name.
            go.name = i.ToString();
            go.transform.localPosition = new Vector3(originalX + 30, originalY - 30, 0);
            go.transform.parent = mContainer.transform;// This is setted to fit the UIAnchor.in order to adjust its position by anchor
            UIEventListener.Get(go).onClick = OnFace;
        }
        // adjust container's width
        int totalPage = Mathf.CeilToInt((float)faceMapCount / totalFace);
        mContainer.GetComponent<UISprite>().width = (int)(totalPage * scrollViewWidth);

        BuildPageTabs(totalPage);
    }

    void ShowSentences()
    {
        mSentencePanel.Show(true, this.gameObject.GetComponent<UIPanel>().depth + 1);
        // With zero pages every existing page tab is deactivated, since the sentence view has no
        // paging.
        BuildPageTabs(0);
    }


    void TryToClose(IEvent e)
    {
        ChatContent chatContent = (ChatContent)e.eventData;
        for (int i = 0; i < chatContent.units.Count; i++)
        {
            // The panel closes if any unit of the outgoing content has one of these content types;
            // the check covers every unit.
            if (chatContent.units[i].contentType == 3 ||
               chatContent.units[i].contentType == 5 ||
               chatContent.units[i].contentType == 13 ||
               chatContent.units[i].contentType == 4 ||
               chatContent.units[i].contentType == 2)
            {
                SelfClose();
            }
        }
    }

    void SelfClose(GameObject go = null)
    {
        // The panel is closed by asking the view system to hide ChatModuleviewPanel rather than by
        // calling Show(false).
        ViewInfo viewInfo = new ViewInfo { viewType = "ChatModuleviewPanel" };
        viewInfo.isShow = false;
        mChatModel.DispatchEvent(new CustomEvent("eventOpenView", viewInfo));
    }
}
