/*
 * Shows one mail's title, body and up to five attachment slots, plus a claim button. A claim
 * re-checks the mail's current state in MailModel and raises the same claim event as claim-all.
 * Show(mail) fills the fields and then makes the panel visible; Show(bool) only toggles
 * visibility.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;
using pb;

public class MailDetailPanel : MailBaseInjectView
{
    UIButton mCloseBtn;
    UIButton mGetBtn;

    UILabel mTitle;
    UILabel mDecribe;

    UILabel mGetBtnLabel;
    List<UILabel> mNums = new List<UILabel>();
    List<ItemIcon> mIcons = new List<ItemIcon>();

    mail mMailData;

    void Awake()
    {
        mCloseBtn = Find<UIButton>("PosHolder/buttonClose");
        mGetBtn = Find<UIButton>("PosHolder/btnGet");

        mTitle = Find<UILabel>("PosHolder/title");
        mDecribe = Find<UILabel>("PosHolder/describe");
        mGetBtnLabel = Find<UILabel>("PosHolder/btnGet/txtCancel");

        UIEventListener.Get(mCloseBtn.gameObject).onClick = OnCloseBtn;
        UIEventListener.Get(mGetBtn.gameObject).onClick = OnGetBtn;

        //Items
        GameObject mItemHolderPrefab = Find("PosHolder/itemHolder");
        GameObject mItemHolderLayout = Find("PosHolder/items");
        // Builds a fixed five slots. Each slot pairs an ItemIcon with a count label at the same
        // index, and the template holder is hidden afterwards.
        for (int i = 1; i <= 5; i++)
        {
            GameObject itemIconHolder = GameUITools.AddNewChild(mItemHolderLayout, mItemHolderPrefab);
            ItemIcon itemIcon = ItemIcon.Create(null, itemIconHolder, 100, 0);
            itemIcon.isClickToShowDefautDetailPanel = true;
            itemIcon.transform.localScale = new Vector3(0.9f, 0.9f);//缩小1点
            itemIcon.SetIconBgVisible(true);
            mIcons.Add(itemIcon);

            UILabel label = GameUITools.FindChild<UILabel>(itemIconHolder, "num");
            mNums.Add(label);
        }

        mItemHolderPrefab.SetActive(false);
    }

    public void Show(mail mailData)
    {
        mMailData = mailData;

        if (mMailData != null)
        {
            MailTemplate tmpl = TemplateManager.inst.GetTemplate<MailTemplate>(mMailData.mail_id);
            if (tmpl != null)
            {
                mTitle.text = string.Format(tmpl.mail_title, mMailData.message_title);
                // The mail's content strings fill the template's placeholders. The leading
                // full-width spaces indent the first line.
                mDecribe.text = "　　" + string.Format(tmpl.content, mMailData.content.ToArray());
                mGetBtnLabel.text = (mMailData.is_receive == 1) ? "已领取" : "领取";

                int itemNumInUse = 0;
                // Fills as many slots as there are items, capped by the slot counts; a sixth item
                // or beyond is not shown.
                for (; itemNumInUse < mMailData.items.Count && 
                    itemNumInUse < mIcons.Count && 
                    itemNumInUse < mNums.Count; itemNumInUse++)
                {
                    mIcons[itemNumInUse].itemData = new ItemData(mMailData.items[itemNumInUse].template_id);
                    mNums[itemNumInUse].text = mMailData.items[itemNumInUse].amount.ToString();
                }

                // Clears the slots from the item count onward. Example: two items leave slots 2 to
                // 4 empty; with five or more items, nothing is cleared.
                itemNumInUse = mMailData.items.Count;
                for (; itemNumInUse < mIcons.Count; itemNumInUse++)
                {
                    mIcons[itemNumInUse].itemData = null;
                    if(itemNumInUse < mNums.Count)
                        mNums[itemNumInUse].text = "";
                }
            }

            // When the template is missing, the labels keep their earlier text, but the claim
            // button still follows this mail.
            mGetBtn.gameObject.SetActive(mMailData.items.Count > 0);
            GameUITools.SetGray(mGetBtn.gameObject, (mMailData.is_receive == 1));
        }

        Show(true);
    }

    void OnCloseBtn(GameObject go)
    {
        Show(false);
    }

    public void Show(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }

    void OnGetBtn(GameObject go)
    {
        if (gameObject.activeInHierarchy && mMailData != null)
        {
            if (mMailModel != null)
            {
                List<long> uids = new List<long>();
                for (int i = 0; i < mMailModel.mails.Count; i++)
                {
                    // Reads the mail's current state from the model instead of mMailData, so a
                    // mail already claimed in a newer list is not requested again.
                    if (mMailModel.mails[i].mail_uid == mMailData.mail_uid)
                        if (mMailModel.mails[i].is_receive != 1 && mMailModel.mails[i].items.Count > 0)
                        {
                            //get data
                            uids.Add(mMailModel.mails[i].mail_uid);
                            break;
                        }
                } 

                 if(uids.Count > 0)
                    mMailModel.DispatchEvent(new CustomEvent("EVENT_MAIL_REQUIRE_GET", uids));
                else
                {
                    // A mail with no attachments gets no message here; its button is hidden
                    // anyway.
                    if(mMailData.is_receive == 1)
                        GameUITools.ShowMsg("附件已领取", false);
                }
            }
        }
    }


}
