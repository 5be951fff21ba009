/// <summary>
/// A store of keyed records that can be read back by type, added, removed or cleared.
/// </summary>
public interface IViewRecorder
{
    T GetRecord<T>(string key);
    bool ContainsRecord(string key);
    void AddRecord(string key, object value);
    void RemoveRecord(string key);
    void ClearRecord();
}
