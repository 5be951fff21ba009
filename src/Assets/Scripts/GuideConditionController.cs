/*
 * Turns guide events raised on the guide model, plus main-role level changes, into condition
 * checks that decide which tutorial guide to open and which guide groups to mark finished. Each
 * handler builds a condition type name and a current value, and passes them to CheckCondition.
 * CheckCondition first lets CheckGuideTeminal finish any group whose completion condition now
 * holds. It then records per-guide satisfaction flags in GuideConditionManager and opens the first
 * guide whose start conditions are all met, or queues it while another guide is running. The
 * lookups only find templates after the static UpdateGuideList has indexed them.
 */
using System;
using System.Collections.Generic;
using Interface.Base;
using pb;

public class GuideConditionController : IController
{
    private GuideModel model;
    private BagModel bagModel;
    private SceneModel sceneModel;
    private MainRoleModel mainRoleModel;
    private BattleModel battleModel;
    private ChatModel chatModel;

    private Manager manager;

    private GuideConditionHandler conditionHandler;

    public GuideConditionController()
    {
        conditionHandler = new GuideConditionHandler();
    }

    public int ModelId
    {
        get
        {
            return 2;
        }
    }

    public void InjectModel(IModel modelI)
    {
        model = modelI as GuideModel;
    }

    public int[] OtherModelId
    {
        get
        {
            // InjectOtherModels reads the supplied list by position (0 as BagModel through 4 as
            // ChatModel), so this id order and those casts must change together.
            return new int[]{18, 14, 16, 20, 7};
        }
    }

    public void InjectOtherModels(List<IModel> modelsI)
    {
        // The as casts give null instead of throwing when a model has an unexpected type.
        bagModel = modelsI[0] as BagModel;
        sceneModel = modelsI[1] as SceneModel;
        mainRoleModel = modelsI[2] as MainRoleModel;
        battleModel = modelsI[3] as BattleModel;
        chatModel = modelsI[4] as ChatModel;
    }

    public void InjectManager(IManager managerI)
    {
        manager = managerI as Manager;
        // Listeners are attached here, so InjectModel and InjectOtherModels must already have run,
        // or model and mainRoleModel are null.
        AddGlobalListener();
    }

    public void Dispose()
    {
        RemoveGlobalListener();
    }

    public void AddGlobalListener()
    {
        // Event names are plain strings and must match the dispatched names exactly, or the
        // handler is never called.
        model.AddEventListener("EVENT_CHECK_BATTLE_TALK", CheckBattleTalk);
        model.AddEventListener("EVENT_CHECK_BATTLE_ROUND_GUIDE", CheckBattleRoundGuide);
        model.AddEventListener("EVENT_CHECK_BATTLE_FURY_GUIDE", CheckBattleFuryFullGuide);
        model.AddEventListener("EVENT_CHECK_BATTLE_REFRESH_MONSTER", CheckBattleRefreshMonster);
        model.AddEventListener("EVENT_BACK_TO_CITY", CheckBattleRoundBackToCity);
        model.AddEventListener("EVENT_BATTLE_UI_READY", this.checkBattleUIReady);
        model.AddEventListener("EVENT_CHECK_GROUP_DIRECT_COMPLETE", CheckGroupDirectComplete);
        model.AddEventListener("EVENT_GUIDE_GROUP_COMPLETE", GuideGroupComplete);
        model.AddEventListener("EVENT_GM_OPEN_STEP", GmOpenStep);
        model.AddEventListener("EVENT_CHECK_BATTLE_ROUND_BEFORE_MOTION", CheckBattleRoundBeforeMotionGuide);
        model.AddEventListener("EVENT_CHECK_BATTLE_ROUND_AFTER_MOTION", CheckBattleRoundBAfterMotionGuide);
        model.AddEventListener("EVENT_CHECK_BATTLE_MONSTER_DIE", CheckBattleMonsterDie);
        mainRoleModel.AddEventListener(MainRoleModelEvent.EVENT_MAIN_ROLE_LEVEL_CHANGE, OnLevelUp);
    }

