/*
 * Connects the mail model and mail view to the server socket. Events raised on the mail model open
 * or close the view, or send read (14013) and claim (14011) requests. Server replies 14010 to
 * 14013 update the model, show result messages, or raise a read-success event back on the model.
 * InjectOtherModels must run before OnInit, because OnInit subscribes on mMailModel, and Dispose
 * removes the same four listeners.
 */
using System;
using System.Collections.Generic;
using com.game.manager;
using com.game.module.core;
using UnityEngine;
using Interface.GameManager;
using pb;
using Interface.Base;
using Module.Log;
using SystemOpenModule;

public class MailController : BaseSocketHandler, IController
{
    MailModel mMailModel;
    BagModel mBagModel;
    SceneModel mSceneModel;
    LoginModel mLoginModel;

    MailView mMailView;

    public int ModelId
    {
        get  { return 26;  }
    }

    public void InjectModel(IModel modelI)
    {

    }

    public int[] OtherModelId
    {
        // The order of these IDs fixes the list index each model is read from in
        // InjectOtherModels, and 26 matches ModelId.
        get { return new int[] { 26, 18, 14, 5 }; }
    }

    public void InjectOtherModels(List<IModel> modelsI)
    {
        // Indices 0 to 3 follow the OtherModelId order; a slot holding another type yields null
        // through the as cast.
        mMailModel = modelsI[0] as MailModel;
        mBagModel = modelsI[1] as BagModel;
        mSceneModel = modelsI[2] as SceneModel;
        mLoginModel = modelsI[3] as LoginModel;
    }
 
    public override void Dispose()
    {
		mMailModel.RemoveEventListener("EVENT_OPEN_MAIL_VIEW", OnOpenView);
		mMailModel.RemoveEventListener("EVENT_CLOSE_MAIL_VIEW", OnCloseView);       
        mMailModel.RemoveEventListener("EVENT_MAIL_REQUIRE_READ", OnRequirRead);
        mMailModel.RemoveEventListener("EVENT_MAIL_REQUIRE_GET", OnRequirGet);

        base.Dispose();
    }

    public override void OnInit()
    {
		mMailModel.AddEventListener("EVENT_OPEN_MAIL_VIEW", OnOpenView);
		mMailModel.AddEventListener("EVENT_CLOSE_MAIL_VIEW", OnCloseView);      
        mMailModel.AddEventListener("EVENT_MAIL_REQUIRE_READ", OnRequirRead);
        mMailModel.AddEventListener("EVENT_MAIL_REQUIRE_GET", OnRequirGet);

		// Register SocketMessage Func
		this.RegistSocketHandler<sc_14010>((sc_14010 sc)=>{
			handleSocket14010(sc);
		});
		this.RegistSocketHandler<sc_14011>((sc_14011 sc)=>{
			handleSocket14011(sc);	
		});
		this.RegistSocketHandler<sc_14012>((sc_14012 sc)=>{
			handleSocket14012(sc);	
		});
		this.RegistSocketHandler<sc_14013>((sc_14013 sc)=>{
			handleSocket14013(sc);
		});
    }

    private void OnOpenView(IEvent evt)
	{
        if (!SystemOpenModel.IsSystemOpened(SystemOpenID.Mail))
        {
            return;
        }

        // The first open loads the prefab asynchronously and attaches the view in the callback;
        // later opens reuse the cached view and pass a null object.
        if (mMailView == null)
        {
            ViewUtils.LoadView("MailView", "MailViewAtlas", (go) => { OpenViewResult(go, evt); }, false, true);
        }
        else
        {
            OpenViewResult(null, evt);
        }
    }

    private void OpenViewResult(GameObject obj = null, IEvent e = null)
    {
        if (mMailModel == null)
        {
            return;
        }

        if (mMailView == null)
        {
            // Reuses a MailView already on the loaded object or adds one, so repeated loads do not
            // stack components.
            mMailView = NGUITools.AddMissingComponent<MailView>(obj);
        }

        mMailView.Show(true, e);
    }

    private void OnCloseView(IEvent evt)
    {
        if (mMailView != null)
        {
            mMailView.Show(false);
        }
    }

    private void OnRequirRead(IEvent evt)
    {
        // The event data must be a boxed long, or unboxing throws InvalidCastException.
        long lMailID = (long)evt.eventData;

        cs_14013 cs = new cs_14013();
        cs.mail_uid.Add(lMailID);
        manager.socketManager.Send(14013, cs);
    }

    private void OnRequirGet(IEvent evt)
    {
        // All uids go out in one claim request, and the outcome arrives in handleSocket14011.
        List<long> uids = (List<long>)evt.eventData;

        cs_14011 cs = new cs_14011();
        cs.mail_uid.AddRange(uids);
        manager.socketManager.Send(14011, cs);
    }

    private void ShowSocketErrorMsg11(int result)
    {
        // Codes 2 to 5 get specific messages; code 1 is success and is handled by the caller, and
        // any other code shows the generic message.
        switch (result)
        {
            case 2:
                GameUITools.ShowMsg("邮件不存在", false);
                break;
            case 3:
                GameUITools.ShowMsg("没有附件", false);
                break;
            case 4:
                GameUITools.ShowMsg("背包已满", false);
                break;
            case 5:
                GameUITools.ShowMsg("存在过期的物品", false);
                break;
            default:
                GameUITools.ShowMsg("邮件-未定义返回", false);
                break;
        }
    }

    //消息处理
    private void handleSocket14010(sc_14010 sc) {
        // 14010 carries the mail list that replaces or merges into the model's mails.
        if (mMailModel != null) mMailModel.UpdateMails(sc.mail_list);
    }

    private void handleSocket14011(sc_14011 sc) {
        int result = sc.ret;
        if (result == 1)
        {
            GameUITools.ShowMsg("领取成功", false);
        }
        else
        {
            ShowSocketErrorMsg11(sc.ret);
        }
    }

    private void handleSocket14012(sc_14012 sc) {
        // Only codes 1 and 2 are handled, so other results pass silently; code 1 deletes the
        // returned uids from the model.
        switch (sc.ret)
        {
            case 1:
                if (mMailModel != null) mMailModel.DeleteMails(sc.mail_uid);
                break;
            case 2:
                GameUITools.ShowMsg("邮件不存在", false);
                break;
        }
    }

    private void handleSocket14013(sc_14013 sc) {
        switch (sc.ret)
        {
            case 1:
                // Only the first returned uid is forwarded, which matches OnRequirRead sending a
                // single uid per request.
                if (mMailModel != null && sc != null && sc.mail_uids.Count > 0)
                    mMailModel.DispatchEvent(new CustomEvent("EVENT_MAIL_REQUIRE_READ_SUCCESS", sc.mail_uids[0]));
                break;
            case 2:
                ClothController.ShowDelayMsg("邮件不存在");
                break;
        }
    }

}
