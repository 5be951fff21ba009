/*
 * Keeps the client's chat state and reports every change as a CustomEvent through the inherited
 * DispatchEvent. It holds per-channel message queues and a mixed preview queue, each capped at 50
 * entries, plus team-invite records, sub-channel states, panel visibility flags and voice
 * settings. Incoming messages go through AddChatContent, which always queues them by channel and
 * also previews them when the channel's bit in the "msgShieldFlag" PlayerPrefs mask is set.
 * Removals and team-invite updates edit both queues and dispatch matching events. Volume and
 * channel masks persist in UnityEngine.PlayerPrefs. Each constructed instance becomes the static
 * one returned by GetInstance.
 */
using System.Collections.Generic;

public class ChatModel : EventDispatcher, Interface.Base.IModel
{
    /// <summary>
    /// Event names that listeners match against. Some values differ from their constant names, for
    /// example EVENT_CLOSE_ALL_VIEW is "eventCloseView", so compare against the constant and not a
    /// literal string.
    /// </summary>
    public const string EVENT_OPEN_VIEW = "eventOpenView";
    public const string EVENT_CLOSE_ALL_VIEW = "eventCloseView";
    public const string EVENT_CLOSE_ALL_VIEW_BUT_MAIN_PANEL = "EVENT_CLOSE_ALL_VIEW_BUT_MAIN_PANEL";
    public const string EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE = "EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE";
    public const string EVENT_OPEN_MAINPANEL_WITH_CHANNEL = "EVENT_OPEN_MAINPANEL_WITH_CHANNEL";
    public const string EVENT_VIEW_SHOW_STATE_CHANGE = "EVENT_VIEW_SHOW_STATE_CHANGE";

    public const string EVENT_REQUEST_PLAY_VOICE = "eventRequestPlayVoice";
    public const string EVENT_STOP_AND_CLEAR_VOICE = "EVENT_STOP_AND_CLEAR_VOICE";
    public const string EVENT_START_RECORD = "eventStartRecord";
    public const string EVENT_RESTART_RECORD = "eventRestartRecord";
    public const string EVENT_CANCEL_RECORD = "eventCancelRecord";
    public const string EVENT_STOP_RECORD = "eventStopRecord";
    public const string EVENT_VOICE_ERROR = "eventVoiceError";
    public const string EVENT_VOICE_BEGIN = "eventVoiceBegin";
    public const string EVENT_CHAT_CONTENT_ADD = "eventChatInfoAdd";
    public const string EVENT_CHAT_CONTENT_ADD_TO_VIEW = "eventChatInfoAddToView";
    public const string EVENT_CHAT_CONTENT_DELETE_TO_VIEW = "EVENT_CHAT_CONTENT_DELETE_TO_VIEW";
    public const string EVENT_CHAT_CONTENT_UPDATE_TO_VIEW = "eventChatInfoUpdateToView";
    public const string EVENT_PREVIEW_INFO_ADD = "eventPreviewInfoAdd";
    public const string EVENT_PREVIEW_INFO_DELETE = "EVENT_PREVIEW_INFO_DELETE";
    public const string EVENT_PREVIEW_INFO_UPDATE = "eventPreviewInfoUpdate";
    public const string EVENT_PREVIEW_INFO_DELETE_FOR_TEAM = "EVENT_PREVIEW_INFO_DELETE_FOR_TEAM";
    public const string EVENT_SEND_MESSAGE = "eventSendMessage";
    public const string EVENT_CHAT_CONTENT_SENDING = "event_chat_content_sending";
    public const string EVENT_TOUCH_ON_FACE = "eventTouchOnFace";
    public const string EVENT_TOUCH_ON_ITEM = "eventTouchOnItem";
    public const string EVENT_TOUCH_ON_SENTENCE = "eventTouchOnSentence";
    public const string EVENT_TEAM_INVITE_UPDATE = "eventTeamInviteUpdate";
    public const string EVENT_TEAM_INVITE_CHANGE = "eventTeamInviteChange";
    public const string EVENT_TOUCH_CHAT_UNIT_NORMAL_LINK = "eventTouchChatUnitNormalLink";
    public const string EVENT_TOUCH_CHAT_UNIT_LINK = "eventTouchChatUnitLink";
    public const string EVENT_TOUCH_CHAT_UNIT_PARTY_INVITE = "eventTouchChatUnitPartyInvite";
    public const string EVENT_TOUCH_CHAT_UNIT_PARTY_RESPONSE = "eventTouchChatUnitPartyResponse";
    public const string EVENT_TOUCH_CHAT_UNIT_TEAM_INVITE = "EVENT_TOUCH_CHAT_UNIT_TEAM_INVITE";
    public const string EVENT_TOUCH_CHAT_UNIT_TASK_HELP_LINK = "EVENT_TOUCH_CHAT_UNIT_TASK_HELP_LINK";
    public const string EVENT_TOUCH_CHAT_UNIT_RED_ENVELOPE_LINK = "EVENT_TOUCH_CHAT_UNIT_RED_ENVELOPE_LINK";
    public const string EVENT_TOUCH_CHAT_VOYAGE_LINK = "eventTouchChatVoyageLink";
    public const string EVENT_RECEIVE_FRIEND_VOYAGE_BOX_INVITE = "eventReceiveFriendVoyageBoxInvite";
    public const string EVENT_RECEIVE_FRIEND_TASK_HELP_INVITE = "EVENT_RECEIVE_FRIEND_TASK_HELP_INVITE";

