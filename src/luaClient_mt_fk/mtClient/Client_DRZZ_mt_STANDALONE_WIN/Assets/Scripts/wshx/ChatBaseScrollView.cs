/*
 * Keeps a scrolling chat list in which only the messages near the visible window have live item
 * objects, and rebuilds that set each time the panel scrolls or the message list changes. Each
 * message is wrapped in a ScrollChatItem that remembers its content and its last measured height,
 * and may also hold a created view. AdjustShowItems walks the wrappers from newest to oldest and
 * stacks them downward from y = 0. It creates the views that fall inside the buffered window,
 * destroys the ones outside it and then resizes the container. Init must run before anything else,
 * because it sets the panel references and the scroll hook that every later step relies on.
 */
using System.Collections.Generic;
using GameData;
using UnityEngine;

//滚动窗口基类
public class ChatBaseScrollView : MonoBehaviour
{
	/// <summary>
	/// Besides padding the top of the visible window, this value caps the number of stored messages
	/// in AddChatContent.
	/// </summary>
	protected const int BUFFER_START_Y = 50;
	protected const int BUFFER_END_Y = 200;
	protected const int DEFAULT_ITEM_HEIGHT = 100;

	//组件模板
	protected static GameObject sRightHeadChatItem;
	/// <summary>
	/// These templates are static, so one registerItemsPrefabs call serves every instance of this
	/// class.
	/// </summary>
	protected static GameObject sHeadChatItem;		
	protected static GameObject sPromptChatItemPrefab;
	protected static GameObject sFriendHeadChatItem;
	protected static GameObject sFriendRightHeadChatItem;
	protected static GameObject sRedEnvelopeContent;

	public static void registerItemsPrefabs(GameObject itemsParent) 
	{
		if (itemsParent != null)
		{
			sPromptChatItemPrefab = GameUITools.FindChild(itemsParent, "PromptItem");
			sHeadChatItem = GameUITools.FindChild(itemsParent, "headItem");	
			sRightHeadChatItem = GameUITools.FindChild(itemsParent, "myheadItem");
			sFriendHeadChatItem = GameUITools.FindChild(itemsParent, "FriendHeadItem");	
			sFriendRightHeadChatItem = GameUITools.FindChild(itemsParent, "FriendMyheadItem");
			sRedEnvelopeContent = GameUITools.FindChild(itemsParent, "redBagContent");
		}
	}

	public delegate void onScrollDelegate(UIPanel panel);
	protected onScrollDelegate mOnScroll=null;
	public onScrollDelegate OnScroll
	{
		set
		{
			mOnScroll = value;
		}
		get
		{
			return mOnScroll;
		}
	}

	public class ScrollChatItem
	{
		public ChatContent chatContent;
		public int chatItemHeight;
		/// <summary>
		/// chatItemHeight is only refreshed while a view exists, so a recycled item keeps its last
		/// measured height and the layout stays stable. An item that has never been created counts
		/// as height 0.
		/// </summary>
		public BaseChatItem mChatItem = null;
		public BaseChatItem chatItemOb
		{
			set
			{
				mChatItem = value;
				if (mChatItem != null)
					chatItemHeight = mChatItem.height;
			}
			get
			{
				return mChatItem;
			}
		}

		public ScrollChatItem(ChatContent chatContent)
		{
            this.chatContent = chatContent;
		}

		public void UpdateChatContent(ChatContent tempChatContent = null)
		{
			if (tempChatContent != null)
				chatContent = tempChatContent;

			if (chatItemOb != null)
			{
				chatItemOb.UpdateContent(chatContent);
				chatItemHeight = chatItemOb.height;
			}
		}

        public void RecycleChatItem()
        {
            if (chatItemOb != null)
            {
                chatItemOb.Recycle();

                // Recycle runs before Destroy so the item can release its own state first.
                // Clearing the reference keeps the last height but marks the view as gone.
                GameObject.Destroy(chatItemOb.gameObject);
                chatItemOb = null;
            }
        }
	}

