public class SoundConst
{
    //背景音乐
    public const int BATTLE_MUSIC = 72004;  //战斗背景音乐
    public const int BATTLE_MUSIC_TWO = 72005;  //战斗背景音乐环
    public const int BROKEN_CASTLE = 72006;  //破灭城背景音效
    public const int LOGIN_SCENE_MUSIC = 72002;  //登陆场景背景音乐
    public const int BOSS_BATTLE = 72003;  //boss战斗背景音乐
    //功能音效
    public const int NEW_PARTNERN = 73001;  //获得新同伴
    public const int TAKE_DRUGS = 73002;  //吃药
    public const int EQUIP_LVUP = 73003;  //装备强化
    public const int ITEM_BUY_OR_SELL = 73004;  //买卖道具

    public const int PANEL_CLOSE_SOUND = 73005;  //面板关闭
    public const int DIALOG_SHOW_SOUND = 73006;  //对话框弹出
    public const int CLICK_ITEM_SOUND = 73007;   //点击道具或点击兵
    public const int BUY_SUCCESS_SOUND = 73008; //商店购买成功
    public const int BE_HIT_SOUND = 73009; //被打中
    public const int EVOLUTION_SUCCESS_SOUND = 73010;  //兵进化成功
    public const int CLOSE_ATTACK_SOUND = 73011;  //近攻
    public const int DODGE_SOUND = 73012;//闪避
    public const int ACCEPT_TASK = 73013;  //接任务
    public const int FINISH_TASK = 73014;  //完成任务
    public const int ENCHANT_RUNE_SOUND = 73015;  //符文镶嵌

    public const int LONG_ATTACK_SOUND = 73016;  //远攻
    public const int BATTLE_WIN_SOUND = 73017;  //战斗胜利
    public const int BATTLE_LOSE_SOUND = 73018;  //战斗失败
    public const int BATTLE_ARMY_LEVEL_UP_SOUND = 73019;  //兵升级
    public const int FUNC_BUTTON_CLICK_SOUND = 73020;  //功能按钮点击，策划GDD里有，为UI界面按钮，直接调用就可以了
    public const int PLOT_DIALOG_SOUND = 73027; //剧情对话框
    public const int OPEN_MOVIE_SOUND = 73028; //显示框上划下划

}
