/*
 * Custom event that keeps its extra arguments as an array handlers can read.
 */
using UnityEngine;

/// <summary>
/// 带参数的GameObject事件实体类
/// </summary>
public class SuperCustomEvent : CustomEvent
{
    public object[] eventData { get; protected set; }
    public SuperCustomEvent(string type, params object[] data)
        : base(type, data)
    {
        // With no extra arguments, data is an empty array rather than null.
        eventData = data;
    }
}
