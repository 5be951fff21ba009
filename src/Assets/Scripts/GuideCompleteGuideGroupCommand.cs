/*
 * The guide-group condition parses both values as integers and is met when they are equal.
 */
using UnityEngine;

public class GuideCompleteGuideGroupCommand : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        int group_id = int.Parse((string)requireValue);
        int guideGroup = int.Parse(currValue.ToString());

        return group_id == guideGroup;
    }
}
