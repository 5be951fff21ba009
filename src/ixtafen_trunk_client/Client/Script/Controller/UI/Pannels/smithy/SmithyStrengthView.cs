/*
 * Shows the strengthening panel for one selected piece of equipment: its strength level against
 * the cap for its current stage, up to four attribute rows with the next level's gains, and the
 * materials that level costs. ActItem reads the cap from the EquipQualityTemplate row for the
 * item's stage, and the gains and cost from the EquipStrengthenTemplate row for the next level.
 * The static updateMaterials fills material icons and counts from a cost string and the bag, and
 * SmithyStageUpView reuses it for its own slots. The click handler re-checks the item and raises a
 * strengthen request on the SmithyModel.
 */
using System.Collections.Generic;
using UnityEngine;
using pb;
using System;
public class SmithyStrengthView : UIContainer, ISmithyRightPanel
{
    /// <summary>
    /// Material count colours: RedColor marks a shortfall against the bag, and GreenColor marks
    /// enough in hand.
    /// </summary>
    static readonly Color RedColor = new Color(255, 0, 0);
    static readonly Color GreenColor = new Color(89, 109, 153);

    // models
    private SmithyModel mSmithyModel;
    private BagModel mBagModel;

    // grid data
    private ItemData mItemData;

    private UILabel strengthCount;
    private UILabel strengthAdd;
    private List<UILabel> mBaseAttrs;
    private List<UILabel> mAddAttrs;
    private List<UILabel> mNameAttrs;
    private List<UILabel> mMatNums;
    private List<UISprite> mMatIcons;
    private UIButton mStrengthBtn;
    private GameObject mStrengthTip;

    List<GameObject> visibleGOs;
    private UIEffectDisplay mBtnEffect;

    public void InjectOtherModelsSelf(List<Interface.Base.IModel> modelsI)
    {
        // Expects the smithy model first and the bag model second. A mismatched entry leaves the
        // field null through the as cast, and the click handler then shows the selection prompt.
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
    }

    public void ActItem(ItemData itemData)
    {
        mItemData = itemData;

        // Missing item or server data hides the stat and cost groups, hides the max-level tip and
        // shows a greyed button.
        var isNull = itemData == null || itemData.netData == null;
        for (int i = 0; i < visibleGOs.Count; i++) visibleGOs[i].SetActive(!isNull);

        if (isNull)
        {
            mStrengthTip.gameObject.SetActive(false);
            mStrengthBtn.gameObject.SetActive(true);
            SetBtnActive(mStrengthBtn.gameObject, true);
            return;
        }

        SetBtnActive(mStrengthBtn.gameObject, itemData.IsCanStrength() == false);

        // The cap comes from the quality row for the current stage, keyed "templateID_stage". For
        // level 4 under a cap of 10 the label reads "4/10" with a "+1" hint.
        EquipQualityTemplate equipTemplate = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(itemData.templateID + "_" + itemData.netData.stage);
        strengthCount.text = itemData.netData.strength_level + "/" + equipTemplate.strengthen_up;
        if (itemData.netData.strength_level < equipTemplate.strengthen_up)
            strengthAdd.text = "+1";
        else
            strengthAdd.text = "";

        string itemCostStr = null;
        Dictionary<AttrType, int> attrAdds = new Dictionary<AttrType, int>();
        // At the cap the button gives way to the tip and the next-level row is skipped. That
        // leaves no gains and a null cost, so all material slots are hidden.
        bool isAlreadyMaxLevel = itemData.netData.strength_level >= equipTemplate.strengthen_up;
        mStrengthBtn.gameObject.SetActive(isAlreadyMaxLevel==false);
        mStrengthTip.gameObject.SetActive(isAlreadyMaxLevel);

        if (isAlreadyMaxLevel == false)
        {
            // Strengthen rows are keyed "templateID_stage_level"; level 4 at stage 2 of template
            // 1001 looks up "1001_2_5".
            EquipStrengthenTemplate equipStrengthenTemplate = TemplateManager.inst.GetTemplate<EquipStrengthenTemplate>(itemData.templateID + "_" + itemData.netData.stage + "_" + (itemData.netData.strength_level + 1));
            if (equipStrengthenTemplate != null)
            {
                attrAdds = ItemUtil.GetAttrs(equipStrengthenTemplate.strengthen_attr);
                itemCostStr = equipStrengthenTemplate.strengthen_cost;
            }
        }

        // Rows filled are capped by the shortest of the three label lists, and leftover rows are
        // hidden after the loop.
        int count = Mathf.Min(mNameAttrs.Count, Mathf.Min(mBaseAttrs.Count, mAddAttrs.Count));
        var attrs = itemData.GetAttrs();

        int index = 0;
        foreach (var type in attrs.Keys)
        {
            if (index >= count)
            {
                break;
            }
            mNameAttrs[index].gameObject.SetActive(true);
            mBaseAttrs[index].gameObject.SetActive(true);
            mAddAttrs[index].gameObject.SetActive(true);
            mNameAttrs[index].text = ItemConst.ATTR_NAMES_CN[(int)type];
            mBaseAttrs[index].text = attrs[type].ToString();

            // Only attributes that the next-level row raises show a gain; the rest get an empty
            // label.
            if (attrAdds.ContainsKey(type))
            {
                mAddAttrs[index].text = "+" + attrAdds[type];
            }
            else
                mAddAttrs[index].text = "";

            index++;
        }

        for (; index < count; index++)
        {
            mNameAttrs[index].gameObject.SetActive(false);
            mBaseAttrs[index].gameObject.SetActive(false);
            mAddAttrs[index].gameObject.SetActive(false);
        }

        // to show materials
        updateMaterials(itemCostStr, mMatIcons, mMatNums, mBagModel);
    }

