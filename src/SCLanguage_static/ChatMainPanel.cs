/*
 * Runs the full-screen chat window: seven channel tabs, a scrolling message list, an input group
 * and pop-up pickers for sub-channels. Lazy Init wires every child the first time ToShow runs.
 * After that, ShowCurrentChannel refills the list from ChatModel for the selected channel. While
 * the panel is visible, it listens for ChatModel add, update and delete events and SceneModel
 * state changes, and it drops those listeners when hidden. Channel 2 shows a party tip in place of
 * messages. Channels 5 and 6 show a change button that asks the server for options and then opens
 * the area or channel picker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Interface.Base;
using GameData;

public class ChatMainPanel : PopContainer
{
    /// <summary>
    /// Holds no items in the shown code beyond being emptied each time a channel is shown.
    /// </summary>
    private Queue<ChatContent> mCacheChatInfoQueue = new Queue<ChatContent>();
    /// <summary>
    /// While true, add and delete events for the displayed channel are ignored, so the list stays
    /// as it is.
    /// </summary>
    private bool mIsLock = false;

    private ChatMainScrollView mChatMainScrollView;
    private GameObject mPartyTipPanel;

    private GameObject mChangeChannelObj;
    private UILabel mPartyTipLabel;

    private ChatChooseAreaPanel mChatChooseAreaPanel;
    private ChatChooseChanelPanel mChatChooseChanelPanel;

    /// <summary>
    /// Tab labels by position, so channel n uses index n-1; Init fills all seven.
    /// </summary>
    private UILabel[] mTabLabels = new UILabel[7];
    /// <summary>
    /// Colour for the labels of unselected tabs; the selected tab's label is white.
    /// </summary>
    private Color32 tabColor = new Color32(113, 137, 163, 255);

    //输入框
    private ChatInputPanel mInputPanel;

    private ChatModulePanel mModulePanel;

    bool mIsInit;

    UIWidget mPanelWidget;
    UISprite mBg;
    UISprite mBgFrame;
    UISprite mScrollBg;

    ChatModel mChatModel;
    SceneModel mSceneModel;
    MainViewModel mMainViewModel;
    CupContestModel mCupContestModel;
    BattleModel mBattleModel;

    void Awake()
    {
        // Makes this panel a child of the game's UI root object.
        parent = GameUITools.ui.gameObject;
    }
    void Init()
    {
        // ToShow calls Init on every show, and this flag limits the lookups and handler wiring to
        // the first call.
        if (mIsInit) return;

        mIsInit = true;
        // The container's Start setup runs here, as part of the lazy init, before any child is
        // looked up.
        base.Start();

        mChatMainScrollView = Find("mainScrollView").AddMissingComponent<ChatMainScrollView>();
        mChatMainScrollView.Init();
        mChatMainScrollView.SetAdjustBackGroud(Find("scrollBackGround"));
        mPartyTipPanel = Find("partyTip");
        mPartyTipLabel = Find<UILabel>("partyTip/tip");
        if (mPartyTipLabel != null)
            mPartyTipLabel.text = LanguageManager.inst.GetStr("CHAT_JOIN_PARTY_TIP");

        UIButton partyTipButton = Find<UIButton>("partyTip/ButtonAnnounce");
        if (partyTipButton != null)
            UIEventListener.Get(partyTipButton.gameObject).onClick = OnPartyTipButton;

        mChangeChannelObj = Find("changeBg");
        UIEventListener.Get(mChangeChannelObj).onClick = OnClickChangeChanel;

        mChatChooseAreaPanel = Find<ChatChooseAreaPanel>("chooseArea");
        mChatChooseAreaPanel.ChooseAreaCallback = ChooseArea;
        mChatChooseAreaPanel.SetAdjustBackGroud(Find("scrollBackGround"));
        mChatChooseAreaPanel.Init(mChatModel);

        mChatChooseChanelPanel = Find<ChatChooseChanelPanel>("chooseChanel");
        mChatChooseChanelPanel.ChooseAreaCallback = ChooseChanel;
        mChatChooseChanelPanel.SetAdjustBackGroud(Find("scrollBackGround"));
        mChatChooseChanelPanel.Init(mChatModel);

        mInputPanel = Find("inputGroup").AddMissingComponent<ChatInputPanel>();
        mInputPanel.Init(Find("inputGroup"), ViewInfo.Opener.MainPanel, 6);
        mInputPanel.RegisterModels(mChatModel, mCupContestModel, mBattleModel);
        mInputPanel.SetChatModulePanel(mModulePanel);

        UIEventListener.Get(Find("btn_close")).onClick = OnCloseClick;

        // All seven tabs share OnTabClick, which works out the channel from the last character of
        // the tab object's name.
        var tab = Find<UIToggle>("tab_" + 1);
        UIEventListener.Get(tab.gameObject).onClick = OnTabClick;

        tab = Find<UIToggle>("tab_" + 2);
        UIEventListener.Get(tab.gameObject).onClick = OnTabClick;

        tab = Find<UIToggle>("tab_" + 3);
        UIEventListener.Get(tab.gameObject).onClick = OnTabClick;

        tab = Find<UIToggle>("tab_" + 4);
        UIEventListener.Get(tab.gameObject).onClick = OnTabClick;

        tab = Find<UIToggle>("tab_" + 5);
        UIEventListener.Get(tab.gameObject).onClick = OnTabClick;

        tab = Find<UIToggle>("tab_" + 6);
        UIEventListener.Get(tab.gameObject).onClick = OnTabClick;

        tab = Find<UIToggle>("tab_" + 7);
        UIEventListener.Get(tab.gameObject).onClick = OnTabClick;

        // Tab i's label is stored at index i-1, matching the channel-to-index rule used by
        // InitTabLabelColor and UpdateTabTitles.
        for (int i = 1; i <= 7; i++) 
        {
            UILabel label = Find<UILabel>("tab_" + i + "/Label");
            mTabLabels[i-1] = label;
        }
        InitTabLabelColor(mChatModel.GetChannel());

        mPanelWidget = Find<UIWidget>("panel");
        mBg = Find<UISprite>("background");
        mBgFrame = Find<UISprite>("backgroundframe");
        mScrollBg = Find<UISprite>("scrollBackGround");
    }

    /// <summary>
    /// Paints the label of tab curTab white and all the others in tabColor; curTab counts from 1.
    /// </summary>
    void InitTabLabelColor(int curTab)
    {
        for (int i = 1; i <= 7; i++ ) 
        {
            if (i == curTab)
            {
                mTabLabels[i - 1].color = Color.white;
            }
            else 
            {
                mTabLabels[i - 1].color = tabColor;
            }
        }
    }

    /// <summary>
    /// Created by CallCloseTween and reused across closes; InitPanelTweenParam reads it on each
    /// show.
    /// </summary>
    private TweenPosition tweenBack = null;

    /// <summary>
    /// Stops and rewinds the close slide and puts the panel back at the origin, so a window that
    /// slid off-screen on its last close reopens in place.
    /// </summary>
    void InitPanelTweenParam()
    {
        if (tweenBack != null) 
        {
            tweenBack.enabled = false;
            tweenBack.ResetToBeginning();
            this.gameObject.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Stretches the backgrounds by however much the screen is taller than 640. For a UI height of
    /// 720, addHeight is 80, giving 610, 710 and 585 for the background, frame and scroll
    /// background. The change button then sits at y = -585 + 14 = -571. Heights under 640 are
    /// clamped to 640.
    /// </summary>
    void AdjustPanelHeight()
    {
        int standerUIHeight = 640;
        int bgHeightStand = 530;
        int bgFrameStand = 630;
        int scrollBgStand = 505;

        int uiHeight = Mathf.Max(standerUIHeight, (int)GameUITools.uiHeight);
        int addHeight = uiHeight - standerUIHeight;

        // Skips the resize when the panel already matches within one unit, which avoids a
        // clip-size update on every show.
        if (Mathf.Abs(uiHeight - mPanelWidget.height) > 1)
        {
            mPanelWidget.height = uiHeight;
            mBg.height = bgHeightStand + addHeight;
            mBgFrame.height = bgFrameStand + addHeight;
            mScrollBg.height = scrollBgStand + addHeight;

            // Keeps the change-channel button 14 units above the bottom edge of the scroll
            // background.
            mChangeChannelObj.transform.localPosition = new Vector2(192.5f, -((float)mScrollBg.height) + (float)14);
            if (mChatMainScrollView != null)
                mChatMainScrollView.UpdateClipSize();
        }
    }

    /// <summary>
    /// The showing branch builds and fills the view before subscribing. The hiding branch empties
    /// the list and unsubscribes, so model events reach this panel only while it is open.
    /// </summary>
    protected override void ToShow()
    {
        base.ToShow();
        if (isShowing)
        {
            Init();
            InitPanelTweenParam();
            AdjustPanelHeight();         
            mInputPanel.UpdateEventState(true);
            ShowCurrentChannel();

            mChatModel.AddEventListener("eventChatInfoUpdateToView", OnChatContentUpdate);
            mChatModel.AddEventListener("eventChatInfoAddToView", OnChatContentAdd);
            mChatModel.AddEventListener("EVENT_CHAT_CONTENT_DELETE_TO_VIEW", OnChatContentDelete);
            mSceneModel.AddEventListener("SceneStateChange", OnSceneStateChange);
            UpdateAreaButtonObj(mChatModel.GetChannel());

            // Marks the main view as covered while chat is open; the hide branch sets it back to
            // true.
            mMainViewModel.IsShowingMainView = false;

            UpdateTabTitles();
        }
        else
        {
            mInputPanel.UpdateEventState(false);
            mChatMainScrollView.ClearContainer();

            mChatModel.RemoveEventListener("eventChatInfoUpdateToView", OnChatContentUpdate);
            mChatModel.RemoveEventListener("eventChatInfoAddToView", OnChatContentAdd);
            mChatModel.RemoveEventListener("EVENT_CHAT_CONTENT_DELETE_TO_VIEW", OnChatContentDelete);
            mSceneModel.RemoveEventListener("SceneStateChange", OnSceneStateChange);

            mMainViewModel.IsShowingMainView = true;
        }
    }

    /// <summary>
    /// Messages for channels other than the one on screen are ignored. Matching ones are appended,
    /// and then the view scrolls to its reset position.
    /// </summary>
    void OnChatContentAdd(IEvent e)
    {
        ChatContent chatContent = (ChatContent)e.eventData;
        if (mChatModel.GetChannel() == chatContent.channel)
        {
            if (mIsLock)
            {
                return;
            }
            mChatMainScrollView.AddChatContent(chatContent);
            mChatMainScrollView.ResetScrollViewPos();
        }
    }

    //删除ChatContent
    void OnChatContentDelete(IEvent e)
    {
        // Works like the add handler: only the displayed channel is touched, and the lock blocks
        // the change.
        ChatContent chatContent = (ChatContent)e.eventData;
        if (mChatModel.GetChannel() == chatContent.channel)
        {
            if (mIsLock)
            {
                return;
            }
            mChatMainScrollView.DeleteChatContent(chatContent);
            mChatMainScrollView.ResetScrollViewPos();
        }
    }

    void OnChatContentUpdate(IEvent e)
    {
        // Unlike add and delete, updates are passed on without a channel check.
        ChatContent chatContent = (ChatContent)e.eventData;
        mChatMainScrollView.UpdateChatContent(chatContent);
    }

    void OnTabClick(GameObject go)
    {
        // Reads only the last character of the name, so "tab_3" sets channel 3; this works for
        // single-digit tab numbers only.
        mChatModel.SetChannel(int.Parse(go.name.Substring(go.name.Length - 1)));
        mInputPanel.setChannelBehavior(mChatModel.GetChannel());
        ShowCurrentChannel();

        InitTabLabelColor(mChatModel.GetChannel());        
    }

    /// <summary>
    /// Brings the toggle in line with the model's channel first. If that tab is not yet on, it is
    /// switched on and OnTabClick runs, which calls back in here. On that second pass the toggle is
    /// on, so the else branch rebuilds the view. If the toggle is missing, the rebuild happens
    /// directly.
    /// </summary>
    public void ShowCurrentChannel()
    {
        UIToggle toggle = Find<UIToggle>("tab_" + mChatModel.GetChannel());
        if (toggle != null && toggle.value == false)
        {
            toggle.value = true;
            OnTabClick(toggle.gameObject);
        }
        else
        {
            int channel = mChatModel.GetChannel();
            resetCacheAndLockState(channel);

            mInputPanel.setChannelBehavior(channel);

            mChatModel.mainPanelChannel = channel;
            // Each of the seven channels takes the same path: the view is cleared and refilled
            // with the model's whole queue for that channel.
            switch (channel)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    {
                        mChatMainScrollView.Show(true);
                        Queue<ChatContent> chatInfos = mChatModel.GetChatInfos(channel);
                        mChatMainScrollView.ClearContainer();
                        mChatMainScrollView.AddChatContents(chatInfos);
                        mChatMainScrollView.ResetScrollViewPos();
                        break;
                    }
            }

            // Runs after the refill, so for channel 2 UpdatePartyTip clears the list that was just
            // filled and shows the tip.
            UpdatePartyTip(channel);
            UpdateAreaButtonObj(channel);
        }
    }

    private void OnPartyTipButton(GameObject go)
    {
        GameUITools.ShowMsg("该系统暂未开放，敬请期待");
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // Reads the list by position, ChatModel at 0 through BattleModel at 4, so the list must
        // follow the order of OtherModelId.
        mChatModel = modelsI[0] as ChatModel;
        mSceneModel = modelsI[1] as SceneModel;
        mMainViewModel = modelsI[2] as MainViewModel;
        mCupContestModel = modelsI[3] as CupContestModel;
        mBattleModel = modelsI[4] as BattleModel;
    }

    public override int[] OtherModelId
    {
        // Model ids requested for injection; their order fixes the positions read in
        // InjectOtherModels.
        get { return new int[] { 7, 14, 15, 24, 20 }; }
    }

    private void resetCacheAndLockState(int channel)
    {
        mCacheChatInfoQueue.Clear();
    }

    private void UpdatePartyTip(int channel)
    {
        // Channel 2 empties the list and shows the party tip; every other channel hides the tip.
        if (mPartyTipPanel != null)
        {
            if (channel == 2)
            {
                if (mChatMainScrollView != null)
                    mChatMainScrollView.ClearContainer();
                mPartyTipPanel.SetActive(true);
            }
            else
                mPartyTipPanel.SetActive(false);
        }
    }

    public void ShowMainScrollView()
    {
        if (mChatMainScrollView != null)
            mChatMainScrollView.Show(true);
    }

    private void UpdateAreaButtonObj(int channel)
    {
        // Only channels 5 and 6 show the change-channel button. Both pickers are closed in either
        // case, which also makes this the reset path after a pick.
        if (mChangeChannelObj != null)
        {
            if (channel == 5 || channel == 6)
            {
                mChangeChannelObj.SetActive(true);
                mPartyTipLabel.gameObject.SetActive(false);
                mPartyTipLabel.gameObject.SetActive(true);

                mChatChooseAreaPanel.Show(false);
                mChatChooseChanelPanel.Show(false);
            }
            else
            {
                mChangeChannelObj.SetActive(false);
                mChatChooseAreaPanel.Show(false);
                mChatChooseChanelPanel.Show(false);
            }
        }
    }

    void OnClickChangeChanel(GameObject go)
    {
        // Sends message 15006 with the current channel number; the reply is handled outside this
        // class.
        pb.cs_15006 c = new pb.cs_15006();
        c.channel = mChatModel.GetChannel();
        Manager.Instance.socketManager.Send(15006, c);
    }

    /// <summary>
    /// Hides the change button and the message list, then opens the area picker for channel 5 and
    /// the channel picker for any other value. The list is not shown again here; ShowMainScrollView
    /// does that.
    /// </summary>
    public void ChanelInfoResponse(int chanel)
    {
        mChangeChannelObj.SetActive(false);
        mChatMainScrollView.Show(false);

        if (chanel == 5)
            mChatChooseAreaPanel.Show(true);
        else
            mChatChooseChanelPanel.Show(true);
    }

    /// <summary>
    /// After a pick, the change button is restored and both pickers are closed.
    /// </summary>
    void ChooseArea()
    {
        UpdateAreaButtonObj(5);
    }

    void ChooseChanel()
    {
        UpdateAreaButtonObj(6);
    }

    public void UpdateTabTitles()
    {
        // Template keys are built as channel plus "_" plus the sub-channel id, for example "5_3".
        // The area name goes on tab 5 (index 4) and the world name on tab 6 (index 5). A missing
        // template leaves the label as it is.
        ChatChannelAreaTemplate areaTemple = TemplateManager.inst.GetTemplate<ChatChannelAreaTemplate>(5 + "_" + mChatModel.AreaSubChanelId);
        if (areaTemple != null)
        {
            mTabLabels[4].text = areaTemple.channel_local;
        }

        areaTemple = TemplateManager.inst.GetTemplate<ChatChannelAreaTemplate>(6 + "_" + mChatModel.WorldSubChanelId);
        if (areaTemple != null)
        {
            mTabLabels[5].text = areaTemple.channel_local;
        }
    }

    public void SetChatModulePanel(ChatModulePanel modulePanel = null)
    {
        mModulePanel = modulePanel;
    }

    void OnUpdatePartyState(IEvent e)
    {
        if (mChatModel != null)
            UpdatePartyTip(mChatModel.GetChannel());
    }

    void OnSceneStateChange(IEvent e)
    {
        // When a scene finishes loading, the list for the current channel is rebuilt from the
        // model.
        if (mSceneModel.state == SceneState.Loaded)
        {
            Queue<ChatContent> chatInfos = mChatModel.GetChatInfos(mChatModel.GetChannel());

            mChatMainScrollView.ClearContainer();
            mChatMainScrollView.AddChatContents(chatInfos);
            mChatMainScrollView.ResetScrollViewPos();
        }
    }

    //-----------关闭---------
    void OnCloseClick(GameObject go)
    {
        // The window does not hide itself here; it dispatches eventOpenView asking for
        // ChatPreviewPanel to be shown.
        ViewInfo viewInfo = new ViewInfo { viewType = "ChatPreviewPanel", isShow = true };
        mChatModel.DispatchEvent(new CustomEvent("eventOpenView", viewInfo));
    }

    //-----------关闭---------
    public void CallCloseTween()
    {

        // The tween is built once, from the panel's position at that time to half a UI width off
        // the left edge, over 0.6 s with ease-out.
        tweenBack = base.gameObject.GetComponent<TweenPosition>();
        if (tweenBack == null)
        {
            tweenBack = base.gameObject.AddComponent<TweenPosition>();
            tweenBack.from = base.gameObject.transform.localPosition;
            tweenBack.to = new Vector3(-GameUITools.uiWidth / 2.0f, tweenBack.from.y, 0);
            tweenBack.duration = 0.6f;
            tweenBack.method = UITweener.Method.EaseOut;
        }
        tweenBack.enabled = true;
        tweenBack.ResetToBeginning();
        tweenBack.PlayForward();

        // Hiding happens only when the slide ends. InitPanelTweenParam on the next show rewinds
        // the tween and restores the position.
        tweenBack.SetOnFinished(() =>
        {
            Show(false);
        });

    }
}
