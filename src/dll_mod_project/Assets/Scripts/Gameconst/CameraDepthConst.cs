public class CameraDepthConst
{
    public const int  MAIN = -1;            //摄象机深度layer1
    public const int  BACKGROUND = 0;       //背景摄像机 layer7
    public const int  FIGHT = 1;            //战斗摄象机深度layer1 
    public const int  FIGHT_FRONT = 2;      //战斗摄像机前景物体
    public const int  FLOP = 1;             //翻牌摄像机深度layer1
    public const int  LOGIN = 1;            //登陆人物三维背景 预留
    public const int  FORMATION = 3;        //阵法摄象机深度layer3
    public const int  UI = 4;               //ui摄象机深度layer3
    public const int  SHOW = 5;             //供预览剧情显示
    public const int  EFFECT = 6;           //播放特效显示
}
