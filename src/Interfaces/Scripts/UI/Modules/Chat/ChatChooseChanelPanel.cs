/*
 * Area picker for chat channel 6. It builds one clickable item per channel 6 area template, sorted
 * by seq, and above them shows up to six recently used areas from a per-player PlayerPrefs string.
 * Init and SetAdjustBackGroud must come before Show, because layout and state lookups read the
 * model and background sprite. UpdateCurrentAreas sets the y where the full list starts, and
 * UpdateAllAreas then lays out that list and sizes the scroll container. Clicking any item sends
 * message 15007 with the area id, sets the model's change flag and moves the id to the front of
 * the recent list.
 */
using System;
using System.Collections.Generic;
using Interface;

class ChatChooseChanelPanel : UnityEngine.MonoBehaviour
{
	class ChanelItem : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// These three tables are indexed by state minus one, so UpdateArea expects a state from 1
		/// to 4.
		/// </summary>
		private static string[] IconString = new string[]{ "icon_baoman", "icon_huobao", "icon_renao", "icon_kongxian" };
		private static string[] DescString = new string[]{ "爆满", "火爆", "热闹", "空闲" };
		private static UnityEngine.Color32[] ColorArray = new UnityEngine.Color32[]{ new UnityEngine.Color32(247, 74, 74, 255),
			new UnityEngine.Color32(255, 143, 43, 255),
			new UnityEngine.Color32(1, 179, 9, 255),
			new UnityEngine.Color32(12, 138, 197, 255)};

		private UILabel mAreaLabel;
		private UILabel mStateLAbel;
		private UISprite mStateSp;
		private bool mInitDone;
		public int ChanelId{get;set;}

		/// <summary>
		/// Runs once: it finds the labels and sprite, lets the item drag its scroll view and sets
		/// its background depth.
		/// </summary>
		private void InitComponents ()
		{
			if (mInitDone)
				return;
			mInitDone = true;
			mAreaLabel = GameUITools.FindChild<UILabel>(gameObject, "area");
			mStateLAbel = GameUITools.FindChild<UILabel>(gameObject, "state");
			mStateSp = GameUITools.FindChild<UISprite>(gameObject,"sp");
			NGUITools.AddMissingComponent<UIDragScrollView> (gameObject);
			gameObject.GetComponent<UISprite>().depth = 1;
		}

		public void Show(bool isShow = true)
		{
			if (isShow) {
				gameObject.SetActive(true);
				InitComponents ();
			} else {
				gameObject.SetActive(false);
			}
		}

