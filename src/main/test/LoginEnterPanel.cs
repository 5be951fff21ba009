/*
 * Lets the player pick a game region and enter the game once an account is chosen. Injected
 * LoginModel events drive the displayed server. When the server list loads, ShowEnterServer runs.
 * When the user preference arrives, SelectLastServer runs. Each writes the chosen server id and
 * zone back into the model and its two labels. OnEnter reads that zone to find the server and
 * starts the model's login after a delay. Listeners are added once in InjectModel and removed in
 * Dispose.
 */
using System.Collections.Generic;
using UnityEngine;
using SDK_SPACE;

/**
  选择游戏地区以及入游戏主界面
 **/
public class LoginEnterPanel : PopContainer
{
    private LoginModel model;
    private SystemModel systemModel;
    private SoundModel soundModel;

    private UIContainer currServer;
    private UIButton btnBack;
    private UIButton btnEnter;
    private UIButton btnMore;
    private GameObject more;
    private UIGrid itemGrid;
    private UIContainer itemTem;

    private GameObject child;
    private GameObject sprite;

    private UILabel labZone;
    private UILabel labZoneName;

    UITexture text;
    private const int effectItemID = 16595;
    GameObject effectItem;
    private const float EFFECT_PIC_SCALE = 1.777777777777777f;
    /// <summary>
    /// 缓存道具的大小
    /// </summary>
    Vector3 effectItemLocalScale = new Vector3(-1, -1, -1);
    private int screenWidth = -1;
    private int screenHeight = -1;
    Camera ca;
    public static List<ServerInfo> serverInfoList
    {
        get { return ServerList.inst.serverInfoList; }
    }
    private void Awake()
    {
        InitUI();
    }
    protected override bool fullScreen
    {
        get { return false; }
    }
    private bool IsUIInit = false;
    private void InitUI()
    {
        // Awake and InitModel both call this, so the guard keeps handlers from being attached
        // twice and the sprite depth from being raised twice.
        if (IsUIInit) return;
        more = Find("more");
        child = Find("Child");
        sprite = Find("Sprite");

        btnMore = Find<UIButton>("btnMore");
        currServer = Find<UIContainer>("currServer");
        btnBack = Find<UIButton>("btnBack");
        btnEnter = Find<UIButton>("btnEnter");
        itemGrid = Find<UIGrid>("itemGrid");
        itemTem = Find<UIContainer>("item");

        labZone = Find<UILabel>("currServer/Child/zone");
        labZoneName = Find<UILabel>("currServer/Child/zoneName");
        text = Find<UITexture>("Texture");

        UIWidget wig = sprite.GetComponent<UIWidget>();
        // Raising the depth by one makes NGUI draw this sprite above sibling widgets that shared
        // its old depth.
        wig.depth = wig.depth + 1;

        UIEventListener.Get(btnMore.gameObject).onClick = OnCurrServer;
        UIEventListener.Get(currServer.gameObject).onClick = OnCurrServer;
        UIEventListener.Get(btnBack.gameObject).onClick = OnBack;
        UIEventListener.Get(btnEnter.gameObject).onClick = OnEnter;
        IsUIInit = true;
    }
    /// <summary>
    /// 返回登录面板
    /// </summary>
    /// <param name="go"></param>
    private void OnBack(GameObject go)
    {
        // Without an SDK the enter panel closes itself. With one it stays open while the login
        // panel opens over it.
        if (GeneralSDK.Sdk == null)
        {
            model.OpenEnterPanel(false);
        }
        model.OpenLoginPanel(true);
        btnBack.gameObject.SetActive(false);
    }
    [ContextMenu("ToShow")]
    protected override void ToShow()
    {
        base.ToShow();
        if (isShowing)
        {
            // The sound model is optional here because its cast in InjectOtherModels may yield
            // null.
            if (soundModel != null) soundModel.PlayBgmIfDifferent(new SoundInfo(702014, true, SoundState.Play));

            ShowEnterServer();
            SystemController.RecordDevInfo(1003);
            if (LoadingView.ins != null && LoadingView.ins.loadScenePanel != null)
                LoadingView.ins.loadScenePanel.Show(false);

        }

        // The camera, when set, follows the panel's visibility, so it is also hidden when showing
        // fails.
        if (ca != null)
            ca.gameObject.SetActive(isShowing);
    }

    void OnlyBg(bool onlyBg)
    {
        child.SetActive(onlyBg);
        sprite.SetActive(onlyBg);
    }
    private void Update()
    {
        if (IsUIInit && isActiveAndEnabled)
        {
            // Child and Sprite stay visible only while the SDK reports a successful login;
            // otherwise only the background shows.
            OnlyBg(SDK_SPACE.SDK.isLoginSucceed);
        }
    }



