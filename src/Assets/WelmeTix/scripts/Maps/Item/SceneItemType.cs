public enum SceneItemType
{
    Unkown,
    Collect, //采集
    Chest1,//大宝箱
    Chest2,//小宝箱
    SilverCoin,
    Material,
    Teleport, //传送门
    HolyTreeFruit,
    HolyTreeBuff,
    Chest3, //碎片
    Meteoritic,//陨石 专用
}
