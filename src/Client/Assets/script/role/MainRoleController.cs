/*
 * Connects MainRoleModel to server packets and to other models for the main role. Injection must
 * run in order: InjectModel first, then InjectOtherModels, which registers model and SelfPlayer
 * event listeners, then InjectManager, which hands the manager to the model and registers socket
 * handlers; Dispose removes both sets. Player-info packets update the model, and while a chest is
 * opening their drop items and any experience gain are also collected into MainViewModel. Rename
 * and first-change replies become model events that MainRoleChangeNameView listens to, and
 * intro-change failures show a message.
 */
using Interface.Base;
using System;
using System.Collections.Generic;
using pb;

public class MainRoleController : ISocketHandler, IController, IModelInjection, IDisposable, IManagerInjection
{
	private Manager manager;
	private MainRoleModel model;
	private MainRoleView mainRoleView;
	private SceneModel sceneModel;
	private ChatModel chatModel;
	private BattleModel mBattleModel;
	private MainViewModel mMainviewModel;

    public MainRoleController()
    {
    }

    private void RegisterEventHandlers()
	{
		SelfPlayer.dumpInitSelfPlayer();
		model.AddEventListener("EVENT_OPEN_MAIN_ROLE_VIEW", OpenMainRoleView);
		model.AddEventListener("EVENT_CLOSE_MAIN_ROLE_VIEW", CloseMainRoleView);
		model.AddEventListener("EVENT_SEND_CONTENT_TO_CHAT_CHANNEL", SendContentToChatChannel);
		model.AddEventListener("EVENT_UPDATE_ATTRIBUTE", OnNotifyLevelUpPanel);
		SelfPlayer.inst.AddEventListener("PlayerInfoChange", OnNotifyLevelUpPanelLevelUp);
	}

	private void UnregisterEventHandlers()
	{
		model.RemoveEventListener("EVENT_OPEN_MAIN_ROLE_VIEW", OpenMainRoleView);
		model.RemoveEventListener("EVENT_CLOSE_MAIN_ROLE_VIEW", CloseMainRoleView);
		model.RemoveEventListener("EVENT_SEND_CONTENT_TO_CHAT_CHANNEL", SendContentToChatChannel);
		model.RemoveEventListener("EVENT_UPDATE_ATTRIBUTE", OnNotifyLevelUpPanel);
		SelfPlayer.inst.RemoveEventListener("PlayerInfoChange", OnNotifyLevelUpPanelLevelUp);
	}

	private void OpenMainRoleView(IEvent e)
	{
		// The view is loaded asynchronously once; later opens reuse the existing MainRoleView and
		// go straight to OpenViewResult with null.
		if (mainRoleView == null)
		{
			ViewUtils.LoadView("CharacterInfoView", "CharacterInfoViewAtlas", OpenViewResult, false, false);
		}
		else
		{
			OpenViewResult(null);
		}
	}

	private void CloseMainRoleView(IEvent e)
	{
		if (mainRoleView != null)
		{
			mainRoleView.Show(false);
		}
    }

	private void SendContentToChatChannel(IEvent e)
	{
		ChatContent content = (ChatContent)e.eventData;
		// Forwards the ChatContent payload unchanged to the chat model as an eventChatInfoAdd
		// event.
		chatModel.DispatchEvent(new CustomEvent("eventChatInfoAdd", content));
	}

	private void OnNotifyLevelUpPanelLevelUp(IEvent e)
	{
		int id = (int)e.eventData;
		// Only this exact id clears the pending new-attribute flag on the level-up panel; other
		// ids are ignored.
		if(id == 1001) {
			levelUpPanel.instance.hasNewAttri = false;
		}
	}

	private void OpenViewResult(UnityEngine.GameObject obj = null)
	{
		if(mainRoleView == null)
		{
			// The component is attached only on the first load; after that obj is not used.
			mainRoleView = obj.AddComponent<MainRoleView>();
		}
		mainRoleView.Show(true);
	}

	private void RegisterSocketHandlers()
	{
		// These three packets are handled in handleSocketMsg; the remaining ones go to typed
		// SimpleSocketHandler callbacks.
		manager.socketManager.RegisterListener((int)SCPacketId.SCPacketGetMyPlayerInfo, this);
		manager.socketManager.RegisterListener((int)SCPacketId.SCPacketGetOtherPlayerInfo, this);
		manager.socketManager.RegisterListener((int)SCPacketId.SCPacketUserAvatarNotice, this);
        manager.socketManager.RegisterListener((int)SCPacketId.SCPacketChangeNameInBar, new SimpleSocketHandler<sc_10012>(On10012));
        manager.socketManager.RegisterListener((int)SCPacketId.SCPacketFirstChangeName, new SimpleSocketHandler<sc_10013>(On10013));
        manager.socketManager.RegisterListener((int)SCPacketId.SCPacketUserChangeIntro, new SimpleSocketHandler<sc_10056>(On10056));

    }

	private void UnregisterSocketHandlers()
	{
		// Removal is by packet id only, so whichever handler is registered for each id is dropped.
		manager.socketManager.UnRegisterListener((int)SCPacketId.SCPacketGetMyPlayerInfo);
		manager.socketManager.UnRegisterListener((int)SCPacketId.SCPacketGetOtherPlayerInfo);
		manager.socketManager.UnRegisterListener((int)SCPacketId.SCPacketUserAvatarNotice);
        manager.socketManager.UnRegisterListener((int)SCPacketId.SCPacketChangeNameInBar);
        manager.socketManager.UnRegisterListener((int)SCPacketId.SCPacketFirstChangeName);
        manager.socketManager.UnRegisterListener((int)SCPacketId.SCPacketUserChangeIntro);
    }

