/*
 * Drives the announcement UI from model events, scene changes and server packet 15310. Injection
 * order matters. InjectModel subscribes to the model's open, close and notice events.
 * InjectOtherModels expects the chat model and then the scene model, and listens for scene state.
 * OnInit, run by the base class once the manager is injected, registers the packet handler that
 * feeds notices into model.Parse. Opening loads the AnnouceView prefab once and reuses it, and
 * model.openType and model.closeType select which of its two panels to show or hide.
 */
using System.Collections;
using Framework.Common.Debug;
using pb;
using UnityEngine;
using System.Collections.Generic;
using Framework.Event;
using Interface.Base;
using Debug = Framework.Common.Debug.Debug;

public class AnnouncementController : BaseSocketHandler, IController, Interface.Base.IModelInjection
{
    AnnouncementModel model;
    private ChatModel chatModel;
    private SceneModel sceneModel;

    AnnouncementView view;
    bool _isFirstLogin = true;

    public AnnouncementController()
    {

    }

    public void RegisterEvents()
    {
        model.AddEventListener("OPEN_PANEL_EVENT", OnOpenViewHandler);
        model.AddEventListener("EVENT_CLOSE_PANEL", OnCloseViewHandler);
        model.AddEventListener("NOTICE_SHOWN_CHAT_SYSTEM", OnShowNoticeInChatHandler);
        model.AddEventListener("CLOSE_LOGIN_SCENE_ANNOUNCE",OnCloseLoginSceneNoticeHandler);
        model.AddEventListener("SHOW_LEVEL_NOTICE", OnShowLevelNotice);
    }

    /// <summary>
    /// After a scene finishes loading outside role creation, any open login announcement is closed
    /// and the scene announcement is opened. A load on the role-creation map opens the login
    /// announcement only when the model says it is needed.
    /// </summary>
    private void SceneStateChange(IEvent e)
    {
        if (sceneModel.state == SceneState.Loaded && sceneModel.mapType != MapType.CreateRole)
        {
            model.DispatchEvent(new CustomEvent(AnnouncementModel.CLOSE_LOGIN_SCENE_ANNOUNCE));
            model.OpenAnnounceScenePanel();
        }
        else if (sceneModel.state == SceneState.Loaded && model.IsNeedToShowLoginAnnounce())
        {
            model.OpenLoginAnnouncePanel();
        }
    }

    private void OnShowLevelNotice(IEvent e)
    {
        if (model == null || model.announceTemp == null)
            return;

        foreach (AnnouncementTemplate item in model.announceTemp.Values)
        {
            if (item.type == (int)AnnounceType.LEVEL_CHANGE)
            {
            }
        }
    }

    /// <summary>
    /// Closes the login announcement only if it is on screen, flagging that the close came from the
    /// login announcement.
    /// </summary>
    private void OnCloseLoginSceneNoticeHandler(IEvent obj)
    {
        if (view != null)
        {
            if (view.announceLoginView != null)
            {
                if (view.announceLoginView.isShowing)
                {
                    model.isShowAnnounce = true;//是否从登陆公告打开
                    model.closeType = AnnouncementView.Panel.announceLoginView;
                    model.CloseLoginAnnouncePanel();
                }
            }
        }
    }

    private void Test()
    {
        model.OpenAnnounceScenePanel();
    }


    /// <summary>
    /// Unity's bool conversion treats a destroyed view as missing. In that case the prefab is
    /// loaded and OpenViewResult receives the new GameObject; otherwise OpenViewResult is called
    /// directly with null.
    /// </summary>
    void OnOpenViewHandler(IEvent evt = null)
    {
        //如果界面为null，则创建并初始化
        if (!view)
        {
            ViewUtils.LoadView("AnnouceView", "", OpenViewResult, false, true);
        }
        else
        {
            OpenViewResult();
        }
    }


    /// <summary>
    /// Defers call until the end of the current frame.
    /// </summary>
    IEnumerator Coroutine(System.Action call)
    {
        yield return new WaitForEndOfFrame();
        call();
    }

