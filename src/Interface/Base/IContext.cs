/*
 * Declares a context with a write-only Injector property and a Setup method.
 */
namespace Interface.Base
{
    /// <summary>
    /// 上下文：注册一组模型或控制器
    /// </summary>
    public interface IContext
    {
        IInjector Injector { set; }
        void Setup();
    }
}
