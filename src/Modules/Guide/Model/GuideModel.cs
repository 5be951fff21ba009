/*
 * Keeps the state of the step-by-step guide: the current step id, the steps completed in each
 * group, many guide flags and the callbacks run when a talk or step ends. Changes are reported by
 * dispatching named CustomEvents. SetGuideId switches steps and raises the close-UI and id-change
 * events. CurrentGuideComplete records the step and may open an after-talk, parking
 * CurrentGuideCompleteEnd in GuideTalkEndAction. CurrentGuideCompleteEnd then moves to next_id,
 * possibly after a pre-talk, or ends the chain. The constructor builds the guide camera at once,
 * but panel layers stay empty until InitGuidePanelLayerDic runs.
 */
using System;
using System.Collections.Generic;
using pb;
using Interface.Base;
using UnityEngine;

/// <summary>
/// Acts as an EventDispatcher. Each payload depends on the event: a step id, a template, a
/// conversation string, a GuideOpenPanelInfo, or null.
/// </summary>
public class GuideModel:EventDispatcher,Interface.Base.IModel
{
    /// <summary>
    /// EVENT_CLOSE_UI carries the new step template's uiClose value. The other view events here are
    /// sent with a null payload.
    /// </summary>
    public const string EVENT_OPEN_GUIDE_VIEW = "EVENT_OPEN_GUIDE_VIEW";
    public const string EVENT_CLOSE_GUIDE_VIEW = "EVENT_CLOSE_GUIDE_VIEW";
    public const string EVENT_OPEN_WIND_GUIDE_VIEW = "EVENT_OPEN_WIND_GUIDE_VIEW";
    public const string EVENT_OPEN_GUIDE_TALK_VIEW = "EVENT_OPEN_GUIDE_TALK_VIEW";
    public const string EVENT_OPEN_GUIDE_BATTLE_RESULT_VIEW = "EVENT_OPEN_GUIDE_BATTLE_RESULT_VIEW";
    public const string EVENT_CLOSE_UI = "EVENT_CLOSE_UI";
    public const string EVENT_REMOVE_GUIDE_VIEW = "EVENT_REMOVE_GUIDE_VIEW";

    //当某个面板打开后，通知指引系统更新
    public const string EVENT_OPEN_PANEL = "EVENT_OPEN_PANEL";
    //指引id变化
    public const string EVENT_GUIDE_ID_CHANGE = "EVENT_GUIDE_ID_CHANGE";
    //当前指引步骤完成的时候派发此事件, 放到指引详细步骤里进行判断
    public const string EVENT_CURRENT_GUIDE_STEP_COMPLETE = "EVENT_CURRENT_GUIDE_STEP_COMPLETE";
    //当前指引组是否可以完成的事件, 放到指引条件服务器addMessage里进行判断
    public const string EVENT_CHECK_GROUP_DIRECT_COMPLETE = "EVENT_CHECK_GROUP_DIRECT_COMPLETE";
    // 当指引步骤序列变化的时候派发此事件
    public const string EVENT_GUIDE_GROUP_COMPLETE = "EVENT_GUIDE_GROUP_COMPLETE";
    public const string EVENT_GM_OPEN_STEP = "EVENT_GM_OPEN_STEP";

    //战斗内的引导事件
    public const string EVENT_CHECK_BATTLE_TALK = "EVENT_CHECK_BATTLE_TALK";

    //战斗回合引导
    public const string EVENT_CHECK_BATTLE_ROUND_GUIDE = "EVENT_CHECK_BATTLE_ROUND_GUIDE";

    //战斗怒气引导
    public const string EVENT_CHECK_BATTLE_FURY_GUIDE = "EVENT_CHECK_BATTLE_FURY_GUIDE"; 
    //刷新怪物引导
    public const string EVENT_CHECK_BATTLE_REFRESH_MONSTER = "EVENT_CHECK_BATTLE_REFRESH_MONSTER";

    //从战斗回主城
    public const string EVENT_BACK_TO_CITY = "EVENT_BACK_TO_CITY";

