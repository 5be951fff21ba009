/*
 * Drives automatic reconnection from login-state and auto-connect events, sharing autoReconnect
 * and breakReason with the reconnect panels through ReconnectModel. A logout with autoReconnect
 * set starts Reconnect, which shows ConnectView, tries once at once and then every Interval
 * seconds on a repeating timer; each try stores a post-login action in LoginModel and calls Login.
 * While logged in it ticks to notice a dropped socket, and a server shutdown notice turns auto
 * reconnect off and offers exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;
using pb;

public class ReconnectController : IController, IModelInjection, IManagerInjection, ITick, ISocketHandler, IDisposable
{
	private const float Interval = 3f;
	private bool viewLoaded = false;
	private float ReconnectTotTime = 0f;
	private int timerHandle = 0;
	private int times = 0;
	private const int ConnectTimeLimit = 4;

	private ReconnectModel model;
	private LoginModel loginModel;
	private CreateRoleModel createRoleModel;
	private Manager manager;
	private ReconnectPanel mainPanel;

	public int ModelId
	{
		get
		{
			return (int)ModelName.Reconnect;
		}
	}

	public void InjectModel(IModel modelI)
	{
		model = modelI as ReconnectModel;
		model.AddEventListener("AUTO_CONNECT_STATE_CHANGE",OnAutoConnectStateChange);
	}

	public int[] OtherModelId
	{
		get
		{
			return new int[]{
				(int)ModelName.Login,
				(int)ModelName.CreateRole
			};
		}
	}

	public void InjectOtherModels(List<IModel> modelsI)
	{
		loginModel = modelsI[0] as LoginModel;
		createRoleModel = modelsI[1] as CreateRoleModel;

		loginModel.AddEventListener("eventLoginState", OnLoginStateChange);
	}

	public void InjectManager(IManager managerI)
	{
		manager = managerI as Manager;
		manager.socketManager.RegisterListener((int)SCPacketId.SCPacketShutdownNotice, this);
	}

	public void handleSocketMsg(int cmdCode, object proto)
	{
		switch (cmdCode) {
		case (int)SCPacketId.SCPacketShutdownNotice:{
			sc_10006 data = proto as sc_10006;
			// Cleared before the socket closes so any following login-state change takes the
			// cancel branch rather than reconnecting.
			model.breakReason = data.reason;
			model.autoReconnect = false;
			AlertContainer.ShowAlert(NetBreakReason.GetReasonTip(model.breakReason),ExitController.OnConfirm,null,false,"退出","返回",0);
			manager.socketManager.Close();
			break;}
		default:
			break;
		}
	}
	
	public void Dispose()
	{
	}

	void OnLoginStateChange(IEvent e)
	{
		if (loginModel.isAccountsLogin) {
			// Ticks only while logged in, since Update acts only in that state.
			manager.tickManager.AddTick(this);
			manager.socketManager.showMsg = true;
			CancelReconnet();
		} else {
			manager.tickManager.RemoveTick(this);
			manager.socketManager.showMsg = false;
			if (model.autoReconnect) {
				Reconnect();
			} else {
				CancelReconnet();
			}
		}
	}

	private void CancelReconnet() {
		TimerUtils.ins.DelTask(timerHandle);
		if (ConnectView.instance != null)
			ConnectView.instance.Show(false);
	}

	void OnAutoConnectStateChange (IEvent e)
	{
		if (!loginModel.isAccountsLogin) {
			if (model.autoReconnect)
				Reconnect();
			else
				CancelReconnet();
		}
	}

	private void Reconnect ()
	{
		times = 0;
		// Deleting the old task first keeps a single repeating timer alive, and times restarts so
		// each Reconnect gets a fresh set of tries.
		TimerUtils.ins.DelTask(timerHandle);
		ConnectView.instance.Show(true);
		timerHandle = TimerUtils.ins.AddTask(Interval,TryOnceReconnect,int.MaxValue);
		loginModel.loginReconnect = true;
		TryOnceReconnect();
	}

	private void ShowReconnectAlert() {
		if (!loginModel.isAccountsLogin)
			AlertContainer.ShowAlert("网络已断开，是否尝试重新连接",delegate{
				// Rechecks the connection on confirm, since it may have come back while the alert
				// was open.
				if (!manager.socketManager.Connected() || !loginModel.isAccountsLogin)
					Reconnect();
			},null,false,"确定","返回",0);
	}

	private void TryOnceReconnect ()
	{
		if (!model.autoReconnect)
			return;

		// A try during a pending connect returns before times++, so it is not counted.
		if (manager.socketManager.IsConnecting)
			return;

		times++;
		// With the immediate try plus timer ticks 3 s apart, tries 1 to 4 run and the fifth, about
		// 12 s after Reconnect, stops the timer and shows the retry alert.
		if (times > ConnectTimeLimit) {
			CancelReconnet();
			ShowReconnectAlert();
		} else {
			DebugUtil.Log("dev do TryOnceReconnect: ");
			// Stored for LoginModel to run later; it logs in the role matching currUserID, else
			// the first role, does nothing with no roles, and opens the enter panel when auto role
			// login is off.
			loginModel.LoginAction = delegate {
				model.DispatchEvent(new CustomEvent("ON _RECONNECT"));
				
				if (loginModel.IsAutoLoginRole) {
					foreach (pb.role_info tmp in loginModel.Roles) {
						if (tmp.user_id == loginModel.currUserID) {
							loginModel.LoginRole(tmp.user_id);
							return;
						}
					}
					if (loginModel.Roles.Count > 0) {
						loginModel.LoginRole(loginModel.Roles[0].user_id);
					}
				} else {
					createRoleModel.DispatchEvent(new CustomEvent(CreateRoleModel.EVENT_DESTORY_SHOWROOM));
					loginModel.OpenEnterPanel(true);
				}
			};

			System.Action loginAction = delegate {
				loginModel.Login ();
			};
			loginAction();
		}
	}

	public void Update (int count, float deltaTime)
	{
		if (loginModel.isAccountsLogin) {
			// Clearing both flags marks the session as logged out once the socket is found closed.
			if (!manager.socketManager.Connected()) {
				loginModel.isLogin = false;
				loginModel.isAccountsLogin = false;
			}
		}
	}
}
