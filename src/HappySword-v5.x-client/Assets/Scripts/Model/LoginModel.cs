/*
 * Holds the client's login state: the selected server, the role list, login flags and a short list
 * of recently used accounts saved in Unity PlayerPrefs. Login builds a cs_10001 request from
 * serverInfo, records the account in the saved list and hands the request out through an
 * EVENT_REQUIRED_LOGIN event instead of sending it. Role login, deletion and creation send their
 * messages straight through manager.socketManager, so manager must be assigned before those calls.
 * Changes to roles, login flags and focus are reported as CustomEvent dispatches, and the
 * constructor publishes the instance through the static Inst.
 */
using System;
using System.Collections.Generic;
using Kernel;
using pb;
using System.Text;
using System.Text.RegularExpressions;
using Interface.Base;
using SDK_SPACE;
using Interface.Request;

public class LoginModel : EventDispatcher,IModel {

    /// <summary>
    /// Read by Login only in the SDK branch, where it becomes proto.time.
    /// </summary>
    public static int sdkTime = 0;				// 如果是xypt 将直接使用这个时间，不再传回给游戏的

    public  static String EVENT_REQUIRED_LOGIN =			"EVENT_REQUIRED_LOGIN";				// 登陆游戏
    public  static String EVENT_REQUIRED_SPECAIL_LOGIN =	"EVENT_REQUIRED_SPECAIL_LOGIN";		// 特殊登陆
    public  static String EVENT_ADD_ACCOUNT =				"EVENT_ADD_ACCOUNT";				// 添加角色
    public  static String EVENT_OPEN_CREATE_ROLE_SCENE =	"EVENT_OPEN_CREATE_ROLE_SCENE";		// 进入创建角色界面
    public  static String EVENT_UPDATE_ROLE_LIST =			"EVENT_UPDATE_ROLE_LIST";			// 更新角色列表
    public static String EVENT_ROLELOGIN_STATE =			"eventRoleLoginState";				// 角色登陆状态
    public const   String EVENT_LOGIN_STATE =				"eventLoginState";					// 账号登陆状态
    public static String EVENT_SWITCH_ACCOUNTS =			"EVENT_SWITCH_ACCOUNTS";			// 切换账号
    public static string EVENT_RECEIVE_PREFERENCE =			"EVENT_RECEIVE_PREFERENCE";			// 26011 收到login偏好
	public static string FOCUS_CHANGE = "FOCUS_CHANGE";											// 游戏窗口焦点改变
	

    public const int MAX_ROLE_NUM	= 6;	// 一个账号可以创建的最多角色数量

    public Manager manager	;
    private static LoginModel inst;
    public static LoginModel Inst
    {
        get { return inst; }
    }
    /// <summary>
    /// True only while isLogin holds and fewer than 20 seconds have passed since the stored
    /// timestamp; because the timestamp is truncated to whole seconds, a login at Time.time 100.7
    /// stores 100, so at 119.9 the difference is 19.9 and this is still true.
    /// </summary>
    public bool JustLogin
    {
        get { return UnityEngine.Time.time - roleLoginTimestamp < 20 && isLogin; } 
    }

    private List<role_info> roles;
    public List<role_info> Roles
    {
        get { return roles; }
        // Copies into the existing list instead of replacing it, so anyone holding the list from
        // the getter sees the new contents; a null value throws at AddRange before any event is
        // sent.
        set
        {
            roles.Clear();
            roles.AddRange(value);
            DispatchEvent(new CustomEvent(EVENT_UPDATE_ROLE_LIST));
        }
    }

    /// <summary>
    /// Cache for idsServerInfoList; SaveIdsServerInfo filters it in step with what it writes to
    /// PlayerPrefs.
    /// </summary>
    private List<ServerInfo> _idsServerInfoList;

	public string currServerId = "1";
	public string currZone	   = "";
    public long currUserID = 0;
    public MD5Type Md5Type = MD5Type.Normal;
    public const int LOGIN_BGM = 702014;								// 跳转场景需要播放的BGM

