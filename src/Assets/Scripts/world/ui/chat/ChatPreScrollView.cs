/*
 * Shows chat entries as compact prompt rows with their colliders turned off. DeletePreChatContent
 * and UpdatePreChatContent act only on private-channel content. They find the first private row
 * from the same sender ID, then either recycle and remove it or pass it the new content.
 * Afterwards AdjustShowItems re-lays out the rows, unless nothing changed or the caller passed
 * false. OnBackgroundChange refits the clip height to the background and resizes the container.
 */
using UnityEngine;
using com.u3d.bases.debug;
using com.torlavan.zhanwang.message;

public class ChatPreScrollView : ChatBaseScrollView
{	
	#region "SelfDefvarFunction"
	
	public void DeletePreChatContent(ChatContent chatContent, bool adjustPosRightNow = true)
	{
		bool adjust = false;
		
		// The break after the first match means removing inside the loop never skips an index, and
		// a later duplicate from the same sender is left in place.
		for (int i=0;i<mChatItemList.Count;i++) {
			if(chatContent.channel == (int)ChatChannel.PrivateCH)
			{
				if (mChatItemList[i].chatContent.channel == (int)ChatChannel.PrivateCH
					&& mChatItemList[i].chatContent.sender.ID == chatContent.sender.ID)
				{
					mChatItemList[i].RecycleChatItem();
					mChatItemList.RemoveAt(i);
					adjust = true;
					break;
				}
			}
		}
		
		// Layout is skipped when no row matched.
		if (adjust && adjustPosRightNow)
			AdjustShowItems();
	}
	
	public void UpdatePreChatContent(ChatContent chatContent, bool adjustPosRightNow = true)
	{
		bool adjust = false;
		
		for (int i=0;i<mChatItemList.Count;i++) {
			if(chatContent.channel == (int)ChatChannel.PrivateCH)
			{
				if (mChatItemList[i].chatContent.channel == (int)ChatChannel.PrivateCH && mChatItemList[i].chatContent.sender.ID == chatContent.sender.ID)
				{
					mChatItemList[i].UpdateChatContent (chatContent);
					adjust = true;
					break;				
				}
			}
		}
		
		if (adjust && adjustPosRightNow)
			AdjustShowItems();
	}	
	#endregion
	
	#region "OverridePublic"

	protected override BaseChatItem CreateChatItem (ChatContent chatContent)
	{	
		BaseChatItem chatItem = null;
		GameObject item = null;
		
		switch (chatContent.channel) {
			case (int)ChatChannel.RumorCH:
			case (int)ChatChannel.SystemCH:
			case (int)ChatChannel.PrivateCH:
			case (int)ChatChannel.WorldCH:
			case (int)ChatChannel.GuildCH:
			case (int)ChatChannel.TeamCH:
			case (int)ChatChannel.SceneCH:
				item = NGUITools.AddChild(mItemContainer.gameObject, ChatBaseScrollView.sPromptChatItemPrefab);
	        	chatItem = NGUITools.AddMissingComponent<PromptChatItem>(item);
	        	// With its collider disabled, the row gets no NGUI touch events.
	        	NGUITools.AddMissingComponent<BoxCollider>(chatItem.gameObject).enabled = false;
				break;
		}
		
		// SpecialCH isn't listed, so content on it gets no row here and null is returned.
		if (chatItem != null && item != null) {	
			item.SetActive(true);
			if(chatContent.sender!=null)
				item.name = "" + chatContent.sender.ID;
			chatItem.Show(chatContent);
			return chatItem;
		}
		return null;
	}

	protected override void OnBackgroundChange ()
	{	
		// For a 200-high background the clip is 197 high, centred at −98.5 so its top edge sits at
		// 0, and its x and width are left unchanged.
		float height = mScrollBackGround.height - 3;
		
	    Vector4 regionBase = mScrollView.panel.baseClipRegion;
	    mScrollView.panel.baseClipRegion = new Vector4 (regionBase.x, -height / 2.0f, regionBase.z, height);
	    
	    AdjustContainerSize (mItemsHeight, false);
	}
	
	#endregion

}
