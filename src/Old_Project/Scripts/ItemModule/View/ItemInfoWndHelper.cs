// 物品信息窗口的按钮屏蔽(ItemButtonsDrawer.ButtonMask)
public class ItemInfoWndHelper
{
    /// <summary>
    /// The value is the bitwise OR of six ButtonType flags cast to int, so it follows any change to
    /// those flags.
    /// </summary>
    public enum BasicButton
    {
        //只看详情, 屏蔽全部按钮
        ShowDetail = (int)(ItemButtonConfig.ButtonType.use | ItemButtonConfig.ButtonType.recycle | ItemButtonConfig.ButtonType.strength
            | ItemButtonConfig.ButtonType.stageUp | ItemButtonConfig.ButtonType.gift | ItemButtonConfig.ButtonType.dress),
    }
}
