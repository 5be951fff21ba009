/*
 * Full-screen bag window made of an item grid, currency displays, a player panel and the shared
 * bag item detail panel. InjectOtherModels passes the injected model list out to the child panels,
 * then subscribes to bag and smithy events and draws everything. Clicking an item opens the detail
 * panel. Closing the view hides that panel and asks the BagModel to rearrange items, while the
 * close button only dispatches a close event on the BagModel.
 */
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;


public class BagView : PopContainer
{
	private const int ICON_NUM_PER_ROW = 4;
	private const float POS_X = -250;
	private const float POS_Y = -40;

	private BagModel mBagModel;
	protected SmithyModel mSmithyModel;
	private UIButton mButtonClose;
	private List<ItemIcon> mIcons = new List<ItemIcon>();
	private CurrencyItemView mCurrencyDiamond;
	private CurrencyItemView mCurrencyGoldCoin;
	private ItemScrollPanel mItemsPanel;
	private BagPlayerPanel mPlayerPanel;
	private BagItemDetailPanel mItemDetailPanel;

	private object[] mShowVars = null;

	//--------------------------------------------------------------------------------------------------//
	//-------------------------------------Initial and Pop Container--------------------------//
	protected override bool fullScreen
	{
		get
		{
			return true;
		}
	}

	protected override CastalCameraHelper.UIFocusType focusType
	{
		get 
		{ 
			return CastalCameraHelper.UIFocusType.bag; 
		}
	}

	protected override void ToShow()
	{
		// Set before base.ToShow runs; an alpha of 0.01 leaves the cover nearly invisible.
		isShowCoverPanel = true;

		coverAlpha = 0.01f;
		base.ToShow();
		if (isShowing)
		{
			// The avatar's rotation is reset each time the view opens, before redrawing.
			if (mPlayerPanel != null) mPlayerPanel.ResetRotation();
			DoShow();
		}
		else
			DoClose();
	}

	//---------------------------------- Inject Models ---------------------------------//
	public override int[] OtherModelId
	{
		// Ids of the models to inject, in the order InjectOtherModels and the child panels read
		// them: smithy, then bag, and the third entry is cast to SceneModel by BagPlayerPanel.
		get 
		{
			return new int[] 
			{ 
				19, 18,
				14 
			};
		}
	}
	/// <summary>
	/// Child panels receive the whole list, so its order must stay aligned with OtherModelId; an
	/// entry of the wrong type becomes null through the as casts.
	/// </summary>
	public override void InjectOtherModels(List<IModel> modelsI)
	{
		mSmithyModel = modelsI[0] as SmithyModel;
		mBagModel = modelsI[1] as BagModel;

		if (mItemsPanel != null) mItemsPanel.InjectOtherModels(modelsI);

		if (mItemDetailPanel != null) mItemDetailPanel.InjectOtherModelsByModule(modelsI);
		if (mPlayerPanel != null) mPlayerPanel.InjectOtherModelsByModule(modelsI);

		ListenEvent();
		DoShow();
	}

	public override void Dispose()
	{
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

	private void UnListenEvent()
	{
		if (mBagModel != null)
		{
			mBagModel.RemoveEventListener("EVENT_BAG_UPDATE_ITEMS", UpdateItems);
			mBagModel.RemoveEventListener("EVENT_BAG_UPDATE_ALL_ITEMS", UpdateAllItems);
		}
		if (mSmithyModel != null)
		{
			mSmithyModel.RemoveEventListener("EVENT_SMITHY_EQUIP_SUCCESS", OnEquipSuccess);
		}
	}

	public void ListenEvent()
	{
		// Unsubscribing first prevents duplicate handlers when models are injected again.
		UnListenEvent();
		if (mBagModel != null)
		{
			mBagModel.AddEventListener("EVENT_BAG_UPDATE_ITEMS", UpdateItems);
			mBagModel.AddEventListener("EVENT_BAG_UPDATE_ALL_ITEMS", UpdateAllItems);
		}
		if (mSmithyModel != null)
		{
			mSmithyModel.AddEventListener("EVENT_SMITHY_EQUIP_SUCCESS", OnEquipSuccess);
		}
	}


	//----------------------------------------- 逻辑处理 --------------------------------------//
	private void Awake()
	{
		// Awake needs the "buttonClose", "ContentBg1" and "playerPanel" children; the currency
		// views are placed at fixed local positions and removed in Dispose.
		IsToCloseWhenMapChange = true;

		mCurrencyDiamond = CurrencyItemView.Create(CurrencyType.Diamond, gameObject);
		mCurrencyDiamond.transform.localPosition = new Vector3(90, 278);
		mCurrencyGoldCoin = CurrencyItemView.Create(CurrencyType.GoldCoin, gameObject);
		mCurrencyGoldCoin.transform.localPosition = new Vector3(360, 278);

		mButtonClose = Find<UIButton>("buttonClose");
		UIEventListener.Get(mButtonClose.gameObject).onClick = OnButtonClose;

		mItemsPanel = NGUITools.AddMissingComponent<ItemBagScrollPanel>(Find("ContentBg1"));
		mItemsPanel.iconCallback = OnclickIcon;

		mItemDetailPanel = BagItemDetailPanel.instance;

		mPlayerPanel = NGUITools.AddMissingComponent<BagPlayerPanel>(Find("playerPanel"));
	}

	public void Show(bool isShow = true, object[] vars = null)
	{
		mShowVars = vars;
		base.Show(isShow);
	}
	public void DoShow()
	{
		// Needs the BagModel; without it neither the item grid nor the player panel is refreshed.
		if (mBagModel == null) return;

		UpdateItems();
		UpdatePlayer();
	}

	/// <summary>悬浮显示详细物品信息</summary>
	/// <param name="itemIcon">物品图标</param>
	private void OnclickIcon(ItemIcon itemIcon)
	{
		if (itemIcon != null && itemIcon.itemData != null)
		{
			if (mItemDetailPanel != null) mItemDetailPanel.ShowItem(itemIcon.itemData, POS_X, POS_Y, 0, false, 0);
		}
		else
		{
			if (mItemDetailPanel != null) mItemDetailPanel.Show(false);
		}
	}

	private void DoClose()
	{
		// The detail panel is a separate singleton, so it is hidden explicitly when the bag
		// closes.
		if (mItemDetailPanel != null) mItemDetailPanel.Show(false);

		// 整理物品
		if (mBagModel != null) mBagModel.DispatchEvent(new CustomEvent("EVENT_BAG_REQUIRE_ARRANGE_ITEMS", null));
	}

	private void OnButtonClose(GameObject go = null)
	{
		// Closing is left to whatever handles this event on the BagModel.
		if (mBagModel != null) mBagModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_BAG_VIEW", null));
	}

	private void UpdateItems(IEvent e = null)
	{
		if (mItemsPanel != null) mItemsPanel.UpdateItems(e);
	}
	private void UpdateAllItems(IEvent e = null)
	{
		if (mItemsPanel != null) mItemsPanel.UpdateAllItems(e);
	}

	private void OnEquipSuccess(IEvent e = null)
	{
		// After a successful equip the open detail panel is hidden, but only while the bag itself
		// is showing.
		if (GetIsShowing() && mItemDetailPanel != null) mItemDetailPanel.Show(false);
	}
	private void UpdatePlayer(IEvent e = null)
	{
		if (mPlayerPanel != null) mPlayerPanel.UpdateItems(e);
	}
}
