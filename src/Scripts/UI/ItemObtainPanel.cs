/*
 * Shows one item, looked up by template id, in a detail-panel variant whose buttons come from the
 * obtain drawer. Its single instance is fetched from the common view and placed under the message
 * layer on each access. It closes when the item model raises its close event, and ShowItem either
 * redraws the open panel or opens it, then positions it.
 */
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;

public class ItemObtainPanel : ItemDetailPanel
{
    int viewId;
    public int ViewId { get { return viewId; } protected set { viewId = value; } }
    static ItemObtainPanel mInstance;
    protected override void ToShow()
    {
        // An almost transparent cover that closes the panel when clicked, set before base.ToShow
        // runs.
        coverAlpha = 0.01f;
        isShowCoverPanel = true;
        isClickCoverClose = true;

        base.ToShow();

        if (isShowing)
        {
            DoShow();
        }
    }

    public static ItemObtainPanel instance
    {
        get
        {
            if (mInstance == null)
            {
                if (SystemController.commonView == null) return null;
                mInstance = SystemController.commonView.Find<ItemObtainPanel>("ItemObtainPanel");
            }
            mInstance.parent = GameUITools.message.gameObject;

            return mInstance;
        }
    }
    public override void InjectOtherModels(System.Collections.Generic.List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
        mItemModel.AddEventListener("EVENT_CLOSE_ITEM_OBTAIN_PANEL", OnCloseEvent);
    }

    public override void Dispose()
    {
        // Mirrors the subscription in InjectOtherModels so that a disposed panel no longer reacts
        // to the event.
        mItemModel.RemoveEventListener("EVENT_CLOSE_ITEM_OBTAIN_PANEL", OnCloseEvent);
        base.Dispose();
    }

    public void OnCloseEvent(IEvent e)
    {
        Show(false);
    }

    public void ShowItem(int templateID, float posX = 0, float posY = 0)
    {
        mItemData = new ItemData(templateID);
        if (mItemData.itemTemplate == null) return;

        // The title drawer is created once and kept, while the context and button drawers are
        // rebuilt for each item.
        if (mTitleDrawer == null) mTitleDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.title, mItemData);
        mContextDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.normalContext, mItemData);
        mButtonsDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.obtain, mItemData);

        if (isShowing) DoShow();
        else Show(true);

        // The position is applied after showing; with the default arguments the holder sits at the
        // local origin.
        if (mPosHolder != null) mPosHolder.transform.localPosition = new Vector3(posX, posY);
    }
}
