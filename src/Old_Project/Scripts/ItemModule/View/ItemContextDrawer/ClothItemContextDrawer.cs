/*
 * Fills the clothing detail section: the description label, then up to four attribute rows under
 * attrs/attr1 to attrs/attr4. DoDraw picks the source with isNetItem. Server items show base
 * attributes from equip_info, with any matching extra attribute added as +value. Template items
 * show base attributes from EquipBaseAttrConfig with no extra value.
 */
using UnityEngine;
using System.Collections.Generic;

class ClothContextDrawer : ItemEquipContextDrawer
{
    /// <summary>
    /// Overrides the equipment drawer's part name with the clothing part.
    /// </summary>
    override protected string PartName
    {
        get
        {
            return "cloth"; // 服装
        }
    }

    protected override void DoDraw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {

        var describe = GetObject<UILabel>("describe");
        if (describe != null)
            describe.text = itemData.ClothDescribe;

        if (itemData.isNetItem())
            DrawTrueItem(root, itemData, ref objectDic);
        else
            DrawTemplateItem(root, itemData, ref objectDic);
    }

    // 绘制真实物品的属性
    public void DrawTrueItem(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {
        // Counts base attributes only; a missing netData or equip_info gives 0, which hides all
        // four rows.
        int baseAttrCount = itemData != null && itemData.netData != null && itemData.netData.equip_info != null ? itemData.netData.equip_info.base_attr.Count : 0;

        Dictionary<AttrType, int> extraAttrDic = new Dictionary<AttrType, int>();
        if (itemData != null && itemData.netData != null && itemData.netData.equip_info != null && itemData.netData.equip_info.extra_attr != null)
            extraAttrDic = ItemUtil.GetAttrs(itemData.netData.equip_info.extra_attr);

        for (int i = 1; i <= 4; i++)
        {
            var attrTran = GetObject<Transform>("attrs/attr" + i);
            if (attrTran == null)
                continue;

            // Rows past the available attributes are hidden; with three attributes, attr4 is
            // hidden and attr1 to attr3 show base_attr[0] to base_attr[2].
            if (i > baseAttrCount)
            {
                attrTran.gameObject.SetActive(false);
                continue;
            }
            else
            {
                attrTran.gameObject.SetActive(true);
            }

            var atrrType = GetObject<UILabel>("attrs/attr" + i + "/attrType");
            var attrNum = GetObject<UILabel>("attrs/attr" + i + "/attrNum");
            var attrAdd = GetObject<UILabel>("attrs/attr" + i + "/attrAdd");

            int attrTypeNum = itemData.netData.equip_info.base_attr[i - 1].attr;
            int attrValue = itemData.netData.equip_info.base_attr[i - 1].attr_val;
            // An attribute code at or beyond the name table's length shows as a question mark.
            atrrType.text = (attrTypeNum < ItemConst.ATTR_NAMES_CN.Length ? ItemConst.ATTR_NAMES_CN[attrTypeNum] : "?") + " :";
            attrNum.text = attrValue.ToString();
            // Extra values are looked up by the base row's type, so an extra attribute with no
            // matching base row never appears.
            if (extraAttrDic.ContainsKey((AttrType)attrTypeNum))
            {
                attrAdd.text = "+" + extraAttrDic[(AttrType)attrTypeNum];
            }
            else
                attrAdd.text = "";
        }
    }

    // 绘制模板物品的属性
    public void DrawTemplateItem(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {
        // 默认服装没有额外属性
        Dictionary<AttrType, int> extraAttrDic = new Dictionary<AttrType, int>();

        // Row order follows the key order of the returned dictionary, and the row count is its
        // size.
        Dictionary<AttrType, int> attrDic = ItemUtil.GetAttrs(itemData.EquipBaseAttrConfig);
        List<AttrType> attrArray = new List<AttrType>(attrDic.Keys);

        // Same hiding rule as the server path: rows beyond this count are switched off.
        int baseAttrsCount = attrDic.Count;

        for (int i = 1; i <= 4; i++)
        {
            var attrTran = GetObject<Transform>("attrs/attr" + i);
            if (attrTran == null)
                continue;

            if (i > baseAttrsCount)
            {
                attrTran.gameObject.SetActive(false);
                continue;
            }
            else
            {
                attrTran.gameObject.SetActive(true);
            }

            var atrrType = GetObject<UILabel>("attrs/attr" + i + "/attrType");
            var attrNum = GetObject<UILabel>("attrs/attr" + i + "/attrNum");
            var attrAdd = GetObject<UILabel>("attrs/attr" + i + "/attrAdd");

           int attrTypeNum = (int)attrArray[i - 1];
            int attrValue = attrDic[attrArray[i - 1]];
            atrrType.text = (attrTypeNum < ItemConst.ATTR_NAMES_CN.Length ? ItemConst.ATTR_NAMES_CN[attrTypeNum] : "?") + " :";
            attrNum.text = attrValue.ToString();
            if (extraAttrDic.ContainsKey((AttrType)attrTypeNum))
            {
                attrAdd.text = "+" + extraAttrDic[(AttrType)attrTypeNum];
            }
            else
                attrAdd.text = "";
        }
    }
}