    public void RemoveGlobalListener()
    {
        model.RemoveEventListener("EVENT_CHECK_BATTLE_TALK", CheckBattleTalk);
        model.RemoveEventListener("EVENT_CHECK_BATTLE_ROUND_GUIDE", CheckBattleRoundGuide);
        model.RemoveEventListener("EVENT_CHECK_BATTLE_FURY_GUIDE", CheckBattleFuryFullGuide);
        model.RemoveEventListener("EVENT_CHECK_BATTLE_REFRESH_MONSTER", CheckBattleRefreshMonster);
        model.RemoveEventListener("EVENT_BACK_TO_CITY", CheckBattleRoundBackToCity);
        model.RemoveEventListener("EVENT_BATTLE_UI_READY", this.checkBattleUIReady);
        model.RemoveEventListener("EVENT_CHECK_GROUP_DIRECT_COMPLETE", CheckGroupDirectComplete);
        model.RemoveEventListener("EVENT_GUIDE_GROUP_COMPLETE", GuideGroupComplete);
        model.RemoveEventListener("EVENT_GM_OPEN_STEP", GmOpenStep);
        model.RemoveEventListener("EVENT_CHECK_BATTLE_MONSTER_DIE", CheckBattleMonsterDie);
        mainRoleModel.RemoveEventListener(MainRoleModelEvent.EVENT_MAIN_ROLE_LEVEL_CHANGE, OnLevelUp);
    }

    /// <summary>
    /// 3 战斗中 - 战斗开始播放完毕后
    /// <param name="evt"></param>
    /// </summary>
    private void CheckBattleTalk(IEvent evt)
    {
        // eventData must be a string monster id; any other type makes the cast throw.
        string monsterId = (string)evt.eventData;
        var guideBattleNpcTalkTemplate = TemplateManager.inst.GetTemplate<GuideBattleNpcTalkTemplate>(monsterId);

        if(guideBattleNpcTalkTemplate != null)
        {
            model.OpenGuideTalkView(guideBattleNpcTalkTemplate.conversation);
        }
        else
        {
            // With no talk configured for this monster, the pending talk-end callback is still
            // invoked with false so its caller can continue.
            if(model.GuideTalkEndAction != null)
                model.GuideTalkEndAction(false);
        }
    }

    private void CheckBattleRoundGuide(IEvent evt)
    {
        if (battleModel.battleSystem != 3)
        {
            return;
        }

        // If a satisfied BattleMonsterDie guide led to a BattleUIReadyMyTurn check that returned
        // true, the round condition is not evaluated for this event.
        if(checkBattleUIReadyMyTurn())
        {
            return;
        }
        CheckCondition("BattleRound", evt.eventData);
    }

    /// <summary>
    /// 4 战斗中 - 怒气条满时
    /// <param name="evt"></param>
    /// </summary>
    private void CheckBattleFuryFullGuide(IEvent evt)
    {
        if (battleModel.battleSystem != 3)
        {
            return;
        }

        // GuideBattleTimes is one behind the battle being fought, so a value of 2 yields "3_N",
        // which the condition handler compares against the template's configured value.
        int curBattleTimes = model.GuideBattleTimes + 1;
        string strBattleTimes = curBattleTimes + "_N";
        CheckCondition("BattleFuryFull", strBattleTimes);
    }

    /// <summary>
    ///刷新怪物时
    /// <param name="evt"></param>
    /// </summary>
    private void CheckBattleRefreshMonster(IEvent evt)
    {
        if (battleModel.battleSystem != 3)
        {
            return;
        }

        int curBattleTimes = model.GuideBattleTimes + 1;
        // eventData must be a boxed Int64; unboxing a boxed int here throws. For example,
        // GuideBattleTimes 0 and 2 give the value "1_2".
        Int64 times = (Int64)evt.eventData;
        string str = curBattleTimes + "_" + times.ToString();
        CheckCondition("BattleRefreshMonster", str);
    }

    /// <summary>
    /// 5 战斗结束后
    /// <param name="evt"></param>
    /// </summary>
    private void CheckBattleRoundBackToCity(IEvent evt)
    {
        int curBattleTimes = model.GuideBattleTimes + 1;
        // Unlike the other battle-count checks, this passes a plain int with no suffix.
        CheckCondition("BattleRoundBackToCity", curBattleTimes);
    }

    private void checkBattleUIReady(IEvent evt)
    {
        // Only the first BattleFuryFull guide that is unfinished and not in a group below the
        // current completed group is examined, because the loop breaks after it. If that guide's
        // fury flag is not yet set, BattleUIReady is withheld; if no such guide exists,
        // BattleUIReady is checked.
        List<GuideSystemTemplate> fGuideList = GuideConditionManager.inst.GetGuideList("BattleFuryFull");

        if (null == fGuideList)
        {
            return;
        }

        int curCompleteId = model.GetCurCompleteGuideGroupId();

        foreach (var fGuide in fGuideList)
        {
            if (GuideStatusManager.inst.IsGroupFinish(fGuide.group))
            {
                continue;
            }

            if (fGuide.group < curCompleteId)
            {
                continue;
            }

            string fKey = GetTemplateKey(fGuide, "BattleFuryFull");
            bool fSatisfy = GuideConditionManager.inst.IsSatisfy(fKey);

            if (!fSatisfy)
            {
                return;
            }

            break;
        }

        CheckCondition("BattleUIReady", null);
    }

