/// <summary>
/// Declares an empty class with no fields, methods or base type.
/// </summary>
public class CurrencyNotEnoughCallback
{
}
