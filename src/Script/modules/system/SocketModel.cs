/*
 * Model with Id 10 that defines the event name for foreground and background state changes; Reset
 * does nothing.
 */
using UnityEngine;
using Interface.Base;

/// <summary>
/// 描述：Socket管理数据处理类
/// </summary>
public class SocketModel : EventDispatcher, IModel
{
    public const string EVENT_ACTIVE_STATE_CHANGE = "eventActiveStateChange";//游戏是否处于活跃状态（前台和后台状态）
    public void Reset()
    {
    }

    public int Id
    {
        get
        {
            return 10;
        }
    }

    private bool mIsaActive = true;
    public SocketModel()
    {

    }
}
