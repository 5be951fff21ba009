/*
 * Models one chat message: a channel and sub-channel, a list of ChatContentUnit pieces, and a text
 * field that reSetText rebuilds by joining each unit's GetShowText. The static factories build
 * notices, team invites, party responses, party invites, party-created messages and plain text
 * messages. Most of them fill in the sender and channel, add a text unit plus an optional
 * interactive unit, and then rebuild text. The message also holds its displayed BaseChatItem and
 * caches that item's height; RecycleChatItem recycles and destroys that UI object. Voice, red
 * envelope and team invite data sit on the same object and are filled in only for those kinds of
 * message.
 */
using System;
using System.Collections.Generic;
using pb;
using UnityEngine;
public class ChatContent
{
    public int channel;

    public String text = "";

    /// <summary>
    /// 2017-06-13 新增子频道，用于工会分多个聊天室
    /// </summary>
    public int subType = 1;

    public int contentType = 1;
    public List<ChatContentUnit> units = null;

    public ChatConst.ContentSpecialType specialType = ChatConst.ContentSpecialType.Default;

    private BaseChatItem mChatItem = null;
    /// <summary>
    /// Setting a non-null item copies its height into chatItemHeight. Setting null leaves the
    /// cached height unchanged.
    /// </summary>
    public BaseChatItem chatItem
    {
        get
        {
            return mChatItem;
        }
        set
        {
            mChatItem = value;
            if (mChatItem != null)
                chatItemHeight = mChatItem.height;
        }
    }

    public senderData sender;

    public class senderData
    {
        public long ID = -1;
        public string area = "火星";
        public int headID;
        public int areaSubChanelId;
        public int level;
        public string name;
        public int sex;
        public int GM_Level = 0;
        public List<model_info_send> avataInfoList;

        public senderData()
        {
        }

        /// <summary>
        /// Copies fields from the protobuf user_brief_chat. avataInfoList points to the same list
        /// instance as sender.info_list.
        /// </summary>
        public senderData(user_brief_chat sender)
        {
            ID = sender.user_id;
            headID = sender.head_id;
            level = sender.level;
            name = sender.user_name;
            area = sender.real_region;
            sex = sender.sex;
            GM_Level = sender.gm_lv;
            avataInfoList = sender.info_list;
        }
    }

    public voiceData mVoiceData = null;

    public class voiceData
    {
        public int voiceID;
        public int voiceTime;
        public voiceData()
        {

        }
    }

    public long sendTime = 0;
    public bool isShowTime = false;
    /// <summary>
    /// 红包私聊
    /// </summary>
    public RedEnvolopeData envelopeData = null;

    public class RedEnvolopeData
    {
        public long envelopeID;
        public bool hasClick = false;
        public string text;
        public int envelopeType;     
        public string senderName;
        public RedEnvolopeData() { }
    }

    /// <summary>
    /// 战队邀请
    /// </summary>
    public long teamID = -1;

    /// <summary>
    /// Text stays "" here because reSetText is not called; only the units are filled.
    /// </summary>
    public static ChatContent makeNoticeChatContent(string text, AnnouncementTemplate template ) {

        ChatContent content = new ChatContent();
        content.channel = template.channel;
        content.subType = template.sub_channel;
        content.AddUnit(ChatContentUnit.makeTextUnit(text, 999));
        if (!string.IsNullOrEmpty(template.end_Link))
        {
            string lineStr = template.end_Link;
            lineStr.Replace("{","");
            lineStr.Replace("}", "");

            // Element 0 becomes the link id through int.Parse, which throws on non-numeric input,
            // and element 1 becomes the link text. The link unit is added only when there are at
            // least two elements.
            string[] linkArr = TemplateUtil.ParseFieldToArray(template.end_Link, "");
            if (linkArr.Length >= 2) {
                content.AddUnit(ChatContentUnit.makeTextLinkUnit(linkArr[1], int.Parse(linkArr[0]), 0,996));
            }
        }

        return content;
    }

    /// <summary>
    /// Copies type, value, colour and uid from each unit in order. A null units list throws
    /// NullReferenceException.
    /// </summary>
    public static List<textcontent> changeContentUnitsToTextContentList(List<ChatContentUnit> units) {
        List<textcontent> lines = new List<textcontent>();
        for (int i = 0; i < units.Count; i++) {
            textcontent temp = new textcontent();
            temp.textType = units[i].contentType;
            temp.value = units[i].textValue;
            temp.color = units[i].colorType;
            temp.uid = units[i].uid;

            lines.Add(temp);
        }

        return lines;
    }

    public static ChatContent makeTeamInvitePreContent(TeamInviteInfo info) {

        ChatContent content = new ChatContent();
        makeTeamInvitePreContent(info, ref content);
      
        return content;

    }

