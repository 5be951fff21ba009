// 公告类型, 对应AnnouncementTemplate.type
public enum AnnounceType
{
    FIXEDTIME = AnnouncementConst.CONTENT_FIXED_TIME_GONGGAO,   //定时公告
    VESION = AnnouncementConst.CONTENT_VERSION,                 //版本公告
    ON_ONLINE = AnnouncementConst.CONTENT_ONLINE,               //上线公告
    /// <summary>
    /// Set by a literal, unlike the other members, which take AnnouncementConst values.
    /// </summary>
    LEVEL_CHANGE = 10,                                          //等级变化公告
}