	protected List<ScrollChatItem> mChatItemList = new List<ScrollChatItem>();	
	
	protected UISprite mScrollBackGround;
	protected UIScrollView mScrollView;
    protected UIPanel mScrollViewPanel;
	protected GameObject mItemContainer;
	protected Transform mContainerTransform;
	protected int mItemsHeight=0;

	protected ChatModel mChatModel = null;

	/// <summary>
	/// Must be called before any method that touches mScrollView, mScrollViewPanel or
	/// mItemContainer.
	/// </summary>
	public virtual void Init(ChatModel chatModel = null)
	{
		mChatModel = chatModel;

		mItemContainer = GameUITools.FindChild(gameObject, "Container");
		mContainerTransform = mItemContainer.transform;
	    mScrollView = gameObject.GetComponent<UIScrollView>();
	    mScrollViewPanel = mScrollView.panel;

        // 注册clipOffset改变的回调
        gameObject.GetComponent<UIPanel>().onClipMove = SelfOnScroll;
	}

    public void setPanelDepth(int depth = 1000)
    {
        mScrollViewPanel.depth = depth;
    }

	public void SetAdjustBackGroud(GameObject backGround)
	{
		mScrollBackGround = backGround.GetComponent<UISprite>();
		if (mScrollBackGround != null)
		{
			mScrollBackGround.onChange = OnBackgroundChange;
		}
	}

