/*
 * Bridges the battle model to the socket layer and the battle view. Events raised on BattleModel
 * become outgoing cs_ requests, and incoming sc_ messages routed through handleSocketMsg are
 * written back into BattleModel, the guide, bag and chat models, or shown as short messages.
 * Listeners are attached only in InjectOtherModels, so InjectModel must run first; Dispose
 * detaches the listeners and the tick. Every tick, UpdateAIAction drains a queue of AI actions
 * that the 11023, 11025 and 11026 handlers push onto the model. Battle system 3 adds guide checks
 * that can block player input or replace its target.
 */
using System.Collections.Generic;
using pb;
using Interface.Base;
using sc;
using System;
using UnityEngine;

public class BattleController : IController, IModelInjection, IManagerInjection, ISocketHandler, IDisposable, ITick
{
	/// <summary>
	/// Set by InjectModel. Every handler and the tick read it, so it must be non-null before events
	/// or socket messages arrive.
	/// </summary>
	private BattleModel model;
    private LoginModel loginModel;
    private MainViewModel mainViewModel;
    private GuideModel guideModel;
    private ChatModel chatModel;
    private BagModel bagModel;
	/// <summary>
	/// Created lazily from the loaded prefab in OpenBattleViewResult and then reused; it stays null
	/// until the first open request.
	/// </summary>
	private BattleView bv;

	/// <summary>
	/// Countdown that throttles AI move sends. A negative value means the next move action is sent
	/// on the next tick, and it is reset to -1 whenever an AI action finishes.
	/// </summary>
	public float moveTimeInterval = -1;

    /**战斗逻辑执行间隔时间*/
    public float delayInterval = 0.5f;

	public BattleController()
	{
        // Registers with the tick manager at construction, before any model is injected, which is
        // why Update checks model for null; Dispose removes the tick again.
        Manager.Instance.tickManager.AddTick(this);//battle controller 无法ui激活，加入tick
	}

	//关闭战斗界面
	private void OnCloseBattleView(IEvent e)
	{
		if (bv != null)
		{
			bv.Show(false);
		}
	}

	private void OnOpenBattleView(IEvent e)
	{
        // The prefab is loaded only once. Later opens reuse bv and call OpenBattleViewResult
        // directly with a null GameObject, which works because o is read only while bv is still
        // null.
        if (bv == null)
        {
            ViewUtils.LoadView("BattleView", "BattleViewAtlas", OpenBattleViewResult);
        }
        else
        {
            OpenBattleViewResult();
        }
	}

    private void OpenBattleViewResult(GameObject o = null)
    {
        // The main view is closed on every open, whether the battle view ends up shown or hidden.
        mainViewModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_MAIN_VIEW"));
        if (bv == null)
        {
            bv = NGUITools.AddMissingComponent<BattleView>(o);
            bv.parent = GameUITools.background.gameObject;
        }

        // Visibility follows model.isInBattle, so an open request outside a battle still creates
        // the view but leaves it hidden.
        if (model.isInBattle)
        {
            bv.Show(true);
        }
        else
        {
            bv.Show(false);
        }
    }

	/// <summary>
	/// Switches the view on the model's in-battle flag. When a battle of system 3 ends, it also
	/// clears GuidingBattleFobitMsg, undoing the flag that handleSocket11001 set at battle start.
	/// </summary>
	private void OnIsInBattle(IEvent e)
	{
		if (model.isInBattle)
		{
			OnOpenBattleView(e);
		}
		else
		{
            //指引新手战结束
            if (model.battleSystem == 3)
                bagModel.GuidingBattleFobitMsg = false;
			OnCloseBattleView(e);
		}
	}

    private void OnRequestBattleInfo(IEvent e)
    {
        cs_11002 cs = new cs_11002();

        // Passes SendTimeoutCall a callback that shows the loading view with the connecting text;
        // the object list later arriving in 11002 is handed to model.InitBattleObjectDict.
        Manager.Instance.socketManager.SendTimeoutCall((short)(short)CMDType.CS_11002, cs, (short)CMDType.SC_11002, delegate()
        {
            LoadingView.ShowLoadingView(true, "连接中", 5);
        });
    }

    private void OnSendBattleInitPercent(IEvent e)
    {
        // eventData must be a boxed float. The percent is rounded up before sending, e.g. 42.1
        // becomes 43 and 42.0 stays 42.
        float percent = (float)(e.eventData);
        cs_11003 cs = new cs_11003();
		cs.percent = Mathf.CeilToInt(percent);
        DebugUtil.Log("loading percent = " + cs.percent);
        Manager.Instance.socketManager.Send((short)(short)CMDType.CS_11003, cs);
    }

