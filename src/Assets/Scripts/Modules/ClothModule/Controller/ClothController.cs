/*
 * Connects the cloth module's UI events to the server. OnInit subscribes handlers to events on the
 * cloth model and registers handlers for the sc_12200, sc_12201 and sc_12202 replies, and Dispose
 * removes the same model subscriptions. Open events load the cloth view or the suit panel once and
 * reuse the cached component after that. Buy and dye events build cs_12201 or cs_12202 requests
 * from the event data and send them. The replies update the shop, dispatch success events on the
 * model and show a delayed result message.
 */
using Interface.Base;
using pb;
using System;
using System.Collections.Generic;
using SystemOpenModule;
using UnityEngine;

public class ClothController : BaseSocketHandler, Interface.Base.IController, Interface.Base.IModelInjection
{
    private SmithyModel mSmithyModel;
    private BagModel mBagModel;
    private SceneModel mSceneModel;
    private LoginModel mLoginModel;
    private ClothModel mClothModel;
    private ClothView mClothView;
    private ClothSuitSimplePanel mClothSuitSimplePanel;

    public int ModelId
    {
        get
        {
            return 22;
        }
    }

    public int[] OtherModelId
    {
        get
        {
            return new int[]
            {
                19,
                18,
                14,
                5,
                22,
            };
        }
    }

    public void InjectModel(IModel modelI)
    {
    }

    /// <summary>
    /// Fields are filled by list position with 'as' casts, so an entry of another type leaves that
    /// field null. OnInit and Dispose use mClothModel without a null check, so this must run first.
    /// </summary>
    public void InjectOtherModels(List<IModel> modelsI)
    {
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
        mSceneModel = modelsI[2] as SceneModel;
        mLoginModel = modelsI[3] as LoginModel;
        mClothModel = modelsI[4] as ClothModel;
    }

    /// <summary>
    /// Removes the same seven listeners that OnInit added, then calls the base Dispose.
    /// </summary>
    public override void Dispose()
    {
        mClothModel.RemoveEventListener("EVENT_OPEN_CLOTH_VIEW", OnOpenView);
        mClothModel.RemoveEventListener("EVENT_CLOSE_CLOTH_VIEW", OnCloseView);
        mClothModel.RemoveEventListener("EVENT_OPEN_CLOTH_SUIT_SIMPLE_PANEL", OnOpenSuitSimplePanel);
        mClothModel.RemoveEventListener("EVENT_CLOTH_BUY_CLOTH", OnBuyCloth);
        mClothModel.RemoveEventListener("EVENT_CLOTH_BUY_SUIT", OnBuySuit);
        mClothModel.RemoveEventListener("EVENT_CLOTH_BUY_SAVE_DRESS", OnBuySaveCloths);
        mClothModel.RemoveEventListener("EVENT_CLOTH_SAVE_DYE", OnSaveDye);

        base.Dispose();
    }

    public override void OnInit()
    {
        mClothModel.AddEventListener("EVENT_OPEN_CLOTH_VIEW", OnOpenView);
        mClothModel.AddEventListener("EVENT_CLOSE_CLOTH_VIEW", OnCloseView);
        mClothModel.AddEventListener("EVENT_OPEN_CLOTH_SUIT_SIMPLE_PANEL", OnOpenSuitSimplePanel);
        mClothModel.AddEventListener("EVENT_CLOTH_BUY_CLOTH", OnBuyCloth);
        mClothModel.AddEventListener("EVENT_CLOTH_BUY_SUIT", OnBuySuit);
        mClothModel.AddEventListener("EVENT_CLOTH_BUY_SAVE_DRESS", OnBuySaveCloths);
        mClothModel.AddEventListener("EVENT_CLOTH_SAVE_DYE", OnSaveDye);      

        // Each lambda passes a typed server reply to its handler, and each handler checks
        // mClothModel itself.
        RegistSocketHandler<sc_12200>((sc) => {
            handleSocket12200(sc);
        });
        RegistSocketHandler<sc_12201>((sc) => {
            handleSocket12201(sc);
        });
        RegistSocketHandler<sc_12202>((sc) => 
        {
            handleSocket12202(sc);
        });     
    }

    /// <summary>
    /// Stops with a tip while the cloth system is not open yet. The panel is loaded only while no
    /// component is cached; later calls pass a null object and reuse the cached panel.
    /// </summary>
    void OnOpenSuitSimplePanel(IEvent evt)
    {
        if (!SystemOpenModel.IsSystemOpenedWithTip(SystemOpenID.Cloth))
        {
            return;
        }

        if (mClothSuitSimplePanel == null)
        {
            ViewUtils.LoadView("SuitDetailSimplePanel", "ClothViewAtlas", (GameObject obj) =>
            {
                OpenSuitSimplePanelResult(obj, evt);
            }, false, true);
        }
        else
        {
            OpenSuitSimplePanelResult(null, evt);
        }
    }

