/*
 * Model with id 6 that only raises events: OpenView sends "eventOpenView" and OpenPacketView sends
 * EVENT_OPEN_PACKET_VIEW.
 */
using UnityEngine;

public class FuncModel : EventDispatcher, Interface.Base.IModel
{
    public const string SEND_TEST_PACKET = "SEND_TEST_PACKET";
    public const string EVENT_OPEN_PACKET_VIEW = "EVENT_OPEN_PACKET_VIEW";
    
    public FuncModel () { }
    
    public void Reset() { }

    public int Id
    {
        get { return 6; }
    }

    //打开功能开关界面
    public void OpenView()
    {
        // Uses the same string as MainModel.EVENT_OPEN_VIEW.
        DispatchEvent(new CustomEvent("eventOpenView"));
    }

    public void OpenPacketView()
    {
        DispatchEvent(new CustomEvent(EVENT_OPEN_PACKET_VIEW));
    }
}
