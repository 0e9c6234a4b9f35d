public enum RaceDistance
{
    Quarter,
    Half
}
