/*
 * A bag item grid for the smithy screen whose mode picks both the source list and the filter:
 * transfer mode lists weapons, and normal mode lists equipment. The panel type gives each icon its
 * arrow kind, both when an icon is created and whenever panelType is set. In transfer mode, icons
 * are not highlighted as selected. Availability is worked out against mTransferView's state and
 * the items already placed in its slots, and clicks on unavailable icons are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSmithyScrollPanel : ItemScrollPanel
{

    public enum Mode
    {
        normal,
        transfer
    }

    public Mode mode = Mode.normal;


    public SmithyTransferView mTransferView;

    SmithyView.SmithyPanelType mPanelType = SmithyView.SmithyPanelType.strength;
    /// <summary>
    /// The setter both stores the type and re-marks every existing icon, so icons created earlier
    /// show the new arrow kind.
    /// </summary>
    public SmithyView.SmithyPanelType panelType
    {
        set
        {
            mPanelType = value;
            UpdatePanelType();
        }
    }

    /// <summary>
    /// With no bag model the list is null.
    /// </summary>
    public override List<ItemData> mItemDataList
    {
        get
        {
            if (mBagModel != null)
            {
                if (mode == Mode.transfer)
                    return mBagModel.weaponItemList;
                else
                    return mBagModel.equipItemList;
            }
            else
                return null;
        }

    }

    /// <summary>
    /// Must agree with mItemDataList: weapons pass only in transfer mode, and equipment passes only
    /// in the other mode.
    /// </summary>
    public override bool IsVisible(ItemData itemData)
    {
        if (mode == Mode.transfer && itemData.IsWeapon())
            return true;
        else if (mode != Mode.transfer && itemData.IsEquipMent())
            return true;
        else
            return false;
    }

    protected override void OnclickItem(ItemIcon itemIcon)
    {
        // An unavailable icon is ignored in transfer mode. A null icon passes through, clears
        // CurSelectItemIcon and is handed to the callback.
        if (itemIcon != null)
            if (mode == Mode.transfer && !isItemDataAvailable(itemIcon.itemData))
                return;

        if (CurSelectItemIcon != null && mode != Mode.transfer)
            CurSelectItemIcon.SetIconSelected(false);

        CurSelectItemIcon = itemIcon;

        if (CurSelectItemIcon != null && mode != Mode.transfer)
            CurSelectItemIcon.SetIconSelected(true);

        if (iconCallback != null)
            iconCallback(itemIcon);
    }

    #region 滚动条Icon配置
    public override int iconCompShowMask
    {
        get { return 2; }

    }
    public override int iconCol
    {
        // Three columns; the row count comes from ItemUtil.SMITHY_GRID_ROW.
        get { return 3; }
    }

    public override int iconRow
    {
        get { return ItemUtil.SMITHY_GRID_ROW; }
    }

    public override void DoAfterIconCreate(ItemIcon itemIcon)
    {
        if (itemIcon != null)
        {
            // The arrow is reset to none first, so panel types other than strength and stageUp end
            // with no arrow.
            itemIcon.arrowType = ItemIcon.ArrowType.none;
            if (mPanelType == SmithyView.SmithyPanelType.strength)
                itemIcon.arrowType = ItemIcon.ArrowType.strength;

            if (mPanelType == SmithyView.SmithyPanelType.stageUp)
                itemIcon.arrowType = ItemIcon.ArrowType.stageUp;
        }
    }
    #endregion

    public void SetMoreSelectState(bool isSelecting)
    {
        if (isSelecting)
        {
            // The whole panel is darkened first, and then each available icon is lit again, so
            // only unavailable icons stay dark.
            GameUITools.SetDark(gameObject, true);
            for (int i = 0; i < mIcons.Count; i++)
            {
                if (mIcons[i] != null)
                {
                    var avai = isItemDataAvailable(mIcons[i].itemData);
                    GameUITools.SetDark(mIcons[i].gameObject, !avai);

                    mIcons[i].SetIconAvailable(avai);
                    mIcons[i].SetIconBgVisible(avai);
                }
            }
        }
        else
        {
            // Leaving the selecting state undarkens the panel and clears the availability mark and
            // background on each icon.
            GameUITools.SetDark(gameObject, false); for (int i = 0; i < mIcons.Count; i++)
            {
                if (mIcons[i] != null)
                {
                    mIcons[i].SetIconAvailable(false);
                    mIcons[i].SetIconBgVisible(false);
                }
            }
        }
    }

    bool isItemDataAvailable(ItemData itemData)
    {
        // An item is compared by reference with the one in slot key 1 while the origin is being
        // chosen, or slot key 2 while the target is being chosen, and that item is unavailable.
        // Any other item is available only if it is a weapon; null is not.
        if (mTransferView != null && mTransferView.state == SmithyTransferView.PanelState.selectOriginEquip
            && mTransferView.mItemDatas != null && mTransferView.mItemDatas.ContainsKey(1)
            && mTransferView.mItemDatas[1] == itemData)
            return false;
        else if (mTransferView != null && mTransferView.state == SmithyTransferView.PanelState.selectToEquip
            && mTransferView.mItemDatas != null && mTransferView.mItemDatas.ContainsKey(2)
            && mTransferView.mItemDatas[2] == itemData)
            return false;
        else if (itemData != null && itemData.IsWeapon())
            return true;
        else
            return false;
    }

    void UpdatePanelType()
    {
        for (int i = 0; i < mIcons.Count; i++)
        {
            // Same rule as DoAfterIconCreate, applied to the icons that already exist.
            mIcons[i].arrowType = ItemIcon.ArrowType.none;
            if (mPanelType == SmithyView.SmithyPanelType.strength)
                mIcons[i].arrowType = ItemIcon.ArrowType.strength;

            if (mPanelType == SmithyView.SmithyPanelType.stageUp)
                mIcons[i].arrowType = ItemIcon.ArrowType.stageUp;
        }
    }


}