    //战斗界面加载完成
    public const string EVENT_BATTLE_UI_READY = "EVENT_BATTLE_UI_READY";

    //模拟画参考线
    public const string EVENT_DRAW_ASSIST_PARA = "EVENT_DRAW_ASSIST_PARA";
    //真实画参考线
    public const string EVENT_DRAW_REAL_PARA = "EVENT_DRAW_REAL_PARA";
    //停止画参考线
    public const string EVENT_STOP_DRAW_PARA = "EVENT_STOP_DRAW_PARA";

    /// <summary>
    /// Dispatched with null just after SetGuideId moves to a step's next_id, either directly or
    /// once its pre-talk has ended.
    /// </summary>
    public const string EVENT_START_NEXT_GUIDE = "EVENT_START_NEXT_GUIDE";

    //战斗回合引导开始出技能前执行
    public const string EVENT_CHECK_BATTLE_ROUND_BEFORE_MOTION = "EVENT_CHECK_BATTLE_ROUND_BEFORE_MOTION";

    //战斗回合引导开始出技能后执行
    public const string EVENT_CHECK_BATTLE_ROUND_AFTER_MOTION = "EVENT_CHECK_BATTLE_ROUND_AFTER_MOTION";

    //战斗回合引导当前战斗怪物死亡时
    public const string EVENT_CHECK_BATTLE_MONSTER_DIE = "EVENT_CHECK_BATTLE_MONSTER_DIE";
    //战斗回合引导结束
    public const string EVENT_GUIDE_BATTLE_END = "EVENT_GUIDE_BATTLE_END";
    //为了引导同步boss位移
    public const string EVENT_GUIDE_BATTLE_SYC_POS = "EVENT_GUIDE_BATTLE_SYC_POS";
    //为了引导同步boss放大效果
    public const string EVENT_GUIDE_BATTLE_SYC_ZOOM = "EVENT_GUIDE_BATTLE_SYC_ZOOM";

    //指引行为常量
    public const int INVALID_GUIDE_ID = -1;

    //新手指引的引导不稳定的标志
    private bool mGuideStable;

    /// <summary>
    /// When GuideBattleTimes is 3 or more, the getter returns true whatever was stored. The stored
    /// flag is kept, and it is returned again if the count falls back to 2 or less.
    /// </summary>
    public bool GuideStable
    {
        get
        {
            if(GuideBattleTimes>2)
                return true;
            else
                return mGuideStable;
        }
        set
        {
            mGuideStable = value;
        }
    }

    private bool mGuideRoundBeginLimit;
    /// <summary>
    /// Mirrors GuideStable, but it forces false once GuideBattleTimes exceeds 2.
    /// </summary>
    public bool GuideRoundBeginLimit
    {
        get
        {
            if(GuideBattleTimes>2)
                return false;
            else
            return mGuideRoundBeginLimit;
        }
        set
        {
            mGuideRoundBeginLimit = value;
        }
    }


    public Action battleEndCallBack;



    public sc_11099 battleResultData;
    //指引相机
    public Camera guideUiCamera;


    private bool mGuideVisible = false;
    public bool GuideVisible
    {
        get
        {
            return this.mGuideVisible;
        }
        set
        {
            this.mGuideVisible = value;
        }
    }
    /// <summary>
    /// 是否需要隐藏手
    /// </summary>
    public bool GuidingHideHandRequie
    {
        get;set;
    }


    public bool GuidingGetSkill
    {
        get;set;
    }
    public bool GuidingUsingSkillBlockVisible
    {
        get;set;
    }
    public bool GuidingUsingSkill
    {
        get;set;
    }
    public bool NotAllowMove
    {
        get;set;
    }

    public bool AllowBattleUpdateSkills
    {
        get;
        set;
    }

    public bool GuidingEnterGuideBattle
    {
        get;set;
    }

    public bool GuidingScaleScreen
    {
        get;set;
    }


    private string uiName;
    private GameObject uiGameObject;
    private int guideId = INVALID_GUIDE_ID;       //当前指引步骤ID
    private UnityEngine.Vector2 guidePos = new UnityEngine.Vector2();

