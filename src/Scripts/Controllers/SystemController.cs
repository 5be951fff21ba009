/*
 * Acts as the game-wide system controller: it takes its own model plus login, scene, announcement,
 * battle and guide models, then wires manager services, socket commands and model events once the
 * manager is injected. InjectManager is the entry point that starts everything: it registers
 * listeners, queues template-dependent setup through manager.DelaySetup, and waits for the
 * resource manager's ready event before removing the update view and adding the effect camera. A
 * role-login event triggers a system-info request, and the reply updates the time zone, permission
 * and server clock on SystemModel. Each render tick checks the heartbeat interval and replays the
 * click effect on UI clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;
using Json;
using Json.Dev;
using Interface.Base;
using LogHandlerModule;
using pb;

public class SystemController : IController, IModelInjection, IManagerInjection, ISocketHandler,IRenderTick {

	public const string LogUrl = "http://log.game.example:12002/log_event_pre?";
	/// <summary>
	/// Own model, filled by InjectModel; the other model fields below come from InjectOtherModels
	/// and must be set before InjectManager runs, which subscribes to them.
	/// </summary>
	SystemModel model;
	LoginModel loginModel;
	SceneModel sceneModel;
	AnnouncementModel announcementModel;
	BattleModel battleModel;
	GuideModel guideModel;
	/// <summary>
	/// Time.realtimeSinceStartup of the last heartbeat sent while in game; BREATH_GAP is the
	/// minimum number of seconds between heartbeats.
	/// </summary>
	float lastBreathTime = 0f;
	const float BREATH_GAP = 15f;
	/// <summary>
	/// Static so the static helpers and the closures queued with timers and loaders can reach the
	/// manager.
	/// </summary>
	static Manager manager;
	public static PopContainer commonView;
	private int initTimeZoneOffsetHour = 0;
	private int gmPermission = 0;
	public SystemController()
	{
		List<int> types = new List<int>();
		types.Add(1001);
		types.Add(1002);
		types.Add(1003);
		types.Add(1004);
		types.Add(1005);
		types.Add(1006);
		types.Add(1007);
		RecordInfo(types);
	}
	private static string did = "";
	/// <summary>
	/// Reads the device identifier on first access and caches it; while the cached value is empty
	/// it is read again on each access.
	/// </summary>
	public static string Did{
		get{
			if(did == "") did = SystemInfo.deviceUniqueIdentifier??"";
			return did;
		}
	}
	
	#region IModelInjection implementation
	
	public int ModelId {
		get {
			return 1;
		}
	}
	
	public void InjectModel (IModel modelI)
	{
		model = modelI as SystemModel;
	}
	
	#endregion
	/// <summary>
	/// InjectOtherModels reads the list by position, so this id order and the casts there must stay
	/// aligned; a mismatch leaves a field null because "as" yields null rather than throwing.
	/// </summary>
	public int[] OtherModelId {
		get {
			return new int[]{5, 14, 3, 20, 2};
		}
	}
	
	public void InjectOtherModels (List<IModel> modelsI)
	{
		loginModel = modelsI[0] as LoginModel;
		sceneModel = modelsI[1] as SceneModel;
		announcementModel = modelsI[2] as AnnouncementModel;
		battleModel = modelsI [3] as BattleModel;
		guideModel = modelsI [4] as GuideModel;
	}
	void OnSceneStageChange(IEvent obj)
	{
	}
	/// <summary>
	/// Removes the same listeners InjectManager adds; null checks allow Dispose to run before
	/// injection has completed.
	/// </summary>
	public void Dispose()
	{
		if(loginModel!=null)
		{
			loginModel.RemoveEventListener(LoginModel.EVENT_ROLELOGIN_STATE, RequestSystemInfo);
		}		
		if(model!=null)
		{
			model.RemoveEventListener(SystemModel.EVENT_REQUEST_SERVER_TIME, RequestServerTime);
			model.RemoveEventListener(SystemModel.EVENT_REQUEST_OPEN_SERVER_TIME, RequestOpenServerTime);
		}
		
		if(sceneModel!=null)
			sceneModel.RemoveEventListener("SceneStateChange", OnSceneStageChange);
	}
	
	void RequestServerTime(IEvent obj)
	{
		Breath();
	}
	#region IManagerInjection implementation
	/// <summary>
	/// Order matters: the injected models are used right away to add listeners, and the static
	/// utilities receive the manager before LoadCommon queues the template setup.
	/// </summary>
	public void InjectManager (IManager managerI)
	{
		manager = managerI as Manager;
		IconUtils.manager = manager;
		TimerUtils.manager = manager;
		LoadingView.resourceManager = manager.resourceManager;
		loginModel.AddEventListener(LoginModel.EVENT_ROLELOGIN_STATE, RequestSystemInfo);
		model.AddEventListener(SystemModel.EVENT_REQUEST_SERVER_TIME, RequestServerTime);
		model.AddEventListener(SystemModel.EVENT_REQUEST_OPEN_SERVER_TIME, RequestOpenServerTime);
		sceneModel.AddEventListener("SceneStateChange", OnSceneStageChange);
		manager.socketManager.RegisterListener((int)SocketCmd.CS_SYSTEM_INFO, this);
		manager.socketManager.RegisterListener((int)SocketCmd.ERROR_PROTO, this);
		manager.socketManager.RegisterListener((int)SocketCmd.GS_PULSE_TIME, this);
		CameraHelper cameraHelper = CameraHelper.inst;
		manager.tickManager.AddRenderTick(Singleton<InputUtil>.inst);
		manager.tickManager.AddRenderTick(this);
		LoadCommon();
		// OnManagerReady removes this listener itself, so the ready work runs at most once.
		manager.resourceManager.AddEventListener ("EventReadyChange", OnManagerReady);

		LogHandler.SetManager(manager);	//给日志系统设置manager
		LogHandler.Start(); // 启动日志系统
	}
	
	/// <summary>
	/// 模板加载完成后进行的初始化
	/// </summary>
	void TemplateSetupCallback()
	{
		// Real-time values are set up inside the preload callback, so they are only available
		// after preloading finishes.
		manager.resourceManager.PreLoad(()=>{
			List<RealTimeValueTemplate> realTimeValueTemplates = manager.templateManager.GetTemplateList<RealTimeValueTemplate>();
			List<string[]> valueList = realTimeValueTemplates.ConvertAll(template => new[]{template.key,template.value,template.type});
			RealTimeValue.inst.Setup(valueList);
		});
		battleModel.ParseSkillDisplay();	// 技能表现加载
		sceneModel.DispatchEvent(new CustomEvent("CalstleCameraInit"));
		announcementModel.templateManager = manager.templateManager ;
		announcementModel.announceTemp = manager.templateManager.GetTemplateMap<AnnouncementTemplate>();
		GuideConditionController.UpdateGuideList();
		guideModel.InitGuidePanelLayerDic();
	}
	
	
	void RequestBreath()
	{
	}
	void RequestOpenServerTime (IEvent obj)
	{
	}

	void OnManagerReady(IEvent obj)
	{
		// Unsubscribe first so a later ready-state change cannot repeat the cleanup or add a
		// second effect camera.
		manager.resourceManager.RemoveEventListener ("EventReadyChange", OnManagerReady);
		TryUnloadUpdateRes();
		LoadClickEffect();
	}

	void TryUnloadUpdateRes()
	{
		// uhandle is captured by the closure; by the time the callback runs it holds the id
		// returned by AddTask, letting the task cancel itself once UpdateView has been found and
		// destroyed.
		int uhandle = 0;
		uhandle = TimerUtils.ins.AddTask (1f, ()=>{
			Object updateViewGo = GameObject.Find("UI Root/ui/UpdateView");
			if(updateViewGo != null)
			{
				GameObject.Destroy(updateViewGo);
				TimerUtils.ins.DelTask(uhandle);
			}
		}, 10);
	}
	
	void LoadCommon()
	{
		DebugUtil.Log ("dev [Login] systemController LoadCommon : start");
		manager.DelaySetup(TemplateSetupCallback, Manager.Ignore.None);
	}
	/// <summary>
	/// Both views load independently; backAction runs only after LoadingView has loaded and
	/// LoadingView.ins has been assigned, not after CommonView.
	/// </summary>
	public static void LoadNeedView (System.Action backAction )
	{
		//加载公共页面
		ViewUtils.LoadView("CommonView","CommonViewAtlas", LoadCommonResult,false,false);
		//加载屏幕蒙版
		ViewUtils.LoadView("LoadingView","LoadingViewAtlas|LoginViewAtlas", ( go)=>{LoadLoadingViewResult(go); backAction ();},false,false);
	}
	
	void LoadCharactor()
	{
		int[] charactors = {31101,31104,31106};
		for(int i=0;i<charactors.Length;i++)
		{
			manager.resourceManager.GetCharactor (charactors[i],(GameObject obj)=>{
				obj.SetActive(false);
			});
		}
	}
	void LoadFontViewResult(GameObject obj)
	{
		ViewUtils.commonFont = GameUITools.FindChild<UILabel>(obj,"fontLabel").trueTypeFont;	
	}
	static void LoadCommonResult(GameObject obj)
	{
		commonView = NGUITools.AddMissingComponent<PopContainer>(obj);
		commonView.Show(true);
	}
	/// <summary>
	/// Sets LoadingView.ins, which ShowLoadingView needs before it can do anything.
	/// </summary>
	static void LoadLoadingViewResult(GameObject obj = null)
	{
		LoadingView view = NGUITools.AddMissingComponent<LoadingView>(obj);
		view.parent = GameUITools.message.gameObject;
		view.Show(true);
		LoadingView.ins = view;
	}
	
	/// <summary>
	/// Requests the system info.
	/// 请求系统信息
	/// </summary>
	private void RequestSystemInfo (IEvent obj)
	{
		cs_10004 systemInfo = new cs_10004();
		manager.socketManager.Send((int)SocketCmd.CS_SYSTEM_INFO, systemInfo);

		// The system-info request and the open-server-time request are both triggered by the same
		// role-login event.
		model.RequestOpenServerTime();
	}
	#endregion
	#region ISocketHandle implementation

	/// <summary>
	/// Only the system-info reply is handled here; other registered commands fall through the
	/// switch and are ignored.
	/// </summary>
	public void handleSocketMsg (int cmdCode, object proto)
	{
		switch(cmdCode)
		{
		case (int)SocketCmd.CS_SYSTEM_INFO:
			sc_10004 systemInfo = (sc_10004)proto;
			initTimeZoneOffsetHour = systemInfo.time_zone;
			gmPermission = systemInfo.permission;
			model.UpdateServerInfo(initTimeZoneOffsetHour,gmPermission);
			// server_now is scaled by 1000 before it is passed to SyncTime.
			model.SyncTime(systemInfo.server_now*1000);
			break;
		}
	}
	#endregion

	private EffectPlayInfo clickEffect;
	/// <summary>
	/// The heartbeat check runs every frame; the click effect is restarted by setting Stop and then
	/// Play so that a new click replays it even while it is still playing.
	/// </summary>
	void ITick.Update (int count, float deltaTime)
	{
		CheckBreath ();
		if(Input.GetMouseButtonUp(0))
		{
			if(Singleton<InputUtil>.inst.IsHitUI())
			{
				if(clickEffect != null)
				{
					Vector3 pos = Input.mousePosition;
					pos = GameUITools.camera.ScreenToWorldPoint(pos);
					clickEffect.transform.position = pos;
					clickEffect.state = EffectPlayInfo.EffectPlayState.Stop;
					clickEffect.state = EffectPlayInfo.EffectPlayState.Play;
				}
			}
		}
	}
	/// <summary>
	/// Checks the breath.
	/// 检测心跳
	/// </summary>
	void CheckBreath()
	{
		// realtimeSinceStartup ignores timeScale, so pausing does not delay heartbeats; for
		// example, with lastBreathTime 100 a heartbeat is due once the clock reaches 115.
		if(Time.realtimeSinceStartup - lastBreathTime >= BREATH_GAP)
		{
			Breath();
		}
	}
	/// <summary>
	/// Breath this instance.
	/// 心跳
	/// </summary>
	void Breath ()
	{
		// lastBreathTime only advances while in game, so outside the game the check passes every
		// frame once the gap has elapsed.
		if(manager.socketManager.gameState == GameState.InGame)
		{
			lastBreathTime = Time.realtimeSinceStartup;
			RequestBreath();
		}
	}

	void IsHitUI(bool click)
	{
		if(GameUITools.camera == null)
		{
			return;
		}
		Ray ray = GameUITools.camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Raycasts only against layer 8, at a distance of up to 100 units from the UI camera.
		int layerMask = 1<<8;
		if(Physics.Raycast(ray,out hit,100,layerMask))
		{
			GameObject go = hit.transform.gameObject;
			if(clickEffect != null)
			{
				Vector3 pos = Input.mousePosition;
				pos = GameUITools.camera.ScreenToWorldPoint(pos);
				clickEffect.transform.position = pos;
				clickEffect.state = EffectPlayInfo.EffectPlayState.Stop;
				clickEffect.state = EffectPlayInfo.EffectPlayState.Play;
			}
		}
	}

	void LoadClickEffect()
	{
		Camera child = GameUITools.AddNewChild<Camera>(GameUITools.uiRoot.gameObject, GameUITools.camera.gameObject);
		child.name = "effectCamera";
		// This camera renders only layer 11.
		child.cullingMask = 1<<11;
	}
	
	void SetModelLayerRecursively(GameObject go, int layer)
	{
		// Passing true also includes inactive children, and the result contains the root itself.
		Transform[] children = go.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in children)
		{
			child.gameObject.layer = layer;
		}
	}
	
	public static void RecordInfo(List<int> events)
	{
	}
	
	private static string GetNM()
	{
		try
		{
			// Any exception thrown while reading the device info is swallowed and an empty string
			// is returned instead.
			return LoginModel.deviceInfo.nm;
		}
		catch
		{
		}
		finally
		{
		}
		return "";
	}

	public static void RecordDevInfo(int eveId)
	{
	}
	
	static IEnumerator<WWW> SendLog(string url)
	{
		yield return new WWW(url);
	}

	/// <summary>
	/// Converts to base 62 by repeatedly prepending the digit for a % 62; for example, 62 gives
	/// remainders 0 then 1, producing "10". An input of 0 returns "0", and a negative input skips
	/// the loop and returns an empty string.
	/// </summary>
	public static string ConvertTo62(long a)
	{
		string _result = "";
		if(a == 0)
		{
			return "0";
		}
		while(a > 0)
		{
			long _remain = a % 62;
			_result = ConvertTo62Char(_remain)+_result;
			a = a/62;
		}
		return _result;
	}
	/// <summary>
	/// Maps 0–9 to digits, 10–35 to 'a'–'z' (87+10 is 'a') and 36–61 to 'A'–'Z' (29+36 is 'A');
	/// values outside 0–61 return an empty string.
	/// </summary>
	public static string ConvertTo62Char(long remain)
	{
		if(remain <10)
		{
			return remain+"";
		}else	if(remain >= 10 && remain <36)
		{
			return ((char)(87+remain))+"";
		}else	if(remain >= 36 && remain <62)
		{
			return ((char)(29+remain))+"";
		}
		return "";
	}
}