    private bool checkBattleUIReadyMyTurn()
    {
        // Unlike checkBattleUIReady, this skips unsatisfied guides and returns the result of the
        // BattleUIReadyMyTurn check at the first satisfied one, or false when none qualify.
        List<GuideSystemTemplate> fGuideList = GuideConditionManager.inst.GetGuideList("BattleMonsterDie");

        if (null == fGuideList)
        {
            return false;
        }

        int curCompleteId = model.GetCurCompleteGuideGroupId();

        foreach (var fGuide in fGuideList)
        {
            if (GuideStatusManager.inst.IsGroupFinish(fGuide.group))
            {
                continue;
            }

            if (fGuide.group < curCompleteId)
            {
                continue;
            }

            string fKey = GetTemplateKey(fGuide, "BattleMonsterDie");
            bool fSatisfy = GuideConditionManager.inst.IsSatisfy(fKey);

            if (!fSatisfy)
            {
                continue;
            }

            return CheckCondition("BattleUIReadyMyTurn", null);
        }

        return false;
    }

    private void UpgradeClassSkillSuccess(IEvent evt)
    {
        CheckCondition("UpSkill", null);
    }

    /// <summary>
    /// 1 战斗中 - 每回合每个角色出招前
    /// <param name="evt"></param>
    /// </summary>
    private void CheckBattleRoundBeforeMotionGuide(IEvent evt)
    {
        if (battleModel.battleSystem != 3)
        {
            return;
        }

        bool ret = CheckCondition("BattleRoundBeforeMotion", evt.eventData);
    }

    /// <summary>
    /// 2 战斗中 - 每回合每个角色出招后
    /// <param name="evt"></param>
    /// </summary>
    private void CheckBattleRoundBAfterMotionGuide(IEvent evt)
    {
        if (battleModel.battleSystem != 3)
        {
            return;
        }

        bool ret = CheckCondition("BattleRoundAfterMotion", evt.eventData);
    }

    private void CheckBattleMonsterDie(IEvent evt)
    {
        if (battleModel.battleSystem != 3)
        {
            return;
        }

        int curBattleTimes = model.GuideBattleTimes + 1;
        Int64 times = (Int64)evt.eventData;
        string str = curBattleTimes + "_" + times.ToString();
        CheckCondition("BattleMonsterDie", str);
    }

    private void PutOnEquip(IEvent evt)
    {
    }

    private void GmOpenStep(IEvent obj)
    {
        // Parsing the ToString form accepts both a boxed number and a numeric string; any other
        // text throws FormatException.
        int guideId = int.Parse(obj.eventData.ToString());
        GuideSystemTemplate mainGuideTemplate = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideId);

