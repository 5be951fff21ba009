/*
 * Converts second counts into day, hour, minute and second parts and into padded or
 * Chinese-labelled display strings, and converts between second-based timestamps and local
 * DateTime values. Most formatters clamp negatives to zero, split the count with Time2Array and
 * pad parts with Zeroize. The timestamp helpers take a local 1970-01-01 origin, turn seconds into
 * ticks with GetTick and add them, so GetToday, GetTodayTime and the week-day methods read local
 * clock fields. gapTime keeps one computed offset in a static field after its first read.
 */
using Utils;
using System;
using UnityEngine;

/// <summary>
/// 时间工具类，提供各种常用方法
/// </summary>
public class TimeUtils
{
    /// <summary>
    /// Time2Array 返回数组的下标
    /// </summary>
    public enum TimeProcessType
    {
        /// <summary>
        /// Values match the indices of the array Time2Array returns: Day 0, Hour 1, Minute 2,
        /// Second 3.
        /// </summary>
        Day,
        Hour,
        Minute,
        Second,
    }

    /// <summary>
    /// 分为天、小时、分、秒时间段
    /// </summary>
    /// <param name="seconds">秒数</param>
    /// <returns>天，小时，分，秒 数组</returns>
    public static int[] Time2Array(int seconds)
    {
        // Negative input is clamped so every part comes out zero or positive.
        if (seconds < 0) { seconds = 0; }
        // Whole days are taken first at 86400 seconds each; e.g. 90061 gives day 1 and remainder
        // 3661, which then splits into 1 hour, 1 minute and 1 second.
        int day = seconds / (60 * 60 * 24);
        int remainTime = seconds % (60 * 60 * 24);

        int hour = remainTime / (60 * 60);
        remainTime = remainTime % (60 * 60);

        int minute = remainTime / 60;

        int second = remainTime % 60;

        int[] result = { day, hour, minute, second };

        return result;
    }

    /// <summary>
    /// Gives hh:mm:ss with each part padded to two digits, and hours are not wrapped at 24, so
    /// 86400 gives 24:00:00; from 25 whole hours on it switches to days and hours via Time2Array,
    /// e.g. 90000 gives 1天1小时.
    /// </summary>
    public static string Time2HourMinSecs(int timeLeft)
    {
        int hour = timeLeft / 3600;
        if (hour > 24)
        {
            int[] ts = Time2Array(timeLeft);
            return ts[0] + "天" + ts[1] + "小时";
        }
        int min = (timeLeft - hour * 3600) / 60;
        int sec = timeLeft - hour * 3600 - min * 60;
        string hourStr = hour.ToString();

        if (hour < 10)
        {
            hourStr = "0" + hourStr;
        }

        string minStr = min.ToString();
        if (min < 10)
        {
            minStr = "0" + minStr;
        }
        string secStr = sec.ToString();
        if (sec < 10)
        {
            secStr = "0" + secStr;
        }
        return hourStr + ":" + minStr + ":" + secStr;
    }

    /// <summary>
    /// Under a minute it returns the raw seconds with 秒; otherwise it returns hh:mm with the
    /// seconds dropped, e.g. 3725 gives 01:02.
    /// </summary>
    public static string Time2HourMins(int timeLeft)
    {
        if (timeLeft < 60)
        {
            return timeLeft + "秒";
        }

        int hour = timeLeft / 3600;
        int min = (timeLeft - hour * 3600) / 60;
        int sec = timeLeft - hour * 3600 - min * 60;
        string hourStr = hour.ToString();

        if (hour == 0)
            hourStr = "00";
        else if (hour < 10)
            hourStr = "0" + hourStr;

        string minStr = min.ToString();
        if (min < 10)
        {
            minStr = "0" + minStr;
        }

        return hourStr + ":" + minStr;
    }

    /// <summary>
    /// Under a minute gives seconds only; under an hour gives padded minutes and unpadded seconds,
    /// e.g. 125 gives 02分5秒; from one hour on gives unpadded hours and padded minutes, e.g. 3725
    /// gives 1小时02分.
    /// </summary>
    public static string Time2ChineseHourMins(int timeLeft)
    {
        if (timeLeft < 60)
        {
            return timeLeft + "秒";
        }

        int hour = timeLeft / 3600;
        int min = (timeLeft - hour * 3600) / 60;
        int sec = timeLeft - hour * 3600 - min * 60;
        string hourStr = hour.ToString();

        if (hour < 10)
        {
            hourStr = "0" + hourStr;
        }

        string minStr = min.ToString();
        if (min < 10)
        {
            minStr = "0" + minStr;
        }

        if (hour < 1)
        {
            return minStr + "分" + sec + "秒";
        }
        return hour + "小时" + minStr + "分";
    }

    /// <summary>
    /// 将时间转换成xxx天xxx小时xxx分xxx秒
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public static string Time2ChineseString(int seconds)
    {
        string ts = "";
        if (seconds < 0) { seconds = 0; }
        int[] timeArray = Time2Array(seconds);
        // Parts are prepended from seconds upward so the text reads largest first; seconds are
        // always written because the test holds after clamping, while zero days, hours or minutes
        // are skipped, e.g. 3605 gives 1小时5秒 and 0 gives 0秒.
        if (timeArray[3] >= 0)
        {
            ts = timeArray[3] + "秒" + ts;
        }
        if (timeArray[2] > 0)
        {
            ts = timeArray[2] + "分" + ts;
        }
        if (timeArray[1] > 0)
        {
            ts = timeArray[1] + "小时" + ts;
        }
        if (timeArray[0] > 0)
        {
            ts = timeArray[0] + "天" + ts;
        }

        return ts;
    }

