/*
 * Defines the player sex enum and turns an offline timestamp into a short relative-time label
 * measured against the server clock.
 */
using UnityEngine;

public class PlayerConst
{
    public enum Sex
    {
        UnInit = -1,
        Female = 0,
        Male = 1
    }

    /// <summary>
    /// The elapsed time is split into day, hour, minute and second parts, and the largest nonzero
    /// part wins. Exactly 7 days gives "7天前" because the test is greater than 7. Ninety seconds
    /// gives "1分钟前".
    /// </summary>
    public static string GetPlayerOffLineTimeStringByOffLineTimeStamp(int stamp)
    {
        int time = SystemModel.theServerTime - stamp;

        int[] arr = TimeUtils.Time2Array(time);

        if (arr[(int)TimeUtils.TimeProcessType.Day] > 7)
        {
            return "很久之前";
        }

        if (arr[(int)TimeUtils.TimeProcessType.Day] > 0)
        {
            return arr[(int)TimeUtils.TimeProcessType.Day] + "天前";
        }

        if (arr[(int)TimeUtils.TimeProcessType.Hour] > 0)
        {
            return arr[(int)TimeUtils.TimeProcessType.Hour] + "小时前";
        }

        if (arr[(int)TimeUtils.TimeProcessType.Minute] > 0)
        {
            return arr[(int)TimeUtils.TimeProcessType.Minute] + "分钟前";
        }

        if (arr[(int)TimeUtils.TimeProcessType.Second] < 0)
        {
            return "离线";
        }

        return "刚刚";
    }

    public static int GetModelId(PlayerConst.Sex sex)
    {
        int modelId = 0;
        return modelId;
    }
}