    /// <summary>
    /// go is read only when no view exists yet, so it must be non-null on the first call.
    /// </summary>
    private void OpenViewResult(GameObject go = null)
    {
        if (view == null)
        {
            view = go.AddComponent<AnnouncementView>();
            view.parent = GameUITools.message.gameObject;
            view.Init();
        }

        if (model.openType == AnnouncementView.Panel.announceLoginView)
        {
            // The login panel is shown at the end of the frame through a coroutine run on the
            // view, while the scene panel is shown at once.
            view.StartCoroutine(Coroutine(() => { view.announceLoginView.Show(); }));
        }
        else if (model.openType == AnnouncementView.Panel.announceSceneView)
        {
            view.announceSceneView.Show();
        }
    }

    void OnCloseViewHandler(IEvent evt)
    {
        if (view != null)
        {
            if (model != null)
            {
                // closeType picks which panel to hide, and each panel is hidden only if it is
                // showing. Without a model, the whole view is destroyed instead.
                if (model.closeType == AnnouncementView.Panel.announceLoginView)
                {
                    if (view.announceLoginView.isShowing)
                    {
                        view.announceLoginView.Show(false);
                    }

                }
                else if (model.closeType == AnnouncementView.Panel.announceSceneView)
                {
                    if (view.announceSceneView.isShowing) //如果正在显示mainView
                    {
                        view.announceSceneView.Show(false);
                    }
                }
            }
            else
            {
                DestroyPanel();
            }
        }
    }

    void OnShowNoticeInChatHandler(IEvent evt)
    {
        // eventData must be an AnnounceData. The chat message dispatched is built by
        // ChatContent.makeNoticeChatContent from its text and template.
        var data = evt.eventData as AnnounceData;

        var content = new ChatContent()
        {
            channel = data.template.channel,
            subType = data.template.sub_channel,
        };
        content.AddUnit(ChatContentUnit.makeTextUnit(data.content, 999));
        chatModel.DispatchEvent(new CustomEvent("eventChatInfoAdd", ChatContent.makeNoticeChatContent(data.content, data.template)));
    }

    void DestroyPanel()    //清空界面
    {
        DisposeAndRecycle();
    }

    /// <summary>
    /// Disposes the view and drops the reference so the next open reloads the prefab, then asks the
    /// resource manager to destroy the AnnouceView resource.
    /// </summary>
    void DisposeAndRecycle()       //清空以及回收
    {
        if (view != null)
        {
            view.Dispose();
            view = null;
        }
        manager.resourceManager.DestroyUIView("AnnouceView", "");
    }
    
    
    public override void OnInit()
    {
        // Registered by number because the handler takes an untyped proto; the cast happens in
        // OnAnnounceBack.
        RegistSocketHandler(15310, OnAnnounceBack);
    }

    private void OnAnnounceBack(object proto)
    {
        var msg = proto as global::pb.sc_15310;
        // Packets with no content lines are ignored, as are any that arrive before the model is
        // injected.
        if (model != null && msg.content.Count>0)
        {
            DebugUtil.Log("[15310]" + msg.notice_id + " content: " + msg.content);
            model.Parse((int)msg.notice_id, msg.content.ToArray());
        }
    }

    public override void Dispose()
	{
        base.Dispose();
    }

    public int ModelId
    {
        get { return ModelEvent.EventTypeNum + (int)ModuleType.Annoucement; }
    }

    public int[] OtherModelId
    {
        // The order must match InjectOtherModels: chat first, scene second.
        get { return new []{ModelEvent.EventTypeNum + (int)ModuleType.Chat, ModelEvent.EventTypeNum + (int)ModuleType.Scene}; }
    }

    public void InjectModel(IModel modelI)
    {
        model = modelI as AnnouncementModel;
        // Model listeners are added here, so events fired before injection are not handled.
        RegisterEvents();
    }

    public void InjectOtherModels(List<IModel> modelsI)
    {
        chatModel = modelsI[0] as ChatModel;
        sceneModel = modelsI[1] as SceneModel;
        sceneModel.AddEventListener("SceneStateChange", SceneStateChange);
    }
}