    private void OnSendLaunchBomb(IEvent e)
    {
        // By default the target is the event's Vector2; in battle system 3 the guide checks below
        // can cancel the launch or replace the target.
        Vector2 vec = (Vector2)(e.eventData);

        if (model.battleSystem == 3)
        {

            // The launch is dropped silently while the guide holds the round start or a UI guide
            // step is active.
            if (guideModel.GuideRoundBeginLimit || guideModel.IsCurrentGuideUIGuide())
                return;

            //指引状态下点击冲刺 提示
            if (guideModel.GuidingMoving || guideModel.GuidingUsingSkill || guideModel.GuidingUsingSkillBlockVisible || guideModel.GuidingGetSkill)
            {
                // During the move, skill-use, skill-block or get-skill guide steps, a launch is
                // refused with a hint instead of being sent.
                GameUITools.ShowMsg("要按指引进行操作哦！" , false);
                return;
            }

            //使用道具界面引导时 直接点开始冲刺
            GuideSystemTemplate template = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(guideModel.GetGuideId());
            // For DropBox and UsingSelfSkill guide steps the launch is swallowed without any
            // message.
            if (template != null)
            {
                if (template.guide_type == "DropBox" || template.guide_type=="UsingSelfSkill")
                {
                    return;
                }
            }

            // In the base operation guide step the template can fix the target. explore is split
            // with ParseFieldToArray and its first two entries are parsed as x and y, e.g. entries
            // "0.5" and "-0.2" give (0.5, -0.2). An empty explore, fewer than two entries or a
            // missing template keep the tapped vector.
            if (guideModel.GuidingBaseOpperation)
            {
                if (template != null)
                {
                    if (string.IsNullOrEmpty(template.explore))
                    {
                        vec = (Vector2)(e.eventData);
                    }
                    else
                    {
                        string[] parStr = TemplateUtil.ParseFieldToArray(template.explore, "");
                        if (parStr != null && parStr.Length > 1)
                        {
                            // float.Parse reads the entries in the current culture's number
                            // format, so they must be plain numeric text.
                            float x = float.Parse(parStr[0]);
                            float y = float.Parse(parStr[1]);
                            vec = new Vector2(x, y);
                        }
                        else
                            vec = (Vector2)(e.eventData);
                    }
                }
                else
                    vec = (Vector2)(e.eventData);

                // The guide step is marked complete here, before the request is sent, so these
                // flags are already cleared whatever ret handleSocket11007 later reports.
                guideModel.GuidingBaseOpperation = false;
                guideModel.GuidingHideHandRequie = false;
                guideModel.CurrentGuideComplete();
               
            }
            else
                vec = (Vector2)(e.eventData);
            
        }
        else
            vec = (Vector2)(e.eventData);


        cs_11007 cs = new cs_11007();
        // Coordinates travel as integers scaled by 10000 and truncated toward zero, e.g. 0.12345
        // becomes 1234 and -0.12345 becomes -1234. The explosion and position requests use the
        // same scaling.
        cs.x = (int)(vec.x * 10000);
		cs.y = (int)(vec.y * 10000);
		DebugUtil.Log("cs11007");
		DebugUtil.Log(cs.x);
		DebugUtil.Log(cs.y);
        // Rejections are reported by handleSocket11007, which shows a message for ret 1 and 2
        // only.
        Manager.Instance.socketManager.SendTimeoutCall((short)(short)CMDType.CS_11007, cs, (short)CMDType.CS_11007, delegate()
        {
            LoadingView.ShowLoadingView(true, "连接中", 5);
        });
    }

    private void OnSendExplosionBomb(IEvent e)
    {
        // eventData must be an object array in this order: Vector2 position, int bullet id, bool
        // border flag, int target object id. Any other order makes the unboxing casts throw
        // InvalidCastException.
        object[] args = (object[])e.eventData;
        Vector2 vec = (Vector2)args[0];
        int bulletId = (int)args[1];
        bool isBorder = (bool)args[2];
        int tagId = (int)args[3];

        cs_11016 cs = new cs_11016();
        cs.x = (int)(vec.x * 10000);
        cs.y = (int)(vec.y * 10000);
        cs.bullet_id = bulletId;
        cs.is_border = isBorder;
        cs.tg_obj_id = tagId;

        // Sent with plain Send, without the timeout callback that the turn-level requests use.
        Manager.Instance.socketManager.Send((short)(short)CMDType.CS_11016, cs);
    }

    private void OnQuitBattle(IEvent e)
    {
        cs_11012 cs = new cs_11012();
        // handleSocket11012 calls model.BattleQuit only for ret 0; the other known ret values just
        // show a message.
        Manager.Instance.socketManager.SendTimeoutCall((short)(short)CMDType.CS_11012, cs, (short)CMDType.CS_11012, delegate()
        {
            LoadingView.ShowLoadingView(true, "连接中", 5);
        });
    }

    private void OnFightObjCrash(IEvent e)
    {
        // eventData is the boxed int id of the fighting object that crashed.
        int objId = (int)e.eventData;
        cs_11018 cs = new cs_11018();
        cs.obj_id = objId;
        Manager.Instance.socketManager.Send((short)(short)CMDType.CS_11018, cs);
    }

