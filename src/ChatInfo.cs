/// <summary>
/// A plain data holder that extends BaseChatInfo with one chat message's sender details, text and
/// display flags; callers fill and read its public fields directly.
/// </summary>
public class ChatInfo : BaseChatInfo
{
	public int subType = 0;

    //用于判断是否自己发送的内容，消息接收面板无法识别
    public long senderId;
    
    //聊天的信息
    public int head;
    public int vip = 0;
    public int level;
    public int voiceId;

	public string senderName;			//发送者的名称
	public string sociatyName;
    public string content;           //内容

    public bool isSender;       //出现在列表的左侧还是右侧。

    public bool isRead;              //自己发的消息，发送出去后就是已读，收到别人的消息时候还没读.

    //是否是点对点的消息（机器人小蜜）
    public bool isPersonal;

}
