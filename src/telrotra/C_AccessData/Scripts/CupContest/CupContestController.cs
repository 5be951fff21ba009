/*
 * Runs the client side of the cup contest feature. It turns model events into outgoing socket
 * requests, and turns server replies into model updates, popups and changes to which panels are
 * shown. Models must be injected before OnInit, which subscribes to events on the cup contest and
 * chat models and registers the reply handlers; Dispose removes the same event subscriptions. Each
 * panel is loaded on its first open through ViewUtils.LoadView, whose callback attaches the panel
 * component and caches it in a field, so later opens only call Show. Reply handlers report
 * failures through the shared ShowSocketErrorMsg code table, and several end by dispatching
 * "SyncCupContestInfo" on the scene model.
 */
using UnityEngine;
using pb;
using System.Collections.Generic;
using Interface.Base;
using Interface;
public class CupContestController : BaseSocketHandler , IController
{
    private CupContestModel mCupContestModel;
    private ChatModel mChatModel;
    private SceneModel mSceneModel;
    /// <summary>
    /// Hard-coded to false; the property has no setter and no backing field.
    /// </summary>
    public static bool isDebug { get { return false; } }
    #region 基本数据

    public int ModelId { get { return (int)ConstInterface.CupContestModel; } }
    /// <summary>
    /// InjectOtherModels reads its list by position 0, 1 and 2 in the same order as this array, so
    /// reordering one without the other gives the fields the wrong models, and the "as" casts then
    /// leave them null.
    /// </summary>
    public int[] OtherModelId 
    {
        get 
        {
            return new int[] 
            { 
                (int)ConstInterface.CupContestModel ,
                (int)ConstInterface.ChatModel,
                (int)ConstInterface.SceneModel,
                };
        }
    }

    /// <summary>
    /// Sets only the cup contest field. InjectOtherModels also assigns it from index 0, so
    /// whichever of the two runs last decides its value.
    /// </summary>
    public void InjectModel(IModel modelI)
    {
        mCupContestModel = modelI as CupContestModel;
    }

    /// <summary>
    /// The chat and scene fields are set only here, and OnInit, Dispose and several reply handlers
    /// dereference them, so this must run before those.
    /// </summary>
    public void InjectOtherModels(List<IModel> modelsI)
    {
        mCupContestModel = modelsI[0] as CupContestModel;
        mChatModel = modelsI[1] as ChatModel;
        mSceneModel = modelsI[2] as SceneModel;
    }

