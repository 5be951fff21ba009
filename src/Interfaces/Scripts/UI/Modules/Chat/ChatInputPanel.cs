/*
 * Drives the chat input bar. It binds the send and face buttons and a ChatInputField, and keeps
 * the typed text in step with a ChatContent made of units. When CheckChannel's level, interval and
 * membership rules pass, it sends that content to the model as an eventSendMessage event. Init
 * must run first, and RegisterModels supplies the contest and battle models that CheckChannel
 * reads. Faces, quick sentences and instant messages arrive as model events and take the same
 * path. An empty field shows a placeholder tip, which CheckInitInput clears before editing.
 */
using System;
using System.Collections.Generic;
using Interface;
using pb;
using System.Text.RegularExpressions;

public class ChatInputPanel : UnityEngine.MonoBehaviour
{
	const int VIGOUR_LIMIT = 5;

	// 验证GM命令
	Regex regex = new Regex ("^\\-gm(\\x20).*$");
    string textString
    {
        get { return mChatInputField.value; }
        set { mChatInputField.value = value; }
    }

	//判断是否达到输入长度限制
	bool checkLength(string text)
	{
		// The limit of 100 applies to ChatRichText.GetWordCount's count, not to string length.
		return ChatRichText.GetWordCount(text) > 100;
	}

	void OnContentSubmit()
	{
		// Removes newlines, then drops the last character until the text is within the limit; the
		// loop is capped at 10000 rounds so it always ends.
		textString = adjustTextNewLine (textString);
		var count = 10000;
		while (checkLength (textString) && count > 0)
		{
			count--;
			textString = textString.Substring(0, textString.Length - 1);
		}
		string newText = textString;
		mChatContent.contentType = 1;
		// Units are rebuilt only when the field text differs from the content's current text.
		if (newText != mChatContent.text)
		{
			adjustChatContent (newText);
		}
	}

	public void OnSubmit()
	{
		// With this flag set, OnSend empties the field through InitInput rather than restoring the
		// placeholder; mChatContent is then left as it is.
		mIsEnterKey = true;
		OnSend (null);
		mIsEnterKey = false;
	}

	void OnAddFace(Interface.Base.IEvent e)
	{
		CheckInitInput ();
		OnContentSubmit();
		int faceId = (int)e.eventData;
		// The face is appended as "#" plus its id only to test the length; the real face unit is
		// added below.
		string text = mChatContent.text + "#" + faceId;
		if (checkLength (text))
		{
			GameUITools.ShowMsg("最多输入50个字符",false);
			return ;
		}
		mChatContent.units.Add(ChatContentUnit.makeFaceUnit(faceId));
		mChatContent.reSetText();
		textString = mChatContent.text;
	}

	void OnAddItem(Interface.Base.IEvent e)
	{
		OnContentSubmit ();
	}

	void OnAddSentence(Interface.Base.IEvent e)
	{
		CheckInitInput ();
		OnContentSubmit();
		string text = (string)e.eventData;
		text = adjustTextNewLine (text);
		if (string.IsNullOrEmpty (text))
		{
			GameUITools.ShowMsg("请输入聊天内容",false);
		}
		else if (mChatModel != null)
		{
			ChatContent chatContent = new ChatContent();
			chatContent.channel = GetCurChannel();
			// A quick sentence goes out as its own ChatContent, apart from what is typed. The
			// input is cleared afterwards whether or not CheckChannel passed.
			chatContent.units.Add(ChatContentUnit.makeTextUnit(text,(int)eNewLine.NEW_LINE_YES));
			chatContent.reSetText();

			if (CheckChannel(chatContent))
				mChatModel.DispatchEvent (new CustomEvent("eventSendMessage",chatContent));

			ClearInput ();
		}
	}

	private int mCurChannel = -1;
	/// <summary>
	/// The first call reads the channel from the model. Once a channel is stored, for example by
	/// setChannelBehavior, later calls push it back to the model instead.
	/// </summary>
	int GetCurChannel()
	{
		if (mCurChannel < 0)
			mCurChannel = mChatModel.GetChannel();
		else
			mChatModel.SetChannel (mCurChannel);

		return mCurChannel;
	}

