/*
 * Draws the standard title, then shows the item's clothName in the name label, or hides that label
 * when no item is given.
 */
using UnityEngine;
using System.Collections.Generic;

class ClothTitleDrawer : ItemTitleDrawer
{
    public override void Draw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {
        base.Draw(root, itemData, ref objectDic);

        // 判断itemdata是否为空
        bool isItemDataNull = itemData == null;

       // 设置标题名字
        var titleName = GetObject<UILabel>("name");
        titleName.gameObject.SetActive(!isItemDataNull);
        if (!isItemDataNull)
        {
            titleName.text = itemData.clothName;
        }
    }
}
