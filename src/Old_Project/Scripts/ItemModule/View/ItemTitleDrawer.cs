/*
 * Draws the header shared by items and clothes: icon, full name and category description. The icon
 * is created under titlePart on the first draw, with iconDelegate and itemIconMask applied then.
 * On later draws it is only rebound to the new item.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 所有的Item标题都是显示这类型的标题，不管是物品还是服装
/// </summary>
class ItemTitleDrawer : ItemDrawer
{
    /// <summary>
    /// Read only when the icon is created, so a value set after that has no effect on the existing
    /// icon.
    /// </summary>
    public ItemIcon.IconDelegate iconDelegate;
    /// <summary>
    /// Passed to ItemIcon.Create, so like iconDelegate it applies only at creation.
    /// </summary>
    public int itemIconMask = 0;

    public override void Draw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {
        base.Draw(root, itemData, ref objectDic);

        // 获取标题物体
        var titleTran = GetObject<Transform>("titlePart");
        GameObject titlePartGo = titleTran.gameObject;

        mGameRoot = titlePartGo;

        // 判断itemdata是否为空
        bool isItemDataNull = itemData == null;

        //设置图标
        var iconItem = GetObject<ItemIcon>("icon");
        if ((iconItem == null))
        {
            iconItem = ItemIcon.Create(itemData, titlePartGo, 100, itemIconMask);
            if (iconDelegate != null)
                iconItem.AddClickEvent(iconDelegate);
            iconItem.name = "icon";
            iconItem.transform.localPosition = new Vector3(-107, 145);
            iconItem.SetIconBgVisible(true);
        }
        else
        {
            iconItem.itemData = itemData;
        }

        // 设置标题名字
        var titleName = GetObject<UILabel>("name");
        // With no item, the name and type labels are hidden and their text is left unchanged.
        titleName.gameObject.SetActive(!isItemDataNull);

        var titleDes = GetObject<UILabel>("typeFlag/typeDes");
        titleDes.gameObject.SetActive(!isItemDataNull);

        var typeFlag = GetObject<UILabel>("typeFlag");
        typeFlag.gameObject.SetActive(!isItemDataNull);


        if (!isItemDataNull)
        {
            titleName.text = itemData.fullName;
            titleDes.text = itemData.itemTemplate.category_desc;
        }
    }
}