    public const string EVENT_REQUEST_BATTLE_PLAYER_POSITION = "EVENT_REQUEST_BATTLE_PLAYER_POSITION";
    public const string EVENT_RESPONSE_BATTLE_PLAYER_POSITION = "EVENT_RESPONSE_BATTLE_PLAYER_POSITION";
    public const string EVENT_SEND_INSTANT_MESSAGE = "EVENT_SEND_INSTANT_MESSAGE";
    public const string EVENT_CHECK_REGION = "EVENT_CHECK_REGION";

    /// <summary>
    /// Set to this by SelfReset, so it is null until a ChatModel is constructed and afterwards
    /// points at the most recent one.
    /// </summary>
    private static ChatModel mInstance;
    public long talkerID = 0;
    /// <summary>
    /// Three visibility flags: index 0 is the main panel, 1 the preview panel and 2 the module view
    /// panel, as mapped by GetChatViewShowState.
    /// </summary>
    private List<bool> mViewShowState;
    /// <summary>
    /// Maps a channel id to its message queue, oldest first. AddQueque creates a queue on the first
    /// message for a channel and keeps at most 50 entries.
    /// </summary>
    private Dictionary<int, Queue<ChatContent>> channelChatContentsDict;
    /// <summary>
    /// Preview entries from all channels, including team-invite previews, capped at 50 by
    /// AddPreview.
    /// </summary>
    private Queue<ChatContent> mPreviewInfos;
    private List<TeamInviteInfo> mTeamInviteInfos;
    private int mMainPanelChanel = 6;
    public bool isRecording = false;
    public int voiceChannel = 0;
    public bool isSendVoice = false;
    /// <summary>
    /// Maps channel_id to the level needed to speak. InitChatLevleDic fills it once.
    /// </summary>
    private Dictionary<int, int> mChatLevelDic = new Dictionary<int, int>();
    /// <summary>
    /// Maps sub_channel to the last state received. Entries are added or overwritten but never
    /// removed here.
    /// </summary>
    private Dictionary<int, int> mAreaSubChanelStateDic = new Dictionary<int, int>();
    private Dictionary<int, int> mWorldSubChanelStateDic = new Dictionary<int, int>();

    private bool mIsFirstCreateRole = false;
    public bool firstCreateRole
    {
        get { return mIsFirstCreateRole; }
        set { mIsFirstCreateRole = value; }
    }

    public int mainPanelChannel
    {
        get { return mMainPanelChanel; }
        set { mMainPanelChanel = value; }
    }

    private bool mShowChangeChanelMsg = false;
    public bool ShowChangeChanelMsg
    {
        get { return mShowChangeChanelMsg; }
        set { mShowChangeChanelMsg = value; }
    }

    private string mClientAreaPosition;
    public string ClientAreaPosition
    {
        get { return mClientAreaPosition; }
        set { mClientAreaPosition = value; }
    }

    /// <summary>
    /// Loads the table only while it is empty, so repeat calls do nothing. A template list that
    /// repeats a channel_id makes Dictionary.Add throw.
    /// </summary>
    public void InitChatLevleDic()
    {
        if (mChatLevelDic.Count == 0)
        {
            var list = TemplateManager.inst.GetTemplateList<ChatChannelTemplate>();
            foreach (var c in list)
            {
                mChatLevelDic.Add(c.channel_id, c.level);
            }
        }
    }

    /// <summary>
    /// Channels missing from the table need level 1, so the real limits apply only after
    /// InitChatLevleDic has run.
    /// </summary>
    public int GetChanelOpenLevel(int chanel)
    {
        if (!mChatLevelDic.ContainsKey(chanel)) return 1;

        return mChatLevelDic[chanel];
    }

