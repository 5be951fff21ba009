/*
 * Keeps the socket manager in step with game and scene state. On manager injection it adds the
 * socket manager to the tick manager, subscribes to state events on the scene and main models, and
 * copies the current game state at once. The socket manager is active only while the scene state
 * is Loaded. The other models must be injected before InjectManager, since AddListener uses them.
 * Dispose removes both listeners but leaves the tick registered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;

public class SocketController : IController, IModelInjection, IDisposable, IManagerInjection
{

    private Manager manager;
    private SocketModel model;
    private SceneModel sceneModel;
    private MainModel mainModel;

    /// <summary>
    /// 注入模型
    /// </summary>
    public void InjectModel(IModel modelI)
    {
        // A direct cast, so a model of the wrong type throws here, whereas the as casts below
        // yield null.
        model = (SocketModel)modelI;
    }

    public void InjectOtherModels(List<IModel> modelsI)
    {
        sceneModel = modelsI[0] as SceneModel;
        mainModel = modelsI[1] as MainModel;
    }

    public int ModelId
    {
        get
        {
            return 10;
        }
    }

    public int[] OtherModelId
    {
        get
        {
            // The order is relied on: InjectOtherModels reads index 0 as SceneModel and index 1 as
            // MainModel.
            return new int[] { 14, 4 };
        }
    }

    public void Dispose()
    {
        mainModel.RemoveEventListener("eventGameStateChange", OnStateChange);
        sceneModel.RemoveEventListener("SceneStateChange", OnScenSwitch);
    }

    public void InjectManager(IManager managerI)
    {
        manager = managerI as Manager;

        manager.tickManager.AddTick(manager.socketManager);
        AddListener();
        AddEditorExitCallback();
    }

    private void AddEditorExitCallback()
    {
    }

    private void AddListener()
    {
        sceneModel.AddEventListener("SceneStateChange", OnScenSwitch);
        mainModel.AddEventListener("eventGameStateChange", OnStateChange);

        // Syncs gameState immediately, and the handler ignores its argument, so null is fine.
        // IsActive stays unset until the first SceneStateChange event.
        OnStateChange(null);
    }

    private void OnStateChange(IEvent obj)
    {
        manager.socketManager.gameState = mainModel.gameState;
    }

    private void OnScenSwitch(IEvent obj)
    {
        manager.socketManager.IsActive = sceneModel.state == SceneState.Loaded;
    }
}