    public Action loginAction		;
	/// <summary>
	/// A non-null action is never replaced by another non-null one; that attempt is only logged.
	/// Assigning null, or calling ResetLoginAction, clears it so a new action can be set.
	/// </summary>
	public Action LoginAction {
		get{
			return loginAction;
		}
		set{
			if (loginAction != null && value != null) {
				DebugUtil.Log("LoginAction 试图被覆盖");
			} else {
				loginAction = value;
			}
		}
	}
	public void ResetLoginAction()
	{
		loginAction = null;
	}
	
 	public cs_10001	loginInfoCs;							// 登陆的Socket信息
 	public cs_10001	lastLoginInfoCs;

    private static device_info  _deviceInfo;
	
    /// <summary>
    /// Whole seconds of Time.time, written only when isLogin turns true and read by JustLogin.
    /// </summary>
    private int roleLoginTimestamp = 0;

    private bool	mIsLogin		;
	private bool    mIsAccountsLogin;
	
	public bool		IsSDKLogin		;							// SDK快速通道登陆
	public bool		IsLoginServer	;							// 是否已经与服务器建立连接

	/// <summary>
	/// Repeated assignments of the same value return early, so EVENT_ROLELOGIN_STATE fires only on
	/// a real change and the timestamp moves only on the false-to-true transition.
	/// </summary>
	public bool isLogin{
		set {
			if(mIsLogin == value){return;}
			mIsLogin = value;
			if(value)	roleLoginTimestamp = (int)UnityEngine.Time.time;
			DispatchEvent(new CustomEvent(EVENT_ROLELOGIN_STATE));
		}
		get { return mIsLogin; }
	}
	
	/// <summary>
	/// Same change-only rule as isLogin, dispatching EVENT_LOGIN_STATE.
	/// </summary>
	public bool isAccountsLogin{
		set { 
            if (mIsAccountsLogin == value) { return; }
            mIsAccountsLogin = value;
            DispatchEvent(new CustomEvent(EVENT_LOGIN_STATE));
		}
		get { return mIsAccountsLogin; }
	}
	
    /// <summary>
    /// Parses lazily and parses again whenever the cache is null or empty, so with nothing saved
    /// every read goes back to PlayerPrefs. Entries are separated by divide1 and fields by divide2
    /// in the order account, server id, zone, platform id. An entry with fewer than four fields or
    /// an empty account is skipped, and any extra fields are ignored.
    /// </summary>
    public List<ServerInfo> idsServerInfoList
    {
        get
        {
            if (_idsServerInfoList == null || _idsServerInfoList.Count == 0)
            {                
                _idsServerInfoList = new List<ServerInfo>();
                if (UnityEngine.PlayerPrefs.HasKey(PLAYER_PREFS_LOGIN_ACCOUNT_IDS))
                {
                    string idsStr = UnityEngine.PlayerPrefs.GetString(PLAYER_PREFS_LOGIN_ACCOUNT_IDS);
                    if (!string.IsNullOrEmpty(idsStr))
                    {
                        // Regex.Split treats the separator as a pattern; the separators contain no
                        // regex metacharacters, so they match literally.
                        string[] ids = Regex.Split(idsStr, divide1);
                        foreach (string idsStr2 in ids)
                        {
                            if (!string.IsNullOrEmpty(idsStr2))
                            {
                                string[] ids2 = Regex.Split(idsStr2, divide2);
                                ServerInfo info = new ServerInfo();
                                if (ids2.Length >= 4 && !string.IsNullOrEmpty (ids2 [0])) {
                                    info.account_name = ids2 [0];
                                    info.server_id = ids2 [1];
                                    info.zone = ids2 [2];
                                    info.platform_id = ids2 [3];
                                    _idsServerInfoList.Add (info);
                                }
                            }
                        }
                    }
                }
            }
            return _idsServerInfoList;
        }
    }
	public bool loginReconnect { get; set; }