	string adjustTextNewLine (string value)
	{
		return value.Replace (Environment.NewLine, "");
	}
	
	/// <summary>
	/// Walks the units, consuming each unit's shown text while it matches the start of the
	/// remaining new text. At the first mismatch, that unit goes to makeTextUnit with all remaining
	/// text and every later unit is dropped. If all units match and the new text is longer, the
	/// rest is appended as a new unit. For example, with units "ab","cd", new text "abcdE" appends
	/// "E", and "abXY" turns the second unit into "XY".
	/// </summary>
	void adjustChatContent (string newText)
	{
		if (mChatContent.units.Count == 0)
		{
			mChatContent.units.Add (ChatContentUnit.makeTextUnit (newText, (int)eNewLine.NEW_LINE_YES));
			mChatContent.reSetText ();
		}
		else
		{
			bool isNeedEnd = false;
			int showsPos = 0;
			int newsPos = newText.Length;
			for (int i = 0; i< mChatContent.units.Count; ++i)
			{
				ChatContentUnit unit = mChatContent.units[i];
				int len = unit.GetShowText().Length;
				int newLen = newsPos - showsPos;
				if ((len <= newLen) && (unit.GetShowText() == newText.Substring(showsPos,len)))
				{
					showsPos += len;
				}
				else
				{
					ChatContentUnit.makeTextUnit (newText.Remove (0,showsPos), ref unit, (int)eNewLine.NEW_LINE_YES);
					for (int j = i+1; j < mChatContent.units.Count; )
						mChatContent.units.RemoveAt(j);
					mChatContent.reSetText();
					isNeedEnd = true;
					break;
				}
			}
			if (!isNeedEnd && newText.Length > mChatContent.text.Length)
			{
				mChatContent.units.Add(ChatContentUnit.makeTextUnit(newText.Remove(0,showsPos),(int)eNewLine.NEW_LINE_YES));
				mChatContent.reSetText();
			}
		}
	}

	void OnSend(UnityEngine.GameObject go)
	{
		// Length is checked before OnContentSubmit, which would otherwise cut over-long text down
		// without a message.
		if(checkLength (textString))
		{
			GameUITools.ShowMsg("最多输入50个字符",false);
			return;
		}
		OnContentSubmit ();
		string text = textString;
		if (string.IsNullOrEmpty (text) || text == emptyStringTip)
		{
			GameUITools.ShowMsg("请输入聊天内容",false);
		}
		else if (mChatModel != null)
		{
			mChatContent.channel = GetCurChannel();

			if (isInstantMessage)
			{
				// Instant messages always go on channel 4, after GetCurChannel has synced the
				// model.
				mChatContent.channel = 4;
			}
			
			if (CheckChannel(mChatContent))
			{
				mChatModel.DispatchEvent (new CustomEvent("eventSendMessage",mChatContent));

				if (!mIsEnterKey)
				   ClearInput ();
				else
					InitInput();
			}
		}
	}

