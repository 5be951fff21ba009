/*
 * Opens and closes the system setting panel in answer to events on its model, and turns two server
 * replies into model state or on-screen messages. OnInit subscribes to the open and close events
 * and passes handlers for sc_13013 and sc_12400 to RegistSocketHandler. Dispose removes both model
 * listeners before calling the base Dispose. InjectModel has to run before OnInit, because OnInit
 * and Dispose use m_model without a null check. The view component is created on the first
 * successful load and reused for every later open and close.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemSettingController : BaseSocketHandler,Interface.Base.IController
{
    private SystemSettingModel m_model;
    private SystemSettingView systemSettingView;

    #region Interface implementations

    public int ModelId
    {
        get { return (int)ModelID.SystemSetting; }
    }

    public int[] OtherModelId
    {
        get {
            return new int[] { };
        }
    }

    public void InjectModel(Interface.Base.IModel modelI)
    {
        // The as cast gives null for any model that is not a SystemSettingModel.
        this.m_model = modelI as SystemSettingModel;
    }

    public void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
    }

    #endregion

    public override void Dispose()
    {
        this.m_model.RemoveEventListener("EVENT_OPEN_SYSTEM_SETTING_VIEW", OnOpenView);
        this.m_model.RemoveEventListener("EVENT_CLOSE_SYSTEM_SETTING_VIEW", OnCloseView);
        base.Dispose();
    }

    public override void OnInit()
    {
        this.m_model.AddEventListener("EVENT_OPEN_SYSTEM_SETTING_VIEW", OnOpenView);
        this.m_model.AddEventListener("EVENT_CLOSE_SYSTEM_SETTING_VIEW", OnCloseView);

        this.RegistSocketHandler<pb.sc_13013>(sc =>
        {
            handleSocket13013(sc);
        });

        this.RegistSocketHandler<pb.sc_12400>(sc =>
        {
            handleSocket12400(sc);
        });
    }

    #region servers

    private void OnOpenView(Interface.Base.IEvent e)
    {
        // Nothing is loaded unless IsSystemOpenedWithTip reports the SystemSetting entry as open.
        // OpenViewResult is the callback for the load.
        if (!SystemOpenModule.SystemOpenModel.IsSystemOpenedWithTip(SystemOpenModule.SystemOpenID.SystemSetting)) return;
        ViewUtils.LoadView("SystemSettingView", "SystemSettingViewAtlas", OpenViewResult, false, true);
    }

    private void OpenViewResult(GameObject obj = null)
    {
        
        if (m_model == null)
        {
                
            return;
        }
        // Only the first load attaches the component. Later opens reuse the cached
        // systemSettingView and ignore obj.
        if (systemSettingView == null)
        {
            systemSettingView = obj.AddMissingComponent<SystemSettingView>();
        }
        systemSettingView.Show(true);
    }

    private void OnCloseView(Interface.Base.IEvent e)
    {
        
        if (systemSettingView!=null)
        {
            systemSettingView.Show(false);
        }
    }

    #endregion

    #region socket handler

    private void handleSocket13013(pb.sc_13013 sc)
    {
        // Only an is_refuse of 1 means reject. Any other value, including 0, stores false in
        // initRejectCup.
        bool isReject = sc.is_refuse == 1 ? true : false;
        m_model.initRejectCup = isReject;
    }

    private void handleSocket12400(pb.sc_12400 sc)
    {
        // Maps the server's redeem result code to a message. USED1 and USED2 share one message,
        // and any code not listed falls to the default message.
        switch (sc.ret)
        {
            case pb.sc_12400.ERROR_CODE.SUCCESS:
                GameUITools.ShowMsg("兑换成功");
                break;
            case pb.sc_12400.ERROR_CODE.EMPTY:
                GameUITools.ShowMsg("请输入序列号");
                break;
            case pb.sc_12400.ERROR_CODE.CD:
                GameUITools.ShowMsg("兑换频繁，请一会再试");
                break;
            case pb.sc_12400.ERROR_CODE.USEDAYERROR:
                GameUITools.ShowMsg("序列号不在使用日期范围内");
                break;
            case pb.sc_12400.ERROR_CODE.USED1:
            case pb.sc_12400.ERROR_CODE.USED2:
                GameUITools.ShowMsg("你已兑换过该礼包");
                break;
            default:
                GameUITools.ShowMsg("序列号无效");
                break;
        }
    }

    #endregion
}
