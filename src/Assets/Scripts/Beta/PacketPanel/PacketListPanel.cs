/*
 * Shows captured packets from PacketSenderManager ten per page in a vertical CircleListView, with
 * a horizontal page-number strip above it. Page clicks, Refresh and Clear set currPage as needed
 * and then call UpdateData, which reloads pbList and rebuilds both lists. A row's check label
 * opens that entry through the view back reference. Each pbList entry is a list whose slot 0 holds
 * the message object and slot 2 its DateTime.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using System;
using System.IO;
using System.Reflection;
using Interface.Base;


public class PacketListPanel : PopContainer
{
    /// <summary>
    /// Rows per page, and also the divisor for the page count: for example, 23 stored packets give
    /// ceil(2.3) = 3 pages.
    /// </summary>
    private const int PAGE_SIZE = 10;

    public PacketSenderView view;
    private List<List<object>> pbList;

    private UIButton m_btnClose;
    private UIButton m_btnRefresh;
    private UIButton m_btnClear;
    private UILabel m_lblPageItem;
    private PacketListItem m_packetListItem;
    private CircleListView m_listViewProto;
    private CircleListView m_listViewPage;
    private int currPage = 0;

    public void Awake()
    {
        m_btnClose = Find<UIButton>("btnClose");
        m_btnRefresh = Find<UIButton>("btnRefresh");
        m_btnClear = Find<UIButton>("btnClear");
        m_lblPageItem = Find<UILabel>("pageItem");
        m_packetListItem = Find<PacketListItem>("listItem");

        if (m_btnClose != null)
        {
            UIEventListener.Get(m_btnClose.gameObject).onClick = OnBtnClose;
            UIEventListener.Get(m_btnRefresh.gameObject).onClick = OnUpdate;
            UIEventListener.Get(m_btnClear.gameObject).onClick = OnClear;
        }
        InitListView();

        // Makes the whole panel draggable, with the collider giving the 1020 by 680 area a hit
        // box. ToShow snaps the panel back to the origin on every show.
        UIDragObject dragObject = gameObject.AddComponent<UIDragObject>();
        dragObject.target = transform;
        gameObject.AddComponent<BoxCollider>().size = new Vector2(1020, 680);
    }
    
    public void Open()
    {
        pbList = PacketSenderManager.inst.GetPbListByIndex(currPage * PAGE_SIZE, (currPage + 1) * PAGE_SIZE);
        Show(true);
    }
    private void OnBtnClose(GameObject go)
    {
        view.Show(false);
        OnClose(null);
    }

    private void InitListView()
    {
        // Without either template no list view is built, and UpdateData's null checks then skip
        // the rebuild.
        if (m_packetListItem == null || m_lblPageItem == null)
            return;

        //协议列表
        CircleListViewDelegate protoDelegate = new CircleListViewDelegate();
        protoDelegate.cellWidth = 900;
        protoDelegate.cellHeight = 50;
        protoDelegate.width = 1020;
        protoDelegate.height = 500;
        protoDelegate.movement = UIScrollView.Movement.Vertical;
        protoDelegate.getItemCount = GetProtoItemCount;
        protoDelegate.getOriginalItem = () => { return m_packetListItem.gameObject; };
        protoDelegate.onUpdateItem = OnUpdateProtoItem;
        m_listViewProto = CircleListView.Create(gameObject, protoDelegate);
        m_listViewProto.gameObject.transform.localPosition = new Vector3(-50, 0);
        m_listViewProto.SetScrollViewDepth(100);

        //分页控件
        CircleListViewDelegate pageDelegate = new CircleListViewDelegate();
        pageDelegate.cellHeight = 30;
        pageDelegate.cellWidth = 50;
        pageDelegate.width = 400;
        pageDelegate.height = 30;
        pageDelegate.movement = UIScrollView.Movement.Horizontal;
        pageDelegate.getItemCount = GetPageItemCount;
        pageDelegate.getOriginalItem = () => { return m_lblPageItem.gameObject; };
        pageDelegate.onUpdateItem = OnUpdatePageItem;
        m_listViewPage = CircleListView.Create(gameObject, pageDelegate);
        m_listViewPage.gameObject.transform.localPosition = new Vector3(-300, 275, 0);
        m_listViewPage.SetScrollViewDepth(100);
    }
    private int GetProtoItemCount()
    {
        return pbList.Count;
    }
    private void OnUpdateProtoItem(GameObject go, int index)
    {
        int currentIndex = currPage * PAGE_SIZE + index;
        if (currentIndex >= pbList.Count)
            return;
        PacketListItem pli = go.GetComponent<PacketListItem>();
        Type t = null;
        // If slot 0 is null, GetType throws; the error is logged and the cell keeps whatever it
        // showed before.
        try
        {
            t = pbList[currentIndex][0].GetType();
        }
        catch (System.Exception e)
        {
            DebugUtil.Log(e.StackTrace);
            return;
        }
        string time = PacketSenderManager.inst.GetTimeStr((DateTime)pbList[currentIndex][2]);
        // A recycled cell has its handler replaced rather than added to, and each call captures
        // its own currentIndex.
        pli.checkClick = () => { OnDetail(currentIndex); };
        PropertyInfo[] propertyInfos = t.GetProperties();
        // The row title is the message type name, and a type with no public properties shows the
        // no-parameter tip.
        pli.UpdateData(t.Name, time, propertyInfos.Length == 0);
    }
    private int GetPageItemCount()
    {
        // Counts the whole manager list rather than the loaded page, so the strip covers every
        // page.
        return Mathf.CeilToInt(PacketSenderManager.inst.pbList.Count * 1.0f / PAGE_SIZE);
    }
    private void OnUpdatePageItem(GameObject go, int index)
    {
        OnUpdatePageIsSelect(go, index);
        UIEventListener.Get(go).onClick = (o) => { OnPage(go, index); };
    }
    private void OnUpdatePageIsSelect(GameObject go, int index)
    {
        UILabel lbl = go.GetComponent<UILabel>();
        // The current page shows a plain number and the other pages are underlined with NGUI
        // markup; for example, on page 0, index 2 reads [u]3[/u].
        if (currPage == index)
        {
            lbl.text = (index + 1).ToString();
        }
        else
        {
            lbl.text = "[u]" + (index + 1) + "[/u]";
        }
    }
    private void OnUpdate(GameObject go)
    {
        UpdateData();
    }

    private void OnClear(GameObject go)
    {
        // The page goes back to the first one, since pages past the cleared data would be empty.
        currPage = 0;
        PacketSenderManager.inst.ClearList();
        UpdateData();
    }
    private void UpdateData()
    {
        // Requests the bounds currPage*PAGE_SIZE and (currPage+1)*PAGE_SIZE, for example 20 and 30
        // when currPage is 2.
        pbList = PacketSenderManager.inst.GetPbListByIndex(currPage * PAGE_SIZE, (currPage + 1) * PAGE_SIZE);
        if (m_listViewProto != null)
            m_listViewProto.Rebuild(false);
        if (m_listViewPage != null)
            m_listViewPage.Rebuild(false);
    }
    private void OnPage(GameObject go, int index)
    {
        currPage = index;
        UpdateData();
    }
    private void OnDetail(int index)
    {
        List<object> pb = pbList[index];
        view.ShowInfoPanel(pb);
    }
    private bool IsBaseType(System.Type type)
    {
        return type == typeof(string) || type == typeof(int) || type == typeof(float);
    }
    protected override void ToShow()
    {
        UpdateData();
        base.ToShow();
        // Set after the base show, which undoes any drag from the last time the panel was open.
        transform.localPosition = Vector3.zero;
    }
    public override int[] OtherModelId
    {
        get
        {
            return null;
        }
    }
    public override void InjectOtherModels(List<IModel> modelsI)
    {

    }
}
