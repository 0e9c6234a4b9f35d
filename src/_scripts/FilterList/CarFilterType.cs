// What a car list's filter picks cars by: their tier or their maker.
public enum CarFilterType
{
    Tier,
    Manufacturer
}