        if(null != mainGuideTemplate)
        {
            // The group's finished flag is cleared and the guide is opened directly, without
            // checking its start conditions.
            GuideStatusManager.inst.SetGroupFinish(mainGuideTemplate.group, false);

            model.SetGuideId(mainGuideTemplate.guide_id);
            model.OpenView();
        }
    }

    private void GuideGroupComplete(IEvent obj)
    {
        CheckCondition("CompleteGuideGroup", obj.eventData);
    }

    private void CheckGroupDirectComplete(IEvent obj)
    {
        GuideSystemTemplate template = obj.eventData as GuideSystemTemplate;
        // Only the presence of a GroupComplete completion condition matters here; its value is
        // never compared.
        string tValue = GetConditionValue(template.complete_condition_2dList, "GroupComplete");

        if (null != tValue)
        {
            DebugUtil.Log("引导组直接完成:CheckGuideTeminal----group = " + template.group);

            cs_10016 csmessage = new cs_10016();
            csmessage.group_id = template.group;
            // The server is told only outside battle, but the local finished state below is
            // updated either way.
            if (battleModel.isInBattle ==false)
                Manager.Instance.socketManager.Send(10016, csmessage);
            
            // This id is what CheckCondition compares later groups against, so guides only open
            // for groups numbered above it.
            model.SetCurCompleteGuideGroupId(template.group);
            GuideStatusManager.inst.SetGroupFinish(template.group, true);
            model.SetGuideId(-1);

            model.CloseView();
            // The controller also listens for this event, so GuideGroupComplete runs and checks
            // guides whose condition is CompleteGuideGroup.
            model.DispatchEvent(new CustomEvent("EVENT_GUIDE_GROUP_COMPLETE", template.group));

            if (model.GuideEndAction != null)
                model.GuideEndAction();

            if (model.GuideEndActionEnemy != null)
                model.GuideEndActionEnemy();

            if (battleModel.isInBattle == false)
                chatModel.DispatchEvent(new CustomEvent("EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE", null));

            // GuidingProcecing is cleared before a queued action runs, because that action sets it
            // to true again when it opens its guide.
            model.GuidingProcecing = false;

            GuideActionInfo info = model.catchGuideAction;

            // At most one queued action, the one exposed by catchGuideAction, is run per completed
            // group, and it is then removed from the queue.
            if(info != null)
            {
                info.catchGuideAciton();
                model.CatchGuideActions.Remove(info);
            }
        }
    }

    private void OnCheckNextGuide(IEvent obj)
    {
    }

    private void OnLevelUp(IEvent obj)
    {
        // The current player level is the value compared by the condition handler; SatisfyAll
        // checks Level again by exact match.
        CheckCondition("Level", SelfPlayer.inst[PlayerInfoType.Level]);
    }
    public static void UpdateGuideList()
    {
        // Two passes over every template: the first indexes each guide under each start condition
        // type and under the prefixed name of each completion condition type, and the second
        // groups guides by group number.
        var guideList = Manager.Instance.templateManager.GetTemplateList<GuideSystemTemplate>();

        guideList.ForEach(delegate(GuideSystemTemplate template)
        {
            template.condition_2dList.ForEach(arr => GuideConditionManager.inst.UpdateGuide(arr[0], template));
            template.complete_condition_2dList.ForEach(arr => GuideConditionManager.inst.UpdateGuide(GetTerminalKey(arr[0]), template));
        });
        
        guideList.ForEach(delegate(GuideSystemTemplate template)
        {
            GuideConditionManager.inst.UpdateGuideGroup(template.group, template);
        });
    }


    private static string GetTerminalKey(string key)
    {
        // The prefix keeps completion lists apart from start lists in the same index; "Level"
        // becomes "complete_Level".
        return "complete_"+ key;
    }

    public void Update(int count, float deltaTime)
    {
    }

    private void CheckGuideTeminal(string conditionType, object currValue)
    {
        // Unlike CheckGroupDirectComplete, finishing a group here does not update the current
        // completed group id and does not run end callbacks or queued actions.
        List<GuideSystemTemplate> fGuideList = GuideConditionManager.inst.GetGuideList(GetTerminalKey(conditionType));

        if (null == fGuideList)
        {
            return;
        }

        foreach (var fGuide in fGuideList)
        {

            if (GuideStatusManager.inst.IsGroupFinish(fGuide.group))
            {
                continue;
            }

            // The template's configured value for this condition type, or null if it has none, is
            // matched against the current value.
            string tValue = GetConditionValue(fGuide.complete_condition_2dList, conditionType);
            bool tSatisfy = conditionHandler.HandleRequest(conditionType, tValue, currValue);

            if (tSatisfy)
            {
                DebugUtil.Log("引导组完成:CheckGuideTeminal----group = " + fGuide.group);

                cs_10016 csmessage = new cs_10016();
                csmessage.group_id = fGuide.group;
                if (battleModel.isInBattle == false)
                    Manager.Instance.socketManager.Send(10016, csmessage);

                GuideStatusManager.inst.SetGroupFinish(fGuide.group, true);
                model.SetGuideId(-1);

                model.CloseView();
                model.DispatchEvent(new CustomEvent("EVENT_GUIDE_GROUP_COMPLETE", fGuide.group));
            }
        }
    }

    private bool CheckCondition(string conditionType, object currValue)
    {
        // Completion is checked before start conditions, so a group finished by this event is
        // skipped by the IsGroupFinish test below.
        CheckGuideTeminal(conditionType, currValue);
        
        List<GuideSystemTemplate> fGuideList = GuideConditionManager.inst.GetGuideList(conditionType);
        
        if (null == fGuideList)
        {
            return false;
        }

        foreach(var template in fGuideList)
        {
            if (GuideStatusManager.inst.IsGroupFinish(template.group))
            {
                continue;
            }
            string tValue = GetConditionValue(template.condition_2dList, conditionType);
            // The handler compares the configured value with the event value according to the
            // condition type.
            bool tSatisfy = conditionHandler.HandleRequest(conditionType, tValue, currValue);

            string key = GetTemplateKey(template, conditionType);

            // Flags are stored per guide and condition type and persist between events, so a guide
            // with several conditions can be satisfied by different events over time.
            GuideConditionManager.inst.UpdateSatisfy(key, tSatisfy);

            bool bSatisfyAll = SatisfyAll(template);

            // The loop ends at the first fully satisfied guide, whether or not that guide opens.
            if(bSatisfyAll)
            {
                DebugUtil.Log("触发引导:guide_id = " + template.guide_id);

                int curGroup = model.GetCurCompleteGuideGroupId();

                // A guide opens only when some group has been completed, its group is later than
                // that one, and it is neither the current guide nor the one whose talk is showing.
                // For example, current group 3 and a template in group 5 pass.
                if (curGroup >= 0 && template.group > curGroup && (template.guide_id != model.GetGuideId()&&(template.guide_id != model.guideIdTalking)))
                {
                    {
                        int tGuideId = template.guide_id;


                        // A nonzero pre_talk_id shows an NPC conversation first; the talk-end
                        // callback then opens the guide.
                        if (template.pre_talk_id!=0)
                        {
                            int pre_talk_id = template.pre_talk_id;
                            Action action = delegate
                            {
                                GuideNpcTalkTemplate guideNpcTalk = TemplateManager.inst.GetTemplate<GuideNpcTalkTemplate>(pre_talk_id);
                                model.guideIdTalking = tGuideId;
                                model.OpenGuideTalkView(guideNpcTalk.conversation);
                                model.GuidingProcecing = true;
                                model.GuideTalkEndAction = delegate(bool ignore)
                                {
                                    model.GuideTalkEndAction = null;
                                    model.SetGuideId(tGuideId);
                                    model.OpenView();
                                };
                            };

                            // While another guide is in progress, the opening is queued in
                            // CatchGuideActions rather than shown at once.
                            if (model.GuidingProcecing)
                            {
                                GuideActionInfo info = new GuideActionInfo();
                                info.guideId = tGuideId;
                                info.catchGuideAciton = action;
                                model.CatchGuideActions.Add(info);
                            }
                            else
                            {
                                action();
                            }


                        }
                        else
                        {
                            Action fun = delegate
                            {
                                model.GuidingProcecing = true;
                                model.SetGuideId(template.guide_id);
                                model.OpenView();
                            };

                            if (model.GuidingProcecing)
                            {
                                GuideActionInfo info = new GuideActionInfo();
                                info.guideId = tGuideId;
                                info.catchGuideAciton = fun;
                                model.CatchGuideActions.Add(info);
                            }
                            else
                            {
                                fun();
                            }
                           

                        }

                        return true;
                    }
                }
                else if (template.guide_id != model.GetGuideId())
                {
                    return true;
                }

                return false;
            }
            
        }
        return false;
    }

    private bool SatisfyAll(GuideSystemTemplate template)
    {
        // Every start condition must have its stored flag set; one false flag fails the whole
        // template.
        foreach(var condition in template.condition_2dList)
        {
            string key = GetTemplateKey(template, condition[0]);

            if(string.IsNullOrEmpty(key))
                continue;

            bool satisfy = GuideConditionManager.inst.IsSatisfy(key);

            // Level is evaluated live and needs exact equality: a condition of 10 holds only while
            // the level is exactly 10, not above it.
            if("Level" == condition[0])
            {
                Int64 level = SelfPlayer.inst[PlayerInfoType.Level];

                if(level == int.Parse(condition[1]))
                {
                    satisfy = true;
                }
                else
                {
                    satisfy = false;
                }
            }

            if (!satisfy)
                return false;
        }

        return true;
    }

    private string GetTemplateKey(GuideSystemTemplate template, string conditionType)
    {
        // For example, guide 101 and "BattleRound" give "guide_101_BattleRound", the same key used
        // by UpdateSatisfy, IsSatisfy and the UI-ready checks.
        return "guide_" + template.guide_id + "_" + conditionType;
    }

    private string GetConditionValue(List<string[]> conditions, string conditionName)
    {
        // Find returns the first entry with this name, or null when there is none; a matched entry
        // must have at least two elements for arr[1].
        string[] arr = conditions.Find(delegate(string[] condition)
        {
            return condition[0] == conditionName;
        });

        return arr == null ? null : arr[1];
    }
}