	public void Show(bool isShow = true)
	{
		if (isShow)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void ResetScrollViewPos()
	{
		if (mScrollView != null)
			mScrollView.ResetPosition();
	}
	/// <summary>
	/// Turning the object off and back on while keeping its final active state forces Unity to run
	/// the disable and enable callbacks.
	/// </summary>
	public void ResetVisible()
	{
		bool b = gameObject.activeSelf;
		if (b)
		{
			gameObject.SetActive(false);
			gameObject.SetActive(b);
		}
		else
		{
			gameObject.SetActive(true);
			gameObject.SetActive(b);
		}
	}

	//这些方法在导入聊天消息时使用
	public virtual void AddChatContent(ChatContent chatContent, bool adjustPosRightNow = true)
    {
		// When the list holds 50 or more entries, the oldest message and its view are dropped
		// before the new one is added, so the list never goes past 50.
		if (mChatItemList.Count >= BUFFER_START_Y && mChatItemList.Count >= 1)
        {
            ScrollChatItem item = mChatItemList[0];
            item.RecycleChatItem();
            mChatItemList.RemoveAt(0);
        }
		mChatItemList.Add(new ScrollChatItem(chatContent));
		if(adjustPosRightNow)
			AdjustShowItems();
	}

	public virtual void DeleteChatContent(ChatContent chatContent, bool adjustPosRightNow = true)
	{
		bool needAdjust = false;
		for (int i = 0; i < mChatItemList.Count; i++)
		{
			// Only the first entry that matches Equals is removed.
			if (mChatItemList[i].chatContent.Equals(chatContent))
			{
                mChatItemList[i].RecycleChatItem();
				mChatItemList.RemoveAt(i);
				needAdjust = true;
				break;
			}
		}

		if (needAdjust && adjustPosRightNow)
			AdjustShowItems();
	}

	public virtual void UpdateChatContent(ChatContent chatContent, bool adjustPosRightNow = true)
	{
		bool needAdjust = false;
		for (int i = 0; i < mChatItemList.Count; i++)
		{
			if (mChatItemList[i].chatContent.Equals(chatContent))
			{
				// The matched entry takes the passed object as its new content, so an object that
				// is equal but newer replaces the stored one.
				mChatItemList[i].UpdateChatContent(chatContent);
				needAdjust = true;
				break;
			}
		}

		if (needAdjust && adjustPosRightNow)
			AdjustShowItems();
	}

	public virtual void AddChatContents(Queue<ChatContent> queue)
	{
		if (queue != null && queue.Count > 0)
		{
			// ToArray copies the queue, so the caller's queue is left unchanged. Layout is
			// deferred until after the whole batch has been added, then run once.
			ChatContent[] container = queue.ToArray();
			for (int i = 0; i <= container.Length - 1; i++)
				AddChatContent(container[i], false);
			AdjustShowItems();
		}
	}

	//清空消息列表
	public void ClearContainer(bool toResetPos = true)
	{
		for (int i = mChatItemList.Count - 1; i >= 0; i--)
		{
			mChatItemList[i].RecycleChatItem();
		}

		mChatItemList.Clear ();

		if (toResetPos)
		{
			// Sizing to 0 makes the container shrink to the visible clip height.
			AdjustContainerSize(0);
			ResetScrollViewPos();
		}
	}

	// 调整滚动容器大小
	protected void AdjustContainerSize(float height, bool keepSelfHeight = false)
	{
		// mItemsHeight keeps the raw content height, while the sprite is never sized smaller than
		// the view. For example, content of 300 in a 400-high view gives a sprite height of 400.
		mItemsHeight = (int)height;
		float tempHeight = height;
		if (keepSelfHeight)
			tempHeight = Mathf.Max(height, mItemContainer.GetComponent<UISprite>().height);

		float viewHeight = mScrollView.panel.baseClipRegion.w;
		height = Mathf.Max(viewHeight, tempHeight);

		mItemContainer.GetComponent<UISprite>().height = (int)height;
	}

	#region 事件回调

	//背景尺寸变化时回调
	protected virtual void OnBackgroundChange()
	{
		// The clip region is 420 wide and centered at x 210, and its height is the background
		// height minus 10. Its center is set at minus half that height, so its top edge sits at y
		// 0. For example, a background of 510 gives a height of 500 and a center y of -250.
		mScrollViewPanel.baseClipRegion = new Vector4(210, -(mScrollBackGround.height - 10)/2f, 420, mScrollBackGround.height - 10);
	}

    // 滚动回调
    protected void SelfOnScroll(UIPanel panel)
    {
        AdjustShowItems();
        if (mOnScroll != null)
        {
            mOnScroll(panel);
        }
    }
	#endregion

	// 创建聊天项
	protected virtual BaseChatItem CreateChatItem(ChatContent chatContent)
	{
		return null;
	}

	// 调整显示的项
	protected virtual void AdjustShowItems()
	{
        // For example, with clipOffset.y 0 and a clip height of 400, viewOffset is 50 and
        // visibleValue is 0 - 400 - 200 = -600. An item whose top is at 0 and height is 100 is
        // shown, while one whose top is at -700 is recycled.
        int viewOffset = (int)this.mScrollViewPanel.clipOffset.y + BUFFER_START_Y;
        int visibleValue = viewOffset - (int)this.mScrollViewPanel.finalClipRegion.w - BUFFER_START_Y - BUFFER_END_Y;
        int itemRealY = 0;
        int containerHeight = 0;
        bool visible = false;

		for (int i = mChatItemList.Count - 1; i >= 0; i--)
        {
			ScrollChatItem item = mChatItemList[i];
            if ((itemRealY < visibleValue) || (item.chatItemHeight >= 0 && itemRealY - item.chatItemHeight > viewOffset))
                visible = false;
            else
                visible = true;

            if (visible)
            {
                if (item.chatItemOb == null)
                    item.chatItemOb = CreateChatItem(item.chatContent);
                // This is checked again after creation, because the new view has just updated
                // chatItemHeight.
                if (itemRealY >= visibleValue && itemRealY - item.chatItemHeight < viewOffset && item.chatItemHeight >= 0)
                    visible = true;
                else
                    visible = false;
            }

            if (item.chatItemOb != null)
                if (visible)
                    item.chatItemOb.transform.localPosition = new Vector3(0, itemRealY);
                else
                    item.RecycleChatItem();

            // A negative height falls back to 100. The final running total, negated, becomes the
            // container height.
            itemRealY -= (item.chatItemHeight >= 0 ? item.chatItemHeight : DEFAULT_ITEM_HEIGHT);
            containerHeight = itemRealY;
        }

        AdjustContainerSize(-containerHeight);
    }
}