	/// <summary>
	/// Shows a message and returns false when the content may not be sent. Level checks are skipped
	/// only for a "-gm " command from a player with permission 1. The channel 6 interval uses a
	/// static time shared by every panel. mNextSendTime advances by the template interval before
	/// the channel 2, 3 and 4 checks, so a send rejected there still starts the interval.
	/// </summary>
	public bool CheckChannel(ChatContent chatContent)
	{
		// GM命令不做限制
		if (SystemModel.theGmPermission != 1 || !regex.IsMatch(chatContent.text)) 
		{
			// 限制可发言等级
			if (chatContent.channel == 6 &&
			    SelfPlayer.inst != null && SelfPlayer.inst[PlayerInfoType.Level] < mChatModel.GetChanelOpenLevel(6))
			{
				GameUITools.ShowMsg(string.Format("世界频道需要{0}级才能发言", 
				                                mChatModel.GetChanelOpenLevel(6)), false);
				return false;
			}
			if (!mChatModel.CheckChanelTalkLevel(chatContent.channel))
				return false;
		}
		// 发言间隔判断
		if(chatContent.channel == 6 && 
		   RealTime.time < mNextSendTime && RealTime.time > 0)
		{
			GameUITools.ShowMsg("发言过于频繁，先休息一下",false);
			return false;
		}
		ChatChannelTemplate template = TemplateManager.inst.GetTemplate<ChatChannelTemplate>(chatContent.channel + "_" + 1);
		mNextSendTime = RealTime.time + template.intervals;
		if (chatContent.channel == 2)
		{
            GameUITools.ShowMsg("请先加入公会再发言", false);
			return false;
		}
		else if (chatContent.channel == 3 && !mCupContestModel.HasTeam())
		{
            GameUITools.ShowMsg("请先加入队伍再发言", false);
			return false;
		}
		else if (chatContent.channel == 4 && !mBattleModel.isInBattle)
		{
			GameUITools.ShowMsg ("你没有进入战斗不能发言", false);
			return false;
		}
		return true;
	}
	
	void OnInput(UnityEngine.GameObject go)
	{
		mInput.selectionStart = mInput.cursorPosition;
		CheckInitInput();
	}
	
	void CheckInitInput()
	{
		if (textString == emptyStringTip)
		{
			InitInput();
		}
	}

	void OnSelectInput(UnityEngine.GameObject go, bool select)
	{
		// Leaving the field empty restores the placeholder and resets the content.
		if (!select && string.IsNullOrEmpty (textString))
			ClearInput();
	}

	void OnModule(UnityEngine.GameObject go)
	{
		ViewInfo viewInfo = new ViewInfo ();
		viewInfo.viewType = "ChatModuleviewPanel";
		viewInfo.opener = mOpener;
		mChatModel.DispatchEvent(new CustomEvent("eventOpenView", viewInfo));
	}

	ChatContent mChatContent = new ChatContent ();
	ChatModel mChatModel;
	CupContestModel mCupContestModel;
	BattleModel mBattleModel;
	UIInput mInput;
	ChatInputField mChatInputField;
	UILabel mLabInput;
	string emptyStringTip = "点击这里输入";
	bool mIsInit = false;
	VoiceRecordHandler mRecordHandler;
	ViewInfo.Opener mOpener = ViewInfo.Opener.None;
	bool isInstantMessage = false;
	bool mIsEnterKey;
	static float mNextSendTime = -1f;
	UnityEngine.GameObject mButtons;
	UnityEngine.GameObject mTips;
	UILabel mTipLabel;

	ChatModulePanel mModulePanel;

	public void Init (UnityEngine.GameObject inputGroup, ViewInfo.Opener opener, int channel = 6)
	{
		// Runs once per panel; later calls return at once, even with a different channel or
		// opener.
		if (mIsInit)
			return;
		mIsInit = true;
		mChatModel = ChatModel.GetInstance ();
		mButtons = GameUITools.FindChild<UnityEngine.Transform> (inputGroup, "inputButtons").gameObject;
		mTips = GameUITools.FindChild<UnityEngine.Transform> (inputGroup, "inputTips").gameObject;
		mTipLabel = GameUITools.FindChild<UILabel> (inputGroup, "inputTips/Label");
		mRecordHandler = NGUITools.AddMissingComponent<VoiceRecordHandler>(GameUITools.FindChild<UnityEngine.Transform> (inputGroup, "inputButtons/btn_talk").gameObject);

		UIEventListener.Get (GameUITools.FindChild<UnityEngine.Transform> (inputGroup, "inputButtons/btn_send").gameObject).onClick = OnSend;
		UIEventListener.Get (GameUITools.FindChild<UnityEngine.Transform> (inputGroup, "inputButtons/btn_face").gameObject).onClick = OnModule;

		UnityEngine.Transform t = GameUITools.FindChild<UnityEngine.Transform> (inputGroup, "inputButtons/inputPanel/chatInputField");
		t.gameObject.SetActive (true);
		mChatInputField = NGUITools.AddMissingComponent<ChatInputField> (t.gameObject);
		// A native submit rebuilds the content from the field text, and a native send goes through
		// OnSend.
		mChatInputField.OnSubmitCall = OnContentSubmit;
		mChatInputField.OnSendCall = OnSend;

		setChannelBehavior (channel);
		setOpener (opener);
	}