    public void ShowEnterServer(Interface.Base.IEvent obj = null)
    {
        DebugUtil.Log("设置进入的服务器");
        // If the model, the server list or either label is missing, the method does nothing.
        if (model == null || serverInfoList == null || serverInfoList.Count == 0 || labZone == null || labZoneName == null)
        {
        }
        else
        {
            ServerInfo info = serverInfoList.Find(s => s.zone == model.currZone);

            // 如果没有找到当前选择的, 那么就找优先级最高的
            if (info == null)
            {
                // The fallback picks the highest recommand_priority, and the strict greater-than
                // keeps the earliest on ties. For priorities [3, 7, 7] it picks index 1.
                long priority = serverInfoList[0].recommand_priority;
                info = serverInfoList[0];

                for (int i = 0; i < serverInfoList.Count; i++)
                {
                    if (serverInfoList[i].recommand_priority.CompareTo(priority) > 0)
                    {
                        priority = serverInfoList[i].recommand_priority;
                        info = serverInfoList[i];
                    }
                }
            }

            // Writing both fields back makes OnEnter's later lookup by currZone find this same
            // entry.
            model.currServerId = info.server_id;
            model.currZone = info.zone;
            labZone.text = info.server_id + "区";

            labZoneName.text = info.zoneName ?? "";
        }
    }
    /// <summary>
    /// 设置上次登录的地区
    /// </summary>
    private void SelectLastServer(Interface.Base.IEvent e)
    {
        Debug.Log("设置为上次的服务器" + ServerList.inst.LastLoginServerID);
        if (string.IsNullOrEmpty(ServerList.inst.LastLoginServerID))
            return;

        // 设置到model里
        model.currZone = ServerList.inst.LastLoginServerID;

        if (labZone == null || labZoneName == null || serverInfoList.Count == 0)
            return;
        // A null zone compares as an empty string, and an empty LastLoginServerID never gets this
        // far.
        ServerInfo info = serverInfoList.Find(s => (s.zone ?? "") == ServerList.inst.LastLoginServerID);
        if (info == null)
        {
            DebugUtil.Log("没有上次的服务器记录");
            long priority = serverInfoList[0].recommand_priority;
            info = serverInfoList[0];

            for (int i = 0; i < serverInfoList.Count; i++)
            {
                if (serverInfoList[i].recommand_priority.CompareTo(priority) > 0)
                {
                    priority = serverInfoList[i].recommand_priority;
                    info = serverInfoList[i];
                }
            }
        }

        model.currServerId = info.server_id;
        model.currZone = info.zone;
        labZone.text = info.server_id + "区";

        labZoneName.text = info.zoneName ?? "";
    }
    float mLastEnterTime = 0;
    private void OnEnter(GameObject go)
    {
        // 入游戏太快, 服务器来不及验证导致报错
        if (mLastEnterTime + 1 > Time.realtimeSinceStartup)
            return;
        mLastEnterTime = Time.realtimeSinceStartup;
        if (Manager.Instance.socketManager.IsConnecting && !model.isAccountsLogin)
        {
            GameUITools.ShowMsg("登入中。。", false);
            return;
        }

        // The server is found by the zone last set by ShowEnterServer, SelectLastServer or the
        // login panel.
        ServerInfo serverInfo = serverInfoList.Find(s => s.zone == model.currZone);
        if (serverInfo == null)
        {
            GameUITools.ShowMsg("请选择服务器", false);
        }
        else if (GeneralSDK.Sdk != null && typeof(PCEditorSDK) != GeneralSDK.Sdk.GetType() && !SDK.isLoginSucceed)
        {
            GameUITools.ShowMsg("请先登录帐号", false);
        }
        else
        {
            FrameSlicer.Delay(() =>
              {
                  SystemController.RecordDevInfo(1005);
                  // The account name is copied from the current model.serverInfo into the list
                  // entry before that entry replaces it. Otherwise the account would be lost. The
                  // shared list entry is changed in place.
                  serverInfo.account_name = model.serverInfo.account_name;
                  model.serverInfo = serverInfo;
                  model.serverInfo.time = systemModel.serverTime;
                  DebugUtil.Log("|LOGIN_TAG| click enter btn, last role" + ServerList.inst.LastLoginUserID + "|FNSdk.isLoginSucceed:" + SDK_SPACE.SDK.isLoginSucceed);
                  model.IsAutoLoginRole = true;
                  model.Login();
              }, 2);
        }
    }
    /// <summary>
    ///  弹出选择服务器面板选择服务器
    /// </summary>
    /// <param name="go"></param>
    private void OnCurrServer(GameObject go)
    {
        model.OpenChooseServerPanel(true);
    }
    public override int ModelId
    {
        get { return 5; }
    }
    /// <summary>
    /// The null guard keeps the two listeners from being registered more than once; Dispose removes
    /// the same pair.
    /// </summary>
    public override void InjectModel(Interface.Base.IModel modelI)
    {
        if (model != null) return;
        model = modelI as LoginModel;
        model.AddEventListener(LoginModel.EVENT_RECEIVE_PREFERENCE, SelectLastServer);
        model.AddEventListener(LoginModel.EVENT_LOAD_SERVER_LIST, ShowEnterServer);
    }

    public override int[] OtherModelId
    {
        get { return new int[] { 1, 11 }; }
    }
    /// <summary>
    /// The models are taken by position: index 0 is cast to SystemModel and index 1 to SoundModel.
    /// A failed cast leaves the field null.
    /// </summary>
    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        if (systemModel != null) return;
        systemModel = modelsI[0] as SystemModel;
        soundModel = modelsI[1] as SoundModel;
    }

    public void InitModel()
    {
        InitUI();
        base.Init();
        ShowEnterServer();
    }

    public override void Dispose()
    {

        if (model != null)
        {
            model.RemoveEventListener(LoginModel.EVENT_RECEIVE_PREFERENCE, SelectLastServer);
            model.RemoveEventListener(LoginModel.EVENT_LOAD_SERVER_LIST, ShowEnterServer);
        }
        DestoryItem();
        base.Dispose();
    }

    /// <summary>
    /// The item is hidden and its cached scale restored before it goes back to the resource pool,
    /// and then that pool is destroyed. This needs model to be set.
    /// </summary>
    private void DestoryItem()
    {
        if (effectItem != null)
        {
            effectItem.SetActive(false);
            if (effectItemLocalScale.x >= 0) effectItem.transform.localScale = effectItemLocalScale;
            model.manager.resourceManager.ReturnItem(effectItemID, effectItem);
            model.manager.resourceManager.DestroyItemPool(effectItemID);
            effectItem = null;
        }
    }
    void OnDestory()
    {
        DestoryItem();
    }
}
