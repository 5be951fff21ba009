/// <summary>
/// Represents one piece of a chat message: contentType picks how the piece is shown, textValue
/// carries its text or resource path, and colorType, uid and varID hold a color code and two ids
/// whose meaning depends on the type. Factories come in pairs: the short overload creates a new
/// unit and hands it to the ref overload, which writes the type code and that type's fields and
/// returns the same instance. The ref overloads assign only the fields their type uses, so a reused
/// unit keeps earlier values in the rest. GetShowText turns a finished unit into display text.
/// </summary>
public class ChatContentUnit
{
    /// <summary>
    /// 1: 文本, 2:表情, 3:物品, 4:环切换符
    /// </summary>
    public int contentType;
    /// <summary>
    /// contentType =2,为表情序号
    /// 其他类型,为实际文本
    /// </summary>
	public string textValue;

    /// <summary>
    /// 物品变量ID/UID
    /// </summary>
    public long uid;
	/// <summary>
	/// Usually a color code: 999 for plain text, 996 for links, 998 for names, 997 for items and
	/// 994 for tasks. The face factory stores the face index here instead, and the item factories
	/// store a positive quality in place of 997.
	/// </summary>
	public int colorType;
	/// <summary>
	/// A second id whose meaning depends on the type: the link type for 911 links, a user or sender
	/// id for images, icons and voyage or task items, and the time value for voice units.
	/// </summary>
	public long varID;
    #region 文本
    /// <summary>
    /// With no colorType given, the unit gets color code 999.
    /// </summary>
    public static ChatContentUnit makeTextUnit(string text, int colorType = 999)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeTextUnit(text, ref unit, colorType);
    }

    /// <summary>
    /// Writes type 1, the text and the color only; uid and varID keep whatever the passed unit
    /// already held.
    /// </summary>
    public static ChatContentUnit makeTextUnit(string text, ref ChatContentUnit unit, int colorType = 999)
    {
        unit.contentType = 1;
        unit.textValue = text;
        unit.colorType = colorType;
        return unit;
    }
    #endregion

    #region 链接
    /// <summary>
    /// Makes a type 911 link. The int linkType is widened into varID and the target id goes in uid,
    /// so linkType 2 and linkUID 5001 give varID 2 and uid 5001.
    /// </summary>
    public static ChatContentUnit makeTextLinkUnit(string text, int linkType = 0, long linkUID = 0, int colorType = 996)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeTextLinkUnit(text, ref unit, linkType, linkUID, colorType);
    }

    public static ChatContentUnit makeTextLinkUnit(string text, ref ChatContentUnit unit, int linkType = 0, long linkUID = 0, int colorType = 996)
    {
        unit.contentType = 911;
        unit.textValue = text;
        unit.colorType = colorType;
        unit.uid = linkUID;
        unit.varID = linkType;
        return unit;
    }
    #endregion

    #region 表情
    public static ChatContentUnit makeFaceUnit(int faceIndex)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeFaceUnit(faceIndex, ref unit);
    }

    public static ChatContentUnit makeFaceUnit(int faceIndex, ref ChatContentUnit unit)
    {
        unit.contentType = 2;
        // faceIndex 5 gives textValue "#5" and sets colorType and uid to 5 as well, so the index
        // can be read from the string or from either number.
        unit.textValue = "#" + faceIndex;
        unit.colorType = faceIndex;
        unit.uid = faceIndex;
        return unit;
    }
    #endregion

    #region 图片
    /// <summary>
    /// Adds the default atlas path, so name "smile" becomes textValue "ChatViewAtlas/smile" in a
    /// type 12 unit.
    /// </summary>
    public static ChatContentUnit makeImageUnit(string name, long uid = 0, long userID = 0)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeImageUnit("ChatViewAtlas/" + name, uid, userID, ref unit);
    }

    /// <summary>
    /// Joins the atlas and sprite names with a slash, so "Common" and "btn" give "Common/btn".
    /// </summary>
    public static ChatContentUnit makeImageUnit(string atlasName, string spriteName, long uid = 0, long userID = 0)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeImageUnit(atlasName + "/" + spriteName, uid, userID, ref unit);
    }

    public static ChatContentUnit makeImageUnit(string name, long uid, long userID, ref ChatContentUnit unit)
    {
        unit.contentType = 12;
        unit.textValue = name;
        unit.uid = uid;
        unit.varID = userID;
        return unit;
    }
    #endregion

    #region 物品图标
    public static ChatContentUnit makeIconUnit(int templateID, long uid = 0, long userID = 0)
    {
        ChatContentUnit unit = new ChatContentUnit();
        // Builds an ItemData from the template ID. Clothing uses the "Icon_Fashion" atlas with
        // ClothIconID, and any other item uses "Icon_Goods" with IconID; either path is stored in
        // a type 912 unit.
        ItemData item = new ItemData(templateID);
        if (item.IsCloth())
            return makeIconUnit("Icon_Fashion/" + item.ClothIconID, uid, userID, ref unit);
        else
            return makeIconUnit("Icon_Goods/" + item.IconID, uid, userID, ref unit);

    }

    public static ChatContentUnit makeIconUnit(string atlasName, string spriteName, long uid = 0, long userID = 0)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeIconUnit(atlasName + "/" + spriteName, uid, userID, ref unit);
    }

    public static ChatContentUnit makeIconUnit(string name, long uid, long userID, ref ChatContentUnit unit)
    {
        unit.contentType = 912;
        unit.textValue = name;
        unit.uid = uid;
        unit.varID = userID;
        return unit;
    }
    #endregion

    #region 任务触摸屏效果图片
    public static ChatContentUnit makeTaskHelpTouchImageUnit(string name, long uid = 0, long userID = 0)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeTaskHelpTouchImageUnit(name, uid, userID, ref unit);
    }

    /// <summary>
    /// Fills the same fields as the image units but uses type 10 and adds no atlas prefix, so the
    /// name is stored as given.
    /// </summary>
    public static ChatContentUnit makeTaskHelpTouchImageUnit(string name, long uid, long userID, ref ChatContentUnit unit)
    {
        unit.contentType = 10;
        unit.textValue = name;
        unit.uid = uid;
        unit.varID = userID;
        return unit;
    }
    #endregion

    #region 航海触摸屏效果图片
    public static ChatContentUnit makeVoyageTouchImageUnit(string name, long uid = 0, long userID = 0)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeVoyageTouchImageUnit(name, uid, userID, ref unit);
    }

    /// <summary>
    /// Type 7, with the same layout as the task touch image: the name is stored as given, and the
    /// ids go in uid and varID.
    /// </summary>
    public static ChatContentUnit makeVoyageTouchImageUnit(string name, long uid, long userID, ref ChatContentUnit unit)
    {
        unit.contentType = 7;
        unit.textValue = name;
        unit.uid = uid;
        unit.varID = userID;
        return unit;
    }
    #endregion

    #region 角色名
    public static ChatContentUnit makeNameUnit(ChatContent.senderData sender, int colorType = 998)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeNameUnit(sender, ref unit);
    }

    public static ChatContentUnit makeNameUnit(ChatContent.senderData sender, ref ChatContentUnit unit, int colorType = 998)
    {
        // Type 910 stores the sender's name as text and the sender's ID in uid; varID is not
        // touched.
        unit.contentType = 910;
        unit.textValue = sender.name;
        unit.colorType = colorType;
        unit.uid = sender.ID;
        return unit;
    }
    #endregion

    #region 物品
    public static ChatContentUnit makeItemUnit(string name, int qulity, long uid, int colorType = 997)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeItemUnit(name, qulity, uid, ref unit);
    }

    public static ChatContentUnit makeItemUnit(string name, int qulity, long uid, ref ChatContentUnit unit, int colorType = 997)
    {
        unit.contentType = 3;
        unit.textValue = name;
        // A positive quality replaces the color code. Quality 3 gives colorType 3, while 0 or
        // below falls back to 997.
        unit.colorType = qulity > 0 ? qulity : 997;
        unit.uid = uid;
        return unit;
    }
    #endregion

    #region 航海物品
    public static ChatContentUnit makeVoyageItemUnit(string name, int qulity, long uid, long senderID, int colorType = 997)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeVoyageItemUnit(name, qulity, uid, senderID, ref unit);
    }

    /// <summary>
    /// Type 6 uses the quality rule of makeItemUnit, but the fallback is the colorType argument,
    /// and senderID is stored in varID.
    /// </summary>
    public static ChatContentUnit makeVoyageItemUnit(string name, int qulity, long uid, long senderID, ref ChatContentUnit unit, int colorType = 997)
    {
        unit.contentType = 6;
        unit.textValue = name;
        unit.colorType = qulity > 0 ? qulity : colorType;
        unit.uid = uid;
        unit.varID = senderID;
        return unit;
    }
    #endregion

    #region 任务物品
    public static ChatContentUnit makeTaskLinkItemUnit(string name, int qulity, long uid, long senderID, int colorType = 997)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeTaskLinkItemUnit(name, qulity, uid, senderID, ref unit);
    }

    /// <summary>
    /// Type 9 has the same quality rule and field layout as the voyage item unit.
    /// </summary>
    public static ChatContentUnit makeTaskLinkItemUnit(string name, int qulity, long uid, long senderID, ref ChatContentUnit unit, int colorType = 997)
    {
        unit.contentType = 9;
        unit.textValue = name;
        unit.colorType = qulity > 0 ? qulity : colorType;
        unit.uid = uid;
        unit.varID = senderID;
        return unit;
    }
    #endregion

    #region 整条航海物品
    public static ChatContentUnit makeVoyageFullItemUnit(string text, long uid, int colorType = 999)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeVoyageFullItemUnit(text, uid, ref unit, colorType);
    }

    /// <summary>
    /// Type 8 holds a whole line of text with a single id in uid; varID keeps its previous value.
    /// </summary>
    public static ChatContentUnit makeVoyageFullItemUnit(string text, long uid, ref ChatContentUnit unit, int colorType = 999)
    {
        unit.contentType = 8;
        unit.textValue = text;
        unit.uid = uid;
        unit.colorType = colorType;
        return unit;
    }
    #endregion

    #region 整条任务物品
    public static ChatContentUnit makeTaskLinkFullItemUnit(string text, long uid, int colorType = 999)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeTaskLinkFullItemUnit(text, uid, ref unit, colorType);
    }

    /// <summary>
    /// Type 11 has the same layout as the type 8 full voyage item.
    /// </summary>
    public static ChatContentUnit makeTaskLinkFullItemUnit(string text, long uid, ref ChatContentUnit unit, int colorType = 999)
    {
        unit.contentType = 11;
        unit.textValue = text;
        unit.uid = uid;
        unit.colorType = colorType;
        return unit;
    }
    #endregion

    #region 红包文本链接
    public static ChatContentUnit makeRedEnvelopeTextLinkUnit(string text, long uid, int colorType = 999)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeRedEnvelopeTextLinkUnit(text, uid, ref unit, colorType);
    }

    public static ChatContentUnit makeRedEnvelopeTextLinkUnit(string text, long uid, ref ChatContentUnit unit, int colorType = 999)
    {
        // Type 915 stores text, id and color. The type 916 image link below stores only an image
        // name and id and leaves colorType untouched.
        unit.contentType = 915;
        unit.textValue = text;
        unit.uid = uid;
        unit.colorType = colorType;
        return unit;
    }
    #endregion

    #region 红包助手图片链接
    public static ChatContentUnit makeRedEnvelopeImageLinkUnit(string imageName, long uid)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeRedEnvelopeImageLinkUnit(imageName, uid, ref unit);
    }

    public static ChatContentUnit makeRedEnvelopeImageLinkUnit(string imageName, long uid, ref ChatContentUnit unit)
    {
        unit.contentType = 916;
        unit.textValue = imageName;
        unit.uid = uid;
        return unit;
    }
    #endregion


    #region 小队邀请链接
    public static ChatContentUnit makeTeamInviteUnit(string text, long uid)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeTeamInviteUnit(text, uid, ref unit);
    }

    /// <summary>
    /// Type 906 passes the text through ChatRichText.makeBracketText before storing it, unlike the
    /// plain text and link units.
    /// </summary>
    public static ChatContentUnit makeTeamInviteUnit(string text, long uid, ref ChatContentUnit unit, int colorType = 996)
    {
        unit.contentType = 906;
        unit.textValue = ChatRichText.makeBracketText(text);
        unit.colorType = colorType;
        unit.uid = uid;
        return unit;
    }
    #endregion

    #region 小队响应链接
    public static ChatContentUnit makePartyResponseUnit(string text, int uid)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makePartyResponseUnit(text, uid, ref unit);
    }

    /// <summary>
    /// Type 913 widens the int uid into the long field.
    /// </summary>
    public static ChatContentUnit makePartyResponseUnit(string text, int uid, ref ChatContentUnit unit, int colorType = 996)
    {
        unit.contentType = 913;
        unit.textValue = ChatRichText.makeBracketText(text);
        unit.colorType = colorType;
        unit.uid = uid;
        return unit;
    }
    #endregion

    #region 小队邀请链接
    public static ChatContentUnit makePartyInviteUnit(string text, int uid)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makePartyInviteUnit(text, uid, ref unit);
    }

    /// <summary>
    /// Type 908 has the same field layout as the party response unit.
    /// </summary>
    public static ChatContentUnit makePartyInviteUnit(string text, int uid, ref ChatContentUnit unit, int colorType = 996)
    {
        unit.contentType = 908;
        unit.textValue = ChatRichText.makeBracketText(text);
        unit.colorType = colorType;
        unit.uid = uid;
        return unit;
    }
    #endregion
    #region 任务链接
    public static ChatContentUnit makeTaskUnit(string text, int tid)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeTaskUnit(text, tid, ref unit);
    }
    public static ChatContentUnit makeTaskUnit(string text, int tid, ref ChatContentUnit unit, int colorType = 994)
    {
        // Type 5 stores the bracketed task text, the task id in uid and color code 994.
        unit.contentType = 5;
        unit.textValue = ChatRichText.makeBracketText(text);
        unit.colorType = 994;
        unit.uid = tid;
        return unit;
    }
    #endregion

    #region 语音点
    public static ChatContentUnit makeVoiceUnit(int voiceID, int time)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeVoiceUnit(voiceID, time, ref unit);
    }

    /// <summary>
    /// Type 907 sets no text, so a newly created voice unit keeps a null textValue, and GetShowText
    /// returns null for it. The voice id goes in uid and the time in varID.
    /// </summary>
    public static ChatContentUnit makeVoiceUnit(int voiceID, int time, ref ChatContentUnit unit)
    {
        unit.contentType = 907;
        unit.uid = voiceID;
        unit.varID = time;
        return unit;
    }
    #endregion

    #region 成就说明(缺少的任务格式)
    public static ChatContentUnit makeAchiveUnit(string text ,int tid)
    {
        ChatContentUnit unit = new ChatContentUnit();
        return makeAchiveUnit(text, tid, ref unit);
    }
    public static ChatContentUnit makeAchiveUnit(string text, int tid, ref ChatContentUnit unit, int colorType = 994)
    {
        // Type 13 stores the text without bracket processing, unlike the task unit, with the id in
        // uid and color 994.
        unit.contentType = 13;
        unit.textValue = text;
        unit.colorType = 994;
        unit.uid = tid;
        return unit;
    }
    #endregion

    public virtual string GetShowText()
    {
        // Types 3 and 4 are wrapped in square brackets, so an item named "Sword" shows as
        // "[Sword]"; every other type returns textValue unchanged.
        if (contentType == 3 || contentType == 4)
            return "[" + textValue + "]";
        return textValue;
    }
}
