/*
 * Decides whether a command code is in a fixed set of four codes, held in a static dictionary that
 * is built on first access. Only the keys matter; the stored bool values are never read.
 */
using System.Collections.Generic;

/// <summary>
/// 跳过 发送userId 错误导致出现断线阶段
/// </summary>
public class NetworkMessageFilter
{
    private static System.Collections.Generic.Dictionary<int, bool> _messageDict;
    public static System.Collections.Generic.Dictionary<int, bool> messageDict
    {
        get
        {
            if (_messageDict == null)
            {
                _messageDict = new System.Collections.Generic.Dictionary<int, bool>();
                _messageDict.Add(17002, true);
                _messageDict.Add(17003, true);
                _messageDict.Add(17004, true);
                _messageDict.Add(17005, true);
            }
            return _messageDict;
        }
    }

    /// <summary>
    /// 过滤协议
    /// </summary>
    /// <param name="cmd"></param>
    /// <returns></returns>
    public static bool isFilter(int cmd)
    {
        // Any code other than the four added above returns false.
        return messageDict.ContainsKey(cmd);
    }
}
