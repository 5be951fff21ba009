/*
 * Shows a full-screen list of game servers, four per row, in a recycling vertical list, and lets
 * the player pick a server and then one of its roles. Each time the panel is shown, server strings
 * from ServerList are parsed, filtered, sorted and handed to a CircleListView, which calls
 * UpdateRow to fill each visible row. Picking a server row inserts role rows directly below it.
 * rowSelected records which row that is, and both RowNum and UpdateRow read it. Picking a
 * different server copies its data into model.serverInfo, reconnects the socket and runs
 * model.Login from Update on the main thread. After that, model.LoginAction expands the chosen row
 * and rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Interface.Base;
using Net.Http;

public class ChooseServerPanel : PopContainer
{
    private LoginModel model;
    private MainModel mainModel;
    private ReconnectModel reconnectModel;
    private GameObject closeBtn;
    private GameObject serverList;
    private GameObject row;
    private CircleListView clv;
    private const int rowNum = 4;
    /// <summary>
    /// Index of the server row whose roles are expanded below it; -1 means no row is expanded and
    /// every list row shows servers.
    /// </summary>
    private int rowSelected = -1;
    /// <summary>
    /// Set while ServerList.inst.Setup is in flight so that OnRefreshList cannot start a second
    /// load.
    /// </summary>
    private bool isLoadingServerList = false;
    /// <summary>
    /// Sorted, filtered servers rebuilt by LoadServersList; row r of the list shows entries r*4 to
    /// r*4+3.
    /// </summary>
    private List<ServerInfo> serverInfoList;

    private List<ServerInfo> searchRes = new List<ServerInfo>();

    /// <summary>
    /// Single pending slot that the socket callback fills and Update runs and clears; a second
    /// assignment before the next frame replaces the first.
    /// </summary>
    private Action mainThreadAction;
    private bool isReloginAccount = false;
    public override int ModelId
    {
        get { return 5; }
    }

    public override void InjectModel(IModel modelI)
    {
        model = modelI as LoginModel;
        // Both events only rebuild the existing list, so role counts and preferences shown in
        // cells refresh without reparsing servers.
        model.AddEventListener(LoginModel.EVENT_UPDATE_ROLE_LIST, ReRefreshList);
        model.AddEventListener(LoginModel.EVENT_RECEIVE_PREFERENCE, ReRefreshList);
    }

	public override int[] OtherModelId
	{
		get { return new int[]{4, 12}; }
	}
	
	public override void InjectOtherModels (List<IModel> modelsI)
	{
		mainModel = modelsI[0] as MainModel;
		reconnectModel = modelsI [1] as ReconnectModel;
	}

    public override void Dispose()
    {

    }

    protected override bool fullScreen
    {
        get { return true; }
    }


    protected override void ToShow()
    {
        base.ToShow();

        if (isShowing)
        {
            rowSelected = -1;
            // InitCircleScrollView returns early while clv is set, so the old view is removed and
            // cleared here to force a fresh one for the new list.
            if (clv != null) clv.Remove();
            clv = null;
            LoadServersList();
            GameUITools.ToTop(GameUITools.message.gameObject, gameObject);
        }
    }

    public void InitModel()
    {
        Init();
        InitUI();
    }

    private void InitUI()
    {
        closeBtn = Find("TopRight/QuitBtn");
        serverList = Find("ServerList");
        row = Find("RowOfServerList");
        isShowCoverPanel = true;
        UIEventListener.Get(closeBtn).onClick = OnClose;
    }

    private void ReRefreshList(IEvent e)
    {
        if (clv != null)
        {
            DebugUtil.Log("|LOGIN_TAG| update serv list, recv prefs or role num changed");
            clv.Rebuild();
        }
    }

    void OnRefreshList(GameObject go = null)
    {
        if (isLoadingServerList)
        {
            GameUITools.ShowMsg("服务器列表正在加载中。。");
            return;
        }
        isLoadingServerList = true;
        // The flag is cleared only inside the completion callback, so a Setup that never calls
        // back leaves refresh blocked.
        ServerList.inst.Setup(() =>
        {
            LoadServersList();
            isLoadingServerList = false;
        });
    }

    private void OnLoginServer(GameObject go)
    {
        if (Manager.Instance.socketManager.IsConnecting || isReloginAccount)
        {
            GameUITools.ShowMsg("登入中。。");
            //以防重复点击，把不可用的server按键变回无选中状态
            go.AddMissingComponent<UIToggle>().value = false;
            return;
        }

        // SetServerData names each server cell after its zone, so the zone is read back from the
        // clicked object's name.
        string zone = go.name;
        ServerInfo serverInfo = serverInfoList.Find(s => s.zone == zone);

        if (serverInfo == null)
        {
            DebugUtil.Log("|LOGIN_TAG| unknow serv, this is weird, it's supposed to valid");
            return ;
        }

        // When the account is logged in but no role is, and the clicked server is the current one,
        // the role rows are only expanded in place, with no reconnect.
        if (model.isAccountsLogin && !model.isLogin
            && serverInfo.server_id == model.serverInfo.server_id
            && serverInfo.zone == model.serverInfo.zone)//switch server
        {
            // Row of the server, e.g. the server at index 9 gives rowSelected 2, so its roles open
            // below the third row.
            rowSelected = serverInfoList.IndexOf(serverInfo) / 4;
            DebugUtil.Log("|LOGIN_TAG| OnLoginServer selected" + serverInfo.zoneName + ", role num:" + model.Roles.Count
                 + ", Role Logined:" + model.isLogin + ", rowSelected:" + rowSelected + ", Row num" + RowNum());
            clv.Rebuild();
            return;
        }

        SystemController.RecordDevInfo(1005);
        Action onSelectServer = delegate()
        {
            isReloginAccount = false;

            DebugUtil.Log("|LOGIN_TAG| OnLoginServer, role num:" + model.Roles.Count + "Role Logined:" + model.isLogin);
            // The chosen entry's fields are copied into the existing model.serverInfo object
            // rather than replacing it, and the result is then passed to AddIdsServerInfo.
            model.serverInfo.zone = serverInfo.zone;
            model.serverInfo.ip = serverInfo.ip;
            model.serverInfo.port = serverInfo.port;
            model.serverInfo.platformTag = serverInfo.platformTag;
            model.serverInfo.platform_id = serverInfo.platform_id;
            model.serverInfo.server_id = serverInfo.server_id;
            model.serverInfo.zone = serverInfo.zone;
            model.serverInfo.open_time = serverInfo.open_time;
            model.serverInfo.tips = serverInfo.tips;
            model.AddIdsServerInfo(model.serverInfo);

            //logined accounts, and select another zone
            model.LoginAction = () =>
            {
                DebugUtil.Log("|LOGIN_TAG| OnLoginServer selected" + serverInfo.zoneName + ", role num:" + model.Roles.Count);
                rowSelected = serverInfoList.IndexOf(serverInfo) / 4;
                clv.Rebuild();
                if (model.Roles.Count < 1)
                    OnAddRole();
                model.currServerId = model.serverInfo.server_id;
                model.currZone = model.serverInfo.zone;

                model.DispatchEvent(new CustomEvent(LoginModel.EVENT_LOAD_SERVER_LIST));

                LoadingView.ShowLoadingView(false, "加载中", 0);
            };
            // The delegate is built and then invoked immediately, so selection and relogin happen
            // in the same click.
            ReLogin();

        };
        onSelectServer();
    }



    /// <summary>
    /// Clears the login flags, turns off autoReconnect and resets game state before closing and
    /// reopening the socket to model.serverInfo. On success it queues model.Login for Update; on
    /// failure it drops the pending LoginAction and hides the loading view.
    /// </summary>
    private void ReLogin()
    {
        DebugUtil.Log("|LOGIN_TAG| Relogin");
        // Turned off before socketManager.Close so that reconnectModel's setting is already false
        // when the socket is closed on purpose.
        reconnectModel.autoReconnect = false;
        model.isLogin = false;
        model.isAccountsLogin = false;
        model.IsAutoLoginRole = false;
        model.ResetGameState2Login(mainModel);

        LoadingView.ShowLoadingView(true, "登录中……", 20f);
        Manager.Instance.socketManager.Close();
        DebugUtil.Log("|LOGIN_TAG| reconnect socket");
        Manager.Instance.socketManager.Connect(model.serverInfo.ip, model.serverInfo.port, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                DebugUtil.Log("|LOGIN_TAG| reconnect successed");
                //model.Login() will cause Crash in UnityException: get_isActiveAndEnabled can only be called from the main thread
                this.mainThreadAction = ()=>{
                    model.Login();
                };
            }
            else
            {
                DebugUtil.Log("|LOGIN_TAG| establishing socket failed, can't login");
                model.ResetLoginAction();
                LoadingView.ShowLoadingView(false, "加载中", 0);
                GameUITools.ShowMsg("连接服务器失败");
            }
                

        });
    }

    void OnAddRole(GameObject go=null)
    {
        // Six is the role cap; at six or more only a message is shown and role creation does not
        // open.
        if (model.Roles.Count >= 6)
        {
            GameUITools.ShowMsg("最多可创建" + 6 + "个角色");
        }
        else
        {
            model.OpenChooseServerPanel(false);

            model.DispatchEvent(new CustomEvent(LoginModel.EVENT_OPEN_CREATE_ROLE_SCENE));
        }
    }

    /// <summary>
    /// Role cells are named after user_id by SetRoleData, so go.name parses to the role id; any
    /// other name makes long.Parse throw.
    /// </summary>
    private void OnChooseRole(GameObject go)
    {
        // With a role already logged in, the socket is reset through ReLogin and the new role is
        // logged in from LoginAction; otherwise the role logs in on the current connection.
        if (model.isLogin)
        {
            model.ResetLoginAction();
            model.LoginAction = delegate()
            {
                model.LoginRole(long.Parse(go.name));
                LoadingView.ShowLoadingView(false, "加载中", 0);
            };
            ReLogin();
        }
        else
            model.LoginRole(long.Parse(go.name));

		LoadingView.ShowLoadingView(true, "登录中……",1);
        // The loading view is hidden when the socket manager delivers the awaited call 10058.
        Manager.Instance.socketManager.WaitForCall(10058, () =>
        {
            LoadingView.ShowLoadingView(false, "加载中", 0);
        });
    }

    protected override void OnClose(GameObject go = null)
    {
        //此方法为关闭按键时触发
        base.OnClose(go);
        model.IsAutoLoginRole = false;
        model.OpenChooseServerPanel(false);
        if (!model.isLogin)
            model.OpenEnterPanel(true);

        // Clearing the expanded row keeps the next layout from inserting role rows.
        rowSelected = -1;
    }

    /// <summary>
    /// Unity calls Update on the main thread each frame, which is what makes the deferred login
    /// there run on that thread.
    /// </summary>
    void Update()
	{
		if (mainThreadAction != null) {
			mainThreadAction ();
			mainThreadAction = null;
		}
	}

    void LoadServersList()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // callback that arrives after the panel is destroyed stops here.
        if (this == null || gameObject == null)
            return;

        serverInfoList = new List<ServerInfo>();

        List<string> serverStringList = ServerList.inst.GetServerStringList();

        foreach (var s in serverStringList)
        {
            ServerInfo si = new ServerInfo();
            // Each entry is split on '|' and needs at least twelve fields; fewer fields throw
            // IndexOutOfRangeException, and a non-numeric port or number field makes Parse throw.
            var sa = s.Split('|');
            si.zone = sa[0];
            si.zoneName = sa[1];
            si.ip = sa[2];
            si.port = int.Parse(sa[3]);
            si.platform_id = sa[4];
            si.server_id = sa[5];
            si.server_state = sa[6];
            si.server_open = int.Parse(sa[7]);
            si.server_display = int.Parse(sa[8]);
            si.open_time = int.Parse(sa[9]);
            si.tips = sa[10];
            si.recommand_priority = long.Parse(sa[11]);
			// Servers with server_display 1 are always listed; any other server is listed only
			// when its open_time is not later than the current time converted by TimeUtils.
			if(si.server_display == 1){
				serverInfoList.Add(si);
			}else{
                if(si.open_time>TimeUtils.ConvertDateTimeInt(System.DateTime.Now)){
                    //服务器还没开服
                }
                else
                {
                    serverInfoList.Add(si);
                }
			}
        }

        serverInfoList.Sort(OnSortServerList);

        // The view is created only if missing, and the rebuild is sliced to a later frame by
        // FrameSlicer so it does not run inside this call.
        InitCircleScrollView();

		FrameSlicer.Slice(FrameActionType.Public, ()=>{
			clv.Rebuild();
		});
    }

    void InitCircleScrollView()
    {
        if (clv != null)
            return ;
        CircleListViewDelegate d = new CircleListViewDelegate();
        d.width = 1000;
        d.height = 430;
        d.cellWidth = 1000;
        d.cellHeight = 96;
        d.movement = UIScrollView.Movement.Vertical;
        d.getOriginalItem = () =>
        {
            return row;
        };
        d.getItemCount = RowNum;
        d.onUpdateItem = UpdateRow;
        clv = CircleListView.Create(serverList, d);
        clv.transform.localPosition = new Vector3(454, -200, 0);
        // The scroll view's depth is set one above this panel's UIPanel depth, and the panel is
        // added first if it is missing.
        int depth = gameObject.AddMissingComponent<UIPanel>().depth + 1;
        clv.SetScrollViewDepth(depth);

    }

    int RowNum()
    {
        // Rows are server rows plus, when a row is expanded, ceil((roles + 1) / 4) role rows. For
        // example, 10 servers, rowSelected 1 and 5 roles give 3 + 2 = 5 rows.
        return (int)Mathf.Ceil(1.0f * serverInfoList.Count / 4) + (rowSelected >= 0 ? (int)Mathf.Ceil((model.Roles.Count + 1) / 4f)  : 0);
    }

    /// <summary>
    /// Maps a list row to servers or roles around the expanded row. With rowSelected 1 and 5 roles
    /// (2 role rows), rows 0–1 show servers from 0 and 4, rows 2–3 show roles from 0 and 4, and row
    /// 4 maps back to server row 2, which shows servers from 8.
    /// </summary>
    void UpdateRow(GameObject go, int realIndex)
    {
        int i = 0;
        if(rowSelected < 0)
        {
            i = realIndex;
        }
        else if (rowSelected >= realIndex)
        {
            i = realIndex;
        }
        else
        {
            // Role rows occupy realIndex values rowSelected+1 through rowSelected+roleRows; the
            // offset into the role list is the role row number times four.
            if(rowSelected + Mathf.Ceil((model.Roles.Count +1) / 4f) >= realIndex)
            {
                DisplayRoles(go, (realIndex - rowSelected - 1) * 4);
                return ;
            }
            i = realIndex - (int)Mathf.Ceil((model.Roles.Count + 1) / 4f);
        }

        DisplayServers(go, i * 4);
    }

    void UpdateOne(GameObject go, int realIndex)
    {
        if(searchRes.Count > realIndex)
            SetServerData(go.transform, searchRes[realIndex]);
    }

    void DisplayServers(GameObject go, int servIndex)
    {
        int count = 0;
        // Each row prefab carries both a Servers and a Roles group; this method fills the Servers
        // cells, hides cells past the end of serverInfoList, and shows only that group.
        var servers = go.transform.FindChild("Servers");
        var roles = go.transform.FindChild("Roles");
        int serversCount = servers.childCount;
        while (count < serversCount)
        {
            var widget = servers.GetChild(count);
            if (servIndex < serverInfoList.Count)
            {
                widget.gameObject.SetActive(true);
                SetServerData(servers.GetChild(count), serverInfoList[servIndex]);
            }
            else
                servers.GetChild(count).gameObject.SetActive(false);

            UIToggle uiToggle = widget.GetComponent<UIToggle>();
            // Each cell's toggle is added to UIToggle.list only if it is not already there, so
            // reused rows do not add duplicates.
            if (!UIToggle.list.Contains(uiToggle))
            {
                UIToggle.list.Add(uiToggle);
            }

            count++;
            servIndex++;
        }
        servers.gameObject.SetActive(true);
        roles.gameObject.SetActive(false);
    }

    void DisplayRoles(GameObject go, int roleIndex)
    {
        int count = 0;
        var servers = go.transform.FindChild("Servers");
        var roles = go.transform.FindChild("Roles");
        int rolesCount = roles.childCount;
        while (count < rolesCount)
        {
            // The + 1 in the role row count can leave a role row whose cells all fall past the
            // last role; such cells, at Count and beyond, stay hidden.
            if (roleIndex < model.Roles.Count)
            {
                roles.GetChild(count).gameObject.SetActive(true);
                SetRoleData(roles.GetChild(count), model.Roles[roleIndex].user_id, model.Roles[roleIndex].nick_name, model.Roles[roleIndex].level + "级", 0);
            }
            else if (roleIndex == model.Roles.Count)
            {
                roles.GetChild(count).gameObject.SetActive(false);
            }
            else
                roles.GetChild(count).gameObject.SetActive(false);
            count++;
            roleIndex++;
        }
        servers.gameObject.SetActive(false);
        roles.gameObject.SetActive(true);
    }

    void SetServerData(Transform t, ServerInfo s)
    {
        var index = t.FindChild("ServerNo");
        if (index != null)
            index.GetComponent<UILabel>().text = "";
        var name = t.FindChild("ServerName");
        if (name != null)
            name.GetComponent<UILabel>().text = s.zoneName;
 
        // Role counts per server are matched by both platform id and server id; an empty RoleNum
        // hides the count label and the figure sprite, and the label text falls back to "0".
        ServerList.ServRole temp = ServerList.inst.ServerRoleCountList.Find(r => r.PlatformId == s.platform_id && r.ServerId == s.server_id);

        var roleNum = t.FindChild("RoleNum");
        if (roleNum != null) 
        {
            roleNum.gameObject.SetActive(!string.IsNullOrEmpty(temp.RoleNum));
            roleNum.GetComponent<UILabel>().text = string.IsNullOrEmpty(temp.RoleNum) ? "0" : temp.RoleNum;
        }
        var man = t.FindChild("Sprite/Sprite");
        if (man != null)
            man.gameObject.SetActive(!string.IsNullOrEmpty(temp.RoleNum));

        var newImg = t.FindChild("New");
        if (newImg != null)
            newImg.gameObject.SetActive(s.server_state.IndexOf("新") > 0);

        t.name = s.zone??"";

        // A cell is checked only while a row is expanded and its ip and port match the current
        // server.
        if (rowSelected >= 0 && model.serverInfo.ip == s.ip && model.serverInfo.port == s.port)
            t.GetComponent<UIToggle>().value = true;

        // The drag forwarder lets swipes that start on a cell still scroll the list.
        NGUITools.AddMissingComponent<UIDragScrollView>(t.gameObject);
        UIEventListener.Get(t.gameObject).onClick = OnLoginServer;
    }

    void SetRoleData(Transform t, long uid, string name, string lv, int iconID = 0)
    {
        var lvObj = t.FindChild("Lv");
        if (lvObj != null)
            lvObj.GetComponent<UILabel>().text = lv;
        var nameObj = t.FindChild("Name");
        if (nameObj != null)
            nameObj.GetComponent<UILabel>().text = name;
        var iconObj=t.FindChild("Icon");
        // The head icon is loaded only for a positive iconID; DisplayRoles always passes 0, so
        // role cells show no icon.
        if (iconObj != null && iconID > 0)
        {
            UISprite headImg = iconObj.GetComponent<UISprite>();
            headImg.enabled = true;
            headImg.width = 68;
            headImg.height = 68;
            IconUtils.LoadIcon(iconObj.GetComponent<UISprite>(), "HeroHeadAtlas", iconID);
        }
        else if(iconObj != null)
        {
            iconObj.GetComponent<UISprite>().enabled = false;
        }

        t.name = uid + "";

        NGUITools.AddMissingComponent<UIDragScrollView>(t.gameObject);
        UIEventListener.Get(t.gameObject).onClick = OnChooseRole;
    }

    /// <summary>
    /// Servers where the player has roles sort first; ties go to higher recommand_priority, then to
    /// the later open_time, so among equal servers newer ones come first.
    /// </summary>
    static int OnSortServerList(ServerInfo x, ServerInfo y)
    {
        ServerList.ServRole xRoles, yRoles;
        xRoles = ServerList.inst.ServerRoleCountList.Find(temp => temp.PlatformId == x.platform_id && temp.ServerId == x.server_id);

        yRoles = ServerList.inst.ServerRoleCountList.Find(temp => temp.PlatformId == y.platform_id && temp.ServerId == y.server_id);

        if (string.IsNullOrEmpty(xRoles.RoleNum) && !string.IsNullOrEmpty(yRoles.RoleNum))
        {
            return 1;
        }
        else if (!string.IsNullOrEmpty(xRoles.RoleNum) && string.IsNullOrEmpty(yRoles.RoleNum))
        {
            return -1;
        }

        if (x.recommand_priority < y.recommand_priority)
        {
            return 1;
        }
        else if (x.recommand_priority == y.recommand_priority)
        {
            if (x.open_time < y.open_time)
            {
                return 1;
            }
            else if (x.open_time == y.open_time)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            return -1;
        }

    }
}
