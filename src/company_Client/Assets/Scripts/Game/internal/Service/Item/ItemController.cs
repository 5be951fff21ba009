/*
 * Handles taps on item buttons. OnInit subscribes to the item model's touch event and Dispose
 * removes that subscription. Each tap is routed by button type: it either opens a game system with
 * parameters taken from the item data, or dispatches a use, recycle, smithy-view or equip request
 * through the bag or smithy model. OnInit and Dispose use mItemModel without a null check, so
 * InjectOtherModels must run first.
 */
using System.Collections.Generic;
using Interface.Base;
using Logger;
using pb;
using com.game;
using SystemOpenModule;

public class ItemController : BaseSocketHandler, IController, IModelInjection
{
    private List<IModel> mModels;

    private ItemModel mItemModel;
    private BagModel mBagModel;
    private SmithyModel mSmithyModel;

    public int ModelId
    {
        get
        {
            return 21;
        }
    }

    /// <summary>
    /// InjectOtherModels casts list entries 0, 1 and 2 to the item, bag and smithy models, so the
    /// list it receives must follow this order.
    /// </summary>
    public int[] OtherModelId
    {
        get
        {
            return new int[]{
                21,
                18,
                19
            };
        }
    }

    /// <summary>
    /// A later call to InjectOtherModels overwrites this bag model.
    /// </summary>
    public void InjectModel(IModel modelI)
    {
        mBagModel = modelI as BagModel;
    }

    /// <summary>
    /// Each "as" cast leaves its field null when the type does not match. The handlers below
    /// null-check the bag and smithy models but not the item model.
    /// </summary>
    public void InjectOtherModels(List<IModel> modelsI)
    {
        mModels = modelsI;
        mItemModel = modelsI[0] as ItemModel;
        mBagModel = modelsI[1] as BagModel;
        mSmithyModel = modelsI[2] as SmithyModel;

        // The same list is also passed to the drawer factory.
        ItemDrawerFactory.InjectOtherModels(modelsI);
    }

    public override void Dispose()
    {
        mItemModel.RemoveEventListener("EVENT_TOUCH_ON_ITEM", callBackBtn);

        base.Dispose();
    }

    public override void OnInit()
    {
        mItemModel.AddEventListener("EVENT_TOUCH_ON_ITEM", callBackBtn);
    }

    private List<IModel> ItemModels { get { return mModels; } }

    static private ItemController mInst;
    /// <summary>
    /// Holds the most recently constructed controller, because each constructor call replaces it.
    /// </summary>
    static private ItemController inst
    {
        get
        {
            return mInst;
        }
    }

    public ItemController()
    {
        mInst = this;
    }




    /// <summary>
    /// Expects eventData as object[] holding ItemData, ItemButtonConfig and an optional
    /// ItemDetailPanel. Arrays with fewer than two entries are ignored.
    /// </summary>
    void callBackBtn(IEvent e)
    {
        object[] arr = e.eventData as object[];
        if (arr.Length < 2) return;

        ItemData data = (ItemData)arr[0];
        ItemButtonConfig btnCfg = (ItemButtonConfig)arr[1];
        ItemDetailPanel panel = arr.Length > 2 ? (ItemDetailPanel)arr[2] : null;

        if (data == null || btnCfg == null) return;


        List<string[]> dynamicPars;
        string[] pars;
        List<object> objPars;
        object[] arrPars;
        switch (btnCfg.btnType)
        {
            case ItemButtonConfig.ButtonType.use:
                if (!string.IsNullOrEmpty(data.use_pars))
                {
                    // Only the first parsed row is used. Its first field is the system id, the
                    // remaining fields are parsed as ints, and the item data is appended. For
                    // example, the fields ["5","10","20"] open system 5 with the arguments {10,
                    // 20, data}.
                    dynamicPars = TemplateUtil.ParseFieldTo2DList(data.use_pars);
                    if (dynamicPars.Count > 0)
                    {
                        pars = dynamicPars[0];
                        objPars = new List<object>();
                        for (int i = 1; i < pars.Length; i++)
                        {
                            objPars.Add(int.Parse(pars[i]));
                        }
                        if (data != null)
                        {
                            objPars.Add(data);
                        }
                        arrPars = objPars.ToArray();

                        // The panel is hidden only when opening the system returns true.
                        if(SystemOpenModel.OpenSystemDirectly((SystemOpenID)int.Parse(pars[0]), arrPars) && panel != null) panel.Show(false);
                    }
                }
                else
                {
                    if (mBagModel != null)
                    {
                        // Items without use_pars are sent to the bag model as a use request
                        // carrying the item id.
                        mBagModel.DispatchEvent(new CustomEvent("EVENT_BAG_REQUIRE_USE_ITEM", new object[] { 1, data.netData.item_id, 1 }));
                    }
                }
                break;
            case ItemButtonConfig.ButtonType.recycle:
                if (mBagModel != null)
                {
                    mBagModel.DispatchEvent(new CustomEvent("EVENT_BAG_REQUIRE_RECYCLE_ITEM", new object[] { data.netData.item_id }));
                }
                break;
            case ItemButtonConfig.ButtonType.strength:
                // If the system is not open, the handler returns early and leaves the panel
                // showing.
                if (!SystemOpenModel.IsSystemOpenedWithTip(SystemOpenModule.SystemOpenID.SmithyStrength))
                    return;
                if (mSmithyModel != null)
                {
                    mSmithyModel.DispatchEvent(new CustomEvent("EVENT_OPEN_SMITHY_VIEW", new object[] { SmithyView.SmithyPanelType.strength }));
                }
                if (panel != null) panel.Show(false);
                break;
            case ItemButtonConfig.ButtonType.stageUp:
                if (!SystemOpenModel.IsSystemOpenedWithTip(SystemOpenModule.SystemOpenID.SmithyStageUp))
                    return;
                if (mSmithyModel != null)
                {
                    mSmithyModel.DispatchEvent(new CustomEvent("EVENT_OPEN_SMITHY_VIEW", new object[] { SmithyView.SmithyPanelType.stageUp }));
                }
                if (panel != null) panel.Show(false);
                break;
            // Unlike strength and stageUp, dress leaves the panel open. The check button does
            // nothing here.
            case ItemButtonConfig.ButtonType.dress:
                if (!SystemOpenModel.IsSystemOpenedWithTip(SystemOpenModule.SystemOpenID.Cloth))
                    return;
                if (mSmithyModel != null)
                {
                    mSmithyModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_REQUIR_EQUIP", new object[] { data.UID }));
                }
                break;
            case ItemButtonConfig.ButtonType.check:
                break;
        }

    }
}
