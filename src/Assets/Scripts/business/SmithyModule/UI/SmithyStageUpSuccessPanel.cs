/*
 * Shows the popup after an equipment stage-up, comparing the item before and after. Show stores
 * the event, and ToShow builds ItemData for the old and new item_info from it, then calls DoShow.
 * DoShow draws the title from the new item, then fills the old item's stage, strength limit and up
 * to four attribute rows with the gains from the next quality template, and plays three effects.
 * DoShow is also called from InjectOtherModels, and it does nothing until both models are
 * injected. Awake caches the labels by child path and must run before DoShow.
 */
using Interface.Base;
using System.Collections.Generic;
using UnityEngine;
using pb;

public class SmithyStageUpSuccessPanel : PopContainer
{
    SmithyModel mSmithyModel;
    BagModel mBagModel;
    ItemData itemData;
    ItemData newItemData;

    UILabel stageUpCount;
    UILabel stageAdd;

    UILabel strengthLimit;
    UILabel strengthLimitAdd;

    
    List<UILabel> mBaseAttrs;
    List<UILabel> mAddAttrs;
    List<UILabel> mNameAttrs;

    UIButton mStageUpBtn;

    UIEffectDisplay mStageUpEffect1, mStageUpEffect2, mStageUpEffect3;

    IEvent mShowEvent = null;
    Dictionary<string, UnityEngine.Object> obDic = new Dictionary<string, UnityEngine.Object>();
    ItemTitleDrawer mTitleDrawer;

    UnityEngine.GameObject mStrengthLimitGO;

    #region 界面显示

    protected override void ToShow()
    {
        // These cover and tween settings are assigned before base.ToShow runs, so they are in
        // place for that call.
        isShowCoverPanel = true;
        isClickCoverClose = true;
        coverAlpha = 0.5f;
        isShowTweenScale = true;

        base.ToShow();
        if (isShowing)
        {
            if (mShowEvent != null)
            {
                var args = mShowEvent.eventData as object[];
                // Fewer than two items closes the popup instead of drawing it.
                if (args.Length < 2)
                {
                    Show(false);
                    return;
                }
                itemData = new ItemData(args[0] as pb.item_info);
                newItemData = new ItemData(args[1] as pb.item_info);
            }
            DoShow();
        }
    }

    /// <summary>
    /// The event is stored before base.Show, because ToShow reads it during that call.
    /// </summary>
    public void Show(bool isShow = true, IEvent e = null)
    {
        mShowEvent = e;
        base.Show(isShow);
    }

    #endregion



