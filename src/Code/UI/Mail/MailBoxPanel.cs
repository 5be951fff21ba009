/*
 * Lists the mailbox inside a recycled vertical scroll view and keeps track of the selected mail.
 * It forwards reads and claims to the controller as MailModel events. The controller answers with
 * read-success or list-update events. MailView relays these to ReadMail and UpdateMails, which
 * move the selection and show or hide the detail panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;
using pb;

public class MailBoxPanel : MailBaseInjectView
{
    GameObject mMailCardPrefab;
    UIButton mOneKeyGetBtn;
    CircleListView mMailsListView;

    MailDetailPanel mMailDetailPanel;
    mail mCurMailData;

    GameObject mNoneTip;

    protected void Awake()
    {
        mOneKeyGetBtn = Find<UIButton>("oneKeyInvite");
        mMailCardPrefab = Find("mailCard");
        // The card template stays hidden; only the cells that OnUpdateItem activates are shown.
        mMailCardPrefab.SetActive(false);
        mMailDetailPanel = NGUITools.AddMissingComponent<MailDetailPanel>(Find("mailDetailPanel"));
        mNoneTip = Find("noneMailTip");

        UIEventListener.Get(mOneKeyGetBtn.gameObject).onClick = OnClickOneKeyGet;

        InitListView();
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
        // The detail panel needs the same models so that its claim button can raise events on
        // MailModel.
        if (mMailDetailPanel != null)
            mMailDetailPanel.InjectOtherModels(modelsI);
    }

    
    void RebuildMailList(bool isKeepPosition = true)
    {
        if (mMailsListView != null)
        {
            mMailsListView.Rebuild(isKeepPosition);
        }
    }

    void InitListView()
    {
        CircleListViewDelegate circleListViewDelegate = new CircleListViewDelegate();
        // Cells of 480x120 inside a 480x365 viewport show about three cards at a time. Cells are
        // reused as the list scrolls.
        circleListViewDelegate.cellWidth = 480f;
        circleListViewDelegate.cellHeight = 120f;
        circleListViewDelegate.width = 480f;
        circleListViewDelegate.height = 365f;
        circleListViewDelegate.movement = UIScrollView.Movement.Vertical;
        circleListViewDelegate.getItemCount = GetItemCount;
        circleListViewDelegate.getOriginalItem = delegate { return mMailCardPrefab; };
        circleListViewDelegate.onUpdateItem = OnUpdateItem;

        mMailsListView = CircleListView.Create(gameObject, circleListViewDelegate);
        mMailsListView.gameObject.transform.localPosition = new Vector3(-252f, -38f);
        // One depth above the host panel, so the clipped list draws over the panel background.
        mMailsListView.SetScrollViewDepth(gameObject.GetComponent<UIPanel>().depth + 1);
    }

    int GetItemCount()
    {
        if (mMailModel != null && mMailModel.mails != null)
            return mMailModel.mails.Count;
        else
            return 0;
    }

    void OnUpdateItem(GameObject go, int index)
    {
        mail _mail = new mail();

        // An out-of-range index returns without touching the cell.
        if (mMailModel != null && mMailModel.mails != null && mMailModel.mails.Count > index)
            _mail = mMailModel.mails[index];
        else
            return;

        go.SetActive(true);
        MailCard card = NGUITools.AddMissingComponent<MailCard>(go);
        card.InjectOtherModels(mModels);
        card.SetData(_mail);
        // Selection is compared by reference, so after the model replaces its mail objects a card
        // is highlighted only once TryToRead points mCurMailData at the new instance.
        card.SetSelectState(mCurMailData == _mail);
    }

    void OnClickOneKeyGet(GameObject go)
    {
        if (mMailModel != null)
        {
            List<long> uids = new List<long>();
            for (int i = 0; i < mMailModel.mails.Count; i++)
            {
                // Only mails that have attachments not yet received are collected. Example: three
                // mails with items, one of them already received, give two uids.
                if (mMailModel.mails[i].is_receive != 1 && mMailModel.mails[i].items.Count > 0)
                {
                    //get data
                    uids.Add(mMailModel.mails[i].mail_uid);
                }
            }

            if(uids.Count > 0)
                mMailModel.DispatchEvent(new CustomEvent("EVENT_MAIL_REQUIRE_GET", uids));
            else
            {
                GameUITools.ShowMsg("没有附件可以领取", false);
            }
        }
    }

    public void UpdateMails()
    {
        // A hidden panel skips the refresh; UpdateLeftPanel activates the panel before it calls
        // this method.
        if (!gameObject.activeInHierarchy)
            return;

        RebuildMailList(true);
        // Re-finds the selected mail by uid in the refreshed list and reopens its detail; the
        // detail is hidden when nothing was selected.
        if (mCurMailData != null)
            TryToRead(mCurMailData.mail_uid);
        else if (mMailDetailPanel != null)
            mMailDetailPanel.Show(false);

        if (mMailModel != null)
        {
            // With an empty mailbox, the empty-list tip shows and the claim-all button hides.
            mNoneTip.SetActive(mMailModel.mails.Count <= 0);
            mOneKeyGetBtn.gameObject.SetActive(mMailModel.mails.Count > 0);
        }
    }

    public void ResetSelectMail()
    {
        mCurMailData = null;
        RebuildMailList(true);
    }

    void TryToRead(long uid)
    {
        //hightlight card
        bool isFind = false;

        if (mMailModel != null)
        {
            // Every match is assigned, so with duplicate uids the last one becomes selected. When
            // nothing matches, mCurMailData keeps its old value but the detail panel is hidden.
            for (int i = 0; i < mMailModel.mails.Count; i++)
            {
                if (mMailModel.mails[i].mail_uid == uid)
                {
                    isFind = true;
                    mCurMailData = mMailModel.mails[i];
                }
            }
        }

        if (mMailDetailPanel != null)
            if (isFind)
            {
                // Rebuilds first so the highlight moves to the newly selected card before its
                // detail is shown.
                RebuildMailList(true);
                mMailDetailPanel.Show(mCurMailData);
            }
            else
                mMailDetailPanel.Show(false);
    }

    public void ReadMail(long uid)
    {
        TryToRead(uid);
    }

 
}