    /// <summary>
    /// Channels 6, 2, 3 and 4 each check their own limit, and every other channel uses channel 5's
    /// limit. On failure it shows a tip and returns false. When SelfPlayer.inst is null the check
    /// is skipped and the result is true. Example: channel 6 needs 20 and the player is level 15,
    /// so the world-channel message shows 20 and false is returned.
    /// </summary>
    public bool CheckChanelTalkLevel(int chanel)
    {
        if (chanel == 6)
        {
            if (SelfPlayer.inst != null)
            {
                if (SelfPlayer.inst[PlayerInfoType.Level] < GetChanelOpenLevel(6))
                {
                    GameUITools.ShowMsg(string.Format("世界频道需要{0}级才能发言", GetChanelOpenLevel(6)), false);
                    return false;
                }
            }
        }
        else if (chanel == 2)
        {
            if (SelfPlayer.inst != null)
            {
                if (SelfPlayer.inst[PlayerInfoType.Level] < GetChanelOpenLevel(2))
                {
                    GameUITools.ShowMsg(string.Format("公会频道需要{0}级才能发言", GetChanelOpenLevel(2)), false);
                    return false;
                }
            }
        }
        else if (chanel == 3)
        {
            if (SelfPlayer.inst != null)
            {
                if (SelfPlayer.inst[PlayerInfoType.Level] < GetChanelOpenLevel(3))
                {
                    GameUITools.ShowMsg(string.Format("队伍频道需要{0}级才能发言", GetChanelOpenLevel(3)), false);
                    return false;
                }
            }
        }
        else if (chanel == 4)
        {
            if (SelfPlayer.inst != null)
            {
                if (SelfPlayer.inst[PlayerInfoType.Level] < GetChanelOpenLevel(4))
                {
                    GameUITools.ShowMsg(string.Format("当前频道需要{0}级才能发言", GetChanelOpenLevel(4)), false);
                    return false;
                }
            }
        }
        else
        {
            // Any channel number not handled above lands here, including 5, and uses the
            // area-channel message.
            if (SelfPlayer.inst != null)
            {
                if (SelfPlayer.inst[PlayerInfoType.Level] < GetChanelOpenLevel(5))
                {
                    GameUITools.ShowMsg(string.Format("区域频道需要{0}级才能发言", GetChanelOpenLevel(5)), false);
                    return false;
                }
            }
        }

        return true;
    }

    private int mAreaSubChanelId;
    public int AreaSubChanelId
    {
        get { return mAreaSubChanelId; }
        set { mAreaSubChanelId = value; }
    }

    private int mWorldSubChanelId;
    public int WorldSubChanelId
    {
        get { return mWorldSubChanelId; }
        set { mWorldSubChanelId = value; }
    }

    public Dictionary<int, int> AreaSubChanelStateDic
    {
        get { return mAreaSubChanelStateDic; }
    }

    public Dictionary<int, int> WorldSubChanelStateDic
    {
        get { return mWorldSubChanelStateDic; }
    }

    /// <summary>
    /// Upserts each received entry. Sub-channels absent from the list keep their previous state.
    /// </summary>
    public void UpdateAreaSubChanelState(List<pb.sub_channel_state> list)
    {
        foreach (var s in list)
        {
            if (mAreaSubChanelStateDic.ContainsKey(s.sub_channel))
                mAreaSubChanelStateDic[s.sub_channel] = s.state;
            else
                mAreaSubChanelStateDic.Add(s.sub_channel, s.state);
        }
    }

    public void UpdateWorldSubChanelState(List<pb.sub_channel_state> list)
    {
        foreach (var s in list)
        {
            if (mWorldSubChanelStateDic.ContainsKey(s.sub_channel))
                mWorldSubChanelStateDic[s.sub_channel] = s.state;
            else
                mWorldSubChanelStateDic.Add(s.sub_channel, s.state);
        }
    }

    /// <summary>
    /// The currently selected channel, 6 by default. ClearChanelChatInfos and AddWelcomeChatContent
    /// read it.
    /// </summary>
    private int mChannel = 6;
    public void SetChannel(int channel)
    {
        mChannel = channel;
    }

    public int GetChannel()
    {
        return mChannel;
    }

