/*
 * An event holding a fixed type and payload. Only target can be written, and
 * EventDispatcher.DispatchEvent overwrites it with itself on every dispatch, so one instance can
 * be dispatched again.
 */
using Interface.Base;

/// <summary>
/// 事件实体
/// </summary>
public class CustomEvent : IEvent
{
    private string mType;
    private object mData;

    public CustomEvent(string type, object data = null)
    {
        mType = type;
        mData = data;
    }

    public string type
    {
        get { return mType; }
    }

    public object eventData
    {
        get { return mData; }
    }

    /// <summary>
    /// 派发者，每次派发时由派发器重设
    /// </summary>
    public object target { get; set; }
}
