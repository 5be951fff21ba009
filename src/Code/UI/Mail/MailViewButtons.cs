/*
 * Drives the two tab buttons. A click raises a panel-select event on MailModel, the active or
 * inactive art is swapped to match the current tab, and each tab's red point is shown from
 * SystemOpenModel.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;
using SystemOpenModule;

class MailViewButtons : MonoBehaviour
{
    MailView.MailPanelType mPanelType = MailView.MailPanelType.mailBox;
    List<GameObject> buttonItems = new List<GameObject>();

    MailModel mMailModel;
    BagModel mBagModel;

    GameObject redPoint1;
    GameObject redPoint2;

    void Awake()
    {
        redPoint1 = GameUITools.FindChild(gameObject, "button1/redPoint");
        redPoint2 = GameUITools.FindChild(gameObject, "button2/redPoint");

        InitButtons();
    }

    public void InjectOtherModels(List<IModel> modelsI)
    {
        mMailModel = modelsI[0] as MailModel;
        mBagModel = modelsI[1] as BagModel;
    }

    void InitButtons()
    {
        for (int index = 1; index <= 2; ++index)
        {
            // Copies the loop variable so that each click lambda keeps its own tab number.
            int tmpIndex = index;

            GameObject itemGo = GameUITools.FindChild(gameObject, "button"+index);
            if (null == itemGo)
            {
                // A missing button adds no entries, which shifts the index pairs of the buttons
                // after it.
                continue;
            }
                
            UIEventListener.Get(itemGo).onClick = rGo =>
                {
                    if(mMailModel != null)
                        mMailModel.DispatchEvent(new CustomEvent("EVENT_MAIL_SELECT_PANEL", (MailView.MailPanelType)tmpIndex));
                };

            // Each button adds two entries, its active art at index 2k and its inactive art at
            // 2k+1.
            buttonItems.Add(GameUITools.FindChild(itemGo, "ActiveGo"));
            buttonItems.Add(GameUITools.FindChild(itemGo, "DisactiveGo"));
        }
    }

    public void UpdatePanelType(MailView.MailPanelType panelType)
    {
        mPanelType = panelType;
        int tagIndex = (int)mPanelType - 1;

        for (int i = 0; i < buttonItems.Count; ++i)
        {
            // Example for mailBox (tagIndex 0): entry 0 is shown and entry 1 hidden, while for
            // button 2 entry 2 is hidden and entry 3 shown.
            bool isActive = i % 2 == 1;
            if (i / 2 == tagIndex)
            {
                isActive = !isActive;
            }

            if (isActive)
            {
                buttonItems[i].SetActive(true);
            }
            else
            {
                buttonItems[i].SetActive(false);
            }
        }
    }

    public void UpdateRp(SystemOpenModel systemOpenModel, int subSysId)
    {
        if (null == systemOpenModel)
        { 
            return;
        }

        int sysId = 204;
        // The red-point key joins the system id and the sub id, giving "204_1" or "204_2". Any
        // other sub id is looked up but not shown.
        bool isRpShow = systemOpenModel.IsSubSystemRedPointShow(sysId.ToString() + "_" + subSysId);

        if (subSysId == 1)
        {
            redPoint1.SetActive(isRpShow);
        }
        else if (subSysId == 2)
        {
            redPoint2.SetActive(isRpShow);
        }
    }
}
