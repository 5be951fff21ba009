/*
 * Logs, as a warning tagged with keyWords, how far TimeUtils.millionTimeNow advanced since the
 * previous SetCurrentTime call. For the first call, it measures from when the lazily created
 * singleton was constructed.
 */
using Utils;

public class TimeUsedUtils
{

    private static TimeUsedUtils _ins;

    public static TimeUsedUtils ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new TimeUsedUtils();
            }
            return _ins;
        }
    }

    private long _curTime = TimeUtils.millionTimeNow;
    private long _preTime;

    public void SetCurrentTime(string keyWords = "")
    {
        _preTime = _curTime;
        _curTime = TimeUtils.millionTimeNow;
        long t = _curTime - _preTime;
        DebugUtil.LogWarning(keyWords + " use time:" + t);
    }
}
