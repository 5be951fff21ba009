/*
 * Keeps guide condition state in three tables: satisfied flags by condition key, guide templates
 * registered per condition key, and templates per guide group. Reset clears only the satisfied
 * flags; the registered templates stay.
 */
using System;
using System.Collections.Generic;

public class GuideConditionManager : Singleton<GuideConditionManager>
{
    //已经满足的条件
    private Dictionary<string, bool> satisfyDict = new Dictionary<string, bool>();
    //条件对应的引导表
    private Dictionary<string, List<GuideSystemTemplate>> guideDict = new Dictionary<string, List<GuideSystemTemplate>>();
    //引导组对应的引导表
    private Dictionary<int, List<GuideSystemTemplate>> guideGroupDict = new Dictionary<int, List<GuideSystemTemplate>>();


    public void UpdateSatisfy(string key, bool satisfy)
    {
        satisfyDict[key] = satisfy;
    }

    /// <summary>
    /// A key that was never updated reads as not satisfied.
    /// </summary>
    public bool IsSatisfy(string key)
    {
        return satisfyDict.ContainsKey(key) ? satisfyDict[key] : false;
    }

    /// <summary>
    /// Returns the stored list itself rather than a copy, or null when no guide uses the key.
    /// </summary>
    public List<GuideSystemTemplate> GetGuideList(string key)
    {
        return guideDict.ContainsKey(key) ? guideDict[key] : null;
    }

    public void Reset()
    {
        satisfyDict.Clear();
    }

    public void UpdateGuide(string key, GuideSystemTemplate template)
    {
        List<GuideSystemTemplate> list = GetGuideList(key);

        if (list == null)
            list = new List<GuideSystemTemplate>();

        // A template already in the list is not added again.
        if(!list.Contains(template))
            list.Add(template);

        guideDict[key] = list;
    }

   
    public List<GuideSystemTemplate> GetGuideGroupList(int key)
    {
        return guideGroupDict.ContainsKey(key) ? guideGroupDict[key] : null;
    }

    /// <summary>
    /// Uses the same registration as UpdateGuide, keyed by group id.
    /// </summary>
    public void UpdateGuideGroup(int key, GuideSystemTemplate template)
    {
        List<GuideSystemTemplate> list = GetGuideGroupList(key);

        if(null == list)
            list = new List<GuideSystemTemplate>();

        if(!list.Contains(template))
            list.Add(template);

        guideGroupDict[key] = list;
    }
}
