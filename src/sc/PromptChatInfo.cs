/// <summary>
/// Extends BaseChatInfo with a text content string and an integer subtype.
/// </summary>
public class PromptChatInfo : BaseChatInfo
{
    public string content;//信息内容
    public int subType;
}
