/*
 * Singleton detail panel for the bag, created lazily from the common view's "ItemDetailPanel"
 * prefab and re-parented under GameUITools.ui on every access; its ToShow broadcasts visibility
 * changes on the BagModel so BagPlayerPanel can hide while it is open.
 */
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;

public class BagItemDetailPanel : ItemDetailPanel
{
	private static BagItemDetailPanel mInstance;

	/// <summary>
	/// Hides the base singleton, so this instance is separate from ItemDetailPanel.instance; it
	/// returns null until SystemController.commonView exists.
	/// </summary>
	public static new BagItemDetailPanel instance
	{
		get
		{
			if (mInstance == null)
			{
				if (SystemController.commonView == null) return null;
				GameObject prefab = SystemController.commonView.Find("ItemDetailPanel");
				GameObject go = Instantiate(prefab) as GameObject;
				go.name = "BagItemDetailPanel";
				mInstance = NGUITools.AddMissingComponent<BagItemDetailPanel>(go);
			}
			mInstance.parent = GameUITools.ui.gameObject;
			return mInstance;
		}
	}

	protected override void ToShow()
	{
		base.ToShow();

		if (mBagModel != null)
		{
			mBagModel.DispatchEvent(new CustomEvent("EVENT_BAG_ITEMS_PANEL_VISIBLE_CHANGE", isShowing));
		}
	}

	// ------ inject models ------ //
	public virtual void InjectOtherModelsByModule(List<IModel> modelsI)
	{
		mSmithyModel = modelsI[0] as SmithyModel;
		mBagModel = modelsI[1] as BagModel;
	}
}
