/// <summary>
/// A unit that also acts as an indexed, changeable collection of T.
/// </summary>
public interface IUnitList<T> : IUnit
{
    int Count { get; }
    T this[int index] { get; }
    bool Contains(T child);
    void Add(T child);
    void Remove(T child);
    void Clear();
}
