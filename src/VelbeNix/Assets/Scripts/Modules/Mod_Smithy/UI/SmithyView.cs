/*
 * Runs the full-screen forging window, which switches between strength, stage-up and transfer
 * modes. The event passed to Show picks the starting mode, falling back to strength when that
 * sub-system isn't open; after that, tab clicks arrive as select-panel events from the smithy
 * model. InjectOtherModels passes the same model list to the child parts, subscribes to bag,
 * smithy and system-open events, and draws the window. Redraws go through DoShow, which refreshes
 * the item list, tab buttons, the right-hand view for the mode, the title, the equip and tip
 * buttons, and the red points; item clicks redraw only the right side.
 */
using System.Collections.Generic;
using Interface.Base;
using SystemOpenModule;
using UnityEngine;

/// <summary>
/// 锻造系统
/// </summary>
public class SmithyView:PopContainer
{
	/// <summary>
	/// Values start at 1 and match the tab numbers dispatched by SmithyViewButtons, which subtracts
	/// 1 to find a tab's slot.
	/// </summary>
	public enum SmithyPanelType
	{
	    strength = 1,
	    stageUp = 2,
	    transfer = 3,
	}

	/// <summary>
	/// Current mode; ToShow may set it from the opening event, and OnPanelTypeUpdate changes it on
	/// tab clicks.
	/// </summary>
	private SmithyPanelType mPanelType = SmithyPanelType.strength;

	private const float POS_X = 0f;
	private const float POS_Y = 0f;

    private SmithyModel mSmithyModel;
    private BagModel mBagModel;
    private SystemOpenModel mSystemOpenModel;

    private UIButton mButtonClose;

    private CurrencyItemView mCurrencyDiamond;
    private CurrencyItemView mCurrencyGoldCoin;

    private SmithyViewButtons mButtonPart;

    private ItemSmithyScrollPanel mItemsPanel;

    /// <summary>
    /// The right-hand view that is currently active. It is null until the first UpdateRightPanel
    /// call, and the bag handlers check it before redrawing.
    /// </summary>
    private ISmithyRightPanel mRightView;

    private SmithyStrengthView mStrengthView;
    private SmithyStageUpView mStageUpView;
    private SmithyTransferView mTransferView;

    /// <summary>
    /// Passed by reference to the title drawer on every draw.
    /// </summary>
    protected Dictionary<string, Object> mObjectDic;

    private ItemDrawer mTitleDrawer;
    private GameObject mTitlePart;
    private GameObject mRightPanel;

    private UIButton mEquipBtn;
    private UIButton mTipBtn;

    private SmithyStageUpSuccessPanel mStageUpSuccessPanel;
    private SmithyTransferSuccessPanel mTransferSuccessPanel;

    private SmithyTransferTip mTransferTip;

    private IEvent mShowEvent = null;

    private UIEffectDisplay mStrengthSuccessEffect;
    private UIEffectDisplay mStrengthSuccessEffect2;
    private UIEffectDisplay mStrengthSuccessEffect3;


    /// <summary>
    /// this::ToShow
    /// </summary>
    protected override void ToShow()
    {
        isShowCoverPanel = true;
        coverAlpha = 0.01f;

        base.ToShow();
        if (isShowing)
        {
            if (mShowEvent != null)
            {
                object[] datas = mShowEvent.eventData as object[];
                if (datas != null && datas.Length > 0)
                {
                    // 强化突破转移
                    int typeInt;
                    // The first datum may be a number, a numeric string or the enum itself. Both 2
                    // and "2" parse to stageUp, while an enum value formats as its name, fails the
                    // parse and is cast directly.
                    if(int.TryParse(datas[0].ToString(), out typeInt))
                        mPanelType = (SmithyPanelType)typeInt;
                    else
                        mPanelType = (SmithyPanelType)datas[0];
                }
            }

            // Falls back to strength when the sub-system for the chosen mode isn't open.
            if (!SystemOpenModel.IsSystemOpened(GetSystemID(mPanelType)))
            {
                mPanelType = SmithyPanelType.strength;
            }
                
            DoShow();
        }
        else
        {
            // Hiding runs DoClose, which clears the selection and asks the bag to rearrange its
            // items.
            DoClose();
        }
    }