    void OpenSuitSimplePanelResult(GameObject obj = null, IEvent e = null)
    {
        if (mClothModel == null)
        {
            return;
        }

        // The loaded object is used only here, the first time, so obj may be null once a panel is
        // cached. The event argument is not used for this panel.
        if (mClothSuitSimplePanel == null)
        {
            mClothSuitSimplePanel = NGUITools.AddMissingComponent<ClothSuitSimplePanel>(obj);
        }
        //显示衣服界面
        mClothSuitSimplePanel.Show(true);
    }

    /// <summary>
    /// Follows the same load-once pattern as the suit panel, and passes the triggering event
    /// through so the view's Show receives it.
    /// </summary>
    void OnOpenView(IEvent evt)
    {
        if (!SystemOpenModel.IsSystemOpenedWithTip(SystemOpenID.Cloth))
        {
            return;
        }

        if (mClothView == null)
        {
            ViewUtils.LoadView("ClothView", "ClothViewAtlas", (GameObject obj) =>
            {
                OpenViewResult(obj, evt);
            }, false, true);
        }
        else
        {
            OpenViewResult(null, evt);
        }
    }

    void OpenViewResult(GameObject obj = null, IEvent e = null)
    {
        if (mClothModel == null) 
        {
            return;
        }

        if (mClothView == null)
        {
            mClothView = NGUITools.AddMissingComponent<ClothView>(obj);
        }
        //显示衣服界面
        mClothView.Show(true, e);
    }

    /// <summary>
    /// Hides the view without dropping the cached component, so the next open event reuses it.
    /// </summary>
    void OnCloseView(IEvent evt)
    {
        if (mClothView != null)
        {
            mClothView.Show(false, null);
        }
    }

