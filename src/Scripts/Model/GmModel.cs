/*
 * Relays GM command text as events. The static SendGM dispatches EVENT_SEND_GM_COMMAND with the
 * text on the most recently constructed instance, and does nothing before one exists. Reset
 * dispatches EVENT_CLOSE_GM_VIEW.
 */
using UnityEngine;

public class GmModel : EventDispatcher, Interface.Base.IModel
{
    public const string EVENT_CLOSE_GM_VIEW = "EVENT_CLOSE_GM_VIEW";//关闭GM界面
    public const string EVENT_SEND_GM_COMMAND = "EVENT_SEND_GM_COMMAND";//发送GM命令

    private static GmModel mInst;

    public void Reset()
    {
        Init(); 
        DispatchEvent(new CustomEvent(EVENT_CLOSE_GM_VIEW));
    }

    public int Id { get { return 17; } }

    public GmModel()
    {
        mInst = this;
        Init();
    }

    private void Init()
    {

    }

    public static void SendGM(string gm)
    {
        if (mInst != null) {
            mInst.DispatchEvent(new CustomEvent(EVENT_SEND_GM_COMMAND, gm));
        }
    }
}
