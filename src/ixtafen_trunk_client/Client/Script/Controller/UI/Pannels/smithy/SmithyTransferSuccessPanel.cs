/*
 * Pops up a comparison of one piece of equipment before and after an upgrade, showing stage,
 * strength level and strengthening cap with their increases. It also shows up to four attribute
 * rows with gains, a title drawn from the new item, and three effects. Show stores an event whose
 * data holds the old and new item_info, and ToShow unpacks them into two ItemData and calls
 * DoShow. InjectOtherModels supplies the smithy and bag models and also calls DoShow, which draws
 * nothing until both models and both items are present.
 */
using System.Collections.Generic;
using UnityEngine;
using pb;
using System;

public class SmithyTransferSuccessPanel : PopContainer
{
    /// <summary>
    /// Holds the event passed to Show for ToShow to read; it stays set until the next Show call.
    /// </summary>
    private Interface.Base.IEvent mShowEvent = null;
    // modles
    private SmithyModel mSmithyModel;
    private BagModel mBagModel;

    private ItemData itemData;
    private ItemData newItemData;

    private UILabel stageUpCount;
    private UILabel stageAdd;
    private UILabel strengthLimit;
    private UILabel strengthLimitAdd;
    private UILabel strengthCount;
    private UILabel strengthAdd;
    private List<UILabel> mBaseAttrs;
    private List<UILabel> mAddAttrs;
    private List<UILabel> mNameAttrs;

    private UIButton mStageUpBtn;

    private UIEffectDisplay mStageUpEffect1;
    private UIEffectDisplay mStageUpEffect2;
    private UIEffectDisplay mStageUpEffect3;

    private ItemTitleDrawer mTitleDrawer;
    /// <summary>
    /// Cache handed by reference to the title drawer on every draw.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> obDic = new Dictionary<string, UnityEngine.Object>();
   
    protected override void ToShow()
    {
        // Cover, click-to-close, a half-opaque cover and the scale tween are all set before
        // base.ToShow is called.
        isShowCoverPanel = true;
        isClickCoverClose = true;
        coverAlpha = 0.5f;
        isShowTweenScale = true;

        base.ToShow();

        if (isShowing)
        {
            // When no event was given, the previous pair of items is kept and DoShow redraws them.
            if (mShowEvent != null)
            {
                // eventData must be an object[] of at least two item_info, with index 0 before and
                // index 1 after; a shorter array closes the panel instead.
                object[] e = (mShowEvent.eventData as object[]);
                if (e.Length < 2)
                {
                    Show(false,null);
                    return;
                }

                itemData = new ItemData(e[0] as pb.item_info);
                newItemData = new ItemData(e[1] as pb.item_info);
            }

            DoShow();
        }
    }

    /// <summary>
    /// 显示装备优化界面
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="e">数组，第一个参数为装备优化前的装备，第二个为装备优化后的装备</param>
    public void Show(bool isShow = true,Interface.Base.IEvent e=null)
    {
        // Stored before base.Show, ready for ToShow to read.
        mShowEvent = e;
        base.Show(isShow);
    }

    /// <summary>
    /// 装备升级面板附带的数据模型数组
    /// </summary>
    public override int[] OtherModelId
    {
        get
        {
            // Model IDs for this panel. InjectOtherModels reads index 0 as SmithyModel and index 1
            // as BagModel.
            return new int[] { 19, 18 };
        }
    }

    /// <summary>
    /// 装备升级面板数据构造,ListenEvent为注入数据模型后开始监听的事件
    /// </summary>
    /// <param name="modelsI"></param>
    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        // A wrong type at either index leaves a null through the as cast, and DoShow then returns
        // without drawing.
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
        
