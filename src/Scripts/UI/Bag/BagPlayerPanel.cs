/*
 * Panel that holds the player avatar and the equipment slot row inside the bag view, without
 * taking the full screen. After BagView forwards models through InjectOtherModelsByModule, it
 * subscribes to bag events and refreshes; UpdateItems reapplies visibility, the equipment slots
 * and the avatar model. It hides itself whenever the bag item detail panel is showing, driven by
 * the visibility event that panel dispatches.
 */
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;


public class BagPlayerPanel : PopContainer
{
	private BagModel mBagModel;
	protected SmithyModel mSmithyModel;
	private SceneModel mSceneModel;

	private BagEquipIcons mEquipIcons;
	private UISelfPlayerObject mBagPlayerAvatar;

	private object[] mShowVars = null;

	//--------------------------------------------------------------------------------------------------//
	//-------------------------------------Initial and Pop Container--------------------------//
	protected override bool fullScreen
	{
		get
		{
			return false;
		}
	}

	protected override void ToShow()
	{
		base.ToShow();
		if (isShowing)
			DoShow();
		else
			DoClose();
	}

	//---------------------------------- Inject Models ---------------------------------//
	public void InjectOtherModelsByModule(List<IModel> modelsI)
	{
		// Expects the list order smithy, bag, scene; the same list goes on to the equipment icons,
		// which read the same indices.
		mSmithyModel = modelsI[0] as SmithyModel;
		mBagModel = modelsI[1] as BagModel;
		mSceneModel = modelsI[2] as SceneModel;
		if (mEquipIcons != null) mEquipIcons.InjectOtherModels(modelsI);
		if (mBagPlayerAvatar != null) mBagPlayerAvatar.SetSceneModel(mSceneModel, mBagModel);

		ListenEvent();
		DoShow();
	}

	public override void Dispose()
	{
		UnListenEvent();
		base.Dispose();
	}

	public void Show(bool isShow = true, object[] vars = null)
	{
		mShowVars = vars;
		base.Show(isShow);
	}

	private void UnListenEvent()
	{
		if (mBagModel != null)
		{
			mBagModel.RemoveEventListener("EVENT_BAG_UPDATE_ITEMS", UpdateItems);
			mBagModel.RemoveEventListener("EVENT_BAG_ITEMS_PANEL_VISIBLE_CHANGE", UpdateVisible);
		}
	}

	public void ListenEvent()
	{
		// Removing first keeps repeated injections from registering each handler twice.
		UnListenEvent();
		if (mBagModel != null)
		{
			mBagModel.AddEventListener("EVENT_BAG_UPDATE_ITEMS", UpdateItems);
			mBagModel.AddEventListener("EVENT_BAG_ITEMS_PANEL_VISIBLE_CHANGE", UpdateVisible);
		}
	}


	//----------------------------------------- 逻辑处理 --------------------------------------//
	private void Awake()
	{
		mBagPlayerAvatar = NGUITools.AddMissingComponent<UISelfPlayerObject>(Find("avatarTexture"));

		mEquipIcons = NGUITools.AddMissingComponent<BagEquipIcons>(Find("equips"));
	}

	public void DoShow()
	{
		// Does nothing until a BagModel has been injected; the child components it uses come from
		// Awake.
		if (mBagModel == null) return;

		mEquipIcons.Show(true);
		mBagPlayerAvatar.Show(true);

		UpdateItems();
	}

	public void ResetRotation()
	{
		if (mBagPlayerAvatar != null) mBagPlayerAvatar.ResetRotation();
	}

	private void DoClose()
	{
		mEquipIcons.Show(false);
		mBagPlayerAvatar.Show(false);
	}

	public void UpdateItems(IEvent e = null)
	{
		UpdateVisible();
		if (mEquipIcons != null) mEquipIcons.UpdateEquips();
		if (mBagPlayerAvatar != null) mBagPlayerAvatar.ResetModel();
	}

	public void UpdateVisible(IEvent e = null)
	{
		// E.g. while the detail panel is showing, isShowBag is true and this panel is hidden.
		bool isShowBag = BagItemDetailPanel.instance.isShowing;
		Show(!isShowBag);
	}
}
