/*
 * Tracks error messages by their exact text and reports new ones to the server. SetManager must
 * supply the manager first; until then both Log and the Unity log callback return without
 * recording anything. Start creates the single instance and hooks its callback into Unity's log
 * stream. Both paths share one dictionary, so a text first recorded by the callback is afterwards
 * only counted by Log and never sent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LogHandlerModule
{
    public class LogHandler
    {
        struct LogStruct
        {
            public string condition;
            public string stackTrace;
            public LogType logType;
            public int count;
        }

        private static LogHandler      s_instance;
        private static Manager         s_manger;
        /// <summary>
        /// Keyed by condition text; each value keeps the first stack trace seen and how many times
        /// that text occurred.
        /// </summary>
        private static Dictionary<string, LogHandler.LogStruct> s_LogDict = new Dictionary<string, LogHandler.LogStruct>();
       
        public static void SetManager(Manager m)
        {
            s_manger = m;
        }
        public static void Start()
        {
            if (null == s_instance)
                s_instance = new LogHandler();
            Application.RegisterLogCallback(s_instance.LogCallback);
        }

        public static void Log(string condition, string stackTrace, LogType logType)
        {
            if (null == s_manger)
                return ;
            LogStruct s;
            // Only the first occurrence is sent: logging the same text three times yields one
            // packet and a count of 3.
            if (false == s_LogDict.ContainsKey(condition))
            {
                s.condition = condition;
                s.stackTrace = stackTrace;
                s.logType = logType;
                s.count = 1;
                s_LogDict.Add(condition, s);
                pb.cs_10019 packet = new pb.cs_10019();
                packet.error_info = "[condition]" + condition + "[stackTrace]" + stackTrace;

                s_manger.socketManager.Send(10019, packet);
            }
            else
            {
                s = s_LogDict[condition];
                s.count = s.count + 1;
                // LogStruct is a value type, so the incremented copy must be written back or the
                // stored count stays unchanged.
                s_LogDict[condition] = s;
            }
        }
        private void LogCallback(string condition, string stackTrace, LogType logType)
        {
            // Warnings, asserts and plain log messages are ignored here.
            if (LogType.Exception == logType || LogType.Error == logType)
            {
                if (null == s_manger)
                    return;
                if (condition.Contains("UNITY_EDITOR"))
                    return;
                LogStruct s;
                if (false == s_LogDict.ContainsKey(condition))
                {
                    s.condition = condition;
                    s.stackTrace = stackTrace;
                    s.logType = logType;
                    s.count = 1;
                    s_LogDict.Add(condition, s);
                }
                else
                {
                    s = s_LogDict[condition];
                    s.count = s.count + 1;
                    s_LogDict[condition] = s;
                }
            }
        }
    }
}
