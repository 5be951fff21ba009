/*
 * Names the string event types that the main view and its model dispatch and listen for, and
 * provides an event class that passes a type and optional data straight to CustomEvent.
 * MainViewModel.Reset dispatches the same string as EVENT_SHOW_MAIN_VIEW, written as a literal.
 */
using Kernel;

public class MainViewModelEvent : CustomEvent {
    public const string EVENT_OPEN_FLAG_CHANGE = "eventOpenFlagChange";
	public const string EVENT_SHOW_MAIN_VIEW = "eventShowMainView";
    public const string EVENT_CLOSE_MAIN_VIEW = "EVENT_CLOSE_MAIN_VIEW";
	public const string EVENT_CM_TIME_UPDATE = "EVENT_CM_TIME_UPDATE";
    public const string EVENT_OPEN_TREASURE_VIEW = "EVENT_OPEN_TREASURE_VIEW";
	public const string UNSELECT_BUUTTON_STATE = "UNSELECT_BUUTTON_STATE";							//取消选中选项卡
    public const string EVENT_SHOW_VIEW_CHEST_VIEW = "EVENT_SHOW_VIEW_CHEST_VIEW";              //查看宝箱 胜利宝箱、灵饰宝箱量值

	public const string EVENT_UPDATE_CHEST_STATE = "EVENT_UPDATE_CHEST_STATE"; 					// 更新宝箱和杯子状态
	public const string EVENT_UPDATE_CHEST_BUTTON_STATE = "EVENT_UPDATE_CHEST_BUTTON_STATE"; 	// 摇杆状况变化应当相应忽略特效
	public const string EVENT_PLAY_GAIN_CHEST_ANIM = "EVENT_PLAY_GAIN_CHEST_ANIM";			   	// 播放获得物品动画

	public const string EVENT_PLAY_GAIN_CUP_ANIM = "EVENT_PLAY_GAIN_CUP_ANIM";					// 播放胜利宝箱临时改变动画
	
	public const string EVENT_HIGHLIGHT_FIRST_VICTORY_CHEST = "EVENT_HIGHLIGHT_FIRST_VICTORY_CHEST";
	
	
    /// <summary>
    /// Data defaults to null when only the type is passed.
    /// </summary>
    public MainViewModelEvent(string type, object data=null) : base(type, data)
    {
	}
}
