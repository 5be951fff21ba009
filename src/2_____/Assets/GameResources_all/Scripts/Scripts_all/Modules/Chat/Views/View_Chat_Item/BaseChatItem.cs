/*
 * Renders one chat message row with NGUI. Show stores the message and attaches a ChatRichText to
 * the "richText" child. It then fills in the channel badge and the sender's area tag, and applies
 * the line width and color mode that subclasses pick through virtual hooks. Subclasses extend Show
 * to lay out the text and call ResizeCollider, which sets the height the list reads. UpdateContent
 * clears the rich text before showing again, and Recycle hands its pooled parts back. The GM title
 * helpers map a sender's positive GM level onto a fixed title table.
 */
using System;
using UnityEngine;
using Interface.Base;
using HLBExtensions;
using UnityEngine.Networking;
using Object=System.Object;
using AppDto;

public class BaseChatItem : MonoBehaviour
{

	public  const float sHeadIconSize = 70;

	protected  const int HEAD_TEXT_BG_ADJUST_WIDTH = 25;

	protected  const int HEAD_TEXT_BG_ADJUST_HEIGHT = 16;

	protected  const int HEAD_ITEM_ADJUST_HEIGHT = 34;


	//装配好的聊天横幅
	protected ChatRichText richText;

	/// <summary>
	/// Row height read through height. It stays 0 until a ResizeCollider override assigns it.
	/// </summary>
	protected int mColliderHeight = 0;

	//私聊消息
	protected ChatContent mChatContent;

	/// <summary>
	/// Indexed by GM_Level - 1, so level 1 picks the first entry. Levels above the array length (5)
	/// get no title.
	/// </summary>
	private readonly string[] GM_NAMES = { "菜鸟指导员", "指导员达人", "新手导师", "长期指导员", "GM" };

	public virtual int height
	{ 
		get
		{ 
			return mColliderHeight;
		} 
	}

	public virtual void Show(ChatContent chatInfo)
	{
		mChatContent = chatInfo;
		// AddMissingComponent reuses a ChatRichText already on the child, so repeated Show calls
		// on a reused row keep a single instance.
		richText = NGUITools.AddMissingComponent<ChatRichText>(GameUITools.FindChild(gameObject, "richText"));
		ShowChanelInfos(chatInfo);
		// The two hooks run after richText is assigned and after the channel badge is filled, so
		// overrides can use richText directly.
		SetRichTextDefaultLineWidth();
		SetRichTextDefaultColorMode();
	}

	/// <summary>
	/// 主聊天板
	/// </summary>

	public virtual void ShowChanelInfos(ChatContent chatContent) // 0. 系统, 1. 世界, 2. 帮会, 3. 国家 4. 自定义 5. 私聊 6. 公告
	{
		int id = chatContent.channel;
		if (chatContent.sender == null)
			id = 1;
		// The template key is the channel number followed by "_1", e.g. channel 2 gives "2_1". The
		// result is used without a null check.
		ChatChannelTemplate chanelInfoTemplate = TemplateManager.inst.GetTemplate<ChatChannelTemplate>(chatContent.channel + "_" + 1);
		UISprite channelIcon = GameUITools.FindChild<UISprite>(gameObject, "channelIcon"); //频道Icon
		channelIcon.spriteName = chanelInfoTemplate.image;
		channelIcon.MakePixelPerfect();
		var label = GameUITools.FindChild<UILabel>(channelIcon.gameObject, "lb");
		// Channel 5 with a sender shows the area template's local channel name, keyed "5_" plus
		// the sender's sub channel id. Every other case shows the channel name. Both are wrapped
		// in NGUI color markup closed by [-].
		if (chatContent.channel == 5 && chatContent.sender != null)
		{
			ChatChannelAreaTemplate chatChannelAreaTemplate = TemplateManager.inst.GetTemplate<ChatChannelAreaTemplate>(5 + "_" + chatContent.sender.areaSubChanelId);
			label.text = "[" + chanelInfoTemplate.text_title_color + "]" + chatChannelAreaTemplate.channel_local + "[-]";
		}
		else
			label.text = "[" + chanelInfoTemplate.text_title_color + "]" + chanelInfoTemplate.name + "[-]";

		if (chatContent.sender != null)
		{
			UILabel area = GameUITools.FindChild<UILabel>(gameObject, "arealIcon/lb"); //区Icon
			area.text = chatContent.sender.area;
			UISprite arealIcon = GameUITools.FindChild<UISprite>(gameObject, "arealIcon"); //区Icon
			// The area badge background is 8 pixels wider than its label text, giving the text
			// padding.
			arealIcon.width = area.width + 8;
		}
	}

	public virtual void SetRichTextDefaultLineWidth()
	{
	}

	public virtual void SetRichTextDefaultColorMode()
	{
		richText.SetColorMode(ChatRichText.ColorModeType.Normal);
	}

	public virtual void UpdateContent(ChatContent chatContent)
	{
		// Reset runs before Show so the previous message's units are not carried into the new one
		// on a reused row.
		richText.Reset();
		Show(chatContent);
	}


	protected virtual void ResizeCollider()
	{
		BoxCollider bc = GetComponent<BoxCollider>();
		if (bc != null)
		{

			// The collider is centered at x 200 with width 400. Its vertical center and size come
			// from the combined bounds of all child widgets.
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			mColliderHeight = height;
			bc.center = new Vector3(200, bounds.center.y);
			bc.GetComponent<BoxCollider>().size = new Vector3(400, bounds.size.y);
		}
	}

	public virtual void Recycle()
	{
		if (richText != null)
			richText.RecycleComps();
	}

	/// <summary>
	/// Only replaces the stored content when one is given. It does not redraw anything.
	/// </summary>
	public virtual void Rebuild(ChatContent chatContent = null)
	{
		if (chatContent != null)
			mChatContent = chatContent;
	}

	//GM_图标
	protected virtual void ShowGMTitle()
	{
		if (mChatContent != null)
		{
			ChatContent.senderData data = mChatContent.sender;
			if (data != null && data.GM_Level > 0 && richText != null)
			{
				// Appends the bracketed title as a text unit. Callers invoke this before adding
				// the sender name, so the title comes first on the line.
				if (data.GM_Level <= GM_NAMES.Length)
					richText.showContentUnit(ChatContentUnit.makeTextUnit(ChatRichText.makeSampleBracketText(GM_NAMES[data.GM_Level - 1]),
						7));
			}
		}
	}


	/// <summary>
	/// Uses the same lookup as ShowGMTitle, but returns the bracketed title wrapped in a color tag
	/// for callers to splice into label text.
	/// </summary>
	protected virtual string GetGMTitleString()
	{
		if (mChatContent != null)
		{
			ChatContent.senderData data = mChatContent.sender;
			if (data != null && data.GM_Level > 0 && richText != null)
			{
				if (data.GM_Level <= GM_NAMES.Length)
					return "[fff719]"+ChatRichText.makeSampleBracketText(GM_NAMES[data.GM_Level - 1])+"[-]";
			}
		}
		// Returned when there is no content, no sender, no positive GM level, no richText, or a
		// level beyond the table.
		return "";
	}
}