	public void UpdateEventState (bool isListen)
	{
		if (isListen)
		{
			// Existing listeners on the three events are removed before this panel's handlers are
			// added; stopping removes only these handlers.
			mChatModel.RemoveListeners ("eventTouchOnFace");
			mChatModel.RemoveListeners ("eventTouchOnItem");
			mChatModel.RemoveListeners ("eventTouchOnSentence");
			mChatModel.AddEventListener ("eventTouchOnFace", OnAddFace);
			mChatModel.AddEventListener ("eventTouchOnItem", OnAddItem);
			mChatModel.AddEventListener ("eventTouchOnSentence", OnAddSentence);
		}
		else
		{
			mChatModel.RemoveEventListener("eventTouchOnFace", OnAddFace);
			mChatModel.RemoveEventListener("eventTouchOnItem", OnAddItem);
			mChatModel.RemoveEventListener("eventTouchOnSentence", OnAddSentence);
		}
	}

	public void RevertOnClick()
	{
		// Looks the buttons up under this panel's own GameObject, whereas Init found them under
		// inputGroup.
		UIEventListener.Get(GameUITools.FindChild<UnityEngine.Transform>(gameObject, "inputButtons/btn_send").gameObject).onClick = OnSend;
		UIEventListener.Get(GameUITools.FindChild<UnityEngine.Transform>(gameObject, "inputButtons/btn_face").gameObject).onClick = OnModule;
	}

	public void ClearInput()
	{
		textString = emptyStringTip;
		mChatContent.Reset();
	}
	
	void InitInput()
	{
		textString = "";
	}
	
	void setOpener(ViewInfo.Opener opener)
	{
		mOpener = opener;
	}
	
	public void setChannelBehavior(int channel)
	{
		mCurChannel = channel;
		mRecordHandler.channel = channel;
		// Channels 2 to 6 show the input buttons, while 1 and 7 hide them and show a tip. Any
		// other value leaves both as they were, though the record handler still takes the channel.
		switch (channel)
		{
			case 2:
			case 3:
			case 4:
            case 5:
			case 6:
				mButtons.SetActive(true);
				mTips.SetActive(false);
				break;
			case 1:
			case 7:
				mTipLabel.text = "此频道不能发言，请切换到其他频道发言";
				mButtons.SetActive(false);
				mTips.SetActive(true);
				break;
		}
	}

	void OnSendInstantMessage(Interface.Base.IEvent e)
	{
		string text = (string)e.eventData;
		// Replaces whatever is typed with the given text, and forces channel 4 only for the
		// duration of this send.
		textString = text;
		isInstantMessage = true;
		OnSend(null);
		isInstantMessage = false;
	}

	public void RegisterModels (ChatModel chatModel, CupContestModel cupModel, BattleModel battleModel)
	{
		mChatModel = chatModel;
		mCupContestModel = cupModel;
		mBattleModel = battleModel;
		// Subscribes to instant messages; Dispose removes that subscription.
		listenEvents ();
	}

	public void SetChatModulePanel(ChatModulePanel modulePanel = null)
	{
		mModulePanel = modulePanel;
	}

	void listenEvents()
	{
		if (mChatModel != null)
		{
			mChatModel.AddEventListener("EVENT_SEND_INSTANT_MESSAGE", OnSendInstantMessage);
		}
	}
	
	void unlistenEvents()
	{
		if (mChatModel != null)
		{
			mChatModel.RemoveEventListener("EVENT_SEND_INSTANT_MESSAGE", OnSendInstantMessage);
		}
	}

	public void Dispose()
	{
		unlistenEvents();
	}
}
