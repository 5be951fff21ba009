/*
 * Appends timestamped text lines to a single log file under YApplication.DataPath/log. The file is
 * created on the first write, named with the timestamp, and given a header line. Its path is kept
 * in a static field, so every later write in the process goes to that same file. Each write opens,
 * appends and closes the file. Log filters by the logType flags while LogError always writes, and
 * any exception is passed to DebugUtil.LogException.
 */
using System;
using System.IO;

/// <summary>
/// Log日志到文件
/// </summary>
public class LogFile
{
    /// <summary>
    /// Log写入的文件
    /// </summary>
    private static string Path = null;

    /// <summary>
    /// 当前时间
    /// </summary>
    public static string Time
    {
        // Parts are joined with underscores and not zero-padded, so 9:05:03 and 7 ms gives
        // "9_5_3_7" for its time part.
        get { return (DateTime.Now.Year + "_" + DateTime.Now.Month + "_" +
                    DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" +
                    DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" +
                    DateTime.Now.Millisecond);
        }
    }

    /// <summary>
    /// 检查写入的文件是否初始化过，没有的话尝试初始化他
    /// 并写入log开始信息
    /// </summary>
    private static void CheckLogOpen()
    {
        try
        {
            if (Path == null)
            {
                // Path is assigned before the file is created, so if creation throws, later calls
                // do not retry creation and append to that path directly.
                Path = YApplication.DataPath + "/log/" + "Log" + Time + ".log";

                StreamWriter sw = File.CreateText(Path);
                sw.WriteLine("======" + Time + "======");
                sw.Close();
            }
        }
        catch (Exception exp)
        {
            DebugUtil.LogException(exp);
        }
    }

    /// <summary>
    /// 输出log
    /// </summary>
    /// <param name="msg">log信息</param>
    /// <param name="type">log类型</param>
    public static void Log(object msg, LogType type = LogType.Base)
    {
        // Turning off Base disables all logging. Otherwise every flag in type must be enabled, so
        // Important|Detail passes only if both are on; with the current setting every type passes.
        if ((logType & LogType.Base) != LogType.Base)
            return;

        if ((logType & type) != type)
            return;

        try
        {
            CheckLogOpen();

            StreamWriter sw = File.AppendText(Path);
            sw.WriteLine(Time + ":" + msg);
            sw.Close();
        }
        catch (Exception exp)
        {
            DebugUtil.LogException(exp);
        }
    }



    /// <summary>
    /// Skips the logType check, so errors reach the file even when Base is off.
    /// </summary>
    public static void LogError(object msg)
    {
        try
        {
            CheckLogOpen();

            StreamWriter sw = File.AppendText(Path);
            sw.WriteLine(Time + ":" + msg);
            sw.Close();
        }
        catch (Exception exp)
        {
            DebugUtil.LogException(exp);
        }
    }

    public static void LogWithDebug(object msg)
    {
        Log(msg);
        DebugUtil.Log(msg);
    }

    /// <summary>
    /// Logs at Base type, with the current stack trace appended after a newline.
    /// </summary>
    internal static void LogStack(object msg)
    {
        string stackTrace = UnityEngine.StackTraceUtility.ExtractStackTrace();
        Log(msg.ToString() + "\n" + stackTrace);
    }


    /// <summary>
    /// Flags lets a call or the logType setting combine levels with bitwise OR.
    /// </summary>
    [Flags]
    public enum LogType
    {
        Base = 1,
        Important = 2,
        Detail = 4,
    }

    /// <summary>
    /// log类型
    /// 一个客户端只打开基础和重要两种，不建议打开Detail类型
    /// </summary>
    private static LogType logType =
                 LogType.Base |
                 LogType.Important |
                 LogType.Detail;
}