	private string _oauth;
	public string oauth {
		get{ return _oauth;}
		set{ _oauth = value;}
	}

	public bool IsLoginInOnce = false;		// 是否是登陆后进入第一次选服
	/// <summary>
	/// The four Open methods share viewInfo and dispatch the same eventOpenView event, so a
	/// listener tells them apart only by viewInfo.viewType and isShow.
	/// </summary>
	public void OpenLoginView( bool isShow )
    {
        viewInfo.isShow = isShow;
        viewInfo.viewType = "loginView";
        DispatchEvent(new CustomEvent("eventOpenView"));
    }
    public void OpenLoginPanel(bool isShow)
    {
        viewInfo.isShow = isShow;
        viewInfo.viewType = "loginPanel";
        DebugUtil.Log("OpenLoginPanel");
        DispatchEvent(new CustomEvent("eventOpenView"));
    }
    public void OpenEnterPanel(bool isShow)
    {
        viewInfo.isShow = isShow;
        viewInfo.viewType = "enterPanel";
        DebugUtil.Log("OpenEnterPanel");

        DispatchEvent(new CustomEvent("eventOpenView")); 
    }
    public void OpenChooseServerPanel(bool isShow)
    {
        viewInfo.isShow = isShow;
        viewInfo.viewType = "chooseSeverPanel";
        DispatchEvent(new CustomEvent("eventOpenView")); 
    }
    
	public static string MatchServerName = "";	
	/// <summary>
	/// Removes every entry with the same account name; when saving, it then appends the info, so
	/// the account moves to the end and the list stays ordered oldest to newest. An empty account
	/// name makes the call do nothing.
	/// </summary>
	public void SaveIdsServerInfo(bool isSave, ServerInfo info)
    {
		if (string.IsNullOrEmpty (info.account_name))
			return;
        string idsStr = "";
        // Reading through the property loads the saved list from PlayerPrefs if the cache is
        // empty, so the filter runs on what is actually stored.
        List<ServerInfo> listInfo = idsServerInfoList;
        listInfo = listInfo.FindAll(s => s.account_name != info.account_name);
            
        if (isSave)
        {
            listInfo.Add(info);
            if (_idsServerInfoList != null)
            {
                _idsServerInfoList = _idsServerInfoList.FindAll(s => s.account_name != info.account_name);
                _idsServerInfoList.Add(info);
            }
        }
        else if (_idsServerInfoList != null)
        {
            _idsServerInfoList = _idsServerInfoList.FindAll(s => s.account_name != info.account_name);
        }
        // Keeps only the newest MAX_ACCOUNT_NUM entries: with 11 entries it takes GetRange(1, 10),
        // dropping the oldest; with 3 it takes GetRange(0, 3).
        listInfo = listInfo.GetRange(UnityEngine.Mathf.Max(0, listInfo.Count - MAX_ACCOUNT_NUM), UnityEngine.Mathf.Min(MAX_ACCOUNT_NUM, listInfo.Count));
        foreach (ServerInfo member in listInfo)
        {
            if (idsStr != "")
            {
                idsStr += divide1;
            }
            // A null field concatenates as an empty string, which becomes an empty field when read
            // back.
            idsStr += member.account_name + divide2 + member.server_id + divide2 + member.zone + divide2 + member.platform_id;
        }
        UnityEngine.PlayerPrefs.SetString(PLAYER_PREFS_LOGIN_ACCOUNT_IDS, idsStr);
        UnityEngine.PlayerPrefs.Save(); 
    }

    public void AddIdsServerInfo(ServerInfo serverInfo)
    {
        SaveIdsServerInfo(true, serverInfo);
	}
	
    public void DelIdsServerInfo(ServerInfo serverInfo)
    {
        SaveIdsServerInfo(false, serverInfo);
	}
	
