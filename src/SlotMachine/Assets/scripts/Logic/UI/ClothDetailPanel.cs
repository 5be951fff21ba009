/*
 * Shows cloth item details in a lazily found singleton panel, which is reparented under the
 * message layer on each access.
 */
using UnityEngine;

public class ClothDetailPanel : ItemDetailPanel
{
	private static ClothDetailPanel mInstance;

	public int ViewId { get; protected set; }

	public static ClothDetailPanel instance
	{
		get
		{
			if (mInstance == null)
			{
				if (SystemController.commonView == null)
				{
					return null;
				}
				mInstance = SystemController.commonView.Find<ClothDetailPanel>("ClothDetailPanel");
			}
			// Reapplied on every access, not just the first lookup.
			mInstance.parent = GameUITools.message.gameObject;
			mInstance.transform.localPosition = new Vector3(0f, 0f);
			return mInstance;
		}
	}

	public void ShowItem(ItemData itemData, float posX = 0f, float posY = 0f, int buttonMask = 0, bool isClickCoverClose = true, int itemInfoMask = 0)
	{
		mItemData = itemData;
		// Built only when none exists, so a drawer from an earlier call is kept while the context
		// drawer is rebuilt each call.
		if (mTitleDrawer == null)
		{
			mTitleDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.clothTitle, itemData);
		}
		if (mTitleDrawer as ItemTitleDrawer != null)
		{
			(mTitleDrawer as ItemTitleDrawer).itemIconMask = itemInfoMask;
		}
		mContextDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.clothContext, itemData);
		base.isClickCoverClose = isClickCoverClose;
		isShowCoverPanel = base.isClickCoverClose;
		// An already visible panel is redrawn in place instead of being shown again.
		if (isShowing)
		{
			DoShow();
		}
		else
		{
			Show(true);
		}
		if (mPosHolder != null)
		{
			mPosHolder.transform.localPosition = new Vector3(posX, posY);
		}
	}
}
