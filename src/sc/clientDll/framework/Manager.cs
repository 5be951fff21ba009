/// <summary>
/// Holds the client's framework managers in one lazily created instance and brings them up in two
/// phases. Setup adds a tick component to the given root object, then creates the socket and
/// resource managers and passes the resource manager to the UI manager. It skips each part whose
/// Ignore flag is set. DelaySetup then sets up templates, model and avatar displays, static
/// resource references, language and config. The mNeedSetup flag gates both phases, but only
/// DelaySetup clears it, so Setup must run first, and after DelaySetup neither method does
/// anything.
/// </summary>
public class Manager : Interface.Base.IManager
{
    public Utils.SocketManager socketManager;
    public Utils.ResourceManager resourceManager;
    public Utils.TickManager tickManager;
    public TemplateManager templateManager;
    public Utils.UIManager uiManager;

    private UnityEngine.GameObject rootObject;

    //单例  
    private static Manager manager = null;
    //单例使用  
    private bool mNeedSetup = true;

    private Manager()
    {
        if (manager != null)
            throw new System.Exception("get singleton from 'instance'");
    }

    public static Manager Instance
    {
        get
        {
            if (manager == null)
                manager = new Manager();

            return manager;
        }
    }

    /// <summary>
    /// Each member is its own bit, so flags combine: Tick | Socket is 8 | 16 = 24, and (24 &amp;
    /// Tick) is nonzero, which skips the tick step.
    /// </summary>
    [System.Flags]
    public enum Ignore
    {
        None,
        Template = 1,
        UI = 1 << 1,
        Resource = 1 << 2,
        Tick = 1 << 3,
        Socket = 1 << 4,
        Language = 1 << 5,
        Config = 1 << 6,
    }

    public void Setup(UnityEngine.GameObject gameObj, System.Action finishCallback, Ignore ignore = Ignore.None)
    {
        if (mNeedSetup)
        {
            rootObject = gameObj;

            if ((ignore & Ignore.Tick) == 0)
            {
                tickManager = rootObject.AddComponent<Utils.TickManager>();
                tickManager.Init();
            }


            if ((ignore & Ignore.Socket) == 0)
            {
                socketManager = new Utils.SocketManager();
            }

            if ((ignore & Ignore.Resource) == 0)
            {
                resourceManager = new Utils.ResourceManager();
                // Receives tickManager, which is still null when Tick is ignored.
                resourceManager.Setup(tickManager);
            }

            // UI setup needs a resource manager. When it runs, the UI manager receives
            // finishCallback; otherwise the callback runs here if it is not null.
            if (resourceManager != null && (ignore & Ignore.UI) == 0)
            {
                uiManager = Utils.UIManager.inst;
                uiManager.Setup(resourceManager, finishCallback);
            }
            else if (finishCallback != null)
            {
                finishCallback();
            }
        }
    }

    public void DelaySetup(System.Action finishCallback, Ignore ignore = Ignore.None)
    {
        if (mNeedSetup)
        {
            mNeedSetup = false;

            if ((ignore & Ignore.Template) == 0)
            {
                templateManager = TemplateManager.inst;
                templateManager.Setup(finishCallback, null);
            }
            else
            {
                // finishCallback must be non-null here when Template is ignored.
                finishCallback();
            }

            if ((ignore & Ignore.Tick) == 0)
            {
                Singleton<UIModelDisplay>.inst.Setup(this);
                Singleton<UIAvatarDisplay>.inst.Setup(this);
            }

            if (resourceManager != null)
            {
                UIEffectDisplay.resourceManager = resourceManager;
                LoadingScenePanel.resourceManager = resourceManager;
                CupContestEffect.resourceManager = resourceManager;
            }

            if ((ignore & Ignore.Language) == 0)
            {
                Singleton<LanguageManager>.inst.Parse();
            }

            if ((ignore & Ignore.Config) == 0)
            {
                ConfigManager.inst.Setup();
            }
        }
    }
}
