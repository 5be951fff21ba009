/*
 * Registers all models with the injector in a fixed order, with the main model first. It also
 * listens on the main model so that a game-state change to Reset makes the injector reset its
 * models. Injector has to be assigned before Setup, since every registration goes through it.
 */
using Interface.Base;
using Models;
using SystemOpenModule;
namespace Context {
    class ModelContext : IContext {
        
        private IInjector injector;

        /// <summary>
        /// Write-only: the context is configured from outside and never hands the injector back.
        /// </summary>
        public IInjector Injector {
                        set { injector = value; }
        }

        public void Setup() {
            // The main model is registered first and gets its state listener as it is registered.
            RegisterMainModel();
            injector.RegisterModel(new LoginModel());
            injector.RegisterModel(new AnnouncementModel());
            injector.RegisterModel(new ItemModel());
            injector.RegisterModel(new BattleModel());
            injector.RegisterModel(new FuncModel());
            injector.RegisterModel(new SystemModel());
            injector.RegisterModel(new ReconnectModel());
            injector.RegisterModel(new ChatModel());
            injector.RegisterModel(new SoundModel());
            injector.RegisterModel(new SocketModel());
            injector.RegisterModel(new SystemOpenModel());
            injector.RegisterModel(new CreateRoleModel());
            injector.RegisterModel(new SceneModel());
            injector.RegisterModel(new MainViewModel());
            injector.RegisterModel(new MainRoleModel());
            injector.RegisterModel(new BagModel());
            injector.RegisterModel(new SmithyModel());
            injector.RegisterModel(new ClothModel());
            injector.RegisterModel(new SkillModel());
            injector.RegisterModel(new GmModel());
            injector.RegisterModel(new CupContestModel());
            injector.RegisterModel(new SystemSettingModel());
            injector.RegisterModel(new MailModel());
            injector.RegisterModel(new GuideModel());
        }

        private void RegisterMainModel() {
            MainModel mainModel = new MainModel();
            injector.RegisterModel(mainModel);
            mainModel.AddEventListener("eventGameStateChange", OnGameStateChange);
        }

        private void OnGameStateChange(IEvent obj) {
            // The event target is cast to MainModel, so a target of another type makes the cast
            // throw.
            IModel model = (IModel) obj.target;
            // Game states other than Reset are ignored here.
            if (((MainModel)model).isGameState(GameState.Reset)) injector.ResetModels();
        }
    }
}
