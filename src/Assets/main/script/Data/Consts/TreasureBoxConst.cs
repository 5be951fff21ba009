/// <summary>
/// Chest type codes 1 to 3, two panel name strings equal to their field names, and a cup point
/// count.
/// </summary>
public class TreasureBoxConst
{
    //宝箱type
    public const int FREE_CHEST_BOX = 1; //免费宝箱
    public const int CUP_CHEST_BOX = 2; //杯赛宝箱
    public const int VICTORY_CHEST_BOX = 3;////战斗胜利宝箱


    public const string PANEL_PREVIEW_CHEST = "PANEL_PREVIEW_CHEST";
    public const string PANEL_GET_CHEST = "PANEL_GET_CHEST";


    public const int CupNeedGetNum = 10;//杯赛需求的积分
}
