/*
 * Drives the cloth screen's two rows of tab buttons: panel buttons taken from existing children,
 * and seven part buttons cloned from one template. A click only dispatches an event through
 * mClothModel; the highlight changes only when UpdateTypes or one of the Update methods is called
 * with the chosen types. Both lists store each button as an ActiveGo/DisactiveGo pair, and the
 * Update methods toggle these pairs by index. Awake must run the Init methods before the Update
 * calls, because those calls walk the lists and use mPartButtons.
 */
using UnityEngine;
using System.Collections.Generic;

class ClothViewButtons: ClothBaseInjectView
{
    private ClothPanelType mPanelType = ClothPanelType.wardrobe;
    private ClothPartType mPart = ClothPartType.Hair;
    List<GameObject> buttonItems = new List<GameObject>();
    List<GameObject> partItems = new List<GameObject>();
    /// <summary>
    /// Labels and sprite base names for the seven part buttons, read by position: part button n
    /// uses entry n-1 of both arrays.
    /// </summary>
    private string[] partNames = new string[] { "发型", "五官", "服饰", "武器", "配饰", "其他", "套装" };
    string[] partSPD = new string[] { "panel_faxing", "panel_wuguan", "panel_fushi", "panel_wuqi", "panel_peishi", "panel_qita", "panel_taozhuang" };
    void Awake()
    {
        InitButtons();
        InitPartButtons();
        UpdatePanelType(mPanelType);
        UpdatePartType(mPart);

    }
    void InitButtons()
    {
        // Only button1 and button2 are wired. button3 is hidden and gets no listener and no list
        // entries, so buttonItems holds at most four objects.
        for (int i = 1; i <= 3; i++)
        {
            var button = GameUITools.FindChild(this.gameObject, "button" + i);
            if (button == null)
                continue;
            if (i == 3)
            {
                button.SetActive(false);
                continue;
            }
            // Copied on each iteration so every click handler keeps its own button number; the
            // loop variable itself is shared by all the closures.
            int index = i;
            UIEventListener.Get(button).onClick = delegate(GameObject rGo)
            {
                // The button number is cast straight to ClothPanelType, so button n selects the
                // panel whose enum value is n.
                if (mClothModel != null)
                    mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_SELECT_PANEL", (ClothPanelType)index));
            };
            buttonItems.Add(GameUITools.FindChild(button, "ActiveGo"));
            buttonItems.Add(GameUITools.FindChild(button, "DisactiveGo"));

        }
    }

    private GameObject mPartButtons;
    void InitPartButtons()
    {
        GameObject partButtons = GameUITools.FindChild(this.gameObject, "partButtons");
        GameObject button1 = GameUITools.FindChild(partButtons, "button1");
        mPartButtons = partButtons;
        if (partButtons == null || button1 == null)
            return;
        // button1 is used as it is, and six clones of it are added, giving seven buttons to match
        // the seven array entries.
        for (int i = 1; i <= 7; i++)
        {
            GameObject button = null;
            if (i == 1)
                button = button1;
            else
                button = GameUITools.AddNewChild(partButtons, button1);
            if (button == null)
                continue;
            button.name = "button" + i;
            int index = i;
            UIEventListener.Get(button).onClick = delegate(GameObject rGo)
            {
                if (mClothModel != null)
                    mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_SELECT_PART", index));
            };
            var activeGo = GameUITools.FindChild(button, "ActiveGo");
            var disactiveGo = GameUITools.FindChild(button, "DisactiveGo");
            var disactiveLabel = GameUITools.FindChild<UILabel>(disactiveGo, "lable");
            var activeLabel = GameUITools.FindChild<UILabel>(activeGo, "lable");
            var disactiveSprite = GameUITools.FindChild<UISprite>(disactiveGo, "bg2");
            var activeSprite = GameUITools.FindChild<UISprite>(activeGo, "bg2");


            disactiveLabel.text = partNames[index - 1];
            activeLabel.text = partNames[index - 1];
            disactiveSprite.spriteName = partSPD[index - 1];
            // The active state uses the same sprite base name with a 2 appended.
            activeSprite.spriteName = partSPD[index - 1] + "2";
            partItems.Add(activeGo);
            partItems.Add(disactiveGo);

        }
        // The grid lays out the clones once they are all added; an existing UIGrid is reused.
        UIGrid grid = NGUITools.AddMissingComponent<UIGrid>(partButtons);
        grid.repositionNow = true;
    }
    public void UpdateTypes(ClothPanelType panelType, ClothPartType part)
    {
        UpdatePanelType(panelType);
        UpdatePartType(part);

    }
    public void UpdatePanelType(ClothPanelType panelType)
    {
        // The part buttons are hidden entirely while the dye panel is selected.
        mPartButtons.SetActive(panelType != ClothPanelType.dye);
        mPanelType = panelType;
        int index = (int)mPanelType - 1;
        for (int i = 0; i < buttonItems.Count; i++)
        {
            // Items come in pairs, with ActiveGo at even i and DisactiveGo at odd i. The pair
            // where i/2 equals index shows its ActiveGo, and every other pair shows its
            // DisactiveGo. For a panel type of value 2, index is 1, so items 0 and 3 are hidden
            // and items 1 and 2 are shown.
            bool b = i % 2 == 1;
            if (i / 2 == index)
                b = !b;
            if(b)
                buttonItems[i].SetActive(true);
            else
                buttonItems[i].SetActive(false);
        }

    }
    public void UpdatePartType(ClothPartType part)
    {
        mPart = part;
        // Uses the same pair rule as UpdatePanelType. A part value of 0, or one past the button
        // count, gives an index that matches no pair, so every button shows its inactive state.
        int index = (int)mPart - 1;
        for (int i = 0; i < partItems.Count; i++)
        {
            bool b = i % 2 == 1;
            if (i / 2 == index)
                b = !b;
            if(b)
                partItems[i].SetActive(true);
            else
                partItems[i].SetActive(false);
        }
    }
}
