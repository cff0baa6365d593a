/// <summary>
/// Two named values: Earned is 0, which is the default, and Bought is 1.
/// </summary>
public enum CurrencyType
{
    Earned,
    Bought
}
