/*
 * Runs the chat feature by connecting chat model events, server socket replies and native voice
 * callbacks. The chat model raises named events that open or close the chat view, start and stop
 * recording, queue voice playback and send messages, and the handlers turn these into view calls
 * or socket requests. Replies reach handleSocketMsg, which updates the model's sub-channel ids,
 * adds incoming messages to the model and starts voice playback. A receiver object that survives
 * scene loads delivers the recording and playback callbacks, which send the captured voice and
 * work through the pending playback queue. Background and effect sounds are muted while a
 * recording or playback is running and are set back from system settings when it ends.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Interface.Base;
using Mogo.Util;
using pb;
using SDK_SPACE;
using UnityEngine;

/// <summary>
/// Most handlers use the injected models and manager without null checks, so InjectModel,
/// InjectOtherModels and InjectManager all have to run before any event or socket message arrives.
/// </summary>
public class ChatController : IController, IModelInjection, IManagerInjection, ISocketHandler, IDisposable
{
    private ChatModel mChatModel;
    private BattleModel mBattleModel;
    private Manager manager;
    private ChatView mChatView;
    private VoiceView voiceView;
    private LoginModel mLoginModel;
    private SceneModel mSceneModel;
    private BagModel mBagModel;


    /// <summary>
    /// Set to true when a playback starts in RequestPlayVoice and reset in OnPlayAudioComplate;
    /// while it is true, new play requests are queued instead of played.
    /// </summary>
    private bool playingAudio = false;
    /// <summary>
    /// Whole seconds of the last recording, computed in OnVoiceEnd and sent as voice_time by
    /// SendMsg.
    /// </summary>
    private int mCurVoiceTime = 0;
    /// <summary>
    /// RealTime at OnVoiceBegin, which OnVoiceEnd subtracts to get the recording length.
    /// </summary>
    private float mVoiceStartTime;

    /// <summary>
    /// Static, so the current voice id can be read without an instance; -1 means no voice is
    /// playing.
    /// </summary>
    private static int mPlayingVoiceID = -1;
    /// <summary>
    /// Timer task id of the pending delayed record start, or -1 when no task has been scheduled
    /// yet.
    /// </summary>
    private int mStartRecordTaskID = -1;
    /// <summary>
    /// Checked by the delayed start task when it fires, so a start that was cancelled in the
    /// meantime records nothing.
    /// </summary>
    private bool isToStartRecord = false;

    private SoundModel soundModel;
    private MainViewModel mMainViewModel;
    private CupContestModel mCupContestModel;
    /// <summary>
    /// Voice ids requested while another voice was playing, played in arrival order as each
    /// playback completes.
    /// </summary>
    private Queue<int> mRequirePlayVoiceIDQueue = new Queue<int>();

    private GuideModel mGuideModel;

    // 缓存界面类型
    private ViewInfo mCacheViewInfo;

    //是否需要发送欢迎频道语句
    bool mNeedAddWelcomeContent;

    /// <summary>
    /// The sound model's mute flags captured just before this controller mutes both channels for
    /// voice.
    /// </summary>
    private bool bgMute;
    private bool exMute;

    public static int playingVoiceID
    {
        get { return mPlayingVoiceID; }
        set { mPlayingVoiceID = value; }
    }

    /// <summary>
    /// Matches input that starts with "-gm" followed by a space and any text; only SendGM uses it.
    /// </summary>
    Regex regex = new Regex("^\\-gm(\\x20).*$");

    /// <summary>
    /// Each construction creates a new receiver GameObject that is kept across scene loads, so the
    /// voice callbacks keep reaching this controller after scene changes.
    /// </summary>
    public ChatController()
    {
        GameObject voiceMsgReceiver = new GameObject("VoiceMsgReceiver");
        UnityEngine.Object.DontDestroyOnLoad(voiceMsgReceiver);
        VoiceMsgReceiver receiver = voiceMsgReceiver.AddComponent<VoiceMsgReceiver>();
        receiver.onVoiceEnd = OnVoiceEnd;
        receiver.onVolumeChanged = OnVolumeChanged;
        receiver.onVoiceError = OnVoiceError;
        receiver.onVoiceBegin = OnVoiceBegin;
        receiver.onPlayAudioComplete = OnPlayAudioComplate;
    }

    /// <summary>
    /// Removes the same chat model listeners that InjectModel adds; the null check covers a
    /// controller that was never given a model.
    /// </summary>
    public void Dispose()
    {
        if (mChatModel != null)
        {
            mChatModel.RemoveEventListener("eventOpenView", OpenView);
            mChatModel.RemoveEventListener("eventCloseView", CloseAllView);
            mChatModel.RemoveEventListener("EVENT_CLOSE_ALL_VIEW_BUT_MAIN_PANEL", CloseAllViewButMainPanel);
            mChatModel.RemoveEventListener("EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE", OpenPrePanelIFMainPanelClose);
            mChatModel.RemoveEventListener("EVENT_OPEN_MAINPANEL_WITH_CHANNEL", OpenMainPanelWithChannel);
            mChatModel.RemoveEventListener("eventRequestPlayVoice", RequestPlayVoice);
            mChatModel.RemoveEventListener("EVENT_STOP_AND_CLEAR_VOICE", StopAndClearVoice);
            mChatModel.RemoveEventListener("eventStartRecord", StartRecord);
            mChatModel.RemoveEventListener("eventRestartRecord", RestartRecord);
            mChatModel.RemoveEventListener("eventCancelRecord", CancelRecord);
            mChatModel.RemoveEventListener("eventStopRecord", StopRecord);
            mChatModel.RemoveEventListener("eventChatInfoAdd", OnAddChatContent);
            mChatModel.RemoveEventListener("eventSendMessage", OnSendMsg);
            mChatModel.RemoveEventListener("eventTouchChatUnitLink", OnChatUnitLink);
            mChatModel.RemoveEventListener("EVENT_CHECK_REGION", OnCheckRegion);
        }
    }

    public int ModelId
    {
        get { return 7; }
    }

    // 注入Model
    public void InjectModel(IModel modelI)
    {
        // The as-cast yields null for any other model type, and the listener registration below
        // would then throw.
        mChatModel = modelI as ChatModel;
        mChatModel.AddEventListener("eventOpenView", OpenView);
        mChatModel.AddEventListener("eventCloseView", CloseAllView);
        mChatModel.AddEventListener("EVENT_CLOSE_ALL_VIEW_BUT_MAIN_PANEL", CloseAllViewButMainPanel);
        mChatModel.AddEventListener("EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE", OpenPrePanelIFMainPanelClose);
        mChatModel.AddEventListener("EVENT_OPEN_MAINPANEL_WITH_CHANNEL", OpenMainPanelWithChannel);
        mChatModel.AddEventListener("eventRequestPlayVoice", RequestPlayVoice);
        mChatModel.AddEventListener("EVENT_STOP_AND_CLEAR_VOICE", StopAndClearVoice);
        mChatModel.AddEventListener("eventStartRecord", StartRecord);
        mChatModel.AddEventListener("eventRestartRecord", RestartRecord);
        mChatModel.AddEventListener("eventCancelRecord", CancelRecord);
        mChatModel.AddEventListener("eventStopRecord", StopRecord);
        mChatModel.AddEventListener("eventChatInfoAdd", OnAddChatContent);
        mChatModel.AddEventListener("eventSendMessage", OnSendMsg);
        mChatModel.AddEventListener("eventTouchChatUnitLink", OnChatUnitLink);
        mChatModel.AddEventListener("EVENT_CHECK_REGION", OnCheckRegion);
    }

    /// <summary>
    /// Eight ids; InjectOtherModels casts its list entries by position, 0 through 7, so adding or
    /// reordering ids here needs the casts there changed to match.
    /// </summary>
    public int[] OtherModelId
    {
        get
        {
            return new int[] { 5, 14, 11, 18,
                                15, 20,
                                24, 2 };
        }
    }

    // 注入其他数据层
    public void InjectOtherModels(List<IModel> modelsI)
    {
        // Each index is bound to one model type, so the list has to come in this exact order.
        mLoginModel = modelsI[0] as LoginModel;
        mSceneModel = modelsI[1] as SceneModel;
        soundModel = modelsI[2] as SoundModel;
        mBagModel = modelsI[3] as BagModel;
        mMainViewModel = modelsI[4] as MainViewModel;
        mBattleModel = modelsI[5] as BattleModel;
        mCupContestModel = modelsI[6] as CupContestModel;
        mGuideModel = modelsI[7] as GuideModel;

        // 添加事件监听
        mBagModel.AddEventListener("EVENT_SEND_CONTENT_TO_CHAT_CHANNEL", UpdateItems);

        mLoginModel.AddEventListener(LoginModel.EVENT_ROLELOGIN_STATE, OnLoginStateChange);

        // Two handlers on the same event: the first one removes itself after the first matching
        // loaded scene, and the second runs on every state change.
        mSceneModel.AddEventListener("SceneStateChange", SceneReadyChangeHandler);
        mSceneModel.AddEventListener("SceneStateChange", SceneStateChangeHandler);

        // 监听mGuideModel的CloseUI事件, 用于操作关闭抽卡脚本界面时的预览界面
        mGuideModel.AddEventListener("EVENT_CLOSE_UI", OpenPrePanelIFMainPanelOpen);
    }
    
    // 注入Manager
    public void InjectManager(IManager managerI)
    {
        // This controller is the socket listener for eight command codes, and all of them arrive
        // in handleSocketMsg.
        manager = managerI as Manager;
        manager.socketManager.RegisterListener(15001, this);
        manager.socketManager.RegisterListener(15002, this);
        manager.socketManager.RegisterListener(15004, this);
        manager.socketManager.RegisterListener(15005, this);
        manager.socketManager.RegisterListener(15006, this);
        manager.socketManager.RegisterListener(15007, this);
        manager.socketManager.RegisterListener(15008, this);
        manager.socketManager.RegisterListener(15311, this);
    }

    /// <summary>
    /// Recording is stopped as well, so no recording keeps running after its panels close; nothing
    /// happens before the view has been created.
    /// </summary>
    private void CloseAllViewButMainPanel(IEvent e)
    {
        if (mChatView != null)
        {
            mChatView.CloseAllViewButMainPanel();
            this.StopRecord();
        }
    }

    // 关闭所有界面事件 
    private void CloseAllView(IEvent e)
    {
        if (mChatView != null)
        {
            mChatView.CloseAllView();
            this.StopRecord();
        }
    }

    /// <summary>
    /// The default null argument lets the login handler call this directly without an event.
    /// </summary>
    private void OpenPrePanelIFMainPanelClose(IEvent e = null)
    {
        if (mChatView != null)
            mChatView.OpenPrePanelIFMainPanelClose();
    }

    private void OpenMainPanelWithChannel(IEvent e)
    {
        // The event data has to be a boxed int, because the cast runs even when no view exists
        // yet.
        int channel = (int)e.eventData;
        if (mChatView != null)
        {
            mChatView.ShowMainViewWithChannel(channel);
        }
    }

    // 当打开预览界面时,如果ChatMainPanel正在显示是关闭它, 用于操作关闭抽卡脚本界面时的预览界面
    private void OpenPrePanelIFMainPanelOpen(IEvent e)
    {
        // Only a closed UI whose name contains the preview panel name leads to the chat views
        // being closed.
        string viewType = e.eventData as string;
        if (mChatView != null) // null check when target created and deleted in the same time
        {
            if (viewType.Contains("ChatPreviewPanel"))
                CloseAllViewButMainPanel(e);
        }
    }

    private void DeleteTeamApplyInfo(IEvent e)
    {
        long teamer_id = (long)e.eventData;
        mChatModel.DeleteTeamInviteInfos(teamer_id);
    }

    void OpenView(IEvent e)
    {
        // Unwraps the ViewInfo from the event and forwards it to the overload that does the work.
        ViewInfo viewInfo = e.eventData as ViewInfo;
        OpenView(viewInfo);
    }

    // 打开预览界面
    void OpenView(ViewInfo viewInfo)
    {
        // Stored so that OpenViewResult, which may run later as the load callback, knows which
        // panel to show; a later call replaces the stored request.
        mCacheViewInfo = viewInfo;
        if (mChatView == null)
            ViewUtils.LoadView("ChatView", "ChatViewAtlas", OpenViewResult);
        else
            OpenViewResult();

    }


    // 打开界面结果
    private void OpenViewResult(GameObject obj = null)
    {
        // On the first open, obj is the freshly loaded GameObject and gets the view component;
        // later calls pass null and reuse the existing view.
        if (mChatView == null)
        {
            mChatView = obj.AddComponent<ChatView>();
            mChatView.SetModel(mChatModel);
        }
        mChatView.Show(true);
        // An unknown viewType only makes the whole view visible, with no panel change.
        switch (mCacheViewInfo.viewType)
        {
            case "ChatMainPanel":
                mChatView.ShowMainView(mCacheViewInfo.isShow);
                if (!mCacheViewInfo.isShow)
                    this.StopRecord();
                break;
            case "ChatPreviewPanel":
                mChatView.ShowPreView(mCacheViewInfo.isShow);
                if (!mCacheViewInfo.isShow)   // 当预览界面被关闭的时候，此时请求关闭语音聊天
                    this.StopRecord();
                break;
            case "ChatModuleviewPanel":
                mChatView.ShowModuleView(mCacheViewInfo.isShow, mCacheViewInfo.opener);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Receives content that the bag model sends to a chat channel and adds it to the chat model
    /// like any other message.
    /// </summary>
    private void UpdateItems(IEvent e = null)
    {
        ChatContent content = (ChatContent)e.eventData;
        mChatModel.AddChatContent(content);
    }

    /// <summary>
    /// Opens the chat preview and loads the voice panel once, on the first loaded scene whose map
    /// id is neither 1002 nor 2001.
    /// </summary>
    private void SceneReadyChangeHandler(IEvent e)
    {
        if (this.mSceneModel == null)
        {
            return;
        }
        // 当场景改变且当前场景不是1002也不是2001的时候，打开系统预览界面
        if (mSceneModel.mapId != 1002 && mSceneModel.mapId != 2001 && mSceneModel.state == SceneState.Loaded)
        {
            // Removing itself keeps the preview and voice panel from being created again; later
            // scene changes only reach SceneStateChangeHandler.
            mSceneModel.RemoveEventListener("SceneStateChange", SceneReadyChangeHandler);
            CloseAllView(null);
            OpenView(new ViewInfo { isShow = true, viewType = "ChatPreviewPanel" });
            InitVoicePanel();
        }
    }

    private void SceneStateChangeHandler(IEvent e)
    {
        if (this.mSceneModel == null)
        {
            return;
        }
        // Playback stops and the queue is cleared as soon as loading begins, which matches
        // IsOkToPlayVoice refusing new playback during loading.
        if (mSceneModel.state == SceneState.Loading)
        {
            StopAndClearVoice();
        }
    }

    /// <summary>
    /// On login this clears temporary voice files, reopens the preview unless the player is in an
    /// arena, has a freshly created role or is reconnecting, and then asks the server for the
    /// region channel.
    /// </summary>
    private void OnLoginStateChange(IEvent e)
    {
        if (mLoginModel.isLogin)
        {
            VoiceHelper.CleanTemp();
            if (mSceneModel != null)
                if (mSceneModel.mapType != MapType.Arena && !mChatModel.firstCreateRole && !mLoginModel.loginReconnect)
                    OpenPrePanelIFMainPanelClose(null);

            // The two flags are reset only after the check above, so each of them affects a single
            // login.
            mLoginModel.loginReconnect = false;
            mChatModel.firstCreateRole = false;
            mChatModel.InitChatLevleDic();
            CheckRegion();
        }
    }

    void OnCheckRegion(IEvent e)
    {
        CheckRegion();
    }

    /// <summary>
    /// Walks the area templates in order and writes each entry's category id into AreaSubChanelId
    /// before testing it. The walk stops at the first entry whose channel_id is not 5, or at the
    /// first entry whose channel_local appears in the SDK location. For example, with entries (5,
    /// "A", 10) and (5, "B", 11) and a location containing "B", the result is position "B" and
    /// sub-channel 11. If nothing matches, AreaSubChanelId keeps the category id of the last entry
    /// visited.
    /// </summary>
    void CheckRegion()
    {
        if (!string.IsNullOrEmpty(SDK.locationInfo))
        {
            var template = TemplateManager.inst.GetTemplateList<ChatChannelAreaTemplate>();
            for (int i = 0; i < template.Count; i++)
            {
                var tmpTmp = template[i];

                mChatModel.AreaSubChanelId = tmpTmp.channel_category_id;
                if (tmpTmp.channel_id == 5)
                {
                    if (SDK.locationInfo.Contains(tmpTmp.channel_local))
                    {
                        mChatModel.ClientAreaPosition = tmpTmp.channel_local;
                        break;
                    }
                }
                else
                    break;
            }
        }

        // The fallback applies only when neither this call nor an earlier one has set a position.
        if (string.IsNullOrEmpty(mChatModel.ClientAreaPosition))
        {
            mChatModel.ClientAreaPosition = "火星";
            mChatModel.AreaSubChanelId = 36; // 版本1对应区服聊天的最后一个默认区服36
        }
        // Reports the chosen position to the server; the reply is handled in handleSocketMsg case
        // 15001.
        cs_15001 request = new cs_15001();
        request.real_region = mChatModel.ClientAreaPosition;
        manager.socketManager.Send(15001, request);
    }

    // 添加聊天信息
    private void OnAddChatContent(IEvent e)
    {
        ChatContent content = (ChatContent)e.eventData;
        mChatModel.AddChatContent(content);
    }

    private void OnChatUnitLink(IEvent e)
    {

    }

    private void OnSendMsg(IEvent e)
    {
        ChatContent content = (ChatContent)e.eventData;
        SendMsg(content);
    }

    /// <summary>
    /// Type 1 content goes to GmController first, and if it is taken there nothing is sent. Type 2
    /// content attaches the recorded voice data and the length from OnVoiceEnd. Every unit's text
    /// passes through the words filter before it goes into the request. The sending event is
    /// dispatched right after the send, without waiting for the server's reply.
    /// </summary>
    private void SendMsg(ChatContent content)
    {
        if ((content.contentType == 1)
            && GmController.OnGmRequest(content.text))
            return;

        cs_15002 request = new cs_15002();
        request.channel = (int)content.channel;
        request.type = (int)content.contentType;
        if (content.contentType == 2)
        {
            request.voice = VoiceHelper.GetRecordVoiceDataSource();
            request.voice_time = mCurVoiceTime;
        }

        if (content.units.Count > 0)
        {
            for (int i = 0; i < content.units.Count; i++)
            {
                ChatContentUnit unit = content.units[i];
                textcontent tContent = new textcontent()
                {
                    textType = (int)unit.contentType,
                    value = Singleton<WordsFilter>.inst.Filter(unit.textValue, WordsFilter.FilterType.others),
                    uid = (int)unit.uid,
                    color = unit.colorType

                };
                request.texts.Add(tContent);
            }
        }

        manager.socketManager.Send(15002, request);
        mChatModel.DispatchEvent(new CustomEvent("event_chat_content_sending", content));
    }

    /// <summary>
    /// Copies a server chat record into a ChatContent and does nothing if either one is null.
    /// </summary>
    private void makeChatContent(ref chat chatData, ref ChatContent chatContent)
    {

        if (chatData == null || chatContent == null)
            return;

        chatContent.channel = chatData.channel;
        chatContent.contentType = chatData.type;
        if (chatContent.contentType == 2)
        {
            // Voice data is created only for type 2, so other content types leave mVoiceData
            // untouched.
            chatContent.mVoiceData = new ChatContent.voiceData();
            chatContent.mVoiceData.voiceID = chatData.voice_id;
            chatContent.mVoiceData.voiceTime = chatData.voice_time;
        }

        if (chatData.user_send != null)
        {
            chatContent.sender = new ChatContent.senderData();
            chatContent.sender.ID = chatData.user_send.user_id;
            chatContent.sender.headID = chatData.user_send.head_id;
            chatContent.sender.level = chatData.user_send.level;
            chatContent.sender.name = chatData.user_send.user_name;
            chatContent.sender.area = chatData.user_send.real_region; //为兼容旧版保留
            // The sub-channel comes from this client's model, not from the incoming message.
            chatContent.sender.areaSubChanelId = this.mChatModel.AreaSubChanelId;
            chatContent.sender.sex = (int)chatData.user_send.sex;
            chatContent.sender.GM_Level = chatData.user_send.gm_lv;
            chatContent.sender.avataInfoList = chatData.user_send.info_list;
        }

        if (chatData.content != null && chatData.content.Count > 0)
        {
            for (int i = 0; i < chatData.content.Count; i++)
            {
                textcontent data = chatData.content[i];
                if (data == null)
                    continue;
                ChatContentUnit unit = new ChatContentUnit();
                unit.contentType = data.textType;
                unit.textValue = data.value;
                unit.uid = data.uid;
                // Type 1 units get a color chosen by channel: 1 gives 101, 2 gives 104, 3 gives
                // 105, and any other channel gives 999; all other types keep the color sent by the
                // server.
                if (data.textType == 1)
                {
                    if (chatData.channel == 1)
                        unit.colorType = 101;
                    else if (chatData.channel == 2)
                        unit.colorType = 104;
                    else if (chatData.channel == 3)
                        unit.colorType = 105;
                    else
                        unit.colorType = 999;
                }
                else
                    unit.colorType = (int)data.color;

                chatContent.AddUnit(unit);
                // For unit types 4 and 5 the sender's user id is stored in varID, and only when
                // the message has a sender.
                if ((data.textType == 4 || data.textType == 5) && chatData.user_send != null)
                {
                    unit.varID = chatData.user_send.user_id;
                }
            }
        }
    }

    public void handleSocketMsg(int cmdCode, object proto)
    {

        switch (cmdCode)
        {
            case 15001:
                {
                    sc_15001 response = (sc_15001)proto;
                    // A region sub-channel of 0 means the server has none for this client, so the
                    // client asks to join its own AreaSubChanelId through 15008 and turns off the
                    // channel-change message; otherwise the server's value is used.
                    if (response.region_sub_channel == 0)
                    {
                        cs_15008 request = new cs_15008();
                        request.channel = 5;
                        request.sub_channel = this.mChatModel.AreaSubChanelId;

                        Manager.Instance.socketManager.Send(15008, request);
                        this.mChatModel.ShowChangeChanelMsg = false;
                    }
                    else
                        this.mChatModel.AreaSubChanelId = response.region_sub_channel;

                    // A public sub-channel of 0 falls back to world sub-channel 1.
                    if (response.public_sub_channel == 0)
                        this.mChatModel.WorldSubChanelId = 1;
                    else
                        this.mChatModel.WorldSubChanelId = response.public_sub_channel;

                    if (mChatView != null && mChatView.mChatMainView != null && mChatView.mChatMainView.isShowing)
                    {
                        mChatView.mChatMainView.UpdateTabTitles();
                    }
                    // Set by a successful 15007 change, so the welcome text is added once, after
                    // the server has confirmed the new region channel.
                    if (this.mNeedAddWelcomeContent)
                    {
                        this.mNeedAddWelcomeContent = false;
                        this.mChatModel.AddWelcomeChatContent();
                    }
                    break;
                }
            case 15002:
                {
                    sc_15002 response = (sc_15002)proto;
                    // A ret of 1 gives no message, and every other value goes to ShowErrMsg.
                    switch (response.ret)
                    {
                        case 1:
                            break;
                        default:
                            {
                                ShowErrMsg(response.ret);
                                break;
                            }
                    }
                    break;
                }
            case 15004:
                {
                    sc_15004 sc = (sc_15004)proto;
                    if (sc == null)
                        return;

                    // Each incoming message is converted and added to the model, and a voice
                    // message is auto-played when the channel's auto-play setting is on.
                    for (int i = 0; i < sc.msg.Count; i++)
                    {
                        chat content = sc.msg[i];
                        if (content == null)
                            continue;
                        ChatContent data = new ChatContent();
                        makeChatContent(ref content, ref data);

                        if (mChatModel != null)
                        {
                            mChatModel.AddChatContent(data);
                            if (data.contentType == 2 && data.mVoiceData != null)
                            {
                                if (mChatModel.GetChannelSetState((int)content.channel, "voiceAutoPlayFlag"))
                                {
                                    // The player's own voice messages are not auto-played; if the
                                    // sender or the local player is unknown, the message is
                                    // played.
                                    if (data.sender == null || SelfPlayer.inst == null || data.sender.ID != SelfPlayer.inst.id)
                                    {
                                        mChatModel.DispatchEvent(new CustomEvent("eventRequestPlayVoice", data.mVoiceData.voiceID));
                                    }
                                }
                            }
                            // During battle, messages on channels 3 and 4 also ask for the
                            // sender's battle position.
                            if (mBattleModel.isInBattle && (data.channel == 3 || data.channel == 4))
                            {
                                mChatModel.DispatchEvent(new CustomEvent("EVENT_REQUEST_BATTLE_PLAYER_POSITION", data));
                            }
                        }
                    }
                    break;
                }
            case 15005:
                {
                    sc_15005 sc = (sc_15005)proto;
                    switch (sc.ret)
                    {
                        // Both failure cases call OnPlayAudioComplate so that sounds are restored
                        // and the next queued voice gets its turn.
                        case 0://失败
                            GameUITools.ShowMsg("请求语音信息失败", false);
                            OnPlayAudioComplate("request_faile");
                            break;
                        case 1://返回语音数据
                            // The voice is saved to temp first, so a later RequestPlayVoice for
                            // the same id can play it without asking the server again.
                            VoiceHelper.SaveToTemp(sc.voice, sc.voice_id);
                            if (VoiceHelper.PlayVoice(sc.voice_id, sc.voice))
                                playingVoiceID = sc.voice_id;
                            break;
                        case 2://语音不存在
                            GameUITools.ShowMsg("语音信息不存在", false);
                            OnPlayAudioComplate("request_faile");
                            break;
                    }
                    break;
                }
            case 15006:
                {
                    sc_15006 sc = (sc_15006)proto;
                    // Channel 5 updates the area sub-channel state, and every other channel
                    // updates the world state.
                    if (sc.channel == 5)
                        mChatModel.UpdateAreaSubChanelState(sc.state);
                    else
                        mChatModel.UpdateWorldSubChanelState(sc.state);

                    if (mChatView != null && mChatView.mChatMainView != null)
                        mChatView.mChatMainView.ChanelInfoResponse(sc.channel);
                    break;
                }
            case 15007:
                {
                    sc_15007 response = (sc_15007)proto;
                    switch (response.ret)
                    {
                        case 0://OK
                            {
                                // After a confirmed change, the region is requested again through
                                // 15001 so that its reply adds the welcome text.
                                if (mChatModel.ShowChangeChanelMsg)
                                {
                                    GameUITools.ShowMsg("切换频道成功", false);
                                    mNeedAddWelcomeContent = true;
                                    cs_15001 request = new cs_15001();
                                    request.real_region = mChatModel.ClientAreaPosition;
                                    manager.socketManager.Send(15001, request);
                                }
                                // Cached messages are cleared on every successful change, whether
                                // or not the change message is shown.
                                mChatModel.ClearChanelChatInfos();
                                if (mChatView != null && mChatView.mChatMainView != null && mChatView.mChatMainView.isShowing)
                                {
                                    mChatView.mChatMainView.ShowCurrentChannel();
                                }
                                break;
                            }
                        default:
                            {
                                if (mChatView != null && mChatView.mChatMainView != null && mChatView.mChatMainView.isShowing)
                                {
                                    mChatView.mChatMainView.ShowMainScrollView();
                                }
                                ShowErrMsg(response.ret);
                                break;
                            }
                    }
                    break;
                }
            case 15008:
                {
                    sc_15008 response = (sc_15008)proto;
                    switch (response.ret)
                    {
                        case 0://OK
                            {
                                // Only a ret of 0 updates the area sub-channel, and any other
                                // value shows an error.
                                mChatModel.AreaSubChanelId = response.sub_channel;
                                break;
                            }
                        default:
                            {
                                ShowErrMsg(response.ret);
                                break;
                            }
                    }
                    break;
                }
            case 15003:
                break;
            case 15311:
                {
                    sc_15311 sc = (sc_15311)proto;
                    // Only invite_id 1 is handled, and any other value is ignored.
                    switch (sc.invite_id)
                    {
                        case 1://组队邀请
                            mChatModel.AddTeamInviteInofs(sc);
                            break;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Shows a fixed message for codes 1 through 7; any other code shows nothing.
    /// </summary>
    private void ShowErrMsg(int ret)
    {
        switch (ret)
        {
            case 1:
                {
                    // 用户禁言中
                    GameUITools.ShowMsg("该频道不能聊天", false);

                    break;
                }
            case 2:
                {
                    // 聊天发言过快
                    GameUITools.ShowMsg("发言过于频繁，先休息一下", false);

                    break;
                }
            case 3:
                {
                    // 聊天内容长度过长
                    GameUITools.ShowMsg("最多输入50个字符", false);

                    break;
                }
            case 4:
                {
                    // 前端传来的参数错误
                    GameUITools.ShowMsg("前端传来的参数错误", false);

                    break;
                }
            case 5:
                {
                    // 语音不存在
                    GameUITools.ShowMsg("语音不存在", false);

                    break;
                }
            case 6:
                {
                    // 已在当前频道
                    GameUITools.ShowMsg("你已选择了当前频道", false);

                    break;
                }
            case 7:
                {
                    // 频道人数已满
                    GameUITools.ShowMsg("该频道人数已满", false);

                    break;
                }
        }
    }
    /// <summary>
    /// A missing scene model allows playback; otherwise arena maps and scene loading block it.
    /// </summary>
    private bool IsOkToPlayVoice()
    {
        return (mSceneModel == null || mSceneModel.mapType != MapType.Arena) // 非战斗地图
                && (mSceneModel == null || mSceneModel.state != SceneState.Loading); // 切换场景中
    }
    /// <summary>
    /// When nothing is playing, this saves and mutes both sound channels and marks playback as
    /// started; otherwise the id is queued and the method returns. It first tries local playback,
    /// and if that fails it asks the server for the data through 15005. For example, ids 7 then 9:
    /// 7 plays, 9 waits in the queue, and it is sent again as an event when 7 completes.
    /// </summary>
    private void RequestPlayVoice(IEvent e)
    {
        DebugUtil.Log("touch talk in iphone 2");
        if (!IsOkToPlayVoice()) return;
        DebugUtil.Log("touch talk in iphone 3");

        if (!playingAudio)
        {
            bgMute = soundModel.bgMute;
            exMute = soundModel.exMute;
            soundModel.bgMute = true;
            soundModel.exMute = true;
            playingAudio = true;
            DebugUtil.Log("touch talk in iphone 4");
        }
        else
        {
            mRequirePlayVoiceIDQueue.Enqueue((int)e.eventData);
            DebugUtil.Log("touch talk in iphone 5");
            return;
        }

        int voiceID = (int)e.eventData;

        DebugUtil.Log("touch talk in iphone 6");
        bool result = VoiceHelper.PlayVoice(voiceID, null);
        DebugUtil.Log("touch talk in iphone 7:" + result);

        if (!result)
        {
            manager.socketManager.Send((short)15005, new cs_15005 { voice_id = voiceID });
        }
        else
            playingVoiceID = voiceID;
    }

    /// <summary>
    /// The queue is cleared before completion runs, so OnPlayAudioComplate has no next voice to
    /// start.
    /// </summary>
    private void StopAndClearVoice(IEvent e = null)
    {
        if (mRequirePlayVoiceIDQueue != null)
            mRequirePlayVoiceIDQueue.Clear();
        if (playingAudio)
        {
            VoiceHelper.StopVoice();
            OnPlayAudioComplate("");
        }
    }

    /// <summary>
    /// Mute flags are set from system settings, not from the saved bgMute and exMute. The next
    /// queued id goes back through the event, so it passes the checks in RequestPlayVoice again.
    /// </summary>
    private void OnPlayAudioComplate(string value)
    {
        DebugUtil.Log("play audio complete");
        if (soundModel != null)
        {
            soundModel.bgMute = !SystemSettingModel.GetSystemSetState("SystemVoiceSet_BG");
            soundModel.exMute = !SystemSettingModel.GetSystemSetState("SystemVoiceSet_EFFECT");

        }
        playingAudio = false;
        playingVoiceID = -1;
        if (mRequirePlayVoiceIDQueue != null && mRequirePlayVoiceIDQueue.Count > 0)
            mChatModel.DispatchEvent(new CustomEvent("eventRequestPlayVoice", mRequirePlayVoiceIDQueue.Dequeue()));

    }

    /// <summary>
    /// Stops any playback before the channel checks, so voice playback ends even when recording is
    /// then refused.
    /// </summary>
    private void StartRecord(IEvent e)
    {
        int channel = (int)e.eventData;

        this.StopAndClearVoice();

        if (channel == 2)
        {
            GameUITools.ShowMsg("请先加入公会再发言", false);
            return;
        }
        else if (channel == 3 && !this.mCupContestModel.HasTeam())
        {
            GameUITools.ShowMsg("请先加入队伍再发言", false);
            return;
        }
        if (!mChatModel.CheckChanelTalkLevel(channel))
            return;

        // voiceChannel and isSendVoice are read in OnVoiceEnd to send the finished recording to
        // this channel.
        mChatModel.voiceChannel = channel;
        mChatModel.isSendVoice = true;
        bgMute = soundModel.bgMute;
        exMute = soundModel.exMute;
        soundModel.bgMute = true;
        soundModel.exMute = true;
        DoStartRecord();
    }

    /// <summary>
    /// Unlike StartRecord, this skips the team and talk-level checks and does not save the current
    /// mute flags.
    /// </summary>
    private void RestartRecord(IEvent e)
    {
        int channel = (int)e.eventData;

        this.StopAndClearVoice();

        if (channel == 2)
        {
            GameUITools.ShowMsg("请先加入公会再发言", false);
            return;
        }
        mChatModel.voiceChannel = channel;
        mChatModel.isSendVoice = true;
        soundModel.bgMute = true;
        soundModel.exMute = true;
        DoStartRecord();
    }

    /// <summary>
    /// Replaces any pending start with a new one that begins recording after 0.4 seconds.
    /// </summary>
    private void DoStartRecord()
    {
        // 尝试取消之前的录制任务
        CancelStartRecord();

        // 标记为可录制
        isToStartRecord = true;
        // 使用定时任务延迟录制
        mStartRecordTaskID = TimerUtils.ins.AddTask(0.4f, () =>
        {
            // The flag is checked again when the timer fires, so a start cancelled during the
            // delay does nothing.
            if (isToStartRecord)
                VoiceHelper.StartRecord();
        }, 1);
    }

    /// <summary>
    /// Clears the flag first, so a task that still fires does not record even if removing it has no
    /// effect.
    /// </summary>
    private void CancelStartRecord()
    {
        // 设置为不可录制
        isToStartRecord = false;

        // 停止延迟的开始录制任务
        if (mStartRecordTaskID != -1)
            TimerUtils.ins.DelTask(mStartRecordTaskID);
    }

    private void CancelRecord(IEvent e)
    {
        // 取消开始录音
        CancelStartRecord();

        // isSendVoice is cleared before recording stops, so an end callback that arrives
        // afterwards sends nothing.
        mChatModel.isSendVoice = false;
        if (mChatModel.isRecording)
        {
            mChatModel.isRecording = false;
            VoiceHelper.StopRecord();
        }

        if (voiceView && voiceView.isShowing)
            voiceView.activeCancelPanel = true;
    }

    /// <summary>
    /// Leaves isSendVoice unchanged, so the end callback for this stop still sends the recording,
    /// unlike CancelRecord.
    /// </summary>
    private void StopRecord(IEvent e = null)
    {
        // 取消开始录音
        CancelStartRecord();

        if (mChatModel.isRecording)
        {
            mChatModel.isRecording = false;
            VoiceHelper.StopRecord();
        }
        if (voiceView)
            voiceView.Show(false);
        // Sounds are set from system settings instead of from the values saved when recording
        // started.
        soundModel.bgMute = !SystemSettingModel.GetSystemSetState("SystemVoiceSet_BG");
        soundModel.exMute = !SystemSettingModel.GetSystemSetState("SystemVoiceSet_EFFECT");
    }

    /// <summary>
    /// The start time recorded here gives the length that OnVoiceEnd computes.
    /// </summary>
    void OnVoiceBegin(string arg)
    {
        mChatModel.isRecording = true;
        mVoiceStartTime = RealTime.time;
        if (voiceView)
        {
            voiceView.Show(true);
            voiceView.activeRecordPanel = true;
        }
    }

    /// <summary>
    /// RealTime before which further volume updates are skipped.
    /// </summary>
    float nextChange = 0;

    void OnVolumeChanged(string value)
    {
        DebugUtil.Log("voice volume:" + value);
        DebugUtil.Log("voice volume 0:" + RealTime.time + "," + nextChange);
        // Updates the view at most once every 0.2 seconds, however often the callback fires.
        if (RealTime.time > nextChange)
        {
            nextChange = RealTime.time + 0.2f;
            DebugUtil.Log("voice volume 1:" + (voiceView != null));
            if (voiceView)
            {
                voiceView.volumn = int.Parse(value);
                DebugUtil.Log("voice volume 12:");
            }
            DebugUtil.Log("voice volume 13:" + (voiceView != null));
        }
    }

    void OnVoiceEnd(string text)
    {
        mChatModel.isRecording = false;
        if (mChatModel.isSendVoice)
        {
            // The length is rounded down to whole seconds; a start at 10.3 and an end at 13.9
            // gives 3.
            mCurVoiceTime = Mathf.FloorToInt(RealTime.time - mVoiceStartTime);

            ChatContent chatInfo = new ChatContent();
            chatInfo.contentType = 2;
            chatInfo.channel = mChatModel.voiceChannel;
            chatInfo.text = text;
            // The recognised text goes in as a single unit with color 999.
            chatInfo.AddUnit(ChatContentUnit.makeTextUnit(text, 999));

            SendMsg(chatInfo);
        }
    }

    void OnVoiceError(string errorCode)
    {
        DebugUtil.Log("voice error:" + errorCode);
        mChatModel.isRecording = false;
        // The error code is shown only when the recording was meant to be sent.
        if (voiceView && mChatModel.isSendVoice)
            voiceView.errorCode = errorCode;

        if (!mChatModel.GetChatViewShowState("ChatMainPanel")
            && !mChatModel.GetChatViewShowState("ChatPreviewPanel"))
            voiceView.Show(false);
    }
    
    private void InitVoicePanel()
    {
        // The voice view is loaded hidden and is shown later by OnVoiceBegin.
        ViewUtils.LoadView("VoiceView", "VoiceViewAtlas", delegate(GameObject obj)
        {
            voiceView = obj.AddComponent<VoiceView>();
            voiceView.Show(false);
        }, false, false);
    }

    // GM 指令
    private void SendGM(string input)
    {
        // 检查是否GM命令
        if (regex.IsMatch(input)
            && SystemModel.theGmPermission == 1)
        {
            // The regex requires a space after "-gm", so the split gives at least two parts: part
            // 1 is the command name and the remaining parts are its parameters. For example, "-gm
            // additem 5 10" gives gm_type "additem" and parameters "5" and "10". The request is
            // sent only if every parameter was added without an exception.
            string[] inputs = System.Text.RegularExpressions.Regex.Split(input, " ");
            cs_10990 request = new cs_10990();
            request.gm_type = inputs[1];
            bool ret = true;
            for (int i = 2; i < inputs.Length; i++)
            {
                try
                {
                    request.para.Add(inputs[i]);
                }
                catch
                {
                    ret = false;
                }
            }

            if (ret)
            {
                manager.socketManager.Send(10990, request);
            }
            else
            {
                DebugUtil.Log("gm命令格式错误");
            }
        }
    }

    private bool OnGmRequest(string input)
    {
        return false;
    }
}