        ListenEvent();
        //首次数据显示
        DoShow();
    }


    /// <summary>
    /// 装备升级面板注销时注销数据模型监听函数
    /// </summary>
    public override void Dispose()
    {
        UnListenEvent();
        base.Dispose();
    }
  
    /// <summary>
    /// 停止监听数据模型
    /// </summary>
    private void UnListenEvent()
    {

    }


    /// <summary>
    /// 监听数据模型的各种事件
    /// </summary>
    public void ListenEvent()
    {
        UnListenEvent(); 
    }


    /// <summary>
    /// 初始化空间对象
    /// </summary>
    private void Awake()
    {
        mTitleDrawer = ItemDrawerFactory.GetDrawer(ItemDrawerFactory.ItemDrawerType.title) as ItemTitleDrawer;
        // The title drawer is set to the stage icon mask.
        mTitleDrawer.itemIconMask = (int)ItemIcon.ShowCompMaskType.stage;

        stageUpCount = Find<UILabel>("strengthAttr/stageUpCount/attrNum");
        stageAdd = Find<UILabel>("strengthAttr/stageUpCount/attrAdd");
        strengthLimit = Find<UILabel>("strengthAttr/strengthLimit/attrNum");
        strengthLimitAdd = Find<UILabel>("strengthAttr/strengthLimit/attrAdd");
        strengthCount = Find<UILabel>("strengthAttr/strengthCount/attrNum");
        strengthAdd = Find<UILabel>("strengthAttr/strengthCount/attrAdd");
        mBaseAttrs = new List<UILabel>();
        mAddAttrs = new List<UILabel>();
        mNameAttrs = new List<UILabel>();

        for (int i = 1; i <= 4; i++)
        {
            mBaseAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrNum"));
            mAddAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrAdd"));
            mNameAttrs.Add(Find<UILabel>("strengthAttr/attr" + i + "/attrType"));
        }

        //特效显示
        mStageUpEffect1 = Find<UIEffectDisplay>("stageUpEffect1");
        // The first effect keeps its last frame after playing.
        mStageUpEffect1.isToKeepLastFrame = true;

        mStageUpEffect2 = Find<UIEffectDisplay>("stageUpEffect2");

        mStageUpEffect3 = Find<UIEffectDisplay>("stageUpEffect3");
    }

    /// <summary>
    /// 对场景界面的显示
    /// </summary>
    public void DoShow()
    {
        // Draws nothing until both models are injected; InjectOtherModels calls DoShow again once
        // they are.
        if (mSmithyModel == null||mBagModel==null)
            return;

        bool isNull = itemData == null || itemData.netData == null|| newItemData==null||newItemData.netData==null;
        // The title is drawn from the new item before the null check, so it is drawn even when the
        // pair is incomplete.
        mTitleDrawer.Draw(gameObject, newItemData, ref obDic);

        if (isNull)
            return;

        EquipTemplate equipTemplate = TemplateManager.inst.GetTemplate<EquipTemplate>(itemData.templateID);
        stageUpCount.text = itemData.netData.stage.ToString();
        // Old values are shown with their increase, so stage 2 to 3 shows "2" and "+1". No change
        // or a drop leaves the hint empty.
        int stageUpOffset = newItemData.netData.stage - itemData.netData.stage;
        if (stageUpOffset > 0)
            stageAdd.text = "+"+stageUpOffset;
        else
            stageAdd.text = "";

        strengthCount.text = itemData.netData.strength_level.ToString();
        int strengthOffset = newItemData.netData.strength_level - itemData.netData.strength_level;
        if (strengthOffset > 0)
            strengthAdd.text = "+"+strengthOffset;
        else
            strengthAdd.text = "";

        // The strengthening cap compares the quality rows ("templateID_stage") of the old and new
        // item; a cap of 20 rising to 30 shows "20" and "+10".
        EquipQualityTemplate equipQualityTemplate = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(itemData.templateID + "_" + itemData.netData.stage);
        if (equipQualityTemplate != null)
        {
            strengthLimit.text = equipQualityTemplate.strengthen_up.ToString();
            EquipQualityTemplate newEquipQualityTemplate = TemplateManager.inst.GetTemplate<EquipQualityTemplate>(newItemData.templateID + "_" + newItemData.netData.stage);
            if (newEquipQualityTemplate != null && newEquipQualityTemplate.strengthen_up > equipQualityTemplate.strengthen_up)
                strengthLimitAdd.text = "+"+(newEquipQualityTemplate.strengthen_up - equipQualityTemplate.strengthen_up);
            else
                strengthLimitAdd.text = "";
        }

        var attrs = itemData.GetAttrs();
        var attrs2 = newItemData.GetAttrs();

        // Rows follow the old item's attributes, capped by the shortest label list, so attributes
        // that only the new item has are not listed.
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
            mNameAttrs[index].text = ItemConst.ATTR_NAMES_CN[(int)type];
            mBaseAttrs[index].text = attrs[type].ToString();
            // Only a strict rise shows a gain; for example, 100 rising to 130 gives "+30".
            if (attrs2.ContainsKey(type)&&attrs2[type]>attrs[type])
            {
                mAddAttrs[index].text = "+" + (attrs2[type]-attrs[type]);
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

        //播放特效
        if (mStageUpEffect1 != null)
        {
            // The three effects play at z offset 3 on each full draw.
            mStageUpEffect1.PlayEffect(11025, new Vector3(0, 0, 3));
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
    

    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="e">界面所需数据</param>
    private void ShowData(Interface.Base.IEvent e)
    {
        // Opens the panel with e through Show, so ToShow reads it as the item pair.
        Show(true, e);
    }
}
