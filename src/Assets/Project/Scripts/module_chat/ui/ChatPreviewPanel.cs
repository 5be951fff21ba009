//=============================================================================
// FileName       : ChatPreviewPanel.cs
// Desc           : 聊天面板
// Creation       : 2017/02/09
//=============================================================================
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

/// <summary>
/// Compact chat preview panel. It builds its UI the first time it is shown and subscribes to five
/// chat-model events while it is visible. It also keeps battle, scene and bubble listeners from
/// model injection until Dispose.
/// </summary>
public class ChatPreviewPanel : PopContainer 
{
	// property
	private const int mBattleDownDeltaConst = 31 ;
	
	/// <summary>
	/// Local position captured in Start and again on first Init.
	/// </summary>
	private Vector3   mInitPos         = Vector3.zero;
	/// <summary>
	/// Only index 0 is used by CheckButtons to place the team button.
	/// </summary>
	private Vector3[] mPos             = new[]{new Vector3(277.5f, 68.4f, 0), new Vector3(362, 68.9f, 0)};
	/// <summary>
	/// Motion state: 0 is collapsed, 1 is expanding, 2 is collapsing and 3 is expanded.
	/// OnClickMotion sends states 0 and 2 up and states 1 and 3 down, so a click during a tween
	/// reverses it.
	/// </summary>
	private int       mMotionState     = 0;
	/// <summary>
	/// Background height when collapsed. Expanded height is mDownHeight + mMotionHeight, which is
	/// 102 + 75 = 177.
	/// </summary>
	private int       mDownHeight      = 102;
	/// <summary>
	/// Distance the "comps" node rises when expanded. It also scales the tween duration in
	/// moveDown.
	/// </summary>
	private float     mMotionHeight    = 75f;
	/// <summary>
	/// Subtracted from both the collapsed background height and the collapsed comps y. At 0, the
	/// collapsed state is height 102 with y 0.
	/// </summary>
	private int       mBattleDownDelta = 0;
	private float     motionTime       = 0.3f;
	
	private	bool mInitDone ;	
	
	private ChatModel   mChatModel;
	private SceneModel  mSceneModel;
	private BattleModel mBattleModel;
	
	private GameObject mButtons;
	private GameObject mBtnTeamTalk;
	private GameObject mBtnSociatyTalk;
	private GameObject mBtnWorldTalk;
	private GameObject mLetterIcon;
	private GameObject mRpIcon;
	private GameObject mEmoButton;
	private GameObject mEmoButtonActive;
	private GameObject mEmoButtonInactive;
	private GameObject mEmoPanel;
	private GameObject mBattlePlayerBubbleMessagePrefab;
	
	private UILabel mWorldTalkLb;
	private UILabel mTeamLb;
	private UILabel mSociatyLb;
	
	private ChatPreScrollView mChatPreScrollView;
	
	private UISprite mMotionSprite;
	
	private TweenHeight mBGTweenHeight;

	/// <summary>
	/// Starts at -1 so the first OnSetSkillPanel always differs from the computed 0 or 1 and sets
	/// the emo panel.
	/// </summary>
	private int isMyTurn = -1;
	
	void Awake()
	{
		mBattlePlayerBubbleMessagePrefab = Find("battlePlayerMessage");
	}
	// Use this for initialization
	void Start ()
	{
		mInitPos = gameObject.transform.localPosition;	
	}
	
