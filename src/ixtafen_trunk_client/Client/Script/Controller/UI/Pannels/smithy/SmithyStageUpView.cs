/*
 * Shows the stage-up panel for one selected piece of equipment: its current stage against the cap,
 * the strengthening cap now and after the next stage, up to four attribute rows with their
 * next-stage gains, and the materials the next stage costs. ActItem redraws everything from an
 * ItemData. It reads the cap from EquipTemplate and reads EquipQualityTemplate rows keyed by
 * template ID and stage, then hands the cost string to SmithyStrengthView.updateMaterials.
 * InjectOtherModelsSelf must supply the models, and Awake must have found the widgets, before
 * ActItem runs. The button's click handler re-checks the item and raises a stage-up request on the
 * SmithyModel.
 */
using System.Collections.Generic;
using UnityEngine;
using pb;
using System;

public class SmithyStageUpView : UIContainer, ISmithyRightPanel
{
    // models
    private SmithyModel mSmithyModel;
    private BagModel mBagModel;

    // grid data
    private ItemData mItemData;

    private UILabel stageUpCount;
    private UILabel stageAdd;
    private UILabel strengthLimit;
    private UILabel strengthLimitAdd;
    private List<UILabel> mBaseAttrs;
    private List<UILabel> mAddAttrs;
    private List<UILabel> mNameAttrs;
    private List<UILabel> mMatNums;
    private List<UISprite> mMatIcons;
    private UIButton mStageUpBtn;

    List<GameObject> visibleGOs;
    private GameObject mStageUpTip;

    private UIEffectDisplay mBtnEffect;

    /// <summary>
    /// Expects the smithy model first and the bag model second. An entry of another type leaves the
    /// field null through the as cast, and the click handler then falls through to the selection
    /// prompt.
    /// </summary>
    public void InjectOtherModelsSelf(List<Interface.Base.IModel> modelsI)
    {
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
    }

    public void ActItem(ItemData itemData)
    {
        mItemData = itemData;

        // No item or no server data hides the stat and cost groups, hides the max-stage tip and
        // leaves the button visible but greyed.
        var isNull = itemData == null || itemData.netData == null;
        for (int i = 0; i < visibleGOs.Count; i++) visibleGOs[i].SetActive(!isNull);

        if (isNull)
        {
            mStageUpTip.gameObject.SetActive(false);
            mStageUpBtn.gameObject.SetActive(true);
            SetBtnActive(mStageUpBtn.gameObject, true);
            return;
        }

        // The second argument means grey out, so the button is greyed and its effect removed
        // whenever IsCanStageUp reports false.
        SetBtnActive(mStageUpBtn.gameObject, itemData.IsCanStageUp() == false);

        EquipTemplate equipTemplate = TemplateManager.inst.GetTemplate<EquipTemplate>(itemData.templateID);
        // Shows, for example, "2/5" for stage 2 of a cap of 5; the "+1" hint appears only below
        // the cap.
        stageUpCount.text = itemData.netData.stage + "/" + equipTemplate.max_quality;
        if (itemData.netData.stage < equipTemplate.max_quality)
            stageAdd.text = "+1";
        else
            stageAdd.text = "";

        strengthLimit.text = "";
        strengthLimitAdd.text = "";
        // Quality rows are keyed "templateID_stage", for example "1001_2". Both limit labels were
        // cleared just above, so a missing row leaves them blank.
        EquipQualityTemplate eqCurT = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(itemData.templateID + "_" + itemData.netData.stage);
        if (eqCurT != null)
        {
            strengthLimit.text = eqCurT.strengthen_up.ToString();
        }

        string itemCostStr = null;
        Dictionary<AttrType, int> attrAdds = new Dictionary<AttrType, int>();
        // At the cap the button is swapped for the tip and no next-stage row is read. attrAdds
        // then stays empty and itemCostStr stays null, which hides every material slot.
        bool isAlreadyMaxStage = itemData.netData.stage >= equipTemplate.max_quality;
        mStageUpBtn.gameObject.SetActive(isAlreadyMaxStage == false);
        mStageUpTip.gameObject.SetActive(isAlreadyMaxStage);

        if (isAlreadyMaxStage == false)
        {
            // The next stage's row ("1001_3" in the example) supplies the attribute gains, the
            // cost string and the new strengthening cap; a cap going from 20 to 30 shows "+10".
            EquipQualityTemplate equipQualityTemplate = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(itemData.templateID + "_" + (itemData.netData.stage + 1));
            if (equipQualityTemplate != null)
            {
                attrAdds = ItemUtil.GetAttrs(equipQualityTemplate.equip_attr);
                itemCostStr = equipQualityTemplate.cost;
                if (eqCurT!=null)
                    strengthLimitAdd.text = "+"+(equipQualityTemplate.strengthen_up - eqCurT.strengthen_up);
            }
        }

        var attrs = itemData.GetAttrs();

        // Only as many rows as all three label lists share can be filled, four with the lists
        // built in Awake. Further attributes are not shown, and unused rows are hidden after the
        // loop.
        int count = Mathf.Min(mNameAttrs.Count, Mathf.Min(mBaseAttrs.Count, mAddAttrs.Count));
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
            // The attribute type's integer value indexes the name table.
            mNameAttrs[index].text = ItemConst.ATTR_NAMES_CN[(int)type];
            mBaseAttrs[index].text = attrs[type].ToString();

            // Gains come only from the next-stage row; attributes it does not list get an empty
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
        SmithyStrengthView.updateMaterials(itemCostStr, mMatIcons, mMatNums, mBagModel);
    }
    /// <summary>
    /// unActive true greys the object and destroys the button effect; false restores its colour and
    /// plays effect 11027 at z offset 1.5.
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
        // Paths are relative to this container, and the layout needs four attr rows under
        // strengthAttr and two mat slots under cost.
        mBtnEffect = Find<UIEffectDisplay>("btnEffect");

        mStageUpTip = Find("stageUpTip");

        stageUpCount = Find<UILabel>("strengthAttr/stageUpCount/attrNum");
        stageAdd = Find<UILabel>("strengthAttr/stageUpCount/attrAdd");
        strengthLimit = Find<UILabel>("strengthAttr/strengthLimit/attrNum");
        strengthLimitAdd = Find<UILabel>("strengthAttr/strengthLimit/attrAdd");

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
        
        mStageUpBtn = Find<UIButton>("btnStageUp");
        // The click re-checks eligibility with the overload that returns a reason, so a greyed
        // button still explains why it is refused. On success the request carries only the item's
        // item_id.
        UIEventListener.Get(mStageUpBtn.gameObject).onClick = delegate(GameObject go)
        {
            if (mItemData != null && mSmithyModel != null && mItemData.netData != null)
            {
                string result = "";
                if (mItemData.IsCanStageUp(ref result))
                    mSmithyModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_REQUIRE_STAGEUP", new object[] { mItemData.netData.item_id }));
                else
                    GameUITools.ShowMsg(result,false);
            }
            else
            {
                GameUITools.ShowMsg("请先选择需要进阶的装备",false);
            }
        };

    }
}
