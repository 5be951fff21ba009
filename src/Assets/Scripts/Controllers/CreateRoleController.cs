/*
 * Drives the character-creation screen by listening to CreateRoleModel events, loading and showing
 * CreateRoleView, and relaying random-name requests and replies through the socket manager.
 * InjectModel must run before InjectManager, because InjectManager subscribes on model and
 * registers this controller as the socket listener for Cmd10057. A request sent by GetRandName
 * returns in handleSocketMsg, which passes the nickname on to two models. The view is created on
 * first open and reused afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;
using System;
using pb;
using UnityEngine;

public class CreateRoleController : IController, IModelInjection, IManagerInjection, ISocketHandler, IDisposable
{
    public int ModelId { get { return 9; } }
    public void InjectModel(IModel modelI) {
        model = modelI as CreateRoleModel;
        model.AddEventListener(CreateRoleModel.EVENT_SHOW_RENAME, ShowRenamePanel);
        model.AddEventListener(CreateRoleModel.EVENT_GET_RANDOM_NAME, GetRandName);
        model.AddEventListener(CreateRoleModel.EVENT_DESTORY_SHOWROOM, DestoryShowroom);
    }
    /// <summary>
    /// InjectOtherModels reads the list by index, so ids 5, 11 and 16 must arrive in that order as
    /// LoginModel, SoundModel and MainRoleModel.
    /// </summary>
    public int[] OtherModelId { get { return new int[] { 5, 11, 16 }; } }
    public void InjectOtherModels(List<IModel> modelsI)
    {
        loginModel = modelsI[0] as LoginModel;
        soundModel = modelsI[1] as SoundModel;
        mMainRoleModel = modelsI[2] as MainRoleModel;
        loginModel.AddEventListener(LoginModel.EVENT_SWITCH_ACCOUNTS, OnSwitchAccounts);
    }
    private void OnSwitchAccounts(IEvent obj)
    {

    }

    public void Dispose() {

    }

    void GetRandName(IEvent e) 
    {
        // Only sends the request; the reply arrives later through handleSocketMsg.
        manager.socketManager.SendLogin(CMD_ID.Cmd10057, new cs_10057());
    }

    void DestoryShowroom(IEvent e)
    {
        // Reading ShowroomPanel runs its lazy initializer, so this check itself builds the
        // showroom and camera if they don't exist yet.
        if (createRoleView != null && createRoleView.mainPanel != null && createRoleView.mainPanel.ShowroomPanel != null)
        {
            createRoleView.mainPanel.Show(false);
        }
    }

    void ShowRenamePanel(IEvent e) 
    {
        if (e != null && e.eventData != null)
        {
            // eventData must be a bool: true opens the panel in name mode and false hides it,
            // while a null event or payload does nothing.
            if ((bool)e.eventData)
            {
                RenamePanel.Inst.panelType = RenamePanel.PANEL_TYPE_NAME;
                RenamePanel.Inst.Show(true);
            }
            else
                RenamePanel.Inst.Show(false);
        }
    }

    private void OpenView(IEvent obj)
    {
        if (!createRoleView)
        {
            // The view is loaded asynchronously only when a show is requested, and OpenViewResult
            // then gets the loaded GameObject; if the view exists, OpenViewResult runs at once
            // with null.
            if (model.viewInfo.isShow)
            {
                ViewUtils.LoadView("CreateRoleView", "CreateRoleViewAtlas", OpenViewResult, false, true);
            }
        }
        else {
            OpenViewResult(null);
        }
    }

    private void OpenViewResult(UnityEngine.GameObject obj = null)
    {
        if (!createRoleView)
        {
            // First call only: attaches CreateRoleView to the loaded object; later calls reuse the
            // stored view and ignore obj.
            createRoleView = NGUITools.AddMissingComponent<CreateRoleView>(obj);
            createRoleView.Show(true);
        }

        ViewInfo viewInfo = model.viewInfo;
        // Only the "mainPanel" view type is handled; any other value leaves the panels as they
        // are.
        switch (viewInfo.viewType)
        {
            case "mainPanel":
                if (viewInfo.isShow)
                {
                    OpenMainPanel();
                }
                else
                {
                    createRoleView.mainPanel.Show(false);
                }
                break;
        }
    }

    private void OpenMainPanel()
    {
        createRoleView.mainPanel.Show(true);
    }

    private void OnSceneReady(IEvent obj)
    {
        OpenMainPanel();
    }

    public void InjectManager(IManager managerI) {
        manager = managerI as Manager;
        model.AddEventListener("eventOpenView", OpenView);
        manager.socketManager.RegisterListener(CMD_ID.Cmd10057, this);
    }

    public void handleSocketMsg(int cmdCode, object proto)
    {
        switch (cmdCode)
        {
            case CMD_ID.Cmd10057:
                sc_10057 data = proto as sc_10057;
                // The same nickname goes to CreateRoleModel under its constant and to
                // MainRoleModel under a string event name.
                model.DispatchEvent(new CustomEvent(CreateRoleModel.EVENT_UPDATE_RANDOM_NAME, data.nick_name));
                mMainRoleModel.DispatchEvent(new CustomEvent("EVENT_RECEIVE_RANDOM_NAME", data.nick_name));
                break;
            default: break;
        }
    }

    private CreateRoleModel model;
    private Manager manager;
    private CreateRoleView createRoleView;
    private LoginModel loginModel;
    private SoundModel soundModel;
    private MainRoleModel mMainRoleModel;
    private int renameType;
}
