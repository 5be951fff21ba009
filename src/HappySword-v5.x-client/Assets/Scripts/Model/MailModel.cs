/*
 * Keeps the client's mail list and tells listeners, through dispatched events, when it changes.
 * Incoming mails are merged by mail_uid, deletions remove by uid, and SortMail orders the list
 * only when called; neither merging nor deleting sorts, so callers sort afterwards if order
 * matters. Reset empties the list before asking the mail view to close.
 */
using System;
using System.Collections.Generic;
using pb;
using Interface.Base;
using Kernel;

public class MailModel :  EventDispatcher ,IModel  {
	public const string EVENT_CLOSE_MAIL_VIEW =				"EVENT_CLOSE_MAIL_VIEW";				// 关闭
	public const string EVENT_OPEN_MAIL_VIEW =				"EVENT_OPEN_MAIL_VIEW";					// 打开
	public const string EVENT_MAIL_SELECT_PANEL=			"EVENT_MAIL_SELECT_PANEL";				// 参数为int 选中第N个选项卡
	public const string EVENT_MAIL_REQUIRE_READ=			"EVENT_MAIL_REQUIRE_READ";				// 发送协议26002 参数为 cs_26002
	public const string EVENT_MAIL_REQUIRE_GET=				"EVENT_MAIL_REQUIRE_GET";				// 发送协议26004
	public const string EVENT_MAIL_REQUIRE_READ_SUCCESS=	"EVENT_MAIL_REQUIRE_READ_SUCCESS";		// 收到协议26001
	public const string EVENT_MAIL_REQUIRE_GET_SUCCESS=		"EVENT_MAIL_REQUIRE_GET_SUCCESS";		// 收到协议26003
	public const string EVENT_MAIL_LIST_UPDATE=				"EVENT_MAIL_LIST_UPDATE";				// 更新邮件列表

	public  void Reset()
    {
		Init ();
		this.DispatchEvent (new CustomEvent(EVENT_CLOSE_MAIL_VIEW));//清理界面
    }
    
    public int Id
    {
    get
		{ return 26; }
	}

	public List<mail>	mails = new List<mail> ();

	public MailModel()
	{
		Init ();
	}
	
	/// <summary>
	/// 清空数据
	/// </summary>
	void Init(){
		mails = new List<mail>();
	}
	
	/// <summary>
	/// 更新邮件，其实是更新状态
	/// </summary>
	/// <param name="newMails">要更新的邮件集合</param>
	public void UpdateMails(List<mail> newMails)
	{
		// Merges by mail_uid: a matching entry is replaced in place, so its position is kept;
		// otherwise the mail is appended. Each incoming mail is searched for linearly, and the
		// update event fires even when newMails is empty.
		for(int i=0; i<newMails.Count; i++) {
			bool isHave =false;
			for(int n=0;n<mails.Count; n++){
				if( mails[n].mail_uid == newMails[i].mail_uid ){
					isHave = true;
					mails[n] = newMails[i];
					break;
				}
			}
			if(!isHave) mails.Add(newMails[i]);
		}			
		
		this.DispatchEvent (new CustomEvent(EVENT_MAIL_LIST_UPDATE));
	}

	/// <summary>
	/// 删除邮件
	/// </summary>
	/// <param name="uid"></param>
	public void DeleteMails(long uid)
	{
		// Removes every entry with that uid, so duplicates go too; an unknown uid leaves the list
		// unchanged but still fires the update event.
		mails.RemoveAll( item => item.mail_uid == uid );		
		this.DispatchEvent (new CustomEvent(EVENT_MAIL_LIST_UPDATE));
	}

	/// <summary>
	/// 比较邮件
	/// </summary>
	/// <param name="left"></param>
	/// <param name="right"></param>
	/// <returns></returns>
	private int compareMail(mail left, mail right)		// 1：未读 2：已读无附件 3：有附件未领取 
	{
		// State is 1 when the mail is read and has no items, or has items and is_receive is 1;
		// every other mail is 0. For example, an unread mail is 0, a read mail with two unreceived
		// items is 0, and a read mail with no items is 1.
		int attachState1 = ( left.read != 1 || left.items.Count > 0 ) && (left.is_receive != 1 || left.items.Count <= 0 )  ? 0 : 1;
		int attachState2 = ( right.read != 1 || right.items.Count > 0 ) && (right.is_receive != 1 || right.items.Count<= 0 )  ? 0 : 1;
		
		// State 0 mails sort before state 1 mails. Ties put the larger create_time first: with
		// left 100 and right 200 the result is 100, so right comes first.
		if (attachState1 < attachState2) {
			return -int.MaxValue;
		} else if(attachState1 > attachState2){
			return int.MaxValue;
		} else{
			return right.create_time - left.create_time;
		}
	}

	/// <summary>
	/// 根据条件排序邮件列表
	/// </summary>
	public void SortMail()
	{
		mails.Sort(this.compareMail);
	}
}
