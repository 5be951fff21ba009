/*
 * Builds the rows of the main chat panel and keeps its clip area sized to the background.
 * CreateChatItem overrides the base scroll view: it picks a prefab and item component from the
 * channel, sender and special type, then activates the row, names it and hands it the content
 * through Show. UpdateClipSize refits the panel clip region to the background and then re-lays out
 * the container with the stored items height, while OnBackgroundChange does nothing here.
 */
using UnityEngine;
using com.u3d.bases.debug;
using com.torlavan.zhanwang.message;

public class ChatMainScrollView : ChatBaseScrollView
{
	#region "OverridePublic"

	protected override BaseChatItem CreateChatItem (ChatContent chatContent)
	{	
		BaseChatItem chatItem = null;
		GameObject item = null;
		switch (chatContent.channel) {
		case (int)ChatChannel.RumorCH:
			item = NGUITools.AddChild(mItemContainer.gameObject, ChatBaseScrollView.sPromptChatItemPrefab);
	        chatItem = NGUITools.AddMissingComponent<MainPromptChatItem>(item);
			break;
		case (int)ChatChannel.PrivateCH:
		case (int)ChatChannel.WorldCH:
		case (int)ChatChannel.GuildCH:
		case (int)ChatChannel.TeamCH:
		case (int)ChatChannel.SceneCH:
		case (int)ChatChannel.SpecialCH:
			// Only content with a sender whose ID isn't -1 and whose special type isn't Party gets
			// a head row; every other case falls through to a prompt row.
			if (chatContent.sender != null && chatContent.sender.ID != -1 && chatContent.specialType != ChatConst.ContentSpecialType.Party) {
				// Your own messages use the right-side head prefab and other players' use the left
				// one, and each side has its own red-envelope variant.
				if (SelfPlayer.inst.id == chatContent.sender.ID) {
					item = NGUITools.AddChild(mItemContainer.gameObject, ChatBaseScrollView.sRightHeadChatItem);
					if (chatContent.specialType == ChatConst.ContentSpecialType.RedEnvelope)
					{
						chatItem = NGUITools.AddMissingComponent<RightRedEnvelopeItem>(item);
						(chatItem as RightRedEnvelopeItem).SetRedEnvelopeContent(Object.Instantiate(ChatBaseScrollView.sRedEnvelopeContent) as GameObject);
					}
					else
					{
						chatItem = NGUITools.AddMissingComponent<RightHeadChatItem>(item);
					}
				} else {
					item = NGUITools.AddChild(mItemContainer.gameObject, ChatBaseScrollView.sHeadChatItem);
					if (chatContent.specialType == ChatConst.ContentSpecialType.RedEnvelope)
					{
						chatItem = NGUITools.AddMissingComponent<RedEnvelopeItem>(item);
						(chatItem as RedEnvelopeItem).SetRedEnvelopeContent(Object.Instantiate(ChatBaseScrollView.sRedEnvelopeContent) as GameObject);
					}
					else
					{
						chatItem = NGUITools.AddMissingComponent<HeadChatItem>(item);
					}
				}
			} else {
				item = NGUITools.AddChild(mItemContainer.gameObject, ChatBaseScrollView.sPromptChatItemPrefab);
				chatItem = NGUITools.AddMissingComponent<MainPromptChatItem>(item);
			}			
			break;
		}
		
		// A channel that no case lists leaves both values null, so no row is made and null is
		// returned.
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
	}
	
	#endregion
	
	#region "SelfDefvarFunction"
	
	public void UpdateClipSize ()
    {	
    	// For a 300×200 background, the clip is 296 wide and 170 high (200 − 3 − 27).
    	float height = mScrollBackGround.height - 3 - 27;
    	float width = mScrollBackGround.width - 4;
    	
	    Vector4 regionBase = mScrollView.panel.baseClipRegion;
	    // With 296×170 the centre is (148, −83), which puts the left edge at 0 and the top edge at
	    // 2.
	    mScrollView.panel.baseClipRegion = new Vector4(width / 2.0f, -height / 2.0f + 2, width, height);
	    
	    AdjustContainerSize (mItemsHeight, false);
    }
		
	
	#endregion

}