	private void OnNotifyLevelUpPanel(IEvent e)
	{
		levelUpPanel.instance.OnReceiveNewAttri();
	}

    private void On10012(int protoId, sc_10012 proto)
    {
        // The model is updated with every reply, failed or not; only a successful result
        // dispatches the close event that hides the rename view.
        model.UpdateSelfPlayerCharacterName(proto);
        if (proto.result == (int)EChangeNameResult.CHANGE_NAME_SUCCESS)
        {
            model.DispatchEvent(new CustomEvent("EVENT_CLOSE_CHANGE_NAME_VIEW"));
        }
    }

    private void On10056(int protoId, sc_10056 proto)
    {
        // Only the three failure results show a message; success and any other value show nothing
        // here.
        switch ((EChangeIntroResult)proto.result)
        {
            case EChangeIntroResult.CHANGE_INTRO_FAIL:
                GameUITools.ShowMsg("失败");
                break;
            case EChangeIntroResult.SENSITIVE_WORDS:
                GameUITools.ShowMsg("个性签名含有敏感内容");
                break;
            case EChangeIntroResult.OVERLENGTH:
                GameUITools.ShowMsg("个性签名不的超过90个中文，修改失败");
                break;
        }
    }

	private void On10013(int protoId, sc_10013 proto)
	{
		// change_times becomes the event data that MainRoleChangeNameView reads to choose which
		// cost display to show.
		model.DispatchEvent(new CustomEvent("EVENT_FIRST_TIME_CHANGE_NAME", proto.change_times));
	}

    public int ModelId
    {
        get
        {
            return (int)ModelName.MainRoleModel;
        }
    }

	public void InjectModel(IModel modelI)
	{
		model = modelI as MainRoleModel;
	}

    public int[] OtherModelId
    {
        get
        {
            return new int[]
			{
				(int)ModelName.SceneModel,
				(int)ModelName.ChatModel,
				(int)ModelName.BattleModel,
				(int)ModelName.MainViewModel
        	};
		}
	}

	public void InjectOtherModels(List<IModel> modelsI)
	{
		sceneModel = modelsI[0] as SceneModel;
		chatModel = modelsI[1] as ChatModel;
		mBattleModel = modelsI[2] as BattleModel;
		mMainviewModel = modelsI[3] as MainViewModel;
		RegisterEventHandlers();
	}

	public void InjectManager(IManager managerI)
	{
		manager = managerI as Manager;
		// Dereferences model, so InjectModel must already have run.
		model.manager = manager;
		RegisterSocketHandlers();
	}

	public void handleSocketMsg(int cmdCode, object proto)
	{
		switch (cmdCode)
		{
			case (int)SCPacketId.SCPacketGetMyPlayerInfo:
				{
					sc_10009 data = (sc_10009)proto;

					model.UpdateSelfPlayerAttribute(data.fight_attribute);
					model.UpdateSelfPlayerGameData(data.data_info);
					SelfPlayer.inst.DispatchEvent(new PlayerEvent("PlayerIntroChanged", data.introduction));
				}
				break;
			case (int)SCPacketId.SCPacketGetOtherPlayerInfo:
				{
					sc_10010 data = (sc_10010)proto;

					// Both stay 0 when SelfPlayer.inst is null; the experience gain is newExp
					// minus oldExp measured around the model update.
					long oldExp = 0;
					long newExp = 0;
					
					if (SelfPlayer.inst != null)
						oldExp = SelfPlayer.inst.GetTotExp();

					// Drop items and their amount changes are appended to MainViewModel's two
					// lists before the model update.
					if (mMainviewModel.isOpeningChest)
					{
						List<pb.user_info> dropItems = model.getDropItems(data.info_list);
						List<long> DropItemNumDelta = model.getDropItemNumDelta(data.info_list);
						foreach (pb.user_info dropItem in dropItems)
						{
							mMainviewModel.chestDropItems.Add(dropItem);
						}
						foreach (long delta in DropItemNumDelta)
						{
							// Each delta is narrowed to int before it is stored.
							int tmp = (int)delta;
							mMainviewModel.chestDropItemNumDelta.Add(tmp);
						}
					}

					model.UpdateSelfPlayerInfo(data, mMainviewModel.isOpeningChest);

					if (SelfPlayer.inst != null)
						newExp = SelfPlayer.inst.GetTotExp();

					// An experience gain becomes one extra entry added to both lists together; for
					// example totals of 1200 before and 1450 after add a resource notice entry
					// with a delta of 250.
					if (mMainviewModel.isOpeningChest && newExp > oldExp)
					{
						mMainviewModel.chestDropItems.Add(new user_info() { notice_type = (int)ECommonNoticeType.COMMON_NOTICE_TYPE_RESOUCE, type=5 });
						mMainviewModel.chestDropItemNumDelta.Add(newExp - oldExp);
					}
				}
				break;
			case (int)SCPacketId.SCPacketUserAvatarNotice:
				{
					sc_10011 data = (sc_10011)proto;
					model.UpdateSelfPlayerAvatar(data);
				}
				break;
            
		}
	}

	/// <summary>
	/// Removes the model, SelfPlayer and socket registrations made during injection.
	/// </summary>
	public void Dispose()
	{
		UnregisterEventHandlers();
		UnregisterSocketHandlers();
	}

}
