/// <summary>
/// 聊天的基类
/// </summary>
public class BaseChatInfo : EventDispatcher
{
    public long id;

    /// <summary>
    /// 用来区分聊天内容是纯文本，还是带有交互的特殊样式
    /// </summary>
    public int type;

    /// <summary>
    /// 聊天内容所属的频道
    /// </summary>
    public int channel;


    public BaseChatInfo()
    {
    }
}