    private void OnSyncPosition(IEvent e)
    {
        // In battle system 3, position updates are suppressed during the base operation, skill-use
        // and get-skill guide steps. They are also suppressed while GuideBattleTimes is below 2,
        // unless the move guide step is active.
        if (model.battleSystem == 3)
        {
            if (guideModel.GuidingBaseOpperation || guideModel.GuidingUsingSkill || guideModel.GuidingGetSkill)
                return;

            if ((guideModel.GuideBattleTimes < 2 && !guideModel.GuidingMoving))
                return;
        }

        // eventData must be an object array holding the int object id, the bool fall flag and the
        // Vector2 position, in that order.
        object[] args = (object[])e.eventData;
        int objId = (int)args[0];
        bool isFall = (bool)args[1];
        Vector2 vec = (Vector2)args[2];
        cs_11009 cs = new cs_11009();
        cs.is_fall = isFall;
        cs.obj_id = objId;
        cs.x = (int)(vec.x * 10000);
        cs.y = (int)(vec.y * 10000);
        Manager.Instance.socketManager.Send((short)(short)CMDType.CS_11009, cs);

		// During the move guide step, the guide model receives the synced position only after the
		// request has gone out.
		if (guideModel.GuidingMoving)
			guideModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_BATTLE_SYC_POS", vec));	
    }

    private void OnSelectSkill(IEvent e)
    {
        cs_11005 cs = new cs_11005();
        // eventData is the boxed int skill id; handleSocket11005 turns the reply's ret code into a
        // rejection message.
        cs.skill_id = (int)(e.eventData);
        Manager.Instance.socketManager.SendTimeoutCall((short)(short)CMDType.CS_11005, cs, (short)CMDType.CS_11005, delegate()
        {
            LoadingView.ShowLoadingView(true, "连接中", 5);
        });
    }

    private void OnSendFaceTo(IEvent e)
    {
        cs_11022 cs = new cs_11022();
        // eventData is a boxed int direction, copied into the request unchanged.
        cs.dir = (int)(e.eventData);
        Manager.Instance.socketManager.Send((short)(short)CMDType.CS_11022, cs);
    }

    private void OnSendMyAuto(IEvent e)
    {
        // Only requests the change; the model's own auto flag is updated solely by
        // handleSocket11015.
        bool isAuto = (bool)e.eventData;
        cs_11014 cs = new cs_11014();
        cs.is_auto = isAuto;
        Manager.Instance.socketManager.SendTimeoutCall((short)(short)CMDType.CS_11014, cs, (short)CMDType.CS_11014, delegate()
        {
            LoadingView.ShowLoadingView(true, "连接中", 5);
        });
    }

    private void OnSendPass(IEvent e)
    {
        // Skips the player's turn; handleSocket11013 shows a message for ret 0 and ret 1.
        cs_11013 cs = new cs_11013();
        Manager.Instance.socketManager.SendTimeoutCall((short)(short)CMDType.CS_11013, cs, (short)CMDType.CS_11013, delegate()
        {
            LoadingView.ShowLoadingView(true, "连接中", 5);
        });
    }

	/// <summary>
	/// Every battle event is listened for on BattleModel. UnregisterEventHandlers must list the
	/// same name and handler pairs so that Dispose removes each one.
	/// </summary>
	private void RegisterEventHandlers()
	{
		model.AddEventListener("EVENT_BATTLE_SHOW_BATTLE_VIEW", OnOpenBattleView);
		model.AddEventListener("EVENT_BATTLE_CLOSE_BATTLE_VIEW", OnCloseBattleView);
        model.AddEventListener("EVENT_BATTLE_REQUEST_BATTLE_INFO", OnRequestBattleInfo);
        model.AddEventListener("EVENT_BATTLE_SEND_BATTLE_INIT_PERCENT", OnSendBattleInitPercent);
        model.AddEventListener("EVENT_BATTLE_IS_IN_BATTLE", OnIsInBattle);
        model.AddEventListener("EVENT_BATTLE_SEND_LAUNCH", OnSendLaunchBomb);
        model.AddEventListener("EVENT_BATTLE_SEND_LAUNCH_END", OnSendExplosionBomb);
        model.AddEventListener("EVENT_BATTLE_SEND_QUIT_BATTLE", OnQuitBattle);
        model.AddEventListener("EVENT_BATTLE_SEND_PLAYER_CRASH", OnFightObjCrash);
        model.AddEventListener("EVENT_BATTLE_SYNC_POSITION", OnSyncPosition);
        model.AddEventListener("EVENT_BATTLE_SELECT_SKILL", OnSelectSkill);
        model.AddEventListener("EVENT_BATTLE_SEND_FACE_TO", OnSendFaceTo);
        model.AddEventListener("EVENT_BATTLE_SEND_PASS", OnSendPass);
        model.AddEventListener("EVENT_BATTLE_SEND_MY_AUTO", OnSendMyAuto);
    }