    public int mShowTipState = 0;
    public int ShowTipState
    {
        get
        {
            return mShowTipState;
        }
        // On a change of value, 1 asks for ChatPreviewPanel and any other value asks for
        // ChatMainPanel. Setting the current value dispatches nothing. Example: 0 to 1 opens the
        // preview panel, and 1 to 2 opens the main panel.
        set
        {
            if (ShowTipState != value)
            {
                if (value == 1)
                    DispatchEvent(new CustomEvent(EVENT_OPEN_VIEW, new ViewInfo { isShow = true, viewType = ClassTree.GetClassName<ChatPreviewPanel>() }));
                else
                    DispatchEvent(new CustomEvent(EVENT_OPEN_VIEW, new ViewInfo { isShow = true, viewType = ClassTree.GetClassName<ChatMainPanel>() }));
            }
            mShowTipState = value;
        }
    }

    private float mVoiceVolume = 1.0f;
    public float VoiceVolume
    {
        get
        {
            return mVoiceVolume;
        }
        // Every assignment is pushed to VoiceHelper, even when the value is unchanged.
        set
        {
            mVoiceVolume = value;
            VoiceHelper.SetVoiceVolume(mVoiceVolume);
        }
    }

    /// <summary>
    /// Nine language keys for quick sentences. GetChatSentence indexes them as sentenceIndex - 1.
    /// </summary>
    string[] mSentenceIndexToStr = { "CHAT_SENTENCE_ONE", "CHAT_SENTENCE_TWO", "CHAT_SENTENCE_THREE", "CHAT_SENTENCE_FOUR", "CHAT_SENTENCE_FIVE", "CHAT_SENTENCE_SIX", "CHAT_SENTENCE_SEVEN", "CHAT_SENTENCE_EIGHT", "CHAT_SENTENCE_NIGH" };

    /// <summary>
    /// Calling SelfReset here registers the new object as the static instance and builds all
    /// collections before use.
    /// </summary>
    public ChatModel()
    {
        SelfReset();
    }

    public static ChatModel GetInstance()
    {
        return mInstance;
    }

    /// <summary>
    /// The close event is dispatched before state is rebuilt, so listeners react while the old data
    /// still exists.
    /// </summary>
    public void Reset()
    {
        DispatchEvent(new CustomEvent(EVENT_CLOSE_ALL_VIEW, null));
        SelfReset();
    }

    /// <summary>
    /// Replaces the collections instead of clearing them. Queues and lists handed out earlier by
    /// GetPreviewInfos, GetChatInfos or GetTeamInviteInofs keep their old contents.
    /// </summary>
    public void SelfReset()
    {
        mInstance = this;
        mVoiceVolume = 1.0f;
        mChannel = 6;
        mShowTipState = 0;
        // Goes through the VoiceVolume setter, so the stored level for voice type 2 reaches
        // VoiceHelper and overrides the 1.0 assigned above.
        VoiceVolume = GetVolumeSetState(2);
        channelChatContentsDict = new Dictionary<int, Queue<ChatContent>>();
        mPreviewInfos = new Queue<ChatContent>();
        mTeamInviteInfos = new List<TeamInviteInfo>();
        mInstance = this;
        mViewShowState = new List<bool>();
        mViewShowState.Add(false); //mainPanel显示标记
        mViewShowState.Add(false); //preview显示标记
        mViewShowState.Add(false); // messageshowPanel显示标记

    }

    public int Id { get { return 7; } }