    /// <summary>
    /// public 对外开放show方法
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="e"></param>
    public void Show(bool isShow = true, IEvent e = null)
    {
        // Replaces the stored opening event on every call, with null when none is passed.
        mShowEvent = e;
        base.Show(isShow);
    }
        
    /// <summary>
    /// this::OtherModelId
    /// </summary>
    public override int[] OtherModelId
    {
        get
        {
            return new int[]
            {
                (int) ModelType.SmithyModel,
                (int) ModelType.BagModel,
                (int) ModelType.SystemOpenModel
            };
        }
    }

    /// <summary>
    /// this::InjectOtherModels
    /// </summary>
    /// <param name="modelsI"></param>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // Indexes follow OtherModelId: 0 is smithy, 1 is bag and 2 is system-open. The same list
        // goes to the child parts, and SmithyViewButtons reads its first two entries at the same
        // positions.
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
        mSystemOpenModel = modelsI[2] as SystemOpenModel;
        if(mButtonPart != null)
            mButtonPart.InjectOtherModels(modelsI);
        if(mItemsPanel != null)
            mItemsPanel.InjectOtherModels(modelsI);

        if (mStrengthView != null)
            mStrengthView.InjectOtherModelsSelf(modelsI);
        if (mStageUpView != null)
            mStageUpView.InjectOtherModelsSelf(modelsI);
        if (mTransferView != null)
            mTransferView.InjectOtherModelsSelf(modelsI);

