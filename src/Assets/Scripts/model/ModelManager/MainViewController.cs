/*
 * Connects the main-view model, the scene and battle models and treasure socket replies to the
 * main view and the treasure view. Views are loaded on demand through ViewUtils.LoadView callbacks
 * and cached in fields, so each open path either loads first or reuses the cached view. Because
 * loading is asynchronous, the request event is parked in treasureEvt for the callback to read.
 * Replies to 14001 refresh the box list, the cup counter and the queue of newly opened boxes.
 * Replies to 14002 either open the award panel and request the list again, or show an error
 * message.
 */
using System;
using System.Collections.Generic;

using Interface.Base;
using pb;
using UnityEngine;

public class MainViewController : IController, IModelInjection, IManagerInjection, ISocketHandler, IDisposable
{
    private Manager manager;
    private MainViewModel model;
    private SceneModel sceneModel;
    private BattleModel battleModel;
    private MainView view;
    private TreasureView treasureView;
    private ViewChestPanel viewChestPanel;
    /// <summary>
    /// The open request waiting for its view load callback; OpenViewChestPanelResult overwrites it
    /// with a preview event it builds itself.
    /// </summary>
    private IEvent treasureEvt;

    /// <summary>
    /// Returns false until the main view has been loaded at least once.
    /// </summary>
    public bool IsMainViewShow()
    {
        if (view != null)
        {
            return view.isShowing;
        }
        return false;
    }

    /// <summary>
    /// Subscribes only on the models that are non-null at call time. Unregister mirrors this list,
    /// so any event added here needs a matching removal there or the handler stays attached after
    /// Dispose.
    /// </summary>
    private void RegisterEventHandlers()
    {
        if (model != null)
        {
            model.AddEventListener("eventOpenFlagChange", OpenMainView);
            model.AddEventListener("eventShowMainView", ShowMainView);
            model.AddEventListener("EVENT_CLOSE_MAIN_VIEW", CloseMainView);
            model.AddEventListener("EVENT_OPEN_TREASURE_VIEW", OpenTreasureView);
            model.AddEventListener("EVENT_SHOW_VIEW_CHEST_VIEW", OpenViewChestPanel);
        }
        if (sceneModel != null)
        {
            sceneModel.AddEventListener("SceneStateChange", OnSceneStateChange);
        }
        if (LoginModel.Inst != null)
        {
            // LoginModel is reached through its static instance, not through injection.
            LoginModel.Inst.AddEventListener(LoginModel.EVENT_ROLELOGIN_STATE, OnRoleLogin);
        }
    }

    private void UnregisterEventHandlers()
    {
        if (model != null)
        {
            model.RemoveEventListener("eventOpenFlagChange", OpenMainView);
            model.RemoveEventListener("eventShowMainView", ShowMainView);
            model.RemoveEventListener("EVENT_CLOSE_MAIN_VIEW", CloseMainView);
            model.RemoveEventListener("EVENT_OPEN_TREASURE_VIEW", OpenTreasureView);
            model.RemoveEventListener("EVENT_SHOW_VIEW_CHEST_VIEW", OpenViewChestPanel);
        }
        if (sceneModel != null)
        {
            sceneModel.RemoveEventListener("SceneStateChange", OnSceneStateChange);
        }
        if (LoginModel.Inst != null)
        {
            LoginModel.Inst.RemoveEventListener(LoginModel.EVENT_ROLELOGIN_STATE, OnRoleLogin);
        }
    }

    private void OnRoleLogin(IEvent e)
    {
        // Every role login asks the server for the treasure box list; the reply comes back through
        // handleSocketMsg as 14001.
        Manager.Instance.socketManager.Send(14001, new cs_14001());
    }

    /// <summary>
    /// Acts only on the Loaded state. Loading map 1001 marks the main view as open and showing and
    /// resets the award settled stage. Loading while battleModel.isInBattle empties the queued new
    /// chests and zeroes the cup counter.
    /// </summary>
    private void OnSceneStateChange(IEvent e)
    {
        if (sceneModel.mapId == 1001 && sceneModel.state == SceneState.Loaded)
        {
            model.IsShowingMainView = true;
            model.isOpen = true;
        }
        if (sceneModel.state == SceneState.Loaded && sceneModel.mapId == 1001)
        {
            if (model != null)
            {
                model.resetAwardSettledStage();
                model.closeCurrentAwardSettledStage();
            }
        }
        if (sceneModel.state == SceneState.Loaded && battleModel.isInBattle)
        {
            model.clearAddedChest();
        }
        if (model != null)
        {
            if (sceneModel.state == SceneState.Loaded && battleModel.isInBattle)
            {
                model.newAddedCupNum = 0;
            }
        }
    }

    /// <summary>
    /// Before the first load, the view is loaded only if model.isOpen is set. After that, the
    /// cached view is shown again through OpenViewResult(null).
    /// </summary>
    private void OpenMainView(IEvent e)
    {
        if (view == null)
        {
            if (model.isOpen)
            {
                ViewUtils.LoadView("MainView", "MainViewAtlas", OpenViewResult, false, false);
            }
        }
        else
        {
            OpenViewResult(null);
        }
    }