	protected override void ToShow()
	{
		// base.ToShow updates isShowing, which selects the show or hide branch below.
		base.ToShow();
		
		if(isShowing == true)	
		{
			// Runs only once because of mInitDone. Later shows reuse the cached objects.
			Init();
			
			CheckButtons();

			UpdateVoiceButtons();
			
			Queue<ChatContent> datas = mChatModel.GetPreviewInfos();
			
			// Visibility reset is deferred through FrameSlicer. The null check covers the scroll
			// view being gone when the delay fires.
			FrameSlicer.Delay(()=>{
				if(mChatPreScrollView != null)
					mChatPreScrollView.ResetVisible();
			}, 2);
			mChatPreScrollView.AddChatContents(datas);
			mChatPreScrollView.ResetScrollViewPos();
			
			// These five handlers are added on every show and removed on every hide, so the same
			// method delegates must be used in both places.
			mChatModel.AddEventListener("eventChatInfoUpdateToView", OnChatContentUpdate);
			mChatModel.AddEventListener("eventPreviewInfoAdd", OnChatContentAdd);
			mChatModel.AddEventListener("EVENT_PREVIEW_INFO_DELETE", OnChatContentDelete);
			mChatModel.AddEventListener("EVENT_PREVIEW_INFO_DELETE_FOR_TEAM", OnChatPreDelete);
			mChatModel.AddEventListener("eventPreviewInfoUpdate", OnChatPreUpdate);
		}
		else
		{
			// Hiding empties the preview list. The next show refills it from GetPreviewInfos.
			mChatPreScrollView.ClearContainer(true);
			
			mChatModel.RemoveEventListener("eventChatInfoUpdateToView", OnChatContentUpdate);
			mChatModel.RemoveEventListener("eventPreviewInfoAdd", OnChatContentAdd);
			mChatModel.RemoveEventListener("EVENT_PREVIEW_INFO_DELETE", OnChatContentDelete);
			mChatModel.RemoveEventListener("EVENT_PREVIEW_INFO_DELETE_FOR_TEAM", OnChatPreDelete);
			mChatModel.RemoveEventListener("eventPreviewInfoUpdate", OnChatPreUpdate);
		}
	}
	
	private void Init()
	{
		if(mInitDone)	    return ;
		mInitDone = true;

		// The base Start is invoked here, not by Unity, so base setup happens on first show.
		base.Start();
		mInitPos = gameObject.transform.localPosition;
		
		// AddMissingComponent reuses an existing ChatPreScrollView if the node already has one.
		mChatPreScrollView = NGUITools.AddMissingComponent<ChatPreScrollView>(Find("itemScrollView"));
		mChatPreScrollView.Init();
		mChatPreScrollView.SetAdjustBackGroud(Find("bg"));
		
		mBtnSociatyTalk = Find("btn_sociaty_talk");
		mBtnWorldTalk = Find("btn_world_talk");
		mBtnTeamTalk = Find("btn_team_talk");
		mEmoButton = Find("btn_emo");
		mEmoButtonActive = Find("btn_emo/active");
		mEmoButtonInactive = Find("btn_emo/inactive");
		
		mWorldTalkLb = this.Find<UILabel>("btn_world_talk/lb");
		mTeamLb = this.Find<UILabel>("btn_team_talk/lb");
		mSociatyLb = this.Find<UILabel>("btn_sociaty_talk/lb");
			
		mRpIcon = Find("RpIcon");
		mButtons = Find("buttons");
		
		GameObject motion = Find("btn_motion");
		
		GameObject motionSp = Find("btn_motion/sp");
		mMotionSprite = motionSp.GetComponent<UISprite>();
		
		mLetterIcon = Find("letterIcon");
		
		mEmoPanel = Find("emoPanel");
		
		// The talk button, the background and "Container" all open the main chat panel.
		UIEventListener.Get(Find("btn_talk")).onClick   = OnClickChat;
		UIEventListener.Get(Find("bg")).onClick         = OnClickChat;
		UIEventListener.Get(motion).onClick             = OnClickMotion;
		UIEventListener.Get(Find("Container")).onClick  = OnClickChat;
		UIEventListener.Get(mEmoButton).onClick         = OnClickEmoButton;
		
		// Sets emo button visibility for the current battle state and closes the emo panel.
		DoShow();
	}
	
	private void CheckButtons()
	{
		// The flags are fixed, so the guild button is always hidden and the team button is always
		// shown at mPos[0].
		bool isSociatyOpen  = false;
		bool isTeamOpen     = true;
		
		mBtnSociatyTalk.SetActive(isSociatyOpen);
		mBtnTeamTalk.SetActive(isTeamOpen);
		
		if(isTeamOpen == true)
		{
			if(isSociatyOpen == true)
				mBtnTeamTalk.transform.localPosition = mPos[0];
			else
				mBtnTeamTalk.transform.localPosition = mPos[0];
		}
	}

