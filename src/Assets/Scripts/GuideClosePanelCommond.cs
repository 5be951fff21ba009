/*
 * The close-panel condition is met when both values are the same string.
 */
using UnityEngine;

public class GuideClosePanelCommond : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        string value1 = (string)requireValue;
        string value2 = (string)currValue;

        return value1 == value2;
    }
}
