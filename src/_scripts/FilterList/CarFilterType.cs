public enum CarFilterType
{
    Tier,
    Manufacturer
}