    /// <summary>
    /// 计算秒转换成时间
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public static string Time2String(int seconds)
    {
        if (seconds < 0) { seconds = 0; }
        int[] timeArray = Time2Array(seconds);
        // Days are not shown, only the remainder below one day, e.g. 90061 gives 01:01:01.
        return Zeroize(timeArray[1]) + ":" + Zeroize(timeArray[2]) + ":" + Zeroize(timeArray[3]);
    }

    public static string Time2Str(int seconds)
    {
        if (seconds < 0) { seconds = 0; }
        int[] timeArray = Time2Array(seconds);
        // Only minutes and seconds of the remainder below one hour, e.g. 3725 gives 02:05.
        return Zeroize(timeArray[2]) + ":" + Zeroize(timeArray[3]);
    }

    /// <summary>
    /// 根据格式显示秒数时间 (mm:ss)
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public static string Time2Formate(int seconds)
    {
        if (seconds < 0) { seconds = 0; }
        int[] timeArray = Time2Array(seconds);
        // With at least one hour in the remainder below a day the pair is hours:minutes, otherwise
        // minutes:seconds; e.g. 3725 gives 01:02 and 125 gives 02:05.
        if (timeArray[1] > 0)
        {
            return Zeroize(timeArray[1]) + ":" + Zeroize(timeArray[2]);
        }
        else
        {
            return Zeroize(timeArray[2]) + ":" + Zeroize(timeArray[3]);
        }
    }

    /// <summary>
    /// 时间数字转换成字符，不足10前面补零
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string Zeroize(int num)
    {
        // Only values under 10 get a leading zero, e.g. 7 gives 07 while 123 stays 123.
        return (num < 10 ? "0" : "") + num;
    }

    public static DateTime dtStart
    {
        // Recomputed on each read as the same local origin GetTime builds, so ConvertDateTimeInt
        // measures from the point GetTime adds to.
        get { return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); }
    }

    /// <summary>
    /// 获取支持 .net 的Tick
    /// </summary>
    /// <param name="timeSpan"></param>
    /// <returns></returns>
    public static long GetTick(int timeSpan)
    {
        // One second is 10,000,000 ticks of 100 ns; casting to long before multiplying keeps large
        // second counts from overflowing int.
        return ((long)timeSpan) * 10000000;
    }

    public static TimeSpan GetTimeSpan(int timeSpan)
    {
        long tick = GetTick(timeSpan);
        return new TimeSpan(tick);
    }

    /// <summary>
    /// 时间戳取日期时间
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static DateTime GetTime(int timeStamp)
    {
        // Adding the timestamp to the origin that dtStart also returns means ConvertDateTimeInt of
        // the result gives back the same whole-second stamp.
        DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long tick = GetTick(timeStamp);
        TimeSpan ts = new TimeSpan(tick);
        return d.Add(ts);
    }

    public static int ConvertDateTimeInt(System.DateTime time)
    {
        System.TimeSpan t = time - TimeUtils.dtStart;
        // The int cast drops any fractional second.
        return (int)t.TotalSeconds;
    }

    /// <summary>
    /// 时间戳取时间
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static string GetToday(int timeStamp)
    {
        // Zero or negative stamps give 00:00:00 instead of a clock time.
        if (timeStamp <= 0)
        {
            return Time2String(0);
        }
        DateTime date = GetTime(timeStamp);
        return Zeroize(date.Hour) + ":" + Zeroize(date.Minute) + ":" + Zeroize(date.Second);
    }

    public static void GetTodayTime(int timeStamp , out int hour, out int minute, out int second)
    {
        if (timeStamp <= 0)
        {
            hour = 0;
            minute = 0;
            second = 0;
            return;
        }
        DateTime date = GetTime(timeStamp);
        hour = date.Hour;
        minute = date.Minute;
        second = date.Second;
    }

    /// <summary>
    /// 获取星期几，星期日为0
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static int GetWeekDay(int timeStamp)
    {
        DateTime t = GetTime(timeStamp);
        DayOfWeek w = t.DayOfWeek;
        int weekDay = w == DayOfWeek.Sunday ? 0 : (int)w;

        return weekDay;
    }
    public static int GetGameWeekDay(int timeStamp)
    {
        int weekDay = GetWeekDay(timeStamp);

        // Before 05:00 local time the day counts as the previous one, wrapping Sunday 0 back to
        // Saturday 6; e.g. Monday 03:00 gives 0 and Sunday 04:00 gives 6.
        if (GetTime(timeStamp).Hour < 5)
        {
            --weekDay;
            if (weekDay  < 0) weekDay += 7;
        }
        return weekDay;
    }
    /// <summary>
    /// -1 marks the cache as empty; the getter fills it on first read and returns the stored value
    /// after that.
    /// </summary>
    static int _gapTime = -1;
    public static int gapTime
    {
        get
        {
            if (_gapTime == -1)
            {
                DateTime date = TimeZone.CurrentTimeZone.ToLocalTime(dtStart);
                _gapTime = (int)(date - new DateTime(1970, 1, 1)).TotalSeconds;
            }
            return _gapTime;
        }
    }

    //获取当前时间的毫秒数
    public static long millionTimeNow
    {
        get
        {
            // Based on UtcNow, so unlike the timestamp helpers above it does not depend on the
            // local time zone.
            return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
        }
    }
}
