/*
 * Popup that describes one ItemData using three drawers, title, context and buttons, which draw
 * into the PosHolder child and share mObjectDic. ShowItem picks the drawers and options, then
 * either redraws in place or shows the popup, whose ToShow draws. After models are injected it
 * listens for bag updates and keeps the panel open only while its item is still a network item
 * with a positive count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;

public class ItemDetailPanel : PopContainer
{
	private static ItemDetailPanel mInstance;

	protected SmithyModel mSmithyModel;
	protected BagModel mBagModel;
	protected ItemModel mItemModel;

	protected ItemData mItemData;
	protected UIButton mBtnClose;
	protected GameObject mPosHolder;
	protected ItemDrawer mTitleDrawer;
	protected ItemDrawer mContextDrawer;
	protected ItemDrawer mButtonsDrawer;
	protected Dictionary<string, UnityEngine.Object> mObjectDic;
	protected ItemIcon mItemIcon;

	
	public int ViewId
	{
		get;
		protected set;
	}

//---------------------------------------- Models --------------------------------------------//
	public override int[] OtherModelId
	{
		get
		{
			return new int[] 
                { 
					19, 18, 21
                };
		}
	}
	public override void InjectOtherModels(List<IModel> modelsI)
	{
		mSmithyModel = modelsI[0] as SmithyModel;
		mBagModel = modelsI[1] as BagModel;
		mItemModel = modelsI[2] as ItemModel;
		// Dispose removes this listener again; both assume mBagModel is non-null.
		mBagModel.AddEventListener("EVENT_BAG_UPDATE_ITEMS", UpdateContent);
	}
	public override void Dispose()
	{
		mBagModel.RemoveEventListener("EVENT_BAG_UPDATE_ITEMS", UpdateContent);
		base.Dispose();
	}

	private void UpdateContent(IEvent e)
	{
		// E.g. once a bag update leaves the shown item with num 0, the panel hides instead of
		// redrawing.
		if (mItemData != null && mItemData.isNetItem() && mItemData.num > 0)
			DoShow();
		else
			Show(false);
	}

    public static ItemDetailPanel instance
    {
        get
        {
            if (mInstance == null)
            {
                if (SystemController.commonView == null) return null;
                GameObject prefab = SystemController.commonView.Find("ItemDetailPanel");
                GameObject go = Instantiate(prefab) as GameObject;
                go.name = "ItemDetailPanelCurrent";
                mInstance = NGUITools.AddMissingComponent<ItemDetailPanel>(go);
            }
            // Unlike the bag variant, this instance is re-parented under GameUITools.message on
            // every access.
            mInstance.parent = GameUITools.message.gameObject;
            return mInstance;
        }
    }

	protected override void ToShow()
	{
		coverAlpha = 0.01f;
		base.ToShow();
		if (isShowing)
		{
			DoShow();
		}
	}
	protected void DoShow()
	{
		// The same dictionary is passed by reference to each drawer, in title, context, buttons
		// order.
		if (mTitleDrawer != null) mTitleDrawer.Draw(mPosHolder, mItemData, ref mObjectDic);
		if (mContextDrawer != null) mContextDrawer.Draw(mPosHolder, mItemData, ref mObjectDic);
		if (mButtonsDrawer != null) mButtonsDrawer.Draw(mPosHolder, mItemData, ref mObjectDic);
	}
	public virtual void ShowItem(ItemData itemData, float posX = 0, float posY = 0, int buttonMask = 0, bool isClickCoverClose = true, 
		int itemInfoMask = 0)
	{
		mItemData = itemData;

		// The title drawer is created once and reused for later items, and only its icon mask is
		// updated on each call, while the context and buttons drawers are rebuilt from the new
		// item.
		if (mTitleDrawer == null) mTitleDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.title, itemData); // instantiate a default title drawer
        if (mTitleDrawer as ItemTitleDrawer != null)
        {
            (mTitleDrawer as ItemTitleDrawer).itemIconMask = itemInfoMask;
        }
		mContextDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.context, itemData); // instantiate a default context drawer
		mButtonsDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.buttons, itemData); // instantiate a default buttons drawer
		ItemButtonsDrawer buttonsDrawer = mButtonsDrawer as ItemButtonsDrawer;
		if (buttonsDrawer != null)
			buttonsDrawer.ButtonMask = buttonMask;

		// The cover panel is shown only when clicking it should close the popup.
		this.isClickCoverClose = isClickCoverClose;
		isShowCoverPanel = this.isClickCoverClose;

		// If already showing, redraw at once; otherwise Show(true) leads to ToShow, which draws.
		if (isShowing)
			DoShow();
		else
			Show(true);

		// Position is applied after showing, so the popup moves to posX, posY on each call.
		if (mPosHolder != null) mPosHolder.transform.localPosition = new Vector3(posX, posY);
	}
	private void Awake()
	{
		mObjectDic = new Dictionary<string, UnityEngine.Object>();
		mBtnClose = Find<UIButton>("buttonClose");
		mPosHolder = Find("PosHolder");
		// Requires a "buttonClose" child; a missing "PosHolder" only skips positioning in
		// ShowItem.
		UIEventListener.Get(mBtnClose.gameObject).onClick = OnClose;
	}
}
