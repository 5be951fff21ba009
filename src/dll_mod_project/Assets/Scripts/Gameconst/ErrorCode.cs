// 服务器返回的结果码
public enum ErrorCode
{
    /// <summary>
    /// Zero is the one result code named in this enum.
    /// </summary>
    SUCCESS = 0,
}
