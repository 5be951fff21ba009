/*
 * Runs the full-screen cup contest room view. Awake finds the castle camera, child panels and
 * buttons. InjectOtherModels takes the main view model from index 3, forwards the models to the
 * room and buttons panel, subscribes to model events and calls DoShow. DoShow asks for a room when
 * none exists, refreshes the players, opens the chat preview and blanks the castle camera's
 * culling mask, and DoClose restores that mask. Update runs the world invite cooldown every frame,
 * and battle-state events hide the view during a battle and reopen it afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Interface.Base;
using pb;

/// <summary>
/// Cup contest view.
/// </summary>
public class CupContestView : CupContestBaseInjectPopView
{
	private UnityEngine.Camera castleCamera;

	/// <summary>
	/// Holds the mask saved by the most recent DoShow; DoClose writes it back.
	/// </summary>
	private int preCastleCamera;

    private UIButton mButtonClose;

    private CurrencyItemView mCurrencyDiamond;
    private CurrencyItemView mCurrencyGoldCoin;

    private CupContestRoom mRoom;
    private CupContestMatchTipPanel mMatchTipPanel;
    private CupContestButtonsPanel mButtonsPanel;

    private MainViewModel mMainViewModel;    

    object[] mShowVars = null;

    private UILabel mWorldInviteCDLabel;
    private UILabel mWorldInviteLabel;
    private UIButton mWorldInviteButton;

    private UIEffectDisplay mBtnEffect;
    private GameObject mMatchTipBg;

    /// <summary>
    /// Set only when a battle starts while the view is showing, so only a view that a battle hid is
    /// reopened.
    /// </summary>
    private bool mIsToReOpenWhenBattleEnd = false;

    #region IView implementation

    private MainViewTopRightChestPanel mainViewTopRightChestPanel;

    protected override bool fullScreen { get{ return true; } }

    protected override void ToShow()
    {
        isShowCoverPanel = true;
        coverAlpha = 0.01f;
        base.ToShow ();
        // ToShow handles both opening and closing; the isShowing value left by base.ToShow decides
        // which path runs.
        if (isShowing)
        {
            DoShow();
        }
        else
            DoClose();
    }
    
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);

        // The cast uses `as`, so a different model type at index 3 yields null rather than an
        // exception.
        mMainViewModel = modelsI[3] as MainViewModel;

        if (mRoom != null)
            mRoom.InjectOtherModels(modelsI);
        if (mButtonsPanel != null)
            mButtonsPanel.InjectOtherModels(modelsI);

        // ListenEvent unsubscribes first, so repeated injection does not register the handlers
        // twice.
        ListenEvent();
        DoShow();
    }

    public void Show(bool isShow = true, object[] vars = null)
    {
        mShowVars = vars;
        base.Show(isShow);
    }

    public void DoShow()
    {
        // Without a model nothing happens, and the camera mask is left alone.
        if (mCupContestModel == null)
            return;

        TryToCreateRoom();

        UpdatePlayers();
        // The chat preview is toggled through FrameSlicer.Delay, while the camera mask changes
        // straight away.
        FrameSlicer.Delay(() => { TryToSetChatViewVisible(true); });
		preCastleCamera = castleCamera.cullingMask;
		// A culling mask of 0 makes the castle camera render no layers while the view is open.
		castleCamera.cullingMask = 0;
    }

    private void TryToSetChatViewVisible(bool isOpen)
    {
        if (mChatModel != null)
        {
            if (isOpen)
            {
                // Opening first sends a close event and then requests the ChatPreviewPanel view.
                mChatModel.DispatchEvent(new CustomEvent("eventCloseView", null));
                mChatModel.DispatchEvent(new CustomEvent("eventOpenView", new ViewInfo() { isShow = true, viewType = "ChatPreviewPanel" }));
            } else
            {
                mChatModel.DispatchEvent(new CustomEvent("eventCloseView", null));
            }
        }
    }

    void DoClose()
    {
        TryToSetChatViewVisible(false);
        castleCamera.cullingMask = preCastleCamera;
    }

    public override void NotifyPopInVec()
    {
        base.NotifyPopInVec();
        // `this != null` uses Unity's overloaded check, which is false for a destroyed object; the
        // event fires only while the view is showing and active.
        if (this != null && isShowing && this.gameObject.activeInHierarchy)
        {
            if (mChatModel != null)
            {
                mChatModel.DispatchEvent(new CustomEvent("EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE", null));
            }
        }
    }

    #region Button Event

    void OnButtonClose(GameObject go = null)
    {
        // The close button does not hide the view itself; it only dispatches a close event on the
        // model.
        if (mCupContestModel != null)
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_CUP_CONTEST_VIEW", null));
    }

    #endregion

    /// <summary>
    /// 释放
    /// </summary>
    public override void Dispose()
    {
        // Handlers are removed before the currency views and the base view are torn down.
        UnListenEvent();
        if (mCurrencyDiamond != null)
        {
            mCurrencyDiamond.Remove();
            mCurrencyDiamond = null;
        }
        if (mCurrencyGoldCoin != null)
        {
            mCurrencyGoldCoin.Remove();
            mCurrencyGoldCoin = null;
        }
        base.Dispose();
    }

    void UnListenEvent()
    {
        if (mCupContestModel != null)
        {
            mCupContestModel.RemoveEventListener("EVENT_CUP_ROOM_INFO_UPDATE", UpdatePlayers);
            mCupContestModel.RemoveEventListener("EVENT_CUP_REQUIRE_MATCH_SUCCESS", OnRequireMatchSuccess);
            mCupContestModel.RemoveEventListener("EVENT_CUP_CLICK_ON_PLAYER", OnClickPlayer);            
        }

        if (mBattleModel != null)
        {
            mBattleModel.RemoveEventListener("EVENT_BATTLE_IS_IN_BATTLE", BattleStateChangeHandler);
        }

        if (mChatModel != null)
        {
            mChatModel.RemoveEventListener("eventChatInfoAddToView", AddContentToBattleTalk);
        }
    }

    /// <summary>
    /// 监听事件
    /// </summary>
    public void ListenEvent()
    {
        // Removing the handlers first keeps each one registered once, however often ListenEvent is
        // called.
        UnListenEvent();
        if (mCupContestModel != null)
        {
            mCupContestModel.AddEventListener("EVENT_CUP_ROOM_INFO_UPDATE", UpdatePlayers);
            mCupContestModel.AddEventListener("EVENT_CUP_REQUIRE_MATCH_SUCCESS", OnRequireMatchSuccess);
            mCupContestModel.AddEventListener("EVENT_CUP_CLICK_ON_PLAYER", OnClickPlayer);            
        }

        if (mBattleModel != null)
        {
            mBattleModel.AddEventListener("EVENT_BATTLE_IS_IN_BATTLE", BattleStateChangeHandler);                        
        }

        if (mChatModel != null)
        {
            mChatModel.AddEventListener("eventChatInfoAddToView", AddContentToBattleTalk);
        }
    }

    #endregion

    #region View Event

    void Awake()
    {
		// Searches the scene by name; the object "CastleCamera" must exist when Awake runs.
		castleCamera = GameObject.Find("CastleCamera").GetComponent<UnityEngine.Camera> ();

        mButtonClose = Find<UIButton>("buttonClose");
        UIEventListener.Get(mButtonClose.gameObject).onClick = OnButtonClose;

        mRoom = NGUITools.AddMissingComponent<CupContestRoom>(Find("room"));
        mMatchTipPanel = NGUITools.AddMissingComponent<CupContestMatchTipPanel>(Find("matchPanel"));
        // The match tip and the buttons panel start hidden; OnRequireMatchSuccess and
        // OnClickPlayer show them.
        mMatchTipPanel.Show(false);
        mButtonsPanel = NGUITools.AddMissingComponent<CupContestButtonsPanel>(Find("btnsPanel"));
        mButtonsPanel.Show(false);

        UIEventListener.Get(Find("btnBegin")).onClick = BeginMatch;
        UIEventListener.Get(Find("btnLeave")).onClick = LeaveRoom;
        UIEventListener.Get(Find("btnExplain")).onClick = OnClickExplain;
        UIEventListener.Get(Find("btnWorldInvite")).onClick = OnButtonWorldChannalInvite;
        mWorldInviteLabel = Find<UILabel>("btnWorldInvite/txtCancel");
        mWorldInviteCDLabel = Find<UILabel>("btnWorldInvite/btnTime");
        mWorldInviteButton = Find<UIButton>("btnWorldInvite");
        mBtnEffect = Find<UIEffectDisplay>("btnBegin/btnEffect");
        mMatchTipBg = Find("btnBegin/tipBg");
        mainViewTopRightChestPanel = Find<MainViewTopRightChestPanel>("chestPanel");
        mMatchTipBg.SetActive(false);
    }

    private void Update()
    {
        if (isShowing && mCupContestModel != null)
        {
            // worldInviteCD is a deadline in seconds since startup; with a deadline of 130 and a
            // time of 100.7, the cast gives 100, so cd is 30.
            int cd = mCupContestModel.worldInviteCD - (int)Time.realtimeSinceStartup;
            UpdateWorldInviteCDLabel(cd);
            // Runs after the label update, which may have un-greyed the button, so non-leaders are
            // greyed again every frame.
            if (!mCupContestModel.IsSelfBeTheLeader())
                GameUITools.SetGray(mWorldInviteButton.gameObject, true);
            // showInviteTipTime is also a deadline; once it passes for the leader, the tip is
            // shown once and the field is set to -1 so it does not fire again.
            if (mCupContestModel.showInviteTipTime > 0 && mCupContestModel.showInviteTipTime < Time.realtimeSinceStartup && mCupContestModel.IsSelfBeTheLeader())
            {
                ShowInviteTip(true);
                mCupContestModel.showInviteTipTime = -1;
            }
        }
    }

    private void ShowInviteTip(bool isShow)
    {
        if (mMatchTipBg != null)
            mMatchTipBg.SetActive(isShow);
        if (mBtnEffect != null)
        {
            if (!isShow)
                mBtnEffect.DestroyEffect();
            else
                mBtnEffect.PlayEffect(11027, new Vector3(0,0,1.5f), null);
        }            
    }

    private void UpdateWorldInviteCDLabel(int cd)
    {
        // While counting down, the countdown label sits below the button text and the text moves
        // up; otherwise the text is re-centred.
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

    /// <summary>
    /// 尝试创建房间
    /// </summary>
    private void TryToCreateRoom()
    {
        // A roomID of -1 means no room exists yet.
        if (mCupContestModel != null && mCupContestModel.roomID == -1)
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_REQUIRE_CREATE_ROOM", null));
    }

    private void OnClickExplain(GameObject go = null)
    {
        SimpleTips.instance.ShowMsg(Singleton<LanguageManager>.inst.GetStr("CUP_CONTEST_TIP"), 270);
    }

    private void OnButtonWorldChannalInvite(GameObject go = null)
    {
        if (mCupContestModel == null)
            return;

        // Checks run in order: leader, room full, room exists, cooldown; the first one that fails
        // stops the invite.
        if (mCupContestModel != null && !mCupContestModel.IsSelfBeTheLeader())
        {
            GameUITools.ShowMsg("只有房主才能发送世界邀请");
            return;
        }

        if (mCupContestModel.IsRoomFull())
        {
            GameUITools.ShowMsg("当前房间已满");
            return;
        }

        if (mCupContestModel != null && mCupContestModel.roomID != -1)
        {
            // The cooldown still counts at the exact deadline (>=), though the label already shows
            // no countdown when cd reaches 0.
            if (mCupContestModel.worldInviteCD >= Time.realtimeSinceStartup)
                GameUITools.ShowMsg("冷却中");
            else
                mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_INVITE_WORLD", mCupContestModel.roomID));
        }
    }

    /// <summary>
    /// 开始匹配
    /// </summary>
    /// <param name="go">Go.</param>
    private void BeginMatch(GameObject go = null)
    {
        // Clicking begin always hides the invite tip and cancels its pending timer, even when the
        // match request is then refused.
        ShowInviteTip(false);
        mCupContestModel.showInviteTipTime = -1;
        if (mCupContestModel != null)
        {
            if (mCupContestModel.roomID != -1)
            {
                if (mCupContestModel.IsSelfBeTheLeader())
                    mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_REQUIRE_MATCH", mCupContestModel.roomID));
                else//只有房主才能开始匹配
                {
                    GameUITools.ShowMsg("房主才能开始匹配");
                }
            }
        }
    }

    /// <summary>
    /// 离开房间
    /// </summary>
    /// <param name="go">Go.</param>
    private void LeaveRoom(GameObject go = null)
    {
        if (mCupContestModel != null)
        {
            if (mCupContestModel.roomID != -1)
            {
                // The leave request goes out only when in a room, but the close event is sent
                // either way.
                mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_REQUIRE_LEAVE", mCupContestModel.roomID));
            }
            
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_CUP_CONTEST_VIEW", null));
        }

    }

    private void UpdatePlayers(IEvent e = null)
    {
        if (mRoom != null)
            mRoom.UpdatePlayers();
    }

    private void OnRequireMatchSuccess(IEvent e = null)
    {
        if (mMatchTipPanel != null)
            mMatchTipPanel.Show(true);
    }

    private void OnClickPlayer(IEvent e = null)
    {
		// Event data that is not a CupContestPlayerCard is ignored, and so is the local player's
		// own card.
		CupContestPlayerCard playerCard = e.eventData as CupContestPlayerCard;
		if (playerCard != null && playerCard.mPlayer != null && mButtonsPanel != null && mCupContestModel != null && SelfPlayer.inst!=null && playerCard.mPlayer.user_id != SelfPlayer.inst.id)
        {
            player_info player = playerCard.mPlayer;

            int btnType = 15;
			if (!mCupContestModel.IsSelfBeTheLeader() || player.is_room_owner)
			{
                btnType = 7;
			}
            if (CupContestController.isDebug)
            {
				if (playerCard.index > 2)
					btnType = 7;
				else
					btnType = 15;
            }

			// Adding the parent's local position gives the card's offset in the grandparent's
			// space, ignoring any scale or rotation.
			float px = playerCard.transform.localPosition.x;
			float py = playerCard.transform.localPosition.y;
			if (playerCard.transform.parent!=null)
			{
				px += playerCard.transform.parent.localPosition.x;
				py += playerCard.transform.parent.localPosition.y;
			}

			// Only the room leader gets the buttons panel, always with type 8.
			if (!mCupContestModel.IsSelfBeTheLeader())//不是房主不显示邀请按钮
				return;

			btnType = 8;

			mButtonsPanel.Show(true, player, btnType,px,py);
        }
    }

    void BattleStateChangeHandler(IEvent e)
    {
        // Battle start hides a showing view and remembers that; battle end reopens it only if that
        // flag was set.
        if(mBattleModel.isInBattle)
        {
            if(isShowing)
            {
                mIsToReOpenWhenBattleEnd = true;
                Show(false);
            }
        }
        else
        {
            if(!isShowing && mIsToReOpenWhenBattleEnd )
            {
                mIsToReOpenWhenBattleEnd = false;
                Show();
            }
        }
    }

    void AddContentToBattleTalk(IEvent e)
    {
        if(isShowing)
        {
			ChatContent content = e.eventData as ChatContent;
			// Only channel 3 messages with a sender are shown, and only while the TextCompsPool
			// instance exists.
			if (content != null && content.sender != null && content.channel == 3 && TextCompsPool.HasInstance())
			{
				// Each message gets a new, unparented rich-text object, which the room hands to
				// its player cards.
				var component = new GameObject("cupContestChatRichText");
				var richText = NGUITools.AddMissingComponent<ChatRichText>(component);
				richText.labelLineHeight = 20;
				richText.mFontSize = 20;
				richText.PRE_X = 0;
				richText.SetLineWidth(160);
				richText.SetColorMode(ChatRichText.ColorModeType.Battle);
				richText.showContent(content);
				if (mRoom != null)
					mRoom.AddChatContent(content.sender.ID, richText);
			}
        }
    }

    void attachChestPanel()
    {
        GameObject titleBg = Find("bgPanel/titleBg");
        int treasureId = 10000;
		MainViewTopRightChestPanel.attachNewChestPanel(titleBg, treasureId);
    }

    #endregion
}