	/// <summary>
	/// 收到更新ChatContent的事件
	/// </summary>
	/// <param name="e"></param>
	private void OnChatContentUpdate(Interface.Base.IEvent e)
	{
		// Every chat handler casts eventData straight to ChatContent and forwards it to the scroll
		// view with true.
		ChatContent chatContent = (ChatContent)e.eventData;
		mChatPreScrollView.UpdateChatContent(chatContent, true);
	}
	
	/// <summary>
	/// 收到添加ChatContent的事件
	/// </summary>
	/// <param name="e"></param>
	private void OnChatContentAdd(Interface.Base.IEvent e)
	{
		ChatContent chatContent = (ChatContent)e.eventData;
		mChatPreScrollView.AddChatContent(chatContent, true);
	}

	/// <summary>
	/// 删除队伍预览聊天记录
	/// </summary>
	/// <param name="e"></param>
	private void OnChatPreDelete(Interface.Base.IEvent e) {
		ChatContent chatContent = (ChatContent)e.eventData;
		mChatPreScrollView.DeletePreChatContent(chatContent, true);
	}
	/// <summary>
	/// 删除聊天记录
	/// </summary>
	/// <param name="e"></param>
	private void OnChatContentDelete(Interface.Base.IEvent e)
	{
		ChatContent chatContent = (ChatContent)e.eventData;
		mChatPreScrollView.DeleteChatContent(chatContent, true);
	}
	
	/// <summary>
	/// 收到更新预览框聊天记录的事件
	/// </summary>
	/// <param name="e"></param>
	private void OnChatPreUpdate(Interface.Base.IEvent e)
	{
		ChatContent chatContent = (ChatContent)e.eventData;
		mChatPreScrollView.UpdatePreChatContent(chatContent, true);
	}
	
	private void DoShow()
	{
		// Passes a null event because OnChangeChatPanelState does not read it.
		OnChangeChatPanelState(null);
	}

	private void OnChangeChatPanelState(Interface.Base.IEvent e = null)
    {
        // The emo button exists only in battle. Setting openEmoPanel false runs its setter, which
        // may dispatch the show-guide event on the player's turn.
        mEmoButton.SetActive(mBattleModel.isInBattle);
		openEmoPanel = false;
	}
	
	private void OnClickEmoButton(GameObject go) {
		openEmoPanel = !openEmoPanel;
	}
	
	public void moveDownEnd()
	{
		// Tween-finished callback that records the resting collapsed state.
		mMotionState   = 0;
		mMotionSprite.flip = UIBasicSprite.Flip.Vertically ;
	}
	
	public void moveUpEnd()
	{
		// Tween-finished callback that records the resting expanded state.
		mMotionState = 3;
		mMotionSprite.flip = UIBasicSprite.Flip.Nothing ;
	}
	
	public void moveDown()
	{
		// Duration is proportional to how high comps currently sits. From fully up (y = 75) it is
		// 75/75 × 0.3 = 0.3s; from halfway (y = 37.5) it is 0.15s.
		float time = Find("comps").GetComponent<Transform>().localPosition.y / mMotionHeight * motionTime;
		mBGTweenHeight = TweenHeight.Begin(Find("bg").GetComponent<UIWidget>(), time, mDownHeight - mBattleDownDelta);
		mBGTweenHeight.SetOnFinished(moveDownEnd);
		TweenPosition.Begin(Find("comps"), time, new Vector3(0, -mBattleDownDelta, 0), false);
		
		mMotionState   = 2;
		mMotionSprite.flip = UIBasicSprite.Flip.Vertically ;
	}
	
	public void moveUp()
	{
		float time = (mDownHeight + (int)mMotionHeight - Find("comps").GetComponent<Transform>().localPosition.y) / mMotionHeight * motionTime;
		// Expands the background to 102 + 75 = 177 and raises comps to y = 75, both over the fixed
		// motionTime of 0.3s.
		mBGTweenHeight = TweenHeight.Begin(Find("bg").GetComponent<UIWidget>(), motionTime, mDownHeight + (int)mMotionHeight);
		mBGTweenHeight.SetOnFinished(moveUpEnd);
		TweenPosition.Begin(Find("comps"), motionTime, new Vector3(0, mMotionHeight, 0), false);

	    mMotionState = 1;
	    mMotionSprite.flip = UIBasicSprite.Flip.Nothing ;
	}
	