    /// <summary>
    /// GetCurCompleteGuideGroupId lowers this by one when it equals curIrreversibleGroupId. For
    /// example, if both are 5, the getter returns 4.
    /// </summary>
    private int curCompleteGuideGroupId = INVALID_GUIDE_ID;    //当前正在指引的组（完成时为完成的那个组的最后一步ID）
    private int curIrreversibleGroupId = INVALID_GUIDE_ID;     //不可逆的组ID

    public int preBattleCompleteGroupId = INVALID_GUIDE_ID;

    /// 运行当中的指引
    private List<GuideActionInfo> catchGuideActionList = new List<GuideActionInfo>();
    /// <summary>
    /// The setter replaces the whole list. catchGuideAction always searches the list that is
    /// current.
    /// </summary>
    public List<GuideActionInfo> CatchGuideActions
    {
        get
        {
            return this.catchGuideActionList;
        }
        set
        {
            this.catchGuideActionList = value;
        }

    }
    /// 目前进行的第一个指引。比较差的做法（将一个概念隐藏）。但先这样做法
    public GuideActionInfo catchGuideAction
    {
        // Picks the running action whose template has the lowest group. For groups [3, 1, 2] it
        // returns the second action. An empty list gives null.
        get
        {
            // Index 0 is the default, so the first action wins unless a later one has a strictly
            // lower group.
            int index = 0;
            int groupID = 0;
            for (int i = 0; i < catchGuideActionList.Count; i++)
            {
                var action = catchGuideActionList[i];
                // The template lookup is not null-checked, so every action's guideId must resolve
                // to a GuideSystemTemplate.
                var tGuide = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(action.guideId);

                if (groupID == 0)
                    groupID = tGuide.group;
                else
                {
                    // The comparison is strict, so among actions with equal groups the earliest
                    // keeps the pick.
                    if (tGuide.group < groupID)
                    {
                        index = i;
                        groupID = tGuide.group;
                    }
                }
            }
            // Only fails when the list is empty, because index is always a valid position
            // otherwise.
            if (catchGuideActionList.Count > index)
                return catchGuideActionList[index];
            else
                return null;
        }
    }


    /// <summary>
    /// Maps panel name to guide layer. It is filled only by InitGuidePanelLayerDic and read by
    /// GetPanelGuideLayer.
    /// </summary>
    private Dictionary<string, int> guidePanelLayerDic = null;   //指引面板层级


    //当前指引的npc对话结束后的回调
    private Action<bool> mGuideTalkEndAction;
    /// <summary>
    /// CurrentGuideComplete sets this to CurrentGuideCompleteEnd, so the bool passed in becomes
    /// ignoreNext. The pre-talk lambda ignores the bool.
    /// </summary>
    public Action<bool> GuideTalkEndAction
    {
        get
        {
            return mGuideTalkEndAction;
        }
        set
        {
            this.mGuideTalkEndAction = value;
        }
    }
    //当前指引结束的回调
    private Action mGuideEndAction;
    public Action GuideEndAction
    {
        get
        {
            return mGuideEndAction;
        }
        set
        {
            this.mGuideEndAction = value;
        }
    }

    //无冒泡的
    private Action mGuideEndActionEnemy;
    public Action GuideEndActionEnemy
    {
        get
        {
            return mGuideEndActionEnemy;
        }
        set
        {
            this.mGuideEndActionEnemy = value;
        }
    }



    /// <summary>
    /// Maps template group to the step ids completed in it. CurrentGuideComplete appends without
    /// checking, so completing a step twice stores it twice. Reset clears it.
    /// </summary>
    Dictionary<int,List<int>> guideGroupCompleteStepDic = null;


    public bool guideAllowShot { get; set; }

    public bool GuidingBaseOpperation
    {
        get
        {
            return this._guidingBaseOpperation;
        }
        set
        {
            this._guidingBaseOpperation = value;
        }
    }