        ListenEvent();
        // DoShow is called here as well because it returns early until the smithy model is set.
        DoShow();
    }

    /// <summary>
    /// this::Dispose
    /// </summary>
    public override void Dispose()
    {
        // Listeners are removed first, while the model fields still hold the models they were
        // added to.
        UnListenEvent();

        if (mCurrencyDiamond != null)
        {
            mCurrencyDiamond.Remove();
            mCurrencyDiamond = null;
        }

        if (mCurrencyGoldCoin != null)
        {
            mCurrencyGoldCoin.Remove();
            mCurrencyGoldCoin = null;
        }
        
        base.Dispose();
    }

    /// <summary>
    /// UnListenEvent
    /// </summary>
    private void UnListenEvent()
    {
        if (mBagModel != null)
        {
            mBagModel.RemoveEventListener(BagModel.EVENT_BAG_UPDATE_ITEMS, UpdateItemDatas);
            mBagModel.RemoveEventListener(BagModel.EVENT_BAG_UPDATE_ALL_ITEMS, UpdateAllItemDatas);
        }

        if (mSmithyModel != null)
        {
            mSmithyModel.RemoveEventListener(SmithyModel.EVENT_OPEN_SMITHY_STAGE_UP_SUCCESS_PANEL, ShowStageUpSuccessData);
            mSmithyModel.RemoveEventListener(SmithyModel.EVENT_OPEN_SMITHY_TRANSFER_SUCCESS_PANEL, ShowTransferSuccessData);
            mSmithyModel.RemoveEventListener(SmithyModel.EVENT_SMITHY_TRANSFER_SUCCESS, ResetTransferPanel);


            mSmithyModel.RemoveEventListener(SmithyModel.EVENT_SMITHY_EQUIP_SUCCESS, ResetItemsPanel);
            mSmithyModel.RemoveEventListener(SmithyModel.EVENT_SMITHY_SELECT_PANEL, OnPanelTypeUpdate);

            mSmithyModel.RemoveEventListener(SmithyModel.EVENT_SMITHY_STRENGTH_SUCCESS, OnStrengthSuccess);
        }
        if (mSystemOpenModel != null)
        {
            mSystemOpenModel.RemoveEventListener(SystemOpenModel.EVENT_UPDATE_SMITHY_STATE, OnUpdateRp);
        }
    }

    /// <summary>
    /// ListenEvent
    /// </summary>
    public void ListenEvent()
    {
        // Removing the listeners first keeps repeated calls from adding the same handlers a second
        // time.
        UnListenEvent();

        if (mBagModel != null)
        {
            mBagModel.AddEventListener(BagModel.EVENT_BAG_UPDATE_ITEMS, UpdateItemDatas);
            mBagModel.AddEventListener(BagModel.EVENT_BAG_UPDATE_ALL_ITEMS, UpdateAllItemDatas);
        }

        if (mSmithyModel != null)
        {
            mSmithyModel.AddEventListener(SmithyModel.EVENT_OPEN_SMITHY_STAGE_UP_SUCCESS_PANEL, ShowStageUpSuccessData);
            mSmithyModel.AddEventListener(SmithyModel.EVENT_OPEN_SMITHY_TRANSFER_SUCCESS_PANEL, ShowTransferSuccessData);
            mSmithyModel.AddEventListener(SmithyModel.EVENT_SMITHY_TRANSFER_SUCCESS, ResetTransferPanel);

            mSmithyModel.AddEventListener(SmithyModel.EVENT_SMITHY_EQUIP_SUCCESS, ResetItemsPanel);
            mSmithyModel.AddEventListener(SmithyModel.EVENT_SMITHY_SELECT_PANEL, OnPanelTypeUpdate);

            mSmithyModel.AddEventListener(SmithyModel.EVENT_SMITHY_STRENGTH_SUCCESS, OnStrengthSuccess);
        }
        if (mSystemOpenModel != null)
        {
            mSystemOpenModel.AddEventListener(SystemOpenModel.EVENT_UPDATE_SMITHY_STATE,OnUpdateRp);
        }
    }

    /// <summary>
    /// This::fullScreen
    /// </summary>
    protected override bool fullScreen
    {
        get { return true; }
    }

    /// <summary>
    /// this::Awake
    /// </summary>
    private void Awake()
    {
        IsToCloseWhenMapChange = true;

        // Child objects are found by name; AddMissingComponent reuses a component that is already
        // present or attaches a new one.
        mStageUpSuccessPanel = NGUITools.AddMissingComponent<SmithyStageUpSuccessPanel>(Find("stageUpTipPanel"));
        mTransferSuccessPanel = NGUITools.AddMissingComponent<SmithyTransferSuccessPanel>(Find("transferTipPanel"));
        mTransferTip = NGUITools.AddMissingComponent<SmithyTransferTip>(Find("transferTip"));

        // The two currency displays are created under this object at fixed local positions.
        mCurrencyDiamond = CurrencyItemView.Create(CurrencyType.Diamond, gameObject, 100, -1, -1);
        mCurrencyDiamond.transform.localPosition = new Vector3(90f, 278f);

        mCurrencyGoldCoin = CurrencyItemView.Create(CurrencyType.GoldCoin, gameObject, 100, -1, -1);
        mCurrencyGoldCoin.transform.localPosition = new Vector3(360f, 278f);


        mButtonClose = Find<UIButton>("buttonClose");
        UIEventListener.Get(mButtonClose.gameObject).onClick = OnButtonClose;

        mItemsPanel = NGUITools.AddMissingComponent<ItemSmithyScrollPanel>(Find("ContentBg1"));
        mItemsPanel.iconCallback = OnclickIcon;

        mStrengthView = NGUITools.AddMissingComponent<SmithyStrengthView>(Find("strengthPart"));
        mStageUpView = NGUITools.AddMissingComponent<SmithyStageUpView>(Find("stageUpPart")); 
        mTransferView = NGUITools.AddMissingComponent<SmithyTransferView>(Find("transferPart"));
        // The transfer view reports its state changes so that the item list can switch
        // multi-select on or off.
        mTransferView.stateChangeCallBack = OnTransferViewStateChange;
        // All three right-hand views start hidden; UpdateRightPanel shows the one for the current
        // mode.
        mStrengthView.SetActive(false);
        mStageUpView.SetActive(false);
        mTransferView.SetActive(false);

        mItemsPanel.mTransferView = mTransferView;

        mButtonPart = NGUITools.AddMissingComponent<SmithyViewButtons>(Find("tabButton"));
		
		mTitleDrawer = ItemDrawerFactory.GetDrawer (ItemDrawerFactory.ItemDrawerType.title);
        (mTitleDrawer as ItemTitleDrawer).itemIconMask = 2;
        ItemTitleDrawer itd = mTitleDrawer as ItemTitleDrawer;
        // Clicking the title drawer's icon opens the item detail panel for that item.
        if (itd != null) itd.iconDelegate = OnclickSelectIcon;

        mObjectDic = new Dictionary<string, Object>();
        mRightPanel = Find("ContentBg2");
        mTitlePart = Find("titlePart");

        mEquipBtn = Find<UIButton>("equipBtn");
        UIEventListener.Get(mEquipBtn.gameObject).onClick = OnButtonEquip;

        mTipBtn = Find<UIButton>("tipBtn");
        UIEventListener.Get(mTipBtn.gameObject).onClick = OnButtonTip;

        mStrengthSuccessEffect = Find<UIEffectDisplay>("strengthEffect");
        mStrengthSuccessEffect2 = Find<UIEffectDisplay>("strengthEffect2");
        mStrengthSuccessEffect3 = Find<UIEffectDisplay>("strengthEffect3");
    }

    #region private functions
    /// <summary>
    /// GetSystemID
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static SystemOpenID GetSystemID(SmithyPanelType type)
    {
        // Maps each mode to its system-open id; any value outside the three modes maps to the
        // smithy system as a whole.
        switch (type)
        {
            case SmithyPanelType.stageUp:
                return SystemOpenID.SmithyStageUp;

            case SmithyPanelType.strength:
                return SystemOpenID.SmithyStrength;

            case SmithyPanelType.transfer:
                return SystemOpenID.SmithyTranfer;

            default:
                return SystemOpenID.Smithy;
        }
    }

    /// <summary>
    /// DoShow
    /// </summary>
    public void DoShow(bool isUpdateItemPanel = true)
    {
        // Nothing is drawn until InjectOtherModels has set the smithy model.
        if (mSmithyModel == null)
            return;

        // Passing false keeps the item list as it was built, which is used when switching between
        // the two non-transfer modes.
        if (isUpdateItemPanel)
            UpdateItemPanel();
        UpdateButtons();
        UpdateRightPanel();
        OnUpdateRp();

        // In transfer mode no item is selected automatically.
        if (mPanelType != SmithyPanelType.transfer)
            TrySelectOneItem();
    }

    /// <summary>
    /// 点击ItemIcon
    /// </summary>
    /// <param name="itemIcon"></param>
    private void OnclickIcon(ItemIcon itemIcon)
    {
        // Clicking an item only redraws the right side for the new selection; the list itself is
        // left unchanged.
        UpdateRightPanel();
    }

    private void OnclickSelectIcon(ItemIcon itemIcon)
    {
        if (itemIcon != null)
        {
            if(itemIcon.itemData != null)
                ItemDetailPanel.instance.ShowItem(itemIcon.itemData, 0, 0, (int)(ItemInfoWndHelper.BasicButton.ShowDetail),true);
        }
    }
    /// <summary>
    /// DoClose
    /// </summary>
    private void DoClose()
    {
        ItemDetailPanel.instance.Show(false);

        // 清除选中
        if(mItemsPanel != null)
            mItemsPanel.ClearSelectItem();

        if(mBagModel != null)
            mBagModel.DispatchEvent(new CustomEvent(BagModel.EVENT_BAG_REQUIRE_ARRANGE_ITEMS));
    }

    /// <summary>
    /// 转移界面状态更新
    /// </summary>
    /// <param name="transferView"></param>
    private void OnTransferViewStateChange(SmithyTransferView transferView)
    {
        // Multi-select is on whenever the transfer view's state is anything other than none.
        if (mItemsPanel != null)
            mItemsPanel.SetMoreSelectState(transferView.state != SmithyTransferView.PanelState.none);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="go"></param>
    private void OnButtonClose(GameObject go = null)
    {
        if (mSmithyModel != null)
            mSmithyModel.DispatchEvent(new CustomEvent(SmithyModel.EVENT_CLOSE_SMITHY_VIEW));
    }

    /// <summary>
    /// 装备
    /// </summary>
    /// <param name="go"></param>
    private void OnButtonEquip(GameObject go = null)
    {
        // Needs a selected item with server data; the request carries its item_id as the only
        // element of an object array.
        if(mSmithyModel != null && mItemsPanel.CurSelectItemData != null && mItemsPanel.CurSelectItemData.netData != null)
            mSmithyModel.DispatchEvent(new CustomEvent(SmithyModel.EVENT_SMITHY_REQUIRE_EQUIP, new object[] { mItemsPanel.CurSelectItemData.netData.item_id }));
    }

    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="go"></param>
    private void OnButtonTip(GameObject go = null)
    {
        if(mTransferTip != null)
            mTransferTip.Show();
    }

    /// <summary>
    /// 界面类型更新
    /// </summary>
    /// <param name="e"></param>
    private void OnPanelTypeUpdate(IEvent e = null)
    {
        // The event data must be a SmithyPanelType. If the sub-system for the target mode isn't
        // open, the current mode is kept.
        SmithyPanelType type = (SmithyPanelType)e.eventData;

        if (!SystemOpenModel.IsSystemOpenedWithTip(GetSystemID(type)))
            return;

        bool isTypeChanged = !type.Equals(mPanelType);
        // Example: going from strength to stageUp keeps the selection and calls DoShow(false),
        // reusing the item list. Going from strength to transfer, or back again, clears the
        // selection and rebuilds the list with DoShow(true), because the list's mode changes.
        // Clicking the current tab changes nothing.
        bool isTransfer = mPanelType == SmithyPanelType.transfer || type == SmithyPanelType.transfer;
        if (isTypeChanged && isTransfer)
            ClearSelectItem();

        mPanelType = type;
        if (isTypeChanged)
        {
            if(mItemsPanel != null)
            {
                // Mode and type are set here too, because DoShow(false) skips UpdateItemPanel,
                // which would otherwise set them.
                mItemsPanel.mode = mPanelType == SmithyPanelType.transfer ? ItemSmithyScrollPanel.Mode.transfer : ItemSmithyScrollPanel.Mode.normal;
                mItemsPanel.panelType = mPanelType;
            }
            DoShow(isTransfer);
        }
    }

    private void OnStrengthSuccess(IEvent e = null)
    {
        if (mStrengthSuccessEffect != null)
        {
            // Each strength success plays an effect on the first effect display at a fixed offset.
            mStrengthSuccessEffect.PlayEffect(11024, new Vector3(0, 0, 3));
        }
    }

    /// <summary>
    /// 红点更新
    /// </summary>
    /// <param name="e"></param>
    private void OnUpdateRp(IEvent e = null)
    {
        if (mButtonPart != null)
        {
            // Refreshes the red points for the strength and stage-up tabs, passed as sub-systems 1
            // and 2.
            mButtonPart.UpdateRp(mSystemOpenModel, 1);
            mButtonPart.UpdateRp(mSystemOpenModel, 2);
        }
    }

    /// <summary>
    /// 显示突破成功界面
    /// </summary>
    /// <param name="e"></param>
    private void ShowStageUpSuccessData(IEvent e)
    {
        if (mStageUpSuccessPanel != null)
            mStageUpSuccessPanel.Show(true, e);
    }

    /// <summary>
    /// 显示转移成功界面
    /// </summary>
    /// <param name="e"></param>
    private void ShowTransferSuccessData(IEvent e)
    {
        if(mTransferSuccessPanel != null)
            mTransferSuccessPanel.Show(true, e);
    }

    /// <summary>
    /// ResetItemsPanel
    /// </summary>
    /// <param name="e"></param>
    private void ResetItemsPanel(IEvent e)
    {
        if(mItemsPanel != null)
            mItemsPanel.UpdateAllItems();
    }

    /// <summary>
    /// 重置转移界面
    /// </summary>
    /// <param name="e"></param>
    private void ResetTransferPanel(IEvent e)
    {
        if (mTransferView != null)
            mTransferView.Reset();
    }

    /// <summary>
    /// 按钮更新
    /// </summary>
    private void UpdateButtons()
    {
        if (mButtonPart != null)
        {
            mButtonPart.UpdatePanelType(mPanelType);
        }
    }

    /// <summary>
    /// 强化板Item面板更新
    /// </summary>
    private void UpdateItemPanel()
    {
        if (mItemsPanel != null)
        {
            mItemsPanel.mode = mPanelType == SmithyPanelType.transfer ? ItemSmithyScrollPanel.Mode.transfer : ItemSmithyScrollPanel.Mode.normal;
            mItemsPanel.panelType = mPanelType;
            mItemsPanel.UpdateAllItems();
        }
    }

    private void UpdateItemDatas(IEvent e)
    {
        if (mItemsPanel != null)
        {
            // A bag change refreshes the list first, then the right side once a view has been
            // chosen, so the right side shows the updated data of the selection.
            mItemsPanel.UpdateItems(e);
        }
        if (mRightView != null)
        {
            UpdateRightPanel();
        }
    }

    private void UpdateAllItemDatas(IEvent e)
    {
        if (mItemsPanel != null)
        {
            mItemsPanel.UpdateAllItems(e);
        }
        if (mRightView != null)
        {
            UpdateRightPanel();
        }
    }
        

    /// <summary>
    /// Clear选中信息
    /// </summary>
    private void ClearSelectItem()
    {
        if (mItemsPanel != null)
        {
            mItemsPanel.ClearSelectItem();
        }
    }

    /// <summary>
    /// 尝试选中一个
    /// </summary>
    private void TrySelectOneItem()
    {
        if (mItemsPanel != null)
        {
            mItemsPanel.TrySelectOneItem();
        }
    }

    /// <summary>
    /// 模块的界面切换
    /// </summary>
    /// <param name="e"></param>
    private void UpdateRightPanel(IEvent e = null)
    {
        ISmithyRightPanel newView = null;
        ItemData selectItemData = null;

        if (mItemsPanel != null)
            selectItemData = mItemsPanel.CurSelectItemData;

        // Picks the view for the current mode, with strength as the default, and changes
        // visibility only when it differs from the active one.
        switch (mPanelType)
        {
            case SmithyPanelType.strength:
                newView = mStrengthView;
                break;
            case SmithyPanelType.stageUp:
                newView = mStageUpView;
                break;
            case SmithyPanelType.transfer:
                newView = mTransferView;
                break;
            default:
                newView = mStrengthView;
                break;
        }

        if (mRightView != newView)
        {
            if (mRightView != null)
                mRightView.SetActive(false);
            mRightView = newView;
            if(mRightView != null)
                mRightView.SetActive(true);
        }

        // The active view is always given the current selection, which may be null.
        if (mRightView != null)
            mRightView.ActItem(selectItemData);

        // The title block is hidden in transfer mode, but the drawer below still runs with the
        // selection.
        bool isShowTitle = mPanelType != SmithyPanelType.transfer;
        if (mTitlePart != null)
            mTitlePart.SetActive(isShowTitle);

        if (mTitleDrawer != null && mItemsPanel != null)
            mTitleDrawer.Draw(mRightPanel, selectItemData, ref mObjectDic);

        // The equip button shows only for a selected item with server data that isn't equipped,
        // and never in transfer mode; the tip button shows only in transfer mode.
        bool isEquipBtnVisible = mItemsPanel != null && mItemsPanel.CurSelectItemData != null && mItemsPanel.CurSelectItemData.netData != null && mItemsPanel.CurSelectItemData.netData.is_equip == false;

        isEquipBtnVisible = isEquipBtnVisible && mPanelType != SmithyPanelType.transfer;
        if (mEquipBtn != null)
            mEquipBtn.gameObject.SetActive(isEquipBtnVisible);

        if (mTipBtn != null)
            mTipBtn.gameObject.SetActive(mPanelType == SmithyPanelType.transfer);
    }
	#endregion
}