	public void OnClickMotion(GameObject go)
	{
		switch(mMotionState)
		{
		case 0:
		case 2:
			moveUp();
			break;
			
		case 1:
		case 3:
			moveDown();
			break;
		}
	}
	
	private void OnClickChat(GameObject go)
	{
		// Requests the main chat view through the chat model's "eventOpenView" event instead of
		// opening it directly.
		mChatModel.DispatchEvent(new CustomEvent("eventOpenView", new ViewInfo() { isShow = true, viewType = "ChatMainPanel" }));
	}

	private void clearTH()
	{
		// Rewinds the height tween, removes its component and clears the field, so the next moveUp
		// or moveDown creates a new tween.
		if (mBGTweenHeight != null) {
			mBGTweenHeight.Play(false);
			Destroy(mBGTweenHeight);
			mBGTweenHeight = null;
		}
	}

	public override void InjectOtherModels(List<IModel> modelsI)
	{
		// The list order matches OtherModelId: chat, scene, battle. A mismatched entry becomes
		// null through `as`, which listenEvents tolerates.
		mChatModel = modelsI[0] as ChatModel;
		mSceneModel = modelsI[1] as SceneModel;
		mBattleModel = modelsI[2] as BattleModel;
		
		ChatRichText.registerModel(mChatModel);
		
		// These listeners last for the panel's lifetime and are removed only in Dispose, unlike
		// the show-scoped chat listeners.
		listenEvents();
		initEmo();							// 初始化emo表情
		initQuickMessage();					// 初始化快捷聊天
	}
	
	/// <summary>
	/// Tells the container which models to pass to InjectOtherModels, and in what order.
	/// </summary>
	public override int[] OtherModelId { get { return new int[] { (int)ModelConst.CHAT_MODEL, (int)ModelConst.SCENE_MODEL, (int)ModelConst.BATTLE_MODEL }; } }
	
	// ============== 监听系统 =================
	
	private void listenEvents()
	{
		if(mChatModel != null)
		{
			mChatModel.AddEventListener("EVENT_RESPONSE_BATTLE_PLAYER_POSITION",  OnShowPlayserMessageInBattleScene);
		}
		
		if(mBattleModel != null)
		{
			mBattleModel.AddEventListener("EVENT_BATTLE_UPDATE_BATTLE_TYPE_AND_TURN", OnSetSkillPanel);
		}

		if(mSceneModel != null)
		{
			mSceneModel.AddEventListener("SceneStateChange", OnSceneStateChange);
		}
	}

	private void unlistenEvents()
	{
		if(mChatModel != null)
		{
			mChatModel.RemoveEventListener("EVENT_RESPONSE_BATTLE_PLAYER_POSITION",  OnShowPlayserMessageInBattleScene);
		}
		
		if(mBattleModel != null)
		{
			mBattleModel.RemoveEventListener("EVENT_BATTLE_UPDATE_BATTLE_TYPE_AND_TURN", OnSetSkillPanel);
		}

		if(mSceneModel != null)
		{
			mSceneModel.RemoveEventListener("SceneStateChange", OnSceneStateChange);
		}
	}
	// ============== 监听系统 =================

	private bool _openEmoPanel = false;

	private bool openEmoPanel {
		get {
			return _openEmoPanel;
		}
		set {
			// Every assignment syncs the panel and the active/inactive button art. Opening hides
			// the bottom-right guide talk; closing shows it again only on the player's turn.
			_openEmoPanel = value;
			
			mEmoPanel.SetActive(_openEmoPanel);
			mEmoButtonActive.SetActive(_openEmoPanel);
			mEmoButtonInactive.SetActive(!_openEmoPanel);
			
			if (_openEmoPanel) {
				if (mBattleModel != null) {
					mBattleModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_TALK_HIDE_RIGHT_BOTTOM", null));
				}
			}
			else {
				if (mBattleModel != null && mBattleModel.IsMyTurn()) {
					mBattleModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_TALK_SHOW_RIGHT_BOTTOM", null));
				}
			}
		}
	}

