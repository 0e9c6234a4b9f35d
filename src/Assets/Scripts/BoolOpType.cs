// A comparison that a condition in the game's data applies.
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
