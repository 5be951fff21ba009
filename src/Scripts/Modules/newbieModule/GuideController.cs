/*
 * Connects the guide model's events to the guide UI and handles guide-related server messages.
 * Views are loaded on first request through ViewUtils.LoadView, whose callback attaches the view
 * component to the loaded object; later requests reuse the stored component. InjectModel and
 * InjectOtherModels must run before OnInit, since OnInit subscribes on the injected guide and chat
 * models. Server replies store guide progress in the model, and a reported guide count can trigger
 * a request whose reply records the completed guide group.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;
using pb;


public class GuideController : BaseSocketHandler, IController
{
    private GuideModel m_model;
    private ChatModel m_chatModel;
    private GuideView m_guideView;
	private GuideTalkPanel m_guideTalkPanel;

	BattleModel battleModel;
	SceneModel sceneModel;

    private GuideCupWindSystem m_GuideCupWindSystem;
    /// <summary>
    /// Holds a talk-view request until the talk panel exists, so text requested during loading is
    /// shown once the panel loads.
    /// </summary>
    private IEvent m_openGuideTalkEvt = null;

	private GuideBattleResultDetailPanel m_guideBattleResultView;

	public override void OnInit()
	{
        m_model.AddEventListener(GuideModel.EVENT_OPEN_GUIDE_VIEW, OnOpenView);
		m_model.AddEventListener(GuideModel.EVENT_CLOSE_GUIDE_VIEW, OnCloseView);
        m_model.AddEventListener(GuideModel.EVENT_OPEN_WIND_GUIDE_VIEW, OnOpenWindView);
        m_model.AddEventListener(GuideModel.EVENT_OPEN_GUIDE_TALK_VIEW, OnOpenGuideTalkView);
		m_model.AddEventListener(GuideModel.EVENT_OPEN_GUIDE_BATTLE_RESULT_VIEW, OnOpenGuideBattleResultView);

        m_model.AddEventListener(GuideModel.EVENT_DRAW_ASSIST_PARA, DrawAssistPara);
        m_model.AddEventListener(GuideModel.EVENT_DRAW_REAL_PARA, DrawRealPara);
        m_model.AddEventListener(GuideModel.EVENT_STOP_DRAW_PARA, StopDrawPara);

        m_model.AddEventListener(GuideModel.EVENT_REMOVE_GUIDE_VIEW,RemoveGuideView);
        m_model.AddEventListener(GuideModel.EVENT_OPEN_PANEL, OpenPanel);

        m_model.AddEventListener(GuideModel.EVENT_GUIDE_ID_CHANGE, GuideIdChange);
        m_model.AddEventListener(GuideModel.EVENT_CURRENT_GUIDE_STEP_COMPLETE, CurrentGuideStepComplete);

        //when receive guide completion command, start next guide
        m_model.AddEventListener(GuideModel.EVENT_START_NEXT_GUIDE, StartNextGuide);

		m_chatModel.AddEventListener(ChatModel.EVENT_VIEW_SHOW_STATE_CHANGE, ChatShowStateChange);

		// The four replies registered here update the battle guide counters and the completed
		// guide group in the model.
		RegistSocketHandler ((int)MessageID.ID_sc_10014, new HandleFunc(ReceiveGuideTimesHandle));
		RegistSocketHandler ((int)MessageID.ID_sc_10015, new HandleFunc(ReceiveFireRoundHandle));
		RegistSocketHandler ((int)MessageID.ID_sc_10016, new HandleFunc(ReceiveGuideInfoHandle));
		RegistSocketHandler ((int)MessageID.ID_sc_10017, new HandleFunc(ReceiveEnterBattleHandle));


	}
		
		


	public override void Dispose()
	{
		m_model.RemoveEventListener(GuideModel.EVENT_OPEN_GUIDE_VIEW, OnOpenView);
		m_model.RemoveEventListener(GuideModel.EVENT_CLOSE_GUIDE_VIEW, OnCloseView);
		m_model.RemoveEventListener(GuideModel.EVENT_OPEN_GUIDE_TALK_VIEW, OnOpenGuideTalkView);

        m_model.RemoveEventListener(GuideModel.EVENT_REMOVE_GUIDE_VIEW, RemoveGuideView);

        m_model.RemoveEventListener(GuideModel.EVENT_DRAW_ASSIST_PARA, DrawAssistPara);
        m_model.RemoveEventListener(GuideModel.EVENT_DRAW_REAL_PARA, DrawRealPara);
        m_model.RemoveEventListener(GuideModel.EVENT_OPEN_PANEL, OpenPanel);
        m_model.RemoveEventListener(GuideModel.EVENT_GUIDE_ID_CHANGE, GuideIdChange);
        m_model.RemoveEventListener(GuideModel.EVENT_CURRENT_GUIDE_STEP_COMPLETE, CurrentGuideStepComplete);

        //when receive guide completion command, start next guide
        m_model.RemoveEventListener(GuideModel.EVENT_START_NEXT_GUIDE, StartNextGuide);

        m_chatModel.RemoveEventListener(ChatModel.EVENT_VIEW_SHOW_STATE_CHANGE, ChatShowStateChange);
		base.Dispose ();
	}

	void ReceiveGuideTimesHandle(object proto)
	{
		pb.sc_10014 msg=proto as pb.sc_10014;
		m_model.GuideBattleTimes=msg.guide_times;
		// A guide count of zero turns off skill updates during battle.
		if(m_model.GuideBattleTimes == 0){
			m_model.AllowBattleUpdateSkills=false;
		}
		// Notifies the scene model with a SyncGuideProcessInfo event after the counters are
		// updated.
		sceneModel.DispatchEvent(new CustomEvent ("SyncGuideProcessInfo"));

		// A positive completed group id is sent to the server; its sc_10016 reply, handled below,
		// stores the group id when ret is zero.
		int groupId = m_model.GetCurCompleteGuideGroupId();
		if(groupId > 0){
			pb.cs_10016 msg2 = new pb.cs_10016();
			msg2.group_id = groupId;
			Manager.Instance.socketManager.Send((int)MessageID.ID_cs_10016, msg2);
		}
	}

	void ReceiveFireRoundHandle(object proto)
	{
		pb.sc_10015 msg=proto as pb.sc_10015;
		m_model.GuideBattleFireRound=msg.fire_round;

		// Both counters go into the key one-based: GuideBattleTimes 0 and fire_round 2 give "1_3".
		int guideTime = m_model.GuideBattleTimes + 1;
		int fireRound = m_model.GuideBattleFireRound + 1;

		m_model.DispatchEvent(new CustomEvent(GuideModel.EVENT_CHECK_BATTLE_ROUND_GUIDE, guideTime + "_" + fireRound));
	}

	void ReceiveGuideInfoHandle(object proto)
	{
		pb.sc_10016 msg=proto as pb.sc_10016;
		// Any nonzero ret leaves the stored group id unchanged.
		if(0 == msg.ret){
			m_model.SetCurCompleteGuideGroupId(msg.group_id);
		}
	}

	void ReceiveEnterBattleHandle(object proto)
	{
		pb.sc_10017 msg=proto as pb.sc_10017;
		// A zero ret only logs; no state changes here.
		if(0 == msg.ret){
			DebugUtil.Log("新手战斗开始");
		}
	}


    void ChatShowStateChange(IEvent evt)
    {
        if (null != m_guideView)
        {
            m_guideView.ChatStateChange();
        }
    }

    void CurrentGuideStepComplete(IEvent evt)
    {
        if (null != m_guideView)
        {
            m_guideView.CurrentGuideStepComplete();
        }
    }


    void StartNextGuide(IEvent e)
    {
        // An id of -1 means no current guide, and nothing is sent. A template whose guide_type is
        // "None" is also skipped; any other type is sent to the battle model.
        int currentGuideId = m_model.GetGuideId();
        if (currentGuideId == -1)
        {
            
        }
        else
        {
            GuideSystemTemplate guideData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(currentGuideId);
            if (guideData.guide_type != "None")
            {
                battleModel.DispatchEvent(new CustomEvent("EVENT_BATTLE_GUIDE", guideData.guide_type));
            }
        }
    }


    void GuideIdChange(IEvent evt)
    {
		// Records the completed group id only while the stored value is -1, so the first value
		// seen in battle is kept.
		if (battleModel.isInBattle && m_model.preBattleCompleteGroupId == -1)
        {
			m_model.preBattleCompleteGroupId = m_model.GetCurCompleteGuideGroupId();
        }
        if (null != m_guideView)
        {
            m_guideView.GuideIdChange();
        }

    }

    void OpenPanel(IEvent evt)
    {
        GuideOpenPanelInfo panelInfo = evt.eventData as GuideOpenPanelInfo;
        if (null != m_guideView)
        {
            m_guideView.PanelShow(panelInfo.m_panelName, panelInfo.m_panelObj);

        }
    }

	void OnOpenView(IEvent evt)
    {
    
        // The first open loads the view asset with its atlases, and OpenViewResult creates the
        // component; later opens reuse it.
        if (m_guideView == null)
        {
            ViewUtils.LoadView("GuideView", "GuideViewAtlas|GuideViewPhoneAtlas|BattleViewAtlas", OpenViewResult, false, true);
        }
        else
        {
		    OpenViewResult();
        }
    }

    void OnOpenWindView(IEvent evt)
    {
        // The wind system is created once and reused; the event data is the object handed to it.
        if (m_GuideCupWindSystem == null)
            m_GuideCupWindSystem = new GuideCupWindSystem();

        GameObject go = evt.eventData as GameObject;

        m_GuideCupWindSystem.LoadWindSystemView(go);
    }


    void OnOpenGuideTalkView(IEvent evt)
    {
        // Stored before loading because the panel may not exist yet; OpenGuideViewResult consumes
        // it.
        m_openGuideTalkEvt = evt;
        if (m_guideTalkPanel == null)
        {
            ViewUtils.LoadView("GuideTalkView", "GuideViewAtlas", OpenGuideViewResult, false, true);
        }
        else
        {
            OpenGuideViewResult();
        }

    }

	void OnOpenGuideBattleResultView(IEvent evt){
		if (m_guideBattleResultView == null)
		{
			ViewUtils.LoadView("GuideBattleResultPanel", "CupContestAtlas", OpenGuideBattleViewResult, false, true);
		}
		else
		{
			OpenGuideBattleViewResult();
		}
	}

	/// <summary>
	/// go is read only when no panel exists yet, which is the LoadView callback case; direct calls
	/// pass null.
	/// </summary>
	void OpenGuideBattleViewResult(GameObject go = null){
		if (m_guideBattleResultView == null)
		{
			m_guideBattleResultView = NGUITools.AddMissingComponent<GuideBattleResultDetailPanel>(go);
		}
		m_guideBattleResultView.Show(true);
	}

    void RemoveGuideView(IEvent evt)
    {
        if (m_guideView != null)
        {
            m_guideView.Show(false);
        }
        // Clearing the reference makes the next open event load the view again, whereas
        // OnCloseView only hides it.
        m_guideView = null;
        // Destroys the GuideView asset through both DestroyUIView overloads.
        manager.resourceManager.DestroyUIView("GuideView", "");
        manager.resourceManager.DestroyUIView("GuideView", true);
    }



    void OnCloseView(IEvent evt)
	{
		if (m_guideView != null)
		{
			m_guideView.Show(false);
		}
	}



    void OpenViewResult(GameObject go = null)
    {

        if (m_guideView == null)
        {
            m_guideView = NGUITools.AddMissingComponent<GuideView>(go);
            m_guideView.Show(true);
        }
        else
        {
            m_guideView.Show(true);
        }
        // Uses the same guide-type dispatch as StartNextGuide, so opening the view also sends the
        // current guide type to the battle model.
        int currentGuideId = m_model.GetGuideId();
        if(currentGuideId == -1)
        {
	        
        }
        else
        {
            GuideSystemTemplate guideData = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(currentGuideId);
            if (guideData.guide_type != "None")
            {
                battleModel.DispatchEvent(new CustomEvent("EVENT_BATTLE_GUIDE", guideData.guide_type));
            }
        }

	}

    void DrawAssistPara (IEvent e)
    {
        // The event data must be a boxed Vector3 screen position.
        Vector3 screenPos = (Vector3)e.eventData;
        m_guideView.DrawAssistPara(m_model, screenPos);
    }

    void DrawRealPara(IEvent e)
    {
        m_guideView.DrawRealPara();
    }

    void StopDrawPara(IEvent e)
    {
        m_guideView.StopDrawPara();
    }

    void OpenGuideViewResult(GameObject go = null)
    {
        if (m_guideTalkPanel == null)
        {
            m_guideTalkPanel = NGUITools.AddMissingComponent<GuideTalkPanel>(go);
            m_guideTalkPanel.InitModel();
        }
        // The event data must be a string; clearing the event after use means each request is
        // shown once.
        if (m_openGuideTalkEvt != null)
        {
            m_guideTalkPanel.ShowTaskTalk((string)m_openGuideTalkEvt.eventData);
            m_openGuideTalkEvt = null;
        }
    }

    #region Interface

    public void InjectModel (IModel modelI)
    {
        // Also publishes the model through the static GuideModel.instance.
        m_model = modelI as GuideModel;
        GuideModel.instance = modelI as GuideModel;
    }
    public void InjectOtherModels (List<IModel> modelsI)
    {
        // The indexes follow the order of OtherModelId: chat, battle, scene.
        m_chatModel = modelsI[0] as ChatModel;
		battleModel = modelsI[1] as BattleModel;
		sceneModel = modelsI[2] as SceneModel;
    }
    public int ModelId
    {
        get
        {
            return (int)ModuleID.GUIDE;
        }
    }
    public int[] OtherModelId
    {
        get
        {
            // This order fixes the list indexes read in InjectOtherModels.
            return new int[] { (int)ModuleID.CHAT, (int)ModuleID.BATTLE, (int)ModuleID.SCENE };
        }
    }

    #endregion
}
