/*
 * Maps game numbers to UI sprite names: item quality 1 to 5 to a frame icon, and rank phase 0 to
 * 13 to a ring name by tiers of three phases. Unknown values fall back to an empty string for
 * quality and to the no-ring name for phases.
 */
using UnityEngine;

public class ResNameUtil
{
    public static string GetItemQualityIcon(int quality)
    {
        switch (quality)
        {
            case 1:
                return "panel-kuangbai";

            case 2:
                return "panel-kuanglv";

            case 3:
                return "panel-kuanglan";

            case 4:
                return "panel-kuangzi";

            case 5:
                return "panel-kuanghong";

            default:
                return "";

        }
    }


    /// <summary>
    ///  名次光圈，0 表示无，1-3 表示1-3该光圈，4 表示4-6 光圈，7 表示7-9光圈，10 表示10-12 光圈，13表示王者光圈,type为1表示灰色
    /// </summary>
    /// <param name="phase"></param>
    /// <returns></returns>
    public static string GetPhaseResName(int phase, int type)
    {
        // type 0 appends the phase's place within its tier, e.g. phase 5 gives panel_qingt2 since
        // 5-3 is 2; any nonzero type gives the tier's grey name with no number.
        switch (phase)
        {
            case 0:
                // Phase 0 in grey shares the first tier's grey name.
                return type == 0 ? "panel_wujw" : "panel_heithg";
            case 1:
            case 2:
            case 3:
                return type == 0 ? "panel_heit" + phase : "panel_heithg";
            case 4:
            case 5:
            case 6:
                return type == 0 ? "panel_qingt" + (phase-3) : "panel_qingthg";
            case 7:
            case 8:
            case 9:
                return type == 0 ? "panel_baiy" + (phase-6) : "panel_baiyhg";
            case 10:
            case 11:
            case 12:
                return type == 0 ? "panel_huangj" + (phase-9) : "panel_huangjhg";
            case 13:
                return type == 0 ? "panel_wangz" : "panel_wangzhg";
            // Negative phases or those above 13 behave like phase 0.
            default :
                return type == 0 ? "panel_wujw" : "panel_heithg";
        }
    }

    /// <summary>
    ///  名次光圈，0 表示无，1-3 表示1-3该光圈，4 表示4-6 光圈，7 表示7-9光圈，10 表示10-12 光圈，13表示王者光圈
    /// </summary>
    /// <param name="phase"></param>
    /// <returns></returns>
    public static string GetPhaseResName2(int phase)
    {
        // Same tiers but without the number or grey form; 0 and out-of-range phases give
        // panel_wujw.
        switch (phase)
        {
            case 1:
            case 2:
            case 3:
                return "panel_heit";
            case 4:
            case 5:
            case 6:
                return "panel_qingt";
            case 7:
            case 8:
            case 9:
                return "panel_baiy";
            case 10:
            case 11:
            case 12:
                return "panel_huangj";
            case 13:
                return "panel_wangz";
            default:
                return "panel_wujw";
        }
    }

}