    public bool GuidingProcecing
    {
        get;set;
    }
    public bool GuidingMoving
    {
        get;set;
    }
    bool _guidingBaseOpperation;
    /// <summary>
    /// Sets guideAllowShot to true and the other listed flags to false.
    /// GuidingUsingSkillBlockVisible, NotAllowMove, AllowBattleUpdateSkills,
    /// GuidingEnterGuideBattle and GuidingScaleScreen are left unchanged.
    /// </summary>
    public void ResetGuideStates ()
    {
        this.guideAllowShot = true;
        this.GuidingBaseOpperation = false;
        this.GuidingProcecing = false;
        this.GuidingMoving = false;
        this.GuidingUsingSkill = false;
        this.GuidingGetSkill = false;
        this.GuidingHideHandRequie = false;
    }


    /// <summary>
    /// GuideStable and GuideRoundBeginLimit use this count to stop honouring their stored flags
    /// once it passes 2.
    /// </summary>
    public int GuideBattleTimes { get; set; }
    public int GuideBattleFireRound { get; set; }
	public UnityEngine.Vector3 RealParaVec { get; set; }
    public float RealParaXVecs { get; set; }
    public float RealParaYVecs { get; set; }

    /// <summary>
    /// Reset sets this to 0, not to INVALID_GUIDE_ID.
    /// </summary>
    public int guideIdTalking { get; set; }
   
    /// <summary>
    /// GameUITools.camera must already exist here, because CreateGuideUiCamera clones it during
    /// construction.
    /// </summary>
    public GuideModel()
    {
        guidePanelLayerDic = new  Dictionary<string, int>();
        guideId = INVALID_GUIDE_ID;
        CreateGuideUiCamera();
        guideGroupCompleteStepDic = new Dictionary<int, List<int>>();
        this.AllowBattleUpdateSkills = true;
    }

    public void InitGuidePanelLayerDic()
    {
        // Only template 1 is read. Each row is [panel name, layer]. The layer goes through
        // int.Parse, so a non-numeric entry throws. A repeated name keeps its first layer, and
        // calling again adds no duplicates.
        GuidePanelLayerTemplate tempCam = TemplateManager.inst.GetTemplate<GuidePanelLayerTemplate>(1);
        for (int i = 0, max = tempCam.panel_layer_2dList.Length; i < max; i++)
        {
            var item = tempCam.panel_layer_2dList[i];
            if (!guidePanelLayerDic.ContainsKey(item[0]))
            {
                guidePanelLayerDic.Add(item[0], int.Parse(item[1]));
            }
        }
    }
    //创建指引相机
    public void CreateGuideUiCamera()
    {
        // Clones the main UI camera and gives it the same parent, so the clone inherits its
        // scaling.
        guideUiCamera = (UnityEngine.GameObject.Instantiate(GameUITools.camera.gameObject) as GameObject).GetComponent<Camera>();
        guideUiCamera.gameObject.name = "guideUiCamera";
        guideUiCamera.transform.parent = GameUITools.camera.transform.parent; //保证缩放正常
        guideUiCamera.transform.localPosition = new Vector3(0f, 0f, 0f);
        guideUiCamera.transform.localScale = Vector3.one;
        // Depth-only clearing lets this camera draw over the cameras below it. The mask 1 << 9
        // limits it to layer 9, and depth 10 makes it render after cameras with lower depth.
        guideUiCamera.clearFlags = CameraClearFlags.Depth;
        guideUiCamera.cullingMask = 1 << 9;
        guideUiCamera.depth = 10;
    }


    /// <summary>
    /// Returns ids, managers, completed steps and the reset flags to their start, then asks for the
    /// guide view to be removed. Callbacks and the running action list are kept.
    /// </summary>
    public void Reset()
    {
        curCompleteGuideGroupId = INVALID_GUIDE_ID;
        curIrreversibleGroupId = INVALID_GUIDE_ID;
        guideId = INVALID_GUIDE_ID;
        guideIdTalking = 0;
        Singleton<GuideStatusManager>.inst.ClearAllGuide();
        Singleton<GuideConditionManager>.inst.Reset();
        guideGroupCompleteStepDic.Clear();
        ResetGuideStates();
        DispatchEvent(new CustomEvent(EVENT_REMOVE_GUIDE_VIEW, null));
    }