		public void UpdateArea(string name, int state)
		{
			mAreaLabel.text = name;
			mStateSp.spriteName = IconString[state - 1];
			mStateLAbel.text = DescString[state - 1];
			mStateLAbel.color = ColorArray [state-1];
		}
	}
	const string PrefSplistChar = ";";
	
	ChatModel mChatModel;
	
	UnityEngine.GameObject mItem;
	UILabel mTip1;
	UILabel mTip2;
	List<ChatChannelAreaTemplate> mChatChannelAreaTemplateList = new List<ChatChannelAreaTemplate>();
	/// <summary>
	/// Six slots for recently used areas. UpdateCurrentAreas fills them lazily, each at the
	/// position its id holds in the stored string.
	/// </summary>
	List<ChanelItem> ChanelItemListCurrent = new List<ChanelItem>{null, null, null, null, null, null};
	List<ChanelItem> ChanelItemListAll = new List<ChanelItem>();
	float mTip2PosY;

	string mPrefsKey;

	UISprite mScrollBackGround;
	UIScrollView mScrollView;
	UnityEngine.GameObject mItemContainer;
	int mItemsHeight = 0;

	bool mInitDone;
	void InitComponents ()
	{
		if (mInitDone)
			return;
		mInitDone = true;
		mItem = GameUITools.FindChild (gameObject,"chanelScrollView/Container/item");
		mTip1 = GameUITools.FindChild<UILabel> (gameObject, "chanelScrollView/Container/tip1");
		mTip2 = GameUITools.FindChild<UILabel> (gameObject, "chanelScrollView/Container/tip2");
		mScrollView = GameUITools.FindChild<UIScrollView> (gameObject, "chanelScrollView");
		mItemContainer = GameUITools.FindChild(gameObject,"chanelScrollView/Container");

		UpdateClipSize ();
		// 初始化所有
		List<ChatChannelAreaTemplate> templateList = TemplateManager.inst.GetTemplateList<ChatChannelAreaTemplate> ();
		for (int i = 0; i < templateList.Count; i++) 
		{
			ChatChannelAreaTemplate template = templateList[i];
			if (template.channel_id == 6)
				mChatChannelAreaTemplateList.Add (template);
		}

		// Sorts by ascending seq; this comparer never returns 0, so entries with equal seq have no
		// defined order between them.
		mChatChannelAreaTemplateList.Sort((ChatChannelAreaTemplate left, ChatChannelAreaTemplate right) => {
			if (left.seq < right.seq)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		});
		for (int i = 0; i < mChatChannelAreaTemplateList.Count; i++) 
		{
			// Each clone of the template item becomes one entry of the full list. Its position
			// matches the sorted template list, which UpdateAllAreas relies on when labelling it.
			UnityEngine.GameObject go = GameUITools.AddNewChild(mItem.transform.parent.gameObject, mItem);
			ChanelItem chanelItem = go.AddComponent<ChanelItem>();
			chanelItem.Show();
			ChanelItemListAll.Add(chanelItem);
			chanelItem.ChanelId = mChatChannelAreaTemplateList[i].channel_category_id;
			UIEventListener.Get(chanelItem.gameObject).onClick = OnClickItem;
		}
	}

	void UpdateClipSize()
	{
		// The clip is inset 4 by 3 from the background, with its top edge 2 units above the
		// origin; a 400x300 background gives a 396x297 clip centred at (198, -146.5).
		float clipHeight = mScrollBackGround.height - 3;
		float clipWidth = mScrollBackGround.width - 4;
		UnityEngine.Vector4 oldClipRegion = mScrollView.panel.baseClipRegion;
		mScrollView.panel.baseClipRegion = new UnityEngine.Vector4(clipWidth/2, -clipHeight/2 + 2,clipWidth, clipHeight);

		// Reapplies the last content height so the container is at least as tall as the new clip.
		AdjustContainerSize (mItemsHeight);
	}

	/// <summary>
	/// Records height as the content height, then sizes the container sprite to the larger of that
	/// and the clip height, so a short list still fills the view. With keepSelfHeight, the sprite's
	/// current height also counts as a minimum. For example, content 250 with clip 297 gives 297.
	/// </summary>
	void AdjustContainerSize (float height, bool keepSelfHeight = false)
	{
		mItemsHeight = (int)height;
		float picHeight = height;
		if (keepSelfHeight)
			picHeight = UnityEngine.Mathf.Max (height, mItemContainer.GetComponent<UISprite>().height);
		float clipHeight = mScrollView.panel.baseClipRegion.w;
		height = UnityEngine.Mathf.Max (clipHeight, picHeight);
		mItemContainer = GameUITools.FindChild(gameObject,"chanelScrollView/Container");
		mItemContainer.GetComponent<UISprite>().height = (int)height;
	}

	public void SetAdjustBackGroud(UnityEngine.GameObject backGround)
	{
		mScrollBackGround = backGround.GetComponent<UISprite>();
	}

	public void Init(ChatModel chatModel)
	{
		mChatModel = chatModel;
	}
	
	public void Show(bool isShow = true)
	{
		if (isShow) 
		{
			// The key includes the player id, so each account keeps its own recent list.
			mPrefsKey = SelfPlayer.inst.id.ToString() + ".CurrentChanel";
			gameObject.SetActive(true);
			InitComponents();
			UpdateCurrentAreas();
			UpdateAllAreas();

			mScrollView.ResetPosition();
		} 
		else 
		{
			gameObject.SetActive(false);
		}
	}

	public Action ChooseAreaCallback{ get; set; }
	void OnClickItem(UnityEngine.GameObject go)
	{
		// The callback runs first and without a null check, so ChooseAreaCallback must be set
		// before any item can be clicked.
		ChooseAreaCallback.Invoke ();
		
		ChanelItem item = go.GetComponent<ChanelItem> ();
		// 发送到服务器
		pb.cs_15007 cs = new pb.cs_15007 ();
		cs.channel = 6;
		cs.sub_channel = item.ChanelId;
		Manager.Instance.socketManager.Send (15007,cs);
		// 系统提示本频道人气状态
		mChatModel.ShowChangeChanelMsg = true;
		// 保存本地
		SavePlayerPrefs (item.ChanelId.ToString());
	}

	/// <summary>
	/// Keeps at most six ids, newest first, as "id;id;". The list is reversed so the newest is
	/// last; a reselected id moves to the end, and a new id is appended after dropping the oldest
	/// once six are held. The list is then written back in reverse. For example, stored "3;5;" plus
	/// 7 gives "7;3;5;", and stored "3;5;" plus 5 gives "5;3;".
	/// </summary>
	void SavePlayerPrefs (string selectChanelId)
	{
		string value = UnityEngine.PlayerPrefs.GetString (mPrefsKey, null);
		if (string.IsNullOrEmpty (value))
		{
			UnityEngine.PlayerPrefs.SetString (mPrefsKey, 
			                       			   selectChanelId + PrefSplistChar);
		}
		else
		{
			string[] strs = value.Split (PrefSplistChar [0]);
			List<string> valueList = new List<string> ();
			for (int i = 0; i < strs.Length; i++) 
			{
				string str = strs[i];
				if (!string.IsNullOrEmpty (str))
				{
					valueList.Add (str);
				}
			}
			valueList.Reverse ();
			if (valueList.Contains (selectChanelId))
			{
				valueList.Remove(selectChanelId);
				valueList.Add(selectChanelId);
			}
			else
			{
				if (valueList.Count < 6)
				{
					valueList.Add(selectChanelId);
				}
				else
				{
					valueList.RemoveAt(0); // 删除老的
					valueList.Add(selectChanelId);
				}
			}
			string strValue = "";
			for (int i = valueList.Count - 1; i >= 0; i--) 
			{
				string str = valueList[i] + PrefSplistChar;
				strValue += str;
			}
			UnityEngine.PlayerPrefs.SetString (mPrefsKey, strValue);
		}
	}

	void UpdateCurrentAreas()
	{
		// With no history yet, the model's current sub channel id is stored as the only entry.
		string value = UnityEngine.PlayerPrefs.GetString (mPrefsKey, null);
		if (string.IsNullOrEmpty (value))
		{
			UnityEngine.PlayerPrefs.SetString (mPrefsKey, 
			                       			   mChatModel.WorldSubChanelId + PrefSplistChar);
			value = UnityEngine.PlayerPrefs.GetString (mPrefsKey, null);
		}
		mTip1.gameObject.SetActive (true); // 显示上次使用的频道

		ChanelItem item = null;
		string[] strs = value.Split (PrefSplistChar [0]);
		int index = 0;
		// 处理状态
		Dictionary<int, int> dict = mChatModel.WorldSubChanelStateDic;
		for (int i = 0; i < strs.Length; i++) 
		{
			string str = strs[i];
			if (!string.IsNullOrEmpty(str))
			{
				index += 1;
				// 保证有6个
				if (ChanelItemListCurrent[i] == null)
				{
					UnityEngine.GameObject go = GameUITools.AddNewChild(mItem.transform.parent.gameObject, mItem);
					item = go.AddComponent<ChanelItem>();
					item.Show();
					item.transform.localPosition = new UnityEngine.Vector2 (26.8f + 169.59999f * (i%2), -74.6f-72.4f*(i/2));
					ChanelItemListCurrent[i] = item;

					UIEventListener.Get(item.gameObject).onClick = OnClickItem;
				}
				else
					item = ChanelItemListCurrent [i];

				item.ChanelId = int.Parse(str);
				// The template key is "6_" plus the id; an area with no state in the model shows
				// state 1.
				ChatChannelAreaTemplate template = TemplateManager.inst.GetTemplate<ChatChannelAreaTemplate>(6 + "_" + str);
				int areaState = dict.ContainsKey(template.channel_category_id) ? dict[template.channel_category_id] : 1;
				item.UpdateArea (template.channel_local, areaState);
			}
		}
		// The full list's tip is placed 55.5 below the last filled slot; with no slots, mTip2PosY
		// keeps its previous value.
		if (index > 0) 
		{
			ChanelItem lastItem = ChanelItemListCurrent[index - 1];
			mTip2PosY = lastItem.transform.localPosition.y - 55.5f;
		}
	}
	
	void UpdateAllAreas()
	{
		// The full list starts 55.5 below the second tip and uses the same two-column grid. Each
		// item's state is looked up in the model by its ChanelId.
		mTip2.transform.localPosition = new UnityEngine.Vector2 (mTip2.transform.localPosition.x, mTip2PosY);
		float posY = mTip2PosY - 55.5f;
		Dictionary<int, int> dict = mChatModel.WorldSubChanelStateDic;
		ChanelItem item;
		for (int i = 0; i < ChanelItemListAll.Count; i++) 
		{
			item = ChanelItemListAll[i];
			item.transform.localPosition = new UnityEngine.Vector2 (26.8f + 169.59999f * (i%2), posY-72.4f*(i/2));
			int areaState = dict.ContainsKey(item.ChanelId) ? dict[item.ChanelId] : 1;
			item.UpdateArea (mChatChannelAreaTemplateList [i].channel_local, areaState);
		}
		// The container height is the distance down to the bottom of the last item, so this needs
		// at least one item in the full list.
		item = ChanelItemListAll[ChanelItemListAll.Count - 1];
		AdjustContainerSize(-item.transform.localPosition.y + item.GetComponent<UISprite>().height);
	}
}
