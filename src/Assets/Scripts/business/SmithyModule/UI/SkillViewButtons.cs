/*
 * Drives two tab buttons, "button1" and "button2", on the skill screen. A click dispatches
 * EVENT_SMITHY_SELECT_PANEL on the skill model with the button's number as the panel type.
 * UpdatePanelType switches each button's active and inactive child objects, and UpdateSkillRp
 * shows or hides each button's red point.
 */
using UnityEngine;
using System.Collections.Generic;

class SkillViewButtons : MonoBehaviour
{
    private List<GameObject> buttonItems = new List<GameObject>();

    private SkillView.SkillPanelType mPanelType = SkillView.SkillPanelType.skill;
    private SkillModel mModel;
    private GameObject redPoint1;
    private GameObject redPoint2;
    void Awake()
    {
        InitButtons();
        redPoint1 = GameUITools.FindChild(gameObject, "button1/redPoint");
        redPoint2 = GameUITools.FindChild(gameObject, "button2/redPoint");
    }


    public void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        mModel = modelsI[0] as SkillModel;
    }

    void InitButtons()
    {
        for (int i = 1; i <= 2; i++)
        {
            GameObject go = GameUITools.FindChild(gameObject, "button" + i);
            if (go == null)
                continue;
            // A for loop shares one variable across iterations, so each click handler needs its
            // own copy to send its own button number.
            int index = i;

            UIEventListener.Get(go).onClick = rGo =>
                {
                    if (mModel != null)
                        mModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_SELECT_PANEL", (SkillView.SkillPanelType)index));
                };

            // Each button found adds a pair to buttonItems: its ActiveGo at an even index and its
            // DisactiveGo at the next odd index. A missing button adds no pair.
            buttonItems.Add(GameUITools.FindChild(go, "ActiveGo"));
            buttonItems.Add(GameUITools.FindChild(go, "DisactiveGo"));
        }
    }

    public void UpdatePanelType(SkillView.SkillPanelType panelType)
    {
        mPanelType = panelType;
        // Panel type 1 maps to pair 0. With selectedIndex 0, items 0 and 1 get true and false, and
        // items 2 and 3 get false and true, so only the first button shows its active child.
        int selectedIndex = (int)mPanelType - 1;

        for (int i = 0; i < buttonItems.Count; i++)
        {
            bool isActive = i % 2 == 1;
            if (i / 2 == selectedIndex)
                isActive = !isActive;

            if (isActive)
                buttonItems[i].SetActive(true);
            else
                buttonItems[i].SetActive(false);

        }

    }

    public void UpdateSkillRp(SystemOpenModule.SystemOpenModel systemOpenModel, int subSysId)
    {
        if (systemOpenModel == null)
            return;

        int type = (int)SystemOpenModule.RedPointType.SkillPage;
        // The red point key is the SkillPage value, an underscore and the sub-system id.
        string subPageId = type.ToString() + "_" + subSysId;
        bool shouldShow = systemOpenModel.IsSubSystemRedPointShow(subPageId);
        // Any id other than 1 drives the second red point.
        if (subSysId == 1)
        {
            redPoint1.SetActive(shouldShow);
        }
        else
        {
            redPoint2.SetActive(shouldShow);
        }
        
    }
}
