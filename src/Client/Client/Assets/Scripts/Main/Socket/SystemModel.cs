/*
 * Derives server time on the client by pairing the last synced server timestamp with Unity's real
 * time since startup. Server-wide values such as time-zone offset and GM permission are kept in
 * static fields. SyncTime must run before the time getters return anything but 0, and the
 * open-server check compares the derived time with timeForOpenServer.
 */
using UnityEngine;
using Interface.Base;

public class SystemModel : EventDispatcher,IModel {
    public ViewInfo viewInfo = new ViewInfo();
    public double ping;
    public static int theTimeZoneOffsetHour;
    public int timeForOpenServer = 0;

    public static string EVENT_CLOSE_LOGOVIEW = "EVENT_CLOSE_LOGOVIEW";
    public static string EVENT_REQUEST_SERVER_TIME = "EVENT_REQUEST_SERVER_TIME";
    /// <summary>
    /// This field is static, so the instance serverTime and the static theServerTime share one
    /// clock; zero means no sync has happened yet.
    /// </summary>
    static long mServerTime = 0;
    static float mInitRealTime = 0;
    public static int theGmPermission = 1;
    public static string EVENT_REQUEST_OPEN_SERVER_TIME = "EVENT_REQUEST_OPEN_SERVER_TIME";


    #region IModel
    public SystemModel() {}
    
    public void Reset() {}

    public int Id { get { return (int)ModuleID.System; } }

    public int serverTime
    {
        get
        {
            if (mServerTime == 0)
                return 0;
            // For example, after SyncTime(1,000,000,000,000) at real time 10 s, a read at 25 s
            // gives (int)(25 - 10 + 1,000,000,000) = 1,000,000,015 seconds.
            return (int)(Time.realtimeSinceStartup - mInitRealTime + mServerTime / 1000d);
        }
    }

    public static int theServerTime
    {
        get
        {
            if (mServerTime == 0)
                return 0;
            return (int)(Time.realtimeSinceStartup - mInitRealTime + mServerTime / 1000d);
        }
    }

    public static int theTimeForOpenServer = 0;

    public void RequestOpenServerTime()
    {
        this.DispatchEvent(new CustomEvent(EVENT_REQUEST_OPEN_SERVER_TIME, null));
    }

    internal void UpdateServerInfo(int timeZoneOffsetHour,int gmPermission)
    {
        theGmPermission = gmPermission;
        theTimeZoneOffsetHour = timeZoneOffsetHour;
    }

    internal void SyncTime(long initTime)
    {
        mServerTime = initTime;
        mInitRealTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 开服后第几天
    /// </summary>
    /// <returns></returns>
    public bool isTheSecondTimeForOpenServer(int dayBetween = 2)
    {
        if (serverTime == 0)
            return false;
        if (timeForOpenServer == 0)
            return false;
        // With the default dayBetween of 2, the method returns true once the first element
        // Time2Array returns for this difference is at least 1. It returns false while either time
        // is still 0.
        int xx = serverTime - timeForOpenServer;
        int[] day = TimeUtils.Time2Array(xx);
        int day_day = day[0];
        return day_day >= (dayBetween - 1);
    }
    #endregion
}
