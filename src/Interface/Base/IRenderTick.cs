namespace Interface.Base
{
    /// <summary>
    /// 绘制驿动，每帧一次
    /// </summary>
    public interface IRenderTick : ITick
    {
    }
}
