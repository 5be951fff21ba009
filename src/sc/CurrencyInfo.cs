/// <summary>
/// Plain data holder pairing an integer id with an amount kept as a string.
/// </summary>
public class CurrencyInfo
{
    public int id;
    public string num;
}