	private void OnShowPlayserMessageInBattleScene(Interface.Base.IEvent e)
	{
		// Payload is an object array: [0] is the ChatContent and [1] is the BattlePlayerHUD. A
		// null HUD means no bubble is shown.
		var eventData = (object[])e.eventData;
		var chatContent = (ChatContent)eventData[0];
		var battlePlayerUnit = (BattlePlayerHUD)eventData[1];
		if (battlePlayerUnit != null) {
			GameObject richChatContainerObject = attachBattlePlayerMessage(battlePlayerUnit.bubbleMessage.gameObject, chatContent);
			// Passes 5 as destroyRichTextIn's seconds argument.
			destroyRichTextIn(5, richChatContainerObject, battlePlayerUnit.bubbleMessage.gameObject);
		}
	}
	
	/// <summary>
	/// Child name used to find and replace the previous bubble text, so each HUD shows one message
	/// at a time.
	/// </summary>
	private string richChatObjectName = "battleBubbleMessage";
	
	private void showBattleChatMessage(BattlePlayerHUD battlePlayerUnit, ChatContent chatContent)
	{
		GameObject richChatContainerObject = attachBattlePlayerMessage(battlePlayerUnit.bubbleMessage.gameObject, chatContent);
		destroyRichTextIn(5, richChatContainerObject, battlePlayerUnit.bubbleMessage.gameObject);
	}
	
	private GameObject attachBattlePlayerMessage(GameObject bubbleMessage, ChatContent chatContent)
	{
		// Destroys any earlier message under this bubble before building the new one.
		GameObject lastRichChatObject = GameUITools.FindChild(bubbleMessage, richChatObjectName);
		if (lastRichChatObject != null) {
			Destroy(lastRichChatObject);
		}
		bubbleMessage.SetActive(true);
		GameObject richChatContainerObject = new GameObject(richChatObjectName);  // 会在Destroy后销毁
		ChatRichText chatRichText = NGUITools.AddMissingComponent<ChatRichText>(richChatContainerObject);
		chatRichText.labelLineHeight = 20 ; 	chatRichText.mFontSize = 20 ;
		chatRichText.PRE_X = 0 ; 	chatRichText.SetLineWidth(160);
		chatRichText.SetColorMode(ChatRichText.ColorModeType.BattlePlayerHud);
		chatRichText.showContent(chatContent);
		// The bubble background is a sprite on the bubble object, sized to the rendered text plus
		// padding.
		UISprite sprite = NGUITools.AddMissingComponent<UISprite>(bubbleMessage);
		chatRichText.transform.parent = bubbleMessage.transform;
		
		int bg_padding_x = 20;
		int bg_padding_y = 30;
		
		// 气泡显示相对于人物位置
		float bg_offsetx = 0;
		float bg_offsety = 76.85f;
		
		// With text using 140×40, the sprite becomes 160×70. The text moves to (-80+10, 35-15) =
		// (-70, 20). The bubble moves to (80, 111.85), putting its bottom-left corner at (0,
		// 76.85). Integer division truncates odd sizes.
		sprite.height = chatRichText.getUsedHeight() + bg_padding_y;
		sprite.width = chatRichText.getUsedWidth() + bg_padding_x;
		
		chatRichText.transform.localScale = Vector3.one;
		chatRichText.transform.localPosition = new Vector3(-sprite.width / 2 + bg_padding_x / 2, sprite.height / 2 - bg_padding_y / 2);
		
		bubbleMessage.transform.localPosition = new Vector3(bg_offsetx + sprite.width / 2, bg_offsety + sprite.height / 2);
		
		return richChatContainerObject ;
	}
	
