/*
 * Serves FuncModel. InjectModel stores the model and listens for test-packet requests.
 * InjectManager stores the manager and listens for the two open-view events; it uses the model, so
 * InjectModel must run first. FuncView and PacketSenderView are created on first open as
 * components on new UIPanel objects and reused afterwards. SendTestPacket forwards a payload and
 * command code taken from event data to the socket manager.
 */
using UnityEngine;
using Interface.Base;
using System.Collections.Generic;
public class FuncController : IController,IModelInjection,IManagerInjection,ISocketHandler
{
    private FuncModel model;
    private Manager manager;

    private FuncView funcView;
    private PacketSenderView packetSenderView;


    #region IModelInjection implementation

    public int ModelId {
        get {
            return (int)ModelType.FuncModel; 
        }
    }

    public void InjectModel (IModel modelI)
    {
        model = modelI as FuncModel;

        model.AddEventListener("SEND_TEST_PACKET", SendTestPacket);
    }

    #endregion
    #region IModelInjection implementation

    public int[] OtherModelId {
        get { return null; }
    }

    public void InjectOtherModels (List<IModel> modelsI)
    {

    }
    #endregion

    public void Dispose()
    {
    }

    void OpenPacketSenderView(IEvent obj)
    {
        // Unity's bool conversion is false for null or destroyed components, so a destroyed view
        // is created again.
        if(!packetSenderView)
        {
            UIPanel uiPanel = GameUITools.Creat<UIPanel>();
            uiPanel.name = "PacketSenderView";
            OpenPacketSenderViewResult(uiPanel.gameObject);
        }
		else
        {
			// Passing null works here because the existing view is reused and obj is never read.
			OpenPacketSenderViewResult (null);
        }
        
    }
    void OpenPacketSenderViewResult(GameObject obj = null)
    {
        if(!packetSenderView)
        {
            packetSenderView = obj.AddComponent<PacketSenderView>();
        }

        packetSenderView.Show (true);
    }


    void OpenView(IEvent obj)
    {
        if(!funcView)
        {
            UIPanel uiPanel = GameUITools.Creat<UIPanel>();
            uiPanel.name = "FuncView";
            OpenViewResult(uiPanel.gameObject);
        }
        else
        {
            OpenViewResult();
        }

    }

    void OpenViewResult(GameObject obj = null)
    {
        if(!funcView)
        {
            funcView = obj.AddComponent<FuncView>();
        }

        funcView.Show(true);
    }

    #region IManagerInjection implementation
    public void InjectManager (IManager managerI)
    {
        manager = managerI as Manager;
        // Uses the model field, which InjectModel must already have set.
        model.AddEventListener("eventOpenView",OpenView);
        model.AddEventListener("EVENT_OPEN_PACKET_VIEW",OpenPacketSenderView);

    }
    #endregion
    #region ISocketHandler implementation
    public void handleSocketMsg (int cmdCode, object proto)
    {

    }
    #endregion

    void SendTestPacket(IEvent obj)
    {
        // eventData must be a List<object> with the payload at 0 and a boxed short at 1; unboxing
        // a boxed int as short throws InvalidCastException.
        List<object> objList = (List<object>)obj.eventData;

        DebugUtil.Log ("objList[0] ="+objList [0]+" type ="+objList [0].GetType ().Name);
        DebugUtil.Log ("objList[1] ="+objList [1]+" type ="+objList [1].GetType ().Name);

        object pb = objList[0];
        short cmdCode = (short)objList[1];

        manager.socketManager.Send (cmdCode, pb);
    }
}
