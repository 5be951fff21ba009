/*
 * Checks that an Injector with a manager and two models registered feeds a controller in a fixed
 * order. The stub Controller logs each injection, so the test sees its ModelId model first, then
 * the OtherModelId models in that order, then the manager. The models share one log, so the later
 * ResetModels calls on both can be checked too.
 */
using System.Collections.Generic;
using Interface.Base;
using Xunit;

public class InjectorTests
{
    class Model : IModel
    {
        public int id;
        public List<string> log;
        public int Id { get { return id; } }
        public void Reset() { log.Add("reset " + id); }
    }

    class Controller : IController
    {
        public List<string> log = new List<string>();
        public int ModelId { get { return 5; } }
        /// <summary>
        /// 99 is never registered, so the test expects its slot to come through as null, which the
        /// log writes as "null".
        /// </summary>
        public int[] OtherModelId { get { return new[] { 14, 99, 5 }; } }
        public void InjectModel(IModel modelI) { log.Add("model " + modelI.Id); }
        public void InjectOtherModels(List<IModel> modelsI)
        {
            log.Add("others " + string.Join(",", modelsI.ConvertAll(m => m == null ? "null" : m.Id.ToString())));
        }
        public void InjectManager(IManager managerI) { log.Add("manager " + (managerI != null)); }
        public void Dispose() { }
    }

    class TestManager : IManager { }

    [Fact]
    public void RegisterControllerInjectsModelThenOtherModelsThenManager()
    {
        var log = new List<string>();
        var injector = new Injector();
        injector.SetManager(new TestManager());
        injector.RegisterModel(new Model { id = 14, log = log });
        injector.RegisterModel(new Model { id = 5, log = log });

        var controller = new Controller();
        injector.RegisterController(controller);
        Assert.Equal(new[] { "model 5", "others 14,null,5", "manager True" }, controller.log);

        injector.ResetModels();
        Assert.Equal(new[] { "reset 14", "reset 5" }, log);
    }
}
