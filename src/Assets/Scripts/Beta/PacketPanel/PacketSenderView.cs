/*
 * Hub for the packet tools. It lazily builds the list panel, the info panel, the guide GM panel
 * and the property editor, keeps one of each for reuse and passes itself as their view so they can
 * call back. The detail panel is the exception and is cloned anew on every call. SendTestPacket is
 * the outbound path, handing a message and its code to the injected FuncModel as a
 * SEND_TEST_PACKET event.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ProtoBuf;
using System.Reflection;
using Interface.Base;

public class PacketSenderView : PopContainer
{
    private FuncModel model;

    public PacketListPanel packetListPanel;
    private PacketInfoPanel packetInfoPanel;
    private PacketInfoPanel detailPacketInfoPanel;
    private GuideGmPanel guideGmPanel;
    private PacketDefineProperty packetDefineProperty;

    public override void Start()
    {
        base.Start();
    }

    protected override void ToShow()
    {
        base.ToShow();
        // The list panel opens on every show of this view.
        ShowListPanel();
    }

    public void ShowListPanel()
    {
        if (!packetListPanel)
        {
            var uiPanel = GameUITools.Creat<UIPanel>();
            uiPanel.name = "PacketListPanel";
            OpenPacketListPanelResult(uiPanel.gameObject);
        }
        else
        {
            OpenPacketListPanelResult();
        }
    }

    private void OpenPacketListPanelResult(GameObject obj = null)
    {
        if (!packetListPanel)
        {
            // The first call takes the panel from the shared commonView and moves it to the
            // message layer; later calls only reopen it.
            packetListPanel = SystemController.commonView.Find<PacketListPanel>("packetListPanel");
            packetListPanel.parent = GameUITools.message.gameObject;
            packetListPanel.view = this;
        }
        packetListPanel.Open();
    }
    
    public void ShowInfoPanel(List<object> pb)
    {
        if (!packetInfoPanel)
        {
            OpenPacketInfoPanelResult(null, pb);
        }
        else
        {
            OpenPacketInfoPanelResult(null, pb);
        }
    }

    private void OpenPacketInfoPanelResult(UnityEngine.GameObject obj = null, List<object> pb = null)
    {
        if (!packetInfoPanel)
        {
            // The packetInfoPanel template is cloned once under the message layer and then reused;
            // it opens without a callback.
            GameObject go = SystemController.commonView.Find("packetInfoPanel");
            packetInfoPanel = GameUITools.AddNewChild(GameUITools.message.gameObject, go).AddComponent<PacketInfoPanel>();
            packetInfoPanel.parent = GameUITools.message.gameObject;
            packetInfoPanel.view = this;
        }
        packetInfoPanel.Open(pb, null);
    }

    public void ShowDetailInfoPanel(List<object> pb, Action<object> callback = null)
    {
        OpenDetailPacketInfoPanelResult(null, pb, callback);
    }

    private void OpenDetailPacketInfoPanelResult(UnityEngine.GameObject obj = null, List<object> pb = null, Action<object> callback = null)
    {
        // Unlike the info panel, this clones the template on every call and keeps only the newest
        // clone in the field. The send button is hidden after Open.
        GameObject go = SystemController.commonView.Find("packetInfoPanel");
        detailPacketInfoPanel = GameUITools.AddNewChild(GameUITools.message.gameObject, go).AddComponent<PacketInfoPanel>();
        detailPacketInfoPanel.parent = GameUITools.message.gameObject;
        detailPacketInfoPanel.name = "DetailPacketInfoPanel";
        detailPacketInfoPanel.view = this;
        detailPacketInfoPanel.Open(pb, callback);
        detailPacketInfoPanel.HideSendButton();
    }

    public void ShowGuideGmPanel()
    {
        if (!guideGmPanel)
        {
            var uiPanel = GameUITools.Creat<UIPanel>();
            uiPanel.name = "GuideGmPanel";
            OpenGuideGmPanelResult(uiPanel.gameObject);
        }
        else
        {
            OpenGuideGmPanelResult();
        }
    }

    private void OpenGuideGmPanelResult(UnityEngine.GameObject obj = null)
    {
        if (!guideGmPanel)
        {
            // obj is non-null only on the first call, which is also the only call that reaches
            // this branch.
            guideGmPanel = obj.AddComponent<GuideGmPanel>();
            guideGmPanel.view = this;
        }
        guideGmPanel.Open();
    }

    public void ShowPacketDefineProperty(PropertyInfo property, object instance)
    {
        if (!packetDefineProperty)
        {
            var uiPanel = GameUITools.Creat<UIPanel>();
            uiPanel.name = "PacketDefineProperty";
            OpenPacketDefinePropertyResult(uiPanel.gameObject, property, instance);
        }
        else
        {
            OpenPacketDefinePropertyResult(null, property, instance);
        }
    }

    private void OpenPacketDefinePropertyResult(GameObject obj = null, PropertyInfo property = null, object instance = null)
    {
        if (!packetDefineProperty)
        {
            packetDefineProperty = obj.AddComponent<PacketDefineProperty>();
            packetDefineProperty.view = this;
        }
        // Each call reloads the editor with the given property and instance.
        packetDefineProperty.DoShow(property, instance);
    }

    public void CloseAll()
    {
        // Only the info and list panels are hidden; the detail, guide and property panels stay as
        // they are.
        if (packetInfoPanel)
        {
            packetInfoPanel.Show(false);
        }
        if (packetListPanel)
        {
            packetListPanel.Show(false);
        }
    }

    public void SendTestPacket(object pbData, short pbCode)
    {
        // Slot 0 carries the message and slot 1 its short code.
        List<object> dataList = new List<object>();
        dataList.Add(pbData);
        dataList.Add(pbCode);
        CustomEvent e = new CustomEvent("SEND_TEST_PACKET", dataList);
        // Needs model, which InjectOtherModels sets.
        model.DispatchEvent(e);
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // The list holds one model, for the single id 6 that OtherModelId requests.
        model = modelsI[0] as FuncModel;
    }

    public override int[] OtherModelId
    {
        get
        {
            return new int[] { 6 };
        }
    }
}
