/*
 * Holds the role-creation screen's chosen career and gender and a shared ViewInfo, signals whether
 * the main panel is shown, and checks a proposed name before it is submitted.
 */
using UnityEngine;

public class CreateRoleModel : EventDispatcher, Interface.Base.IModel
{
    public CreateRoleModel()
    {
    }

    public static string EVENT_GET_RANDOM_NAME = "event_random_name";
    public static string EVENT_UPDATE_RANDOM_NAME = "event_update_random_name";
    public static string EVENT_SHOW_RENAME = "event_show_rename";
    public static string EVENT_SUBMIT_NAME = "event_submit_name";
    public static string EVENT_DESTORY_SHOWROOM = "event_destory_showroom";
    public ViewInfo viewInfo = new ViewInfo();
    /// <summary>
    /// Start at 0 and Gender.None.
    /// </summary>
    public int currCareer = 0;
    public Gender CurGender = Gender.None;
    public void Reset() { }

    public int Id
    {
        get { return 9; }
    }

    /// <summary>
    /// 是否显示mainpanel
    /// </summary>
    /// <param name="isShow"></param>
    public void OpenMainPanel(bool isShow)
    {
        // viewInfo is one shared object overwritten on each call, so listeners must read it while
        // handling the event.
        viewInfo.isShow = isShow;
        viewInfo.viewType = "mainPanel";
        DispatchEvent(new CustomEvent("eventOpenView"));
    }
    #region 昵称验证
    /// <summary>
    /// 昵称验证
    /// </summary>
    /// <param name="accountName">账户名字</param>
    /// <returns></returns>
    public static bool NameValidation(string accountName)
    {
        int num = 0;
        // A null or empty name gets the length message.
        if (string.IsNullOrEmpty(accountName))
        {
            GameUITools.ShowMsg("名字长度要在4-12个字符之间", false);
            return false;
        }
        else
        {
            // Each character must be an ASCII digit or letter, or lie in the CJK range U+4E00 to
            // U+9FBB; for example "ab_c" fails at '_', and a space also fails.
            foreach (var item in accountName)
            {
                if (item >= '0' && item <= '9' || item >= 'a' && item <= 'z' || item >= 'A' && item <= 'Z' || item >= 0x4e00 && item <= 0x9FBB)
                {
                    continue;
                }
                else
                {
                    GameUITools.ShowMsg("名字必须是由英文、数字和汉字组成", false);
                    return false;
                }
            }
            // Length is measured with TemplateUtil.GetStringCount, not string.Length, and must be
            // from 4 to 12 inclusive. The sensitive-word filter runs last; each failed check shows
            // its message and returns false.
            num = TemplateUtil.GetStringCount(accountName);
            if (num > 12 || num < 4)
            {
                GameUITools.ShowMsg("名字长度要在4-12个字符之间", false);
                return false;
            }
            if (!Singleton<WordsFilter>.inst.IsValidate(accountName,WordsFilter.FilterType.names))
            {
                GameUITools.ShowMsg("名字中含有敏感词汇", false);
                return false;
            }

            return true;
        }
    }
    #endregion
}
