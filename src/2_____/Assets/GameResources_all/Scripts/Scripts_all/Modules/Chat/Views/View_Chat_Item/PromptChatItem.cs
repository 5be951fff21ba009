/*
 * Renders compact chat prompt rows. Show builds on the base setup by placing the channel icon and,
 * for channels other than 1 that have a sender, the area badge, so the text starts after them.
 * Font size comes from the channel template: the max size only for channel 1 without a talk
 * background, the min size otherwise. The GM title, sender name, voice and message units are then
 * added in that order, the collider is sized from the used text height, and the talk background is
 * set if enabled. Drag and click handlers are registered last. Clicking a row asks the chat model
 * to open the main panel on the message's channel.
 */
using UnityEngine;
using Interface.Base;

public class PromptChatItem : BaseChatItem
{
    private  const int LINE_WIDTH = 364;

    protected virtual bool showTalkBg { get { return true; } }

	public override void Show(ChatContent chatContent)
	{
		base.Show(chatContent);

		UISprite channelIcon = GameUITools.FindChild<UISprite>(gameObject, "channelIcon"); //频道Icon

        Vector3 position = channelIcon.transform.localPosition;
        channelIcon.transform.localPosition = new Vector3(position.x, -25, position.y);
        // Registers the channel icon among the rich text's current-line objects, together with the
        // area badge added below.
        richText.curLineGO.Add(channelIcon.gameObject);
        UISprite arealIcon = GameUITools.FindChild<UISprite>(gameObject, "arealIcon"); //区Icon

        ChatChannelTemplate chanelInfoTemplate = null;
        UILabel labelTitle = null;
        if (chatContent.channel == 1)
        {
            if (!showTalkBg)
            {

                chanelInfoTemplate = TemplateManager.inst.GetTemplate<ChatChannelTemplate>(chatContent.channel + "_" + 1);

                labelTitle = GameUITools.FindChild<UILabel>(channelIcon.gameObject, "lb");
                labelTitle.fontSize = chanelInfoTemplate.max_size_id;
                richText.mFontSize = chanelInfoTemplate.max_size_id;
                richText.curLineHeight = chanelInfoTemplate.max_size_id + 3;
            }
            else
            {
                chanelInfoTemplate = TemplateManager.inst.GetTemplate<ChatChannelTemplate>(chatContent.channel + "_" + 1);

                labelTitle = GameUITools.FindChild<UILabel>(channelIcon.gameObject, "lb");
                labelTitle.fontSize = chanelInfoTemplate.min_size_id;
                richText.mFontSize = chanelInfoTemplate.min_size_id;
                richText.curLineHeight = chanelInfoTemplate.min_size_id + 3;
            }
        }
        else
        {
            chanelInfoTemplate = TemplateManager.inst.GetTemplate<ChatChannelTemplate>(chatContent.channel + "_" + 1);

            labelTitle = GameUITools.FindChild<UILabel>(channelIcon.gameObject, "lb");
            labelTitle.fontSize = chanelInfoTemplate.min_size_id;
            richText.mFontSize = chanelInfoTemplate.min_size_id;
            richText.curLineHeight = chanelInfoTemplate.min_size_id + 3;
        }

	    int nextPosX = 0;

        // Channel 1 and messages without a sender hide the area badge and start the text 10 pixels
        // in. Otherwise the text starts after the badge width plus 10, e.g. a 40-wide badge gives
        // 50.
        if (chatContent.channel == 1 || chatContent.sender == null)
        {
            arealIcon.gameObject.SetActive(false);
            nextPosX = 10;
        }
        else
        {
            position = arealIcon.transform.localPosition;
            arealIcon.transform.localPosition = new Vector3(position.x, position.y, 0);
            nextPosX = arealIcon.width + 10;
            richText.curLineGO.Add(arealIcon.gameObject);
        }


        richText.setStartPosX(nextPosX);
        richText.posY = -4;

        ShowGMTitle();

        if (chatContent.sender != null && chatContent.sender.name != null && chatContent.sender.name.Length > 0)
            richText.showContentUnit(ChatContentUnit.makeNameUnit(chatContent.sender, 998));
        //过滤 chatContent.messageContext 得当前聊天信息是否显示语音
        if (chatContent.mVoiceData != null)
        {
            richText.showContentUnit(ChatContentUnit.makeVoiceUnit(chatContent.mVoiceData.voiceID,
                chatContent.mVoiceData.voiceTime));
        }


        // Every message unit gets the same colorType before rendering, overriding what it carried.
        // This mutates the passed ChatContent itself.
        for (int i = 0; i < chatContent.units.Count; i++)
        {
            chatContent.units[i].colorType = 991;
        }

        // Adds a 6-pixel gap after wherever the title, name and voice units left posX.
        richText.setStartPosX(richText.posX + 6);


        // Senderless messages get a different layout. With the background, the line widens to 388
        // and the text moves to x 60; without it, the text moves to x 52. PRE_X becomes 16 either
        // way.
        if (chatContent.sender == null)
        {
            if (showTalkBg)
            {
                richText.SetLineWidth(388);
                richText.transform.localPosition = new Vector2(60, 4);
            }
            else richText.transform.localPosition = new Vector2(52, 4);
            richText.PRE_X = 16;
        }
        richText.showContent(chatContent);

        // Resizing must follow showContent, since the collider height comes from the used text
        // height.
        ResizeCollider();
        if (showTalkBg)
        {
            UISprite bg = GameUITools.FindChild<UISprite>(gameObject, "chatBg");
            // This key uses the message's subType instead of 1, e.g. channel 2 with subType 3
            // looks up "2_3".
            bg.spriteName = TemplateManager.inst.GetTemplate<ChatChannelTemplate>(chatContent.channel + "_" + chatContent.subType).talk_image;
            bg.MakePixelPerfect();
            nextPosX = channelIcon.width + 12;
        }
        RegisterClickFunc();
    }

