/*
 * Pop-up that shows award icons in a grid. Awake finds the grid and hides the goodsIcon template.
 * ShowAwards logs and returns on a null id array and otherwise flags the grid for repositioning.
 * Dispose empties the grid before the base teardown.
 */
using UnityEngine;

public class AwardListView : PopContainer
{
    GameObject goodsIconPref;
    UIGrid awardGrid;

    /// <summary>
    /// 初始化相关数据
    /// </summary>
    void Awake()
    {
        awardGrid = GetComponentInChildren<UIGrid>();

        goodsIconPref = Find("goodsIcon");
        goodsIconPref.SetActive(false);
    }

    /// <summary>
    /// 显示奖励
    /// </summary>
    /// <param name="items">item列表</param>
    /// <param name="itemNums">itemnum列表</param>
    private void ShowAwards(int[] items, int[] itemNums = null)
    {
        if (items == null)
        {
            DebugUtil.LogError("[False]Alchemy ShowAwards Data Error item ids:"+items+"   nums:"+itemNums);
            return;
        }

        DebugUtil.LogError("ShowAwards");
        awardGrid.repositionNow = true;
    }

    public override void Dispose()
    {
        if (awardGrid != null)
        {
            // Skipped when Awake found no grid; otherwise removes every child created in the grid.
            GameUITools.ClearChild(awardGrid.gameObject);
        }
        
        base.Dispose();
    }
}
