/*
 * This is an editor login form. It copies the text inputs into the LoginModel's serverInfo, then
 * either starts a login (btnLogin) or only registers the account and raises EVENT_ADD_ACCOUNT
 * (btnSkip). Two more buttons preset the IP and port. Awake binds fields to child objects by name,
 * and Start then fills them with defaults. The model arrives only through InjectModel, so it must
 * be injected before any button is pressed.
 */
using System;
using Interface.Base;
using UnityEngine;

public class LoginEditorRegisterPanel : PopContainer
{

    private LoginModel model;
    UIInput textPlatform;
    UIInput textIp;
    UIInput textPort;
    UIInput textName;
    UIInput textServerId;
    UIInput gmAccount;
    UIInput gmPassword;
    UIButton btnLogin;
    UIButton btnSkip;
    UIButton btn2;
    UIButton btn3;
    UIButton btnClose;





    void Awake ()
    {
        btnClose = this.Find<UIButton>("btnClose");
        UIEventListener.Get(btnClose.gameObject).onClick = OnClose;

        textPlatform = this.Find<UIInput>("platformId");
        textIp = this.Find<UIInput>("ip");
        textPort = this.Find<UIInput>("port");
        textName = this.Find<UIInput>("name");
        textServerId = this.Find<UIInput>("serverId");

        gmAccount = this.Find<UIInput>("gmAccount");
        gmPassword = this.Find<UIInput>("gmPassword");

        btnSkip = this.Find<UIButton>("btn0");
        btnLogin = this.Find<UIButton>("btn1");
        // Field and child names cross here: the btn2 field holds the child named "btn3", and btn3
        // holds "btn2".
        btn2 = this.Find<UIButton>("btn3");
        btn3 = this.Find<UIButton>("btn2");


        UIEventListener.Get(btnLogin.gameObject).onClick = onBtnLogin;
        UIEventListener.Get(btnSkip.gameObject).onClick = OnBtnSkip;
        UIEventListener.Get(btn2.gameObject).onClick = onBtn2;
        UIEventListener.Get(btn3.gameObject).onClick = onBtn3;





    }







	
	/// <summary>
	/// base.Start runs first. Then the form is prefilled with platform and server id "1" and the
	/// internal address and port, leaving the account name blank.
	/// </summary>
	public override void Start ()
	{
		base.Start ();
        textName.value = "";
        textPlatform.value = "1";
        textIp.value = "172.16.11.96";
        textPort.value = "12001";

        textServerId.value = "1";
	}





 
    private void SaveTheGmAccount()
    {
    }

    private void DoShow()
    {
    }

    private void DoClose()
    {
    }

    private void onBtn2(UnityEngine.GameObject go = null)
    {
        SaveTheGmAccount();
        foreach (var server in ServerList.inst.GetServerStringList())
        {
            if (server.IndexOf(LoginModel.MatchServerName) > 0)
            {//在列表匹配 LoginModelbase
                var serverInfo = server.Split('|');
                textIp.value = serverInfo[2];
                textPort.value = serverInfo[3];
                return ;
            }
        }

        textIp.value = "172.16.11.96";
        textPort.value = "12001";
    }


    private void onBtn3(UnityEngine.GameObject go = null)
    {
        SaveTheGmAccount();
        // This makes no lookup; it sets a fixed alternative IP with the usual port.
        textIp.value = "203.0.113.10";
        textPort.value = "12001";
    }



    void onBtnLogin(UnityEngine.GameObject go = null)
    {
        SaveTheGmAccount();
        if (!CheckUpName(textName.value))
        {
            return;
        }

        DebugUtil.Log("ip:" + textIp.value + "   name:" + textName.value);
        model.serverInfo.ip = textIp.value;
        // int.Parse throws a FormatException on an empty or non-numeric port. By then ip has
        // already been written to the model.
        model.serverInfo.port = int.Parse(textPort.value);
        model.serverInfo.account_name = textName.value;
        model.serverInfo.platform_id = textPlatform.value;
        model.serverInfo.server_id = textServerId.value;

        // Only an SDK of exactly type PCEditorSDK (not a subclass) is told about the account.
        // Platform id is passed in both of the last two arguments.
        if (SDK_SPACE.GeneralSDK.Sdk.GetType() == typeof(SDK_SPACE.PCEditorSDK))
            SDK_SPACE.PCEditorSDK.Instance.Login(model.serverInfo.account_name, "", model.serverInfo.platform_id, model.serverInfo.platform_id);
        model.IsAutoLoginRole = true;
        model.Login();
        Show(false);
    }

    void OnBtnSkip(UnityEngine.GameObject go = null)
    {
        SaveTheGmAccount();
        if (!CheckUpName(textName.value))
        {
            return;
        }


        // Skip stores a ServerInfo with an empty zone and no IP or port, and mirrors the ids into
        // the current serverInfo. It never calls Login, so EVENT_ADD_ACCOUNT listeners decide what
        // comes next.
        ServerInfo info = new ServerInfo();
        info.account_name = textName.value;
        info.platform_id = textPlatform.value;
        info.server_id = textServerId.value;
        info.zone = "";
        model.AddIdsServerInfo(info);

        model.serverInfo.account_name = textName.value;
        model.serverInfo.platform_id = textPlatform.value;
        model.serverInfo.server_id = textServerId.value;
        
        if (SDK_SPACE.GeneralSDK.Sdk.GetType() == typeof(SDK_SPACE.PCEditorSDK))
            SDK_SPACE.PCEditorSDK.Instance.Login(model.serverInfo.account_name, "", model.serverInfo.platform_id, model.serverInfo.platform_id);
        model.DispatchEvent(new CustomEvent(LoginModel.EVENT_ADD_ACCOUNT));
        Show(false);
    }


    /// <summary>
    /// Rejects an empty name first. It then tests each character of fbiddenStr in turn and fails on
    /// the first one the name contains; for example, "ab#c" stops at '#'. The message shows the
    /// whole forbidden set.
    /// </summary>
    private bool CheckUpName(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            GameUITools.ShowMsg("请手动输入帐号");
            return false;
        }

        string fbiddenStr = "~！#￥%……&*()（）。？，：；“”\"\"、\\/][{}";
        string userName = textName.value;

        for (int i = 0; i < fbiddenStr.Length; i++)
        {
            if (userName.Contains(fbiddenStr[i].ToString()))
            {
                GameUITools.ShowMsg("用户名不能包含 " + fbiddenStr + " 等字符");
                return false;
            }
        }
        return true;

    }
	

  
    public override int ModelId
    {
        get { return 5; }
    }

    public override void InjectModel(IModel modelI)
    {
        // The "as" cast leaves model null if any other model type is injected, and every button
        // handler would then fail.
        model = modelI as LoginModel;
    }

	
    protected override void ToShow()
    {
        base.ToShow();

        // Checks isShowing after base.ToShow() has run, and calls DoShow when showing or DoClose
        // otherwise.
        if (isShowing)
        {
            DoShow();
        }
        else
        {
            DoClose();
        }
    }





}