    public override int[] OtherModelId
    {
        get
        {
            return new int[]
            {
                (int)ModelEnum.Smithy,
                (int)ModelEnum.Bag
            };
        }
    }

    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
        ListenEvent();
        DoShow();
    }

    public override void Dispose()
    {
        UnListenEvent();
        base.Dispose();
    }

    void UnListenEvent()
    {
    }

    public void ListenEvent()
    {
        UnListenEvent();
    }

    void Awake()
    {
        mTitleDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.title) as ItemTitleDrawer;
        mTitleDrawer.itemIconMask = 2;



        mStrengthLimitGO = Find("strengthAttr/strengthLimit");
        stageUpCount = Find<UILabel>("strengthAttr/stageUpCount/attrNum");
        stageAdd = Find<UILabel>("strengthAttr/stageUpCount/attrAdd");

        strengthLimit = Find<UILabel>("strengthAttr/strengthLimit/attrNum");
        strengthLimitAdd = Find<UILabel>("strengthAttr/strengthLimit/attrAdd");

        mBaseAttrs = new List<UILabel>();
        mAddAttrs = new List<UILabel>();
        mNameAttrs = new List<UILabel>();
        // Rows attr1 to attr4 each give a name, a base value and an addition label, kept at the
        // same index in the three lists.
        for (int i = 1; i <= 4; i++)
        {
            mBaseAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrNum"));
            mAddAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrAdd"));
            mNameAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrType"));
        }

        mStageUpEffect1 = Find<UIEffectDisplay>("stageUpEffect1");
        mStageUpEffect1.isToKeepLastFrame = true;
        mStageUpEffect2 = Find<UIEffectDisplay>("stageUpEffect2");
        mStageUpEffect3 = Find<UIEffectDisplay>("stageUpEffect3");
    }

    public void DoShow()
    {

        if (mSmithyModel == null || mBagModel == null)
            return;

        // The title is drawn from the new item even when the old item is missing; only the rest of
        // the panel is skipped.
        bool isEmp = itemData == null || itemData.netData == null;

        mTitleDrawer.Draw(gameObject, newItemData, ref obDic);

        if (isEmp)
        {
            return;
        }

        EquipTemplate et = TemplateManager.inst.GetTemplate<EquipTemplate>(itemData.templateID);
        stageUpCount.text = itemData.netData.stage.ToString();

        // "+1" appears only while the old stage is below the template's max_quality; at the
        // maximum the label is cleared.
        if (itemData.netData.stage < et.max_quality)
            stageAdd.text = "+1";
        else
            stageAdd.text = "";

        // Quality templates are keyed by template id and stage, such as "<templateID>_3" for stage
        // 3.
        EquipQualityTemplate qt = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(itemData.templateID + "_" + itemData.netData.stage);
        if (qt != null)
        {
            strengthLimit.text = qt.strengthen_up.ToString();
        }


        string cost = null;
        Dictionary<AttrType, int> adds = new Dictionary<AttrType, int>();
        if (itemData.netData.stage < et.max_quality)
        {
            // The next stage's template supplies the attribute gains and the cost. The limit gain
            // is the difference between the two strengthen_up values, so 40 and 60 give "+20".
            EquipQualityTemplate tqt = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(itemData.templateID + "_" + (itemData.netData.stage + 1));
            if (tqt != null)
            {
                adds = ItemUtil.GetAttrs(tqt.equip_attr);
                cost = tqt.cost;
                if(qt!=null)
                    strengthLimitAdd.text = "+" + (tqt.strengthen_up - qt.strengthen_up);
            }
        }

        Dictionary<AttrType, int> infos = itemData.GetAttrs();
        // The row count is capped by the shortest of the three label lists, which is four rows.
        int shouldShow = Mathf.Min(mNameAttrs.Count, Mathf.Min(mBaseAttrs.Count, mAddAttrs.Count));

        int show = 0;
        // Rows are filled in the dictionary's order, and any attributes beyond the cap are left
        // out.
        foreach (var over in infos.Keys)
        {
            if (show >= shouldShow)
            {
                break;
            }
            else
            {
                mNameAttrs[show].gameObject.SetActive(true);
                mBaseAttrs[show].gameObject.SetActive(true);
                mAddAttrs[show].gameObject.SetActive(true);

                mNameAttrs[show].text = ItemConst.ATTR_NAMES_CN[(int)over];
                mBaseAttrs[show].text = infos[over].ToString();

                if (adds.ContainsKey(over))
                {
                    mAddAttrs[show].text = "+" + adds[over];
                }
                else
                    mAddAttrs[show].text = "";
            }
            show++;


        }
        if (mStrengthLimitGO != null)
        {
            // The strength limit row moves up 25 units for each unused row: 4 rows give y = -106,
            // and 2 rows give -106 + 2 × 25 = -56.
            mStrengthLimitGO.transform.localPosition = new Vector3(-57, -106 + (4 - show) * 25, 0);
        }
        // Rows left over from a previous show are hidden.
        for (; show < shouldShow; show++)
        {
            mNameAttrs[show].gameObject.SetActive(false);
            mBaseAttrs[show].gameObject.SetActive(false);
            mAddAttrs[show].gameObject.SetActive(false);
        }

        if (mStageUpEffect1 != null)
        {
            mStageUpEffect1.PlayEffect(11023, new Vector3(0, 0, 3));
        }

        if (mStageUpEffect2 != null)
        {
            mStageUpEffect2.PlayEffect(11029, new Vector3(0, 0, 3));
        }

        if (mStageUpEffect3 != null)
        {
            mStageUpEffect3.PlayEffect(11030, new Vector3(0, 0, 3));
        }
    }

    #region 消息处理

    /// <summary>
    /// Opens the popup using the given event's data.
    /// </summary>
    void ShowData(IEvent e)
    {
        Show(true, e);
    }

    #endregion

    void Update()
    {

    }
}
