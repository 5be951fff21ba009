namespace Interface.Base
{
    /// <summary>
    /// 事件
    /// </summary>
    public interface IEvent
    {
        string type { get; }
        object eventData { get; }
        /// <summary>
        /// 派发者，每次派发时重设
        /// </summary>
        object target { get; set; }
    }
}
