/*
 * Full-screen mail popup that switches between a mailbox tab and a battle-result tab. The open
 * event can ask for a tab; a tab that is not open falls back to the mailbox. InjectOtherModels
 * passes the models to the tab buttons and the mailbox panel, subscribes to model events, and
 * draws. Those events then redraw the tabs, the list, the selected mail and the red points.
 */
using UnityEngine;
using System.Collections.Generic;
using com.game.manager;
using com.game.module.core;
using Interface.Base;
using SystemOpenModule;

public class MailView : PopContainer
{
    public enum MailPanelType
    {
        /// <summary>
        /// Values 1 and 2 match the tab button numbers that MailViewButtons raises and maps back
        /// with (int)type - 1.
        /// </summary>
        mailBox = 1,  //mail
        battleResult = 2,   //battle result    
    }

    MailPanelType mPanelType = MailPanelType.mailBox;
    IEvent mShowEvent = null;

    MailModel mMailModel;
    BagModel mBagModel;
    SystemOpenModel mSystemOpenModel;

    UIButton mButtonClose;
    MailViewButtons mButtonPart;

    // Mail Part
    MailBoxPanel mMailBoxPanel;

    protected override void ToShow()
    {
        isShowCoverPanel = true;
        coverAlpha = 0.01f;

        base.ToShow();

        if (isShowing)
        {
            if (mShowEvent != null)
            {
                // Open-event data is an object array whose first element is either text that
                // parses as an int, such as "2" for battleResult, or a value cast straight to the
                // enum.
                object[] objs = mShowEvent.eventData as object[];
                if (objs != null && objs.Length > 0)
                {
                    int _idByInt;
                    if (int.TryParse(objs[0].ToString(), out _idByInt))
                        mPanelType = (MailPanelType)_idByInt;
                    else
                        mPanelType = (MailPanelType)objs[0];
                }
            }

            // A tab whose system is not open is replaced by the mailbox tab.
            if (!SystemOpenModel.IsSystemOpened(GetSystemID(mPanelType)))
            {
                mPanelType = MailPanelType.mailBox;
            }

            DoShow();
        }
        else
            DoClose();
    }

    public void Show(bool isShow = true, IEvent e = null)
    {
        // Keeps the event for ToShow, which reads the requested tab from it.
        mShowEvent = e;
        base.Show(isShow);
    }

    public override int[] OtherModelId
    {
        // The order must match InjectOtherModels: mail, bag, then system-open model.
        get { return new int[] { 26, 18, 13 }; }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        mMailModel = modelsI[0] as MailModel;
        mBagModel = modelsI[1] as BagModel;
        mSystemOpenModel = modelsI[2] as SystemOpenModel;

        if (mButtonPart != null)
            mButtonPart.InjectOtherModels(modelsI);
        if (mMailBoxPanel != null)
            mMailBoxPanel.InjectOtherModels(modelsI);

        // Subscribes only after the models are set, then draws right away with them.
        ListenEvent();
        DoShow();
    }

    public override void Dispose()
    {
        UnListenEvent();
        base.Dispose();
    }

    void UnListenEvent()
    {
        if (mMailModel != null)
        {
            mMailModel.RemoveEventListener("EVENT_MAIL_SELECT_PANEL", OnPanelTypeUpdate);
            mMailModel.RemoveEventListener("EVENT_MAIL_REQUIRE_READ_SUCCESS", OnRequirReadSuccess);
            mMailModel.RemoveEventListener("EVENT_MAIL_LIST_UPDATE", OnUpdateMailList);
        }

        if (mSystemOpenModel != null)
        {
            mSystemOpenModel.RemoveEventListener("EVENT_UPDATE_MAIL_STATE", OnUpdateRp);
        }
    }

