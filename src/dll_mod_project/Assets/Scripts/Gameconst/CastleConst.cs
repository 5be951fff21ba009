/// <summary>
/// Integer ids for castle scene rooms, from the main scene at 0 to the guild at 4.
/// </summary>
public class CastleConst
{
    public const int Scene_Room_Main = 0;       //主场景
    public const int Scene_Room_Cloth = 1;      //时装店
    public const int Scene_Room_Pet = 2;        //宠物
    public const int Scene_Room_Smithy = 3;     //铁匠铺
    public const int Scene_Room_Guild = 4;      //公会场景
}
