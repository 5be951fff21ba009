/*
 * Declares a model with an integer Id and a Reset method.
 */
namespace Interface.Base
{
    /// <summary>
    /// 数据模型，按Id注入
    /// </summary>
    public interface IModel
    {
        int Id { get; }
        void Reset();
    }
}
