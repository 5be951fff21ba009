public class BattleModelEvent : CustomEvent
{
   public const string EVENT_BATTLE_UPDATE_OBJECT_SKILL_SHOW = "EVENT_BATTLE_UPDATE_OBJECT_SKILL_SHOW";
   
   public const string EVENT_BATTLE_CLEAR_OBJECT_SKILL_SHOW = "EVENT_BATTLE_CLEAR_OBJECT_SKILL_SHOW";

   public const string EVENT_BATTLE_SELECT_CURRENT_NORMAL_SKILL = "EVENT_BATTLE_SELECT_CURRENT_NORMAL_SKILL";

   public const string EVENT_BATTLE_CANCEL_LAUNCH_PRE = "EVENT_BATTLE_CANCEL_LAUNCH_PRE";
   
   public const string EVENT_BATTLE_UPDATE_MY_AUTO = "EVENT_BATTLE_UPDATE_MY_AUTO";
   
   public const string EVENT_BATTLE_SEND_MY_AUTO = "EVENT_BATTLE_SEND_MY_AUTO";
   /// <summary>
   /// 场景加载完毕后
   /// </summary>
   public const string EVENT_BATTLE_SCENE_CHANGE = "EVENT_BATTLE_SCENE_CHANGE";

   /// <summary>
   /// 显示战斗界面
   /// </summary>
   public const string EVENT_BATTLE_SHOW_BATTLE_VIEW = "EVENT_BATTLE_SHOW_BATTLE_VIEW";

   /// <summary>
   /// 关闭战斗界面
   /// </summary>
   public const string EVENT_BATTLE_CLOSE_BATTLE_VIEW = "EVENT_BATTLE_CLOSE_BATTLE_VIEW";

   /// <summary>
   /// 激活战斗道具
   /// </summary>
   public const string EVENT_BATTLE_ACTIVE_BATTLE_BUFF = "EVENT_BATTLE_ACTIVE_BATTLE_BUFF";
   
   public const string EVENT_BATTLE_SELF_PLAYER_DIE = "EVENT_BATTLE_SELF_PLAYER_DIE";

   /// <summary>
   /// 添加战斗道具
   /// </summary>
   public const string EVENT_BATTLE_ADD_BATTLE_BUFF = "EVENT_BATTLE_ADD_BATTLE_BUFF";

   /// <summary>
   /// 删除战斗道具
   /// </summary>
   public const string EVENT_BATTLE_REMOVE_BATTLE_BUFF = "EVENT_BATTLE_REMOVE_BATTLE_BUFF";

   /// <summary>
   /// 显示战斗内击杀信息
   /// </summary>
   public const string EVENT_BATTLE_KILL_INFO_WARNING = "EVENT_BATTLE_KILL_INFO_WARNING";

   /// <summary>
   /// 添加战斗玩家列表
   /// </summary>
   public const string EVENT_BATTLE_ADD_PLAYERS = "EVENT_BATTLE_ADD_PLAYERS";

   /// <summary>
   /// 初始化战斗玩家列表
   /// </summary>
   public const string EVENT_BATTLE_INIT_PLAYERS = "EVENT_BATTLE_INIT_PLAYERS";

   public const string EVENT_BATTLE_REQUEST_BATTLE_INFO = "EVENT_BATTLE_REQUEST_BATTLE_INFO";

   /// <summary>
   /// 是否在战斗状态，用于区分房间内场景加载，用于重复进战斗场景
   /// </summary>
   public const string EVENT_BATTLE_IS_IN_BATTLE = "EVENT_BATTLE_IS_IN_BATTLE";

   /// <summary>
   /// 更新战斗界面进度条
   /// </summary>
   public const string EVENT_BATTLE_SEND_BATTLE_INIT_PERCENT = "EVENT_BATTLE_SEND_BATTLE_INIT_PERCENT";

   /// <summary>
   /// 战斗类型改变
   /// </summary>
   public const string EVENT_BATTLE_BATTLE_TYPE_CHANGE = "EVENT_BATTLE_BATTLE_TYPE_CHANGE";
   
   /// <summary>
   /// 战斗控制对象改变
   /// </summary>
   public const string EVENT_BATTLE_BATTLE_OBJECT_CHANGE = "EVENT_BATTLE_BATTLE_OBJECT_CHANGE";

   /// <summary>
   /// 上传发射技能
   /// </summary>
   public const string EVENT_BATTLE_SEND_LAUNCH = "EVENT_BATTLE_SEND_LAUNCH";
   
   /// <summary>
   /// 上传发射结束
   /// </summary>
   public const string EVENT_BATTLE_SEND_LAUNCH_END = "EVENT_BATTLE_SEND_LAUNCH_END";

   public const string EVENT_BATTLE_SEND_QUIT_BATTLE = "EVENT_BATTLE_SEND_QUIT_BATTLE";

   /// <summary>
   /// 删除玩家
   /// </summary>
   public const string EVENT_BATTLE_REMOVE_PLAYER = "EVENT_BATTLE_REMOVE_PLAYER";
   
   /// <summary>
   /// 玩家死亡
   /// </summary>
   public const string EVENT_BATTLE_DEAD_PLAYER = "EVENT_BATTLE_DEAD_PLAYER";
   /// <summary>
   /// 发送玩家死亡
   /// </summary>
   public const string EVENT_BATTLE_SEND_PLAYER_CRASH = "EVENT_BATTLE_SEND_PLAYER_CRASH";

   /// <summary>
   /// 添加伤害信息
   /// </summary>
   public const string EVENT_BATTLE_ADD_WARNINGS = "EVENT_BATTLE_ADD_WARNINGS";

   /// <summary>
   /// 发射模式改变为抛物线
   /// </summary>
   public const string EVENT_BATTLE_CHANGE_PARABOLA = "EVENT_BATTLE_CHANGE_PARABOLA";
   
   /// <summary>
   /// 重置抛物线
   /// </summary>
   public const string EVENT_BATTLE_RESET_PARABOLA = "EVENT_BATTLE_RESET_PARABOLA";

   /// <summary>
   /// 携带位置信息技能发射模式进入发射阶段对象位置同步
   /// </summary>
   public const string EVENT_BATTLE_SYNC_POSITION = "EVENT_BATTLE_SYNC_POSITION";
   
   /// <summary>
   /// 选中技能
   /// </summary>
   public const string EVENT_BATTLE_SELECT_SKILL = "EVENT_BATTLE_SELECT_SKILL";
   /// <summary>
   /// 道具技能
   /// </summary>
   public const string EVENT_BATTLE_ITEM_SKILL = "EVENT_BATTLE_ITEM_SKILL";

   /// <summary>
   /// 发射系统的
   /// </summary>
   public const string EVENT_BATTLE_LAUNCH = "EVENT_BATTLE_LAUNCH";
   /// <summary>
   /// 碰撞系统的
   /// </summary>
   public const string EVENT_BATTLE_CRASH = "EVENT_BATTLE_CRASH";
   /// <summary>
   /// 控制移动
   /// </summary>
   public const string EVENT_BATTLE_CONTROL_MOVE = "EVENT_BATTLE_CONTROL_MOVE";

   /// <summary>
   /// 发送移动位置
   /// </summary>
   public const string EVENT_BATTLE_SEND_MOVE = "EVENT_BATTLE_SEND_MOVE";
   
   /// <summary>
   /// 处理移动位置
   /// </summary>
   public const string EVENT_BATTLE_DO_MOVE = "EVENT_BATTLE_DO_MOVE";

   /// <summary>
   /// 发送朝向
   /// </summary>
   public const string EVENT_BATTLE_SEND_FACE_TO = "EVENT_BATTLE_SEND_FACE_TO";
   
   /// <summary>
   /// 处理朝向
   /// </summary>
   public const string EVENT_BATTLE_DO_FACE_TO = "EVENT_BATTLE_DO_FACE_TO";

   /// <summary>
   /// 更新技能列表
   /// </summary>
   public const string EVENT_BATTLE_UPDATE_SKILL_INFOS = "EVENT_BATTLE_UPDATE_SKILL_INFOS";

   /// <summary>
   /// 刷新风力
   /// </summary>
   public const string EVENT_BATTLE_UPDATE_WIND_POWER = "EVENT_BATTLE_UPDATE_WIND_POWER";

   /// <summary>
   /// 发送pass
   /// </summary>
   public const string EVENT_BATTLE_SEND_PASS = "EVENT_BATTLE_SEND_PASS";
   
   /// <summary>
   /// 发送自动发射
   /// </summary>
   public const string EVENT_BATTLE_SEND_AUTO_LAUNCH  = "EVENT_BATTLE_SEND_AUTO_LAUNCH";
   
   /// <summary>
   /// 发送自动移动
   /// </summary>
   public const string EVENT_BATTLE_SEND_AUTO_MOVE  = "EVENT_BATTLE_SEND_AUTO_MOVE";
  
   /// <summary>
   /// 发送自动飞行
   /// </summary>
   public const string EVENT_BATTLE_SEND_AUTO_FLY  = "EVENT_BATTLE_SEND_AUTO_FLY";

   /// <summary>
   /// 战斗开始
   /// </summary>
   public const string EVENT_BATTLE_START = "EVENT_BATTLE_START";
   
   /// <summary>
   /// 战斗结束
   /// </summary>
   public const string EVENT_BATTLE_END = "EVENT_BATTLE_END";

   /// <summary>
   /// 退出
   /// </summary>
   public const string EVENT_BATTLE_QUIT = "EVENT_BATTLE_QUIT";

   /// <summary>
   /// 更新战场对象
   /// </summary>
   public const string EVENT_BATTLE_UPDATE_BATTLE_OBJECT = "EVENT_BATTLE_UPDATE_BATTLE_OBJECT";

   /// <summary>
   /// 更新当前战场对象射击动作
   /// </summary>
   public const string EVENT_BATTLE_UPDATE_BATTLE_OBJECT_ATTACK_ACTION = "EVENT_BATTLE_UPDATE_BATTLE_OBJECT_ATTACK_ACTION";
   
   /// <summary>
   /// 更新视角
   /// </summary>
   public const string EVENT_BATTLE_CAMERA_AUTO_MOVE = "EVENT_BATTLE_CAMERA_AUTO_MOVE";
   
   /// <summary>
   /// 视角移动到目标位置
   /// </summary>
   public const string EVENT_BATTLE_CAMERA_AUTO_MOVE_TO_BOJECT = "EVENT_BATTLE_CAMERA_AUTO_MOVE_TO_BOJECT";

   /// <summary>
   /// 显示新手引导信息
   /// </summary>
   public const string EVENT_BATTLE_GUIDE = "EVENT_BATTLE_GUIDE";

   /// <summary>
   /// 回合类型和回合数
   /// </summary>
   public const string EVENT_BATTLE_UPDATE_BATTLE_TYPE_AND_TURN = "EVENT_BATTLE_UPDATE_BATTLE_TYPE_AND_TURN";
   
   public const string EVENT_GUIDE_TALK_HIDE_RIGHT_BOTTOM = "EVENT_GUIDE_TALK_HIDE_RIGHT_BOTTOM";

    public const string EVENT_GUIDE_TALK_SHOW_RIGHT_BOTTOM = "EVENT_GUIDE_TALK_SHOW_RIGHT_BOTTOM";

    public const string EVENT_GUIDE_RESET_PLAYER_LAYER = "EVENT_GUIDE_RESET_PLAYER_LAYER";
    
    public const string EVNET_BATTLE_SYSTEM_CHANGE = "EVNET_BATTLE_SYSTEM_CHANGE";
   
   public BattleModelEvent(string type, object data = null) : base(type, data)
   {
   }
}