    /// <summary>
    /// The ref parameter lets a caller reuse an existing message or get a new one when it passes
    /// null.
    /// </summary>
    public static void makeTeamInvitePreContent(TeamInviteInfo info, ref ChatContent content)
    {
        if (content == null)
            content = new ChatContent();

        // Reset clears text, teamID, contentType and units but not sender or sub-channel. Sender
        // and channel are overwritten on the next lines.
        content.Reset();
        content.sender = new ChatContent.senderData(info.sender);
        content.channel = 7;
        content.teamID = info.teamID;
        String shareStr = "快来一起加入杯赛匹配(" + info.score + "奖杯)";
        // The room size is fixed at 4, so with curMemberNumber 2 the bracketed text reads
        // "房间人数:2/4".
        shareStr += ChatRichText.makeBracketText("房间人数:" + info.curMemberNumber + "/" + 4);
        content.AddUnit(ChatContentUnit.makeTextUnit(shareStr, 107));
        content.AddUnit(ChatContentUnit.makeTeamInviteUnit("加入",info.teamID));

        content.reSetText();
    }

    /// <summary>
    /// The three party factories share the same sender and channel setup and differ only in their
    /// message text and second unit.
    /// </summary>
    public static ChatContent makePartyResponseContent(PartyInviteInfo info) {
        ChatContent content = new ChatContent();
        content.sender = new senderData();
        content.sender.ID = info.captainID;
        content.sender.name = info.captainName;
        content.sender.sex = info.captainSex;
        content.sender.level = info.captainLevel;
        content.channel = 6;
        content.specialType = ChatConst.ContentSpecialType.Party;
        string text = "公会[f0f244]" + info.partyName + "[-]的创建需要大家的响应。";
        content.AddUnit(ChatContentUnit.makeTextUnit(text, 104));
        content.AddUnit(ChatContentUnit.makePartyResponseUnit("我要响应", info.partyID));

        content.reSetText();
        return content;
    }

    public static ChatContent makePartyInviteContent(PartyInviteInfo info) {
        ChatContent content = new ChatContent();
        content.sender = new senderData();
        content.sender.ID = info.captainID;
        content.sender.name = info.captainName;
        content.sender.sex = info.captainSex;
        content.sender.level = info.captainLevel;
        content.channel = 6;
        content.specialType = ChatConst.ContentSpecialType.Party;
        string text = "公会[f0f244]" + info.partyName + "[-]招募天下勇士，共创美好公会。";
        content.AddUnit(ChatContentUnit.makeTextUnit(text, 104));

        content.AddUnit(ChatContentUnit.makePartyInviteUnit("申请加入", info.partyID));

        content.reSetText();
        return content;
    }

    public static ChatContent makePartyCreatedContent(PartyInviteInfo info)
    {
        ChatContent content = new ChatContent();
        content.sender = new senderData();
        content.sender.ID = info.captainID;
        content.sender.name = info.captainName;
        content.sender.sex = info.captainSex;
        content.sender.level = info.captainLevel;
        content.channel = 6;
        content.specialType = ChatConst.ContentSpecialType.Party;
        string text = "公会[f0f244]" + info.partyName + "[-]创建成功，宏图霸业从现在开始。";
        content.AddUnit(ChatContentUnit.makeTextUnit(text, 104));

        content.AddUnit(ChatContentUnit.makePartyInviteUnit("申请加入", info.partyID));

        content.reSetText();
        return content;
    }

    /// <summary>
    /// Wraps one text unit, sets the channel and sub-channel (default 1), and rebuilds text.
    /// </summary>
    public static ChatContent makeEasyTextContent( int channel, string text, int subType = 1) {
        ChatContent content = new ChatContent();
        content.channel = channel;
        content.subType = subType;
        content.AddUnit(ChatContentUnit.makeTextUnit(text,998));
        content.reSetText();
        return content;
    }

    public ChatContent()
    {
        text = "";
        subType = 1;
        contentType = 1;
        units = new List<ChatContentUnit>();
    }

    /// <summary>
    /// A height of -1 marks it as unknown until a chat item is assigned again.
    /// </summary>
    public void ResetHeight() { chatItemHeight = -1; }
    public int chatItemHeight = -1;

    public bool IsDelete = false;

    /// <summary>
    /// The item is recycled before its GameObject is destroyed. Clearing it through the property
    /// keeps the cached height.
    /// </summary>
    public void RecycleChatItem()
    {
        if (chatItem != null)
        {
            chatItem.Recycle();
            GameObject.Destroy(chatItem.gameObject);
            chatItem = null;
        }
    }

    public void AddUnit(ChatContentUnit unit)
    {
        // Null units are ignored. units is non-null after construction unless it is replaced from
        // outside.
        if (unit != null && units!=null)
        {
            units.Add(unit);
        }
    }

    /// <summary>
    /// Rebuilds text from scratch, so units showing "A" and "B" give "AB".
    /// </summary>
    public void reSetText()
    {
        text = "";
        for (int i = 0; i<units.Count; i++)
        {
            text += units[i].GetShowText();
        }
    }

    public void Reset() {
        text = "";
        teamID = -1;
        contentType = 1;
        // Empties the list in place and keeps the same list instance.
        units.RemoveRange(0, units.Count);
    }
}
