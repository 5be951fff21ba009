/*
 * Handles the forging window's three mode tabs and their red points. A tab click dispatches a
 * select-panel event through the smithy model, carrying the tab number as the mode. SmithyView
 * then calls UpdatePanelType, which shows the active look of one tab and the inactive look of the
 * others. Red points on the first two tabs follow the system-open model's sub-system flags.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;
using SystemOpenModule;

/// <summary>
/// 锻造系统拆分出按钮系统
/// </summary>
class SmithyViewButtons : MonoBehaviour
{
    private SmithyView.SmithyPanelType mPanelType = SmithyView.SmithyPanelType.strength;

    /// <summary>
    /// Holds an ActiveGo and DisactiveGo pair for each tab found, in tab order, so pair k sits at
    /// entries 2k and 2k+1.
    /// </summary>
    private List<GameObject> buttonItems = new List<GameObject>();

    private SmithyModel mSmithyModel;
    private BagModel mBagModel;

    private GameObject redPoint1;
    private GameObject redPoint2;


    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        redPoint1 = GameUITools.FindChild(gameObject, "button1/redPoint");
        redPoint2 = GameUITools.FindChild(gameObject, "button2/redPoint");
        InitButtons();
    }

    /// <summary>
    /// InjectOtherModels
    /// </summary>
    /// <param name="modelsI"></param>
    public void InjectOtherModels(List<IModel> modelsI)
    {
        // Reads the smithy and bag models at the same positions SmithyView uses.
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
    }


    /// <summary>
    /// 初始buttons
    /// </summary>
    private void InitButtons()
    {
        for (int i = 1; i <= 3; ++i)
        {
            GameObject btnGo = GameUITools.FindChild(gameObject, "button" + i);
            if (btnGo == null)
                continue;
            // Copied on each pass so that every click handler keeps its own tab number, 1 to 3,
            // matching the enum values.
            int index = i;
            UIEventListener.Get(btnGo).onClick = (rGo) =>
            {
                if(mSmithyModel != null)
                    mSmithyModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_SELECT_PANEL", (SmithyView.SmithyPanelType)index));
            };

            // ItemList [act, dis, act, dis, act, dis]
            buttonItems.Add(GameUITools.FindChild(btnGo, "ActiveGo"));
            // Pairs are added only for tabs that exist, so a missing tab moves the later pairs
            // down.
            buttonItems.Add(GameUITools.FindChild(btnGo, "DisactiveGo"));
        }
    
        
    }

    /// <summary>
    /// 参数控制
    /// </summary>
    /// <param name="panelType"></param>
    public void UpdatePanelType(SmithyView.SmithyPanelType panelType)
    {
        mPanelType = panelType;
        // Example: stageUp gives activeIndex 1. Odd entries (DisactiveGo) start visible and even
        // entries hidden, and pair 1 is flipped, so entry 2 (button2's ActiveGo) shows and entry 3
        // is hidden.
        int activeIndex = (int)mPanelType - 1;
        for (int i = 0; i < buttonItems.Count; ++i)
        {
            bool isActive = i % 2 == 1;
            if (i / 2 == activeIndex)
                isActive = !isActive;

            if (isActive)
                buttonItems[i].SetActive(true);
            else
                buttonItems[i].SetActive(false);
        }
    }

    /// <summary>
    /// 红点更新
    /// </summary>
    /// <param name="systemOpenModel"></param>
    /// <param name="subSysId"></param>
    public void UpdateRp(SystemOpenModel systemOpenModel, int subSysId)
    {
        if (systemOpenModel == null)
        {
            return;
        }
        // Builds keys such as "300_1" for sub-system 1; ids other than 1 and 2 set no red point.
        int sysId = 300;
        bool isShow = systemOpenModel.IsSubSystemRedPointShow(sysId + "_" + subSysId);
        if (subSysId == 1)
        {
            redPoint1.SetActive(isShow);
        }
        else if (subSysId == 2)
        {
            redPoint2.SetActive(isShow);
        }
    }

}
