/*
 * Pops up an otherwise empty panel with a scale tween over a nearly transparent cover that closes
 * it when clicked.
 */
using UnityEngine;
using pb;

public class SmithyTransferTip : PopContainer
{
    protected override void ToShow()
    {
        isShowCoverPanel = true;
        isClickCoverClose = true;
        coverAlpha = 0.01f;
        isShowTweenScale = true;

        base.ToShow();
    }
    
    private void Awake()
    {
    }
    
    public void DoShow()
    {
    }
}
