namespace Interface.Base
{
    /// <summary>
    /// 管理器
    /// </summary>
    public interface IManager
    {
    }
}
