/*
 * Shared colors in two forms: COLOR_n strings already wrapped in brackets as inline color tags,
 * and static readonly UnityEngine.Color values. Several strings repeat chat colors. For example,
 * COLOR_23 to COLOR_28 hold the same hex as ChatConst's COLOR_SOCIATY, NAME, SYSTEM, HELP, TEAM
 * and NOTICE. COLOR_18 and COLOR_25 share a value.
 */
using UnityEngine;

public class ColorConst
{
    public const string COLOR_1 = "[ece5c2]";   //主角土白名
    public const string COLOR_2 = "[e8b864]";   //任务物品名
    public const string COLOR_3 = "[7eff00]";   //角色名
    public const string COLOR_4 = "[ffffff]";   //白色
    public const string COLOR_5 = "[000000]";   //黑色
    public const string COLOR_6 = "[e0bc14]";   //npc名和科技名
    public const string COLOR_7 = "[ffd619]";   //建筑名
    public const string COLOR_8 = "[25fb06]";   //船值
    public const string COLOR_9 = "[ff5400]";   //工会
    public const string COLOR_10 = "[ff0000]";  //红色
    public const string COLOR_11 = "[5a2800]";  //土标题黑
    public const string COLOR_12 = "[550956]";  //土标题名
    public const string COLOR_13 = "[00aeff]";  //科技属性值
    public const string COLOR_14 = "[858585]";  //灰色
    public const string COLOR_15 = "[72dcff]";  //船名
    public const string COLOR_16 = "[96e54d]";  //攻击力名
    public const string COLOR_17 = "[52c4eb]";  //兑换时间段
    public const string COLOR_18 = "[cf31b9]";  //状态粉
    public const string COLOR_19 = "[e29000]";  //土横浅色标题
    public const string COLOR_20 = "[fdff38]";  //土名黄
    public const string COLOR_21 = "[926400]";  //浅土白标题
    public const string COLOR_22 = "[1f550c]";  //土文浅绿
    public const string COLOR_23 = "[df4319]";  //聊天公会
    public const string COLOR_24 = "[eccb13]";  //聊天名字
    public const string COLOR_25 = "[cf31b9]";  //聊天系统
    public const string COLOR_26 = "[3cd10e]";  //聊天帮助
    public const string COLOR_27 = "[199de1]";  //聊天队伍
    public const string COLOR_28 = "[e7db13]";  //聊天公告
    public const string COLOR_29 = "[4f4f4f]";  //灰色
    public const string COLOR_30 = "[d7fabf]";  //布告普通
    public const string COLOR_31 = "[e8432d]";  //城堡字体红色

    /// <summary>
    /// Color channels run from 0 to 1, so 0.7294118 is 186/255.
    /// </summary>
    public static readonly Color FontGray = new Color(0.7294118f, 0.7294118f, 0.7294118f);
    public static readonly Color TabGreen = new Color(0.68235296f, 0.78039217f, 0.98039216f);
    public static readonly Color ColorX1 = new Color(0.2509804f, 0.8980392f, 0.44705883f);
    public static readonly Color ColorX2 = new Color(0.25882354f, 0.43529412f, 0.2784314f);
    public static readonly Color ColorX3 = new Color(0.35686275f, 0.4509804f, 0.47058824f);

    public static readonly Color Color_Gray = new Color(0.222f, 0.707f, 0.071f);
    public static readonly Color Color_Dark = new Color(0.5019608f, 0.5019608f,0.5019608f);
    /// <summary>
    /// Must be static readonly rather than const, because C# const cannot hold a struct such as
    /// Color. The product is per channel: red is 0.222 × 0.5019608 ≈ 0.1114, and alpha stays 1.
    /// </summary>
    public static readonly Color Color_DarkAndGray = Color_Gray * Color_Dark; //const color iis not support

    // 紫色的颜色记录
    public static readonly Color COLOR18 = new Color(0.7764706f, 0.6745098f, 0.96862745f);
    /// <summary>
    /// Outline companion to COLOR18, darker in every channel.
    /// </summary>
    public static readonly Color COLOR18_OUTLINE = new Color(0.4509804f, 0.3647059f, 0.6156863f);
}
