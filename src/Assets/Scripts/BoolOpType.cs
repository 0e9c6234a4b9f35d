/// <summary>
/// Kind of comparison to apply. Ignored is value 0 and so the default.
/// </summary>
public enum BoolOpType
{
    Ignored,
    Equal,
    NotEqual,
    Greater,
    GreaterEqual,
    Lesser,
    LesserEqual
}
