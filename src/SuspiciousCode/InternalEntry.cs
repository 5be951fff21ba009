/*
 * Bootstraps the game from a GameObject. The constructor runs Init, which first fixes frame rate
 * and sleep settings and then creates the injector. It waits for Manager.Setup to call back before
 * going on. Only then are the models registered, and after that the preload, long-lived and
 * runtime contexts are set up. All of these share the one injector.
 */
using System;
using System.Security.Cryptography;
using Interface.Base;
using Context;
using UnityEngine;
using core;

public class InternalEntry : IEntry {

    private GameObject gameObject;
    private ModelContext modelContext;
    private PreloadContext preloadContext;
    private LongLiveContext longLiveContext;
    private RuntimeContext runtimeContext;
    private IInjector _injector;

    public IInjector injector {
        get { return _injector; }
        private set { _injector = value; }
    }


    public InternalEntry(GameObject go) {
        gameObject = go;
        Init();
    }

    /// <summary>
    /// Builds a timestamp with no zero padding: 9:05:03.042 gives "9_5_3_42 (ticks)".
    /// </summary>
    public static string time{
        get{

            DateTime date = DateTime.Now;
            return 
                date.Hour + "_" +
                date.Minute + "_" +
                date.Second + "_" +
                date.Millisecond + " (" + date.Ticks + ")";
        }
    }

    private void Init()
    {
        DebugUtil.Log("xyz [Login] InternalEntry Init : start");
        InitGameSetting();
        InitContext(() =>
        {
            InitModels(InitControllers);
        });
    }
    private void InitGameSetting() {
        // With vSyncCount at 0, Unity uses targetFrameRate instead of the display refresh rate.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;// 这两条强制游戏帧率为30,如需在编辑器下查看现实帧率,可以注释掉这两句
        // -1 is Unity's SleepTimeout.NeverSleep, so the screen never dims.
        Screen.sleepTimeout = -1;
    }

    private void InitContext(Action callback) {
        injector = new Injector();
        Manager manager = Manager.Instance;
        manager.Setup(gameObject, () =>
        {
            // The manager is handed to the injector inside the setup callback, so the model and
            // controller steps chained after it can use it.
            injector.SetManager(manager);
            callback();
        }, Manager.Ignore.None);
    }
    private void InitModels(Action callback) {
        // The injector must be set before Setup, because Setup registers every model through it.
        modelContext = new ModelContext() { Injector = injector };
        modelContext.Setup();

        callback();
    }

    private void InitControllers()
    {
        preloadContext = new PreloadContext() { Injector = injector };
        preloadContext.Setup();

        longLiveContext = new LongLiveContext() { Injector = injector };
        longLiveContext.Setup();

        runtimeContext = new RuntimeContext() { Injector = injector };
        runtimeContext.Setup();
    }
}