    /// <summary>
    /// Maps a panel class name to its flag. Unknown keys, or a list shorter than three, give false.
    /// </summary>
    public bool GetChatViewShowState(string key)
    {
        if (mViewShowState.Count < 3) return false;
        switch (key)
        {
            case "ChatMainPanel": return mViewShowState[0];
            case "ChatPreviewPanel": return mViewShowState[1];
            case "ChatModuleviewPanel": return mViewShowState[2];
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the three false flags if the list is short. Unknown keys are ignored.
    /// </summary>
    public void SetChatViewShowState(string key, bool value)
    {
        if (mViewShowState.Count < 3)
        {
            mViewShowState = new List<bool>();
            mViewShowState.Add(false);
            mViewShowState.Add(false);
            mViewShowState.Add(false);
        }

        switch (key)
        {
            case "ChatMainPanel": mViewShowState[0] = value; break;
            case "ChatPreviewPanel": mViewShowState[1] = value; break;
            case "ChatModuleviewPanel": mViewShowState[2] = value; break;
        }
    }

    /// <summary>
    /// Takes a 1-based index. Example: 3 maps to "CHAT_SENTENCE_THREE" and then to its localized
    /// text. Indexes above 9 return an empty string, and 0 or below is not guarded and throws
    /// IndexOutOfRangeException.
    /// </summary>
    public string GetChatSentence(int sentenceIndex)
    {
        if (sentenceIndex > mSentenceIndexToStr.Length) return "";
        var sentenceKey = mSentenceIndexToStr[sentenceIndex - 1];
        return Singleton<LanguageManager>.inst.GetStr(sentenceKey);
    }

    /// <summary>
    /// The key is "voiceVolumeFlag" followed by the type number. A missing key is first stored as
    /// 1.0, so a first read returns full volume and persists it.
    /// </summary>
    public static float GetVolumeSetState(int voiceType)
    {
        var str = "voiceVolumeFlag" + voiceType;
        if (!UnityEngine.PlayerPrefs.HasKey(str))
            UnityEngine.PlayerPrefs.SetFloat(str, 1.0f);
        return UnityEngine.PlayerPrefs.GetFloat(str);
    }

    public static void SetVolumeSetState(int voiceType, float value)
    {
        var str = "voiceVolumeFlag" + voiceType;
        UnityEngine.PlayerPrefs.SetFloat(str, value);
    }

    /// <summary>
    /// The stored int is a bitmask where bit n stands for channel n. A missing key is written as
    /// -1, with all bits set, so every channel starts enabled. Example: mask 64 gives true for
    /// channel 6 and false for channel 5.
    /// </summary>
    public bool GetChannelSetState(int channel, string name)
    {
        if (!UnityEngine.PlayerPrefs.HasKey(name))
        {
            InitChannelsState(name, -1);
        }

        var msgShieldFlag = UnityEngine.PlayerPrefs.GetInt(name);
        return (msgShieldFlag & (1 << channel)) > 0;
    }

    public void InitChannelsState(string name, int value)
    {
        UnityEngine.PlayerPrefs.SetInt(name, value);
    }

    /// <summary>
    /// Sets or clears one channel bit and saves the mask. Example: -1 with channel 3 turned off
    /// becomes -1 &amp; ~8 = -9.
    /// </summary>
    public void SetChannelState(int channel, string name, bool value)
    {
        if (!UnityEngine.PlayerPrefs.HasKey(name))
            UnityEngine.PlayerPrefs.SetInt(name, -1);
        var msgShieldFlag = UnityEngine.PlayerPrefs.GetInt(name);
        msgShieldFlag = value ? msgShieldFlag | (1 << channel) : msgShieldFlag & ~(1 << channel);
        UnityEngine.PlayerPrefs.SetInt(name, msgShieldFlag);
    }

    /// <summary>
    /// The message always enters its channel queue. It enters the preview only when that channel's
    /// bit in "msgShieldFlag" is set.
    /// </summary>
    public void AddChatContent(ChatContent chatContent)
    {
        AddQueque(chatContent.channel, chatContent);
        if (GetChannelSetState(chatContent.channel, "msgShieldFlag"))
        {
            AddPreview(chatContent);
        }
    }

    /// <summary>
    /// Removes the message from both the channel queue and the preview queue. Each helper
    /// dispatches its own delete event.
    /// </summary>
    public void RemoveChatContent(ChatContent chatContent)
    {
        DeleteQueue(chatContent.channel, chatContent);
        RemoveFromPreview(chatContent);
    }

    public void UpdateChatContent(ChatContent chatContent)
    {
        DispatchEvent(new CustomEvent(EVENT_CHAT_CONTENT_UPDATE_TO_VIEW, chatContent));
    }

    /// <summary>
    /// Drops the oldest entry at 50 so the count never exceeds 50 after the enqueue.
    /// </summary>
    private void AddPreview(ChatContent chatContent)
    {
        if (mPreviewInfos.Count >= 50)
            mPreviewInfos.Dequeue();
        mPreviewInfos.Enqueue(chatContent);
        DispatchEvent(new CustomEvent(EVENT_PREVIEW_INFO_ADD, chatContent));
    }

    /// <summary>
    /// Rotates the queue exactly once, using the count captured before the loop. It re-enqueues
    /// every entry except those equal to chatContent, so the survivors keep their order. The delete
    /// event fires even when nothing matched.
    /// </summary>
    private void RemoveFromPreview(ChatContent chatContent)
    {
        for (int i = mPreviewInfos.Count, j = 0; j < i; j++)
        {
            var content = mPreviewInfos.Dequeue();
            if (content != chatContent)
                mPreviewInfos.Enqueue(content);
        }
        DispatchEvent(new CustomEvent(EVENT_PREVIEW_INFO_DELETE, chatContent));
    }

    /// <summary>
    /// Removes every preview entry with this teamID. The event carries the last removed entry and
    /// fires only if one was found.
    /// </summary>
    private void RemoveTeamInviteFromPreview(long teamID)
    {
        if (mPreviewInfos == null) return;
        int nCount = mPreviewInfos.Count;
        ChatContent removeContent = null;
        for (int j = 0; j < nCount; j++)
        {
            var content = mPreviewInfos.Dequeue();
            if (content.teamID != teamID)
                mPreviewInfos.Enqueue(content);
            else
                removeContent = content;
        }

        if (removeContent != null)
            DispatchEvent(new CustomEvent(EVENT_PREVIEW_INFO_DELETE_FOR_TEAM, removeContent));
    }

    /// <summary>
    /// Removes every preview entry sharing chatContent's teamID. The event always fires and carries
    /// the given object, which may be a newly built one that was never in the queue.
    /// </summary>
    private void RemoveTeamInviteFromPreview(ChatContent chatContent)
    {
        for (int i = mPreviewInfos.Count, j = 0; j < i; j++)
        {
            var content = mPreviewInfos.Dequeue();
            if (content.teamID != chatContent.teamID)
                mPreviewInfos.Enqueue(content);
        }
        DispatchEvent(new CustomEvent(EVENT_PREVIEW_INFO_DELETE_FOR_TEAM, chatContent));
    }

    /// <summary>
    /// Replaces only the first entry with a matching teamID, at the same position, and keeps later
    /// matches as they were. If nothing matches the queue is unchanged, but the update event still
    /// fires.
    /// </summary>
    private void UpdatePreview(ChatContent chatContent)
    {
        int nCount = mPreviewInfos.Count;
        bool find = false;
        for (int i = 0; i < nCount; ++i)
        {
            var content = mPreviewInfos.Dequeue();

            if (((true == find) || (content.teamID != chatContent.teamID)))
            {
                mPreviewInfos.Enqueue(content);
            }
            else
            {
                find = true;
                mPreviewInfos.Enqueue(chatContent);
            }
        }

        DispatchEvent(new CustomEvent(EVENT_PREVIEW_INFO_UPDATE, chatContent));
    }

    /// <summary>
    /// Returns the live queue. Changes made through it bypass the 50-entry cap and raise no events.
    /// </summary>
    public Queue<ChatContent> GetPreviewInfos()
    {
        return mPreviewInfos;
    }

    /// <summary>
    /// Example: the 51st message for a channel evicts that channel's first message before being
    /// queued.
    /// </summary>
    private void AddQueque(int channel, ChatContent chatContent)
    {
        Queue<ChatContent> queue;
        if (!channelChatContentsDict.ContainsKey(channel))
        {
            queue = new Queue<ChatContent>();
            channelChatContentsDict[channel] = queue;
        }
        else
        {
            queue = channelChatContentsDict[channel];
        }

        if (queue.Count >= 50)
            queue.Dequeue();
        queue.Enqueue(chatContent);
        DispatchEvent(new CustomEvent(EVENT_CHAT_CONTENT_ADD_TO_VIEW, chatContent));
    }

    /// <summary>
    /// The delete event is dispatched only when the channel already has a queue.
    /// </summary>
    private void DeleteQueue(int channel, ChatContent chatContent)
    {
        if (channelChatContentsDict.ContainsKey(channel))
        {
            var queue = channelChatContentsDict[channel];
            for (int i = queue.Count, j = 0; j < i; j++)
            {
                var chatInfo = queue.Dequeue();
                if (chatInfo != chatContent)
                    queue.Enqueue(chatInfo);
            }
            DispatchEvent(new CustomEvent(EVENT_CHAT_CONTENT_DELETE_TO_VIEW, chatContent));
        }
    }

    /// <summary>
    /// Empties every channel queue but keeps the keys. The preview queue is untouched and no event
    /// is dispatched.
    /// </summary>
    public void RemoveAllChatInfo()
    {
        foreach (var queue in channelChatContentsDict.Values)
        {
            queue.Clear();
        }
    }

    public void ClearChanelChatInfos()
    {
        int channel = GetChannel();
        if (channelChatContentsDict.ContainsKey(channel))
            channelChatContentsDict[channel].Clear();
    }

    /// <summary>
    /// Channel 5 uses AreaSubChanelId and every other channel uses WorldSubChanelId. They form the
    /// template key, for example "6_2" for channel 6 and sub-channel 2. The welcome line goes only
    /// into the channel queue, so it is never previewed.
    /// </summary>
    public void AddWelcomeChatContent()
    {
        int channel = GetChannel();
        var subChanel = 0;
        if (channel == 5)
            subChanel = AreaSubChanelId;
        else
            subChanel = WorldSubChanelId;

        ChatContent welcomeContent = new ChatContent();
        welcomeContent.channel = channel;
        welcomeContent.contentType = 1;
        var template = TemplateManager.inst.GetTemplate<ChatChannelAreaTemplate>(channel + "_" + subChanel);
        var welcomeUnit = new ChatContentUnit();
        welcomeUnit.contentType = 1;
        welcomeUnit.textValue = string.Format("欢迎来到{0}频道", template.channel_local);
        welcomeContent.units.Add(welcomeUnit);
        AddQueque(channel, welcomeContent);
    }

    /// <summary>
    /// Returns the live queue, or null while the channel has received no message.
    /// </summary>
    public Queue<ChatContent> GetChatInfos(int channel)
    {
        if (channelChatContentsDict.ContainsKey(channel))
            return channelChatContentsDict[channel];
        return null;
    }

    public List<TeamInviteInfo> GetTeamInviteInofs()
    {
        return mTeamInviteInfos;
    }

    /// <summary>
    /// Drops invite records whose captainID equals the argument and fires EVENT_TEAM_INVITE_CHANGE
    /// once if any were removed. It then removes preview entries whose ChatContent.teamID equals
    /// the same value.
    /// </summary>
    public void DeleteTeamInviteInfos(long teamID)
    {
        if (mTeamInviteInfos != null)
        {
            bool ret = false;
            for (int j = 0; j < mTeamInviteInfos.Count; ++j)
            {
                if (mTeamInviteInfos[j].captainID == teamID)
                {
                    DebugUtil.Log("dbg DeleteTeamInviteInfos remove: " + teamID);
                    mTeamInviteInfos.Remove(mTeamInviteInfos[j]);
                    ret = true;
                }
            }

            if (ret)
                DispatchEvent(new CustomEvent(EVENT_TEAM_INVITE_CHANGE, null));
        }

        RemoveTeamInviteFromPreview(teamID);
    }

    /// <summary>
    /// Does nothing unless the CupContest system is open. IsTeamLevelMeetCondition returns true, so
    /// the second guard never returns early.
    /// </summary>
    public void UpdateTeamInviteInofs(pb.sc_15311 sc)
    {
        if (!SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.CupContest)) return;

        bool find = false;
        bool changeState = false;
        TeamInviteInfo teamInfo = new TeamInviteInfo(sc);
        if (!teamInfo.IsTeamLevelMeetCondition()) return;

        // A known teamID is updated in place. If the team is now full or empty, the record and its
        // preview entry are dropped. Example: a stored team of 2 receives a count of 4, so it is
        // removed and EVENT_TEAM_INVITE_CHANGE fires.
        for (int j = 0; j < mTeamInviteInfos.Count; ++j)
        {
            if (mTeamInviteInfos[j].teamID == teamInfo.teamID)
            {
                find = true;
                DebugUtil.Log("dbg UpdateTeamInviteInofs update: " + teamInfo.teamID);
                mTeamInviteInfos[j].Update(sc);
                if (mTeamInviteInfos[j].IsTeamMemberFullOrEmpty())
                {
                    DebugUtil.Log("dbg UpdateTeamInviteInofs full remove: " + teamInfo.captainID);
                    mTeamInviteInfos.Remove(mTeamInviteInfos[j]);
                    // The preview match uses a content object built from the incoming message, and
                    // only its teamID matters for removal.
                    RemoveTeamInviteFromPreview(ChatContent.makeTeamInvitePreContent(teamInfo));
                    changeState = true;
                }
                break;
            }
        }

        // A new team is stored only while it has 1 to 3 members. It is previewed only when bit 7
        // of the "msgShieldFlag" mask is set.
        if (!find)
        {
            if (!teamInfo.IsTeamMemberFullOrEmpty())
            {
                mTeamInviteInfos.Add(teamInfo);
                DebugUtil.Log("dbg UpdateTeamInviteInofs Add : " + teamInfo.captainID);
                if (GetChannelSetState(7, "msgShieldFlag"))
                {
                    AddPreview(ChatContent.makeTeamInvitePreContent(teamInfo));
                }
                changeState = true;
            }
        }

        DebugUtil.Log("dbg UpdateTeamInviteInofs Count : " + mTeamInviteInfos.Count);
        // Without a structural change, a found team's preview entry is replaced in place.
        // EVENT_TEAM_INVITE_UPDATE then fires, even when an unknown full or empty team changed
        // nothing.
        if (changeState)
            DispatchEvent(new CustomEvent(EVENT_TEAM_INVITE_CHANGE, null));
        else
        {
            if (find)
                UpdatePreview(ChatContent.makeTeamInvitePreContent(teamInfo));

            DispatchEvent(new CustomEvent(EVENT_TEAM_INVITE_UPDATE, null));
        }
    }

    /// <summary>
    /// Keeps invites in the chat queues rather than in the invite list. An existing message for the
    /// team is rewritten through the ref overload. It is then removed when the team is full or
    /// empty, or redrawn otherwise. An unknown team is added only while it has 1 to 3 members.
    /// </summary>
    public void AddTeamInviteInofs(pb.sc_15311 sc)
    {
        if (!SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.CupContest)) return;

        TeamInviteInfo teamInfo = new TeamInviteInfo(sc);
        if (!teamInfo.IsTeamLevelMeetCondition()) return;

        var chatContent = FindOldTeamInvite(teamInfo.teamID);
        if (chatContent != null)
        {
            ChatContent.makeTeamInvitePreContent(teamInfo, ref chatContent);

            if (teamInfo.IsTeamMemberFullOrEmpty())
            {
                RemoveChatContent(chatContent);
            }
            else
                UpdateChatContent(chatContent);
        }
        else
        {
            if (!teamInfo.IsTeamMemberFullOrEmpty())
            {
                chatContent = ChatContent.makeTeamInvitePreContent(teamInfo);
                AddChatContent(chatContent);
            }
        }
    }