    public int GetCurCompleteGuideGroupId()
    {
        int completedGroup = curCompleteGuideGroupId;
        if (curIrreversibleGroupId == curCompleteGuideGroupId)
        {
            completedGroup--;
        }
        return completedGroup;
    }



    /// <summary>
    /// Dispatches the group-complete event only when the previous value was zero or below. Going
    /// from -1 to 12 sends 12, but going from 12 to 13 sends nothing.
    /// </summary>
    public void SetCurCompleteGuideGroupId(int id)
    {
        int scid = curCompleteGuideGroupId;
        curCompleteGuideGroupId = id;
        if (scid <= 0)
        {
            DispatchEvent(new CustomEvent(EVENT_GUIDE_GROUP_COMPLETE, curCompleteGuideGroupId));
        }
    }

    public int GetGuideId()
    { return guideId; }

    /// <summary>
    /// Does nothing when the id is unchanged. For a new valid id whose template lists uiClose
    /// entries, EVENT_CLOSE_UI goes out before EVENT_GUIDE_ID_CHANGE.
    /// </summary>
    public void SetGuideId(int id)
    {
        int tempId = guideId;
        guideId = id;
        if (tempId != guideId)
        {
            DebugUtil.Log("当前引导为: guideId = " + id);
            if (guideId != INVALID_GUIDE_ID)
            {
                GuideSystemTemplate guideTemplate = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
                if (guideTemplate.uiClose.Length > 0)
                {
                    DispatchEvent(new CustomEvent(EVENT_CLOSE_UI, guideTemplate.uiClose));
                }
            }
            DispatchEvent(new CustomEvent(EVENT_GUIDE_ID_CHANGE, null));
        }
    }

    /// <summary>
    /// A step counts as a UI guide unless its target_name contains "playerHUD". If the lookup
    /// yields null, the result is false.
    /// </summary>
    public bool IsCurrentGuideUIGuide()
    {
        GuideSystemTemplate conditionTemplate = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
        if (conditionTemplate != null)
        {
            return !conditionTemplate.target_name.Contains("playerHUD");
        }
        return false;
    }

    public bool IsGuideStepComplete(int guideId)
    {
        bool res = false;
        // The template is dereferenced without a check, so the id must exist in the templates.
        GuideSystemTemplate template = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
        if (guideGroupCompleteStepDic.ContainsKey(template.group))
        {
            var list = guideGroupCompleteStepDic[template.group];
            if (list.Contains(guideId))
            {
                res = true;
            }
        }
        return res;
    }
    public void CurrentGuideComplete(bool ignoreTalk = false,bool ignoreNext = false)
    {
        // With no active step there is nothing to record, and no events are sent.
        if (guideId == INVALID_GUIDE_ID)
        {
            return;
        }
        GuideSystemTemplate guideTemplate = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);          
        if (!guideGroupCompleteStepDic.ContainsKey(guideTemplate.group))
        {
            guideGroupCompleteStepDic.Add(guideTemplate.group,new List<int>());
        }


        var completeIdList = guideGroupCompleteStepDic[guideTemplate.group];
        completeIdList.Add(guideTemplate.guide_id);

