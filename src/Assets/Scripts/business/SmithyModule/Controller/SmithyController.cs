/*
 * Turns the smithy model's request events into server messages, and turns the server's replies
 * into smithy model events or on-screen error messages. InjectOtherModels must run before OnInit,
 * since OnInit subscribes six listeners on mSmithyModel and also registers the four reply
 * handlers; Dispose removes the same listeners. Each request handler reads item uids from the
 * event's object[] data, fills a cs_121xx message and sends it through manager.socketManager. Each
 * reply handler compares the result with ErrorCode.SUCCESS, then either dispatches a success event
 * or passes the code to ShowSocketErrorMsg. The view is loaded on the first open and reused after
 * that.
 */
using System.Collections.Generic;
using Interface.Base;
using pb;
using SystemOpenModule;
using UnityEngine;


public class SmithyController : BaseSocketHandler, IController, IModelInjection, System.IDisposable, IManagerInjection
{
    private SmithyModel mSmithyModel;
    private BagModel mBagModel;
    private SceneModel mSceneModel;
    private LoginModel mLoginModel;
    private SmithyView mSmithyView;

    public int ModelId
    {
        get { return (int)ModelEnum.Smithy; }
    }

    public int[] OtherModelId
    {
        // The order here sets the order of the list passed to InjectOtherModels, which reads
        // smithy, bag, scene and login at indexes 0 to 3.
        get { return new int[] { (int)ModelEnum.Smithy, (int)ModelEnum.Bag, (int)ModelEnum.Scene, (int)ModelEnum.Login }; }
    }

    public void InjectModel(IModel modelI)
    {
    }

    #region IModelInjection implementation

    /// <summary>
    /// The casts use "as", so a model of the wrong type at an index leaves that field null instead
    /// of throwing.
    /// </summary>
    public void InjectOtherModels(List<IModel> modelsI)
    {
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
        mSceneModel = modelsI[2] as SceneModel;
        mLoginModel = modelsI[3] as LoginModel;
    }

    /// <summary>
    /// Each event name and handler must match the pair added in OnInit, or that listener stays
    /// attached after disposal.
    /// </summary>
    public override void Dispose()
    {
        mSmithyModel.RemoveEventListener("EVENT_OPEN_SMITHY_VIEW", OnOpenView);
        mSmithyModel.RemoveEventListener("EVENT_CLOSE_SMITHY_VIEW", OnCloseView);
        mSmithyModel.RemoveEventListener("EVENT_SMITHY_REQUIRE_STRENGTH", OnStrengthItem);
        mSmithyModel.RemoveEventListener("EVENT_SMITHY_REQUIRE_STAGEUP", OnStageUpItem);
        mSmithyModel.RemoveEventListener("EVENT_SMITHY_REQUIRE_TRANSFER", OnTransferItem);
        mSmithyModel.RemoveEventListener("EVENT_SMITHY_REQUIR_EQUIP", OnEquipItem);
        base.Dispose();
    }

    public override void OnInit()
    {
        mSmithyModel.AddEventListener("EVENT_OPEN_SMITHY_VIEW", OnOpenView);
        mSmithyModel.AddEventListener("EVENT_CLOSE_SMITHY_VIEW", OnCloseView);
        mSmithyModel.AddEventListener("EVENT_SMITHY_REQUIRE_STRENGTH", OnStrengthItem);
        mSmithyModel.AddEventListener("EVENT_SMITHY_REQUIRE_STAGEUP", OnStageUpItem);
        mSmithyModel.AddEventListener("EVENT_SMITHY_REQUIRE_TRANSFER", OnTransferItem);
        mSmithyModel.AddEventListener("EVENT_SMITHY_REQUIR_EQUIP", OnEquipItem);

        RegistSocketHandler<sc_12100>(sc => handleSocket12100(sc));    //强化
        RegistSocketHandler<sc_12101>(sc => handleSocket12101(sc));    //进阶
        RegistSocketHandler<sc_12102>(sc => handleSocket12102(sc));    //转移，转生
        RegistSocketHandler<sc_12103>(sc => handleSocket12103(sc));    //装备

        
    }

    void OnOpenView(IEvent evt)
    {
        // While the smithy system is not opened, the open request is dropped with no message.
        if (!SystemOpenModel.IsSystemOpened(SystemOpenID.Smithy))
            return;

        // The first open loads the prefab asynchronously, and OpenViewResult runs in the callback;
        // later opens skip loading and reuse the existing component.
        if (mSmithyView == null)
        {
            ViewUtils.LoadView("SmithyView", "SmithyViewAtlas", go =>
            {
                OpenViewResult(go, evt);
            }, isShowCover: false);
        }
        else
            OpenViewResult(null, evt);

    }

    /// <summary>
    /// obj is only read while mSmithyView is still null, so later calls can pass null.
    /// </summary>
    void OpenViewResult(GameObject obj = null, IEvent e = null)
    {
        if (mSmithyModel == null)
            return;

        if (mSmithyView == null)
        {
            // Attaches the SmithyView component to the loaded object, or reuses one it already
            // has, and caches it for every later open.
            mSmithyView = NGUITools.AddMissingComponent<SmithyView>(obj);
        }

        mSmithyView.Show(true, e);


    }



    void OnCloseView(IEvent evt)
    {
        if (mSmithyView != null)
        {
            mSmithyView.Show(false, null);
        }
    }