    public void RemoveTeamInvite(long teamID)
    {
        var chatContent = FindOldTeamInvite(teamID);
        if (chatContent != null)
            RemoveChatContent(chatContent);
    }

    /// <summary>
    /// Searches only the queue of content's channel, newest first, for the same envelopeID and
    /// sender ID. ToArray copies the references, so assigning envelopeData changes the queued
    /// message itself. content.envelopeData must be non-null whenever a queued message has envelope
    /// data.
    /// </summary>
    public ChatContent FindOldRedEnvelopeToUpdateClickState(ChatContent content)
    {
        if (channelChatContentsDict.ContainsKey(content.channel))
        {
            var contentArray = channelChatContentsDict[content.channel].ToArray();
            for (int i = contentArray.Length - 1; i >= 0; i--)
                if (contentArray[i].envelopeData != null && contentArray[i].envelopeData.envelopeID == content.envelopeData.envelopeID &&
                    contentArray[i].sender.ID == content.sender.ID)
                {
                    contentArray[i].envelopeData = content.envelopeData;
                    return contentArray[i];
                }
        }
        return null;
    }

    /// <summary>
    /// Marks the envelope clicked only once. A second call for the same envelopeUID finds hasClick
    /// already true and returns null.
    /// </summary>
    public ChatContent FindOldRedEnvelopeToUpdateClickState(long envelopeUID)
    {
        var chatContent = FindOldRedEnvelope(envelopeUID);
        if (chatContent != null && chatContent.envelopeData != null && !chatContent.envelopeData.hasClick)
        {
            chatContent.envelopeData.hasClick = true;
            return chatContent;
        }
        else
            return null;
    }

    /// <summary>
    /// Searches every channel queue, newest first within each. The order between channels follows
    /// the dictionary's enumeration order.
    /// </summary>
    private ChatContent FindOldRedEnvelope(long envelopeUID)
    {
        foreach (var queue in channelChatContentsDict.Values)
        {
            var contentArray = queue.ToArray();
            for (int i = contentArray.Length - 1; i >= 0; i--)
                if (contentArray[i].envelopeData != null && contentArray[i].envelopeData.envelopeID == envelopeUID)
                    return contentArray[i];
        }
        return null;
    }

    /// <summary>
    /// A teamID of -1 marks content that is not a team invite, so searching for -1 never matches.
    /// </summary>
    private ChatContent FindOldTeamInvite(long teamID)
    {
        foreach (var queue in channelChatContentsDict.Values)
        {
            var contentArray = queue.ToArray();
            for (int i = contentArray.Length - 1; i >= 0; i--)
                if (contentArray[i].teamID != -1 && contentArray[i].teamID == teamID)
                    return contentArray[i];
        }
        return null;
    }

    public ChatContent checkOldContentExitAndUpdateOfTaskHelp(ChatContent content)
    {
        return null;
    }
}