    /// <summary>
    /// Timer id of the pending result message, shared by every delayed message; it is -1 until the
    /// first one is scheduled.
    /// </summary>
    public static int delayMsgActionID = -1;
    /// <summary>
    /// Maps a 12201 reply code to a message. 0 gives the success text, 1 to 8 give failure reasons,
    /// and any other code shows nothing.
    /// </summary>
    public static void ShowSocketBuyMsg(int result)
    {
        switch (result)
        {
            case 0:
                ShowDelayMsg("购买成功");
                break;
            case 1:
                ShowDelayMsg("兑换所需的物品不足");
                break;
            case 2:
                ShowDelayMsg("前端传的不对 或 策划配置的不对");
                break;
            case 3:
                ShowDelayMsg("商店没有这个商品");
                break;
            case 4:
                ShowDelayMsg("性别不对");
                break;
            case 5:
                ShowDelayMsg("玩家等级不对");
                break;
            case 6:
                ShowDelayMsg("商品限购已经卖光");
                break;
            case 7:
                ShowDelayMsg("客户端传过来的物品为空");
                break;
            case 8:
                ShowDelayMsg("需要时装对应阶数才能购买");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Cancels the message scheduled under the stored id before it adds a new 0.3 second one-shot
    /// timer. When several messages arrive within that time, only the last one is shown.
    /// </summary>
    public static void ShowDelayMsg(string str)
    {
        Timer.Remove(delayMsgActionID);
        delayMsgActionID = Timer.Add(0.3f, (t1, t2) =>
        {
            GameUITools.ShowMsg(str, false);
        }, 1);
    }

    /// <summary>
    /// Maps a 12202 reply code to a message. 0 gives the success text, 1 to 4 give failure reasons,
    /// and any other code shows nothing.
    /// </summary>
    public static void ShowSocketDyeMsg(int result)
    {
        switch (result)
        {
            case 0:
                ShowDelayMsg("染色成功");
                break;
            case 1:
                ShowDelayMsg("没有找到物品");
                break;
            case 2:
                ShowDelayMsg("物品还未穿在身上");
                break;
            case 3:
                ShowDelayMsg("颜色不在允许范围");
                break;
            case 4:
                ShowDelayMsg("花费不够");
                break;
            default:
                break;
        }

    }

    public void handleSocket12200(sc_12200 sc)
    {       
        if (mClothModel != null)
            mClothModel.UpdateShopItems(sc);
    }

    /// <summary>
    /// When ret is 0, dispatches EVENT_CLOTH_BUY_CLOTH_SUCCESS on the model first. The result
    /// message is shown for every code.
    /// </summary>
    public void handleSocket12201(sc_12201 sc)
    {
        if (sc.ret == 0)
        {
            //购买衣服成功
            if (mClothModel != null)
                mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_BUY_CLOTH_SUCCESS", null));
        }
        ShowSocketBuyMsg(sc.ret);        
    }

    public void handleSocket12202(sc_12202 sc)
    {
        if (sc.ret == 0)
        {
            //染色成功
            if (mClothModel != null)
                mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_SAVE_DYE_SUCCESS", null));
        }
        ShowSocketDyeMsg(sc.ret);
    }

    /// <summary>
    /// Buys one piece. It expects a ClothGoodsData as event data and sends one goods_info with
    /// quantity 1 in a 12201 request. Payloads of any other type are ignored.
    /// </summary>
    private void OnBuyCloth(IEvent evt)
    {
        if (evt != null && evt.eventData != null)
        {
            ClothGoodsData p = evt.eventData as ClothGoodsData;
            if (p != null)
            {
                cs_12201 msg = new cs_12201();
                goods_info info = new goods_info();
                info.num = 1;
                info.suit_id = p.suitID;
                info.goods_id = p.goodID;
                msg.info.Add(info);
                manager.socketManager.Send(12201, msg);
            }
        }
    }

    /// <summary>
    /// Asks the suit which of its parts are missing from the bag and sends one goods_info per
    /// missing part in a single 12201 request. For example, a four-part suit with one part already
    /// owned yields three entries.
    /// </summary>
    private void OnBuySuit(IEvent evt)
    {
        if (evt != null && evt.eventData != null)
        {
            SuitData p = evt.eventData as SuitData;
            if (p != null)
            {
                cs_12201 msg = new cs_12201();
                List<ItemData> items = p.GetNotHaveParts(mBagModel);
                for (int i = 0; i < items.Count; i++)
                {
                    ClothGoodsData good = items[i] as ClothGoodsData;
                    goods_info info = new goods_info();
                    info.num = 1;
                    info.suit_id = good.suitID;
                    info.goods_id = good.goodID;
                    msg.info.Add(info);
                }
                manager.socketManager.Send(12201, msg);
            }
        }
    }

    /// <summary>
    /// Builds the same 12201 request from an explicit item list. is_use_now set to 1 is the only
    /// field that differs from the other two buy requests.
    /// </summary>
    private void OnBuySaveCloths(IEvent evt)
    {
        if (evt != null && evt.eventData != null)
        {
            List<ItemData> datas = evt.eventData as List<ItemData>;
            if (datas != null)
            {
                cs_12201 msg = new cs_12201();
                for (int i = 0; i < datas.Count; i++)
                {
                    ClothGoodsData good = datas[i] as ClothGoodsData;
                    goods_info info = new goods_info();
                    info.num = 1;
                    info.suit_id = good.suitID;
                    info.goods_id = good.goodID;
                    msg.info.Add(info);
                }
                msg.is_use_now = 1;
                manager.socketManager.Send(12201, msg);
            }
        }
    }

    /// <summary>
    /// Expects an object array with at least two entries: a list of items, then a map from avatar
    /// part to color index.
    /// </summary>
    private void OnSaveDye(IEvent evt)
    {
        if (evt != null && evt.eventData != null)
        {
            object[] objs = evt.eventData as object[];
            if (objs != null && objs.Length >= 2)
            {
                // These are direct casts, so entries of the wrong type throw instead of becoming
                // null.
                List<ItemData> ids = (List<ItemData>)objs[0];
                Dictionary<AvatarPartsType, int> dyes = (Dictionary<AvatarPartsType, int>)objs[1];      
                if (ids == null || dyes == null)
                    return;
                cs_12202 msg = new cs_12202();
                for (int i = 0; i < ids.Count; i++)
                {
                    // Looks up each item in the bag by template id. An item is sent only if it is
                    // found there, its part has a dye entry that differs from its current color,
                    // and its UID is not -1. For example, if the map holds color 3 for a part and
                    // the bag item is already color 3, that item is skipped.
                    ItemData item = mBagModel.GetItem(ids[i].templateID);
                    if (item != null)
                    {
                        AvatarPartsType ptype = (AvatarPartsType)item.partType;
                        if (dyes.ContainsKey(ptype) && dyes[ptype] != item.clothColorID)
                        {
                            if (item.UID != -1)
                            {
                                dye_info info = new dye_info();
                                info.item_id = item.UID;
                                info.color_index = dyes[ptype];
                                msg.dye.Add(info);
                            }
                        }
                    }
                }
                // When no item qualified, shows a prompt to dye first and sends nothing.
                if (msg.dye == null || msg.dye.Count <= 0)
                    GameUITools.ShowMsg("请先染色", false);
                if (msg.dye != null && msg.dye.Count > 0)
                    manager.socketManager.Send(12202, msg);
            }
        }
    }
}
