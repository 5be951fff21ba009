/*
 * Shows a red envelope message as a right-side avatar row. Instead of a text bubble, "textBg"
 * becomes a fixed 300 by 74 clickable card with press-scale feedback. ShowBgs fills the card only
 * when SetRedEnvelopeContent has supplied a content object beforehand. The card's labels, effect
 * and sprite follow the envelope data: whether it was already clicked and its type. Clicking
 * dispatches an event carrying the envelope id and data to the chat model. ResizeCollider uses a
 * fixed height rather than measuring text.
 */
using System;
using UnityEngine;
using Interface.Base;
using HLBExtensions;
using UnityEngine.Networking;
using Object=System.Object;
using AppDto;


public class RightRedEnvelopeItem : RightHeadChatItem
{
    private const int BG_HEIGHT = 74;
    private const int BG_WIDTH = 300;
    private GameObject mEnvelopeContent = null;
    /// <summary>
    /// Local offset of the supplied content under the card, which extends left from its top-right
    /// pivot.
    /// </summary>
    private readonly Vector3 ContentPos = new Vector3(-312, 0, 0);

    protected override void ShowBgs(ChatContent chatContent)
    {
        UISprite bgSP = GameUITools.FindChild<UISprite>(gameObject, "textBg");
        bgSP.spriteName = "panel_hongseduihuakuang";
        // The top-right pivot keeps the card anchored to the right edge of the row.
        bgSP.pivot = UIWidget.Pivot.TopRight;
        bgSP.width = BG_WIDTH;
        
        NGUITools.AddMissingComponent<BoxCollider>(bgSP.gameObject);
        UIButtonScaleCustom btnEvent = NGUITools.AddMissingComponent<UIButtonScaleCustom>(bgSP.gameObject);
        btnEvent.hover = new Vector3(1f, 1f, 1f);
        btnEvent.pressed = new Vector3(0.95f, 0.95f, 0.95f);
        // With autoResizeBoxCollider the collider follows the sprite size, so the whole card is
        // clickable.
        bgSP.autoResizeBoxCollider = true;
        UIEventListener.Get(bgSP.gameObject).onClick = OnClickBg;
        NGUITools.AddMissingComponent<UIDragScrollView>(bgSP.gameObject);

        if (mEnvelopeContent != null)
        {
            // Parents the supplied content object under the card before positioning it.
            GameUITools.AddChild(bgSP.gameObject, mEnvelopeContent);
            mEnvelopeContent.transform.localPosition = ContentPos;

            if (mChatContent != null && mChatContent.envelopeData != null)
            {
                UILabel tipName = GameUITools.FindChild<UILabel>(mEnvelopeContent, "name");
                UILabel tip = GameUITools.FindChild<UILabel>(mEnvelopeContent, "tip");
                UISprite spCard = GameUITools.FindChild<UISprite>(mEnvelopeContent, "card");
                UIEffectDisplay effectSprite = GameUITools.FindChild<UIEffectDisplay>(mEnvelopeContent, "cardEffect");
                
                tipName.text = mChatContent.envelopeData.text;
                // Already-clicked envelopes show one tip text and remove the card effect.
                // Unclicked ones play the effect and show a different tip.
                if (mChatContent.envelopeData.hasClick)
                {
                    tip.text = "查看红包";
                    if (effectSprite != null)
                        effectSprite.DestroyEffect();
                }
                else
                {
                    if (effectSprite != null)
                        effectSprite.PlayEffect(16607, new Vector3(0, 0, 0.36f));
                    tip.text = "请点击领取";
                }

                if (spCard != null)
                {
                    // Types 2 and 3 have their own sprites. Type 1 and any other value use the
                    // default card sprite.
                    switch (mChatContent.envelopeData.envelopeType)
                    {
                        case 1:
                            spCard.spriteName = "panel_hongbaozhong";
                            break;
                        case 2:
                            spCard.spriteName = "panel_koulinghongbaozhong";
                            break;
                        case 3:
                            spCard.spriteName = "panel_daojuhongbaozhong";
                            break;
                        default:
                            spCard.spriteName = "panel_hongbaozhong";
                            break;
                    }
                }
            }
        }
    }

    private void OnClickBg(GameObject go = null)
    {
        DebugUtil.Log("rke OnClickBg");
        if (mChatContent != null && mChatContent.envelopeData != null)
        {
            DebugUtil.Log("rke touch on red envelope link: " + mChatContent.envelopeData.envelopeID);
            // The payload array holds the envelope id first, then the whole envelope data object.
            ChatModel.GetInstance().DispatchEvent(new CustomEvent("EVENT_TOUCH_CHAT_UNIT_RED_ENVELOPE_LINK", new object[]{mChatContent.envelopeData.envelopeID, mChatContent.envelopeData}));
        }
    }


    protected override void ResizeCollider()
    {
        UISprite bgSP = GameUITools.FindChild<UISprite>(gameObject, "textBg");
        bgSP.height = BG_HEIGHT;
        // Fixed row height: 74 + 34 = 108.
        mColliderHeight = bgSP.height + HEAD_ITEM_ADJUST_HEIGHT;
    }

    /// <summary>
    /// Only stores the object. It is attached and filled in the next ShowBgs call.
    /// </summary>
    public void SetRedEnvelopeContent(GameObject content)
    {
        mEnvelopeContent = content;
    }
}
