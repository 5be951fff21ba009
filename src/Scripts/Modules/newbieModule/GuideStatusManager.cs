/*
 * Tracks guide progress in three id-to-finished maps for steps, groups and features, and a missing
 * id reads as unfinished. Every setter calls SendGuideState, which saves only the finished group
 * ids to PlayerPrefs as a comma list. UpdateByMsg reads such a list back into the group map.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideStatusManager : Singleton<GuideStatusManager> {

	//单个的状态
	Dictionary<int,bool> statusDict = new Dictionary<int, bool> ();
	//组的状态
	Dictionary<int,bool> groupDict = new Dictionary<int, bool> ();
	//功能开启
	Dictionary<int,bool> featureDict = new Dictionary<int, bool> ();


	public bool IsStepFinish(int guideId)
	{
		return statusDict.ContainsKey(guideId) ? statusDict[guideId] : false;
	}

	public void SetStepFinish(int guideId,bool finish)
	{
		statusDict [guideId] = finish;
		SendGuideState ();
	}

	public bool IsGroupFinish(int group)
	{
		return groupDict.ContainsKey(group) ? groupDict[group] : false;
	}

	public void SetGroupFinish(int group,bool finish)
	{
		groupDict [group] = finish;
		SendGuideState ();
		DebugUtil.Log ("Group Finish : "+group+" "+finish);
	}

	public bool IsFeatureFinish(int featureId)
	{
		return featureDict.ContainsKey(featureId) ? featureDict[featureId] : false;
	}

	public void SetFeatureFinish(int featureId,bool finish)
	{
		featureDict [featureId] = finish;
		SendGuideState ();
	}

	/// <summary>
	/// Joins the keys whose value is true, each followed by a comma, so {3:true,5:false,7:true}
	/// gives "3,7,".
	/// </summary>
	string GetDictStr(Dictionary<int,bool> dict)
	{
		string ids = "";
		foreach (var item in dict.Keys) {
			if(dict[item])
				ids +=item+",";
		}
		
		return ids;
	}

	public string CreateMsg()
	{
		return GetDictStr (groupDict);
	}


	string GetCurrGuideStr()
	{
		return "";
	}


	void UpdateDictByStr(Dictionary<int,bool> dict,string msg)
	{
		if(string.IsNullOrEmpty(msg))
			return;

		// "3,7," splits into "3","7","", and parsing stops at the trailing empty item.
		dict.Clear ();
		string[] split = msg.Split (',');
		foreach (var item in split) {
			if(string.IsNullOrEmpty(item))
				return;
			dict [int.Parse (item.Trim ())] = true;
		}
		
	}


	public void UpdateByMsg(string msg)
	{
		if(string.IsNullOrEmpty(msg))
			return;

		// Only the segment before the first '|' is used.
		string[] split = msg.Split ('|');
		if (split == null || split.Length < 1)
			return;

		string statusStr = split [0];

		UpdateDictByStr (groupDict, statusStr);

		
	}

	public void SendGuideState()
	{
		string msg = CreateMsg ();
		PlayerPrefs.SetString("GUIDE_STATUS", msg);
		DebugUtil.Log ("Send Guide State : "+msg);
	}

    /// <summary>
    /// This does not call SendGuideState, so the saved status stays as it was until the next setter
    /// call.
    /// </summary>
    public void ClearAllGuide()
    {
        groupDict.Clear();
    }

}
