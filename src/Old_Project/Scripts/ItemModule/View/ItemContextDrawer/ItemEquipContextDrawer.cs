/*
 * Fills the equipment detail section from the item's server record. Up to four rows, attr1 to
 * attr4, show each base attribute's name and value plus any matching extra value as +n. The skill
 * block is shown, with name and description, only when the item has a skill template. Unlike the
 * clothing drawer, the row paths have no attrs/ prefix and the names carry no colon.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备的模板合并真实物品
/// </summary>
class ItemEquipContextDrawer : ItemContextDrawer
{
    override protected string PartName
    {
        get
        {
            return "equip";
        }
    }

    protected override void DoDraw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {
        // A missing netData or equip_info gives 0 rows, so equipment without a server record shows
        // no attribute rows.
        int baseAttrCount = itemData != null && itemData.netData != null && itemData.netData.equip_info != null ? itemData.netData.equip_info.base_attr.Count : 0;

        Dictionary<AttrType, int> extraAttrDic = new Dictionary<AttrType, int>();
        if (itemData != null && itemData.netData != null && itemData.netData.equip_info != null && itemData.netData.equip_info.extra_attr != null)
            extraAttrDic = ItemUtil.GetAttrs(itemData.netData.equip_info.extra_attr);

        for (int i = 1; i <= 4; i++)
        {
            var attrTran = GetObject<Transform>("attr" + i);
            if (attrTran == null)
                continue;

            if (i > baseAttrCount)
            {
                attrTran.gameObject.SetActive(false);
                continue;
            }
            else
            {
                attrTran.gameObject.SetActive(true);
            }

            var atrrType = GetObject<UILabel>("attr" + i + "/attrType");
            var attrNum = GetObject<UILabel>("attr" + i + "/attrNum");
            var attrAdd = GetObject<UILabel>("attr" + i + "/attrAdd");

            int attrTypeNum = itemData.netData.equip_info.base_attr[i - 1].attr;
            int attrValue = itemData.netData.equip_info.base_attr[i - 1].attr_val;
            // Codes beyond the name table show as a question mark.
            atrrType.text = attrTypeNum < ItemConst.ATTR_NAMES_CN.Length ? ItemConst.ATTR_NAMES_CN[attrTypeNum] : "?";
            attrNum.text = attrValue.ToString();
            // For example, base type 3 with value 50 and an extra entry of 10 for type 3 shows 50
            // and +10; with no extra entry, the add label is cleared.
            if (extraAttrDic.ContainsKey((AttrType)attrTypeNum))
            {
                attrAdd.text = "+" + extraAttrDic[(AttrType)attrTypeNum];
            }
            else
                attrAdd.text = "";
        }
        var skillName = GetObject<UILabel>("skill/skillname");
        var skillDes = GetObject<UILabel>("skill/skillDes");
        Transform skillTran = GetObject<Transform>("skill");

        SkillTemplate skill = itemData.skillTemplate;

        if (skill != null)
        {
            skillTran.gameObject.SetActive(true);
            skillName.text = skill.name;
            skillDes.text = skill.desc;
        }
        else
        {
            skillTran.gameObject.SetActive(false);
        }
    }
}
