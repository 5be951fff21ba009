/*
 * Declares an injector that takes a manager, registers models and controllers, and resets models.
 */
namespace Interface.Base
{
    /// <summary>
    /// 注入器
    /// </summary>
    public interface IInjector
    {
        void SetManager(IManager manager);
        void RegisterModel(IModel model);
        void RegisterController(IController controller);
        void ResetModels();
    }
}