    /// <summary>
    /// obj is read only on the first load, from the LoadView callback. Later calls pass null and
    /// only show the view under the background layer.
    /// </summary>
    private void OpenViewResult(GameObject obj = null)
    {
        if (view == null)
        {
            view = obj.AddComponent<MainView>();
            view.parent = GameUITools.background.gameObject;
        }
        view.Show(true);
    }

    private void CloseMainView(IEvent e)
    {
        if (view != null)
        {
            view.Show(false);
        }
    }

    private void ShowMainView(IEvent e)
    {
        if (view != null && e != null && e.eventData != null)
        {
            // eventData must be a boxed bool, because the cast throws for any other type.
            view.Show((bool)e.eventData);
        }
    }

    /// <summary>
    /// Preloads the treasure view while the controller is being injected, so later open requests
    /// find it cached.
    /// </summary>
    private void initTreasureView()
    {
        if (treasureView == null)
        {
            ViewUtils.LoadView("TreasureView", "", injectTreasureViewModel, false, false);
        }
    }

    private void injectTreasureViewModel(GameObject obj = null)
    {
        if (treasureView == null)
        {
            treasureView = obj.AddComponent<TreasureView>();
        }
        // The preloaded view is parented under the UI root, placed at the origin and kept inactive
        // until something shows it.
        treasureView.quickInjectModel(model);
        obj.transform.parent = GameUITools.ui.transform;
        obj.transform.localPosition = new Vector3(0, 0);
        obj.SetActive(false);
    }

    private void OpenTreasureView(IEvent e)
    {
        // Stored before branching because the load callback runs later and reads treasureEvt, not
        // e.
        treasureEvt = e;
        if (treasureView == null)
        {
            ViewUtils.LoadView("TreasureView", "", OpenTreasureViewResult, false, false);
        }
        else
        {
            OpenTreasureViewResult(null);
        }
    }

    /// <summary>
    /// Shows the treasure view for the pending event. For a PANEL_PREVIEW_CHEST request, such as
    /// the one CupChestButton sends, it also broadcasts the previewed box so the matching button
    /// can update its state.
    /// </summary>
    private void OpenTreasureViewResult(GameObject obj = null)
    {
        if (treasureView == null)
        {
            treasureView = obj.AddComponent<TreasureView>();
            treasureView.quickInjectModel(model);
        }
        treasureView.Show(true, treasureEvt);
        ViewInfo info = treasureEvt.eventData as ViewInfo;
        if (info.viewType == "PANEL_PREVIEW_CHEST")
        {
            treasure_box box = (treasure_box)info.data;
            model.DispatchEvent(new CustomEvent("EVENT_UPDATE_CHEST_BUTTON_STATE", box));
        }
    }

    /// <summary>
    /// Load callback used by OpenViewChestPanel; once the view is attached it takes the same step
    /// as the path where the view is already loaded.
    /// </summary>
    private void LoadTreasureViewResult(GameObject obj = null)
    {
        if (treasureView == null)
        {
            treasureView = obj.AddComponent<TreasureView>();
            treasureView.quickInjectModel(model);
        }
        OnOpenViewChestPanelResult();
    }

    private void OpenViewChestPanel(IEvent e)
    {
        treasureEvt = e;
        if (treasureView == null)
        {
            ViewUtils.LoadView("TreasureView", "", LoadTreasureViewResult, false, false);
        }
        else
        {
            OnOpenViewChestPanelResult();
        }
    }

    /// <summary>
    /// Replaces the pending event with a centered preview of the box returned for type 2. The
    /// treasure view therefore shows that preview instead of the request that was originally
    /// received.
    /// </summary>
    private void OpenViewChestPanelResult(GameObject obj = null)
    {
        if (viewChestPanel == null)
        {
            viewChestPanel = obj.AddComponent<ViewChestPanel>();
        }
        ViewInfo info = new ViewInfo()
        {
            viewType = "PANEL_PREVIEW_CHEST",
            isShow = true,
            data = model.getTreasureBoxWithType(2),
            isViewPanelCenter = true
        };
        CustomEvent evt = new CustomEvent("dump", info);
        treasureEvt = evt;
        OpenTreasureViewResult(null);
    }

    /// <summary>
    /// On first use, clones the viewChestPanel child found inside the treasure view and caches the
    /// clone. Both branches then continue into OpenViewChestPanelResult.
    /// </summary>
    private void OnOpenViewChestPanelResult()
    {
        if (viewChestPanel == null)
        {
            ViewChestPanel panel = treasureView.Find<ViewChestPanel>("/viewChestPanel");
            viewChestPanel = ((GameObject)UnityEngine.Object.Instantiate(panel.gameObject)).GetComponent<ViewChestPanel>();
            OpenViewChestPanelResult(null);
        }
        else
        {
            OpenViewChestPanelResult(null);
        }
    }

    public int ModelId
    {
        get
        {
            return 15;
        }
    }

    public void InjectModel(IModel modelI)
    {
        model = modelI as MainViewModel;
    }

