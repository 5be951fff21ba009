/*
 * Connects the bag model to the server. Model events for use, recycle, arrange and new-item clicks
 * become cs_12002 to cs_12005 requests, and sc_12001, 12002, 12003 and 12005 replies update the
 * model or show a message. OnInit adds the model listeners and socket handlers, and Dispose
 * removes the same model listeners before the base class unregisters the sockets. The other models
 * arrive in OtherModelId order: scene, login, main view. Opening the bag view is gated by the
 * system-open check, and the view prefab is loaded only once.
 */
using pb;
using System.Collections.Generic;
using Interface.Base;

public class BagController : BaseSocketHandler, IController, Interface.Base.IModelInjection
{
    BagModel mBagModel;
    SceneModel mSceneModel;
    LoginModel mLoginModel;
    MainViewModel mMainviewModel;
    BagView mBagView;

    public int ModelId
    {
        // EventTypeNum + ModuleType.Item yields a ModuleType value, so the sum is cast back to
        // int. The result equals the EventTypeNum + (int) form used for the other ids.
        get { return (int)(ModelEvent.EventTypeNum + ModuleType.Item); }
    }

    public int[] OtherModelId
    {
        get
        {
            return new[]
            {
                ModelEvent.EventTypeNum + (int)ModuleType.Scene,
                ModelEvent.EventTypeNum+ (int)ModuleType.Login,
                ModelEvent.EventTypeNum+(int)ModuleType.MainView,
            };
        }
    }

    public void InjectModel(IModel modelI)
    {
        mBagModel = modelI as BagModel;
    }

    public void InjectOtherModels(List<IModel> modelsI)
    {
        mSceneModel = modelsI[0] as SceneModel;
        mLoginModel = modelsI[1] as LoginModel;
        mMainviewModel = modelsI[2] as MainViewModel;
    }

    public override void Dispose()
    {
        mBagModel.RemoveEventListener("EVENT_OPEN_BAG_VIEW", OnOpenView);
        mBagModel.RemoveEventListener("EVENT_CLOSE_BAG_VIEW", OnCloseView);

        mBagModel.RemoveEventListener("EVENT_BAG_REQUIRE_USE_ITEM", OnUseItem);
        mBagModel.RemoveEventListener("EVENT_BAG_REQUIRE_RECYCLE_ITEM", OnRecycleItem);
        mBagModel.RemoveEventListener("EVENT_BAG_REQUIRE_ARRANGE_ITEMS", OnArrangeItems);

        mBagModel.RemoveEventListener("EVENT_BAG_CLICK_ON_NEW_ITEM", OnClickNewItem);
        base.Dispose();
    }

    public override void OnInit()
    {
        mBagModel.AddEventListener("EVENT_OPEN_BAG_VIEW", OnOpenView);
        mBagModel.AddEventListener("EVENT_CLOSE_BAG_VIEW", OnCloseView);

        mBagModel.AddEventListener("EVENT_BAG_REQUIRE_USE_ITEM", OnUseItem);
        mBagModel.AddEventListener("EVENT_BAG_REQUIRE_RECYCLE_ITEM", OnRecycleItem);
        mBagModel.AddEventListener("EVENT_BAG_REQUIRE_ARRANGE_ITEMS", OnArrangeItems);

        mBagModel.AddEventListener("EVENT_BAG_CLICK_ON_NEW_ITEM", OnClickNewItem);

        // Each reply type's name suffix gives its command code; for example, sc_12001 registers
        // for 12001.
        RegistSocketHandler<sc_12001>(sc => { handleSocket12001(sc); });
        RegistSocketHandler<sc_12002>(sc => { handleSocket12002(sc); });
        RegistSocketHandler<sc_12003>(sc => { handleSocket12003(sc); });
        RegistSocketHandler<sc_12005>(sc => { handleSocket12005(sc); });
    }

    void OnOpenView(IEvent evt)
    {
        // Does nothing until the bag system is unlocked.
        if (!SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.Bag))
            return;

