/*
 * Lets the player pick, add or delete a saved account, then hands off to the region panel. The
 * model's idsServerInfoList holds the accounts, with the newest last. currServerInfo is the one
 * shown and used by OnLogin. OnLogin copies the account, server and zone into the model and SDK
 * fields. It then swaps to the enter panel and loads the user preference. When that load
 * completes, it raises the event that LoginEnterPanel's SelectLastServer handles. With no account
 * selected, the shared register panel opens instead.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Security.Cryptography;
using System;
using SDK_SPACE;
using Object = UnityEngine.Object;

/// <summary>
/// 登录面板
/// </summary>
public class LoginLoginPanel : PopContainer
{
    private LoginModel model;
    private SoundModel soundModel;
    private UIButton btnRegister;
    private UIButton btnLogin;
    private UIButton btnLogin2;
    private GameObject accounts;
    private UILabel labAccounts;
    private GameObject moreAccounts;
    private UIContainer itemTem;
    private UIContainer item2Tem;
    private UIGrid uiGrid;

    private ServerInfo currServerInfo;

    /// <summary>
    /// The register panel is static, so every instance of this class shares the last one found. It
    /// is reparented under the message layer so it shows above this panel.
    /// </summary>
    private static LoginEditorRegisterPanel editorRegiterPanel;
    private UIButton btnMore;
    private CupContestModel mCupContestModel;

    private void InitUI()
    {
        btnRegister = Find<UIButton>("btnRegister");
        btnLogin = Find<UIButton>("btnLogin");
        btnLogin2 = Find<UIButton>("btnLogin2");
        accounts = Find("accounts");
        btnMore = Find<UIButton>("btnMore");
        labAccounts = Find<UILabel>("labAccounts");
        moreAccounts = Find("more");
        itemTem = Find<UIContainer>("item");
        item2Tem = Find<UIContainer>("item2");

        uiGrid = Find<UIGrid>("itemGrid");
        editorRegiterPanel = Find<LoginEditorRegisterPanel>("editorRegistorPanel");
        if (editorRegiterPanel != null)
            editorRegiterPanel.parent = GameUITools.message.gameObject;

        UIEventListener.Get(accounts).onClick    = OnAccounts;
        UIEventListener.Get(btnMore.gameObject).onClick  = OnAccounts;
        UIEventListener.Get(btnLogin.gameObject).onClick = OnLogin;
        UIEventListener.Get(btnLogin2.gameObject).onClick = OnLogin2;
        UIEventListener.Get(btnRegister.gameObject).onClick = OnRegister;

        GameObject child1 = Find("Child1");
        GameObject child2 = Find("Child2");
        // Child1 shows on PC or with no SDK, and Child2 for platform SDK builds.
        bool isPC = GeneralSDK.Sdk == null || GeneralSDK.Sdk.GetType() == typeof(PCEditorSDK);
        child1.SetActive(isPC);
        child2.SetActive(!isPC);
    }

    private void OnLogin2(GameObject go)
    {
        if (GeneralSDK.Sdk != null)
        {
            model.OpenLoginPanel(true);
        }
    }

    protected override void ToShow()
    {
        // This is set before base.ToShow so the base show logic sees the new value.
        isShowCoverPanel = false;
        base.ToShow();
        if (isShowing)
        {
            if (soundModel != null) soundModel.PlayBgmIfDifferent(new SoundInfo(702014, true, SoundState.Play));
            ShowInitAccountsName();
        }
    }

    void Start()
    {
        base.Start();
    }
    /// <summary>
    /// 登入游戏
    /// </summary>
    /// <param name="go"></param>
    private void OnLogin(GameObject go = null)
    {
        if (currServerInfo != null)
        {
            // The account is written into model.serverInfo, which LoginEnterPanel's OnEnter later
            // copies onto the chosen server entry.
            model.serverInfo.account_name = currServerInfo.account_name;
            //选区是直接保存在model里面
            model.currServerId = currServerInfo.server_id;
            model.currZone = currServerInfo.zone;
            model.OpenEnterPanel(true);
            model.OpenLoginPanel(false);
            SDK.suid = model.serverInfo.account_name;
            SDK.platformId = currServerInfo.platform_id;
            // The editor SDK is given the account with an empty second argument and the entry's
            // platform fields.
            if (PCEditorSDK.Instance != null)
                PCEditorSDK.Instance.Login(model.serverInfo.account_name, "", currServerInfo.platform_id, currServerInfo.platformTag);
            // The preference event is dispatched only after loading completes, so the enter panel
            // picks the last server from fresh data.
            ServerList.inst.ToLoadUserPreference(() =>
            {
                LoginModel.Inst.DispatchEvent(new CustomEvent(LoginModel.EVENT_RECEIVE_PREFERENCE));
            });
        }
        else
        {
            OnRegister();
        }
    }

    private void OnRegister(GameObject go=null)
    {
        editorRegiterPanel.Show(true);
    }
    private void OnAccounts(GameObject go)
    {
        // With no saved accounts the dropdown would be empty, so the register panel opens instead.
        if (model.idsServerInfoList.Count <= 0)
        {
            OnRegister();
        }
        else
            ShowMoreAccounts(!moreAccounts.activeInHierarchy);
    }
    /// <summary>
    /// 显示多个帐号
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowMoreAccounts(bool isShow)
    {
        moreAccounts.SetActive(isShow);
        if (isShow)
        {
            GameUITools.ClearChild(uiGrid.gameObject);
            // Accounts are added from last to first, so the newest comes first in the grid. The
            // "other account" item always comes last.
            int i = model.idsServerInfoList.Count - 1;

            for (; i >= 0; i--)
            {
                ServerInfo info = model.idsServerInfoList[i];
                UIContainer item1 = GameUITools.AddNewChild<UIContainer>(uiGrid.gameObject, itemTem.gameObject);
                // The ServerInfo is stored on the item so the select and delete handlers can read
                // it back.
                item1.data = info;
                UILabel labName = item1.Find<UILabel>("Label");
                labName.text = info.account_name;
                UIButton del = item1.Find<UIButton>("btnDel");
                UIEventListener.Get(del.gameObject).onClick = OnDelAccounts;

                UIEventListener.Get(item1.gameObject).onClick = OnSelectAccounts;
            }

            UIContainer item2 = GameUITools.AddNewChild<UIContainer>(uiGrid.gameObject, item2Tem.gameObject);
            UIEventListener.Get(item2.gameObject).onClick = OnSelectOtherAccounts;

            uiGrid.Reposition();
        }
    }
    /// <summary>
    /// 跳到输入新帐号界面
    /// </summary>
    /// <param name="go"></param>
    private void OnSelectOtherAccounts(GameObject go)
    {
        ShowMoreAccounts(false);
        editorRegiterPanel.Show(true);
    }
    /// <summary>
    /// 选择其中一帐号
    /// </summary>
    /// <param name="go"></param>
    private void OnSelectAccounts(GameObject go)
    {
        UIContainer ui = go.GetComponent<UIContainer>();
        currServerInfo = ui.data as ServerInfo;
        SetAccountsName();
        ShowMoreAccounts(false);
    }
    private void SetAccountsName()
    {
        if (labAccounts == null)
            return;
        if (currServerInfo != null)
        {
            labAccounts.text = currServerInfo.account_name;

        }
        else
        {
            labAccounts.text = "点击输入帐号";
        }

    }
    private void OnDelAccounts(GameObject go)
    {
        // The click comes from the btnDel child, so the item container holding the data is found
        // by walking up the parents.
        UIContainer ui = NGUITools.FindInParents<UIContainer>(go);
        ServerInfo delInfo = ui.data as ServerInfo;
        model.DelIdsServerInfo(delInfo);
        // The entry is removed from both the model's store and the in-memory list before the
        // dropdown is rebuilt.
        model.idsServerInfoList.Remove(delInfo);
        ShowMoreAccounts(true);
        // If the deleted entry was the one shown, the display resets to the newest remaining
        // account or to the empty prompt.
        if (delInfo == currServerInfo)
        {
            ShowInitAccountsName();
        }

    }
    public override int ModelId
    {
        get { return 5; }
    }
    public override void InjectModel(Interface.Base.IModel modelI)
    {
        if (model != null) return;
        model = modelI as LoginModel;
        model.AddEventListener(LoginModel.EVENT_ADD_ACCOUNT, OnAddAccount);
    }
    public override int[] OtherModelId
    {
        get { return new[] { 11, 24 }; }
    }
    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        // The models are taken by position, index 0 as SoundModel and index 1 as CupContestModel.
        // A failed cast leaves the field null.
        soundModel = modelsI[0] as SoundModel;
        mCupContestModel = modelsI[1] as CupContestModel;
    }
    public void InitModel()
    {
        base.Init();
        InitUI();
        ShowInitAccountsName();
    }
    /// <summary>
    /// A newly added account is treated as selected and logged in right away.
    /// </summary>
    void OnAddAccount(Interface.Base.IEvent obj)
    {
        ShowInitAccountsName();
        OnLogin();
    }
    /// <summary>
    /// 默认显示使用过帐号最后一个
    /// </summary>
    private void ShowInitAccountsName()
    {
        if (model == null)
            return;
        List<ServerInfo> idsList = model.idsServerInfoList;
        if (idsList.Count > 0)
        {
            // The last entry is the most recently used account. An empty list clears the selection
            // so the label shows the input prompt.
            currServerInfo = idsList[idsList.Count - 1];
        }
        else
        {
            currServerInfo = null;
        }
        SetAccountsName();
    }
    public override void Dispose()
    {
        if (uiGrid != null)
        {
            GameUITools.ClearChild(uiGrid.gameObject);
        }
        base.Dispose();
    }
}
