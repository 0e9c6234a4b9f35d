/*
 * Converts the older semicolon-separated car save string into a CarSave. ParseCarSave reads fields
 * by fixed position and hands the upgrade field to GetUpgradeStatuses, which reads comma-separated
 * pairs of an upgrade type and a dot-separated unlocked.used.delivery triple.
 */
using System.Collections.Generic;

public static class LegacySaveParser
{
    #region [Constants]

    private const char SaveSeparator = ';';
    private const char UpgradeSaveSeparator = ',';
    private const char UpgradeSecSaveSeparator = '.';

    #endregion

    #region [Methods]

    public static CarSave ParseCarSave(string saveString)
    {
        if (string.IsNullOrEmpty(saveString))
            return null;

        CarSave carSave = new CarSave();
        // Positions read: 0 version, 1 id, 3 colour, 4 upgrades, 5 delivery ticks, 6 decal, 7
        // owned decals, 8 decal colour, 9 owned part groups, 10 part group, 11 best times; index 2
        // is skipped, and fewer than 12 parts throws IndexOutOfRangeException.
        string[] carSaveParts = saveString.Split(SaveSeparator);

        carSave.version = int.Parse(carSaveParts[0]);
        carSave.id = carSaveParts[1];
        carSave.currentColor = int.Parse(carSaveParts[3]);
        carSave.upgrades = GetUpgradeStatuses(carSaveParts[4]);

        carSave.deliveryTicks = long.Parse(carSaveParts[5]);

        // A stored 0 becomes null.
        if (carSave.deliveryTicks.Value == 0)
            carSave.deliveryTicks = null;

        carSave.currentDecal = carSaveParts[6];
        carSave.ownedDecals = !string.IsNullOrEmpty(carSaveParts[7]) ? new List<string>(carSaveParts[7].Split(UpgradeSaveSeparator)) : new List<string>();
        carSave.currentDecalColor = int.Parse(carSaveParts[8]);
        carSave.ownedPartGroups = !string.IsNullOrEmpty(carSaveParts[9]) ? new List<string>(carSaveParts[9].Split(UpgradeSaveSeparator)) : new List<string>();
        carSave.currentPartGroup = carSaveParts[10];

        if (!string.IsNullOrEmpty(carSaveParts[11]))
            carSave.bestTimes = carSaveParts[11];

        return carSave;
    }

    private static List<CarSave.Upgrade> GetUpgradeStatuses(string saveString)
    {
        string[] upgradeParts = saveString.Split(UpgradeSaveSeparator);
        List<CarSave.Upgrade> upgradeStatuses = new List<CarSave.Upgrade>();

        // Example: "2,3.1.0" yields type 2 with unlocked 3, used 1, delivery 0; an odd part count
        // throws at i + 1, and an empty string fails int.Parse.
        for (int i = 0; i < upgradeParts.Length; i += 2)
        {
            CarSave.Upgrade upgradeStatus = new CarSave.Upgrade();
            upgradeStatus.type = (UpgradeType)int.Parse(upgradeParts[i]);

            string[] upgradeInfo = upgradeParts[i + 1].Split(UpgradeSecSaveSeparator);
            upgradeStatus.unlockedLevel = int.Parse(upgradeInfo[0]);
            upgradeStatus.usedLevel = int.Parse(upgradeInfo[1]);
            upgradeStatus.deliveryTicks = long.Parse(upgradeInfo[2]);

            upgradeStatuses.Add(upgradeStatus);
        }

        return upgradeStatuses;
    }

    #endregion
}