    /// <summary>
    /// Maps codes 1 to 13 to fixed messages; any other code, including 0, shows nothing.
    /// </summary>
    public static void ShowSocketErrorMsg(int result)
    {
        switch (result)
        {
            case 1:
                GameUITools.ShowMsg("物品找不到");
                break;
            case 2:
                GameUITools.ShowMsg("强化等级已经达到最大");
                break;
            case 3:
                GameUITools.ShowMsg("物品不足");
                break;
            case 4:
                GameUITools.ShowMsg("强化时品阶不够");
                break;
            case 5:
                GameUITools.ShowMsg("装备的品阶已经最大");
                break;
            case 6:
                GameUITools.ShowMsg("玩家等级不足");
                break;
            case 7:
                GameUITools.ShowMsg("装备的强化等级不足以进阶");
                break;
            case 8:
                GameUITools.ShowMsg("服务器未知错误");
                break;
            case 9:
                GameUITools.ShowMsg("当转移的时候品阶或者强化等级不符合");
                break;
            case 10:
                GameUITools.ShowMsg("金币不足");
                break;
            case 11:
                GameUITools.ShowMsg("装备已经在身上了");
                break;
            case 12:
                GameUITools.ShowMsg("装备类型不能穿戴");
                break;
            case 13:
                GameUITools.ShowMsg("系统未开放");
                break;
        }
    }

    #endregion

    void OnEquipItem(IEvent e)
    {

        
        cs_12103 c = new cs_12103();
        object[] c_args = e.eventData as object[];
        // An empty argument array sends nothing. Each element must be a boxed long, because every
        // element is unboxed as a uid.
        if (c_args.Length < 1) return;
        for (int i = 0; i < c_args.Length; i++)
            c.item_id.Add((long)c_args[i]);

        //装备前这个位置装备的物品uid(防止卸不掉)
        mSmithyModel.equipChangeMap = new Dictionary<long, long>();
        Dictionary<long, long> dic = mSmithyModel.equipChangeMap;
        // Only a single-item equip records a pair, from the uid worn now in that type and subtype
        // slot to the uid of the new item. For example, wearing 500 and equipping 700 stores {500:
        // 700}, while a two-item request stores nothing.
        if (c_args.Length == 1)
        {
            if (mBagModel != null)
            {
                ItemData itemdata = mBagModel.GetItem((long)c_args[0]);
                if (itemdata != null)
                {
                    ItemData goBackData = mBagModel.GetEquipByType(itemdata.type, itemdata.subType);
                    if (goBackData !=  null)
                        dic.Add(goBackData.UID, itemdata.UID);
                }
            }
        }

        manager.socketManager.Send((ushort)MessageProtocolID.SMITHY_EQUIP, c);
    }

    void OnStrengthItem(IEvent e)
    {
        //uid
        cs_12100 c = new cs_12100();
        object[] c_args = e.eventData as object[];
        // Only the first argument is used, as the uid of the item to strengthen.
        if (c_args.Length < 1) return;

        c.item_id = (long)c_args[0];
        manager.socketManager.Send((ushort)MessageProtocolID.SMITHY_STRENGTH, c);

    }

    void OnStageUpItem(IEvent e)
    {
        cs_12101 c = new cs_12101();
        object[] c_args = e.eventData as object[];
        if (c_args.Length < 1) return;

        c.item_id = (long)c_args[0];

        manager.socketManager.Send((ushort)MessageProtocolID.SMITHY_STAGEUP, c);
    }

    void OnTransferItem(IEvent e)
    {
        cs_12102 c = new cs_12102();
        object[] c_args = e.eventData as object[];
        // A transfer needs two uids: the first is sent as the old item and the second as the new
        // one.
        if (c_args.Length < 2) return;

        c.old_item_id = (long)c_args[0];
        c.new_item_id = (long)c_args[1];

        manager.socketManager.Send((ushort)MessageProtocolID.SMITHY_TRANSFER, c);
    }


    void handleSocket12100(sc_12100 sc)
    {
        var result = sc.result;

        if (result == (int)ErrorCode.SUCCESS)
        {
            if (mSmithyModel != null)
                mSmithyModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_STRENGTH_SUCCESS"));
        }
        else
            ShowSocketErrorMsg(sc.result);
    }

    void handleSocket12101(sc_12101 sc)
    {
        var result = sc.result;

        if (result == (int)ErrorCode.SUCCESS)
        {
            if (mSmithyModel != null)
            {
                // The success panel opens only when the reply carries both items, and it gets the
                // old item first and the new item second.
                if (sc.old_item != null && sc.new_item != null)
                {
                    mSmithyModel.DispatchEvent(new CustomEvent("EVENT_OPEN_SMITHY_STAGE_UP_SUCCESS_PANEL", new object[] { sc.old_item, sc.new_item }));
                }
            }
        }
        else
            ShowSocketErrorMsg(sc.result);

    }

    void handleSocket12102(sc_12102 sc)
    {
        var result = sc.result;

        if (result == (int)ErrorCode.SUCCESS)
        {
            if (mSmithyModel != null)
            {
                // The panel event needs both info records, but EVENT_SMITHY_TRANSFER_SUCCESS is
                // dispatched on every successful reply either way.
                if (sc.new_item_former_info != null && sc.new_item_later_info != null)
                    mSmithyModel.DispatchEvent(new CustomEvent("EVENT_OPEN_SMITHY_TRANSFER_SUCCESS_PANEL", new object[] { sc.new_item_former_info, sc.new_item_later_info }));
                mSmithyModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_TRANSFER_SUCCESS"));
            }

        }
        else
            ShowSocketErrorMsg(sc.result);

    }

    void handleSocket12103(sc_12103 sc)
    {
        var result = sc.result;

        if (result == (int)ErrorCode.SUCCESS)
        {
            // The success message is shown before the model check, so it appears even when
            // mSmithyModel is null.
            ClothController.ShowDelayMsg("穿戴成功");
            if (mSmithyModel != null)
            {
                mSmithyModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_EQUIP_SUCCESS"));
            }

        }
        else
            ShowSocketErrorMsg(sc.result);
    }

}
