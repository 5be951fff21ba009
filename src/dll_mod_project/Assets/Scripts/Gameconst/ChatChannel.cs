// 聊天频道, 对应ChatChannelTemplate.channel_id 和 聊天界面 tab_1 ~ tab_7
public enum ChatChannel
{
    SystemCH = 0,        //本地系统提示
    RumorCH = 1,         //系统频道(传闻, 不能发言)
    GuildCH = 2,         //公会频道
    TeamCH = 3,          //队伍频道
    SceneCH = 4,         //当前地图频道
    SpecialCH = 5,       //大区频道
    WorldCH = 6,         //世界频道
    PrivateCH = 7,       //招募队伍(组队邀请, 不能发言)
    SystemMessage = RumorCH, //获得物品等系统消息
}
