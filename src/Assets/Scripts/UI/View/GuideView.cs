/*
 * Runs the tutorial overlay. It reads the current step id from a GuideModel, looks up that step's
 * GuideSystemTemplate, resolves the step's target object under "UI Root" through a path built from
 * the template, and places a pointer, dialog, cover mask and effects over that target. Model
 * injection calls InitComponentModel, which runs SetGuideInfo to configure the step.
 * UpdateGuidePos reveals the content only once the target has kept the same position for five
 * consecutive calls. SetFinishGuideWay picks how the step completes (click detection, a timer, or
 * model events for moving and zooming), and CurrentGuideStepComplete restores the target's panel
 * depth and layer and releases effects and timers. m_guideData, m_guidePosStable, isShowCoverPanel
 * and the timer handles are state shared across these paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interface.Base;
using UI;
using GUI = UI.GUI;
using UnityEngine;

public class GuideView : PopContainer
{
    public void Awake()
	{
	    // Awake requires an object at the absolute path "UI Root/guideUiCamera". Without it, the
	    // GetComponent call runs on null.
	    m_guideCamera = GameObject.Find("UI Root/guideUiCamera").GetComponent<Camera>();

		// Reparents the view under the foreground layer root and zeroes its local position, so
		// later local offsets are measured from that root.
		gameObject.transform.parent = GameUITools.foreground.gameObject.transform;
		gameObject.transform.localPosition = Vector3.zero;
	            
		m_descRoot = Find<Transform>("desc_root");
		m_spriteTip = Find<UISprite>("spriteTip");
	    // Only the tip sprite's own drawing is switched off. Its GameObject stays active, so the
	    // finger model that PreLoadFingerModel parents under it can still render. The hand as a
	    // whole is shown or hidden elsewhere through gameObject.SetActive.
	    m_spriteTip.enabled = false;
	    m_spriteTip.gameObject.SetActive(true);



	    m_descBg = Find<UISprite>("desc_root/desc_bg");
        m_descTipe = Find<UILabel>("desc_root/desc_tip");

	    // Every target path from GetTargetFullPath is resolved relative to this root in
	    // FindGuideTarget.
	    m_guideRootTarget = GameObject.Find("UI Root");

	    //comonents
        m_clickController = NGUITools.AddMissingComponent<GuideClickController>(gameObject);
        // AddMissingComponent returns an existing component of that type when one is already on
        // the object, so these controllers are not duplicated.
        m_targetEnabelCheck = NGUITools.AddMissingComponent<GuideTargetEnabelCheck>(gameObject);

        // UpdateGuidePos compares the target's position against this value to decide whether the
        // target has stopped moving.
        m_preGuidePos.x = 0;
        m_preGuidePos.y = 0;
        m_targetEnabelCheck.guideView = this;

	    m_fingerTween = Find<TweenPosition>("handWidget");
	    m_fingerTween.gameObject.SetActive(true);
	    //Battle Assist Parabola
	    var assistGO = new GameObject("Battle Assist Parabola");
        // The parabola helper lives on its own GameObject under this view at scale 4.
        // DrawAssistPara repositions and reconfigures it for each use.
        guideAssistBpbu = NGUITools.AddMissingComponent<BattleGuideAssistParabolaUnit>(assistGO);
        guideAssistBpbu.transform.parent = gameObject.transform;
        guideAssistBpbu.transform.position = Vector3.zero;
	    guideAssistBpbu.transform.localScale = new Vector3(4f,4f,4f);

	    GameObject showScenePanel = Find("GuideShowScenePanel");
	    // This panel starts hidden. LoadGuideItem later fills it with step data and shows it.
	    showScenePanel.SetActive(false);

	    // Used as the template that AddNewChild clones for the button effect and the finger
	    // effect.
	    m_UIEffectGo = Find("UIEffectTexute");

	    // The finger model arrives through a callback. If m_guideData is still null when the
	    // callback runs, the model's scale is 0 and it stays invisible until LoadFingerModelObj
	    // assigns a real scale.
	    PreLoadFingerModel();
	}

    /// <summary>
    /// Reads the current step's explore field as a list: entries 0 and 1 become xVecs and yVecs,
    /// and an optional entry 2 becomes endTime, which otherwise defaults to 1.5. For example,
    /// explore parsed to ["3","5"] gives x 3, y 5, endTime 1.5. Any non-empty list must have at
    /// least two entries.
    /// </summary>
    public void DrawAssistPara(GuideModel model,Vector3 v3)
    {
        var sysTem = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(model.GetGuideId());
        var vects = TemplateUtil.ParseFieldToArray(sysTem.explore, "");
        // With no values, the parabola unit keeps whatever state it already had.
        if (vects == null || vects.Length <= 0)
            return;
        var x = float.Parse(vects[0]);
        var y = float.Parse(vects[1]);
        // Resetting and deactivating before moving keeps the previous arc's state from carrying
        // into this one.
        guideAssistBpbu.Reset();
        guideAssistBpbu.gameObject.SetActive(false);
        guideAssistBpbu.transform.position = v3;
        guideAssistBpbu.xVecs = x;
        guideAssistBpbu.yVecs = y;

	    if (vects.Length > 2)
	    {
	        var endTime = float.Parse(vects[2]);
	        guideAssistBpbu.endTime = endTime;
	    }
	    else
	    {
	        guideAssistBpbu.endTime = 1.5f;
	    }
        guideAssistBpbu.enabled = true;

        LayerHelper.SetLayer(guideAssistBpbu.gameObject, 9);
    }

    public void DrawRealPara()
    {
        
    }

    public void StopDrawPara()
    {
        // Called from CurrentGuideStepComplete so no arc outlives its step.
        guideAssistBpbu.gameObject.SetActive(false);
    }

    protected override enumHideType hideType
    {
        get { return enumHideType.alwaysShow; }
    }

    /// <summary>
    /// Counts down the delay that PanelShow arms. For example, PanelShow sets 2, the first call
    /// drops it to 1 and the second to 0. On that second call, if IsCurGuideBest says the current
    /// step is no longer actionable, another step in the group is selected. At 0 the method does
    /// nothing.
    /// </summary>
    public void PanelShowDelayFrameSub()
    {
        if (m_panelShowDelayFrame > 0)
        {
            --m_panelShowDelayFrame;
            if (m_panelShowDelayFrame <= 0 && !IsCurGuideBest())
            {
                // 延迟检测引导步骤是否适合
                ChangeGuideGroupItem();
            }
        }
    }

    /// <summary>
    /// Without an injected model nothing happens. Otherwise the click controller is notified first,
    /// then a two-call delay is armed before PanelShowDelayFrameSub re-checks the step.
    /// </summary>
    public void PanelShow(string panelName, GameObject panelRoot)
    {
        if (null == m_model)
        {
            return;
        }
        
        if (null != m_clickController)
        {
            m_clickController.GuideClickHandle(true);    // 引导信息可能指向某具体UI控件, UI被打开后将guideIndex递增
        }
        m_panelShowDelayFrame = 2;
    }

	/// <summary>
	/// Gives the panel name used for guide-layer lookups and click detection. When the template has
	/// no target_name, the name is empty unless panel_parent_name is "BagView". Otherwise it is
	/// panel_name.
	/// </summary>
	private string GetPanelName(GuideSystemTemplate template)
    {
        string panelName = "";

        if (template.target_name.Length == 0)
        {
			if( template.panel_parent_name == "BagView" )
			{
				panelName = "BagView";
			}
        }
        else
        {
            panelName = template.panel_name;
        }

        return panelName;
    }

    /// <summary>
    /// Builds "parent/panel" when there is no target_name, otherwise "parent/panel/target". When
    /// target_name_tail is "1" and a battle model is injected, the fight object id is appended to
    /// that. For example, parent "A", panel "B", target "btn", tail "1" and id 7 give "A/B/btn7".
    /// The guideTarget argument does not change the result.
    /// </summary>
    private string GetTargetFullPath(GuideSystemTemplate template, bool guideTarget = false)
    {
        string path = "";

        if (template.target_name.Length == 0)
        {
            path = template.panel_parent_name + "/" + template.panel_name;
        }
        else
        {
            path = template.panel_parent_name + "/" + template.panel_name + "/" + template.target_name;
            if (template.target_name_tail == "1" && m_battleModel!=null)
            {
                path += m_battleModel.GetMyFightObjId();
            }
        }

        return path;
    }

    private Transform FindGuideTarget(GuideSystemTemplate template, bool guideTarget = false)
    {
        Transform trans = null;
        // Transform.Find returns null when nothing exists at the path, so callers must handle a
        // null target.
        string path = GetTargetFullPath(template, guideTarget);
        if (path.Length > 0)
            trans = m_guideRootTarget.transform.Find(path);

        return trans;
    }

    /// <summary>
    /// True only when a current step exists, that step is not complete, and either it has no
    /// prerequisite (prev_id 0) or its prerequisite is complete. For example, prev_id 12 with step
    /// 12 incomplete gives false.
    /// </summary>
    public bool IsCurGuideBest()
    {
        int guideId = m_model.GetGuideId();
        if (-1 != guideId)
        {
            GuideSystemTemplate template = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
            if (!m_model.IsGuideStepComplete(template.guide_id) && (template.prev_id == 0 || m_model.IsGuideStepComplete(template.prev_id)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies IsGuidePanelValid to the current step's panel. With no current step (id -1) the
    /// result is false.
    /// </summary>
    public bool IsCurGuidePanelValid()
    {
        bool isValid = false;

        int guideId = m_model.GetGuideId();
        if (-1 != guideId)
        {
            GuideSystemTemplate template = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
            if (IsGuidePanelValid(GetPanelName(template), guideId))
            {
                isValid = true;
            }
        }

        return isValid;
    }

    private bool IsConflictPanelShow(int guideId)
    {
        bool isConflict = false;

        return isConflict;
    }

    /// <summary>
    /// A panel is blocked when any other showing PopContainer under the ui, message, background,
    /// fightground or foreground roots has a strictly higher guide layer. For example, with the
    /// panel at layer 2, a showing popup at layer 3 makes it invalid, while one at layer 2 does
    /// not. Each later root is scanned only while the result is still valid.
    /// </summary>
    private bool IsGuidePanelValid(string panelName, int guideId)
    {
        bool isValid = true;

        int guideLayer = m_model.GetPanelGuideLayer(panelName);
        // A negative layer for the panel means it takes part in no layering, so it is always
        // valid.
        if (guideLayer < 0)
        {
            return true;
        }

        int i = 0;
        GameObject uiGo;
        PopContainer pop;
        int layerNum;
        // UI
        for (i = 0; i < GameUITools.ui.gameObject.transform.childCount; ++i)
        {
            uiGo = GameUITools.ui.gameObject.transform.GetChild(i).gameObject;

            pop = uiGo.GetComponent<PopContainer>();
            // Children without a PopContainer, hidden containers, and the panel itself (matched by
            // GameObject name) are ignored.
            if (null != pop && pop.isShowing && uiGo.name!=panelName)
            {
                layerNum = m_model.GetPanelGuideLayer(uiGo.name);
                if (layerNum > guideLayer)
                {
                    isValid = false;
                    break;
                }
            }
        }

        // Message
        if (isValid)
        {
            for (i = 0; i < GameUITools.message.gameObject.transform.childCount; ++i)
            {
                uiGo = GameUITools.message.gameObject.transform.GetChild(i).gameObject;

                pop = uiGo.GetComponent<PopContainer>();
                if (null != pop && pop.isShowing && uiGo.name != panelName)
                {
                    layerNum = m_model.GetPanelGuideLayer(uiGo.name);
                    if (layerNum > guideLayer)
                    {
                        isValid = false;
                        break;
                    }
                }
            }
        }

        // background
        if (isValid)
        {
            for (i = 0; i < GameUITools.background.gameObject.transform.childCount; ++i)
            {
                uiGo = GameUITools.background.gameObject.transform.GetChild(i).gameObject;

                pop = uiGo.GetComponent<PopContainer>();
                if (null != pop && pop.isShowing && uiGo.name != panelName)
                {
                    layerNum = m_model.GetPanelGuideLayer(uiGo.name);
                    if (layerNum > guideLayer)
                    {
                        isValid = false;
                        break;
                    }
                }
            }
        }

        // fightground
        if (isValid)
        {
            for (i = 0; i < GameUITools.fightground.gameObject.transform.childCount; ++i)
            {
                uiGo = GameUITools.fightground.gameObject.transform.GetChild(i).gameObject;

                pop = uiGo.GetComponent<PopContainer>();
                if (null != pop && pop.isShowing && uiGo.name != panelName)
                {
                    layerNum = m_model.GetPanelGuideLayer(uiGo.name);
                    if (layerNum > guideLayer)
                    {
                        isValid = false;
                        break;
                    }
                }
            }
        }


        // foreground
		if( isValid )
		{
	        for (i = 0; i < GameUITools.foreground.gameObject.transform.childCount; ++i)
	        {
	            uiGo = GameUITools.foreground.gameObject.transform.GetChild(i).gameObject;

	            pop = uiGo.GetComponent<PopContainer>();
	            if (null != pop && pop.isShowing && uiGo.name != panelName)
	            {
	                layerNum = m_model.GetPanelGuideLayer(uiGo.name);
	                if (layerNum > guideLayer)
	                {
	                    isValid = false;
	                    break;
	                }
	            }
	        }
		}
        

        return isValid;
    }

    public void ChatStateChange()
    {
        int guideId = m_model.GetGuideId();
        if (-1 == guideId)
        {
            return;
        }
    }

    /// <summary>
    /// 更新单个引导组中引导项
    /// </summary>
    public void ChangeGuideGroupItem()
    {
        // Walks the group's steps in list order. A step is a candidate when its target exists, is
        // active in the hierarchy and its panel passes IsGuidePanelValid. The last candidate seen
        // is kept. The walk stops at the first incomplete candidate, or at an incomplete
        // non-candidate once some candidate was already found. For example, with [A complete and
        // valid, B incomplete and invalid, C incomplete and valid], the walk keeps A, stops at B,
        // and selects A.
        bool isGuidePanelValid = false;
        int currentGuideId = m_model.GetGuideId();

        if (-1 == currentGuideId)
        {
            // 当前不存在教学
            return;
        }
        GuideSystemTemplate currentTemplate = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(currentGuideId);
        // Reused from here on to mean "candidate found in this pass". The old step's template has
        // already been fetched, so its group is known.
        currentGuideId = -1;

        // The group list comes back in the order the condition manager holds. That order decides
        // which step wins.
        List<GuideSystemTemplate> group = Singleton<GuideConditionManager>.inst.GetGuideGroupList(currentTemplate.group);

        foreach (GuideSystemTemplate template in group)
        {
            Transform targetTransform = FindGuideTarget(template);
            if (null != targetTransform && targetTransform.gameObject.activeInHierarchy
                && IsGuidePanelValid(GetPanelName(template), template.guide_id))
            {
                currentGuideId = template.guide_id;
                isGuidePanelValid = true;
                if (!m_model.IsGuideStepComplete(template.guide_id))
                {
                    break;
                }
            }
            else
            {
                if (!m_model.IsGuideStepComplete(template.guide_id) && -1 != currentGuideId)
                {
                    break;
                }
            }
        }

        // Both values are set in the same branch, so a selection exists exactly when a candidate
        // was found. Otherwise the overlay is hidden.
        if (isGuidePanelValid && currentGuideId != -1)
        {
            m_model.SetGuideId(currentGuideId);

            // 新引导显示
            SetSoftVisible(true);
        }
        else
        {
            SetSoftVisible(false);
        }
    }

    /// <summary>
    /// Clears stability so the new step's content stays hidden until its target holds still through
    /// UpdateGuidePos. It then rewires the controllers and reconfigures the step through
    /// InitComponentModel and SetGuideInfo.
    /// </summary>
    public void GuideIdChange()
    {
        int guideId = m_model.GetGuideId();
        if (guideId == -1)
        {
            return;
        }

        m_guidePosStable = false;
        m_model.GuideStable = false;
        m_guidePosStableCount = 0;

        InitComponentModel();
    }

    /// <summary>
    /// Undoes what UpdateGuidePos did to a masked target. If the target carries a UIPanel and sits
    /// on layer 9, the saved depth is restored, or the panel that was added is destroyed when no
    /// depth was saved. The target then goes back to layer 8. It does nothing when there is no
    /// current step or the step has no mask.
    /// </summary>
    private void resetTargetMask()
    {
        int guideId = m_model.GetGuideId();
        if (guideId == -1)
        {
            return;
        }

        GuideSystemTemplate guideData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
        if (guideData.show_mask == 1 || guideData.effect_mask == 1)
        {
            Transform target = FindGuideTarget(guideData, true);
            if (null != target)
            {
                UIPanel panel = target.gameObject.GetComponent<UIPanel>();
                if (null != panel && target.gameObject.layer == 9)
                {
                    // 重置之前再设置一次depth
                    if (guideTargetPanelInitDepth != INVALID_PANLE_DEPTH)
                    {
                        panel.depth = guideTargetPanelInitDepth;
                        // Clearing the saved depth keeps a stale value from being applied to a
                        // later step's target.
                        guideTargetPanelInitDepth = INVALID_PANLE_DEPTH;
                    }
                    else
                    {
                        GameObject.Destroy(panel);
                    }

                    LayerHelper.SetLayer(target.gameObject, 8);
                }     
            }
        }
    }

    public void CurrentGuideStepComplete()
    {
        // resetTargetMask and DestroyEffect look up the template for the model's current guide id,
        // so they depend on that id while they run. Clearing isShowCoverPanel before
        // ShowCoverPanel, and hiding content last, tears the step down in this order.
        m_model.GuideRoundBeginLimit = false;
        resetTargetMask();
        isShowCoverPanel = false;
        ShowCoverPanel();
        DestroyEffect();
        DestroyComponent();
        SetContentVisible(false);
        StopDrawPara();
    }
    /// <summary>
    /// True only when the last UpdateGuidePos call reached stability and a current step still
    /// exists. Without a model, the stability flag alone decides.
    /// </summary>
    public bool IsGuideStable()
    {
        var inStable = m_guidePosStable;
        if (m_model != null && m_guidePosStable)
        {
            var id = m_model.GetGuideId();
            if (id == -1)
            {
               inStable = false;
            }
        }
        return inStable;
    }

    /// <summary>
    /// The finger offset is added to the tip's current local position. UpdateGuidePos first snaps
    /// the tip onto the target, so the net effect is a single offset from the target. For example,
    /// with the tip at (100,50) and an offset of ["10","-20"], the tip ends at (110,30). The dialog
    /// offset replaces the dialog root's position outright. Each list needs at least two entries
    /// when it is non-empty.
    /// </summary>
    private void SetReletivePos()
    {
        int guideId = m_model.GetGuideId();
        GuideSystemTemplate guideData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
        Vector3 offSet = Vector3.zero;
        if (guideData.finger_offset_1dList.Count > 0)
        {         
            m_spriteTip.transform.localPosition = new Vector3(float.Parse(guideData.finger_offset_1dList[0]), float.Parse(guideData.finger_offset_1dList[1]), 0) + m_spriteTip.transform.localPosition;
        }

        if (guideData.dialog_offset_1dList.Count > 0)
        {
            m_descRoot.transform.localPosition = new Vector3(float.Parse(guideData.dialog_offset_1dList[0]), float.Parse(guideData.dialog_offset_1dList[1]), 0);
        }
    }

    /// <summary>
    /// Passing isContentSet true stops SetSoftVisible from calling UpdateGuidePos, which itself
    /// calls this method. Without it the two methods would re-enter each other.
    /// </summary>
    private void SetContentVisible(bool visible)
    {
        SetSoftVisible(visible, true);
    }

    /// <summary>
    /// Tracks the current step's target and decides what is shown. It does nothing without a model
    /// or a current step, and it hides content whenever the target is missing or inactive.
    /// </summary>
    public void UpdateGuidePos()
    {
        if (null == m_model)
        {
            return;
        }

        int guideId = m_model.GetGuideId();
        if ( guideId == -1)
        {
            return;
        }

        GuideSystemTemplate template = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
        Transform targetTransform = FindGuideTarget(template);
        if (null != targetTransform && targetTransform.gameObject.activeInHierarchy)
        {
            if (template.finger_offset_1dList.Count > 0)
                m_spriteTip.transform.position = targetTransform.position;

            // The tolerance is float.Epsilon, so in practice only an exactly unchanged x and y
            // counts. The count rises by one per unchanged call and drops to 0 on any movement.
            // With five needed, stability first holds on the sixth call after the target reached
            // its resting spot.
            if (Mathf.Abs(m_preGuidePos.x - targetTransform.position.x) <= float.Epsilon 
                && Mathf.Abs(m_preGuidePos.y - targetTransform.position.y) <= float.Epsilon )
            {
                ++m_guidePosStableCount;
            }
            else
            {
                m_guidePosStableCount = 0;
            }

            if (m_guidePosStableCount >= 5)
            {
                m_guidePosStable = true;
                m_model.GuideStable = true;
            }
            else
            {
                m_guidePosStable = false;
                m_model.GuideStable = false;
            }

            m_preGuidePos.x = targetTransform.position.x;
            m_preGuidePos.y = targetTransform.position.y;

            if (m_guidePosStable)
            {
                // The cover is used for show_mask, effect_mask, or AutoPlay steps. Its alpha is
                // 0.7 for effect_mask steps and 0.1 otherwise.
                isShowCoverPanel = template.show_mask == 1 || template.guide_type == "AutoPlay" || template.effect_mask == 1 ; 
                if (template.effect_mask == 1)
                {
                    coverAlpha = 0.7f;
                }
                else
                   coverAlpha = 0.1f;
                ShowCoverPanel();

                isClickCoverClose = isShowCoverPanel;
                // For masked steps other than AutoPlay, the target is lifted above the cover. The
                // cover goes to layer 9, the target's panel gets the cover's depth plus 1, and
                // this view's panel gets the cover's depth plus 2, so the hand and dialog draw
                // above the target.
                if (isShowCoverPanel && template.guide_type != "AutoPlay")
                {
                    // 遮罩的挡板panel
                    LayerHelper.SetLayer(coverPanel.gameObject, 9);

                    // 高亮同场景其他item
                    Transform target = FindGuideTarget(template, true);
                    // This resolves the same path as targetTransform, which was already found
                    // non-null. The original depth is saved only when the target was on layer 8
                    // with its own panel. Otherwise the sentinel tells resetTargetMask to destroy
                    // the panel instead.
                    UIPanel panel = target.gameObject.GetComponent<UIPanel>();
                    if (target.gameObject.layer == 8 && null != panel)
                    {
                        guideTargetPanelInitDepth = panel.depth;
                    }
                    else
                    {
                        guideTargetPanelInitDepth = INVALID_PANLE_DEPTH;
                    }

                    if (null == panel)
                    {
                        panel = NGUITools.AddMissingComponent<UIPanel>(target.gameObject);
                    }
                    panel.depth = coverPanel.depth + 1;

                    panel = NGUITools.AddMissingComponent<UIPanel>(gameObject);
                    panel.depth = coverPanel.depth + 2;
                    LayerHelper.SetLayer(target.gameObject, 9);
                    target.gameObject.SetActive(false);             // hack: force JProgressBar(if it is the target)'s back to invisible after change layer.
                    target.gameObject.SetActive(true);
                }

                // 显示界面(包含问号，手，描述文字)
                SetContentVisible(true);

                  // 设置相对位置
                  SetReletivePos();

                  //加载手指动画模型
                if(m_guideData.finger_offset_1dList.Count>0&&(fingerModelObj == null || !fingerModelObj.gameObject.activeSelf))
                    LoadFingerModelObj();
            }
            else
            {
                SetContentVisible(false);
            }

            // TargetEnabelCheck
            m_targetEnabelCheck.targetObject = targetTransform.gameObject;
        }
        else
        {
            // The stability count and previous position are left as they were, so a target that
            // reappears at the same spot resumes counting instead of starting from 0.
            SetContentVisible(false);
        }
    }

    public void SetHandVisible(bool visible)
    {
        m_spriteTip.gameObject.SetActive(visible);
    }

    /// <summary>
    /// 设置可视性, 与player preference中的visible不关联
    /// </summary>
    public void SetSoftVisible(bool visible, bool isContentSet = false)
    {
        // The model's visibility flag is updated first, before anything else in this method. The
        // method dereferences m_guideData, so SetGuideInfo or CheckShowMask must have set it.
        m_model.GuideVisible = visible;

        // The description root's state before the change, used below to detect a switch from
        // hidden to visible.
        var descvisible = m_descRoot.gameObject.activeSelf;

        // 问号、描述文字
        if (m_guideData.dialog_offset_1dList.Count > 0)
        {
            m_descBg.gameObject.SetActive(visible);
            // For guide id 6002, once the step is both visible and stable, the
            // GuideRoundBeginLimit that SetFinishGuideWay raised is lifted.
            if (visible && m_guidePosStable && m_guideData.guide_id == 6002)
            m_model.GuideRoundBeginLimit = false;
        }

        // The hand follows visibility only if the model does not request hiding it, the step has a
        // finger offset, and the step shows no scene items. LoadGuideItem hides the hand itself
        // for item steps.
        if (!m_model.GuidingHideHandRequie && m_guideData.finger_offset_1dList.Count>0 && string.IsNullOrEmpty(m_guideData.item_id))
            m_spriteTip.gameObject.SetActive(visible);


        if (string.IsNullOrEmpty(m_guideData.item_id))
           m_descRoot.gameObject.SetActive(visible);

        if (isShowCoverPanel && coverPanel != null)
        {
            coverPanel.gameObject.SetActive(visible);
        }

        // On a switch from hidden to visible, position and mask are refreshed through
        // UpdateGuidePos, except when the call came from SetContentVisible.
        if (visible && !descvisible)
        {
            if (!isContentSet)
            { 
                UpdateGuidePos();
            }
        }

        if (!visible)
        {
            // Hiding always puts the target's panel depth and layer back.
            resetTargetMask();
        }
    }

    private void StopAutoPlayTimer()
    {
        // Only positive handles are deleted. The initial -1 means no timer was started.
        if(autoPalyTimer > 0)
       TimerUtils.ins.DelTask(autoPalyTimer);
    }

    /// <summary>
    /// Requests each id in item_id asynchronously. Each callback appends the object and its id to
    /// two lists at the same moment, so the lists stay index-aligned for DestroyEffect even when
    /// loads finish out of order. itemId is declared inside the loop, so each callback captures its
    /// own id.
    /// </summary>
    private void LoadGuideItem(Vector3 targetPos)
    {
        if (!string.IsNullOrEmpty(m_guideData.item_id))
        {
            var items = TemplateUtil.ParseFieldToArray(m_guideData.item_id, "");
            var delayTime = 0f;
            var offset = 0;
            for (int i = 0; i < items.Length; i++)
            {
                var itemId = int.Parse(items[i]);
                Manager.Instance.resourceManager.GetItem(itemId, (go) =>
                {
                    if (go != null)
                    {
                        go.SetActive(true);
                        GameUITools.SetModelLayerRecursively(go, 14);
                        sceneItemGoList.Add(go);
                        sceneItemIdList.Add(itemId);

                        //宝箱
                        if (itemId == 700001)
                        {
                            //点击获得
                            var effectGo = go.transform.Find("11004").gameObject;
                            var effectPlayInfo = NGUITools.AddMissingComponent<EffectPlayInfo>(effectGo);
                            //盖子打开后再装盖子点击获得Idle
                            effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;

                            // For item 700001, itemAnimatorTimer holds only the newest handle.
                            // After the 4.6 s task runs, roundAction replaces that handle with a 5
                            // s task, which is the one DestroyEffect later cancels.
                            Action roundAction = () =>
                            {
                                itemAnimatorTimer = TimerUtils.ins.AddTask(5f, () =>
                                {
                                    effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                                    effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
                                }, -1);
                            };
                            itemAnimatorTimer = TimerUtils.ins.AddTask(4.6f, () =>
                            {
                                effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                                effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
                                roundAction();
                            }, 1);
                        }
                    }
                    else
                    {
                        Manager.Instance.resourceManager.ReturnItem(itemId, go);
                    }
                });
            }
            // Requires an injected battle model.
            m_battleModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_RESET_PLAYER_LAYER", null));

            if (guideShowScenePanel == null)
            {
                // Found once and cached for later steps.
                guideShowScenePanel = Find<GuideShowScenePanel>("GuideShowScenePanel");
            }
            guideShowScenePanel.guideData = m_guideData;
            guideShowScenePanel.moveTargetPos = targetPos;
            guideShowScenePanel.effectGo = m_UIEffectGo;
            guideShowScenePanel.Show(true);

            //显示手的时候去掉手的显示
            m_spriteTip.gameObject.SetActive(false);
            m_descRoot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An effect_id of 0 means no effect. The UI path clones m_UIEffectGo under targetTrans, which
    /// must be non-null. Row 0 of effect_offset_2dList gives width and height, and row 1 gives x,
    /// y, z, with (0,0,1) as the default. For example, rows [["200","100"],["0","5","1"]] give a
    /// 200×100 effect at (0,5,1). Each call replaces btnEffectDisplay.
    /// </summary>
    private void LoadGuideEffect(GuideSystemTemplate guideData, bool isUIEffect =false, Transform targetTrans = null)
    {
        if (guideData.effect_id != 0)
        {
            if (isUIEffect)
            {
                var effectObj = GameUITools.AddNewChild(targetTrans.gameObject, m_UIEffectGo);
                btnEffectDisplay = NGUITools.AddMissingComponent<UIEffectDisplay>(effectObj);
                var widgetU = effectObj.GetComponent<UITexture>();
                if (guideData.effect_offset_2dList.Count > 0)
                {
                    var scales = guideData.effect_offset_2dList[0];
                    widgetU.width = int.Parse(scales[0]);
                    widgetU.height = int.Parse(scales[1]);
                }

                var pos = new Vector3(0, 0, 1f);
                if (guideData.effect_offset_2dList.Count > 1)
                {
                    var posV3 = guideData.effect_offset_2dList[1];
                    pos = new Vector3(float.Parse(posV3[0]), float.Parse(posV3[1]), float.Parse(posV3[2]));
                }
                btnEffectDisplay.PlayEffect(guideData.effect_id, pos, null, false, false, 1f);
            }
            else
            {
                // The world-space effect is requested only while none is held. It goes back to the
                // pool in OnSyncPos or DestroyEffect under the current step's effect_id.
                if (animationEffect == null)
                {
                    Manager.Instance.resourceManager.GetEffect(guideData.effect_id, (obj) =>
                    {
                        animationEffect = obj;
                        GameUITools.SetModelLayerRecursively(animationEffect, 9);
                        animationEffect.name = "targetEffect";
                        if (isUIEffect)
                        {
                            animationEffect.transform.parent = targetTrans;
                        }

                        animationEffect.SetActive(true);

                        Animator[] animators = obj.GetComponentsInChildren<Animator>(true);
                        // Root motion is turned off on every animator, inactive ones included, so
                        // animation cannot drift the effect away from the offsets set below.
                        animators.ToList().ForEach(a => a.applyRootMotion = false);

                        Vector3 posOffect = Vector3.zero;
                        Vector3 rotationOffect = Vector3.zero;
                        Vector3 scale = Vector3.one;
                        // Rows 0, 1 and 2 give local position, Euler rotation in degrees, and
                        // scale. A missing row leaves zero, zero and one.
                        if (guideData.effect_offset_2dList.Count > 0)
                        {
                            var posOffectStArr = guideData.effect_offset_2dList[0];
                            posOffect = new Vector3(float.Parse(posOffectStArr[0]), float.Parse(posOffectStArr[1]), float.Parse(posOffectStArr[2]));
                        }

                        if (guideData.effect_offset_2dList.Count > 1)
                        {
                            var effectAngle = guideData.effect_offset_2dList[1];
                            rotationOffect = new Vector3(float.Parse(effectAngle[0]), float.Parse(effectAngle[1]), float.Parse(effectAngle[2]));
                        }

                        if (guideData.effect_offset_2dList.Count > 2)
                        {
                            var effectScale = guideData.effect_offset_2dList[2];
                            scale = new Vector3(float.Parse(effectScale[0]), float.Parse(effectScale[1]), float.Parse(effectScale[2]));
                        }

                        animationEffect.transform.localPosition = posOffect;
                        animationEffect.transform.localEulerAngles = rotationOffect;
                        animationEffect.transform.localScale = scale;

                        var psInfo = NGUITools.AddMissingComponent<EffectPlayInfo>(obj);
                        psInfo.state = EffectPlayInfo.EffectPlayState.Play;
                    });
                }
            }
        }

        return;
    }

    private void StopChangeFingerTimer()
    {
        if (changeFingerSpTimer > 0)
            TimerUtils.ins.DelTask(changeFingerSpTimer);
    }

    private void PreLoadFingerModel()
    {
        // Parented under the tip sprite at a fixed local offset and turned 180° about Y. The scale
        // is the third finger offset entry, or 0 when there is no step data. AlwaysAnimate keeps
        // the animator running even when culled.
        Manager.Instance.resourceManager.GetCharactor(fingerCharactorId, (obj) => {
            fingerModelObj = obj;
            obj.transform.parent = m_spriteTip.transform;
            obj.transform.localPosition = new Vector3(-40, -141, -100);
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));

            int scale = 0;
            if (m_guideData != null && m_guideData.finger_offset_1dList.Count > 2)
                scale = int.Parse(m_guideData.finger_offset_1dList[2]);

            obj.transform.localScale = new Vector3(scale, scale, scale);
            fingerAnimator = obj.GetComponent<Animator>();
            fingerAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            fingerAnimator.applyRootMotion = false;
            fingerAnimator.speed = 1;
            obj.name = "fingerCharactor";
            GameUITools.SetModelLayerRecursively(obj, 9);
        });
    }

    private void LoadFingerModelObj()
    {
        // Requires the preloaded model (fingerAnimator is set in the same callback as
        // fingerModelObj), a step without scene items, and a finger_sprite_name. The scale is the
        // third finger offset entry, or 320 by default.
        if (fingerAnimator != null && string.IsNullOrEmpty(m_guideData.item_id) && !string.IsNullOrEmpty(m_guideData.finger_sprite_name))
        {
            fingerModelObj.SetActive(true);
            int initScale = 320;
            if(m_guideData.finger_offset_1dList.Count>2)initScale = int.Parse(m_guideData.finger_offset_1dList[2]);
            fingerModelObj.transform.localScale = new Vector3(initScale, initScale, initScale);
            fingerAnimator = fingerModelObj.GetComponent<Animator>();
            var actionName = "CommonState." + m_guideData.finger_sprite_name;
            // Jumps straight into the state "CommonState.<finger_sprite_name>" on layer 0 with no
            // blend time.
            fingerAnimator.CrossFade(actionName, 0f, 0, 0f);

            // The previous replay task is deleted first, so only one loop replays the finger
            // state. Its interval is read from an animator float parameter with the same name as
            // the state.
            if (fingerTimer > 0)
                TimerUtils.ins.DelTask(fingerTimer);
            fingerTimer = TimerUtils.ins.AddTask(fingerAnimator.GetFloat(actionName), () =>
            {
                fingerAnimator.CrossFade(actionName, 0f,0,0f);
            }, -1);

            // The finger effect plays only while the model is guiding a base operation. Otherwise
            // any existing finger effect is destroyed.
            if (m_model.GuidingBaseOpperation)
                LoadFingerEffectObj();
            else
            {
                if (fingerEffectDisplay != null)
                {
                    fingerEffectDisplay.DestroyEffect();
                }
            }
        }
    }

    /// <summary>
    /// The effect object is created once under the tip sprite and then reused. Its Y rotation is
    /// 180 × finger_direction, so a direction of 0 leaves it unturned and 1 mirrors it.
    /// </summary>
    private void LoadFingerEffectObj()
    {
        if (fingerEffectDisplay == null)
        {
            var effectObj = GameUITools.AddNewChild(m_spriteTip.gameObject, m_UIEffectGo);
            fingerEffectDisplay = NGUITools.AddMissingComponent<UIEffectDisplay>(effectObj);
            effectObj.transform.localPosition = new Vector3(-37, -141, 0);
            var widgetU = effectObj.GetComponent<UITexture>();
            widgetU.depth = 120;
            widgetU.width = 300;
            widgetU.height = 300;

        }

        fingerEffectDisplay.transform.localEulerAngles = new Vector3(0f, 180 * m_guideData.finger_direction,0f);
        if (fingerEffectTimer > 0)
            TimerUtils.ins.DelTask(fingerEffectTimer);

        var pos = new Vector3(-0.02f, -0.04f, 2.2f);
        // After the effect loads, its scale is set to 1.7 and a 2.5 s task replays it. The
        // previous task is deleted first so replays do not stack. The null check covers ticks that
        // arrive after the display is gone.
        fingerEffectDisplay.PlayEffect(finggerEffectId, pos, effObj => {
            effObj.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
            fingerEffectTimer = TimerUtils.ins.AddTask(2.5f, () => {
                if (fingerEffectDisplay == null)
                    return;
                fingerEffectDisplay.RePlayEffect();
            }, -1);
        }, false, false, 1f);
    }

    private void SetGuideInfo()
    {
        // Configures the current step from its template, or hides the dialog and hand when no step
        // is active.
        int guideId = m_model.GetGuideId();
        // 停止教学时设置为无效教学信息
        if (guideId == -1)
        {
            m_descBg.gameObject.SetActive(false);
            m_spriteTip.gameObject.SetActive(false);
        }
        else
        {
            GuideSystemTemplate guideData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
            // This must come before UpdateGuidePos, because UpdateGuidePos reaches SetSoftVisible,
            // and SetSoftVisible reads m_guideData.
            m_guideData = guideData;
            m_panelName = GetPanelName(guideData);                  // 点击检测中的关键字符串

            // 设置描述
            m_descTipe.text = guideData.npc_dialog;

            // 根据教学任务名称更新界面
            UpdateGuidePos();

            // 手
            if (m_guideData.finger_offset_1dList.Count>0)
            {
                // ScaleScreen steps leave the finger tween untouched. Other finger steps tween
                // toward the first two finger_tween entries when at least two exist.
                if (m_guideData.guide_type == "ScaleScreen")
                {
                }                              
                else
                {
                    if (m_guideData.finger_tween_1dList.Count > 1)
                    {
                        m_fingerTween.to = new Vector3( float.Parse(guideData.finger_tween_1dList[0]),
                                                         float.Parse(guideData.finger_tween_1dList[1]),
                                                         0);
                        m_fingerTween.enabled = true;
                    }
                    else
                        m_fingerTween.enabled = false;
                }    
            }
            else
            {
                m_spriteTip.gameObject.SetActive(false);
                m_fingerTween.enabled = false;
            }

            // 说明文字问号背景
            if (m_guideData.dialog_offset_1dList.Count > 0)
            {
                m_descBg.gameObject.SetActive(true);
            }
            else
            {
                m_descBg.gameObject.SetActive(false);
            }

            //偏移动画
            string targetFullPath = GetTargetFullPath(guideData);
            Transform targetTransform = FindGuideTarget(guideData);
            // A target path containing "playerHUD" marks a battle-world step. The finger follows
            // the player's position plus the finger offset, and items and the world-space effect
            // are placed at the player. Returning early for a missing HUD or player skips
            // SetFinishGuideWay for this step.
            if (null != targetTransform && targetFullPath.Length > 0 && targetFullPath.Contains("playerHUD"))
            {
                var playerHud = targetTransform.gameObject.GetComponent<BattlePlayerHUD>();

                if (playerHud == null) return;

                var player = playerHud.GetPlayer();

                if (player == null) return;

                Vector3 v3Offset = Vector3.zero;
                if (guideData.finger_offset_1dList.Count > 0)
                {
                    v3Offset = new Vector3(float.Parse(guideData.finger_offset_1dList[0]), float.Parse(guideData.finger_offset_1dList[1]), 0);
                }
                Vector3 v3 = player.transform.position + v3Offset;
                // OnSyncPos compares against this stored position to decide when a MoveOpper step
                // is done.
                moveTargetPos = v3;
                if (m_guideData.finger_offset_1dList.Count > 0)
                {
                    // The sync script is reused across steps through AddMissingComponent and
                    // re-seeded with the new position.
                    syncScript = NGUITools.AddMissingComponent<GuideFingerSyncPosScript>(m_spriteTip.gameObject);
                    syncScript.Setup(v3);
                    syncScript.enabled = true;
                }

                LoadGuideItem(player.transform.position);
                LoadGuideEffect(guideData);
                //宝箱位置变换
                if (m_guideData.guide_type == "DropBox")
                {
                    if (boxChestAction == null)
                        boxChestAction = new BoxChestAction();
                    boxChestAction.DoDropBoxAction(m_guideData, player.transform.position, m_model);
                }
                else if (m_guideData.guide_type == "GetBox")
                {
                    if (boxChestAction == null)
                        boxChestAction = new BoxChestAction();
                    boxChestAction.DoGetBoxActionPrevLoadEffect(m_guideData, player.transform.position, m_model);
                    boxChestAction.OpenGetSkillPanelAction = () =>
                    {
                        if (guideGetSkillPanel == null)
                            guideGetSkillPanel = Find<GuideGetSkillPanel>("GuideGetSkillPanel");
                        guideGetSkillPanel.Show(true);
                    };
                }
            }
            else
            {
                if(syncScript != null)
                syncScript.enabled = false;

                // UI-target steps raise GuideRoundBeginLimit and show any effect attached to the
                // target itself.
                m_model.GuideRoundBeginLimit = true;

                LoadGuideEffect(guideData, true, targetTransform);
            }

            SetFinishGuideWay();
        }
    }

    /// <summary>
    /// Picks how the step ends. The listed types disable click detection and finish through model
    /// events or other flags. AutoPlay finishes on a 0.5 s timer. Every other type uses click
    /// detection on the step's panel name and target path. Listeners are removed before being
    /// added, so re-running this for a step never registers them twice.
    /// </summary>
    private void SetFinishGuideWay()
    {
        // 完成判决
        if (m_guideData.guide_type == "BaseOpper"
            || m_guideData.guide_type == "MoveOpper"
            || m_guideData.guide_type == "ScaleScreen"
            || m_guideData.guide_type == "ClickTranning"
            || m_guideData.guide_type == "DropBox"
            || m_guideData.guide_type == "GetBox"
            || m_guideData.guide_type == "UsingSelfSkill")
        {
            m_clickController.enabled = false;
        }
        else if (m_guideData.guide_type == "AutoPlay")
        {
            m_clickController.enabled = false;
            // Any pending AutoPlay timer is cancelled before a new one starts, so a repeated setup
            // completes the step only once.
            StopAutoPlayTimer();
            autoPalyTimer = TimerUtils.ins.AddTask(0.5f, () => m_model.CurrentGuideComplete(false, false), 1);

        }
        else
        {
            m_clickController.panelName = GetPanelName(m_guideData);        // 检测界面点击
            m_clickController.targetName = GetTargetFullPath(m_guideData);              // 检测按钮点击
            m_clickController.enabled = true;

        }

        m_model.RemoveEventListener("EVENT_GUIDE_BATTLE_SYC_POS", OnSyncPos);
        if (m_guideData.guide_type == "MoveOpper")
        {
            m_model.AddEventListener("EVENT_GUIDE_BATTLE_SYC_POS", OnSyncPos);
            m_model.GuidingMoving = true;
        }

        m_model.RemoveEventListener("EVENT_GUIDE_BATTLE_SYC_ZOOM", OnSyncZoom);
        if (m_guideData.guide_type == "ScaleScreen")
        {
            m_model.AddEventListener("EVENT_GUIDE_BATTLE_SYC_ZOOM", OnSyncZoom);
            // explore must parse as a float for ScaleScreen steps. OnSyncZoom completes the step
            // once the reported zoom reaches this value.
            zoomTargetDis = float.Parse(m_guideData.explore);
            m_model.GuidingScaleScreen = true;
        }

        if (m_guideData.guide_type == "ClickTranning")
        {
            m_model.GuidingEnterGuideBattle = true;
        }

        if (m_guideData.guide_type == "UsingSelfSkill")
        {
            m_model.GuidingUsingSkill = true;
        }

        if (m_guideData.guide_type == "GetBox")
        {
            m_model.GuidingGetSkill = true;
        }

        if (m_guideData.guide_id == 6002)
            m_model.GuideRoundBeginLimit = true;
    }

    /// <summary>
    /// Only x is compared with moveTargetPos. For example, a target x of 3.0 and a player x of 2.5
    /// give dx 0.5, which is under 0.8, so the effect is returned to the pool, movement is locked,
    /// and the step completes.
    /// </summary>
    private void OnSyncPos(IEvent e)
    {
        Vector2 v2 = (Vector2)e.eventData;

        float dx = Mathf.Abs(moveTargetPos.x - v2.x);

        DebugUtil.Log("OnSyncPos dx " + dx);

        if (dx < 0.8f)
        {
            if (animationEffect != null)
            {
                var guideStepData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(m_model.GetGuideId());
                Manager.Instance.resourceManager.ReturnEffect(guideStepData.effect_id, animationEffect);
                animationEffect = null;
            }
            m_model.GuidingMoving = false;
            m_model.NotAllowMove = true;
            m_model.CurrentGuideComplete(false, false);
        }
    }

    /// <summary>
    /// Completes when the reported zoom reaches the target. For example, with a target of 5, a
    /// value of 4.9 does nothing and 5.0 completes the step.
    /// </summary>
    private void OnSyncZoom(IEvent e)
    {
        float v2 = (float)e.eventData;

        if (v2 >= zoomTargetDis)
        {
            StopChangeFingerTimer();
            m_model.GuidingScaleScreen = false;
            m_model.CurrentGuideComplete(false, false);
        }
    }

    private void OnBattleEnd(IEvent e)
    {

	    // Runs only when a pre-battle group id was recorded. Resetting it to -1 at the end makes a
	    // second end-of-battle event do nothing.
	    if (m_model.preBattleCompleteGroupId ==-1)
	        return;

        m_model.CatchGuideActions.Clear();
        m_model.CurrentGuideComplete(true, true);
        Singleton<GuideStatusManager>.inst.ClearAllGuide();
        Singleton<GuideConditionManager>.inst.Reset();

        // Restores the group that was complete before the battle, after the guide managers have
        // been cleared.
        m_model.SetCurCompleteGuideGroupId(m_model.preBattleCompleteGroupId);
        m_model.preBattleCompleteGroupId = -1;
        m_model.ResetGuideStates();
    }

    protected override void ToShow()
    {
        base.ToShow();

        // After the base show, the target check is re-enabled, the view moves to layer 9 with the
        // other guide objects, and an effect_mask step's cover is applied.
        if (isShowing)
        {
            if (null != m_targetEnabelCheck)
                m_targetEnabelCheck.enabled = true;

            LayerHelper.SetLayer(gameObject, 9);
            CheckShowMask();
        }
    }

    private void CheckShowMask()
    {
        if (null == m_model)
        {
            return;
        }

        int guideId = m_model.GetGuideId();
        // Loads the step data lazily when this runs before SetGuideInfo, such as from InjectModel.
        // An effect_mask step requires coverPanel to be present.
        if (null == m_guideData && guideId != -1)
            m_guideData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);

        if (m_guideData != null && m_guideData.effect_mask == 1)
        {
            isShowCoverPanel = true;
            coverPanel.alpha = 0.7f;
            ShowCoverPanel();
        }
    }

    protected override void OnClose(GameObject go = null)
    {
        var curId = m_model.GetGuideId();
        var guideStepData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(curId);
        // AutoPlay steps close by completing right away, with their pending timer cancelled first
        // so the step is not completed twice. Other steps refuse to close and show a prompt.
        if (guideStepData.guide_type == "AutoPlay")
        {
            StopAutoPlayTimer();
            m_model.CurrentGuideComplete(false, false);
        }
        else
            GameUITools.ShowMsg("要按指引进行操作哦！", false);
    }

    private void OnBtnClose(GameObject go)
    {
        m_model.CloseView();
    }

	public override int ModelId { get { return (int)GUI.UI_VIEW_BASE.GUIDE_VIEW; } }
	
    // 设置hotswitch中的控件状态
    private void InitComponentModel()
    {
        // Both helpers get the model, then both are enabled. SetGuideInfo, through
        // SetFinishGuideWay, may disable click detection again for step types that do not need it.
        if (null != m_model)
        {
            m_clickController.guideModel = m_model;
            m_targetEnabelCheck.guideModel = m_model;
        }

        m_clickController.enabled = true;
        m_targetEnabelCheck.enabled = true;

        SetGuideInfo();
    }

    public override void InjectModel(IModel modelI)
    {
        // The model must be a GuideModel, because the listener registration dereferences it.
        m_model = modelI as GuideModel;
        m_model.AddEventListener("EVENT_GUIDE_BATTLE_END", OnBattleEnd);
        CheckShowMask();
    }

    /// <summary>
    /// The order of these ids fixes the indices that InjectOtherModels reads: 0 scene, 1 chat, 2
    /// bag, 3 battle.
    /// </summary>
    public override int[] OtherModelId { get { return new int[] { (int)GUI.UI_VIEW_SCENE.SCENE_MODEL,                    // 场景
                                                                 (int)GUI.UI_VIEW_CHAT.CHAT_MODEL,                      // 聊天
                                                                 (int)GUI.UI_VIEW_BAG.BAG_MODEL,                        // 背包
                                                                 (int)GUI.UI_VIEW_BATTLE.BATTLE_MODEL}; } }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // All four models are assigned before InitComponentModel, because SetGuideInfo and
        // GetTargetFullPath can use the battle model.
        m_sceneModel = modelsI[0] as SceneModel;
        m_chatModel = modelsI[1] as ChatModel;
        m_bagModel = modelsI[2] as BagModel;
        m_battleModel = modelsI[3] as BattleModel;

        InitComponentModel();
    }


    #region btn Effect
    /// <summary>
    /// Removes only the button effect and leaves the world-space effect and finger effects in
    /// place.
    /// </summary>
    public void HideBtnEffect()
    {
        if (btnEffectDisplay != null)
        {
            btnEffectDisplay.DestroyEffect();
            btnEffectDisplay = null;
        }
    }

    #endregion


    private void DestroyEffect()
    {
        if (animationEffect != null)
        {
            // The effect goes back to the pool under the current step's effect_id, so this must
            // run while the guide id still names the step that loaded the effect.
            GuideSystemTemplate guideStepData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(m_model.GetGuideId());
            Manager.Instance.resourceManager.ReturnEffect(guideStepData.effect_id, animationEffect);
            animationEffect = null;
        }

        if (btnEffectDisplay != null)
        {
            btnEffectDisplay.DestroyEffect();
            btnEffectDisplay = null;
        }

        if (itemAnimatorTimer > 0)
            TimerUtils.ins.DelTask(itemAnimatorTimer);

        if (fingerTimer > 0)
            TimerUtils.ins.DelTask(fingerTimer);

        if (fingerEffectTimer > 0)
            TimerUtils.ins.DelTask(fingerEffectTimer);

        // The finger model is deactivated rather than destroyed, so LoadFingerModelObj can
        // reactivate it for a later step.
        if (fingerModelObj !=null)
            fingerModelObj.SetActive(false);

        // The two lists are index-aligned, so each item goes back to the pool with the id it was
        // loaded under.
        for (int i = 0; i < sceneItemGoList.Count; i++)
        {
            var itemGo = sceneItemGoList[i];
            if (itemGo != null)
            {
                Manager.Instance.resourceManager.ReturnItem(sceneItemIdList[i], itemGo);
            }
        }

        sceneItemGoList.Clear();
        sceneItemIdList.Clear();

        if (roundTween != null)
        {
            Destroy(roundTween);
            roundTween = null;
        }

        if (fingerTween != null)
        {
            Destroy(fingerTween);
            fingerTween = null;
        }

        if (fingerTimeHandle != 0)
        {
            TimerUtils.ins.DelTask(fingerTimeHandle);
            fingerTimeHandle = 0;
        }
    }

    private void DestroyComponent()
    {
        // Disables both helpers and drops the tracked target, so neither keeps acting on a
        // finished step.
        if (null != m_clickController)
        {
            m_clickController.enabled = false;
        }

        if (null != m_targetEnabelCheck)
        {
            m_targetEnabelCheck.enabled = false;
            m_targetEnabelCheck.targetObject = null;
        }
    }

    public override void Dispose()
    {
        // Box actions, helpers and effects are released before the base Dispose runs.
        if(boxChestAction!=null)
        boxChestAction.Dispose();
        DestroyComponent();
        DestroyEffect();
        base.Dispose();
    }

    /// <summary>
    /// Target position from the previous UpdateGuidePos call, used by the stability check.
    /// </summary>
    private Vector2 m_preGuidePos = new Vector2();
    private bool m_guidePosStable = false;
    /// <summary>
    /// Number of consecutive unchanged positions seen. Five are needed to count as stable.
    /// </summary>
    private int m_guidePosStableCount = 0;
    private UITweener roundTween = null;
    private UITweener fingerTween = null;
    private int fingerTimeHandle = 0;
    /// <summary>
    /// Depth saved from the target's own panel before it is lifted, or the sentinel when no depth
    /// was saved.
    /// </summary>
    private int guideTargetPanelInitDepth = INVALID_PANLE_DEPTH;
    private Vector3 fingerPos = new Vector3(0, 0, 1.2f);
    private Vector3 splashPos = new Vector3(0, 0, 1.2f);
    private const int EFFECT_ID_SPLASH = 16574;
    private const int EFFECT_ID_FINGER = 16575;
    private const int INVALID_PANLE_DEPTH = -1000;                  // 默认值，表示无效的panel深度
    private UIButton m_btnClose;
    private GuideModel m_model;
    private SceneModel m_sceneModel;
    private ChatModel m_chatModel;
    private BagModel m_bagModel;
    private BattleModel m_battleModel;

    private UISprite m_spriteTip;
    private UISprite m_descBg;
    private Transform m_descRoot;
    private UILabel m_descTipe;
    private GameObject m_guideRootTarget = null;                            // 点击检测的GuideRoot

    private string m_panelName = null;
    private GuideClickController m_clickController = null;
    private GuideTargetEnabelCheck m_targetEnabelCheck = null;
    private bool m_isGuiding = false;                                       // 场景移动教学和视野缩放教学

    /// <summary>
    /// Calls left before PanelShowDelayFrameSub re-checks the step. 0 means no pending check.
    /// </summary>
    private int m_panelShowDelayFrame = 0;
    private Camera m_guideCamera = null;
    private BattleGuideAssistParabolaUnit guideAssistBpbu = null;        //辅助线
    private GuideSystemTemplate m_guideData = null;                     // 当前教学数据
    private TweenPosition m_fingerTween = null;

    // effects
    private GameObject m_UIEffectGo = null;
    private GuideShowScenePanel guideShowScenePanel = null;
    private GuideFingerSyncPosScript syncScript = null;

    /// <summary>
    /// World position a MoveOpper step must reach, set in SetGuideInfo.
    /// </summary>
    private Vector3 moveTargetPos = Vector3.zero;

    private float zoomTargetDis = 0;
    /// <summary>
    /// Handle of the AutoPlay completion timer. Values of 0 or below mean none.
    /// </summary>
    private int autoPalyTimer = -1;
    /// <summary>
    /// Index-aligned with sceneItemIdList. Both are filled by LoadGuideItem and emptied by
    /// DestroyEffect.
    /// </summary>
    private List<GameObject> sceneItemGoList = new List<GameObject>();
    private List<int> sceneItemIdList = new List<int>(); 
    private int itemAnimatorTimer = -1;
    /// <summary>
    /// Pooled world-space effect for the current step, or null when none is held.
    /// </summary>
    private GameObject animationEffect = null;
    private int changeFingerSpTimer = -1;

    UIEffectDisplay btnEffectDisplay;

    //闯关寻宝
    private BoxChestAction boxChestAction = null;
    private GuideGetSkillPanel guideGetSkillPanel = null;

    //新版指引Finger
    private GameObject fingerModelObj = null;
    /// <summary>
    /// Resource id passed to GetCharactor to load the finger model.
    /// </summary>
    private int fingerCharactorId = 320073;
    private Animator fingerAnimator = null;
    /// <summary>
    /// Handle of the task that replays the finger animation state.
    /// </summary>
    private int fingerTimer = -1;

    /// <summary>
    /// Effect id played by fingerEffectDisplay in LoadFingerEffectObj.
    /// </summary>
    private int finggerEffectId = 11083;
    private UIEffectDisplay fingerEffectDisplay = null;
    private int fingerEffectTimer = -1;

}
