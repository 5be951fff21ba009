namespace Interface.Base
{
    /// <summary>
    /// 资源管理
    /// </summary>
    public interface IResourceManager
    {
    }
}