    public void SwitchAccounts()
    {
        this.DispatchEvent(new CustomEvent(EVENT_SWITCH_ACCOUNTS));
	}

    public string RoleName(long id)
    {
        foreach (role_info role in Roles)
        {
            if (role.user_id == id) return role.nick_name;
        }
        return "";
    }
	
    /// <summary>
    /// The SDK branch copies identity, sign and platform fields from SDK into serverInfo before
    /// building the request, so the account that gets saved is the SDK account. Without an SDK, the
    /// sign is an MD5 of account, time and a fixed key joined by "&amp;".
    /// </summary>
    public void Login()
    {
        if (serverInfo == null)
        {
            UnityEngine.Debug.Log("Login Err：serverInfo == null");
        }
        cs_10001 proto = new cs_10001();
        if (GeneralSDK.Sdk != null) {
            SDK.serverId = serverInfo.server_id ?? "";
            serverInfo.server_id		= SDK.serverId;
            SDK.serverName = serverInfo.zoneName ?? "";
            serverInfo.account_name		= SDK.userName;
            serverInfo.platform_id		= SDK.platformId;
            serverInfo.platformTag		= SDK.platformTag;
            serverInfo.sign				= SDK.signStr;
            serverInfo.suid             = SDK.suid;
			
            proto.account_name	= serverInfo.account_name;
            // An empty platform id falls back to 1; server_id must be numeric or Int32.Parse
            // throws a FormatException and nothing is dispatched.
            proto.platform_id	= int.Parse (string.IsNullOrEmpty( serverInfo.platform_id)?"1":serverInfo.platform_id);
            proto.platform_name	= serverInfo.platformTag;
            proto.server_id		= Int32.Parse( serverInfo.server_id );
            proto.sign			= serverInfo.sign;
            proto.suid			= serverInfo.suid;
            proto.time			= sdkTime;				
            proto.ext			= SDK.ext;
            proto.md5_mode      = (int)Md5Type;	        // web大厅添加返回时间精度
            proto.server_id_str = SDK.serverId;         // serverId和serverId_str都传过去
        } else {
            proto.account_name	= serverInfo.account_name;
            proto.platform_id	= int.Parse(serverInfo.platform_id);
            proto.server_id		= Int32.Parse( serverInfo.server_id );
            proto.platform_name	= serverInfo.platformTag;
            string str			= serverInfo.account_name + "&" + serverInfo.time + "&YOUR_SIGN_KEY";
            proto.sign			= MD5Data.createMd5(str);
            proto.suid          = serverInfo.account_name; // 游戏裤带账号
            proto.time			= serverInfo.time;
        }

        // A server whose open_time is later than the current time converted by
        // TimeUtils.ConvertDateTimeInt shows its tips, hides the loading view and returns before
        // the account is saved or any request is dispatched.
        if (serverInfo.open_time > TimeUtils.ConvertDateTimeInt(DateTime.Now))
        {
            AlertContainer.ShowAlert(serverInfo.tips ?? "", ExitController.OnConfirm, null, false, "确定","返回", 0);            
            LoadingView.ShowLoadingView(false, "加载中", 0);
            return;
        }
        //开始发送登陆
        proto.device = deviceInfo;
        // Saved before dispatch, so the account is recorded even if the listener's send fails.
        AddIdsServerInfo(serverInfo);

        loginInfoCs = proto;
        DebugUtil.Log("|LOGIN_TAG| sending 10001" + proto);
        DispatchEvent(new CustomEvent(EVENT_REQUIRED_LOGIN, proto));
    }

