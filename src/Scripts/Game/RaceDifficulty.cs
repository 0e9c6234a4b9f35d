public enum RaceDifficulty
{
    Easy,
    Challenging,
    Difficult,
    Impossible
}
