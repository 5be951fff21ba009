/*
 * Declares add, remove and membership checks for ITick receivers and, separately, IRenderTick
 * receivers.
 */
namespace Interface.Base
{
    /// <summary>
    /// 驿动管理
    /// </summary>
    public interface ITickManager
    {
        void AddTick(ITick tick);
        void RemoveTick(ITick tick);
        bool Contains(ITick tick);
        void AddRenderTick(IRenderTick tick);
        void RemoveRenderTick(IRenderTick tick);
        bool ContainsRenderTick(IRenderTick tick);
    }
}
