/// <summary>
/// Currency kinds. Cash is value 0, so an unset value holds Cash.
/// </summary>
public enum CurrencyType
{
    Cash,
    Premium,
    Versus
}
