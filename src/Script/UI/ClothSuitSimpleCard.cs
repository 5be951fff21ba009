/*
 * Shows one clothing item as a card with its fashion icon and an owned flag. The background
 * switches sprite when the bag model holds the item. Clicking the icon opens the item in the cloth
 * detail panel.
 */
using Interface.Base;
using UnityEngine;

public class ClothSuitSimplePageCard : ClothBaseInjectView
{
    private UISprite mIcon;
    private UISprite mBg;
    private UISprite mHasFlag;

    void Awake()
    {
        mIcon = GameUITools.FindChild<UISprite>(this.gameObject, "icon");
        mBg = GameUITools.FindChild<UISprite>(this.gameObject, "background");
        mHasFlag = GameUITools.FindChild<UISprite>(this.gameObject, "hasFlag");
        UIEventListener.Get(mIcon.gameObject).onClick = OnClickIcon;
    }

    public void SetData(ItemData itemData)
    {
        mItemData = itemData;
        // A null item clears the card instead of showing it.
        if(mItemData == null)
        {
            SetEmpty();
            return;
        }
        mIcon.gameObject.SetActive(true);
        IconUtils.LoadIcon(mIcon, "Icon_Fashion", itemData.ClothIconID);
        // Ownership is checked by template ID, so any item of that template counts.
        bool hasFlag = mBagModel.HasItem(itemData.templateID);
        mHasFlag.gameObject.SetActive(hasFlag);
        if(hasFlag)
            mBg.spriteName = "panel_2jidilv";
        else
            mBg.spriteName = "panel_2jidi";
    }
    public void SetEmpty()
    {
        mItemData = null;
        mIcon.gameObject.SetActive(false);
        mHasFlag.gameObject.SetActive(false);
        mBg.spriteName = "panel_2jidi";
    }
    public void OnClickIcon(GameObject go = null)
    {
        if (mItemData != null)
            ClothDetailPanel.instance.ShowItem(mItemData, 0, 0, 0, true, 2);
    }
    private ItemData mItemData = null;
}
