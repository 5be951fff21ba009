namespace Interface.Base
{
    /// <summary>
    /// 驿动
    /// </summary>
    public interface ITick
    {
        void Update(int count, float deltaTime);
    }
}
