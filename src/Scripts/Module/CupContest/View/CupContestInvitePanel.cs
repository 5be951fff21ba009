/*
 * Full-screen cup-contest invite popup: it shows diamond and gold currency bars, a tab strip and a
 * paged list, and lets the player send a one-key invite or a world-channel invite for the current
 * room. The selected tab type lives in mPanelType. It is set either from the first argument of the
 * show event or from the model's tab-change event, and each change is pushed to both the tab strip
 * and the page view through UpdateView. Models must be injected first: InjectOtherModels passes
 * them to the child views, subscribes to model events and calls DoShow, which asks the model for
 * the online list. Every frame, Update turns the model's cooldown timestamps into countdown labels
 * and grayed buttons.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

public class CupContestInvitePanel : CupContestBaseInjectPopView
{
    private UIButton mButtonClose;
    private CurrencyItemView mCurrencyDiamond;
    private CurrencyItemView mCurrencyGold;

    private CupContestInviteTabs mButtonPart;
    private CupContestInvitePageView mPagePanel;

    #region Public interface

    /// <summary>
    /// Starting tab. It is replaced by the show event's first argument in ToShow, or by the payload
    /// of EVENT_CHANGE_INVITE_PANEL_TYPE.
    /// </summary>
    private InvitePanelType mPanelType = InvitePanelType.party;
    private IEvent mShowEvent = null;

    protected override void ToShow()
    {
        // Cover settings are assigned before base.ToShow so that the base show step already sees
        // them.
        isShowCoverPanel = true;
        coverAlpha = 0.01f;
        base.ToShow();
        if (isShowing)
        {
            if (mShowEvent != null)
            {
                // Only an object[] payload with at least one element changes the tab; a null event
                // or any other payload keeps the tab that was selected last.
                object[] args = mShowEvent.eventData as object[];
                if (args != null && args.Length > 0)
                {
                    mPanelType = (InvitePanelType)(args[0]);
                }
            }
            DoShow();
        }
        else DoClose();
    }

    /// <summary>
    /// The event is kept in mShowEvent for ToShow to read. Calling this with no event reopens on
    /// the previous tab.
    /// </summary>
    public void Show(bool isShow = true, IEvent e = null)
    {
        this.mShowEvent = e;
        base.Show(isShow);
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);

        // Child views get the same models, so their own model references match this panel's.
        if (mButtonPart != null) mButtonPart.InjectOtherModels(modelsI);
        if (mPagePanel != null) mPagePanel.InjectOtherModels(modelsI);

        // ListenEvent removes the three listeners before adding them, so injecting again does not
        // register the handlers twice.
        ListenEvent();
        DoShow();
    }

    public override void Dispose()
    {
        // Listeners are removed while mCupContestModel is still set; the currency bars created in
        // Awake are removed and cleared before the base dispose.
        UnListenEvent();
        if (mCurrencyDiamond != null)
        {
            mCurrencyDiamond.Remove();
            mCurrencyDiamond = null;
        }
        if (mCurrencyGold != null)
        {
            mCurrencyGold.Remove();
            mCurrencyGold = null;
        }
        base.Dispose();
    }

    private void UnListenEvent()
    {
        if (mCupContestModel != null)
        {
            mCupContestModel.RemoveEventListener("EVENT_CHANGE_INVITE_PANEL_TYPE", OnPanelTypeUpdate);
            mCupContestModel.RemoveEventListener("EVENT_CUP_UPDATE_INVITE_PANEL_PERSON", OnDataUpdate);
            mCupContestModel.RemoveEventListener("EVENT_CUP_UPDATE_ONLINES_STATE", OnOnlinesState);
        }
    }

    public void ListenEvent()
    {
        UnListenEvent();
        if (mCupContestModel != null)
        {
            mCupContestModel.AddEventListener("EVENT_CHANGE_INVITE_PANEL_TYPE", OnPanelTypeUpdate);
            mCupContestModel.AddEventListener("EVENT_CUP_UPDATE_INVITE_PANEL_PERSON", OnDataUpdate);
            mCupContestModel.AddEventListener("EVENT_CUP_UPDATE_ONLINES_STATE", OnOnlinesState);
        }
    }

    #endregion

    #region Main

    protected override bool fullScreen { get { return true; } }

    /// <summary>
    /// Builds the UI once. The currency bars go at fixed local positions, the tab strip and page
    /// view components are attached to existing children, and the click handlers are wired. The
    /// cooldown labels and buttons cached here are read by Update every frame, so these lookups
    /// must succeed.
    /// </summary>
    private void Awake()
    {
        IsToCloseWhenMapChange = true;

        mCurrencyDiamond = CurrencyItemView.Create(CurrencyType.Diamond, this.gameObject);
        mCurrencyDiamond.transform.localPosition = new Vector3(90, 278);
        mCurrencyGold = CurrencyItemView.Create(CurrencyType.GoldCoin, this.gameObject);
        mCurrencyGold.transform.localPosition = new Vector3(360, 278);

        mButtonPart = Find("rightPart/tabButton").AddMissingComponent<CupContestInviteTabs>();
        mPagePanel = Find("rightPart/showPanel").AddMissingComponent<CupContestInvitePageView>();

        mButtonClose = Find<UIButton>("buttonClose");
        UIEventListener.Get(mButtonClose.gameObject).onClick = OnButtonClose;

        UIEventListener.Get(Find("oneKeyInvite")).onClick = OnButtonOnKeyInvite;
        UIEventListener.Get(Find("btnWorldInvite")).onClick = OnButtonWorldChannalInvite;
        mOneKeyLabel = Find<UILabel>("oneKeyInvite/txtCancel");
        mOneKeyCDLabel = Find<UILabel>("oneKeyInvite/btnTime");
        mOneKeyButton = Find<UIButton>("oneKeyInvite");
        mWorldInviteLabel = Find<UILabel>("btnWorldInvite/txtCancel");
        mWorldInviteCDLabel = Find<UILabel>("btnWorldInvite/btnTime");
        mWorldInviteButton = Find<UIButton>("btnWorldInvite");
    }

    /// <summary>
    /// Maps party to ClothWardrobe and friend to ClothShop. Online and any other type fall back to
    /// ClothWardrobe.
    /// </summary>
    private SystemOpenModule.SystemOpenID GetSystemID(InvitePanelType type)
    {
        switch (type)
        {
            case InvitePanelType.party:
                return SystemOpenModule.SystemOpenID.ClothWardrobe;
            case InvitePanelType.friend:
                return SystemOpenModule.SystemOpenID.ClothShop;
            default:
                return SystemOpenModule.SystemOpenID.ClothWardrobe;
        }
    }

    public void DoShow()
    {
        if (mCupContestModel == null) return;
        // Asks the model to fetch the online players before the view is refreshed. The result
        // returns through the listeners set in ListenEvent.
        mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_REQUIRE_INVITE_PANEL_ONLINES"));
        UpdateView();
        // Every show resets the list to its first page.
        if (mPagePanel != null) mPagePanel.TurnToPageIEnumerator(0);
    }

    public void UpdateView()
    {
        if (mCupContestModel == null) return;
        UpdateButtons();
        UpdateContentPanel();
    }

    private void UpdateContentPanel()
    {
        if (mPagePanel != null) mPagePanel.UpdateTypes(mPanelType);
    }

    private void UpdateButtons()
    {
        if (mButtonPart != null) mButtonPart.UpdateTypes(mPanelType);
    }

    private void DoClose()
    {

    }

    private void OnButtonClose(GameObject go = null)
    {
        Show(false);
    }

    private void OnButtonOnKeyInvite(GameObject go = null)
    {
        // A one-key invite is only sent from the online tab, and only when roomID is not -1. The
        // other tabs only show a message.
        if (mPanelType == InvitePanelType.online)
        {
            if (mCupContestModel != null && mCupContestModel.roomID != -1)
            {
                // The cooldown field is an end time on the realtimeSinceStartup clock. With
                // oneKeyCD 100, a click at 99.5 is blocked because 100 >= 99.5, and a click at
                // 100.2 dispatches.
                if (mCupContestModel.oneKeyCD >= Time.realtimeSinceStartup) GameUITools.ShowMsg("冷却中", false);
                else mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_INVITE_ONE_KEY", mCupContestModel.roomID));
            }
        }
        else if (mPanelType == InvitePanelType.friend)
        {
            GameUITools.ShowMsg("好友系统还未开放哦,请在在线界面尝试！", false);
        }
        else if (mPanelType == InvitePanelType.party)
        {
            GameUITools.ShowMsg("公会系统还未开放哦,请在在线界面尝试！", false);
        }
    }

    /// <summary>
    /// Checks run in this order: a model must exist, the player must be the leader, and the room
    /// must not be full. Only after that does the tab decide what happens, with the same cooldown
    /// rule as the one-key invite but using worldInviteCD.
    /// </summary>
    private void OnButtonWorldChannalInvite(GameObject go = null)
    {
        if (mCupContestModel == null) return;
        if (mCupContestModel != null && !mCupContestModel.IsSelfBeTheLeader())
        {
            GameUITools.ShowMsg("只有房主才能发送世界邀请", false);
            return;
        }
        if (mCupContestModel.IsRoomFull())
        {
            GameUITools.ShowMsg("当前房间已满", false);
            return;
        }
        if (mPanelType == InvitePanelType.online)
        {
            if (mCupContestModel != null && mCupContestModel.roomID != -1)
            {
                if (mCupContestModel.worldInviteCD >= Time.realtimeSinceStartup) GameUITools.ShowMsg("冷却中", false);
                else mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_INVITE_WORLD", mCupContestModel.roomID));
            }
        }
        else if (mPanelType == InvitePanelType.friend)
        {
            GameUITools.ShowMsg("聊天世界频道邀请暂未开放！", false);
        }
        else if (mPanelType == InvitePanelType.party)
        {
            GameUITools.ShowMsg("聊天世界频道邀请暂未开放！", false);
        }
    }

    #region Event tools
    /// <summary>
    /// A null event keeps the current tab and just refreshes. Otherwise the payload must be an
    /// InvitePanelType, as dispatched by the tab strip's buttons.
    /// </summary>
    private void OnPanelTypeUpdate(IEvent e = null)
    {
        InvitePanelType type = mPanelType;
        if (e != null) type = (InvitePanelType)(e.eventData);
        bool differ = (type != mPanelType);
        InvitePanelType old = mPanelType;
        mPanelType = type;
        UpdateView();
    }

    private void OnDataUpdate(IEvent e = null)
    {
        UpdateView();
    }
    /// <summary>
    /// Only the page view's online markers refresh here; the tab strip is left as is.
    /// </summary>
    private void OnOnlinesState(IEvent e = null)
    {
        if (mPagePanel != null) mPagePanel.UpdateOnlinesState();
    }

    #endregion

    #region 世界邀请冷却倒计时程序

    private UILabel mOneKeyCDLabel;
    private UILabel mOneKeyLabel;
    private UILabel mWorldInviteCDLabel;
    private UILabel mWorldInviteLabel;
    private UIButton mOneKeyButton;
    private UIButton mWorldInviteButton;

    /// <summary>
    /// Remaining seconds are the end time minus the truncated clock. With oneKeyCD 100 and a clock
    /// of 95.7, this gives 100 - 95 = 5. At 100.2 it gives 0, so the label hides at the same moment
    /// clicks are accepted again.
    /// </summary>
    private void Update()
    {
        if (isShowing && mCupContestModel != null)
        {
            int viewingCD = mCupContestModel.oneKeyCD - (int)Time.realtimeSinceStartup;
            UpdateOneKeyCDLabel(viewingCD);
            int worldInviteViewingCD = mCupContestModel.worldInviteCD - (int)Time.realtimeSinceStartup;
            UpdateWorldInviteCDLabel(worldInviteViewingCD);
            // This runs after UpdateWorldInviteCDLabel, which may have ungrayed the button. A
            // non-leader therefore ends each frame with the world button gray.
            if (!mCupContestModel.IsSelfBeTheLeader()) GameUITools.SetGray(mWorldInviteButton.gameObject, true);
        }
    }

    /// <summary>
    /// A positive value shows the countdown under the button text (label moved to y 4, countdown to
    /// y -18) and grays the button. Zero or a negative value hides the countdown, recenters the
    /// text and ungrays the button.
    /// </summary>
    private void UpdateOneKeyCDLabel(int cd)
    {
        if (cd > 0)
        {
            mOneKeyCDLabel.gameObject.SetActive(true);
            mOneKeyCDLabel.transform.localPosition = new Vector3(0, -18);
            mOneKeyLabel.transform.localPosition = new Vector3(0, 4);
            mOneKeyCDLabel.text = "(" + cd + "秒...)";
            GameUITools.SetGray(mOneKeyButton.gameObject, true);
        }
        else
        {
            mOneKeyCDLabel.gameObject.SetActive(false);
            mOneKeyLabel.transform.localPosition = new Vector3(0, 0);
            GameUITools.SetGray(mOneKeyButton.gameObject, false);
        }
    }
    /// <summary>
    /// Same layout and graying rules as the one-key label, applied to the world invite button.
    /// </summary>
    private void UpdateWorldInviteCDLabel(int cd)
    {
        if (cd > 0)
        {
            mWorldInviteCDLabel.gameObject.SetActive(true);
            mWorldInviteCDLabel.transform.localPosition = new Vector3(0, -18);
            mWorldInviteLabel.transform.localPosition = new Vector3(0, 4);
            mWorldInviteCDLabel.text = "(" + cd + "秒...)";
            GameUITools.SetGray(mWorldInviteButton.gameObject, true);
        }
        else
        {
            mWorldInviteCDLabel.gameObject.SetActive(false);
            mWorldInviteLabel.transform.localPosition = new Vector3(0, 0);
            GameUITools.SetGray(mWorldInviteButton.gameObject, false);
        }
    }

    #endregion

    #endregion
}
