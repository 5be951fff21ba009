/*
 * Declares one callback receiving an integer command code and a protocol object.
 */
namespace Interface.Base
{
    /// <summary>
    /// 协议处理
    /// </summary>
    public interface ISocketHandler
    {
        void handleSocketMsg(int cmdCode, object proto);
    }
}
