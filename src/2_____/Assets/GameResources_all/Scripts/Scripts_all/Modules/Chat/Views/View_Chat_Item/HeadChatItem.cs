/*
 * Lays out a message row with an avatar. After the base setup it sizes the channel label, name and
 * rich text font from the channel template's max size, and places the sender's head icon. It then
 * renders voice and text into the rich text and stretches the "textBg" bubble to fit. Show's order
 * matters: ShowBgs must run before ResizeCollider, because the bubble height comes from the rich
 * text's used height, which exists only once content is shown.
 */
using System;
using UnityEngine;
using Interface.Base;
using HLBExtensions;
using UnityEngine.Networking;
using Object=System.Object;
using AppDto;

public class HeadChatItem : BaseChatItem
{

	public override void Show(ChatContent chatContent)
	{
		base.Show(chatContent);
		ShowInfos(chatContent);
		ShowBgs(chatContent);
		ResizeCollider();
	}

	protected void ShowInfos(ChatContent chatContent)
	{



		UISprite channelIcon = GameUITools.FindChild<UISprite>(gameObject, "channelIcon"); //频道Icon

		ChatChannelTemplate chanelInfoTemplate = TemplateManager.inst.GetTemplate<ChatChannelTemplate>(chatContent.channel + "_" + 1);

		UILabel labelchanelIcon = GameUITools.FindChild<UILabel>(channelIcon.gameObject, "lb");
		labelchanelIcon.fontSize = chanelInfoTemplate.max_size_id;
		UILabel labelTitle = GameUITools.FindChild<UILabel>(gameObject, "name");
		labelTitle.fontSize = chanelInfoTemplate.max_size_id;

		richText.mFontSize = chanelInfoTemplate.max_size_id;
		// Line height is the font size plus 3, e.g. size 20 gives 23.
		richText.curLineHeight = chanelInfoTemplate.max_size_id + 3;

		if (chatContent.sender != null)
		{
			string level = "";
			// A level of 0 or less leaves the level text on the avatar empty.
			if (chatContent.sender.level > 0)
				level = chatContent.sender.level.ToString();
			HeadIcon headIcon = HeadIcon.CreateHeadIconByAvatarList(chatContent.sender.avataInfoList, level, gameObject, 100, 101, 102); // 添加头像上的等级时 添加了 2个图层
			if (headIcon != null)
			{
				UIWidget widght = headIcon.GetComponent<UIWidget>();
				// Scales the icon so its widget maps to sHeadIconSize (70). For example, a
				// 100-pixel-wide widget gets an x scale of 0.7.
				headIcon.transform.localScale = new Vector3(sHeadIconSize / widght.width, sHeadIconSize / widght.height);
				headIcon.transform.localPosition = new Vector3(39, -35, 0);
				headIcon.SetClickPopupDetailInfo(chatContent.sender.ID);
				// Lets drags that start on the avatar scroll the parent list.
				headIcon.gameObject.AddComponent<UIDragScrollView>();
			}
			labelTitle.text = chatContent.sender.name;
		}
	}

	/*为 richText 设置 富文本显示等信息*/
	protected virtual void ShowBgs(ChatContent chatContent)
	{
		
		//过滤 chatContent.messageContext 得当前聊天信息是否显示语音
		if (chatContent.mVoiceData != null)
		{
			// The voice unit is added before showContent, so it comes ahead of the message text.
			richText.showContentUnit(ChatContentUnit.makeVoiceUnit(chatContent.mVoiceData.voiceID,
				chatContent.mVoiceData.voiceTime));
		}

		richText.showContent(chatContent);


		UISprite bgSP = GameUITools.FindChild<UISprite>(gameObject, "textBg");
		// The top-left pivot keeps that corner fixed, so the bubble grows right and down. Its
		// width is the text's used width plus 25.
		bgSP.pivot = UIWidget.Pivot.TopLeft;
		bgSP.width = richText.getUsedWidth() + HEAD_TEXT_BG_ADJUST_WIDTH;

	}

	public override void SetRichTextDefaultLineWidth()
	{
		richText.SetLineWidth(280);
	}

	public override void SetRichTextDefaultColorMode()
	{
		richText.SetColorMode(ChatRichText.ColorModeType.Main);
	}

	protected override void ResizeCollider()
	{

		float richBGHeight = richText.getUsedHeight();

		UISprite bgSP = GameUITools.FindChild<UISprite>(gameObject, "textBg");
		bgSP.height = (int) richBGHeight + HEAD_TEXT_BG_ADJUST_HEIGHT;

		// Row height is bubble height plus 34. For example, used height 40 gives a bubble of 56
		// and a row of 90.
		mColliderHeight = bgSP.height + HEAD_ITEM_ADJUST_HEIGHT;
	}

}