    /// <summary>
    /// The order must match InjectOtherModels, which reads index 0 as SceneModel and index 1 as
    /// BattleModel.
    /// </summary>
    public int[] OtherModelId
    {
        get
        {
            return new int[] { 14, 20 };
        }
    }

    public void InjectOtherModels(List<IModel> modelsI)
    {
        sceneModel = modelsI[0] as SceneModel;
        battleModel = modelsI[1] as BattleModel;
        // Called here, after both models are set, so the scene listener is attached as well.
        RegisterEventHandlers();
        initTreasureView();
    }

    public void InjectManager(IManager managerI)
    {
        manager = managerI as Manager;
        // Both treasure commands are routed to handleSocketMsg below; any other code it receives
        // is ignored.
        manager.socketManager.RegisterListener(14001, this);
        manager.socketManager.RegisterListener(14002, this);
    }

    public void handleSocketMsg(int cmdCode, object proto)
    {
        switch (cmdCode)
        {
            case 14001:
                HandleTreasureListProto((sc_14001)proto);
                break;
            case 14002:
                HandleTreasureGetProto((sc_14002)proto);
                break;
        }
    }

    /// <summary>
    /// Both checks compare against the previous reply, held in preCupNum and treasureBoxList, so
    /// they must run before treasureBoxList is overwritten. The chest state event fires only when
    /// the main view exists and the map is 1001.
    /// </summary>
    private void HandleTreasureListProto(sc_14001 sc)
    {
        checkForNewCupAdded(sc.box_list);
        List<treasure_box> newBoxes = getNewTreasureBox(sc.box_list);
        foreach (treasure_box box in newBoxes)
        {
            model.newAddedChest.Enqueue(box);
        }
        model.treasureBoxList = sc.box_list;
        if (view == null) return;
        if (sceneModel.mapId == 1001)
        {
            model.DispatchEvent(new CustomEvent("EVENT_UPDATE_CHEST_STATE", null));
        }
    }

    //杯子宝箱进度满10后归零，累计新增杯子数
    private void checkForNewCupAdded(List<treasure_box> box_list)
    {
        // Only box_type 2 is counted. A preCupNum of -1 means there is no baseline yet, so the
        // first reply only records it. Example: previous 8 and now 3 means the bar wrapped, giving
        // 10 - 8 + 3 = 5 added; previous 4 and now 7 gives 3.
        foreach (treasure_box box in box_list)
        {
            if (box.box_type == 2)
            {
                if (model.preCupNum != -1)
                {
                    int added;
                    if (box.progress < model.preCupNum)
                    {
                        added = 10 - model.preCupNum + box.progress;
                    }
                    else
                    {
                        added = box.progress - model.preCupNum;
                    }
                    model.newAddedCupNum += added;
                }
                model.preCupNum = box.progress;
            }
        }
    }

    private void HandleTreasureGetProto(sc_14002 sc)
    {
        // Result 0 stores the awards, opens PANEL_GET_CHEST through the same event
        // OpenTreasureView listens for, and requests the list again so the buttons refresh.
        switch (sc.result)
        {
            case 0:
                model.chestAwardList = sc.award_list;
                ViewInfo info = new ViewInfo()
                {
                    viewType = "PANEL_GET_CHEST",
                    isShow = true
                };
                model.DispatchEvent(new CustomEvent("EVENT_OPEN_TREASURE_VIEW", info));
                Manager.Instance.socketManager.Send(14001, new cs_14001());
                break;
            case 1:
                GameUITools.ShowMsg("领取失败", false);
                break;
            case 2:
                GameUITools.ShowMsg("宝箱不存在", false);
                break;
            case 3:
                GameUITools.ShowMsg("宝箱不能开启", false);
                break;
        }
        // Results 1 to 3 clear isOpeningChest; result 0 leaves it as it was.
        if (sc.result > 0)
        {
            model.isOpeningChest = false;
        }
    }

    /// <summary>
    /// Returns type 3 boxes that are new, or whose open_times rose compared with the previous list.
    /// Example: old id 5 with open_times 1 and new id 5 with open_times 2 is included; equal counts
    /// are skipped. The first reply finds no old list and returns empty, so the boxes that already
    /// exist are never queued.
    /// </summary>
    private List<treasure_box> getNewTreasureBox(List<treasure_box> newBoxList)
    {
        List<treasure_box> result = new List<treasure_box>();
        List<treasure_box> oldBoxList = model.treasureBoxList;
        if (oldBoxList == null)
        {
            return result;
        }
        Dictionary<int, treasure_box> oldBoxes = new Dictionary<int, treasure_box>();
        foreach (treasure_box box in oldBoxList)
        {
            oldBoxes[box.box_id] = box;
        }
        foreach (treasure_box box in newBoxList)
        {
            if (box.box_type != 3)
            {
                continue;
            }
            if (oldBoxes.ContainsKey(box.box_id) && oldBoxes[box.box_id].open_times >= box.open_times)
            {
                continue;
            }
            result.Add(box);
        }
        return result;
    }

    public void Dispose()
    {
        // Removes the model and login listeners that RegisterEventHandlers added.
        UnregisterEventHandlers();
    }
}