    #endregion
    #region 初始化和释放
    /// <summary>
    /// Mirrors the subscriptions made in OnInit one for one. Method-group delegates to the same
    /// instance method compare equal, so each RemoveEventListener matches the delegate that was
    /// added.
    /// </summary>
    public override void Dispose()
    {
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_VIEW, OnOpenView);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CLOSE_CUP_CONTEST_VIEW, OnCloseView);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_RESULT_DETAIL_PANEL, OnOpenDetailResultView);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CLOSE_CUP_CONTEST_RESULT_DETAIL_PANEL, OnCloseDetailResultView);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_RESULT_VIEW, OnOpenBattleResultView);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CLOSE_CUP_CONTEST_RESULT_VIEW, OnCloseBattleResultView);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_INVITE_PANEL, OnOpenInvitePanel);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CLOSE_CUP_CONTEST_INVITE_PANEL, OnCloseInviteView);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_MATCH_TIP_PANEL, OnOpenMatchTipPanel);
        
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_REQUIRE_LEAVE, OnLeaveRoom);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_REQUIRE_MATCH, OnBeginMatch);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_REQUIRE_CREATE_ROOM, OnCreateRoom);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_REQUIRE_CANCLE_MATCH, OnCancleMatch);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_CLICK_ON_KEEP_OUT, OnKeepOutPlayer);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_REQUIRE_INVITE_PANEL_ONLINES, OnRequireOnliner);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_INVITE_PERSON, OnInvite);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_INVITE_ONE_KEY, OnInviteOneKey);
        mCupContestModel.RemoveEventListener(CupContestModel.EVENT_CUP_INVITE_WORLD, OnInviteWorld);
        mChatModel.RemoveEventListener(ChatModel.EVENT_TOUCH_CHAT_UNIT_TEAM_INVITE, OnChatInvite);
        base.Dispose();
    }

    /// <summary>
    /// Calls AddEventListener on mCupContestModel and mChatModel right away, so both must already
    /// be injected. If either is null, this throws before any socket handler is registered.
    /// </summary>
    public override void OnInit()
    {

        mCupContestModel.AddEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_VIEW, OnOpenView);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CLOSE_CUP_CONTEST_VIEW, OnCloseView);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_RESULT_DETAIL_PANEL, OnOpenDetailResultView);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CLOSE_CUP_CONTEST_RESULT_DETAIL_PANEL, OnCloseDetailResultView);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_RESULT_VIEW, OnOpenBattleResultView);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CLOSE_CUP_CONTEST_RESULT_VIEW, OnCloseBattleResultView);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_INVITE_PANEL, OnOpenInvitePanel);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CLOSE_CUP_CONTEST_INVITE_PANEL, OnCloseInviteView);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_OPEN_CUP_CONTEST_MATCH_TIP_PANEL, OnOpenMatchTipPanel);

        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_REQUIRE_LEAVE, OnLeaveRoom);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_REQUIRE_MATCH, OnBeginMatch);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_REQUIRE_CREATE_ROOM, OnCreateRoom);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_REQUIRE_CANCLE_MATCH, OnCancleMatch);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_CLICK_ON_KEEP_OUT, OnKeepOutPlayer);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_REQUIRE_INVITE_PANEL_ONLINES, OnRequireOnliner);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_INVITE_PERSON, OnInvite);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_INVITE_ONE_KEY, OnInviteOneKey);
        mCupContestModel.AddEventListener(CupContestModel.EVENT_CUP_INVITE_WORLD, OnInviteWorld);
        mChatModel.AddEventListener(ChatModel.EVENT_TOUCH_CHAT_UNIT_TEAM_INVITE, OnChatInvite);
        // Each lambda only forwards the typed reply to its handleSocket method, so all reply logic
        // lives in the handler region further down.
        this.RegistSocketHandler<sc_13001>((sc) =>
        {
            handleSocket13001(sc);
        });
        this.RegistSocketHandler<sc_13002>((sc) =>
        {
            handleSocket13002(sc);
        });
        this.RegistSocketHandler<sc_13003>((sc) =>
        {
            handleSocket13003(sc);
        });
        this.RegistSocketHandler<sc_13004>((sc) =>
        {
            handleSocket13004(sc);
        });
        this.RegistSocketHandler<sc_13005>((sc) =>
        {
            handleSocket13005(sc);
        });
        this.RegistSocketHandler<sc_13006>((sc) =>
        {
            handleSocket13006(sc);
        });
        this.RegistSocketHandler<sc_13007>((sc) =>
        {
            handleSocket13007(sc);
        });
        this.RegistSocketHandler<sc_13010>((sc) =>
        {
            handleSocket13010(sc);
        });
        this.RegistSocketHandler<sc_13011>((sc) =>
        {
            handleSocket13011(sc);
        });
        this.RegistSocketHandler<sc_13012>((sc) =>
        {
            handleSocket13012(sc);
        });
        this.RegistSocketHandler<sc_13014>((sc) =>
        {
            handleSocket13014(sc);
        });
        this.RegistSocketHandler<sc_13900>((sc) =>
        {
            handleSocket13900(sc);
        });
    }
    #endregion

    #region 事件监听
    /// <summary>
    /// Each panel field stays null until its first load callback attaches the component. After that
    /// it is reused, and the close handlers rely on null meaning that the panel was never shown.
    /// </summary>
    private CupContestView mCupContestView;
    private CupContestResultDetailPanel mCupContestResutlDetailPanel;
    private CupContestBattleResultView mCupContestBattleResultView;
    private CupContestInvitePanel mCupContestInvitePanel;
    private CupContestMatchTipPanel mCupContestMatchTipPanel;
    void OnOpenView(IEvent evt)
    {
        // The feature-open check blocks opening the main view. The result panels further down skip
        // this check.
        if(!SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.CupContest))
        {
            return;
        }
        if (null == mCupContestView)
        {
            // The load is asynchronous. OpenViewResult runs later with the loaded GameObject,
            // creates the component and caches it in mCupContestView.
            ViewUtils.LoadView("CupContestView", "CupContestAtlas", OpenViewResult);
        }
        else
        {
            OpenViewResult();
        }
    }

    void OnOpenDetailResultView(IEvent evt)
    {
        if (null == mCupContestResutlDetailPanel)
        {
            ViewUtils.LoadView("CupContestDetailResultPanel", "CupContestAtlas", OpenDetailResult);
        }
        else
        {
            OpenDetailResult();
        }
    }

    void OnOpenBattleResultView(IEvent evt)
    {
        if (null == mCupContestBattleResultView)
        {
            ViewUtils.LoadView("CupContestBattleResultView_new", "CupContestBattleResultView_newAtlas", OpenBattleResult);
        }
        else
        {
            OpenBattleResult();
        }
    }

    void OnOpenInvitePanel(IEvent evt)
    {
        if (!SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.CupContest))
        {
            return;
        }
        if (null == mCupContestInvitePanel)
        {
            // The atlas argument passes two atlas names joined by a pipe character.
            ViewUtils.LoadView("CupContestInvitePanel", "CupContestAtlas|ClothViewAtlas", OpenInvitePanel);
        }
        else
        {
             OpenInvitePanel();
        }
    }

    void OnOpenMatchTipPanel(IEvent evt)
    {
        if (!SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.CupContest))
        {
            return;
        }
        if (null == mCupContestMatchTipPanel)
        {
            ViewUtils.LoadView("CupContestMatchPanel", "CupContestAtlas|ClothViewAtlas", OpenMatchTipPanel);
        }
        else
        {
            OpenMatchTipPanel();
        }
    }



    /// <summary>
    /// The Open* callbacks share one shape. When called directly, obj is null but the cached field
    /// is already set, so AddMissingComponent is skipped. When called by the loader, obj is the new
    /// GameObject and the component is attached to it once.
    /// </summary>
    void OpenBattleResult(GameObject obj = null)
    {
        if (null == mCupContestModel)
        {
            return;
        }
        if (null == mCupContestBattleResultView)
        {
            mCupContestBattleResultView = NGUITools.AddMissingComponent<CupContestBattleResultView>(obj);
        }
        mCupContestBattleResultView.Show(true);
    }

    void OpenInvitePanel(GameObject obj = null)
    {
        if (null == mCupContestModel)
        {
            return;
        }
        if (null == mCupContestInvitePanel)
        {
            mCupContestInvitePanel = NGUITools.AddMissingComponent<CupContestInvitePanel>(obj);
        }
        mCupContestInvitePanel.Show();
    }

    void OpenMatchTipPanel(GameObject obj = null)
    {
        if (null == mCupContestModel)
        {
            return;
        }
        // This is the only Open* callback that also checks obj before attaching, and it calls Show
        // only when a panel exists.
        if (null == mCupContestMatchTipPanel && null != obj)
        {
            mCupContestMatchTipPanel = NGUITools.AddMissingComponent<CupContestMatchTipPanel>(obj);
        }
        if (null != mCupContestMatchTipPanel)
            mCupContestMatchTipPanel.Show(true);
    }

    void OpenDetailResult(GameObject obj = null)
    {
        if (null == mCupContestModel)
        {
            return;
        }
        if (null == mCupContestResutlDetailPanel)
        {
            mCupContestResutlDetailPanel = NGUITools.AddMissingComponent<CupContestResultDetailPanel>(obj);
        }
        mCupContestResutlDetailPanel.Show(true);
    }

    void OpenViewResult(GameObject obj = null)
    {
        if (null == mCupContestModel)
        {
            return;
        }
        if (null == mCupContestView)
        {
            mCupContestView = NGUITools.AddMissingComponent<CupContestView>(obj);
        }

        mCupContestView.Show();
    }

    /// <summary>
    /// The close handlers only hide panels that were created earlier. A close event that arrives
    /// before the first open does nothing.
    /// </summary>
    void OnCloseView(IEvent evt)
    {
        if (null != mCupContestView)
        {
            mCupContestView.Show(false);
        }
    }
    void OnCloseInviteView(IEvent evt)
    {
        if (null != mCupContestInvitePanel)
        {
            mCupContestInvitePanel.Show(false);
        }
    }

    void OnCloseBattleResultView(IEvent evt)
    {
        if (null != mCupContestBattleResultView)
        {
            mCupContestBattleResultView.Show(false);
        }
    }

    void OnCloseDetailResultView(IEvent evt)
    {
        if (null != mCupContestResutlDetailPanel)
        {
            mCupContestResutlDetailPanel.Show(false);
        }
    }

    #endregion

    #region 网络请求
    /// <summary>
    /// Sends an empty request. The reply is handled in handleSocket13001.
    /// </summary>
    private void OnCreateRoom(IEvent evt)
    {
        cs_13001 sc = new cs_13001();
        this.manager.socketManager.Send<pb.cs_13001>((int)pb.msgID.CS_13001, sc);
    }

    private void OnLeaveRoom(IEvent evt)
    {
        // Unboxing needs the event data to be a boxed long. A boxed int throws
        // InvalidCastException here.
        long roomID = (long)evt.eventData;
        cs_13002 sc = new cs_13002();
        sc.room_id = roomID;
        this.manager.socketManager.Send<pb.cs_13002>((int)pb.msgID.CS_13002, sc);
        
    }

    /// <summary>
    /// Within this class it is called only from handleSocket13001, when the reply reports an
    /// existing room. The reply arrives in handleSocket13003.
    /// </summary>
    private void OnRequireRoomInfo(long roomID )
    {
        cs_13003 sc = new cs_13003();
        sc.room_id = roomID;
        this.manager.socketManager.Send<pb.cs_13003>((int)pb.msgID.CS_13003, sc);
    }


    private void OnKeepOutPlayer(IEvent evt)
    {
        long playerID = (long)evt.eventData;
        cs_13004 sc = new cs_13004();
        sc.user_id = playerID;
        this.manager.socketManager.Send<pb.cs_13004>((int)pb.msgID.CS_13004, sc);
        
    }

    private void OnInvite(IEvent evt)
    {
        // The event data is expected to be an object array of {room id as long, List<long> of user
        // ids}. With fewer than two elements, nothing is sent.
        object[] args = evt.eventData as object[];
        if (args.Length < 2)
        {
            return;
        }

        long roomID = (long)args[0];
        List<long> ids = (List < long >) args[1];
        cs_13005 sc = new cs_13005();
        sc.room_id = roomID;
        // The request carries one user, so only the first id in the list is invited.
        sc.user_id = ids[0];
        this.manager.socketManager.Send<pb.cs_13005>((int)pb.msgID.CS_13005, sc);
    }

    private void OnInviteOneKey(IEvent evt)
    {
        // Checks only the event for null. The event data must still be a boxed long for the cast
        // to succeed.
        if (null != evt )
        {
            long roomID = (long)evt.eventData;
            cs_13012 sc = new cs_13012();
            sc.room_id = roomID;
            this.manager.socketManager.Send<pb.cs_13012>((int)pb.msgID.CS_13012, sc);
        }
    }

    private void OnInviteWorld(IEvent evt)
    {
        if (null != evt)
        {
            long roomID = (long)evt.eventData;
            cs_13014 sc = new cs_13014();
            sc.room_id = roomID;
            this.manager.socketManager.Send<pb.cs_13014>((int)pb.msgID.CS_13014, sc);
        }
    }

    private void OnChatInvite(IEvent evt)
    {
        // The feature-open check comes first, so tapping a chat invite while the feature is closed
        // sends nothing.
        if (!SystemOpenModule.SystemOpenModel.IsSystemOpenedWithTip(SystemOpenModule.SystemOpenID.CupContest))
        { 
            return; 
        } 
        
        if ( null != evt )
        {
            long roomID = (long)evt.eventData;
            OnAcceptInvite(roomID);
        }
    }

    /// <summary>
    /// Shared by the chat invite tap and the accept button of the invite popup in
    /// handleSocket13006. The reply is handled in handleSocket13007.
    /// </summary>
    private void OnAcceptInvite(long roomID)
    {
        cs_13007 sc = new cs_13007();
        sc.room_id = roomID;
        this.manager.socketManager.Send<pb.cs_13007>((int)pb.msgID.CS_13007, sc);
    }


    /// <summary>
    /// The reply is handled in handleSocket13010. On success it opens the match tip panel through
    /// the model event.
    /// </summary>
    private void OnBeginMatch(IEvent evt)
    {
        long roomID = (long)evt.eventData;
        cs_13010 sc = new cs_13010();
        sc.room_id = roomID;
        this.manager.socketManager.Send<pb.cs_13010>((int)pb.msgID.CS_13010, sc);
    }

    /// <summary>
    /// The reply is handled in handleSocket13011, which dispatches EVENT_CUP_CANCLE_MATCH_SUCCESS
    /// on success.
    /// </summary>
    private void OnCancleMatch(IEvent evt)
    {
        long roomID = (long)evt.eventData;
        cs_13011 sc = new cs_13011();
        sc.room_id = roomID;
        this.manager.socketManager.Send<pb.cs_13011>((int)pb.msgID.CS_13011, sc);
    }

    /// <summary>
    /// The event parameter defaults to null and is never read, so this can also be called directly
    /// with no event.
    /// </summary>
    private void OnRequireOnliner(IEvent evt = null )
    {
        cs_13900 sc = new cs_13900();
        this.manager.socketManager.Send<pb.cs_13900>((int)pb.msgID.CS_13900, sc);
    }


    #endregion

    #region 错误信息的显示
    /// <summary>
    /// Maps a server result code to a fixed popup message. Code 0 also produces a popup, so callers
    /// test for success before calling. Unknown codes fall to the generic default.
    /// </summary>
    public static void ShowSocketErrorMsg(int result, int templateId = 0)
    {
        switch (result)
        {
            case 0:
                GameUITools.ShowMsg("成功");
                break;
            case 1:
                GameUITools.ShowMsg("该玩家没有房间");
                break;
            case 2:
                GameUITools.ShowMsg("玩家已经加入其它房间");
                break;
            case 3:
                GameUITools.ShowMsg("前端传的room 不对");
                break;
            case 4:
                GameUITools.ShowMsg("你不是房主，没有权限操作");
                break;
            case 5:
                GameUITools.ShowMsg("该玩家已不在房间汇总");
                break;
            case 6:
                GameUITools.ShowMsg("玩家已加入其它房间");
                break;
            case 7:
                GameUITools.ShowMsg("玩家已经加入房间");
                break;
            case 8:
                GameUITools.ShowMsg("该玩家已下线");
                break;
            case 9:
                GameUITools.ShowMsg("该玩家正在战斗中");
                break;
            case 10:
                GameUITools.ShowMsg("房间已满，无法加入");
                break;
            case 11:
                GameUITools.ShowMsg("房间已经解散了，无法加入");
                break;
            case 12:
                GameUITools.ShowMsg("该房间正在匹配中，无法加入");
                break;
            case 13:
                GameUITools.ShowMsg("队伍已开始战斗，无法进入");
                break;
            case 14:
                GameUITools.ShowMsg("该房间已加入战斗，无法加入或匹配");
                break;
            case 15:
                GameUITools.ShowMsg("房间不在匹配中");
                break;
            case 16:
                GameUITools.ShowMsg("房间已经匹配好");
                break;
            case 17:                
                GameUITools.ShowMsg("房间在空闲中");
                break;
            case 18:
                GameUITools.ShowMsg("邀请cd中");
                break;
            case 19:
                GameUITools.ShowMsg("对方拒绝杯赛邀请");
                break;
            case 20:
                GameUITools.ShowMsg("杯赛系统还未开启");
                break;
            // Code 99 gets its own message that includes the number, unlike the default branch.
            case 99:
                GameUITools.ShowMsg("未定义错误-99");
                break;
            default:
                GameUITools.ShowMsg("未定义错误");
                break;
        }
    }
    #endregion

    #region 处理逻辑

    /// <summary>
    /// Clears the room data and then dispatches the close events for the main view and invite
    /// panel. These reach OnCloseView and OnCloseInviteView through the listeners added in OnInit.
    /// </summary>
    private void CloseAllCupContest()
    {
        if (null != mCupContestModel)
        {
            mCupContestModel.ClearRoom();
            mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_CLOSE_CUP_CONTEST_VIEW));
            mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_CLOSE_CUP_CONTEST_INVITE_PANEL));
        }
    }


    /// <summary>
    /// A result of 2 carries the room state: a room id other than -1 triggers a room info request,
    /// while -1 tears down the local room and syncs the scene.
    /// </summary>
    private void handleSocket13001(sc_13001 sc)
    {
        if (sc.ret == 2)
        {
            //有房间
            if (sc.room_id != -1)
                OnRequireRoomInfo(sc.room_id);
            else
            {
            //没房间
                CloseAllCupContest();
                mSceneModel.DispatchEvent(new CustomEvent("SyncCupContestInfo"));
            }

        }
        // Runs after the branch above for every reply. Any result other than SUCCESS or
        // SELF_IS_ROOM_LEADER, including 2 unless it equals one of those, shows the error popup.
        if (sc.ret != (int)CupContestError.SUCCESS && sc.ret != (int)CupContestError.SELF_IS_ROOM_LEADER)
            ShowSocketErrorMsg(sc.ret);
    }

    private void handleSocket13002(sc_13002 sc)
    {
        // USER_NO_ROOM is handled the same as SUCCESS, so the client clears its room even when the
        // server says there was none. Only the main view is closed here.
        if (sc.ret == (int)CupContestError.SUCCESS || sc.ret == (int)CupContestError.USER_NO_ROOM)
        {
            if (null != mCupContestModel)
            {
                mCupContestModel.ClearRoom();
                mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_CLOSE_CUP_CONTEST_VIEW));
                mSceneModel.DispatchEvent(new CustomEvent("SyncCupContestInfo"));
            }
        }
        else
            ShowSocketErrorMsg(sc.ret);

    }

    private void handleSocket13003(sc_13003 sc)
    {
        // PLAYER_NOT_EXIST in a room info reply is treated as being kicked: all local room state
        // is cleared and a notice is shown.
        if (sc.ret == (int)CupContestError.PLAYER_NOT_EXIST)
        {
            CloseAllCupContest();
            GameUITools.ShowMsg("你被踢出了房间");
        }
        else
        {
            if ( null != mCupContestModel )
            {
                // This check must run before UpdateRoomInfo, because players still holds the old
                // list. Example: a cached, hidden view, 3 players before and 4 entries in sc.info
                // gives 3 < 4 and 4 >= 4, so the popup offers to reopen the view.
                if (null != mCupContestView && !mCupContestView.isShowing && null != mCupContestModel && null != mCupContestModel.players && mCupContestModel.players.Count < 4 && sc.info.Count >= 4)
                {
                    PopupConfirmView.instance.ShowMsg(
                        "房间已满，返回房间开始匹配？",
                        "",
                        ()=>{ if (null != mCupContestModel) mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_OPEN_CUP_CONTEST_VIEW)); },
                        null, true, (int)GuideID.CupConteset, false, false);
                }
                    
                // The stored room is replaced first and then the update event is raised, so
                // listeners read the new data.
                mCupContestModel.UpdateRoomInfo(sc);
                mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_CUP_ROOM_INFO_UPDATE));
            }
       }
        // Runs on both branches, so the scene also syncs after a kick.
        mSceneModel.DispatchEvent(new CustomEvent("SyncCupContestInfo"));
    }

    private void handleSocket13004(sc_13004 sc)
    {
        if (sc.ret == (int)CupContestError.SUCCESS)
        {
            if (null != mCupContestModel && null != sc.kicked_user)
            {
                // Only the room leader sees the kick confirmation. A successful reply with no
                // kicked_user shows nothing.
                if (mCupContestModel.IsSelfBeTheLeader())
                    GameUITools.ShowMsg("已将" + sc.kicked_user.user_name + "踢出房间", false);

            }
        }
        else
            ShowSocketErrorMsg(sc.ret);
    }

    private void handleSocket13005(sc_13005 sc)
    {
        if (sc.ret == (int)CupContestError.SUCCESS)
        {
            GameUITools.ShowMsg("邀请已发送", false);
        }
        else
            ShowSocketErrorMsg(sc.ret);
        // Runs whatever the result, so the invitee's online state from the reply is applied even
        // when the invite failed.
        if (null != mCupContestModel)
        {
            mCupContestModel.UpdateOnlinesState(sc.user_id, sc.state);
            mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_CUP_UPDATE_ONLINES_STATE));
        }
    }

    private void handleSocket13006(sc_13006 sc)
    {
        // A room id of 0 produces no popup. Otherwise, accepting the popup sends cs_13007 for that
        // room.
        if (sc.room_id != 0)
        {
            PopupConfirmView.instance.ShowMsg(
                sc.invitor_name + "邀请你加入竞技模式，是否加入",
                "",
                () => { OnAcceptInvite(sc.room_id); },
                null, true, (int)GuideID.CupConteset, false, false);
        }
        
    }

    private void handleSocket13007(sc_13007 sc)
    {
        if (sc.ret == (int)CupContestError.SUCCESS)
        {
            if (null != mCupContestModel)
            {
                mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_OPEN_CUP_CONTEST_VIEW));
            }
        }
        else if (sc.ret == (int)CupContestError.USER_ALREAD_HAS_ROOM)
        {
            // The message differs depending on whether the local room id matches the room in the
            // reply.
            if (null != mCupContestModel && mCupContestModel.HasRoom() && mCupContestModel.roomID == sc.room_id)
                GameUITools.ShowMsg("你已加入当前房间");
            else
                GameUITools.ShowMsg("你已加入其它房间，无法加入");
        }
        else if (sc.ret == (int)CupContestError.CONTEST_EXTED)
        {
            GameUITools.ShowMsg("队伍已开始战斗，无法进入");
        }
        else
            ShowSocketErrorMsg(sc.ret);

        // MAX_NUMBER reaches the generic error popup above first. This block then removes the
        // matching team invite from the chat model.
        if (sc.ret == (int)CupContestError.MAX_NUMBER)
        {
            if (null != mChatModel)
                mChatModel.RemoveTeamInvite(sc.room_id);
        }
    }

    private void handleSocket13010(sc_13010 sc)
    {
        if (sc.ret == (int)CupContestError.SUCCESS)
        {
            if (null != mCupContestModel)
            {
                // A successful match request opens the match tip panel by dispatching the model
                // event handled by OnOpenMatchTipPanel.
                mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_OPEN_CUP_CONTEST_MATCH_TIP_PANEL));
            }
        }
        else
            ShowSocketErrorMsg(sc.ret);
    }

    private void handleSocket13011(sc_13011 sc)
    {
        if (sc.ret == (int)CupContestError.SUCCESS)
        {
            if (null != mCupContestModel)
            {
                mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_CUP_CANCLE_MATCH_SUCCESS));
            }
        }
        else
            ShowSocketErrorMsg((int)sc.ret);
    }

    private void handleSocket13012(sc_13012 sc)
    {
        // A cooldown result also carries remain_cd, so the deadline is stored for both results.
        if ( sc.ret == (int)CupContestError.SUCCESS || sc.ret == (int)CupContestError.ONE_KEY_CD)
        {
            if (null != mCupContestModel)
            {
                // Stores an absolute deadline in whole seconds since startup. Example: 120.7
                // truncates to 120, plus a remain_cd of 30 gives 150.
                mCupContestModel.oneKeyCD = (int)Time.realtimeSinceStartup + sc.remain_cd;
            }
        }
        // Any result other than SUCCESS, including the cooldown result, shows the failure message.
        if (sc.ret == (int)CupContestError.SUCCESS)
            GameUITools.ShowMsg("邀请成功");
        else
            GameUITools.ShowMsg("邀请失败");
    }

    private void handleSocket13014(sc_13014 sc)
    {
        // This reply also treats ONE_KEY_CD as a cooldown result and stores worldInviteCD the same
        // way as oneKeyCD.
        if ( sc.ret == (int)CupContestError.SUCCESS || sc.ret == (int)CupContestError.ONE_KEY_CD)
        {
            if (null != mCupContestModel)
            {
                mCupContestModel.worldInviteCD = (int)Time.realtimeSinceStartup+ sc.remain_cd;
            }
        }
        if (sc.ret == (int)CupContestError.SUCCESS)
            GameUITools.ShowMsg("世界邀请成功");
        else
            GameUITools.ShowMsg("邀请失败");

    }



    /// <summary>
    /// Fills the online player list for the invite panel, then raises the event the panel listens
    /// for.
    /// </summary>
    private void handleSocket13900(sc_13900 sc)
    {
        if (null != mCupContestModel && null != sc)
        {
            mCupContestModel.UpdateOnlines(sc);
            mCupContestModel.DispatchEvent(new CustomEvent(CupContestModel.EVENT_CUP_UPDATE_INVITE_PANEL_PERSON));
        }
    }


    #endregion


}