    public override void SetRichTextDefaultLineWidth()
    {
        richText.SetLineWidth(LINE_WIDTH);
    }

    protected override void ResizeCollider()
    {
        BoxCollider bc = GetComponent<BoxCollider>();
        if (bc != null)
        {
            // Collider height is the used height plus 3. It is centered half that height downward,
            // so its top sits at the row origin. Width 364 centered at x 182 spans x 0 to 364.
            float usedH = richText.getUsedHeight() + 3;
            mColliderHeight = (int)usedH;
            bc.center = new Vector3(182,  -usedH / 2.0f);
            bc.GetComponent<BoxCollider>().size = new Vector3(364,  usedH);
        }
    }

    public override void UpdateContent(ChatContent chatContent)
	{
		richText.Reset();
		Show(chatContent);
	}

    /// <summary>
    /// 为PromptItem 设置 拖拽与闲置时点击的功能：拖动聊天ScrollView，闲置时点击响应打开Chat界面
    /// </summary>
    protected virtual void RegisterClickFunc()
    {
        //设置 prop chat 拖拽功能_______________
        UIDragScrollView comp = gameObject.GetComponent<UIDragScrollView>();
        // The old drag component is destroyed immediately and a new one added, so repeated Show
        // calls do not stack copies.
        if (comp != null)
            DestroyImmediate(comp);
        gameObject.AddComponent<UIDragScrollView>();
        // Ensures a collider exists for clicks and drags, and re-enables it if it was turned off.
        BoxCollider bc = NGUITools.AddMissingComponent<BoxCollider>(gameObject);
        if (bc != null)
            bc.enabled = true;
        //设置 prop chat 闲置时拖拽功能_______________
        UIEventListener.Get(gameObject).onClick = HandleOnClick;
    }


    private void HandleOnClick(GameObject go)
    {
        DebugUtil.Log("Touch On Prompt");
        if (mChatContent != null)
        {
            // Dispatches nothing when no content is stored or the model is missing. The event
            // payload is the channel number.
            ChatModel model = ChatModel.GetInstance();
            if (model != null)
                model.DispatchEvent(new CustomEvent("EVENT_OPEN_MAINPANEL_WITH_CHANNEL", mChatContent.channel));
        }
    }


}
