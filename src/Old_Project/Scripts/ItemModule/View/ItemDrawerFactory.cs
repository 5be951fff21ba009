/*
 * Hands out the drawer for each part of the item detail view. GetDrawer maps a drawer type, and
 * for context also the item's kind, to a drawer. Context, normal-context and button drawers are
 * cached per class name and reused. Title, cloth and obtain drawers are created anew on each call.
 * Button and obtain drawers receive the model list stored by InjectOtherModels.
 */
using Interface.Base;
using UnityEngine;
using System.Collections.Generic;

public class ItemDrawerFactory
{
    public enum ItemDrawerType
    {
        title = 0, // 标题
        context, // 物品的内容
        buttons, // 按钮部分
        obtain, // 获取方式
        clothContext,// 时装的内容部分
        clothTitle, // 时装的标题
        normalContext // 没有绘制额外属性的物品内容部分
    }

    /// <summary>
    /// Keyed by class name, so each cached drawer class has a single instance that every caller
    /// shares.
    /// </summary>
    private static Dictionary<string, ItemDrawer> ItemDrawerDic = new Dictionary<string, ItemDrawer>();

    private static ItemModel mItemModel;
    private static BagModel mBagModel;
    private static SmithyModel mSmithyModel;
    private static List<IModel> mModelsI; // 所有的Model

    /// <summary>
    /// 注入ItemDrawer要用到的其他Model
    /// </summary>
    /// <param name="modelsI"></param>
    public static void InjectOtherModels(List<IModel> modelsI)
    {
        mModelsI = modelsI;
        mItemModel = modelsI[0] as ItemModel;
        mBagModel = modelsI[1] as BagModel;
        mSmithyModel = modelsI[2] as SmithyModel;
    }

    private static T GetDrawer<T> () where T : ItemDrawer, new()
    {
        var temp = new T();
        var type = typeof(T);
        if (!ItemDrawerDic.ContainsKey(type.Name))
        {
            ItemDrawerDic.Add(type.Name, new T());
        }

        return (T)ItemDrawerDic[type.Name];
    }

    public static ItemDrawer GetDrawer(ItemDrawerType drawerType, ItemData itemData = null, int TemplateID = -1)
    {
        switch(drawerType)
        {
            case ItemDrawerType.title:
                return new ItemTitleDrawer();
            case ItemDrawerType.clothTitle:
                return new ClothTitleDrawer();

            case ItemDrawerType.clothContext:
                return new ClothContextDrawer();
            case ItemDrawerType.context:
                // Treasure box is checked before equipment, so an item that is both gets the box
                // drawer; a null item falls through to the plain context drawer.
                if (itemData != null && itemData.IsTreasureBox())
                    return GetDrawer<ItemBoxContextDrawer>();
                if (itemData != null && itemData.IsEquipMent())
                    return GetDrawer<ItemEquipContextDrawer>();
                return GetDrawer<ItemContextDrawer>();
            case ItemDrawerType.buttons:
                var t = GetDrawer<ItemButtonsDrawer>();
                t.InjectOtherModels(mModelsI);
                // The cached button drawer would otherwise keep the last caller's mask, so it is
                // cleared here; callers set it after this returns.
                t.ButtonMask = 0;
                return t;

            case ItemDrawerType.obtain:
                var t2 = new ItemObtainDrawer();
                t2.InjectOtherModels(mModelsI);
                return t2;

            case ItemDrawerType.normalContext:
                return GetDrawer<ItemContextDrawer>();

            default:
                return null;
        }
    }
}