    /// <summary>
    /// Built once and cached statically; after that, only TryGetDevInfo runs again, and only while
    /// the device field is still empty.
    /// </summary>
    public static device_info deviceInfo {
        get {
            if (_deviceInfo == null) {
                _deviceInfo				= new device_info();
                _deviceInfo.device_code	= "android";
                // Keeps the first space-separated word of the OS description.
                _deviceInfo.os			= UnityEngine.SystemInfo.operatingSystem.Split(' ')[0];		// "Android OS 4.1.2 / API-16 (JZO54K/2367385)"->"Android"
                _deviceInfo.did			= TryGetDid();
                // Chooses the label from the reachability check; TryGetDevInfo may overwrite it
                // with the SDK's own value.
                _deviceInfo.nm			= UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork ? "本地网络" : "移动网络";
                TryGetDevInfo();
                _deviceInfo.game_version= Driver.VersionShow;
                _deviceInfo.screen		= UnityEngine.Screen.width + "*" + UnityEngine.Screen.height;
            } else if (string.IsNullOrEmpty(_deviceInfo.device)) {
                TryGetDevInfo();
            }
            return _deviceInfo;
        }
    }

    /// <summary>
    /// The first identifier read is stored under DEVICE_DID, so every later call returns that same
    /// stored string.
    /// </summary>
    public static string TryGetDid() {
        if (UnityEngine.PlayerPrefs.HasKey("DEVICE_DID")) {
            return UnityEngine.PlayerPrefs.GetString("DEVICE_DID");
        } else {
            string did = UnityEngine.SystemInfo.deviceUniqueIdentifier??"";
            UnityEngine.PlayerPrefs.SetString("DEVICE_DID", did);
            UnityEngine.PlayerPrefs.Save();
            return did;
        }
    }

    /// <summary>
    /// Applies only when the SDK instance is exactly FNSdk, and requires at least five
    /// '|'-separated fields: index 0 is the device, 1 the device type, 2 the OS version and 4 the
    /// network; index 3 is unused. Any exception is swallowed, leaving device empty so the
    /// deviceInfo getter tries again next time.
    /// </summary>
    public static void TryGetDevInfo() {
		try {
            if (GeneralSDK.Sdk != null && GeneralSDK.Sdk.GetType() == typeof(FNSdk)) {
				string[] devInfo = SDK.deviceInfo.Split(new char[] {'|'});
				if( devInfo.Length >= 5 ){
					_deviceInfo.device = devInfo[0];
					_deviceInfo.nm     = devInfo[4];
					_deviceInfo.os_version = devInfo[2];
					_deviceInfo.device_type = devInfo[1];
					_deviceInfo.mno    = "ANDROID";
					
					_deviceInfo.mno	   = _deviceInfo.mno.Replace("46001","中国联通");
					_deviceInfo.mno	   = _deviceInfo.mno.Replace("46003","中国电信");
					_deviceInfo.mno	   = _deviceInfo.mno.Replace("46000","中国移动");
					_deviceInfo.mno	   = _deviceInfo.mno.Replace("46002","中国移动");
				}
            }
        } catch {
            
        }
    }
    
    /**
     * @param userId -1-登陆第一个列表角色的ID，如果没有角色则不登陆
     */ 
    public void LoginRole( long userId = -1 )
    {
        // A negative id picks the first listed role; with an empty list the call only logs and
        // sends nothing.
        if (userId < 0)
        {
            if (Roles.Count == 0)
            {
                DebugUtil.Log("|LOGIN_TAG| LoginRole failed, No role" + userId);
                return;
            }
            userId = Roles[0].user_id;
        }
        DebugUtil.Log("|LOGIN_TAG| LoginRole" + userId);
       
        //开始发送登陆角色请求
        cs_10058 msg = new cs_10058();
        msg.user_id = userId;

		manager.socketManager.SendLogin (10058, msg);
    }

    public void DelRole(long userId)
    {
		cs_10059 msg = new cs_10059 ();
		msg.user_id = userId;
		manager.socketManager.SendLogin (10059, msg);
	}

