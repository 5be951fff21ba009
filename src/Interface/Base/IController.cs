using System;

namespace Interface.Base
{
    /// <summary>
    /// 控制器
    /// </summary>
    public interface IController : IModelInjection, IManagerInjection, IDisposable
    {
    }
}