        // Sent after the step is recorded, so listeners calling IsGuideStepComplete already see it
        // as complete.
        DispatchEvent(new CustomEvent(EVENT_CURRENT_GUIDE_STEP_COMPLETE, guideId));
        // 指引完成 对话
        if (guideTemplate.after_talk_id != 0 && !ignoreTalk)
        {
            int talkId = guideTemplate.after_talk_id;
            var guideTalkTemplate = TemplateManager.inst.GetTemplate<GuideNpcTalkTemplate>(talkId);
            OpenGuideTalkView(guideTalkTemplate.conversation);
            GuidingProcecing = true;
            this.GuideTalkEndAction = CurrentGuideCompleteEnd;
        }
        else
        {
            CurrentGuideCompleteEnd(ignoreNext);
        }
    }

    /// <summary>
    /// Reads the template of whatever guideId is current when it runs. A deferred call therefore
    /// needs guideId to still be the completed step.
    /// </summary>
    private void CurrentGuideCompleteEnd(bool ignoreNext = false)
    {
        GuideSystemTemplate guideTemplate = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);
        if(guideTemplate == null)
        {
            UnityEngine.Debug.LogWarning("CurrentGuideCompleteEnd warning");
            return;
        }
        //开始新的引导
        if (guideTemplate.next_id != 0 && !ignoreNext)
        {
            int tGuideId = guideTemplate.next_id;
            GuideSystemTemplate tGuideTemplate = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(tGuideId);
            // When the next step has a pre-talk, the switch waits for that talk to end. The early
            // return also skips the complete-condition check below.
            if (tGuideTemplate != null && tGuideTemplate.pre_talk_id != 0)
            {
                int talkId = tGuideTemplate.pre_talk_id;
                var guideTalkTemplate = TemplateManager.inst.GetTemplate<GuideNpcTalkTemplate>(talkId);
                OpenGuideTalkView(guideTalkTemplate.conversation);
                GuidingProcecing = true;
                GuideTalkEndAction = (ignore) =>
                {
                    // The callback is cleared before switching, so it runs at most once.
                    GuideTalkEndAction = null;
                    this.SetGuideId(tGuideId);
                    DispatchEvent(new CustomEvent(EVENT_START_NEXT_GUIDE, null));
                };
                return;
            }
            else
            {
                SetGuideId(guideTemplate.next_id);
                DispatchEvent(new CustomEvent(EVENT_START_NEXT_GUIDE, null));
            }
        }
        else
        {
            SetGuideId(INVALID_GUIDE_ID);   // 设置为无效值
        }
        // Sends the finished step's template so its complete conditions can be checked. This
        // happens only on the paths that did not return early.
        if (guideTemplate.complete_condition_2dList.Count > 0)
        {
            DispatchEvent(new CustomEvent(EVENT_CHECK_GROUP_DIRECT_COMPLETE, guideTemplate));
        }
    }

    public UnityEngine.Vector2 GetGuidePos()
    {
        return guidePos;
    }

    /// <summary>
    /// Returns -1 for panels that are not in the layer map, including every panel before
    /// InitGuidePanelLayerDic has run.
    /// </summary>
    public int GetPanelGuideLayer(string panelName)
    {
        int layer = -1;
        if (guidePanelLayerDic.ContainsKey(panelName))
        {
            layer = guidePanelLayerDic[panelName];
        }
        return layer;
    }

    /// <summary>
    /// Panel openings are forwarded only while a step is active. With guideId at INVALID_GUIDE_ID
    /// the call is ignored.
    /// </summary>
    public void OpenUiNotify(string uiName, GameObject uiRoot)
    {
        if (guideId != INVALID_GUIDE_ID)
        {
            GuideOpenPanelInfo info = new GuideOpenPanelInfo();
            info.m_panelName = uiName;
            info.m_panelObj = uiRoot;
            DispatchEvent(new CustomEvent(EVENT_OPEN_PANEL, info));
        }
    }

    public static GuideModel instance = null;
    public int Id
    {
        get
        {
            return 2;
        }
    }
    public void OpenView()
    {
        DispatchEvent(new CustomEvent(EVENT_OPEN_GUIDE_VIEW, null));
    }
    public void OpenGuideTalkView(string conversation)
    {
        DispatchEvent(new CustomEvent(EVENT_OPEN_GUIDE_TALK_VIEW, conversation));
    }
    public void CloseView()
    {
        DispatchEvent(new CustomEvent(EVENT_CLOSE_GUIDE_VIEW, null));
    }
}

/// <summary>
/// Payload of EVENT_OPEN_PANEL, pairing the opened panel's name with its root object.
/// </summary>
public class GuideOpenPanelInfo
{
    public GameObject m_panelObj;
    public string m_panelName;
}

/// <summary>
/// Adds nothing to EventDispatcher.
/// </summary>
public class BaseData : EventDispatcher
{
} 