	private void destroyRichTextIn(int seconds, GameObject richText, GameObject richTextBg)
	{
		// If a newer message already destroyed this text, Unity's null comparison is true and the
		// callback skips. This keeps an old timer from hiding the newer bubble.
		TimerUtils.ins.AddTask(seconds, ()=>{
			if (richText != null) {
				Destroy(richText);
				richTextBg.SetActive(false);
			}
		});
	}
	/// <summary>
	/// Button "emoN" sends "#" + emos[N-1]; for example, emo2 sends "#31".
	/// </summary>
	int[] emos = new int[]{4, 31, 32, 33, 34, 26};
	private void initEmo() {
		int emoLength = 6;
		for (int i = 0; i < emoLength; i++) {
			// s is declared inside the loop, so each click closure keeps its own string.
			int num = i + 1;
			var go = Find("emo" + num);
			var s = "#"+emos[i];
			UIEventListener.Get(go).onClick = (g) => {
				mChatModel.DispatchEvent(new CustomEvent("EVENT_SEND_INSTANT_MESSAGE", s));
			};
		}
	}

	/// <summary>
	/// Quick replies go through the same instant-message event as plain text. The loop count of 4
	/// matches the array length.
	/// </summary>
	string[] quickMessage = new string[]{"厉害！","谢谢!","哇哦!！","别打我"};

	private void initQuickMessage() {
		int emoLength = 4;
		for (int i = 0; i < emoLength; i++) {
			int num = i+1;
			var go = Find("message" + num);
			var s = quickMessage[i];
			UIEventListener.Get(go).onClick = (g) => {
				mChatModel.DispatchEvent(new CustomEvent("EVENT_SEND_INSTANT_MESSAGE", s));
			};
		}
	}

	private void OnSetSkillPanel(Interface.Base.IEvent e)
	{
		// Acts only when the turn changes. It opens the emo panel off-turn and closes it on-turn,
		// so repeated events for the same turn keep the user's toggle.
		int tmp = mBattleModel.IsMyTurn() ? 1 : 0;
		if(tmp != isMyTurn)
		{
			openEmoPanel = !mBattleModel.IsMyTurn() ;
		}
		isMyTurn = tmp;
	}


	/// <summary>
	/// When popped into the container, it re-checks visibility, moves the panel to the origin and
	/// shows it.
	/// </summary>
	public override void NotifyPopInVec()
	{
		base.NotifyPopInVec();
		if (mChatPreScrollView != null) {
			mChatPreScrollView.ResetVisible();
			gameObject.transform.localPosition = Vector3.zero;
		}
		Show(true);
	}
	
	private void OnSceneStateChange(IEvent e)
	{
		// After a scene finishes loading, the preview is rebuilt from the model and the voice
		// buttons and emo button are refreshed.
		if(mSceneModel.state == SceneState.Loaded)
		{
			mChatPreScrollView.ClearContainer(true);
			Queue<ChatContent> datas = mChatModel.GetPreviewInfos();
			mChatPreScrollView.AddChatContents(datas);
			UpdateVoiceButtons();
			OnChangeChatPanelState(e);
		}
	}

	private void UpdateVoiceButtons () {
		// Label text and VoiceRecordHandler channel depend on battle state. The guild button uses
		// channel 2 in both cases.
		if (mBattleModel.isInBattle) {
			mWorldTalkLb.text = "前";
			mTeamLb.text = "队";
			mSociatyLb.text = "会";
			NGUITools.AddMissingComponent<VoiceRecordHandler>(mBtnWorldTalk).channel = 4;
			NGUITools.AddMissingComponent<VoiceRecordHandler>(mBtnTeamTalk).channel = 3;
			NGUITools.AddMissingComponent<VoiceRecordHandler>(mBtnSociatyTalk).channel = 2;
		}
		else {
			mWorldTalkLb.text = "共";
			mTeamLb.text = "域";
			mSociatyLb.text = "会";
			NGUITools.AddMissingComponent<VoiceRecordHandler>(mBtnWorldTalk).channel = 6;
			NGUITools.AddMissingComponent<VoiceRecordHandler>(mBtnTeamTalk).channel = 5;
			NGUITools.AddMissingComponent<VoiceRecordHandler>(mBtnSociatyTalk).channel = 2;
		}
	}

	public override void Dispose ()
	{
		base.Dispose ();
		// Removes the injection-time listeners. The show-scoped chat listeners are removed on
		// hide.
		unlistenEvents ();
	}
}