    private void UnregisterEventHandlers()
    {
        model.RemoveEventListener("EVENT_BATTLE_SHOW_BATTLE_VIEW", OnOpenBattleView);
        model.RemoveEventListener("EVENT_BATTLE_CLOSE_BATTLE_VIEW", OnCloseBattleView);
        model.RemoveEventListener("EVENT_BATTLE_REQUEST_BATTLE_INFO", OnRequestBattleInfo);
        model.RemoveEventListener("EVENT_BATTLE_SEND_BATTLE_INIT_PERCENT", OnSendBattleInitPercent);
        model.RemoveEventListener("EVENT_BATTLE_IS_IN_BATTLE", OnIsInBattle);
        model.RemoveEventListener("EVENT_BATTLE_SEND_LAUNCH", OnSendLaunchBomb);
        model.RemoveEventListener("EVENT_BATTLE_SEND_LAUNCH_END", OnSendExplosionBomb);
        model.RemoveEventListener("EVENT_BATTLE_SEND_QUIT_BATTLE", OnQuitBattle);
        model.RemoveEventListener("EVENT_BATTLE_SEND_PLAYER_CRASH", OnFightObjCrash);
        model.RemoveEventListener("EVENT_BATTLE_SYNC_POSITION", OnSyncPosition);
        model.RemoveEventListener("EVENT_BATTLE_SELECT_SKILL", OnSelectSkill);
        model.RemoveEventListener("EVENT_BATTLE_SEND_FACE_TO", OnSendFaceTo);
        model.RemoveEventListener("EVENT_BATTLE_SEND_PASS", OnSendPass);
        model.RemoveEventListener("EVENT_BATTLE_SEND_MY_AUTO", OnSendMyAuto);
    }

