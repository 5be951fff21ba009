/*
 * Runs the login flow: it attaches SDK callbacks, checks the SDK account token over HTTP, loads
 * the server list and common UI, connects the socket to a game server, and handles the server's
 * replies for login, role creation, entering the game, the pre-enter check and role deletion.
 * Setup has a fixed order. InjectModel stores the login model, InjectOtherModels takes nine other
 * models by position, and InjectManager subscribes to model events, registers five socket message
 * ids with handleSocketMsg and starts the title, font and loading views. SDK callbacks are
 * attached only after the resource manager reports ready. A successful SDK authorization runs a
 * chain of callbacks (token check, server list, common assets, model login), and each step starts
 * only when the one before it succeeds. Login requests open the socket, with one fallback attempt
 * on the BGP address, and the replies update the shared LoginModel, ReconnectModel, SceneModel and
 * static SDK fields.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Interface.Base;
using Utils;
using pb;

public class LoginController : ISocketHandler, IController, IModelInjection, IDisposable, IManagerInjection
{
    private Manager manager;
    //登录界面相关数据
    private LoginModel mLoginModel;

    /// <summary>
    /// These are assigned in InjectOtherModels. Login results and account resets switch
    /// reconnectModel.autoReconnect, and writing sceneModel.mapId selects the scene to load.
    /// </summary>
    private SystemModel systemModel;
    private SoundModel soundModel;
    private CreateRoleModel createRoleModel;
    private MainModel mainModel;
    private ReconnectModel reconnectModel;
    private SceneModel sceneModel;
    private ChatModel chatModel;
    private BattleModel battleModel;
    private GuideModel guideModel;

    /// <summary>
    /// Created in OpenViewResult from the loaded prefab and set back to null by OnViewClose, so a
    /// null value makes the next show request load the prefab again.
    /// </summary>
    private LoginView loginView;
    public static bool isShowAccountView = true;

    public static Camera showroleCamera;	//看角色用的摄像机
    public static Vector3 createCameraPos;
    public static RadialBlur createCameraRadialBlur;
    public static GameObject characters;
    /// <summary>
    /// Set after a successful role creation (sc_10002) and cleared by the next enter-game reply
    /// (sc_10003), which then sends cs_10017 and flags the chat model instead of setting the
    /// default map id.
    /// </summary>
    private bool firstCreateRole = false;

    /*返回错误原因*/
    private string[] errCode = new string[] { "系统异常导致登陆不上", "成功 -- 创角", "成功 -- 未创角", "服务器未开启", "已经在游戏状态，发送登陆数据包",
        "数据包错误", "数据包长度错误", "登陆校验失败", "没有登陆直接创建角色", "没有登陆就进入游戏", "进入游戏错误", "用户Id和不属于该账号",
        "角色不存在", "重置socket出错", "角色创建错误", "系统服务关闭中", "玩家被封号，禁止登陆", "服务器人数爆满，请稍后再尝试登录" };

    public LoginController() { }

    /// <summary>
    /// Called from OnResourceReady, so the SDK handlers are attached only after the resource
    /// manager fires EventReadyChange. SetupSDK receives SDKCallBack, which routes PC SDK UI
    /// requests.
    /// </summary>
    private void DoLoginSetUp()
    {
        DebugUtil.Log("dev [Login] DoLoginSetUp : start");
        SystemController.RecordDevInfo(1001);
        SDK_SPACE.SDK.onLoginCancel = OnLoginCancel;
        SDK_SPACE.SDK.onAuthorize = OnAuthorize;
        SDK_SPACE.SDK.onLoginOutSuccess = OnLoginOutSuccess;
        SDK_SPACE.GeneralSDK.SetupSDK(SDKCallBack);
        SDK_SPACE.SDK.onGetLocationInfo = onGetLocationInfo;
    }

    public int ModelId
    {
        get { return 5; }
    }

    /// <summary>
    /// Only the first injected model is kept; later calls return early. A model that is not a
    /// LoginModel leaves the field null because of the 'as' cast, so the next call would try again.
    /// </summary>
    public void InjectModel(IModel modelI)
    {
        if (null != mLoginModel)
            return;
        mLoginModel = modelI as LoginModel;
        //挂载全局点击脚本
        FocusListener.Spawn();
    }

    // other model IDs
    public int[] OtherModelId
    {
        get { return new int[] { 1, 11, 9, 14, 4, 12, 7, 20, 2 }; }
    }

    // other models
    public void InjectOtherModels(List<IModel> modelsI)
    {
        // Models are read by position 0 to 8, so the list needs at least nine entries in this
        // exact order. A wrong type at a position yields null from the 'as' cast instead of
        // throwing.
        systemModel = modelsI[0] as SystemModel;
        soundModel = modelsI[1] as SoundModel;
        createRoleModel = modelsI[2] as CreateRoleModel;
        sceneModel = modelsI[3] as SceneModel;
        mainModel = modelsI[4] as MainModel;
        reconnectModel = modelsI[5] as ReconnectModel;
        chatModel = modelsI[6] as ChatModel;
        battleModel = modelsI[7] as BattleModel;
        guideModel = modelsI[8] as GuideModel;
        // sceneModel must be non-null here. From now on every scene state change reaches
        // OnSceneReady, which clears the login loading flag once the scene is Loaded.
        sceneModel.AddEventListener("SceneStateChange", OnSceneReady);
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Must run after InjectModel, because it writes to mLoginModel and subscribes to its events
    /// without a null check. The five socket ids registered below are the cases handled in
    /// handleSocketMsg.
    /// </summary>
    public void InjectManager(IManager managerI)
    {
        DebugUtil.Log("dev [Login] loginController InjectManager : start");
        manager = managerI as Manager;
        mLoginModel.manager = manager;
        mLoginModel.AddEventListener("eventOpenView", OpenView);
        mLoginModel.AddEventListener(LoginModel.EVENT_REQUIRED_LOGIN, OnRequiredLogin);
        mLoginModel.AddEventListener(LoginModel.EVENT_REQUIRED_SPECAIL_LOGIN, OnRequiredSpecailLogin);
        mLoginModel.AddEventListener(LoginModel.EVENT_OPEN_CREATE_ROLE_SCENE, OpenCreateRoleScene);
        mLoginModel.AddEventListener(LoginModel.FOCUS_CHANGE, OnFocusChange);

        manager.socketManager.RegisterListener((int)ProtoConst.sc_10001, this);
        manager.socketManager.RegisterListener((int)ProtoConst.sc_10002, this);
        manager.socketManager.RegisterListener((int)ProtoConst.sc_10003, this);
        manager.socketManager.RegisterListener((int)ProtoConst.sc_10058, this);
        manager.socketManager.RegisterListener((int)ProtoConst.sc_10059, this);

        //load server list
        ServerList.inst.Setup(() =>
        {
            // The server list loads asynchronously. When it finishes, the model announces
            // EVENT_LOAD_SERVER_LIST so listeners can fill their lists.
            mLoginModel.DispatchEvent(new CustomEvent(LoginModel.EVENT_LOAD_SERVER_LIST));
        });
        // SDK setup waits for this event. See DoLoginSetUp.
        manager.resourceManager.AddEventListener("EventReadyChange", OnResourceReady);

        // Title and loading views are requested at the end of manager injection, so they appear
        // before any SDK or socket activity.
        ShowLoadingView();
    }

    private void ShowLoadingView()
    {
        // The title view loads independently of the font and loading views, so their completion
        // order is not fixed.
        ViewUtils.LoadView("TitleView", "LoadingViewAtlas", (GameObject go) =>
        {
            LoadTitleViewResult(go);
        }, false);

        //load font
        ViewUtils.LoadView("FontView", "", (GameObject obj) =>
        {
            // The loading view is requested only inside the font callback, so ViewUtils.commonFont
            // is already set when LoadingView is created.
            ViewUtils.commonFont = GameUITools.FindChild<UILabel>(obj, "fontLabel").trueTypeFont;
            ViewUtils.LoadView("LoadingView", "LoadingViewAtlas|LoadingSpriteAtlas", (GameObject go) =>
            {
                // Marks the login loading as shown. OnSceneReady clears this flag once a scene
                // finishes loading.
                if (null != mLoginModel)
                    mLoginModel.isShowLoginLoading = true;
                LoadLoadingViewResult(go);
            }, false);
        }, false);
    }

    private void OnResourceReady(IEvent e = null)
    {
        DoLoginSetUp();
    }

    // 设置相机优先级
    public static void ChangeCamera(bool show)
    {
        // Does nothing when no role camera has been set. Otherwise it resets the depth to 0 on
        // every call and toggles only the enabled flag.
        if (showroleCamera != null)
        {
            showroleCamera.depth = 0;
            //enough to see the character, can not see the other
            showroleCamera.enabled = show;
        }
    }

    private void OnSceneReady(IEvent e)
    {
        // Any other scene state leaves the flag untouched.
        if (sceneModel.state == SceneState.Loaded)
            mLoginModel.isShowLoginLoading = false;
    }

    private void OnChangeRole(IEvent e)
    {
        // Passes true to ask the model to show the server-selection panel.
        mLoginModel.OpenChooseServerPanel(true);
    }

    private void OnSwitchAccount(IEvent e)
    {
        // There are three paths. With no SDK, the account is reset and the login panel opens. The
        // PC and Web SDKs reset in SDK mode and return straight to the enter panel. Any other SDK
        // asks for confirmation first and then logs out through the SDK.
        AlertContainer.AlertDelegate confirmDelegate = null;
        if (SDK_SPACE.GeneralSDK.Sdk != null)
        {
            if (SDK_SPACE.GeneralSDK.Sdk != null && (SDK_SPACE.GeneralSDK.Sdk.GetType() == typeof(SDK_SPACE.PC_SDK.PCSDK) || SDK_SPACE.GeneralSDK.Sdk.GetType() == typeof(SDK_SPACE.WebSDK)))
            {
                ResetAccount(true);
                mLoginModel.OpenEnterPanel(true);
            }
            else
            {
                string mes = "注销账户后可以更换账户登录，是否注销账户";
                if (confirmDelegate == null)
                    confirmDelegate = delegate()
                    {
                        // On confirm, the account is reset with the SDK flag false, and
                        // OnAuthorize is restored as the handler so the next SDK login runs the
                        // full verification chain.
                        ResetAccount(false);
                        SDK_SPACE.SDK.onAuthorize = OnAuthorize;
                        SDK_SPACE.GeneralSDK.Logout();

                    };
                AlertContainer.ShowAlert(mes, confirmDelegate, null, true, "确定", "返回");
            }
        }
        else
        {
            ResetAccount();
            mLoginModel.OpenLoginPanel(true);
        }
    }
    private void ResetAccount(bool isSDKLogin = false)
    {
        // Auto-reconnect is switched off before the socket is closed, and both login flags are
        // cleared. The SDK-login flag is copied to both the model and SDK.isLoginSucceed, so
        // resetting with false also marks the SDK as logged out.
        reconnectModel.autoReconnect = false;
        mLoginModel.isLogin = false;
        mLoginModel.isAccountsLogin = false;
        mLoginModel.ResetGameState2Login(mainModel);
        Manager.Instance.socketManager.Close();
        mLoginModel.IsSDKLogin = isSDKLogin;
        SDK_SPACE.SDK.isLoginSucceed = isSDKLogin;
    }
    
    // 加载loginView
    private void OpenView(IEvent obj)
    {
        // The prefab is loaded only when no view exists and the request is to show. Every other
        // case, including hiding a view that never loaded, goes straight to OpenViewResult with a
        // null object.
        if (loginView == null && mLoginModel.viewInfo.isShow)
        {
            //load atlas
            ViewUtils.LoadView("LoginView", "LoginViewAtlas", OpenViewResult, false);
        }
        else
        {
            OpenViewResult();
        }
    }
    // 关闭登录界面并卸载
    private void OnViewClose(IEvent e)
    {
        // Teardown is deferred through FrameSlicer.Delay. It hides the server-selection panel,
        // unloads the view and its atlas, and nulls loginView so the next show request reloads the
        // prefab.
        FrameSlicer.Delay(() =>
        {
            loginView.chooseSeverPanel.Show(false);
            manager.resourceManager.DestroyUIView("LoginView", true);
            manager.resourceManager.DestroyUIAtlas("LoginViewAtlas");
            DestroyUtil.Destroy(loginView.gameObject);
            loginView = null;
        });
    }
    // 加载login相关界面
    private void OpenViewResult(GameObject obj = null)
    {
        ViewInfo viewInfo = mLoginModel.viewInfo;
        // The Unity object bool check is also true for a destroyed view. A hide request with no
        // view returns early, so obj is needed only when a view is being created.
        if (!loginView)
        {
            if (!viewInfo.isShow)
                return;
            loginView = obj.AddComponent<LoginView>();
            loginView.parent = GameUITools.message.gameObject;
            loginView.AddEventListener("eventClose", OnViewClose);
            loginView.ResourceManager = manager.resourceManager;
            loginView.Show(true);//指定分页时若直接调用PartedShow,会导致panel初始化错误
        }

        switch (viewInfo.viewType)
        {
            case "loginPanel":
                //先显示登录界面，再显示帐号登录界面，加载list时会调用反注入，此时会闪烁一次，然后消失，虽然窗口最终spring到指定位置，但是会有一个闪耀的过程，没有更好的方式解决，因为 ngui 中 panel 初始化设置里面没有关闭访问的选项，只能通过sprint控制位置
                if (SDK_SPACE.GeneralSDK.Sdk == null || SDK_SPACE.GeneralSDK.Sdk.GetType() == typeof(SDK_SPACE.PCEditorSDK) || !viewInfo.isShow)
                {
                    // Reached when there is no SDK, when the SDK is the editor SDK, or when the
                    // request is to hide. The enter panel is shown only on a show request, while
                    // the account login panel follows the requested state either way.
                    DebugUtil.Log("|LOGIN_TAG| open loginPanel" + viewInfo.isShow);
                    //开启登陆框
                    if(viewInfo.isShow)
                        loginView.loginEnterPanel.Show(viewInfo.isShow);
                    loginView.loginLoginPanel.Show(viewInfo.isShow);

                }
                else
                {
                    // With any other SDK, a show request still keeps the account login panel
                    // hidden.
                    DebugUtil.Log("|LOGIN_TAG| open loginPanel" + viewInfo.isShow);
                    loginView.loginLoginPanel.Show(false);
                }
                break;
            case "enterPanel":
                DebugUtil.Log("|LOGIN_TAG| open loginEnterPanel" + viewInfo.isShow);
                loginView.loginEnterPanel.Show(viewInfo.isShow);
                // Hiding the enter panel also hides the account login panel, but showing it leaves
                // that panel unchanged.
                if (!viewInfo.isShow)
                    loginView.loginLoginPanel.Show(false);
                break;
            case "chooseSeverPanel":
                DebugUtil.Log("|LOGIN_TAG| open chooseSeverPanel" + viewInfo.isShow);
                loginView.chooseSeverPanel.Show(viewInfo.isShow);
                break;
            case "loginView":
                DebugUtil.Log("|LOGIN_TAG| open loginView" + viewInfo.isShow);
                loginView.Show(viewInfo.isShow);
                break;
        }
        // The root view stays active only while at least one of its three panels is active. For
        // example, hiding the server-selection panel while the other two are already hidden
        // deactivates the whole view.
        loginView.SetActive(loginView.loginEnterPanel.gameObject.activeSelf || loginView.loginLoginPanel.gameObject.activeSelf || loginView.chooseSeverPanel.gameObject.activeSelf);
    }

    private void OnLoginCancel()
    {
        DebugUtil.Log("|LOGIN_TAG| -OnLoginCancel---");
        // Stops auto-reconnect, closes the socket and resets to the login state, then shows the
        // SDK failure alert with its retry option.
        reconnectModel.autoReconnect = false;
        manager.socketManager.Close();
        mLoginModel.ResetGameState2Login(mainModel);
        OnSDKLoginFailed();
    }

    private void OnLoginOutSuccess()
    {
        DebugUtil.Log("|LOGIN_TAG| -OnLoginOutSuccess---" + SDK_SPACE.SDK.isLoginSucceed);
        ResetAccount(false);
        // For the next SDK login, OnAuthorize2 replaces OnAuthorize. That handler returns the
        // player to server entry instead of running the full asset-loading chain.
        SDK_SPACE.SDK.onAuthorize = OnAuthorize2;
        TimerUtils.ins.AddTask(3f, () =>
        {
            // Checked 3 seconds after logout. If no SDK login has succeeded by then, the enter
            // panel opens with an alert offering to log in again or quit.
            if (!SDK_SPACE.SDK.isLoginSucceed)
            {
                mLoginModel.OpenEnterPanel(true);
                string message = "你已注销账户，请重新登录";
                AlertContainer.ShowAlert(message, delegate()
                {
                    // Logging in from this alert restores OnAuthorize. The PC SDK shows its own
                    // view, and other SDKs start their native login.
                    SDK_SPACE.SDK.onAuthorize = OnAuthorize;
                    if (SDK_SPACE.GeneralSDK.Sdk != null && SDK_SPACE.GeneralSDK.Sdk.GetType() == typeof(SDK_SPACE.PC_SDK.PCSDK))
                    {
                        SDKView.Inst.Show(true);
                    }
                    else
                    {
                        SDK_SPACE.GeneralSDK.Login();
                    }
                }, delegate()
                {
                    Application.Quit();
                }, true, "登录", "退出游戏");
            }
        }, 1);
    }

    // 验证用户是否合法
    private void VerifyAccount(System.Action cb = null)
    {
        DebugUtil.Log("dev [Login] VerifyAccount : start");
        System.Action<string> verifyRequireBack = delegate(string txt)
        {
            // The reply is split on the literal sequence "|@#". It needs at least seven fields
            // with the first parsing to 1. For example, "1|@#a|@#b|@#c|@#d|@#0|@#e" passes, while
            // a reply starting with 0 or holding fewer fields is only logged and cb never runs.
            string[] splitResult = Regex.Split(txt, "\\|@#");
            if (splitResult.Length >= 7)
            {
                int state = 0;
                if (int.TryParse(splitResult[0], out state) && state == 1)
                {
                    SetInfo(splitResult);
                    if (null != cb) cb();
                }
                else
                {
                    DebugUtil.Log("dev [Login] VerifyAccount : VerifyAccount fail1");
                }
            }
            else
            {
                DebugUtil.Log("dev [Login] VerifyAccount : VerifyAccount fail2");
            }
        };

        // Error path of the first request: the same URL-encoded user name, suid and ext are sent
        // to the BGP verify URL, and the same success handler parses the reply. If that request
        // also fails, nothing further happens.
        System.Action<string> VerifyRequireBack2 = delegate(string txt)
        {
            DebugUtil.Log("dev [Login] verifyRequireErrorBack : VerifyAccount fail1");
            GameUITools.GetWWWRes(
                string.Format(UpdateConfig.BGP_loginVerifyUrl,
                    GameUITools.UrlEncode(SDK_SPACE.SDK.userName), GameUITools.UrlEncode(SDK_SPACE.SDK.suid),
                    GameUITools.UrlEncode(SDK_SPACE.SDK.ext)), verifyRequireBack);
        };

        // The first attempt uses an 8 second limit and falls back to the BGP URL. Md5Type is set
        // right after the request is issued, before any reply arrives.
        GameUITools.GetWWWRes(
            string.Format(UpdateConfig.loginVerifyUrl, GameUITools.UrlEncode(SDK_SPACE.SDK.userName),
                GameUITools.UrlEncode(SDK_SPACE.SDK.suid), GameUITools.UrlEncode(SDK_SPACE.SDK.ext)), verifyRequireBack, 8f, VerifyRequireBack2);
        mLoginModel.Md5Type = LoginModel.MD5Type.Normal;
    }

    // 从服务器获取serverList
    private void GetServerList(System.Action cb = null)
    {
        DebugUtil.Log("dev [Login] GetServerList : start");
        ServerList.inst.Setup(() =>
        {
            // The first server in the loaded list becomes the current server. An empty list only
            // logs, and cb is not called, so the login chain stops here.
            List<ServerInfo> serverList = ServerList.inst.serverInfoList;
            if (serverList.Count > 0)
            {
                mLoginModel.serverInfo = serverList[0];
                if (null != cb) cb();
            }
            else
            {
                DebugUtil.Log("dev [Login] GetServerList : serverList count <= 0");
            }
        });
    }

    private static void LoadLoadingViewResult(GameObject obj = null)
    {
        // AddMissingComponent reuses a LoadingView already on the object. The static
        // LoadingView.ins is set after Show, so other code reaches this instance through it.
        LoadingView loadingView = NGUITools.AddMissingComponent<LoadingView>(obj);
        loadingView.parent = GameUITools.message.gameObject;
        loadingView.Show(true);
        LoadingView.ins = loadingView;
    }

    private static void LoadTitleViewResult(GameObject obj = null)
    {
        // Same pattern as the loading view, but the static instance is set before Show and the
        // view is parented under the main UI root instead of the message layer.
        TitleView titleView = NGUITools.AddMissingComponent<TitleView>(obj);
        TitleView.inst = titleView;
        titleView.parent = GameUITools.ui.gameObject;
        titleView.Show(true);
    }

    private void LoadOtherCommon(System.Action cb = null)
    {
        // Only logs and calls cb synchronously. It is the last step of the OnAuthorize chain.
        DebugUtil.Log("dev [Login] LoadOtherCommon : start");

        if (cb != null)
            cb();
    }

    private void LoadCommonAsset(System.Action cb = null)
    {
        DebugUtil.Log("dev [Login] LoadCommonAsset : start");
        // CommonView loads with three atlases. Its PopContainer is published as
        // SystemController.commonView before cb runs, so later steps can use it.
        ViewUtils.LoadView("CommonView", "CommonViewAtlas|SystemIconAtlas|GuideViewAtlas", delegate(GameObject obj)
        {
            SystemController.commonView = NGUITools.AddMissingComponent<PopContainer>(obj);
            SystemController.commonView.Show(true);
            if (null != cb)
                cb();
        }, false);
    }

    private void Login(System.Action cb = null)
    {
        DebugUtil.Log("dev [Login] Login : start");
        // The model's Login call is deferred through FrameSlicer.Delay. cb runs right after it in
        // the same deferred call.
        FrameSlicer.Delay(delegate()
        {
            mLoginModel.Login();

            if (null != cb)
                cb();
        });
    }

    private void OnAuthorize()
    {
        DebugUtil.Log("dev [Login] OnAuthorize : start");
        // Proceeds only when the SDK reports a successful login. Otherwise it just logs, and the
        // UI stays as it was.
        float time = Time.realtimeSinceStartup;
        if (SDK_SPACE.SDK.isLoginSucceed)
        {
            SystemController.RecordDevInfo(1004);
            AlertContainer.Hide();
            mLoginModel.IsSDKLogin = true;
            // Each step calls the next only on success: token check, then server list, then
            // CommonView assets, then model login, then LoadOtherCommon. A failure at any step
            // ends the chain silently.
            System.Action actionBase = delegate()
            {
                GetServerList(delegate()
                {
                    // 获取服务器列表
                    LoadCommonAsset(delegate()
                    {
                        // 加载面板预设（CommonView ，登陆后的 SystemIconAtlas|GuideViewAtlas ）
                        Login(delegate()
                        {
                            // 通讯服登陆
                            LoadOtherCommon(delegate()
                            {
                            });
                        });
                    });
                });
            };
            VerifyAccount(actionBase); // 验证认证token
        }
        else
        {
            DebugUtil.Log("dev [Login] OnAuthorize : sdk login fail");
        }
    }

    private void OnAuthorize2()
    {
        DebugUtil.Log("dev [Login] OnAuthorize2 : start");
        // Used after an SDK logout (see OnLoginOutSuccess). A failed SDK login shows the retry
        // alert instead.
        if (SDK_SPACE.SDK.isLoginSucceed)
        {
            SystemController.RecordDevInfo(1004);
            AlertContainer.Hide();
            mLoginModel.IsSDKLogin = true;

            //判断是否为从进入游戏界面跳转来的  如果是跳转来的不做跳转至玩家上次选择的区
            if (!mLoginModel.isLogin)
            {
                // 缓存中没有服务器信息列表
                if (mLoginModel.idsServerInfoList.Count == 0)
                {
                    // With an empty cache, the server list is reloaded, but the loop below runs
                    // immediately over whatever the list holds right now, not after the reload.
                    ServerList.inst.Setup(() =>
                    {
                        DebugUtil.Log("|LOGIN_TAG| -server list load again---count" + mLoginModel.idsServerInfoList.Count);
                    });
                }
                // The loop has no break, so if several cached entries match the SDK user name, the
                // last one sets currServerId and currZone.
                foreach (ServerInfo info in mLoginModel.idsServerInfoList)
                {
                    if (info.account_name == SDK_SPACE.SDK.userName)
                    {
                        mLoginModel.currServerId = info.server_id;
                        mLoginModel.currZone = info.zone;
                    }
                }
                // User preferences load asynchronously, and EVENT_RECEIVE_PREFERENCE fires when
                // they arrive. Meanwhile the account panel and the SDK view are hidden and the
                // enter panel opens on its enter-server state.
                ServerList.inst.ToLoadUserPreference(() =>
                {
                    mLoginModel.DispatchEvent(new CustomEvent(LoginModel.EVENT_RECEIVE_PREFERENCE));
                });

                mLoginModel.OpenLoginPanel(false);
                if (SDKView.Inst != null)
                    SDKView.Inst.Show(false);
                mLoginModel.OpenEnterPanel(true);
                if (loginView != null)
                    loginView.loginEnterPanel.ShowEnterServer();
            }
            // 验证token
            string url = UpdateConfig.loginVerifyUrl;
            // The token is checked on every successful SDK login, including when already logged
            // in. This uses only the primary URL, and SetSDKAccountInfo stores the result without
            // continuing any chain.
            GameUITools.GetWWWRes(
                string.Format(url, GameUITools.UrlEncode(SDK_SPACE.SDK.userName),
                    GameUITools.UrlEncode(SDK_SPACE.SDK.suid), GameUITools.UrlEncode(SDK_SPACE.SDK.ext)), SetSDKAccountInfo);
            mLoginModel.Md5Type = LoginModel.MD5Type.Normal;
        }
        else
        {
            OnSDKLoginFailed();
        }
    }

    private void SetSDKAccountInfo(string txt)
    {
        // Parses the reply with the same rules as VerifyAccount: at least seven "|@#"-separated
        // fields and a first field of 1. Anything else is logged along with the raw reply.
        string[] splitResult = Regex.Split(txt, "\\|@#");
        if (splitResult.Length >= 7)
        {
            int state = 0;
            if (int.TryParse(splitResult[0], out state) && state == 1)
            {
                SetInfo(splitResult);
            }
            else
            {
                Debug.Log("GetRealSuid Err:" + txt);
            }
        }
        else
        {
            Debug.Log("GetRealSuid Err:" + txt);
        }
    }

    private void SetInfo(string[] splitResult)
    {
        // Field positions are fixed: 1 suid, 2 user name, 3 ext, 4 sign, 5 time, 6 oauth. These
        // values replace the SDK's own values, so later requests use the server-confirmed ones.
        SDK_SPACE.SDK.suid = splitResult[1];
        SDK_SPACE.SDK.userName = splitResult[2];
        SDK_SPACE.SDK.ext = splitResult[3];
        SDK_SPACE.SDK.signStr = splitResult[4];
        // If parsing fails, TryParse writes 0 to LoginModel.sdkTime.
        int.TryParse(splitResult[5], out LoginModel.sdkTime);
        mLoginModel.oauth = splitResult[6];
        // When the active SDK is exactly FNSdk, it is also told the login finished and given the
        // oauth value.
        if (SDK_SPACE.GeneralSDK.Sdk != null && typeof(FNSdk) == SDK_SPACE.GeneralSDK.Sdk.GetType())
        {
            FNSdk.Instance().LogLoginFinish(SDK_SPACE.SDK.suid);
            FNSdk.Instance().SetOauth(mLoginModel.oauth);
        }
    }

    private void OnSDKLoginFailed()
    {
        // The SDK debug text is reduced to three player messages. A login-cancel message asks the
        // player to log in again, a timeout message asks them to check the network, and anything
        // else reports a generic account login failure.
        string message = SDK_SPACE.GeneralSDK.DebugMsg();
        if (message.Contains("取消登录"))
            message = "请重新登录游戏";
        else if (message.Contains("超时"))
            message = "登录超时，请检查网络设置后重新登录";
        else
            message = "账户登录失败";

        // Retrying restores OnAuthorize and reopens the enter panel. The PC SDK shows its own
        // view, and other SDKs start their native login. The second button has no handler.
        AlertContainer.ShowAlert(message, delegate()
        {
            SDK_SPACE.SDK.onAuthorize = OnAuthorize;
            mLoginModel.OpenEnterPanel(true);
            if (SDK_SPACE.GeneralSDK.Sdk != null && SDK_SPACE.GeneralSDK.Sdk.GetType() == typeof(SDK_SPACE.PC_SDK.PCSDK))
            {
                SDKView.Inst.Show(true);
            }
            else
            {
                SDK_SPACE.GeneralSDK.Login();
            }
        }, null, false, "重新登录", "返回");
    }

    public void OnRequiredSpecailLogin(IEvent obj)
    {
        // Connects to the current server's address and sends the cs_10000 packet carried in the
        // event data. A failed connection does nothing here.
        manager.socketManager.Connect(mLoginModel.serverInfo.ip, mLoginModel.serverInfo.port,
            delegate(bool isSuccess)
            {
                if (isSuccess)
                {
                    cs_10000 cs = (cs_10000)obj.eventData;
                    manager.socketManager.SendLogin((ushort)ProtoConst.cs_10000, cs);
                }
            });
    }

    public void OnRequiredLogin(IEvent obj)
    {
        // Returns quietly if the model, server info or socket manager is missing.
        if (mLoginModel == null || mLoginModel.serverInfo == null || manager == null || manager.socketManager == null)
            return;
        if (mLoginModel != null && mLoginModel.serverInfo != null)
            DebugUtil.Log("dev [BGP] OnRequiredLogin current 1 bgp: " + mLoginModel.serverInfo.BGP_IP + "," + mLoginModel.serverInfo.port);
        // The BGP address is copied before connecting, so the fallback uses the values from the
        // time of the request even if serverInfo changes meanwhile.
        string bgp_ip = mLoginModel.serverInfo.BGP_IP;
        int bgp_port = mLoginModel.serverInfo.BGP_Port;
        manager.socketManager.Connect(mLoginModel.serverInfo.ip, mLoginModel.serverInfo.port, delegate(bool isSuccess)
        {
            DebugUtil.Log("dev [BGP] OnRequiredLogin current 2 bgp: " + bgp_ip + "," + bgp_port);
            if (isSuccess)
            {
                DebugUtil.Log("dev [BGP] OnRequiredLogin current 3 bgp: " + bgp_ip + "," + bgp_port);
                cs_10001 cs = (cs_10001)obj.eventData;
                manager.socketManager.SendLogin((ushort)ProtoConst.cs_10001, cs);
            }
            else
            {
                // After a failed primary connection, the socket is closed. A non-empty BGP IP then
                // gets exactly one more attempt, delayed through FrameSlicer. If that attempt also
                // fails, nothing else happens.
                manager.socketManager.Close();

                DebugUtil.Log("dev [BGP] OnRequiredLogin current 4 bgp: " + bgp_ip + "," + bgp_port);
                if (!string.IsNullOrEmpty(bgp_ip))
                {
                    DebugUtil.Log("dev [BGP] OnRequiredLogin current 5 bgp: " + bgp_ip + "," + bgp_port);

                    System.Action actionBase = delegate()
                    {
                        DebugUtil.Log("dev [BGP] OnRequiredLogin current 6 bgp: " + bgp_ip + "," + bgp_port);
                        manager.socketManager.Connect(bgp_ip, bgp_port, delegate(bool isSuccessAgain)
                        {
                            DebugUtil.Log("dev [BGP] OnRequiredLogin current 7 bgp: " + bgp_ip + "," + bgp_port);
                            if (isSuccessAgain)
                            {
                                DebugUtil.Log("dev [BGP] OnRequiredLogin current 8 bgp: " + bgp_ip + "," + bgp_port);
                                cs_10001 cs = (cs_10001)obj.eventData;
                                manager.socketManager.SendLogin((ushort)ProtoConst.cs_10001, cs);
                            }
                        });
                    };
                    FrameSlicer.Delay(actionBase, 1);
                }
            }
        });
    }

    private void OnRequiredPlayerInfoData()
    {
        // Sent as the last step of sc_10003 handling, once the player has entered the game.
        manager.socketManager.SendLogin((ushort)ProtoConst.cs_10009, new cs_10009());
    }

    /**接收消息 */
    public void handleSocketMsg(int cmdCode, object proto)
    {
        switch (cmdCode)
        {
            #region 10001 登陆通讯服务器
            case (int)ProtoConst.sc_10001:
                // The server has answered the login. The current login info is saved as the last
                // one, and the account counts as logged in only for OPEN_SUCCESS_NEW or
                // OPEN_SUCCESS_IN_GAME.
                pb.sc_10001 sc = (pb.sc_10001)(proto);
                mLoginModel.IsLoginServer = true;    //标记已经登陆了
                mLoginModel.lastLoginInfoCs = mLoginModel.loginInfoCs;
                mLoginModel.isAccountsLogin = sc.result == (int)LoginResult.OPEN_SUCCESS_NEW || sc.result == (int)LoginResult.OPEN_SUCCESS_IN_GAME;
                mLoginModel.Roles = sc.role_list;
                // Auto-reconnect stays on for every result whose numeric value is at most
                // OPEN_SUCCESS_IN_GAME, and turns off for larger ones.
                reconnectModel.autoReconnect = sc.result <= (int)LoginResult.OPEN_SUCCESS_IN_GAME;

                DebugUtil.Log("|LOGIN_TAG| receive sc10001:" + sc.result + ", Role num:" + mLoginModel.Roles.Count);
                // A pending LoginAction takes priority over the automatic role choice below. It
                // runs only on a successful result and is then cleared.
                if (mLoginModel.LoginAction != null && mLoginModel.isAccountsLogin)
                {
                    mLoginModel.LoginAction();
                    mLoginModel.ResetLoginAction();//用过之后重置，防止缓存roleID登陆错误
                }
                else
                {
                    if (sc.result == (int)LoginResult.OPEN_SUCCESS_NEW)
                    {
                        if (mLoginModel.Roles.Count == 0)
                        {
                            GameUITools.ShowMsg("服务器错误，没有角色信息" + sc.role_list.Count);
                            return;
                        }
                        // Auto-login prefers the role whose id matches
                        // ServerList.inst.LastLoginUserID and falls back to the first role. For
                        // example, roles [7, 9] with a last id of 9 log in as 9, and a last id of
                        // 5 logs in as 7.
                        if (mLoginModel.IsAutoLoginRole)
                        {
                            role_info roleCurrent = mLoginModel.Roles.Find(r => r.user_id == ServerList.inst.LastLoginUserID);
                            if (roleCurrent != null)
                            {
                                mLoginModel.LoginRole(roleCurrent.user_id);
                            }
                            else if (mLoginModel.Roles.Count >= 1)
                            {
                                mLoginModel.LoginRole(mLoginModel.Roles[0].user_id);
                            }
                        }
                    }
                    else if (sc.result == (int)LoginResult.OPEN_SUCCESS_IN_GAME)
                    {
                        // With this result and auto-login on, the create-role scene opens and the
                        // title view is hidden.
                        if (mLoginModel.IsAutoLoginRole)
                        {
                            OpenCreateRoleScene();
                            TitleView.SetVisible(false);
                        }
                    }
                    else
                    {
                        LoadingView.ShowLoadingView(isShow: false);
                        if (sc.show_info != "") {
                            AlertContainer.ShowAlert(sc.show_info ?? "");
                        }
                        else
                        {
                            // Without a server message, the result code indexes errCode, so the
                            // message at that position is shown. The login action is then cleared
                            // and the socket closed.
                            GameUITools.ShowMsg(errCode[sc.result]);
                        }
                        mLoginModel.ResetLoginAction();
                        manager.socketManager.Close();
                        // An account error under an SDK re-attaches the three SDK handlers and
                        // asks the SDK to switch users.
                        if (sc.result == (int)LoginResult.OPEN_ACCOUNT_ERROR && SDK_SPACE.GeneralSDK.Sdk != null)
                        {
                            SDK_SPACE.SDK.onAuthorize = OnAuthorize;
                            SDK_SPACE.SDK.onLoginCancel = OnLoginCancel;
                            SDK_SPACE.SDK.onLoginOutSuccess = OnLoginOutSuccess;
                            SDK_SPACE.GeneralSDK.SwitchUser();
                        }
                    }
                }
                break;
            #endregion

            #region 10002 角色创建
            case (int)ProtoConst.sc_10002:
                LoadingView.ShowLoadingView(isShow: false);
                pb.sc_10002 sc1 = (pb.sc_10002)(proto);
                DebugUtil.Log("|LOGIN_TAG| receive sc10002:" + sc1.ret + ", Role num:" + mLoginModel.Roles.Count);
                // On failure, the reply code indexes a local message table. Entries 0 and 1 are
                // placeholders, and 1 never reaches it because 1 is the success value.
                if (sc1.ret != 1)
                {
                    GameUITools.ShowMsg((new string[] { "0", "1", "昵称已被占用", "已有角色", "名字不合法", "未知", "最多创角6个", "账号尚未登录", "账号已在游戏" })[sc1.ret]);
                    return;
                }

                mLoginModel.Roles = sc1.role_list;
                DebugUtil.Log("|LOGIN_TAG| Update Role Num:" + mLoginModel.Roles.Count);
                // The role count cached for the current server and platform is replaced by
                // removing old entries and adding a new one, so only one entry per pair remains.
                // The count is stored as text.
                ServerList.inst.ServerRoleCountList.RemoveAll(sr => sr.ServerId == mLoginModel.serverInfo.server_id && sr.PlatformId == mLoginModel.serverInfo.platform_id);
                ServerList.inst.ServerRoleCountList.Add(new ServerList.ServRole() { PlatformId = mLoginModel.serverInfo.platform_id, ServerId = mLoginModel.serverInfo.server_id, RoleNum = mLoginModel.Roles.Count + "" });
                // The SDK is told about the first role in the returned list, not necessarily the
                // new one.
                role_info firstRole = mLoginModel.Roles[0];
                SDK_SPACE.SDK.roleId = firstRole.user_id + "";
                SDK_SPACE.SDK.roleName = firstRole.nick_name;
                SDK_SPACE.GeneralSDK.LogCreateRole(SDK_SPACE.SDK.roleId, SDK_SPACE.SDK.roleName, SDK_SPACE.SDK.serverId, SDK_SPACE.SDK.serverName);
                firstCreateRole = true;
                // Logging in with -1 is followed by a wait for sc_10003. If it does not arrive
                // within 10 seconds, the account flag is cleared and the socket closed.
                mLoginModel.LoginRole(-1);

                manager.socketManager.WaitForCall((short)ProtoConst.sc_10003, () =>
                {
                    Debug.Log("创建角色登录超时，断开链接");
                    mLoginModel.isAccountsLogin = false;
                    manager.socketManager.Close();
                }, 10f);

                createRoleModel.DispatchEvent(new CustomEvent(CreateRoleModel.EVENT_DESTORY_SHOWROOM));

                break;
            #endregion

            #region 10003 登陆游戏
            case (int)ProtoConst.sc_10003:
                pb.sc_10003 sc3 = (pb.sc_10003)(proto);
                pb.role role_infos = sc3.role_info;
                DebugUtil.Log("|LOGIN_TAG| receive sc10003 user id:" + sc3.role_info.user_id);
                // SelfPlayer is initialized before the SDK logging below, because that logging
                // reads the level from SelfPlayer.inst.
                SelfPlayer.InitializeSelfPlayer(role_infos);
                if (SDK_SPACE.GeneralSDK.Sdk != null)
                {
                    SDK_SPACE.SDK.roleId = role_infos.user_id + "";
                    SDK_SPACE.SDK.roleName = role_infos.nick_name == null ? "" : role_infos.nick_name;
                    SDK_SPACE.GeneralSDK.LogSelectServer(SelfPlayer.inst[PlayerInfoType.Level] + "", SDK_SPACE.SDK.userName, SDK_SPACE.SDK.serverId);
                    SDK_SPACE.GeneralSDK.LogEnterGame(SDK_SPACE.SDK.roleId, SDK_SPACE.SDK.roleName, SelfPlayer.inst[PlayerInfoType.Level] + "", SDK_SPACE.SDK.serverId, SDK_SPACE.SDK.serverName);
                    SDK_SPACE.GeneralSDK.ShowFloatBar();
                }

                //判断是否从战斗跳转与登录界面
                //若是从战斗跳转该变状态，删除战斗界面
                mLoginModel.OpenLoginView(false);
                // Returning from a battle clears the battle map id and tells the guide model the
                // battle ended. isInBattle is cleared in every case.
                if (battleModel.isInBattle)
                {
                    battleModel.mapId = 0;
                    guideModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_BATTLE_END"));
                }
                battleModel.isInBattle = false;
                // After a first role creation, cs_10017 is sent and chat is flagged instead of
                // setting the map id, and the flag resets so later entries take the else path.
                if (firstCreateRole)
                {
                    manager.socketManager.SendLogin((ushort)ProtoConst.cs_10017, new cs_10017());
                    chatModel.firstCreateRole = true;
                    firstCreateRole = false;
                }
                else
                    //进入游戏不清理state,当重复进入同一地图，地图初始化完成不会再重新加载模型
                    sceneModel.mapId = 1001;
                // The game state and login flags are updated, and the entered role becomes the
                // last-login id that later auto-login looks up in sc_10001.
                mainModel.gameState = GameState.InGame;
                mLoginModel.isLogin = true;
                mLoginModel.IsAutoLoginRole = true;
                mLoginModel.currUserID = role_infos.user_id;
                mLoginModel.IsLoginInOnce = true;
                mLoginModel.ResetLoginAction();
                ServerList.inst.LastLoginUserID = role_infos.user_id;
                OnRequiredPlayerInfoData();
                break;
            #endregion
            case (int)ProtoConst.sc_10058:
                pb.sc_10058 sc58 = proto as pb.sc_10058;
                DebugUtil.Log("|LOGIN_TAG| receive sc10058:" + sc58.result);
                LoadingView.ShowLoadingView(isShow: false);
                // Results 1 and 4 both continue by sending cs_10003 to enter the game. Any other
                // result indexes errCode and appends the ban reason.
                switch (sc58.result)
                {
                    case 1:
                    case 4://登录成功进入角色界面
                        manager.socketManager.SendLogin((ushort)ProtoConst.cs_10003, new cs_10003());
                        break;
                    default:
                        GameUITools.ShowMsg(errCode[sc58.result] + sc58.ban_reason);
                        break;
                }
                break;
            case (int)ProtoConst.sc_10059:
                pb.sc_10059 sc59 = proto as pb.sc_10059;
                switch (sc59.result)
                {
                    case 0:
                        // Result 0 removes the deleted role from the cached list and tells
                        // listeners to refresh. Other results index a local message table, whose
                        // entry 0 is therefore never reached.
                        mLoginModel.Roles.RemoveAll(r => r.user_id == sc59.user_id);
                        DebugUtil.Log("|LOGIN_TAG| 10059 Update Role Num:" + mLoginModel.Roles.Count);
                        mLoginModel.DispatchEvent(new CustomEvent(LoginModel.EVENT_UPDATE_ROLE_LIST));
                        break;
                    default:
                        GameUITools.ShowMsg((new string[] { "玩家删除角色成功", "该角色在线", "角色不存在", "当前账号今天已删除过角色了，请明天再试" })[sc59.result]);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// 打开创角场景
    /// </summary>
    public void OpenCreateRoleScene(IEvent e = null)
    {
        // The login view is shown and the enter panel hidden before the create-role panel opens.
        mLoginModel.OpenLoginView(true);
        mLoginModel.OpenEnterPanel(false);
        createRoleModel.OpenMainPanel(true);
        // Re-setting the same map id is skipped, so a repeated call does not reload the scene.
        if (sceneModel.mapId == 1002)
            return;
        //设置地图,地图id会触发InitScene，加载地图
        sceneModel.mapId = 1002;

    }

    private void OnFocusChange(IEvent e)
    {
    }

    public void SDKCallBack(SDK_SPACE.PC_SDK.SDKCallback type, object obj = null)
    {
        DebugUtil.Log(string.Format("|LOGIN_TAG| SDKCallBack {0}", type.ToString()));
        switch (type)
        {
            case SDK_SPACE.PC_SDK.SDKCallback.LOAD_SDKVIEW:
                LoadPCSDKView();
                break;
            case SDK_SPACE.PC_SDK.SDKCallback.SHOW_VERIFY:
                SDKView.Inst.IsShowVerify = (bool)obj;
                break;
            case SDK_SPACE.PC_SDK.SDKCallback.UPDATE_VERIFY_TEXTURE:
                UpdateVerifyTexture(obj as Texture2D);
                break;
            case SDK_SPACE.PC_SDK.SDKCallback.SHOW_ERR:
                ShowErr(obj as string);
                break;
            case SDK_SPACE.PC_SDK.SDKCallback.NULL:
                break;
            case SDK_SPACE.PC_SDK.SDKCallback.FORBIDDEN_DIRECTLY:
                // A new empty GameObject carrying ForbiddenDirectlyOpen is created each time this
                // callback arrives.
                GameObject gameObject = new GameObject();
                gameObject.AddComponent<ForbiddenDirectlyOpen>();
                break;
            case SDK_SPACE.PC_SDK.SDKCallback.RECHECKLOGIN:
                break;
        }
        // After any callback type, a new SDK login is started if none has succeeded yet.
        if (!SDK_SPACE.SDK.isLoginSucceed)
            SDK_SPACE.GeneralSDK.Login();
    }

    private void LoadPCSDKView()
    {
        // The SDK view prefab is loaded only once and reused afterwards. While it loads, the enter
        // panel is opened at once.
        if (SDKView.Inst == null)
        {
            ViewUtils.LoadView("SDKView", "SDKViewAtlas", view =>
            {
                DebugUtil.Log("|LOGIN_TAG| SDKView loaded");
                SDKView.Inst = NGUITools.AddMissingComponent<SDKView>(view);
                SDKView.Inst.InitUI();
                SDKView.Inst.Show(true);
                SDKView.Inst.ShowLoginPanel(true);
            });
            mLoginModel.OpenEnterPanel(true);
        }
        else
        {
            SDKView.Inst.Show(true);
            SDKView.Inst.ShowLoginPanel(true);
        }
    }

    private void UpdateVerifyTexture(Texture2D text)
    {
        // Requires SDKView.Inst to exist, since the texture is passed straight to it.
        SDKView.Inst.UpdateVerifyTexture(text);
    }

    private void ShowErr(string str)
    {
        // The SDK error text is shown through the shared confirm popup.
        PopupConfirmView.instance.ShowMsg(str);
    }

    private void onGetLocationInfo()
    {
        // Runs once the SDK reports location info. If no chat model has been injected, the call is
        // ignored.
        if (chatModel != null)
            chatModel.DispatchEvent(new CustomEvent("EVENT_CHECK_REGION"));
    }
}
