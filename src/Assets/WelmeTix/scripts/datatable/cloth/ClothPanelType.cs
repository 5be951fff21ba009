/// <summary>
/// Identifies the cloth panel tabs, numbered one to three: wardrobe, shop, dye.
/// </summary>
public enum ClothPanelType
{
    wardrobe = 1,
    shop,
    dye,
}