    /// <summary>
    /// Registers this object for each battle code. handleSocketMsg needs a matching case for every
    /// code listed, and UnregisterSocketHandlers has to list the same codes.
    /// </summary>
    private void RegisterSocketHandlers()
    {
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11001, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11002, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11003, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11004, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11005, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11006, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11007, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11008, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11009, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11010, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11011, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11012, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11013, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11014, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11015, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11016, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11099, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11019, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11021, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11020, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11023, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11024, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11025, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11026, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11027, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11028, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11029, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11030, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11031, this);
        Manager.Instance.socketManager.RegisterListener((short)CMDType.SC_11098, this);
    }

    /// <summary>
    /// Listeners are removed by code alone, so this list has to mirror RegisterSocketHandlers or a
    /// code stays routed to a disposed controller.
    /// </summary>
    private void UnregisterSocketHandlers()
    {
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11001);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11002);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11003);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11004);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11005);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11006);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11007);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11008);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11009);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11010);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11011);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11012);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11013);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11014);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11015);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11016);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11099);

        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11019);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11021);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11020);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11023);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11024);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11025);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11026);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11027);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11028);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11029);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11030);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11031);
        Manager.Instance.socketManager.UnRegisterListener((short)CMDType.SC_11098);
    }

    /// <summary>
    /// Runs at most one AI action at a time. It pops the next action when none is current, waits
    /// for delayInterval to go negative, then sends according to the action type until the action's
    /// own interval runs out.
    /// </summary>
    public void UpdateAIAction(int count, float deltaTime)
    {
        delayInterval -= deltaTime;
        // While the queue is empty, delayInterval is reset to 0.5 on every tick. A freshly popped
        // action therefore waits the full half second; with deltaTime 0.1 it first runs about five
        // ticks later.
        if (model.currentAction == null)
        {
            model.currentAction = model.PopAIAction();
            delayInterval = 0.5f;
        }
        // delayInterval is not reset again until the next pop, so attack and fly actions are sent
        // on every tick for as long as the action stays current.
        if (model.currentAction != null && delayInterval < 0)
        {
            switch (model.currentAction.GetActionType())
            {
                case BattleConst.BattleAIActionType.attack:
                    model.SendAutoLaunch(model.currentAction as AIAttack);
                    break;
                case BattleConst.BattleAIActionType.fly://AI 飞出去
                    model.SendAutoFly(model.currentAction as AIFly);
                    break;
                case BattleConst.BattleAIActionType.move:
                    // Moves are throttled: a send happens when the countdown is negative, and the
                    // countdown then restarts at 0.1. With deltaTime 0.02 a move is sent on tick 1
                    // and then again about every sixth tick.
                    if (moveTimeInterval < 0)
                    {
                        moveTimeInterval = 0.1f;
                        model.SendAutoMove(model.currentAction as AIMove);
                    }
                    moveTimeInterval -= deltaTime;
                    break;
                default:
                    model.currentAction = null;
                    break;
            }
            // SetUpdateInterval is called with deltaTime on every tick that runs the action. Once
            // GetUpdateInterval drops below zero the action is cleared, and moveTimeInterval
            // returns to -1 so the next move action sends at once.
            model.currentAction.SetUpdateInterval(deltaTime);
            if (model.currentAction.GetUpdateInterval() < 0)
            {
                model.currentAction = null;
                moveTimeInterval = -1;
            }
        }
    }

    #region ITick implementation

    /// <summary>
    /// Does nothing until InjectModel has set model, since the tick is registered in the
    /// constructor.
    /// </summary>
    public void Update(int count, float deltaTime)
    {
        if (model != null)
        {

			UpdateAIAction(count, deltaTime);

        }
    }

    #endregion

    #region IModelInjection Members

    public int ModelId
    {
        get 
        {
            return ((int)ModelType.ModelBattle);
        }
    }

    public void InjectModel(IModel modelI)
    {
        model = modelI as BattleModel;
    }

	#endregion

	#region IModelInjection Members

    /// <summary>
    /// The order of this array fixes the indices that InjectOtherModels reads, so adding or
    /// reordering an entry means changing both.
    /// </summary>
    public int[] OtherModelId
    {
        get
        {
            return new int[] { (int)ModelType.ModelLogin, 
                                (int)ModelType.ModelMainView, 
                                (int)ModelType.ModelGuide,
                                (int)ModelType.ModelChat,
                                (int)ModelType.ModelBag, };
        }
    }

    /// <summary>
    /// Expects modelsI in OtherModelId order. It wires the event and socket listeners only after
    /// storing the models, and those listeners also need model already set by InjectModel.
    /// </summary>
    public void InjectOtherModels(List<IModel> modelsI)
	{
		loginModel = modelsI[0] as LoginModel;
		mainViewModel = modelsI[1] as MainViewModel;
        guideModel = modelsI[2] as GuideModel;
        chatModel = modelsI[3] as ChatModel;
        bagModel = modelsI[4] as BagModel;

        RegisterEventHandlers();
        RegisterSocketHandlers();
	}
	#endregion

	#region IManagerInjection Implementation

	public void InjectManager(IManager managerI)
	{
    }

    #endregion

    #region ISocketHandler implementation

    /// <summary>
    /// Casts proto to the sc_ type that matches cmdCode. Codes 11017, 11018 and 11022, as well as
    /// codes without a case, are accepted and ignored.
    /// </summary>
    public void handleSocketMsg(int cmdCode, object proto)
    { 
        switch (cmdCode)
        {
            case (int)CMDType.SC_11001:
                handleSocket11001((sc_11001)proto);
                break;
            case (int)CMDType.SC_11002:
                handleSocket11002((sc_11002)proto);
                break;
            case (int)CMDType.SC_11003:
                handleSocket11003((sc_11003)proto);
                break;
            case (int)CMDType.SC_11004:
                handleSocket11004((sc_11004)proto);
                break;
            case (int)CMDType.SC_11005:
                handleSocket11005((sc_11005)proto);
                break;
            case (int)CMDType.SC_11006:
                handleSocket11006((sc_11006)proto);
                break;
            case (int)CMDType.SC_11007:
                handleSocket11007((sc_11007)proto);
                break;
            case (int)CMDType.SC_11008:
                handleSocket11008((sc_11008)proto);
                break;
            case (int)CMDType.SC_11009:
                handleSocket11009((sc_11009)proto);
                break;
            case (int)CMDType.SC_11010:
                handleSocket11010((sc_11010)proto);
                break;
            case (int)CMDType.SC_11011:

                handleSocket11011((sc_11011)proto);
                break;
            case (int)CMDType.SC_11012:
                handleSocket11012((sc_11012)proto);
                break;
            case (int)CMDType.SC_11013:
                handleSocket11013((sc_11013)proto);
                break;
            case (int)CMDType.SC_11014:
                handleSocket11014((sc_11014)proto);
                break;
            case (int)CMDType.SC_11015:
                handleSocket11015((sc_11015)proto);
                break;
            case (int)CMDType.SC_11016:
                handleSocket11016((sc_11016)proto);
                break;
            case (int)CMDType.SC_11099:
                handleSocket11099((sc_11099)proto);
                break;
			case (int)CMDType.SC_11019:
				handleSocket11019((sc_11019)proto);
                break;
            case (int)CMDType.SC_11021:
                handleSocket11021((sc_11021)proto);
                break;
            case (int)CMDType.SC_11020:
                handleSocket11020((sc_11020)proto);
                break;
            case (int)CMDType.SC_11023:
                handleSocket11023((sc_11023)proto);
                break;
            case (int)CMDType.SC_11024:
                handleSocket11024((sc_11024)proto);
                break;
            case (int)CMDType.SC_11025:
                handleSocket11025((sc_11025)proto);
                break;
            case (int)CMDType.SC_11026:
                handleSocket11026((sc_11026)proto);
                break;
            case (int)CMDType.SC_11027:
                handleSocket11027((sc_11027)proto);
                break;
            case (int)CMDType.SC_11028:
                handleSocket11028((sc_11028)proto);
                break;
            case (int)CMDType.SC_11029:
                handleSocket11029((sc_11029)proto);
                break;
            case (int)CMDType.SC_11030:
                handleSocket11030((sc_11030)proto);
                break;
            case (int)CMDType.SC_11031:
                handleSocket11031((sc_11031)proto);
                break;
            case (int)CMDType.SC_11098:
                handleSocket11098((sc_11098)proto);
                break;
			case (int)CMDType.SC_11017:
				break; 
			case (int)CMDType.SC_11018:
				break; 
			case (int)CMDType.SC_11022:
				break;
        } 
    }

    /// <summary>
    /// Reverses the constructor and the injection by removing both sets of listeners and the tick;
    /// bv is left untouched.
    /// </summary>
    public void Dispose()
    {
        UnregisterEventHandlers();
        UnregisterSocketHandlers();
        Manager.Instance.tickManager.RemoveTick(this);
    }
    #endregion

    private void handleSocket11001(sc_11001 sc)
    {
        // Map and battle system are stored first. The system value then decides whether the multi
        // loading view opens (1) and whether guide mode is prepared (3); OnIsInBattle undoes the
        // guide flag when the battle ends.
        model.mapId = sc.map_id;
        model.battleSystem = sc.system;

        if (sc.system == 1)
        {
            BattleMultiLoadingView.instance.ShowMultiLoading(sc.my_team, sc.their_team);
        }

        if (model.battleSystem == 3)
        {
            //指引战斗指令5命令停止 chat消息弹板打开
            bagModel.GuidingBattleFobitMsg = true;
            //所有面板都隐藏 指引mask不能显示出来
            chatModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_ALL_VIEW_BUT_MAIN_PANEL"));
        }
    }

    private void handleSocket11002(sc_11002 sc)
    {
        model.InitBattleObjectDict(sc.obj_list);
    }

    private void handleSocket11003(sc_11003 sc)
    {
        DebugUtil.Log(sc.user_id + " 进度 " + sc.percent);
        // Progress for a user is dropped when the multi loading view is not showing.
        if (BattleMultiLoadingView.instance.isShowing)
        {
            BattleMultiLoadingView.instance.SetLoadingProgress(sc.user_id, sc.percent);
        }
    }

    private void handleSocket11004(sc_11004 sc)
    {

        // The selected normal skill is cleared after the turn update, so a skill chosen earlier
        // does not carry into the new turn. BattleStart runs only when the updated battleType is
        // 1.
        model.UpdateBattleTypeAndTurn(sc);
        //发动技能本回合开始后重置技能
        model.currentMySelectNormalSkillId = 0;
        if (model.battleType == 1)
        {
            model.BattleStart();
        }
    }

    private void handleSocket11005(sc_11005 sc)
    {
        int ret = sc.ret;
        // ret 0 means success and shows nothing, 1 through 10 each show a rejection message, and
        // any other value is ignored.
        switch (ret)
        {
            case 0:
                break;
            case 1:
                GameUITools.ShowMsg("尚未轮到你出手");
                break;
            case 2:
                GameUITools.ShowMsg("你已选择技能，可以发射了");
                break;
            case 3:
                GameUITools.ShowMsg("怒气不足");
                break;
            case 4:
                GameUITools.ShowMsg("行动值不足");
                break;
            case 5:
                GameUITools.ShowMsg("技能还在冷却中，选择别的技能吧");
                break;
            case 6:
                GameUITools.ShowMsg("次数上限");
                break;
            case 7:
                GameUITools.ShowMsg("该回合已出过手");
                break;
            case 8:
                GameUITools.ShowMsg("该技能不存在");
                break;
            case 9:
                GameUITools.ShowMsg("封印状态下无法使用技能、道具");
                break;
            case 10:
                GameUITools.ShowMsg("束缚状态下无法飞行");
                break;
        }
    }

	/// <summary>
	/// 更新技能使用后 显示
	/// </summary>
	/// <param name="sc"></param>
	private void handleSocket11006(sc_11006 sc)
	{
		// Only the player's own object updates the selected normal skill, and skills whose
		// template type is 2 never do. The skill show event is still dispatched for every object.
		if (sc.obj_id == model.GetMyFightObjId())
		{
			SkillTemplate template = TemplateManager.inst.GetTemplate<SkillTemplate>(sc.skill_id);
			if (template != null && template.type != 2) // 不是buff
			{
				model.UpdateCurrentMySelectNormalSkillId(sc.skill_id);
			}
		}
        model.DispatchEvent(new CustomEvent("EVENT_BATTLE_UPDATE_OBJECT_SKILL_SHOW", sc));
	}

    private void handleSocket11007(sc_11007 sc)
    {
        // ret 0 shows nothing, 1 and 2 show a message, and any other value is ignored.
        int ret = sc.ret;
        switch (ret)
        { 
            case 0:
                break;
            case 1:
                GameUITools.ShowMsg("尚未轮到你出手");
                break;
            case 2:
                GameUITools.ShowMsg("该回合已出过手");
                break;
        }
    }

    private void handleSocket11008(sc_11008 sc)
    {
        // The launch itself is applied by model.Launch; the weapon and sex fields are only logged
        // here.
        model.Launch(sc);
        DebugUtil.Log("weapon id = " + sc.weapon);
        DebugUtil.Log("sex id = " + sc.sex);
    }

    private void handleSocket11009(sc_11009 sc)
    {
        // ret 0 shows nothing, 1 to 3 show a move rejection message, and any other value is
        // ignored.
        int ret = sc.ret;
        switch (ret)
        { 
            case 0:
                break;
            case 1:
                GameUITools.ShowMsg("尚未轮到你出手");
                break;
            case 2:
                GameUITools.ShowMsg("体力不足");
                break;
            case 3:
                GameUITools.ShowMsg("束缚状态下无法移动");
                break;
        }
    }

    private void handleSocket11010(sc_11010 sc)
    {
        model.DoMove(sc);
    }

    /// <summary>
    /// Applies a list of key/value updates to one object and skips the whole entry if the id is
    /// unknown. Key 1 is motion, 2 facing, 3 fury, 4 strength, 5 hp and 6 kill count; other keys
    /// are skipped.
    /// </summary>
    private void handleUpdateObj(update_obj uo)
    {
        fight_object fo = model.GetFightObj((int)uo.obj_id);
        if (fo != null)
        {
            for (int j = 0; j < uo.info.Count; j++)
            {
                switch (uo.info[j].key)
                {
                    case 1:
                        model.UpdateObjectMotion((int)uo.obj_id, uo.info[j].val);
                        break;
                    case 2:
                        model.DoFaceTo((int)uo.obj_id, uo.info[j].val);
                        break;
                    case 3:
                        model.UpdateObjectFury((int)uo.obj_id, uo.info[j].val);
                        //指引
                        if (model.GetMyFightObjId() == (int)uo.obj_id)
                        {
							// The ratio is read from fo after UpdateObjectFury. For the player's
							// object, 100 of 100 gives 1.0 and fires the fury guide check, while
							// 99 of 100 gives 0.99 and does not.
							float percent = 0f;
							percent = (float)fo.cur_fury/ (float)fo.total_fury;
                            if(percent >= 1) 
                                guideModel.DispatchEvent(new CustomEvent("EVENT_CHECK_BATTLE_FURY_GUIDE"));
                        }
                        break;
                    case 5:
                        model.UpdateObjectHp((int)uo.obj_id, uo.info[j].val);
                        break;
                    case 4:
                        model.UpdateObjectStrength((int)uo.obj_id, uo.info[j].val);
                        break;
                    case 6:
                        model.UpdateObjectKillNum((int)uo.obj_id, uo.info[j].val);
                        break;
                }
            } 
        }
    }

    private void handleSocket11011(sc_11011 sc)
    {
        // Entries are applied in list order, so a later entry for the same object wins.
        for(int i = 0; i < sc.list.Count; i++)
            handleUpdateObj(sc.list[i]);
    }

    private void handleSocket11012(sc_11012 sc)
    {
        int ret = sc.ret;
        // Only ret 0 ends the battle on the client through model.BattleQuit.
        switch (ret)
        { 
            case 0:
                model.BattleQuit();
                break;
            case 1:
                GameUITools.ShowMsg("尚未轮到你出手");
                break;
            case 2:
                GameUITools.ShowMsg("战斗不能退出");
                break;
		}
	}

	private void handleSocket11013(sc_11013 sc)
	{
		int ret = sc.ret;
		// ret 0 confirms the skipped turn with a message, ret 1 reports that it is not the
		// player's turn, and other values are ignored.
		switch (ret)
		{
		case 0:
			GameUITools.ShowMsg("跳过自己回合");
			break;
        case 1:
            GameUITools.ShowMsg("尚未轮到你出手");
            break;
		}
	}

	private void handleSocket11014(sc_11014 sc)
	{
		int ret = sc.ret;
		// Only ret 1 produces a message; a successful change is applied when the server's 11015
		// arrives.
		switch (ret)
		{
		case 0:
            break;
        case 1:
            GameUITools.ShowMsg("尚未轮到你出手");
            break;
		}
	}