    /// <summary>
    /// Fills material slots in the order of the parsed cost, then hides every slot not used, so a
    /// null or empty cost hides them all. Each entry takes the next slot, so the lists must hold at
    /// least as many slots as the cost has entries.
    /// </summary>
    public static void updateMaterials(string matConfig, List<UISprite> mMatIcons, List<UILabel> mMatNums, BagModel mBagModel)
    {
        int index = 0;

        if (!string.IsNullOrEmpty(matConfig))
        {
            // The parsed cost maps a material template ID to its required count.
            var mat = ItemUtil.GetMaterials(matConfig);
            foreach (var key in mat.Keys)
            {
                mMatIcons[index].gameObject.SetActive(true);
                NGUITools.AddMissingComponent<UIButtonScaleCustom>(mMatIcons[index].gameObject);
                int templateID = key;
                // Clicking an icon opens the obtain panel for that material. templateID is a local
                // set for each entry, so each handler keeps its own ID.
                UIEventListener.Get(mMatIcons[index].gameObject).onClick =
                delegate
                {
                    ItemObtainPanel.instance.ShowItem(templateID, 0, 0);
                };
                mMatNums[index].gameObject.SetActive(true);

                var itemTemplate = TemplateManager.inst.GetTemplate<ItemTemplate>(key);
                // Cloth materials show only the required count. Other materials show "have /
                // need", for example "3 / 5" in red or "5 / 5" in green.
                if (itemTemplate.category_id == ItemConst.ItemType.cloth && mBagModel != null)
                {
                    int bagHas = mBagModel.GetNumByTID(key);
                    mMatNums[index].text = mat[key].ToString();
                    if (bagHas >= mat[key])
                        mMatNums[index].color = GreenColor;
                    else
                        mMatNums[index].color = RedColor;
                }
                else
                {
                    int bagHas = mBagModel.GetNumByTID(key);
                    mMatNums[index].text = bagHas + " / " + mat[key];
                    if (bagHas >= mat[key])
                        mMatNums[index].color = GreenColor;
                    else
                        mMatNums[index].color = RedColor;
                }
                // Icons load from the Icon_Goods set by the template's icon name.
                if (itemTemplate != null)
                    IconUtils.LoadIcon(mMatIcons[index], "Icon_Goods", itemTemplate.icon);
                index++;
            }
        }

        for (; index < mMatNums.Count; index++)
        {
            mMatNums[index].gameObject.SetActive(false);
            mMatIcons[index].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// unActive true greys the button and removes its effect; false restores its colour and plays
    /// effect 11027.
    /// </summary>
    public void SetBtnActive(GameObject go, bool unActive)
    {
        GameUITools.SetGray(go, unActive);

        if (mBtnEffect != null)
        {
            if (unActive)
                mBtnEffect.DestroyEffect();
            else
                mBtnEffect.PlayEffect(11027, new Vector3(0, 0, 1.5f));
        }
    }

    private void Awake()
    {
        // Finds widgets by path under this container: four attribute rows and two material slots.
        mBtnEffect = Find<UIEffectDisplay>("btnEffect");
        mStrengthTip = Find("strengthTip");

        strengthCount = Find<UILabel>("strengthAttr/strengthCount/attrNum");
        strengthAdd = Find<UILabel>("strengthAttr/strengthCount/attrAdd");
        mBaseAttrs = new List<UILabel>();
        mAddAttrs = new List<UILabel>();
        mNameAttrs = new List<UILabel>();
        mMatIcons = new List<UISprite>();
        mMatNums = new List<UILabel>();
        visibleGOs = new List<GameObject>();
        visibleGOs.Add(Find("strengthAttr"));
        visibleGOs.Add(Find("cost"));


        for (int i = 1; i <= 4; i++)
        {
            mBaseAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrNum"));
            mAddAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrAdd"));
            mNameAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrType"));
        }

        for (int i = 1; i <= 2; i++)
        {
            mMatNums.Add(Find<UILabel>("cost/mat" + i + "/costNum"));
            mMatIcons.Add(Find<UISprite>("cost/mat" + i + "/costIcon"));
        }

        mStrengthBtn = Find<UIButton>("btnStrength");

        // The button starts greyed until ActItem decides otherwise.
        SetBtnActive(mStrengthBtn.gameObject, true);

        // Eligibility is re-checked on click with the overload that returns a reason, so a greyed
        // button still reports why it is refused. The request carries the item's item_id.
        UIEventListener.Get(mStrengthBtn.gameObject).onClick = delegate(GameObject go)
        {
            if (mItemData != null && mSmithyModel != null && mItemData.netData != null)
            {
                string result = "";
                if (mItemData.IsCanStrength(ref result))
                    mSmithyModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_REQUIRE_STRENGTH", new object[] { mItemData.netData.item_id }));
                else
                    GameUITools.ShowMsg(result, false);
            }
            else
            {
                GameUITools.ShowMsg("请先选择需要强化的装备", false);
            }
        };

    }
}
