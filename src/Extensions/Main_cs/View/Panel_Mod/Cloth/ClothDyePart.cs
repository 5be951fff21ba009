/*
 * Shows one dye slot: an outfit item's icon and a colour swatch. It keeps the item's colour id and
 * reports each colour change through the cloth model. The panel sets the item with SetItem, then
 * changes the colour with SetColor and toggles the highlight.
 */
using Interface.Base;
using UnityEngine;
public class ClothDyePart : ClothBaseInjectView
{
    public UISprite bg;
    public UISprite selectedBg;
    public UISprite selectedFrame;
    public UISprite colorSp;
    public UISprite mIcon;

    public Color selfColor = new Color();
    public int colorId = 0;
    public ItemData mItemData;

    void Awake()
    {
        bg = this.Find<UISprite>("bg");
        selectedBg = this.Find<UISprite>("selectBg");
        selectedFrame = this.Find<UISprite>("selectFrame");
        colorSp = this.Find<UISprite>("colorBg/color");
        mIcon = this.Find<UISprite>("icon");
        SetSelectedVisible(false);
    }
    public void SetColor(int id)
    {
        colorId = id;
        // Id 0 means undyed and shows the item's default colour, or an all-zero colour when no
        // item is set; other ids come from the dye table.
        Color cc = new Color();
        if (id == 0)
        {
            if (mItemData != null)
                cc = mItemData.defaultColor;
        }
        else
        {
            cc = ClothModel.GetDyeColorById(colorId);
        }
        selfColor = cc;
        this.colorSp.color = cc;
        // The try-dye event carries the item and the id, and is sent only when both an item and
        // the cloth model are present.
        if (mItemData != null && mClothModel !=null)
        {
            mClothModel.DispatchEvent( new CustomEvent("EVENT_CLOTH_TRY_DYE",new object[]{mItemData,colorId}));
        }
    }
    public int GetColorId()
    {
        return colorId;
    }
    public void SetItem(ItemData itemData)
    {
        mItemData = itemData;
        // The item is stored first so that setting the colour from its own clothColorID raises the
        // event for that item.
        SetColor(mItemData.clothColorID);
        IconUtils.LoadIcon(mIcon, "Icon_Fashion", itemData.ClothIconID, null);
    }
    /// <summary>
    /// True shows the highlight sprites and hides the plain background.
    /// </summary>
    public void SetSelectedVisible(bool f)
    {
        bg.gameObject.SetActive(!f);
        selectedBg.gameObject.SetActive(f);
        selectedFrame.gameObject.SetActive(f);
    }
}
