/// <summary>
/// Anything that releases what it holds when Dispose is called.
/// </summary>
public interface IDispose
{
    void Dispose();
}