// 自己托管
	private void handleSocket11015(sc_11015 sc)
	{
        // Only the player's own object's auto flag is stored; flags for other objects are ignored.
        if (model.IsMyFightObj(sc.obj_id))
        {
            model.UpdateMyAuto(sc.is_auto);
        }
	}

    private void handleSocket11016(sc_11016 sc)
    {
        model.Crash(sc);
    }

    private void handleSocket11099(sc_11099 sc)
    {
        // Hands the end-of-battle payload to model.BattleEnd.
        model.BattleEnd(sc);
    }

    private void handleSocket11020(sc_11020 sc)
    {
        // Only the wind value is taken from the message.
        model.UpdateWindPower(sc.wind);
    }

    private void handleSocket11023(sc_11023 sc)
    {
        // AI actions queued here and by the 11025 and 11026 handlers are consumed one at a time by
        // UpdateAIAction in PopAIAction order.
        AIAttack ai = new AIAttack();
        ai.spId = sc.sp_obj_id;
        ai.tgId = sc.tg_obj_id;
        ai.radius = sc.radius;
        ai.rate = sc.rate;
        model.PushAIAction(ai);
    }

    private void handleSocket11025(sc_11025 sc)
    {
        AIMove ai = new AIMove();
        ai.obId = sc.sp_obj_id;
        ai.tagId = sc.tg_obj_id;
        ai.dir = sc.dir;
        // time arrives in milliseconds and is converted to seconds, e.g. 1500 gives 1.5; lastTime
        // starts equal to nowTime.
        ai.nowTime = ((float)sc.time)/1000;
        ai.lastTime = ai.nowTime;
        model.PushAIAction(ai);
    }

    private void handleSocket11026(sc_11026 sc)
    {
        // Fly actions carry only source, target and direction; the move sends and timing come from
        // UpdateAIAction.
        AIFly ai = new AIFly();
        ai.spId = sc.sp_obj_id;
        ai.tgId = sc.tg_obj_id;
        ai.dir = sc.dir;

        model.PushAIAction(ai);
    }

    private void handleSocket11028(sc_11028 sc)
    {
        // Adds objects to the dictionary that 11002 created through InitBattleObjectDict.
        model.AddBattleObjectDict(sc.obj_list);
    }

    private void handleSocket11029(sc_11029 sc)
    {
        // Buff add, remove and activate messages each go unchanged to the matching BattleModel
        // method.
        model.AddBattleBuff(sc);
    }

    private void handleSocket11030(sc_11030 sc)
    {
        model.RemoveBattleBuff(sc);
    }

    private void handleSocket11031(sc_11031 sc)
    {
        model.ActiveBattleBuff(sc);
    }

    private void handleSocket11098(sc_11098 sc)
    {
        // Only type 1 produces a message telling the player to match again; other types are
        // ignored.
        int type = sc.type;
		switch (type)
		{
			case 1: // ERROR_LOADING
				GameUITools.ShowMsg("加载失败， 无法启动该局比赛， 请重新匹配");
				break;
		}
    }

	/// <summary>
	/// 使用道具技能
	/// </summary>
	/// <param name="sc"></param>
    private void handleSocket11027(sc_11027 sc)
    {
		
		// Item skills are applied by model.ItemSkill; weapon and sex are only logged.
		model.ItemSkill(sc);

        DebugUtil.Log("weapon id = " + sc.weapon);
        DebugUtil.Log("sex id = " + sc.sex);
    }

    private void handleSocket11024(sc_11024 sc)
    {
        // Kill info is forwarded as an event on BattleModel carrying the whole message.
        model.DispatchEvent(new CustomEvent("EVENT_BATTLE_KILL_INFO_WARNING", sc));
    }

    private string NumberToChinese(int num)
    {
        string str = "";
        string numStr = num.ToString();
        string numStrFirst = numStr.Substring(0, 1);

        return str;
    }

    private void handleSocket11021(sc_11021 sc)
    {
        // The whole skill message is passed to model.UpdateBattleSkills.
        model.UpdateBattleSkills(sc);
    }

	#region From Original Battle Manager
	#region New Struct of Battle
	/// <summary>
	/// Within one message the actions are applied before the object updates, and that order is kept
	/// on purpose.
	/// </summary>
	private void handleSocket11019(sc_11019 sc)
	{
		handleFightActions(sc.action_list);
		for(int i = 0; i < sc.list.Count; i++)
			handleUpdateObj(sc.list[i]);
    }

    private void handleFightObjects(List<fight_object> fol)
    {
        model.UpdateBattleObjectDict(fol);
    }
	
	private void handleFightActions(List<fight_action> fal)
	{
		for (int i = 0; i < fal.Count; i++)
        {
            string objName = "";
            fight_object obj = model.GetFightObj(fal[i].obj_id);
            if (obj != null)
            {
                objName = obj.name;
            }
            // Every action is recorded first. Type 1 then removes the object from the dictionary
            // at once, while type 2 marks it dead and only tags it for removal; other types keep
            // just the record.
            model.UpdateBattleObjectAttackAction(fal[i]);
            switch (fal[i].action_type)
            {
                case 1:
                    model.RemoveBattleObjectFromDict(fal[i].obj_id);
                    break;
                case 2:
                    model.SomebodyDie(fal[i].obj_id);
                    model.TagRemoveBattleObject(fal[i].obj_id);
                    break;
            }
        }
    }
    #endregion
    #endregion
}