        if (null == mBagView)
        {
            ViewUtils.LoadView("BagView", "BagViewAtlas", OpenViewResult);
        }
        else
        {
            OpenViewResult(null);
        }
    }

    /// <summary>
    /// obj is used only to attach BagView the first time. Later calls show the existing view and
    /// ignore obj.
    /// </summary>
    private void OpenViewResult(UnityEngine.GameObject obj = null)
    {
        if (mBagModel == null)
            return;

        if (mBagView == null)
        {
            mBagView = NGUITools.AddMissingComponent<BagView>(obj);
        }

        mBagView.Show();
    }

    void OnCloseView(IEvent evt)
    {
        if (null != mBagView)
        {
            mBagView.Show(false);
        }
    }

    void OnRecycleItem(IEvent e)
    {
        var cs = new pb.cs_12003();

        // eventData is an object[] holding a boxed long item id, then an optional boxed int sell
        // count. Any other boxed type throws InvalidCastException on unboxing, and an empty array
        // sends nothing.
        object[] items = (object[])e.eventData;

        if (items.Length < 1)
            return;
        cs.item_id = (long)items[0];
        if (items.Length >= 2)
            cs.sell_cnt = (int)items[1];
        manager.socketManager.Send(12003, cs);
    }

    void OnUseItem(IEvent e)
    {
        var cs = new pb.cs_12002();
        object[] items = (object[])e.eventData;

        // Needs [type (int), item id (long), use count (int)]; with fewer than three entries
        // nothing is sent.
        if (items.Length < 3)
            return;

        cs.type = (int)items[0];
        cs.id = (long)items[1];
        cs.use_cnt = (int)items[2];
        manager.socketManager.Send(12002, cs);
    }

    void OnArrangeItems(IEvent e)
    {
        var cs = new pb.cs_12004();
        // Arranging needs no fields, so the request is sent empty.
        manager.socketManager.Send(12004, cs);
    }

    void OnClickNewItem(IEvent e)
    {
        var cs = new pb.cs_12005();
        // eventData is a single boxed long item id, sent as a one-element list.
        cs.item_id.Add((long)e.eventData);
        manager.socketManager.Send(12005, cs);
    }

    /// <summary>
    /// Maps a non-zero result code from the item replies to a player message; codes outside 1–10
    /// show nothing. For codes 4, 5 and 10, a non-zero templateId that is found in the item
    /// templates gives a detailed message. Otherwise the generic text after the if is shown.
    /// </summary>
    public static void ShowSocketErrorMsg(int result, int templateId = 0)
    {
        switch (result)
        {
            case  1:
                GameUITools.ShowMsg("无法找到相应的物品", false);
                break;
            case  2:
                GameUITools.ShowMsg("物品不足", false);
                break;
            case  3:
                GameUITools.ShowMsg("物品使用的参数type传的不对", false);
                break;
            case  4:
                if (templateId != 0)
                {
                    var tid = TemplateManager.inst.GetTemplate<ItemTemplate>(templateId);
                    if (tid != null)
                    {
                        GameUITools.ShowMsg(string.Format("玩家{0}级才能使用", tid.need_level), false);
                        break;
                    }
                }
                GameUITools.ShowMsg("等级不对", false);
                break;
            case  5:
                if (templateId != 0)
                {
                    var tid = TemplateManager.inst.GetTemplate<ItemTemplate>(templateId);
                    if (tid != null)
                    {
                        // need_sex values 0 and 1 each get their own message; any other value
                        // breaks with no message shown.
                        if (tid.need_sex == 0)
                            GameUITools.ShowMsg("女性才能使用", false);
                        else if (tid.need_sex == 1)
                            GameUITools.ShowMsg("男性才能使用", false);
                        break;
                    }
                }
                GameUITools.ShowMsg("性别不对", false);
                break;
            case  6:
                GameUITools.ShowMsg("职业不对", false);
                break;
            case  7: GameUITools.ShowMsg("物品不能使用", false);
                break;
            case  8:
                GameUITools.ShowMsg("物品不能卖出", false);
                break;
            case  9: GameUITools.ShowMsg("物品不能批量卖出", false);
                break;
            case 10:
                if (templateId != 0)
                {
                    var tid = TemplateManager.inst.GetTemplate<ItemTemplate>(templateId);
                    if (tid != null && tid.sub_category_id == ItemConst.SubItemType.treasureBox)
                    {
                        // The second field of the treasure box's parsed use_effect is shown as the
                        // number of free slots needed. With fewer than two fields, the generic
                        // message is used.
                        string[] chest = TemplateUtil.ParseFieldToArray(tid.use_effect);
                        if (chest.Length > 1)
                        {
                            GameUITools.ShowMsg(string.Format("开启礼包需要{0}个背包空位", chest[1]), false);
                            break;
                        }
                    }
                }
                GameUITools.ShowMsg("背包空间不足", false);
                break;
        }
    }

    void handleSocket12001(sc_12001 sc)
    {
        // Ignored until the bag model is injected. The main view model must already be injected
        // because its isOpeningChest flag is passed with the update.
        if (mBagModel != null) mBagModel.UpdateItems(sc, mMainviewModel.isOpeningChest);
    }

    void handleSocket12002(sc_12002 sc)
    {
        int result = sc.result;
        if (result == 0)
        {
            GameUITools.ShowMsg("使用成功", false);
            // Success is rebroadcast on the bag model with the reply attached.
            if (mBagModel != null) mBagModel.DispatchEvent(new CustomEvent("EVENT_BAG_REQUIRE_USE_ITEM_SUCCESS", sc));
        }
        else
        {
            ShowSocketErrorMsg(sc.result, sc.template_id);
        }
    }

    void handleSocket12003(sc_12003 sc)
    {
        int result = sc.result;
        if (result == 0)
        {
            GameUITools.ShowMsg("回收成功", false);
        }
        else
        {
            // No template id is passed here, so codes 4, 5 and 10 fall back to their generic
            // messages.
            ShowSocketErrorMsg(sc.result);
        }
    }

    void handleSocket12005(sc_12005 sc)
    {
        int result = sc.result;
        if (result == 0)
        {
            // Runs only on success: each returned id still in the bag loses its new-item mark, and
            // ids not found are skipped.
            for (int i = 0; i < sc.item_id.Count; i++)
            {
                var id = mBagModel.GetItem(sc.item_id[i]);
                if(id != null)
                    id.isNewGet = false;
            }
        }
    }
}
