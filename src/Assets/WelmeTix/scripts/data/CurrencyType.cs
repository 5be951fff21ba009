/// <summary>
/// Lists currency kinds, numbered implicitly from zero in declared order.
/// </summary>
public enum CurrencyType
{
    Diamond,
    GoldCoin,
    Lolly,
    ClothChip,
    DyeTool,
}
