/*
 * Draws one recycled mailbox row: an icon, the title, the creation date, a read or new state, a
 * claimed flag, and a countdown to expiry that is recomputed every frame. Clicking a card only
 * raises a read request. The selection and detail display follow later, when the server confirms.
 */
using System;
using UnityEngine;
using pb;
using Interface.Base;
using SystemOpenModule;
using com.game.module.core;

class MailCard : MailBaseInjectView
{
    UISprite mIcon;
    UISprite mItemIcon;
    UISprite mBg;
    UISprite mSelectFrame;
    UILabel mName;
    UILabel mDate;
    UILabel mRemainderTime;

    GameObject mGetFlag;
    GameObject mNewFlag;

    mail mMailData;

    protected void Awake()
    {
        mIcon = Find<UISprite>("icon");
        mItemIcon = Find<UISprite>("itemIcon");
        mName = Find<UILabel>("name");
        mDate = Find<UILabel>("date");
        mRemainderTime = Find<UILabel>("remainderTime");
        mGetFlag = Find("getFlag");
        mNewFlag = Find("newFlag");
        // The background sprite sits on the card root; SetSelectState swaps its sprite name.
        mBg = NGUITools.AddMissingComponent<UISprite>(gameObject);
        mSelectFrame = Find<UISprite>("selectFrame");
        mSelectFrame = Find<UISprite>("selectFrame");

        UIEventListener.Get(gameObject).onClick = OnClickMail;
    }

    void OnClickMail(GameObject go)
    {
        if (gameObject.activeInHierarchy && mMailData != null)
        {
            if (mMailModel != null)
                    mMailModel.DispatchEvent(new CustomEvent("EVENT_MAIL_REQUIRE_READ", mMailData.mail_uid));
        }
    }

   

    public void SetData(mail mailData)
    {
        mMailData = mailData;
        if (mMailData == null) return;

        MailTemplate tmpl = TemplateManager.inst.GetTemplate<MailTemplate>(mMailData.mail_id);
        if (tmpl == null) return;

        // A mail with attachments shows its first item's icon in place of the generic mail icon.
        if (mMailData.items.Count > 0)
        {
            mItemIcon.gameObject.SetActive(true);
            mIcon.gameObject.SetActive(false);
            IconUtils.LoadItemIcon(mItemIcon, mMailData.items[0].template_id);
        }
        else
        {
            mIcon.gameObject.SetActive(true);
            mItemIcon.gameObject.SetActive(false);
        }

        mName.text = string.Format(tmpl.mail_title, mMailData.message_title);
        // create_time is read as seconds after 1970-01-01 and formatted without a time-zone shift;
        // for example, 86400 shows as 1970/1/2.
        mDate.text = new DateTime(1970, 1, 1).AddSeconds((double)mMailData.create_time).ToString("yyyy/M/d"); 
        mGetFlag.SetActive(mMailData.is_receive == 1);

        // A mail without attachments counts as read once opened; a mail with attachments counts as
        // read only once claimed. Example: two items, read 1, is_receive 0 gives unread.
        bool isRead = mailData.items.Count == 0 && mailData.read == 1 ||
            mailData.items.Count > 0 && mailData.is_receive == 1;

        mNewFlag.SetActive(!isRead);

        //set gray color of read mail
        float num = 200f;
        // Read cards are tinted to 200/255, about 0.78 per channel.
        if (isRead)
            GameUITools.SetMixColor(this.gameObject, new Color(num / 255f, num / 255f, num / 255f));
        else
            GameUITools.SetMixColor(this.gameObject, new Color(1f, 1f, 1f));
        
        SetRemainderTime();
    }

    public void SetSelectState(bool isSelected)
    {
        mSelectFrame.gameObject.SetActive(isSelected);
        if (isSelected)
            mBg.spriteName = "panel_kedianjidi2";
        else
            mBg.spriteName = "panel_kedianjidi";
    }

    void Update()
    {
        if(gameObject.activeInHierarchy && mMailData != null)
            SetRemainderTime();
    }

    void SetRemainderTime()
    {
        //show remainder time
        if(mRemainderTime != null && mMailData != null)
        {
            // A deadtime of -1 means the mail has no expiry, so the countdown is hidden.
            if (mMailData.deadtime == -1)
            {
                mRemainderTime.gameObject.SetActive(false);
            }
            else
            {
                mRemainderTime.gameObject.SetActive(true);

                int remainderSeconds = mMailData.deadtime - SystemModel.theServerTime;
                int remainderHour = remainderSeconds / 3600;

                // Minutes and days are rounded up and hours rounded down. Examples: 61 s shows 2
                // minutes, 7199 s shows 1 hour, and 90000 s shows 2 days.
                if (remainderSeconds < 3600)
                {
                    mRemainderTime.text = string.Format("剩余{0}分钟", (remainderSeconds + 60 - 1) / 60);
                }
                else if(remainderHour < 24)
                {
                    mRemainderTime.text = string.Format("剩余{0}小时", remainderHour);
                }
                else
                {
                    mRemainderTime.text = string.Format("剩余{0}天", (remainderSeconds + 86400 - 1) / 86400);
                }
            }
        }
    }
}
