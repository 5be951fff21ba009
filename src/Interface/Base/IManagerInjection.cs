/*
 * Declares a single method through which an IManager is handed over.
 */
namespace Interface.Base
{
    /// <summary>
    /// 管理器注入
    /// </summary>
    public interface IManagerInjection
    {
        void InjectManager(IManager managerI);
    }
}
