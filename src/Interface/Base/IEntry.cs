namespace Interface.Base
{
    /// <summary>
    /// 程序入口
    /// </summary>
    public interface IEntry
    {
        IInjector injector { get; }
    }
}
