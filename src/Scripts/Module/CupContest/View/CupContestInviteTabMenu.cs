/*
 * Tab strip for the invite panel, with one child named "button" followed by the numeric value of
 * each InvitePanelType from party through online. A click only dispatches
 * EVENT_CHANGE_INVITE_PANEL_TYPE on the model; the panel handles that event and calls UpdateTypes
 * back, which swaps each tab's active and inactive visuals.
 */
using System.Collections.Generic;
using UnityEngine;

class CupContestInviteTabs : CupContestBaseInjectView
{
    private InvitePanelType mPanelType = InvitePanelType.party;

    private List<GameObject> buttonItems = new List<GameObject>();

    private void Awake()
    {
        InitButtons();
        UpdatePanelType(mPanelType);
    }

    private void InitButtons()
    {
        for (int i = (int)(InvitePanelType.party); i <= (int)(InvitePanelType.online); i++)
        {
            // Copied for each loop pass so that every click handler sends its own type.
            var handleType = i;
            var rGo = GameUITools.FindChild(gameObject, "button" + i);
            if (rGo == null) continue;
            UIEventListener.Get(rGo).onClick = (GameObject go) =>
                {
                    if (mCupContestModel != null) mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CHANGE_INVITE_PANEL_TYPE", (InvitePanelType)(handleType)));
                };

            // Each found button adds a pair of entries, ActiveGo at an even index and DisactiveGo
            // at the next odd index. A skipped button shifts the pairs that follow.
            buttonItems.Add(GameUITools.FindChild(rGo, "ActiveGo"));
            buttonItems.Add(GameUITools.FindChild(rGo, "DisactiveGo"));
        }
    }

    public void UpdateTypes(InvitePanelType panelType)
    {
        UpdatePanelType(panelType);
    }

    public void UpdatePanelType(InvitePanelType panelType)
    {
        mPanelType = panelType;
        // Pair index is the type value minus one. For a type value of 2, indices 2 and 3 flip, so
        // ActiveGo shows and DisactiveGo hides, while every other pair shows only DisactiveGo.
        int mainGameType = (int)mPanelType - 1;
        for (int i = 0; i < buttonItems.Count; i++)
        {
            bool needSetActive = (i % 2 == 1);
            if (i / 2 == mainGameType) needSetActive = !needSetActive;
            if (needSetActive) buttonItems[i].SetActive(true);
            else buttonItems[i].SetActive(false);
        }
    }
}
