/*
 * Follows the touch while the palette is held and shows the colour for whatever id it is given.
 */
using UnityEngine;
public class ClothDyeSelectNeedle : ClothBaseInjectView
{
    public int colorId = 0;
    public UISprite colorBg;
    void Awake()
    {
        colorBg = this.Find<UISprite>("smallShowCircle");
    }
    public void SetColorId(int id)
    {
        colorId = id;
        UnityEngine.Color cc = ClothModel.GetDyeColorById(colorId);
        this.colorBg.color = cc;
    }

    public int GetColorId()
    {
        return colorId;
    }
}
