/*
 * Lays chat message content out as NGUI widgets (plain labels, clickable labels, sprites and voice
 * buttons) under this object's transform, wrapping them into lines no wider than mLineWidth.
 * showContent walks a message's units, showContentUnit picks a Create method by unit type, and
 * AnalyzeText splits plain text into label runs and "#n" face codes. Every Create method shares
 * one cursor: posX and posY, the current line height, and the list of widgets on the current line.
 * Each placement advances posX, and moveNextLine drops posY and starts a new line. Widgets are
 * borrowed from TextCompsPool and recorded in mObQueue, so Reset or RecycleComps must run before
 * the object is reused. Clicks go through LinkCall to events on the static sChatModel, which
 * registerModel must set before any link is touched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.Text.RegularExpressions;

public class ChatRichText : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and set only through registerModel. Most LinkCall branches dispatch
    /// on it without a null check.
    /// </summary>
    public static ChatModel sChatModel;

    /// <summary>
    /// Values of ChatContentUnit.contentType, matched in showContentUnit to choose how a unit is
    /// drawn.
    /// </summary>
    public class UnitType
    {
        public const int TEXT = 1;
        public const int FACE = 2;
        public const int ITEM = 3;
        public const int MOUNT = 4;
        public const int TASK = 5;
        public const int VOYAGE_ITEM = 6;
        public const int VOYAGE_TOUCH_IMAGE = 7;
        public const int VOYAGE_FULL_ITEM = 8;
        public const int TASK_HELP_LINK_ITEM = 9;
        public const int TASK_HELP_LINK_TOUCH_IMAGE = 10;
        public const int TASK_HELP_LINK_FULL_ITEM = 11;
        public const int IMAGE = 12;
        public const int ACHIVE = 13;
        public const int TEAM_INVITE = 906;//别人给队伍发邀请
        public const int VOICE_COMPS = 907;//语音消息

        public const int PARTY_INVITE = 908;//公会邀请

        public const int NAME = 910; //名字

        public const int LINKTEXT = 911;//链接

        public const int ICON = 912;//典藏

        public const int PARTY_RESPONSE = 913; //公会回应

        public const int EX_TEXT = 914;

        public const int RED_ENVELOPE = 915;//红包

        public const int RED_ENVELOPE_IMAGE = 916;//红包

        public const int PRE_PANEL_TEXT = 15;

    }

    /// <summary>
    /// Chooses the palette in getColorStrFromType. Reset sets it back to Normal, so SetColorMode
    /// must be called after Reset.
    /// </summary>
    private ColorModeType mColorMode = ColorModeType.Normal;

    /// <summary>
    /// Six per line. For example, three lines give 18.
    /// </summary>
    public int usedOffHeight {
        get { return mLineCount * 6; }
    }

    /// <summary>
    /// Starts at 1 because a line is open before anything is placed. moveNextLine increments it,
    /// and the Create loops stop once it passes MAX_LINE.
    /// </summary>
    public int mLineCount = 1;

    int mPosX = 0;
    /// <summary>
    /// Widest x the cursor has reached, returned by getUsedWidth. moveNextLine sets it to
    /// mLineWidth, so any content that wraps reports the full line width.
    /// </summary>
    int mMaxWidth = 0;

	/// <summary>
	/// X at which every wrapped line starts. Later lines are therefore indented 6, while the first
	/// line starts at 0 or at the value given to setStartPosX.
	/// </summary>
	public int PRE_X = 6;

    /// <summary>
    /// Writing through this setter also raises mMaxWidth. Code that writes mPosX directly skips
    /// that update.
    /// </summary>
    public int posX
    {
        set
        {
            mPosX = value;
            mMaxWidth = Mathf.Max(mMaxWidth, mPosX);
        }
        get { return mPosX; }
    }

    /// <summary>
    /// Top of the current line. It starts at 0 and becomes more negative as lines are added, and
    /// widgets are placed at posY - curLineHeight.
    /// </summary>
    public int posY = 0;

    /// <summary>
    /// Right edge used for wrapping. SetLineWidth changes it and Reset restores 380.
    /// </summary>
    public int mLineWidth = 380;

    int mLabelLineHeight = LINE_HEIGHT_LABEL;

    /// <summary>
    /// The setter also overwrites curLineHeight, so set it before anything is placed on the line.
    /// </summary>
    public int labelLineHeight
    {
        get { return mLabelLineHeight; }
        set
        {
            mLabelLineHeight = value;
            curLineHeight = mLabelLineHeight;
        }
    }
    /// <summary>
    /// Font size applied to each label in SelfWrapText.
    /// </summary>
    public int mFontSize = FONT_DEFAULT_SIZE;

    /// <summary>
    /// Each widget's x is multiplied by this value, so -1 places content at negative x and mirrors
    /// the layout.
    /// </summary>
    public int mFlip = 1;

    /// <summary>
    /// Height of the tallest item on the current line. It only grows within a line, and
    /// moveNextLine drops posY by it.
    /// </summary>
    public int curLineHeight = LINE_HEIGHT_LABEL;

    public int mForceLabelLineHeight = -1;

    /// <summary>
    /// Widgets on the current line, realigned by AdjustCurLineObY when the line grows taller and
    /// cleared by moveNextLine.
    /// </summary>
    public List<GameObject> curLineGO = new List<GameObject>();

    public const int LINE_HEIGHT_LABEL = 25;

    /// <summary>
    /// Number of face sprites. CreateFace wraps larger ids back into 1..39.
    /// </summary>
    public const int FACE_NUM = 39;

    const int LINE_HEIGHT_FACE = 36;

    const int LINE_HEIGHT_ICON = 28;
    const int LINE_WIDTH_ICON = 28;

    const int LINE_HEIGHT_VOICE_COMP = 30;

    const int LINE_DEFAULT_WIDTH = 380;

    /// <summary>
    /// Caps both the loop count of one Create call and the total line count, so very long text
    /// stops after 100 lines.
    /// </summary>
    const int MAX_LINE = 100;

    const int FONT_DEFAULT_SIZE = 22;

    public const int LABEL_POS_ADJUST = 6;

    /// <summary>
    /// Used as the label height while measuring, so height never limits how much text fits.
    /// </summary>
    const int MAX_INT = 1000000;

    /// <summary>
    /// Channel of the last content passed to showContent. The CONFIG_TEXT colour builds its
    /// template key from it, so channel 6 reads "6_1".
    /// </summary>
    int chanelId = 6;

    /// <summary>
    /// Added to x only by CreateTouchLabel. moveNextLine clears it, so it shifts only the rest of
    /// the current line.
    /// </summary>
    int mStartXOff;

    public int StartXOff { get => mStartXOff; set => mStartXOff = value; }

    public static void registerModel(ChatModel chatModel)
    {
        sChatModel = chatModel;
    }

    /// <summary>
    /// Each char is encoded with Encoding.Default, converted to UTF-8, and counted as 2 if that
    /// takes more than one byte, otherwise as 1. "ab" gives 2, and one CJK character gives 2 when
    /// Default can encode it, so the result depends on what Default represents.
    /// </summary>
    public static int GetWordCount(string str)
    {
        char[] chars = str.ToCharArray();
        int length = 0;
        foreach (char c in chars)
        {
            byte[] bytes = System.Text.Encoding.Default.GetBytes(c.ToString());
            
            byte[] bytesUTF8 = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, bytes);
            if (bytesUTF8.Length > 1)
                length += 2;
            else
                length += 1;
        }
        return length;
    }

    /// <summary>
    /// Returns the longest prefix whose width, counted as in GetWordCount, stays within length. For
    /// "ab" plus a 2-wide char plus "d" with length 3, the widths run 1, 2, 4, so end stays at 1
    /// and "ab" is returned. Later chars are never added once the limit is passed, and if the first
    /// char is already too wide the result is "".
    /// </summary>
    public static string GetStringWithLength(string str, int length)
    {
        int clength = 0;
        int end = -1;
        for (int i = 0; i < str.Length; i++)
        {
            if (clength <= length)
            {
                byte[] bytes = System.Text.Encoding.Default.GetBytes(str[i].ToString());
                byte[] bytesUTF8 = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, bytes);
                if (bytesUTF8.Length > 1)
                    clength += 2;
                else
                    clength += 1;

                if (clength <= length)
                    end = i;
            }
        }
        if (end < 0)
            return "";

        return str.Substring(0, end + 1);
    }

    /// <summary>
    /// Turns a click on a link into an event on sChatModel, shaped by the touch type.
    /// </summary>
    void LinkCall(string name, long uid, long senderID, int type, long var2 = 0, object[] vars = null)
    {
        switch (type)
        {
            case TouchLabelType.MOUNT:
                DebugUtil.Log("dev touch on mount label: " + senderID + "," + uid);

                // MOUNT and TASK share one event name, and the leading 2 or 3 in the payload tells
                // them apart.
                sChatModel.DispatchEvent(new CustomEvent("eventTouchChatUnitLink", new object[] { 2, uid, senderID }));
                break;
            case TouchLabelType.TASK:
                DebugUtil.Log("dev touch on task label: " + senderID + "," + (int)uid);

                sChatModel.DispatchEvent(new CustomEvent("eventTouchChatUnitLink", new object[] { 3, uid, senderID }));
                break;
            case TouchLabelType.TEAM_INVITE:
                DebugUtil.Log("dev touch on team invite label: " + uid);
                // Only this branch checks sChatModel for null before dispatching.
                if (sChatModel != null)
                    sChatModel.DispatchEvent(new CustomEvent("EVENT_TOUCH_CHAT_UNIT_TEAM_INVITE", uid));
                break;
            case TouchLabelType.PARTY_INVITE:
                break;
            case TouchLabelType.NAME:
                break;
            case TouchLabelType.VOYAGE_ITEM:
                DebugUtil.Log("dev touch on VOYAGE ITEM label: " + uid + "," + senderID);
                // var2 carries the send time for a VOYAGE_ITEM label, and 0 for a voyage image.
                sChatModel.DispatchEvent(new CustomEvent("eventTouchChatVoyageLink", new object[] { uid, senderID,var2}));
                break;
            case TouchLabelType.NORMAL_LINK:
                DebugUtil.Log("dev touch on normal link: " + senderID + "," + uid);
                // senderID holds the unit's varID here, so the payload is {varID as int, uid}.
                sChatModel.DispatchEvent(new CustomEvent("eventTouchChatUnitNormalLink", new object[] { (int)senderID, uid }));
                break;
            case TouchLabelType.TASK_HELP_LINK:
                // The length check guards only the log line. The event below is dispatched even
                // when vars is null or short.
                if (vars != null && vars.Length >= 4)
                {
                    DebugUtil.Log("dev touch on task help link: " + vars[0] + "," + vars[1] + "," + vars[2] + "," + vars[3]);
                }


                sChatModel.DispatchEvent(new CustomEvent("EVENT_TOUCH_CHAT_UNIT_TASK_HELP_LINK", vars));

                break;

            case TouchLabelType.RED_ENVELOPE:

                // vars[0] is the envelope data taken from the message, and it may be null.
                if (vars != null && vars.Length >= 1)
                {
                    DebugUtil.Log("dev touch on red envelope link: " + uid);
                    sChatModel.DispatchEvent(new CustomEvent("EVENT_TOUCH_CHAT_UNIT_RED_ENVELOPE_LINK", new object[] { uid, vars[0] }));
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Measures how much of value fits in the space left on the current line. The label is given
    /// width mLineWidth - posX, unlimited height and one line, and NGUI's processedText is the part
    /// that fits. With posX 100 and width 380, 280 units are available. The label's overflow method
    /// is restored afterwards, but the width, font size, height and line count stay as set here.
    /// </summary>
    bool SelfWrapText(UILabel label, string value, out string subStr)
    {
        var t = label.overflowMethod;
        label.overflowMethod = UILabel.Overflow.ResizeHeight;
        label.fontSize = mFontSize;
        label.width = mLineWidth - posX;
        label.height = MAX_INT;
        label.maxLineCount = 1;
        label.text = value;
        subStr = label.processedText;
        label.overflowMethod = t;
        return !string.IsNullOrEmpty(subStr);
    }

    /// <summary>
    /// Each loop pass places one line's worth of value and removes it from the front. The loop ends
    /// when nothing or only "\n" remains, or when the line caps are hit.
    /// </summary>
    void CreateLabel(string value, string color)
    {
        var subStr = "";
        var preColors = "";
        for(int i=0;!string.IsNullOrEmpty(value)&& value.Length > 0&& value!="\n"&&i< MAX_LINE&&mLineCount<=MAX_LINE;++i)
        {
            var labelOB = GetLabelOb();
            var mLabel = labelOB.GetComponent<UILabel>();
            var nextLine = SelfWrapText(mLabel, value, out subStr);
            
            value = value.Remove(0, subStr.Length);
            // Drops the newline that ended this chunk. Otherwise the next pass would start with
            // it.
            if (value.Length > 0 && value[0] == '\n')
                value = value.Remove(0, 1);

            // Colour tags are collected from the raw chunk before any prefix is added, so tags are
            // not counted twice. Each later chunk is then prefixed with every tag seen so far. For
            // example, if the first chunk is "[ff0000]ab", the next chunk "cd" becomes
            // "[ff0000]cd" and stays red after the wrap.
            var colors = GetColorRegex(subStr);
            subStr = preColors + subStr;
            preColors += colors;
            mLabel.text = MakeColorText(subStr, color);
            curLineGO.Add(mLabel.gameObject);
            mLabel.gameObject.transform.localPosition = new Vector3(posX * mFlip, posY - curLineHeight);

            // A line is never shorter than the label's font size.
            int labelLineHeight = Math.Max(mLabelLineHeight, mLabel.fontSize);
            if (curLineHeight < labelLineHeight)
            {
                curLineHeight = labelLineHeight;
                // When a taller item arrives, widgets already on the line are moved down to the
                // new height so they stay aligned.
                AdjustCurLineObY();
            }
            posX += mLabel.width;
            // Wraps when the line is full or text remains to be placed. A chunk that ends mid-line
            // with nothing left keeps the line open for the next unit.
            if (posX >= mLineWidth || (value.Length > 0 && value != "\n" && !string.IsNullOrEmpty(value)))
            {
                moveNextLine(LINE_HEIGHT_VOICE_COMP);                
            }
        }        
    }

    /// <summary>
    /// Places clickable text chunk by chunk, in the same way as CreateLabel. Unlike CreateLabel, it
    /// adds StartXOff to x and does not carry colour tags across lines.
    /// </summary>
    void CreateTouchLabel(string value, string color, int type = TouchLabelType.ITEM,long uid = 0,long senderID=0,long var2=0, object[] vars = null)
    {
        var subStr = "";
        for (int i = 0; !string.IsNullOrEmpty(value) && value.Length > 0 && value != "\n" && i < MAX_LINE && mLineCount <= MAX_LINE; ++i)
        {
            var labelOB = GetColliLabelOb();
            var mLabel = labelOB.GetComponent<UILabel>();
            var nextLine = SelfWrapText(mLabel, value, out subStr);
            value = value.Remove(0, subStr.Length);
            if (value.Length > 0 && value[0] == '\n')
                value = value.Remove(0, 1);

            mLabel.text = MakeColorText(subStr, color);
            // Every chunk of a wrapped link gets a handler with the same values, so clicking any
            // of its lines makes the same LinkCall.
            UIEventListener.Get(labelOB).onClick = delegate(GameObject o)
            {
                LinkCall(this.name, uid,senderID, type,var2,vars);
            };
            curLineGO.Add(mLabel.gameObject);
            mLabel.gameObject.transform.localPosition = new Vector3(posX * mFlip + StartXOff, posY - curLineHeight);

            int labelLineHeight = Math.Max(mLabelLineHeight, mLabel.fontSize);
            if (curLineHeight < labelLineHeight)
            {
                curLineHeight = labelLineHeight;
                AdjustCurLineObY();
            }
            posX += mLabel.width;
            if (posX >= mLineWidth || (value.Length > 0 && value != "\n"))
            {
                moveNextLine(LINE_HEIGHT_VOICE_COMP);
            }
        }
    }

    void CreateBigLabel(string value, string color)
    {

    }

    
    /// <summary>
    /// A name with a "/" is read as atlas/sprite and loaded through IconUtils, using only the first
    /// two parts. Otherwise it is set as a sprite name on the widget's current atlas.
    /// MakePixelPerfect gives the sprite its native size before the fit check.
    /// </summary>
    void CreateImage(string name)
    {
        var faceOb = GetFaceOb();
        var mTextur = faceOb.GetComponent<UISprite>();
        var names = name.Split('/');
        if (names.Length > 1)
            IconUtils.LoadIcon(mTextur, names[0], names[1]);
        else
            mTextur.spriteName = name;
        mTextur.MakePixelPerfect();
        faceOb.name = name;
        var widget = faceOb.GetComponent<UIWidget>();
        widget.pivot = UIWidget.Pivot.BottomLeft;
        // The image wraps before it is placed, so it starts the new line. An image wider than the
        // whole line still overflows.
        if (mLineWidth < posX + widget.width)
        {
            moveNextLine(LINE_HEIGHT_VOICE_COMP);
        }
        curLineGO.Add(faceOb);
        faceOb.transform.localPosition = new Vector3(posX * mFlip, posY - curLineHeight);
        // The line becomes at least 36 tall when a face-sized image is present.
        if (curLineHeight < LINE_HEIGHT_FACE)
        {
            curLineHeight = LINE_HEIGHT_FACE;
            AdjustCurLineObY();
        }
        posX += widget.width;

        
    }

    /// <summary>
    /// Loads a sprite like CreateImage, then forces it to 28×28. The line becomes at least 28 tall.
    /// </summary>
    void CreateIcon(string name)
    {
        var faceOb = GetFaceOb();
        var mTextur = faceOb.GetComponent<UISprite>();
        var names = name.Split('/');
        if (names.Length > 1)
            IconUtils.LoadIcon(mTextur, names[0], names[1]);
        else
            mTextur.spriteName = name;
        mTextur.MakePixelPerfect();

        mTextur.width = LINE_WIDTH_ICON;
        mTextur.height = LINE_HEIGHT_ICON;

        faceOb.name = name;
        var widget = faceOb.GetComponent<UIWidget>();
        widget.pivot = UIWidget.Pivot.BottomLeft;
        if (mLineWidth < posX + widget.width)
        {
            moveNextLine(LINE_HEIGHT_VOICE_COMP);
        }
        curLineGO.Add(faceOb);
        faceOb.transform.localPosition = new Vector3(posX * mFlip, posY - curLineHeight);
        if (curLineHeight < LINE_HEIGHT_ICON)
        {
            curLineHeight = LINE_HEIGHT_ICON;
            AdjustCurLineObY();
        }
        posX += widget.width;
    }

    /// <summary>
    /// The sprite name is used as given, with no atlas split. The click handler is bound after any
    /// wrap and passes var2 and vars on to LinkCall.
    /// </summary>
    void CreateTouchImage(string name, long uid,long senderID, int type, int var2 = 0, object[] vars = null)
    {
        var faceOb = GetColliImageOb();
        var mTextur = faceOb.GetComponent<UISprite>();
        mTextur.spriteName = name;
        mTextur.MakePixelPerfect();
        faceOb.name = name;
        var widget = faceOb.GetComponent<UIWidget>();
        widget.pivot = UIWidget.Pivot.BottomLeft;
        if (mLineWidth < posX + widget.width)
        {
            moveNextLine(LINE_HEIGHT_VOICE_COMP);
        }
        UIEventListener.Get(faceOb).onClick = delegate (GameObject o)
        {
            LinkCall(name, uid, senderID, type, var2, vars);
        };
        curLineGO.Add(faceOb);
        faceOb.transform.localPosition = new Vector3(posX * mFlip, posY - curLineHeight);
        if (curLineHeight < LINE_HEIGHT_FACE)
        {
            curLineHeight = LINE_HEIGHT_FACE;
            AdjustCurLineObY();
        }
        posX += widget.width;


    }

    /// <summary>
    /// Maps the id into 1..FACE_NUM, with multiples of 39 mapped to 39. For example 40 gives 1, and
    /// 39 and 78 both give 39. The object is named after the raw id.
    /// </summary>
    void CreateFace(int i)
    {
        var faceOb = GetFaceOb();
        var mTextur = faceOb.GetComponent<UISprite>();
        var index = i % FACE_NUM;
        index = index == 0 ? FACE_NUM : index;
        IconUtils.LoadIcon(mTextur, "ChatViewAtlas", "face_#" + index);
        mTextur.MakePixelPerfect();
        faceOb.name = i.ToString();
        var widget = faceOb.GetComponent<UIWidget>();
        widget.pivot = UIWidget.Pivot.BottomLeft;
        if (mLineWidth < posX + widget.width)
        {
            moveNextLine(LINE_HEIGHT_VOICE_COMP);
        }
        curLineGO.Add(faceOb);
        faceOb.transform.localPosition = new Vector3(posX * mFlip, posY - curLineHeight);
        if (curLineHeight < LINE_HEIGHT_FACE)
        {
            curLineHeight = LINE_HEIGHT_FACE;
            AdjustCurLineObY();
        }
        posX += widget.width;
    }

    /// <summary>
    /// Sets up a pooled voice widget for voiceID and shows the duration as, for example, "12s". Its
    /// width is always counted as 125, and the line becomes at least 30 tall.
    /// </summary>
    void CreateVoiceComps(int voiceID, int voiceTime)
    {
        var voiceComps = GetVoiceCompsOb();
        var voiceDynamicComp = NGUITools.AddMissingComponent<VoiceDynamicComp>(voiceComps);
        voiceDynamicComp.Reset(false);
        voiceDynamicComp.SetVoiceID(voiceID);
        var btnVoice = GameUITools.FindChild<UIButton>(voiceComps, "voiceBtn");
        var dragComp = btnVoice.GetComponent<UIDragScrollView>();
        if (dragComp != null)
            GameObject.Destroy(dragComp);
        NGUITools.AddMissingComponent<UIDragScrollView>(btnVoice.gameObject);
        // A click first dispatches a stop-and-clear event, then a request to play this voice.
        UIEventListener.Get(btnVoice.gameObject).onClick = delegate(GameObject o)
        {
            DebugUtil.Log("touch talk in iphone 0");
            DebugUtil.Log("touch talk in iphone 1");
            sChatModel.DispatchEvent(new CustomEvent("EVENT_STOP_AND_CLEAR_VOICE", null));
			sChatModel.DispatchEvent(new CustomEvent("eventRequestPlayVoice", voiceID));
        };
        var timeLabel = GameUITools.FindChild<UILabel>(btnVoice.gameObject, "timeLabel");
        timeLabel.text = voiceTime +"s";
        int curWidth = 125;
        if (mLineWidth < posX + curWidth)
        {
            moveNextLine(LINE_HEIGHT_VOICE_COMP);
        }
        curLineGO.Add(voiceComps);
        voiceComps.transform.localPosition = new Vector3(posX * mFlip, posY - curLineHeight);
        if (curLineHeight < LINE_HEIGHT_VOICE_COMP)
        {
            curLineHeight = LINE_HEIGHT_VOICE_COMP;
            AdjustCurLineObY();
        }
        posX += curWidth;
    }

    /// <summary>
    /// Returns every "[-]" and six-character letter-or-digit tag in order. For example,
    /// "[ff0000]a[-]b" gives "[ff0000][-]".
    /// </summary>
    public string GetColorRegex(string text)
    {
        string res = "";
        string colorRegex = "\\[-\\]|\\[[A-Za-z0-9]{6}\\]";
        Regex reg = new Regex(colorRegex, RegexOptions.IgnoreCase);
        for (Match m = reg.Match(text); m.Success; m = m.NextMatch())
        {
            res += m.Value;
        }
        return res;
    }

    /// <summary>
    /// For example, ("hi", "ffffff") gives "[ffffff]hi[-]".
    /// </summary>
    public string MakeColorText(string text , string color)
    {
        return "[" + color + "]" + text + "[-]";
    }

    /// <summary>
    /// Puts an "[ff]" tag right after the opening bracket, before the name. If
    /// NGUIText.StripSymbols reduces the result to empty, the spaced form "[ name ]" is returned
    /// instead.
    /// </summary>
    public static string makeSampleBracketText(string name)
    {
        string str = "[[ff]" + name + "]";
        if (string.IsNullOrEmpty(NGUIText.StripSymbols(str)))
            return "[ " + name + " ]";
        else
            return str;
    }

    /// <summary>
    /// Same as makeSampleBracketText, with the name underlined. "Sword" becomes
    /// "[[ff][u]Sword[/u]]".
    /// </summary>
    public static string makeBracketText(string name)
    {
        string str = "[[ff][u]" + name + "[/u]]";
        if (string.IsNullOrEmpty(NGUIText.StripSymbols(str)))
            return "[ [u]" + name + "[/u] ]";
        else
            return str;
    }

    public static string makeUnderLine(string name)
    {
        string str = "[u]" + name + "[/u]";
        return str;
    }

    /// <summary>
    /// Builds month-day, three spaces, then hour:minute. Each field is zero-padded to two digits.
    /// </summary>
    public static string GetTimeStr(int timeStamp)
    {
        DateTime time = TimeUtils.GetTime(timeStamp) ;
        string timeStr = "";
        if (time.Month < 10)
        {
            timeStr += "0" + time.Month;
        }
        else
        {
            timeStr += time.Month;
        }
        if (time.Day < 10)
        {
            timeStr += "-0" + time.Day;
        }
        else
        {
            timeStr += "-" + time.Day;
        }
        timeStr += "   ";
        if (time.Hour < 10)
        {
            timeStr += "0" + time.Hour;
        }
        else
        {
            timeStr += time.Hour;
        }
        timeStr += ":";
        if (time.Minute < 10)
        {
            timeStr += "0" + time.Minute;
        }
        else
        {
            timeStr += time.Minute;
        }
        return timeStr;
    }

    #region TEMP TEST

    /// <summary>
    /// BattlePlayerHud and Battle return one colour whatever colorType is. Main and Personal give
    /// MY_TEXT and DEFAULT_TEXT their own colours, map the listed quality and default types to one
    /// shared colour, and send the rest to a default. Every other mode uses the full table below.
    /// </summary>
    string getColorStrFromType(int colorType)
    {
        string res = "ffffff";
        if(mColorMode == ColorModeType.BattlePlayerHud) {
            res = "476d88";
        }
        else if(mColorMode == ColorModeType.Battle) {
            res = "ffffff";
        }
        else if(mColorMode == ColorModeType.Main || mColorMode == ColorModeType.Personal) {
            switch(colorType) {
                case ColorType.MY_TEXT:
                    res = "639b47";
                    break;
                case ColorType.DEFAULT_TEXT:
                    res = "a4a7c3";
                    break;
                case ColorType.WIHTE:
                    res = "df4319";
                    break;
                case ColorType.GREEN:
                    res = "df4319";
                    break;
                case ColorType.BLUE:
                    res = "df4319";
                    break;
                case ColorType.PURPLE:
                    res = "df4319";
                    break;
                case ColorType.ORANGE:
                    res = "df4319";
                    break;
                case ColorType.GOLD:
                    res = "df4319";
                    break;
                case ColorType.YELLOW:
                    res = "df4319";
                    break;
                case ColorType.DEFAULT_MOUNT:
                    res = "df4319";
                    break;
                case ColorType.DEFAULT_TASK:
                    res = "df4319";
                    break;
                default:
                    res = "a4a7c3";
                    break;
            }
        }
        else {
            switch(colorType) {
                case ColorType.MY_TEXT:
                    res = "639b47";
                    break;
                case ColorType.DEFAULT_TEXT:
                    res = "a4a7c3";
                    break;
                case ColorType.DEFAULT_NAME:
                    res = "f56bc6";
                    break;
                case ColorType.CONFIG_TEXT:
                    // The key comes from chanelId, so a unit shown through the one-argument
                    // showContentUnit uses whatever channel was last set, which is 6 before any
                    // showContent call.
                    ChatChannelTemplate template = TemplateManager.inst.GetTemplate<ChatChannelTemplate>(chanelId + "_" + 1);
                    res = template.text_small_color;
                    break;
                case ColorType.WIHTE:
                    res = "FFFFFF";
                    break;
                case ColorType.GREEN:
                    res = "96e54d";
                    break;
                case ColorType.BLUE:
                    res = "52c4eb";
                    break;
                case ColorType.PURPLE:
                    res = "cf31b9";
                    break;
                case ColorType.ORANGE:
                    res = "e29000";
                    break;
                case ColorType.GOLD:
                    res = "fdff38";
                    break;
                case ColorType.YELLOW:
                    res = "fff719";
                    break;
                case ColorType.TIP_FONT_COLOR:
                    res = "61558c";
                    break;
                case ColorType.SYSTEM_TEXT:
                case ColorType.NOTICE_TEXT:
                case ColorType.TIP_TEXT:
                    res = "d47853";
                    break;
                case ColorType.PARTY_TEXT:
                    res = "64a6eb";
                    break;
                case ColorType.TEAM_TEXT:
                    res = "5ada69";
                    break;
                case ColorType.PERSONAL_TEXT:
                    res = "de73e6";
                    break;
                case ColorType.TEAM_INVITE_TEXT:
                    res = "5fcfd3";
                    break;

                case ColorType.DEFAULT_MOUNT:
                    res = "FF00FF";
                    break;
                case ColorType.DEFAULT_TASK:
                    res = "00AEFF";
                    break;
                case ColorType.DEFAULT_ITEM:
                    res = "FFFF00";
                    break;
                case ColorType.DEFAULT_INVITE:
                    res = "f0f244";
                    break;
                case ColorType.DEFAULT_TEAM:
                    res = "FFFFFF";
                    break;
                default:
                    res = "d7ccef";
                    break;
            }
        }

        return res;
    }

    /// <summary>
    /// Each Get method parents the pooled object here with scale 1, activates it, and queues it
    /// with a type code that RecycleComps hands back to the pool. The codes are 1 label, 2
    /// clickable label, 3 face, 4 voice, 5 clickable image.
    /// </summary>
    public GameObject GetLabelOb()
    {

        var item = TextCompsPool.inst.DequeueLabel();
        item.transform.parent = this.transform;
        item.transform.localScale = Vector3.one;
        item.SetActive(true);
        mObQueue.Enqueue(new ChatOBUnit(1, item));
        return item;
    }

    public GameObject GetColliLabelOb()
    {
        var item = TextCompsPool.inst.DequeueColliLabel();
        item.transform.parent = this.transform;
        item.transform.localScale = Vector3.one;
        item.SetActive(true);
        // Any leftover UIDragScrollView is removed at once and a fresh one added, so drags that
        // start on a link still move the scroll view.
        var dragComp = item.GetComponent<UIDragScrollView>();
        if (dragComp != null)
            DestroyImmediate(dragComp);
        item.AddComponent<UIDragScrollView>();
        mObQueue.Enqueue(new ChatOBUnit(2, item));
        return item;
    }

    public GameObject GetFaceOb()
    {
        var item = TextCompsPool.inst.DequeueFace();
        item.transform.parent = this.transform;
        item.transform.localScale = Vector3.one;
        item.SetActive(true);

        // The drag component is removed and any onClick left from earlier use is cleared, so a
        // plain face does not keep an old handler.
        var dragComp = item.GetComponent<UIDragScrollView>();
        if (dragComp != null)
            DestroyImmediate(dragComp);
        UIEventListener.Get(item).onClick = null;
        mObQueue.Enqueue(new ChatOBUnit(3, item));
        return item;
    }

    public GameObject GetColliImageOb()
    {
        var item = TextCompsPool.inst.DequeueColliImage();
        item.transform.parent = this.transform;
        item.transform.localScale = Vector3.one;
        item.SetActive(true);

        var dragComp = item.GetComponent<UIDragScrollView>();
        // Leftover drag and click state is cleared in the same way as GetFaceOb. CreateTouchImage
        // then binds the new handler.
        if (dragComp != null)
            DestroyImmediate(dragComp);
        UIEventListener.Get(item).onClick = null;
        mObQueue.Enqueue(new ChatOBUnit(5, item));
        return item;
    }

    public GameObject GetVoiceCompsOb()
    {
        var item = TextCompsPool.inst.DequeueVoiceComps();
        item.transform.parent = this.transform;
        item.transform.localScale = Vector3.one;
        item.SetActive(true);
        mObQueue.Enqueue(new ChatOBUnit(4, item));
        return item;
    }

    public void SetLineWidth(int width)
    {
        mLineWidth = width;
    }

    public void SetFlip(int flip)
    {
        mFlip = flip;
    }

    /// <summary>
    /// A null message is ignored. The channel is stored before the units are drawn, so CONFIG_TEXT
    /// colours use it, and units are laid out in list order.
    /// </summary>
    public void showContent(ChatContent content) {
        if(content == null)
            return;

        chanelId = content.channel;

        for(int j = 0; j < content.units.Count; j++)
            showContentUnit(content.units[j],content);
    }

    /// <summary>
    /// Without a message, the send time is 0 and red-envelope units get null data.
    /// </summary>
    public void showContentUnit(ChatContentUnit unit) {
        showContentUnit(unit, null);
    }

    /// <summary>
    /// The height is the line count × (current line height + 6). For example, two lines at 25 give
    /// 62. Every line is sized by the last line's height.
    /// </summary>
    public void ShowContentBgs(UISprite chatBg, int startX, int offX, int width)
    {
        chatBg.width = width;
        chatBg.height = mLineCount * (curLineHeight + LABEL_POS_ADJUST);
        chatBg.transform.localPosition = new Vector2(startX * mFlip, 4);
        chatBg.gameObject.SetActive(true);
    }

    void showContentUnit(ChatContentUnit unit, ChatContent content){
        long sendTime = 0;
        if(content != null){
            sendTime = content.sendTime;
        }
        switch(unit.contentType) {
            case UnitType.TEXT://普通文本
                AnalyzeText(unit);
                break;
            case UnitType.VOYAGE_FULL_ITEM:
            case UnitType.TASK_HELP_LINK_FULL_ITEM:
                CreateLabel(unit.textValue,getColorStrFromType(unit.colorType));
                break;
            case UnitType.LINKTEXT://链接
                // The two leading spaces push the link text right. varID goes in as senderID.
                CreateTouchLabel("  " + makeBracketText(unit.textValue),getColorStrFromType(unit.colorType),TouchLabelType.NORMAL_LINK,unit.uid,unit.varID);
                break;
            case UnitType.IMAGE://图片
                CreateImage(unit.textValue);
                break;
            case UnitType.ICON://典藏
                CreateIcon(unit.textValue);
                break;
            case UnitType.VOYAGE_TOUCH_IMAGE://探险关联图片
                CreateTouchImage(unit.textValue, unit.uid ,unit.varID, TouchLabelType.VOYAGE_ITEM);
                break;
            case UnitType.FACE://表情
                CreateFace((int)unit.uid);
                break;
            case UnitType.ITEM://装备
                CreateTouchLabel(makeBracketText(unit.textValue) ,getColorStrFromType(unit.colorType), TouchLabelType.ITEM, unit.uid); //unit.color 1-白，2-绿，3-蓝，4-紫，5-橙
                break;
            case UnitType.PARTY_INVITE://公会邀请
                // The message send time is passed as senderID.
                CreateTouchLabel(unit.textValue,getColorStrFromType(unit.colorType),TouchLabelType.PARTY_INVITE,unit.uid, sendTime);
                break;
            case UnitType.PARTY_RESPONSE:
                CreateTouchLabel(unit.textValue,getColorStrFromType(unit.colorType),TouchLabelType.PARTY_RESPONSE,unit.uid);
                break;

            case UnitType.TEAM_INVITE://队伍通知
                CreateTouchLabel(unit.textValue,getColorStrFromType(unit.colorType),TouchLabelType.TEAM_INVITE,unit.uid);
                break;
            case UnitType.TASK://任务
                CreateTouchLabel(unit.textValue ,getColorStrFromType(unit.colorType),TouchLabelType.TASK,unit.uid,unit.varID);
                break;
            case UnitType.ACHIVE:
                string[] splits = unit.textValue.Split(',');
                if (splits.Length > 0)
                {
                    // Only the first comma-separated field is shown, and the whole textValue is
                    // passed along in vars.
                    string smb = makeBracketText(splits[0]);
                    CreateTouchLabel(
                        smb,
                        getColorStrFromType(unit.colorType),
                        TouchLabelType.ACHIVE,
                        unit.uid,
                        unit.varID, 
                        0, 
                        new object[1] {unit.textValue});
                }
                
                break;
            case UnitType.MOUNT://坐骑
                CreateTouchLabel(makeBracketText(unit.textValue) ,getColorStrFromType(unit.colorType),TouchLabelType.MOUNT,unit.uid, unit.varID, sendTime); //unit.color 1-白，2-绿，3-蓝，4-紫，5-橙
                break;
            case UnitType.VOICE_COMPS://语音
                // uid is the voice id and varID the duration in seconds.
                CreateVoiceComps((int)unit.uid, (int)unit.varID);
                break;
            case UnitType.NAME://名字
                CreateTouchLabel(makeUnderLine(unit.textValue) ,getColorStrFromType(unit.colorType),TouchLabelType.NAME,unit.uid, unit.varID, sendTime);
                break;

            case UnitType.VOYAGE_ITEM:

                CreateTouchLabel(makeBracketText(unit.textValue), getColorStrFromType(unit.colorType), TouchLabelType.VOYAGE_ITEM, unit.uid, unit.varID, sendTime);

                break;
            case UnitType.TASK_HELP_LINK_ITEM:

                // Expects "name-a-b-c". With fewer than four parts nothing is drawn, and the last
                // three parts go through int.Parse and long.Parse, which throw on non-numbers.
                // "Help-12-3-4567" shows the bracketed "Help" with vars {varID, 12, 3, 4567}. A
                // name containing "-" shifts the fields.
                string[] names = unit.textValue.Split('-');
                if (names.Length < 4)
                    break;
                string name = makeBracketText(names[0]);
                CreateTouchLabel(name, getColorStrFromType(unit.colorType), TouchLabelType.TASK_HELP_LINK, 0, 0, 0,new object[4]{unit.varID, int.Parse(names[1]), int.Parse(names[2]), long.Parse(names[3])});

                break;
            case UnitType.TASK_HELP_LINK_TOUCH_IMAGE:

                string[] img_name = unit.textValue.Split('-');

                if (img_name.Length < 4)
                    break;

                // Same format as above, with the first part used as the sprite name.
                CreateTouchImage(img_name[0], 0, 0, TouchLabelType.TASK_HELP_LINK, 0, new object[4] { unit.varID, int.Parse(img_name[1]), int.Parse(img_name[2]), long.Parse(img_name[3]) });

                break;
            case UnitType.RED_ENVELOPE:
                // Left null when there is no message or it has no envelope data.
                var envelope = (ChatContent.RedEnvolopeData)null;
                if (content != null && content.envelopeData != null)
                {
                    envelope = content.envelopeData;
                }
                CreateTouchLabel(makeBracketText(unit.textValue), getColorStrFromType(unit.colorType), TouchLabelType.RED_ENVELOPE, unit.uid, 0, 0, new object[1] { envelope });

                break;
            case UnitType.RED_ENVELOPE_IMAGE:
                var envelope2 = (ChatContent.RedEnvolopeData)null;
                if (content != null && content.envelopeData != null)
                {
                    envelope2 = content.envelopeData;
                }
                CreateTouchImage(unit.textValue, unit.uid, 0, TouchLabelType.RED_ENVELOPE, 0, new object[1] { envelope2 }
                
                );
                break;
        }
    }


    /// <summary>
    /// Splits plain text into label runs and "#n" face codes for faces 1 to 39. For "hi#12yo", the
    /// earliest match is "#12" at index 2, so this makes a label "hi", face 12, then a label "yo".
    /// "#40" becomes face 4 followed by the text "0", and "#0" stays as text.
    /// </summary>
    void AnalyzeText(ChatContentUnit unit) {
        string value = unit.textValue;
        Regex[] reges = new Regex[]{
            new Regex("#3[0-9]"),
            new Regex("#2[0-9]"),
            new Regex("#1[0-9]"),
            new Regex("#[1-9]"),
        };

        var subStr = "";
        string value1 = "";
        var length = value.Length;
        Match m = null;
        bool isSpecial = false;
        // The loop runs at most once per character of the original text, and each pass removes at
        // least one code.
        for(var i = 0; i < length && !string.IsNullOrEmpty(value); ++i)
        {
            isSpecial = false;
            m = null;
            // Keeps the earliest match. On a tie the strict "<" keeps the earlier regex, so "#35"
            // matches as 35 rather than 3.
            for(int j = 0; j < reges.Length; j++) {
                var tm = reges[j].Match(value);
                //有表情正则表达式，且当前没有符合表情的表达式或者当前存在符合表情的表达式，但是目前的表达式符合时，修改m=第两种情况会出现当本次字符存在多个表情格式匹配时优先取靠前的索引
                if(m == null || (!m.Success) || (m.Success && tm.Success && tm.Index < m.Index))
                    m = tm;
            }

            if(m != null && m.Success) {
                // Text before the code becomes its own label. When the code is at index 0 this is
                // empty and value stays as it is, so the Substring below still removes exactly the
                // code.
                subStr = value.Substring(0, m.Index);
                
                if(!string.IsNullOrEmpty(subStr))
                {
                    CreateLabel(subStr, getColorStrFromType(unit.colorType));
                    value = value.Substring(m.Index);
                }
                value1 = m.Value.Substring(1);

                int itemId;
                bool isItem = int.TryParse(value1, out itemId);

                if(isItem)
                {
                    CreateFace(itemId);
                }

                value = value.Substring(m.Length);
                isSpecial = true;
            }
            // When no code is left, the rest is placed as one label and the method returns.
            if(!isSpecial) {
                CreateLabel(value, getColorStrFromType(unit.colorType));
                return;
            }
        }
    }

    /// <summary>
    /// Sets every widget on the current line to y = posY - curLineHeight, keeping each x. This is
    /// used after the line grows taller.
    /// </summary>
    void AdjustCurLineObY() {
        for(int i = 0; i < curLineGO.Count; i++) {
            var ob = curLineGO[i];
            var position = ob.transform.localPosition;
            if(ob.GetComponent<UILabel>() != null)
                ob.transform.localPosition = new Vector3(position.x, posY - curLineHeight, position.z);
            else
                ob.transform.localPosition = new Vector3(position.x, posY - curLineHeight, position.z);
        }
    }

    /// <summary>
    /// Starts a new line: the offset is cleared, posX goes to PRE_X, and posY drops by the line
    /// height plus 6. For example, posY 0 with height 36 gives -42. curLineHeight is not reset, so
    /// the new line starts at least as tall as the last one.
    /// </summary>
    void moveNextLine(int lineHeight = LINE_HEIGHT_VOICE_COMP) {
        this.StartXOff = 0;
        posX = PRE_X;
        posY -= curLineHeight + LABEL_POS_ADJUST;
        mMaxWidth = mLineWidth;
        curLineGO.Clear();
        mLineCount++;
    }

    #endregion

    /// <summary>
    /// Every object borrowed from the pool, in borrow order, until RecycleComps drains it.
    /// </summary>
    Queue<ChatOBUnit> mObQueue = new Queue<ChatOBUnit>();

    public void SetColorMode(ColorModeType mode) {
        mColorMode = mode;
    }

    /// <summary>
    /// posX of 0 means nothing is on the current line, so that line is not counted. A wrapped line
    /// starts at PRE_X, not 0, so it still counts.
    /// </summary>
    public int getUsedLine() {
        if(posX == 0)
            return mLineCount - 1;
        else
            return mLineCount;
    }

    /// <summary>
    /// For example, posY -42 with a 25-tall line that has content gives 67.
    /// </summary>
    public int getUsedHeight() {
        if(posX == 0)
            return -posY;
        else
            return -posY + curLineHeight;
    }

    public int getUsedWidth() {
        return mMaxWidth;
    }

    /// <summary>
    /// A start beyond the line width moves to the next line instead.
    /// </summary>
    public void setStartPosX(int startPosX) {
        if(startPosX > mLineWidth)
            moveNextLine(LINE_HEIGHT_VOICE_COMP);
        else
            posX = startPosX;
    }

    /// <summary>
    /// Hands each object back with its type code so the pool can route it.
    /// </summary>
    public void RecycleComps() {
        while(mObQueue.Count > 0) {
            var item = mObQueue.Dequeue();
            TextCompsPool.inst.EnqueueComp(item.type, item.ob);
        }
    }

    /// <summary>
    /// Moves only direct children, including inactive ones, down by height.
    /// </summary>
    public void ResetInnerHeight(int height) {
        Transform[] childCompTrans = gameObject.GetComponentsInChildren<Transform>(true);
        foreach(var compTran in childCompTrans)
        {
            if(compTran.parent == this.transform)
                compTran.localPosition = new Vector3(compTran.localPosition.x, compTran.localPosition.y - height);
        }
    }

    /// <summary>
    /// Acts only when everything fits on one line. It shifts direct children right by half the
    /// unused width, so with width 380 and posX 200 they move 90.
    /// </summary>
    public void ResetInnerWidth() {
        if(mLineCount == 1)
        {
            int delta_x = (mLineWidth - posX) / 2;
            Transform[] childCompTrans = gameObject.GetComponentsInChildren<Transform>(true);
            foreach(var compTran in childCompTrans)
            {
                if(compTran.parent == this.transform)
                    compTran.localPosition = new Vector3(compTran.localPosition.x + delta_x, compTran.localPosition.y);
            }
        }
    }

    /// <summary>
    /// Components are recycled before the counters reset. posX = 0 goes through the setter, which
    /// keeps the old maximum, so mMaxWidth is zeroed afterwards. The label height field is written
    /// directly, so curLineHeight is restored separately.
    /// </summary>
    public void Reset()
    {
        RecycleComps();
        mLineCount = 1;
        mColorMode = ColorModeType.Normal;
        posX = 0;
        posY = 0;
        mPosX = 0;
        mMaxWidth = 0;
        mFlip = 1;

        curLineGO.Clear();
        mForceLabelLineHeight = -1;
        
        mLineWidth = LINE_DEFAULT_WIDTH;

        mLabelLineHeight = LINE_HEIGHT_LABEL;
        mFontSize = FONT_DEFAULT_SIZE;
        curLineHeight = LINE_HEIGHT_LABEL;
    }

    /// <summary>
    /// Pairs a pooled object with the type code that chooses its pool on return.
    /// </summary>
    class ChatOBUnit
    {
        public int type;

        public GameObject ob;

        public ChatOBUnit(int type, GameObject ob)
        {
            this.type = type;
            this.ob = ob;
        }
    }

    public enum ColorModeType {
        Normal,
        Main,
        Personal,
        Battle,
        BattlePlayerHud
    }

    /// <summary>
    /// Passed into CreateTouchLabel and CreateTouchImage, then matched in LinkCall to pick the
    /// event.
    /// </summary>
    public class TouchLabelType
    {
        public const int NORMAL_LINK = 9999;
        public const int ITEM = 1;
        public const int TEAM_INVITE = 2;
        public const int TASK = 3;
        public const int MOUNT = 4;
        public const int PARTY_INVITE = 5;
        public const int NAME = 6;
        public const int VOYAGE_ITEM = 7;
        public const int PARTY_RESPONSE = 8;
        public const int TASK_HELP_LINK = 9;

        public const int RED_ENVELOPE = 10;
        public const int ACHIVE = 13;
    }

    public class LinkType
    {
        public const int GO_TO_PARTY                    = 901;
        public const int PARTY_SPEED_UP_LEVEL_HALL      = 902;
        public const int PARTY_SPEED_UP_LEVEL_COFFERS   = 903;
        public const int PARTY_SPEED_UP_LEVEL_CHURCH    = 904;
        public const int PARTY_SPEED_UP_LEVEL_HOUSE     = 905;//DEPRECATED
        public const int MISTY_MISTY_ENTER              = 1001;
        public const int HOLY_TREE_BF                   = 9;
        public const int CLASH_ENTER                    = 1101;
        public const int SEVEN_ANGELS                   = 1201;
        public const int PANDORAS_BOX                   = 1202;
        public const int HUNTING_ENTER                  = 1301;
    }

    /// <summary>
    /// Keys for getColorStrFromType. Which of them get a distinct colour depends on the colour
    /// mode.
    /// </summary>
    public class ColorType
    {
        public const int WIHTE = 1;
        public const int GREEN = 2;
        public const int BLUE = 3;
        public const int PURPLE = 4;
        public const int ORANGE = 5;
        public const int GOLD = 6;
        public const int YELLOW = 7;

        public const int TIP_FONT_COLOR = 8;

        public const int SYSTEM_TEXT = 101;
        public const int NOTICE_TEXT = 102;
        public const int TIP_TEXT = 103;
        public const int PARTY_TEXT = 104;
        public const int TEAM_TEXT = 105;
        public const int PERSONAL_TEXT = 106;
        public const int TEAM_INVITE_TEXT = 107;

        public const int DEFAULT_MOUNT = 993;
        public const int DEFAULT_TASK = 994;
        public const int DEFAULT_TEAM = 995;
        public const int DEFAULT_INVITE = 996;
        public const int DEFAULT_ITEM = 997;
        public const int DEFAULT_NAME = 998;
        public const int DEFAULT_TEXT = 999;

        public const int MY_TEXT = 990;
        public const int CONFIG_TEXT = 991; //配表读取，相对优先
    }
}
