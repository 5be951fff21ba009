/// <summary>
/// Integer codes for announcements. TYPE_ values tag kinds of substituted fields, such as player,
/// item, map, NPC or buff names. CONTENT_ values tag announcement categories. The TYPE_ numbering
/// has gaps, with nothing at 2 to 5 or 9, so the codes are not contiguous.
/// </summary>
internal class AnnouncementConst
{
    public const int TYPE_PLAYER_NAME = 1;
    public const int TYPE_SKILL_BOOK_NAME = 6;
    public const int TYPE_SYS_NAME = 7;
    public const int TYPE_ACTIVITY_TIME = 8;
    public const int TYPE_NUMBER = 10;
    public const int TYPE_TEAM_NAME = 11;
    public const int TYPE_ITEM_NAME = 12;
    public const int TYPE_SKILL_OPEN_ID = 13;
    public const int TYPE_MAP_NAME = 14;
    public const int TYPE_NPC_NAME = 15;
    public const int TYPE_BUFF_NAME = 16;

    public const int CONTENT_GONGGAO = 1;
    public const int CONTENT_SYSTEM = 2;
    public const int CONTENT_HELP = 3;
    public const int CONTENT_FIXED_TIME_GONGGAO = 4;
    public const int CONTENT_VERSION = 5;
    public const int CONTENT_ONLINE = 6;
    public const int CONTENT_MAIN_TRUNK = 7;
    public const int CONTENT_PART = 8;
    public const int CONTENT_SKILL_OPEN = 9;
}
