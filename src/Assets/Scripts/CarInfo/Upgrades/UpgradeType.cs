/// <summary>
/// Seven upgrade kinds. On an equal rating loss, LowerUpgradesToRating lowers the earlier one.
/// </summary>
public enum UpgradeType
{
    Engine,
    Turbo,
    Intake,
    Nitro,
    Body,
    Tires,
    Gearbox
}
