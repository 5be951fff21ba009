//=============================================================================
// FileName       : ChatView.cs
// Desc           : 聊天界面中间层
// Creation       : 2017/02/10
//=============================================================================
using System;
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;
using protocol;

/// <summary>
/// Coordinates the main, preview and module chat panels. Each change updates the model's per-panel
/// show flags and then dispatches EVENT_VIEW_SHOW_STATE_CHANGE.
/// </summary>
public class ChatView : PopContainer
{
	// property
	public TextCompsPool mTextCompsPool;
	
	public ChatMainPanel mChatMainView;
	public ChatPreviewPanel mChatPreView;
	public ChatModulePanel mChatModuleView;
	
	private ChatModel mChatModel;
	
	// Use this for initialization
	void Awake ()
	{
		GameObject richTextComps = Find("ChatRichTextComps");
		richTextComps.SetActive(true);
		// The rich-text component pool and the chat item prefabs are set up before any panel is
		// created.
		mTextCompsPool = richTextComps.AddComponent<TextCompsPool>();
		ChatBaseScrollView.registerItemsPrefabs(Find("ChatItemsPrefabs"));
		
		mChatModuleView = NGUITools.AddMissingComponent<ChatModulePanel>(Find("ChatModulePanel"));
		mChatMainView = NGUITools.AddMissingComponent<ChatMainPanel>(Find("ChatMainPanel"));
		// The main panel starts inactive and receives the module panel it drives.
		mChatMainView.gameObject.SetActive(false);
		mChatMainView.SetChatModulePanel(mChatModuleView);
		mChatPreView = NGUITools.AddMissingComponent<ChatPreviewPanel>(Find("ChatPreviewPanel"));
	}
	
	public override void NotifyPopInVec()
	{
		base.NotifyPopInVec();
		
		// Popping the container closes the main panel.
		mChatMainView.Show(false);
	}
	
	/// <summary>
	/// 显示预览框
	/// </summary>
	/// <param name="isShow"></param>
	public void ShowPreView(bool isShow)
	{
		// Showing the preview closes the main panel with its tween and hides the module panel.
		// Hiding the preview leaves the other panels unchanged.
		if (mChatPreView == null) return;
		mChatPreView.Show(isShow);
		mChatModel.SetChatViewShowState("ChatPreviewPanel", isShow);

		if (isShow && mChatMainView != null)
		{
			mChatMainView.CallCloseTween();
			mChatModel.SetChatViewShowState("ChatMainPanel", false);
		}
		
		if (isShow && mChatModuleView != null)
		{
			mChatModuleView.Show(false, ViewInfo.Opener.None);
			mChatModel.SetChatViewShowState("ChatModuleviewPanel", false);
		}

		mChatModel.DispatchEvent(new CustomEvent("EVENT_VIEW_SHOW_STATE_CHANGE", null));
	}

	/// <summary>
	/// 根据上次选择聊天频道打开聊天窗口
	/// </summary>
	/// <param name="channel"></param>
	public void ShowMainViewWithChannel(int channel)
	{
		// Selects the channel before opening, so the main panel shows it.
		mChatModel.SetChannel(channel);
		ShowMainView(true);
	}
	
	/// <summary>
	/// 显示主聊天框
	/// </summary>
	/// <param name="isShow"></param>
	public void ShowMainView(bool isShow)
	{
		if (mChatMainView == null) return;

		// An already-open main panel is hidden first, so the show path runs again.
		if (isShow && mChatMainView.isShowing) {
			mChatMainView.Show(false);
		}
		mChatMainView.Show(isShow);
		mChatModel.SetChatViewShowState("ChatMainPanel", isShow);
		if (mChatPreView != null)
		{
			// The preview is always the inverse of the main panel. Closing main also closes the
			// module panel.
			mChatPreView.Show(!isShow);
			mChatModel.SetChatViewShowState("ChatPreviewPanel", !isShow);
		}
		if(!isShow) ShowModuleView(isShow,ViewInfo.Opener.None);
		mChatModel.DispatchEvent(new CustomEvent("EVENT_VIEW_SHOW_STATE_CHANGE", null));
	}
	
	/// <summary>
	/// 显示聊天模块面板
	/// </summary>
	/// <param name="isShow"></param>
	public void ShowModuleView(bool isShow,ViewInfo.Opener opener = ViewInfo.Opener.None)
	{
		if(mChatModuleView == null) return;
		mChatModuleView.Show(isShow,opener);
		mChatModel.SetChatViewShowState("ChatModuleviewPanel", isShow);
		mChatModel.DispatchEvent(new CustomEvent("EVENT_VIEW_SHOW_STATE_CHANGE", null));
	}
	/// <summary>
	/// 聊天主面板关闭时打开预览面板
	/// </summary>
	public void OpenPrePanelIFMainPanelClose()
	{
		// Shows the preview only if main is closed. The next method is the opposite case.
		if (mChatMainView != null && !mChatMainView.isShowing) ShowPreView(true);
	}

	/// <summary>
	/// 聊天主面板打开状态时打开预览面板
	/// </summary>
	public void OpenPrePanelIFMainPanelOpen()
	{
		if (mChatMainView != null && mChatMainView.isShowing) ShowPreView(true);
	}

	/// <summary>
	/// 全部关闭
	/// </summary>
	public void CloseAllView()
	{
		mChatModuleView.Show(false, ViewInfo.Opener.None);
		mChatMainView.Show(false);
		mChatPreView.Show(false);
		mChatModel.SetChatViewShowState("ChatMainPanel", false);
		mChatModel.SetChatViewShowState("ChatModuleviewPanel", false);
		mChatModel.SetChatViewShowState("ChatPreviewPanel", false);
		mChatModel.DispatchEvent(new CustomEvent("EVENT_VIEW_SHOW_STATE_CHANGE", null));
	}

	/// <summary>
	/// 关闭除主聊天界面以外的聊天面板
	/// </summary>
	public void CloseAllViewButMainPanel()
	{
		mChatPreView.Show(false);
		mChatModel.SetChatViewShowState("ChatPreviewPanel", false);
		mChatModel.DispatchEvent(new CustomEvent("EVENT_VIEW_SHOW_STATE_CHANGE", null));
	}
	public void BringChatPreviewTop()
	{
		if(mChatPreView == null)    return ;
		
		// Sorted panels get consecutive depths starting at the next free depth, keeping their
		// relative order. With next = 50 and three panels, the depths become 50, 51 and 52.
		int next = GameUITools.CalcNextPanelDepth(GameUITools.ui.gameObject);
		
		var list = mChatPreView.GetComponentsInChildren<UIPanel>(true);
		Array.Sort(list, new Comparison<UIPanel>(UIPanel.CompareFunc));
		Array.ForEach(list, panel => { panel.depth = next ; next++ ; });
	}

	public bool isMainViewOpen()
	{
		if (mChatMainView != null && mChatMainView.isShowing) return true;
		else return false;
	}

	public override void InjectOtherModels(List<IModel> modelsI)
	{
		mChatModel = modelsI[0] as ChatModel;
		// Opening then closing main primes the panels. The end state has the preview shown, main
		// and module hidden, and all three flags set.
		ShowMainView(true);
		ShowMainView(false);
	}
	
	public override int[] OtherModelId { get { return new[] { (int)ModelConst.CHAT_MODEL}; } }
	
	public void SetModel(ChatModel chatModel){
		// Replaces the injected model used by every show and close method.
		mChatModel = chatModel;
	}
}