    public void ListenEvent()
    {
        // Removing first keeps repeated calls from adding each handler twice.
        UnListenEvent();

        if (mMailModel != null)
        {
            mMailModel.AddEventListener("EVENT_MAIL_SELECT_PANEL", OnPanelTypeUpdate);
            mMailModel.AddEventListener("EVENT_MAIL_REQUIRE_READ_SUCCESS", OnRequirReadSuccess);
            mMailModel.AddEventListener("EVENT_MAIL_LIST_UPDATE", OnUpdateMailList);
        }

        if (mSystemOpenModel != null)
        {
            mSystemOpenModel.AddEventListener("EVENT_UPDATE_MAIL_STATE", OnUpdateRp);
        }
    }

    protected override bool fullScreen
    {
        get { return true; }
    }

    void Awake()
    {
        // Sorts the mails before the tabs, the list and the red points are redrawn.
        IsToCloseWhenMapChange = true;

        mButtonClose = Find<UIButton>("bgPanel/buttonClose");
        UIEventListener.Get(mButtonClose.gameObject).onClick = OnButtonClose;

        mButtonPart = NGUITools.AddMissingComponent<MailViewButtons>(Find("tabButton"));
        mMailBoxPanel = NGUITools.AddMissingComponent<MailBoxPanel>(Find("mailsPanel"));
    }

    SystemOpenID GetSystemID(MailPanelType type)
    {
        switch (type)
        {
            case MailPanelType.battleResult:
                return SystemOpenID.mailBattleResult;
            case MailPanelType.mailBox:
                return SystemOpenID.mail;
            default:
                return SystemOpenID.mail;
        }
    }

    public void DoShow()
    {
        if (mMailModel == null)
            return;

        if (mMailModel != null)
            mMailModel.SortMail();
            
        UpdateTabButtons();
        UpdateLeftPanel();
        OnUpdateRp();
    }

    void DoClose()
    {
        if (mMailBoxPanel != null)
            mMailBoxPanel.ResetSelectMail();
    }

    void OnButtonClose(GameObject go = null)
    {
        if (mMailModel != null)
            mMailModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_MAIL_VIEW", null));
    }

    void OnPanelTypeUpdate(IEvent e = null)
    {
        MailPanelType typeReq = (MailPanelType)e.eventData;

        // The battle-result tab is always refused here with a message, before the system-open
        // check runs.
        if (GetSystemID(typeReq) == SystemOpenID.mailBattleResult)
        {
            GameUITools.ShowMsg("功能尚未开放", false);
            return;
        }

        if (!SystemOpenModel.IsSystemOpenedWithTip(GetSystemID(typeReq)))
            return;

        // Redraws only when the tab actually changes.
        bool isChanged = typeReq != mPanelType;

        mPanelType = typeReq;

        if (isChanged)
            DoShow();
    }

    void OnUpdateMailList(IEvent e = null)
    {
        if (mPanelType == MailPanelType.mailBox && mMailBoxPanel != null)
        {
            mMailBoxPanel.UpdateMails();
        }
    }

    void OnRequirReadSuccess(IEvent e = null)
    {
        // The uid is the boxed long that the controller sends after a successful read reply.
        long uid = (long)e.eventData; 

        if (mPanelType == MailPanelType.mailBox && mMailBoxPanel != null)
        {
            mMailBoxPanel.ReadMail(uid);
        }
    }

    void UpdateLeftPanel()
    {
        if (mMailBoxPanel != null)
        {
            bool isMailBoxShow = mPanelType == MailPanelType.mailBox;
            // Activates the panel before UpdateMails, which returns early while the panel is
            // inactive.
            mMailBoxPanel.gameObject.SetActive(isMailBoxShow);
            if(isMailBoxShow)
                mMailBoxPanel.UpdateMails();
        }
    }

    void UpdateTabButtons()
    {
        if (mButtonPart != null)
            mButtonPart.UpdatePanelType(mPanelType);
    }

    void OnUpdateRp(IEvent e = null)
    {
        if (mButtonPart != null)
        {
            // Sub-system 1 is the mailbox tab and 2 is the battle-result tab.
            mButtonPart.UpdateRp(mSystemOpenModel, 1);
            mButtonPart.UpdateRp(mSystemOpenModel, 2);
        }
    }
}
