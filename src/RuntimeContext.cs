/*
 * Builds a runtime context that, once given an injector, registers a fixed list of controller
 * instances with it in a single pass.
 */
using Interface.Base;

public class RuntimeContext : IContext
{	
    /// <summary>
    /// Set only through the write-only Injector property and read by Setup, so Injector must be
    /// assigned before Setup runs or the first registration call throws a NullReferenceException.
    /// </summary>
    private IInjector injector;
    
    public IInjector Injector 
    {
        set
        {
            injector = value;
        }
    }

    /// <summary>
    /// Creates one new instance of each controller and passes it to the injector in the listed
    /// order; calling Setup again registers another set of fresh instances, and the injector's own
    /// code decides how it handles them.
    /// </summary>
    public void Setup()
    {
        injector.RegisterController(new SystemController());
        injector.RegisterController(new AnnouncementController());
        injector.RegisterController(new ItemController());
        injector.RegisterController(new BattleController());
        injector.RegisterController(new BattleSceneController());
        injector.RegisterController(new LoginController());
        injector.RegisterController(new FuncController());
        injector.RegisterController(new CreateRoleController());
        injector.RegisterController(new ReconnectController());
        injector.RegisterController(new ChatController());
        injector.RegisterController(new SoundController());
        injector.RegisterController(new ExitController());
        injector.RegisterController(new SocketController());
        injector.RegisterController(new SceneController());
        injector.RegisterController(new MainViewController());
        injector.RegisterController(new MainRoleController());
        injector.RegisterController(new BagController());
        injector.RegisterController(new SmithyController());
        injector.RegisterController(new ClothController());
        injector.RegisterController(new SkillController());
        injector.RegisterController(new GmController());
        injector.RegisterController(new CupContestController());
        injector.RegisterController(new SystemSettingController());
        injector.RegisterController(new MailController());
        injector.RegisterController(new GuideController());
        injector.RegisterController(new GuideConditionController());
        injector.RegisterController(new UIController());        
    }
}
