/*
 * Holds the event names for the smithy equipment enhancement screens and a map of equipment uids
 * recorded during a transfer. The constructor publishes itself as the static instance and creates
 * the map; Reset recreates the map and then dispatches the close-view event so listeners can close
 * the screen.
 */
using UnityEngine;
using Interface.Base;
using System.Collections.Generic;
/// <summary>
/// 描述：装备强化-铁匠铺数据处理类
/// </summary>
public class SmithyModel : EventDispatcher, IModel
{
    public const string EVENT_CLOSE_SMITHY_VIEW = "EVENT_CLOSE_SMITHY_VIEW"; //关闭铁匠铺界面
    public const string EVENT_OPEN_SMITHY_VIEW  = "EVENT_OPEN_SMITHY_VIEW"; //开启铁匠铺界面

    public const string EVENT_SMITHY_SELECT_PANEL = "EVENT_SMITHY_SELECT_PANEL"; //强化-装备继承界面中，点击装备条目，通知选中

    public const string EVENT_SMITHY_REQUIRE_EQUIP = "EVENT_SMITHY_REQUIR_EQUIP"; //请求装备信息
    public const string EVENT_SMITHY_REQUIRE_STRENGTH = "EVENT_SMITHY_REQUIRE_STRENGTH"; //请求强化
    public const string EVENT_SMITHY_REQUIRE_STAGEUP = "EVENT_SMITHY_REQUIRE_STAGEUP"; //请求升阶
    public const string EVENT_SMITHY_REQUIRE_TRANSFER = "EVENT_SMITHY_REQUIRE_TRANSFER"; //请求装备继承

    public const string EVENT_OPEN_SMITHY_STRENGTH_SUCCESS_PANEL = "EVENT_OPEN_SMITHY_STRENGTH_SUCCESS_PANEL"; //打开强化装备成功提示界面
    public const string EVENT_OPEN_SMITHY_STAGE_UP_SUCCESS_PANEL = "EVENT_OPEN_SMITHY_STAGE_UP_SUCCESS_PANEL"; //打开装备升阶成功提示界面
    public const string EVENT_OPEN_SMITHY_TRANSFER_SUCCESS_PANEL = "EVENT_OPEN_SMITHY_TRANSFER_SUCCESS_PANEL"; //打开装备继承成功提示界面

    public const string EVENT_SMITHY_TRANSFER_SUCCESS = "EVENT_SMITHY_TRANSFER_SUCCESS";
    public const string EVENT_SMITHY_EQUIP_SUCCESS = "EVENT_SMITHY_EQUIP_SUCCESS";
    public const string EVENT_SMITHY_STRENGTH_SUCCESS = "EVENT_SMITHY_STRENGTH_SUCCESS";
    
    
    /// <summary>
    /// Assigned by every constructor call, so the most recently built model is the one returned;
    /// null until the first construction.
    /// </summary>
    private static SmithyModel mInst;
    public static SmithyModel inst
    {
        get
        {
            return mInst;
        }
    }
    public void Reset()
    {
        Init();
        // Dispatched after Init, so listeners reading equipChangeMap during the close see an empty
        // map.
        DispatchEvent(new CustomEvent(EVENT_CLOSE_SMITHY_VIEW));
    }
    public int Id
    {
        get
        {
            return 19;
        }
    }

    //装备继承，需要记录继承前后的装备对应信息uid
    //原装备，继承后装备
    public Dictionary<long, long> equipChangeMap = new Dictionary<long, long>();

	public SmithyModel()
	{
        mInst = this;
        Init();
	}
    private void Init()
    {
        equipChangeMap = new Dictionary<long, long>();
    }
}
