/*
 * Scrolling grid of item icons built from the bag model's item list. Icons are created lazily, at
 * most one every five frames in Update, until the list or TotLimitNum is covered, and the grid
 * background cells and container height grow to match. UpdateAllItems rebinds icons by index,
 * while UpdateItems applies an event's changed items by hiding, refreshing or reusing icons.
 * Selection lives in CurSelectItemIcon and changes through OnclickItem, which also forwards to
 * iconCallback.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemScrollPanel : MonoBehaviour
{
    private const int UpdateIntervalFrame = 5;
    protected List<ItemIcon> mIcons = new List<ItemIcon>();
    protected SmithyModel mSmithyModel;
    protected BagModel mBagModel;
    protected GameObject mIconContainer;
    /// <summary>
    /// Count of background cells already created, so UpdateGridBg adds only the missing ones.
    /// </summary>
    private int mGridBgNum = 0;
    private int PastFrame = 0;
    public ItemIcon.IconDelegate iconCallback;
    public ItemIcon CurSelectItemIcon;
    public UIScrollView mItemScrollView;
    public UIGrid mGrid;
    /// <summary>
    /// Null until InjectOtherModels supplies a bag model.
    /// </summary>
    public virtual List<ItemData> mItemDataList { get { return mBagModel == null? null: mBagModel.itemList; } }
    public virtual bool IsVisible(ItemData itemData)
    {
        return true;
    }

    public virtual bool IsToRemove(ItemData itemData)
    {
        return itemData == null || itemData.num == 0;
    }

    public virtual Rect AdjustPosVar
    {
        get{
            return (mGrid != null) ?
            new Rect(8, -7, mGrid.cellWidth, mGrid.cellHeight)
            : new Rect(8, -7, 115, 121);
        }
    }

    public virtual int iconCol
    {
        get { return 3; }
    }
    public virtual int iconRow
    {
        get { return 20; }
    }
    public virtual int iconCompShowMask
    {
        get { return 0; }
    }
    public virtual void DoAfterIconCreate(ItemIcon itemIcon)
    { }
    public int TotLimitNum
    {
        get
        {
            // At least 20 slots, or the list size if larger, capped at iconRow * iconCol. Example:
            // 3 columns by 20 rows cap it at 60, so a 45-item list gives 45 and a 10-item list
            // gives 20.
            int tLimitNum = 20;
            if (mItemDataList != null)
                tLimitNum = Mathf.Max(tLimitNum, mItemDataList.Count);
            tLimitNum = Mathf.Min(tLimitNum, iconRow * iconCol);
            return tLimitNum;
        }
    }

    protected virtual void OnclickItem(ItemIcon itemIcon)
    {
        // Deselects the old icon before selecting the new one; passing null clears the selection
        // and still calls iconCallback with null.
        if (CurSelectItemIcon != null)
            CurSelectItemIcon.SetIconSelected(false);
        CurSelectItemIcon = itemIcon;
        if (CurSelectItemIcon != null)
            CurSelectItemIcon.SetIconSelected(true);
        if (iconCallback != null)
            iconCallback(itemIcon);
    }

    public ItemData CurSelectItemData
    {
        get
        {
            if (CurSelectItemIcon != null)
                return CurSelectItemIcon.itemData;
            return null;
        }
    }

    void Awake()
    {
        // mIconContainer must be found before UpdateGridBg, which adds a UIWidget to it.
        mIconContainer = GameUITools.FindChild(gameObject, "itemScrollView/itemsContainer");
        mGrid = GameUITools.FindChild<UIGrid>(gameObject, "itemScrollView/itemsContainer/grid");
        UpdateGridBg();
        mItemScrollView = GameUITools.FindChild<UIScrollView>(gameObject, "itemScrollView");
        mItemScrollView.ResetPosition();
    }

    void UpdateGridBg()
    {
        GameObject parent = GameUITools.FindChild(gameObject, "itemScrollView/itemsContainer/grid");
        GameObject child = GameUITools.FindChild(gameObject, "itemScrollView/itemsContainer/grid/itemBgprefab");
        // Starts at mGridBgNum, so a call adds cells only when TotLimitNum has grown; cells are
        // never removed.
        for (int i = mGridBgNum; i < TotLimitNum; i++)
        {
            GameObject go = GameUITools.AddNewChild(parent, child);
            go.name = "iconBg" + i;
            go.SetActive(true);
            mGridBgNum = mGridBgNum + 1;
        }
        UIGrid uigrid = NGUITools.AddMissingComponent<UIGrid>(parent);
        if (uigrid != null)
        {
            uigrid.cellWidth = AdjustPosVar.width;
            uigrid.cellHeight = AdjustPosVar.height;
            uigrid.repositionNow = true;
            uigrid.Reposition();
        }

        UIWidget widget = NGUITools.AddMissingComponent<UIWidget>(mIconContainer);
        // Height covers the row count rounded up plus a margin of 20; e.g. 20 slots in 3 columns
        // with cell height 121 give 7 rows, 121*7+20 = 867.
        widget.height = (int)(AdjustPosVar.height * ((TotLimitNum + iconCol - 1) / iconCol) + 20);
    }

    void Update()
    {
        // Limits icon creation to one attempt every UpdateIntervalFrame frames, which spreads the
        // cost of building many icons.
        if ((++PastFrame) >= UpdateIntervalFrame)
        {
            PastFrame = 0;
            TryToAddItemIcon();
        }
    }

    private void TryToAddItemIcon()
    {
        if (mItemDataList == null)
            return;
        int count = mItemDataList.Count;
        // Creates one icon for the next list entry not yet shown; once the list is fully covered,
        // all icons are rebound by index.
        if (count > mIcons.Count && mIcons.Count < TotLimitNum)
        {
            ItemIcon icon = CreateIcon(mItemDataList[mIcons.Count], mIcons.Count);
            mIcons.Add(icon);
            if (count == mIcons.Count)
            {
                UpdateAllItems();
            }
            UpdateGridBg();
        }
    }

    private ItemIcon CreateIcon(ItemData itemData, int index)
    {
        ItemIcon icon = ItemIcon.Create(itemData, mIconContainer, 100, iconCompShowMask);
        icon.AddDragScroll(null);
        icon.AddClickEvent(OnclickItem);

        // Column is index % iconCol and row is index / iconCol, offset by AdjustPosVar's left and
        // top and by half the icon size; e.g. index 5 with 3 columns sits in column 2, row 1.
        Vector3 pos = new Vector3(index % iconCol * AdjustPosVar.width + icon.width / 2 + AdjustPosVar.left,
            index / iconCol * -AdjustPosVar.height - icon.height / 2 + AdjustPosVar.top, 0);

        icon.gameObject.transform.localPosition = pos;
        DoAfterIconCreate(icon);

        return icon;
    }

    public void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        // Expects the smithy model at index 0 and the bag model at index 1; a model of the wrong
        // type becomes null.
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
    }

    void UpdateSelectItem()
    {
        // Clears the selection when the selected item is gone or its amount has dropped to zero.
        if (CurSelectItemData == null ||
            CurSelectItemData.netData == null ||
            CurSelectItemData.netData.amount == 0)
        {
            OnclickItem(null);
        }
    }

    private void UpdateUpArrowState()
    {
        if (mIcons != null)
        {
            for (int i = 0; i < mIcons.Count; i++)
                if (mIcons[i] != null && mIcons[i].itemData != null)
                    mIcons[i].UpdateArrowState();
        }
    }
    public virtual void UpdateItems(Interface.Base.IEvent e)
    {
        if (e == null || e.eventData == null)
        {
            UpdateAllItems();
        }
        else
        {
            List<ItemData> eList = e.eventData as List<ItemData>;
            List<ItemData> listCopy = new List<ItemData>();
            // The copy is needed because matched entries are removed from it as icons take them.
            for (int k = 0; k < eList.Count; k++)
            {
                listCopy.Add(eList[k]);
            }
            //|--清空那些消失的物体
            for (int i = 0; i < mIcons.Count; i++)
            {
                for (int j = 0; j < listCopy.Count; j++)
                    if (IsVisible(listCopy[j]) && mIcons[i].itemData == listCopy[j] && IsToRemove(listCopy[j]))
                    {
                        mIcons[i].itemData = null;
                        mIcons[i].gameObject.SetActive(false);
                        listCopy.Remove(listCopy[j]);
                        break;
                    }
            }
            //|--更新还存在的
            for (int i = 0; i < mIcons.Count; i++)
            {
                // Entries that match no icon stay in listCopy and are treated as new items below.
                for (int j = 0; j < listCopy.Count; j++)
                    if (IsVisible(listCopy[j]) && mIcons[i].itemData == listCopy[j])
                    {
                        if (IsToRemove(listCopy[j]))
                        {
                            mIcons[i].itemData = null;
                            mIcons[i].gameObject.SetActive(false);
                        }
                        else
                            mIcons[i].itemData = listCopy[j];
                        listCopy.Remove(listCopy[j]);
                        break;
                    }
            }
            //|--重用清除过的mIcon
            for (int j = 0; j < listCopy.Count; j++) if (IsVisible(listCopy[j]) && !IsToRemove(listCopy[j]))
            {
                bool bFind = false;
                for (int i = 0; i < mIcons.Count; i++) if (mIcons[i].itemData == null)
                {
                    mIcons[i].gameObject.SetActive(true);
                    mIcons[i].itemData = listCopy[j];
                    bFind = true;
                    break;
                }
                if (!bFind && mIcons.Count < TotLimitNum)
                {
                    ItemIcon icon = CreateIcon(listCopy[j], mIcons.Count);
                    mIcons.Add(icon);
                }
            }
            UpdateSelectItem();
            UpdateUpArrowState();
        }
    }

    //替换mIcos中的itemData
    public bool ReplaceItem(ItemData from, ItemData to)
    {
        if (from == null || to == null)
            return false;
        // Searches only active icons; the first one showing to is rebound to from.
        for (int i = 0; i < mIcons.Count; i++)
        {
            if (mIcons[i].gameObject.activeSelf
                && mIcons[i].itemData == to)
            {
                mIcons[i].itemData = from;
                return true;
            }
        }
        return false;
    }

    public void UpdateAllItems(Interface.Base.IEvent e = null)
    {
        ItemData selectData = CurSelectItemData;
        // The selection is rebuilt: the icon whose new data equals the old selection is selected
        // again.
        CurSelectItemIcon = null;

        for (int i = 0; i < mIcons.Count; ++i)
        {
            // An icon whose list entry is null keeps its earlier state.
            if (i < mItemDataList.Count && mItemDataList[i] != null)
            {
                mIcons[i].gameObject.SetActive(true);
                mIcons[i].itemData = mItemDataList[i];
                if (selectData != null && selectData == mIcons[i].itemData)
                {
                    CurSelectItemIcon = mIcons[i];
                    mIcons[i].SetIconSelected(true);
                }
                else
                {
                    mIcons[i].SetIconSelected(false);
                }
            }
        }

        // Icons past the end of the list are hidden but kept for reuse.
        for (int i = mItemDataList.Count; i < mIcons.Count; i++)
        {
            mIcons[i].gameObject.SetActive(false);
        }
        UpdateGridBg();
        UpdateSelectItem();
    }

    public void TrySelectOneItem()
    {
        // Adds at most one icon first, then, if nothing is selected, selects the first icon whose
        // item has a positive amount.
        TryToAddItemIcon();
        if (CurSelectItemData == null && mIcons.Count > 0)
        {
            for (int i = 0; i < mIcons.Count; ++i)
            {
                if (mIcons[i].itemData != null && mIcons[i].itemData.netData != null && mIcons[i].itemData.netData.amount > 0)
                {
                    OnclickItem(mIcons[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 将选择的Icon取消选择
    /// </summary>
    public void ClearSelectItem()
    {
        OnclickItem(null);
    }
}
