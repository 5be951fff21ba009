/*
 * Keeps a rolling log of at most 100 sent packets. Each entry is a three-item list of payload,
 * command code and DateTime.Now. GetPbListByIndex returns pages newest-first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Packet sender manager.
/// </summary>
public class PacketSenderManager : Singleton<PacketSenderManager>
{
	private const int MAX_PB_NUM = 100;

	private List<List<object>> _pbList = new List<List<object>>();

	public void PushMsg(object pb,short cmdCode)
	{
		// At 100 entries the oldest is removed before the new one is appended, so the count never
		// goes above 100.
		if(_pbList.Count>=MAX_PB_NUM)
			_pbList.RemoveAt (0);
		List<object> pbData = new List<object> ();
		pbData.Add (pb);
		pbData.Add (cmdCode);
		pbData.Add (DateTime.Now);
		_pbList.Add (pbData);
	}
	/// <summary>
	/// Gets the PB list.
	/// </summary>
	/// <value>The PB list.</value>  发包信息
	public List<List<object>> pbList
	{
		get{ return _pbList;}
	}

	public string GetTimeStr(DateTime time)
	{
		return time.ToLongTimeString ().ToString ();
	}

	public List<List<object>> GetPbListByIndex(int startIndex,int endIndex)
	{
		// Reversed in place so index 0 is the newest, then restored below; a range of 0 to 10
		// returns the ten most recent entries, and indices outside the list are skipped.
		_pbList.Reverse ();
		List<List<object>> getListItem = new List<List<object>> ();
		int pbNum = _pbList.Count;
		if(pbNum>0)
		{
			for(int i = startIndex;i<endIndex;i++)
			{
				if(i>=0 && i<pbNum)
				{
					getListItem.Add (_pbList[i]);
				}
			}
		}
		_pbList.Reverse ();
		return getListItem;
	}

	public void ClearList()
	{
		_pbList.Clear ();
	}
}
