/*
 * Holds the reconnect settings and the last disconnect reason for other code to read and set.
 * autoReconnect and mainShowType dispatch their change events only when the value actually
 * changes, while breakReason is a plain field wrapper that fires nothing.
 */
using Kernel;
using Interface.Base;

public class ReconnectModel : EventDispatcher, IModel {
	public const string AUTO_CONNECT_STATE_CHANGE = "AUTO_CONNECT_STATE_CHANGE";
    public const string RECONNECT_EVENT = "ON _RECONNECT";
    public const string MAIN_VIEW_SHOW_CHANGE = "MAIN_VIEW_SHOW_CHANGE";
    public void Reset()
    {
        // Only the break reason is cleared; autoReconnect and mainShowType keep their values
        // across a reset.
        breakReason = 0;
    }
    public int Id
    {
        get
        { return 12; }
    }

    bool _autoReconnect = true;
    public bool autoReconnect { 
        get{
            return _autoReconnect;
        }
        set { 
            // Assigning the current value returns early, so listeners get no duplicate event.
            if(_autoReconnect == value)
                return;
            _autoReconnect = value;
            DispatchEvent(new CustomEvent(AUTO_CONNECT_STATE_CHANGE));
        }
    }

    bool _connected = true;     // 正常状态下已经连接

    int _breakReason = 0;
    public int breakReason
    {
        get { return _breakReason; }
        set { _breakReason = value; }
    }

    bool _mainShowType = false;
    public bool mainShowType
    {
        get { return _mainShowType; }
        set { 
            if(_mainShowType==value)
                return;
            _mainShowType = value; 
            DispatchEvent(new CustomEvent(MAIN_VIEW_SHOW_CHANGE));
        }
    }
}
