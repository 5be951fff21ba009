/*
 * Bag version of the item scroll panel: it lists bagItemList in a 4-column grid, hides cloth items
 * and treats equipped items as removed. Its UpdateItems first tries to put a single changed bag
 * item into the icon that shows the item it replaces, found through SmithyModel's equipChangeMap.
 * If that fails, it falls back to the base update.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBagScrollPanel : ItemScrollPanel
{
    public override List<ItemData> mItemDataList { get { return mBagModel == null ? null : mBagModel.bagItemList; } }

    public override Rect AdjustPosVar
    {
        get
        {
            return new Rect(8, -7, 115, 121);
        }
    }

    public override int iconCol
    {
        get { return 4; }
    }

    public override int iconRow
    {
        get { return ItemUtil.BAG_GRID_ROW; }
    }

    public override bool IsVisible(ItemData itemData)
    {
        // Weapons and all other items stay visible; only cloth is hidden.
        if (itemData.IsWeapon())
            return true;
        else if (itemData.IsCloth())
            return false;
        else 
            return true;
    }

    public override bool IsToRemove(ItemData itemData)
    {
        return itemData == null || itemData.num == 0 || itemData.IsEquiped();
    }

    public override void UpdateItems(Interface.Base.IEvent e)
    {
        if (e == null || e.eventData == null)
        {
            UpdateAllItems();
        }
        else
        {
            bool bReplace = false;
            List<ItemData> eList = e.eventData as List<ItemData>;
            List<ItemData> listCopy = new List<ItemData>();
            for (int k = 0; k < eList.Count; k++)
            {
                listCopy.Add(eList[k]);
            }
            // Applies only when the event carries exactly one item whose UID is a key in
            // equipChangeMap; the mapped value is looked up in the bag model to find the item that
            // the icon now shows.
            if (listCopy.Count == 1 && listCopy[0] != null 
                && mSmithyModel != null && mSmithyModel.equipChangeMap != null
                && mSmithyModel.equipChangeMap.ContainsKey(listCopy[0].UID))
            {
                ItemData bagData = listCopy[0];
                ItemData eqData = mBagModel.GetItem(mSmithyModel.equipChangeMap[bagData.UID]);
                if (bagData != null && eqData != null)
                {
                    bReplace = ReplaceItem(bagData, eqData);
                    // The map is cleared only after a successful swap, so a failed search leaves
                    // it in place for a later event.
                    if (bReplace) mSmithyModel.equipChangeMap.Clear();
                }
            }
            if (!bReplace)
                base.UpdateItems(e);
        }
    }
}