    public void Create(string nick_name, int sex, int career)
    {
        cs_10002 proto = new cs_10002();
		proto.nick_name = nick_name;
        proto.sex = sex;
	    proto.career = career;

        manager.socketManager.SendLogin(10002, proto);

        // The loading view is shown from a callback registered through WaitForCall for message
        // 10002, not directly here.
        manager.socketManager.WaitForCall(10002, delegate()
        {
            LoadingView.ShowLoadingView(true, "正在为您创建角色……", 5);
		},1);		
	}
	
    /// <summary>
    /// Sent as its int value in proto.md5_mode; iOS takes the implicit value 3.
    /// </summary>
    public enum MD5Type {
        None           = 0  ,
		Normal  	   = 1  ,
		Web			   = 2  ,	// web大厅添加返回时间精度
		iOS
	};
	bool isFocus = true;
	/// <summary>
	/// FOCUS_CHANGE is dispatched only when the value actually changes.
	/// </summary>
	public bool IsFocus {
		get{ return isFocus; }
		set{ if(isFocus != value) { isFocus = value; DispatchEvent(new CustomEvent(FOCUS_CHANGE)); } }
	}
	public ViewInfo viewInfo2 = new ViewInfo();

	public ServerInfo serverInfo = new ServerInfo();// 已选择的服务
	
	public bool IsAutoLoginRole = true;	

	const string PLAYER_PREFS_LOGIN_ACCOUNT_IDS = "PLAYER_PREFS_LOGIN_ACCOUNT_IDS";
    const int MAX_ACCOUNT_NUM = 10;
    public bool isShowLoginLoading = false;

    /// <summary>
    /// Each construction overwrites the static instance, so Inst refers to the most recently
    /// created model.
    /// </summary>
    public LoginModel() {
        roles = new List<role_info>();
        inst = this;
    }
    /// <summary>
    /// Clears roles directly rather than through Roles, so no EVENT_UPDATE_ROLE_LIST is sent, and
    /// it leaves isLogin and isAccountsLogin as they were.
    /// </summary>
    public void Reset(){
        roles.Clear ();
        IsLoginServer = false;
        IsAutoLoginRole = true;
    }

    public int Id
    {
        get
        { return 5; }
    }
    /// <summary>
    /// The stored format depends on these strings, so changing them makes accounts saved earlier
    /// unreadable and they are skipped.
    /// </summary>
    string divide1 = "<divide1>";
    string divide2 = "<divide2>";
    
    public static string EVENT_LOAD_SERVER_LIST = "EVENT_LOAD_SERVER_LIST";    // 加载完成分离服务器列表    

    public void ResetGameState2Login(MainModel mainModel)
    {
        if (mainModel == null) return;
		// Outside the Login state and after the first login, the state goes through Reset before
		// being set to Login; otherwise only Login is assigned.
		if (mainModel.gameState != GameState.Login && IsLoginInOnce) 
            mainModel.gameState = GameState.Reset;
		mainModel.gameState = GameState.Login;

    }

    public ViewInfo viewInfo = new ViewInfo();
}

/// <summary>
/// Only account_name, server_id, zone and platform_id survive the PlayerPrefs account list; the
/// other fields are filled in elsewhere or by Login.
/// </summary>
public class ServerInfo
{	
	public string account_name = "";
	public string zone;
	public string zoneName;
	public string ip;
	public int port;
	public string platform_id;
	public string platformTag = "pellador";
	public string server_id;
	public string sign;
	public int time;

	public int server_open;								// 0:关闭服 1: 开启，2：流畅， 3：繁忙，4：爆满
	public string server_state;							// 1: 开启，2：流畅， 3：繁忙，4：爆满 不再用这个，用server_display
	public int server_display;							// 服务器开区显示状态 	对应 server_open 0,1,2,3,4。 1:建设中ip 2:即将开服 3:开服 4:流畅 5:繁忙 6:爆满 
	public int open_time;								// 服务器开启时间
	public string tips;									// 失败信息
	public string suid;

	public string BGP_IP;
	public int BGP_Port;

	public int roleCount = 0;							// 服务器上的角色数量

    public long recommand_priority = 0;           //推荐权重
}
