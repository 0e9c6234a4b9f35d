/*
 * Lets the player switch a car's equipped upgrade levels before a race and see how stats, rating
 * and difficulty change. On first Show it builds a grid of seven upgrade columns by six levels.
 * Refresh then reads the current car and updates clickability, the used-level dots, the stats and
 * the race button. Clicking a grid item sets that used stage on the car and refreshes. Show
 * records the car's pre-race upgrades and Hide restores them, with automatic fitting suppressed in
 * between.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuickUpgradesWindow : Window, IEscapeBackable
{
    private const string ItemPrefabPath = "Prefabs/QuickUpgradesWindowItem";

    public StatDisplayGroup statGroup;
    public Transform[] slots;
    public Transform[] dots;
    public TextMesh requirementDisplay;
    private int reqRating;
    private PlayerCar currentCar;
    public float itemHeight = 70;
    public RaceButton raceButton;

    /// <summary>
    /// Column order: index i in this array pairs with slots[i] and dots[i].
    /// </summary>
    private UpgradeType[] upgradeOrder = {UpgradeType.Tires, UpgradeType.Nitro, UpgradeType.Intake,
                                           UpgradeType.Engine, UpgradeType.Gearbox, UpgradeType.Turbo,
                                           UpgradeType.Body};

    public Dictionary<UpgradeType, QuickUpgradesWindowItem[]> items = new Dictionary<UpgradeType, QuickUpgradesWindowItem[]>();
    private bool initialized = false;
    private int tier;
    private int targetTime;

    public StringLabel difficultyDisplay;
    public SpriteRenderer difficultyPic;

    public void Init()
    {
        if (!initialized)
        {
            Transform tr = transform;
            // Items in column i start at slots[i], step down by itemHeight per level and sit one
            // unit further back on z. With the default height, level 3 sits 210 units below its
            // slot.
            for (int i = 0; i < upgradeOrder.Length; ++i)
            {
                items.Add(upgradeOrder[i], new QuickUpgradesWindowItem[6]);

                for (int e = 0; e < 6; ++e)
                {
                    Vector3 pos = slots[i].position;
                    pos.y -= itemHeight * e;
                    pos.z += 1;

                    var itemObj = CreationHelper.SpawnLocal<QuickUpgradesWindowItem>(ItemPrefabPath,
                                                                                  tr);
                    itemObj.transform.position = pos;
                    itemObj.Setup(this, upgradeOrder[i], e);
                    items[upgradeOrder[i]][e] = itemObj;
                }
            }
            initialized = true;
        }

    }

    /// <summary>
    /// SetReqRating and SetTargetTime need to run before Show, because Refresh reads reqRating,
    /// tier and targetTime.
    /// </summary>
    public void SetReqRating(int rating)
    {
        requirementDisplay.text = rating.ToString();
        reqRating = rating;
    }

    public void SetTargetTime(int targetTime, int tier)
    {
        this.targetTime = targetTime;
        this.tier = tier;
    }

    public void Refresh()
    {
        currentCar = CarManager.Instance.CurrentPlayerCar;
        for (int i = 0; i < upgradeOrder.Length; ++i)
        {
            UpgradeType type = upgradeOrder[i];

            CarUpgradeStatus status = currentCar.upgradeStatuses[type];
            int usedLevel = status.UsedLevel;
            int unlockedLevel = status.UnlockedLevel;
            for (int e = 0; e < 6; ++e)
            {
                // A level is clickable when it is no higher than the unlocked level, so level 0 is
                // clickable whenever unlockedLevel is 0 or more.
                GetItem(type, e).SetClickable(unlockedLevel >= e);
            }

            // Moves the column's dot to the height of the item for the level now in use.
            dots[i].SetPositionY(GetItem(type, usedLevel).transform.position.y);
        }

        var carparams = currentCar.GetParams();
        statGroup.Set(carparams.Stats);
        int currentRating = carparams.Rating;
        statGroup.SetRating(currentRating);

        // calculate difficulty
        RaceDifficulty raceDifficulty = RaceManager.Instance.CalcRelativeDifficultyByTime(tier, targetTime, carparams.GetSimTime());

        difficultyPic.sprite = MenuSprites.Instance.GetDifficultySprite(raceDifficulty);

        difficultyDisplay.RefreshWithId(GetDifficultyId(raceDifficulty));

        // Racing is allowed only while the rating stays at or below the requirement: with
        // reqRating 300, a rating of 300 enables the button and 310 disables it.
        raceButton.SetEnabled(reqRating >= currentRating);
    }

    QuickUpgradesWindowItem GetItem(UpgradeType type, int level)
    {
        // Throws for a level outside 0 to 5 or for a type not in upgradeOrder.
        return items[type][level];
    }

    public void ItemClicked(UpgradeType type, int level)
    {
        currentCar.SetUsedUpgradeStage(type, level);
        Refresh();
    }

    public override void Show()
    {
        base.Show();
        // Init must run before Refresh, because Refresh reads the items Init creates; the
        // initialized flag makes later Shows reuse them.
        Init();
        Refresh();
        EscapeButtonHandler.Register(this);

        CarManager.Instance.suppressAutomaticFitting = true;
        CarManager.Instance.RecordPreRaceUpgrades();
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);

        CarManager.Instance.suppressAutomaticFitting = false;
        CarManager.Instance.RestorePreRaceUpgrades();
    }

    private string GetDifficultyId(RaceDifficulty raceDifficulty)
    {
        switch (raceDifficulty)
        {
            case RaceDifficulty.Easy:
                return "difficulty_easy";
            case RaceDifficulty.Challenging:
                return "difficulty_medium";
            case RaceDifficulty.Difficult:
                return "difficulty_hard";
            case RaceDifficulty.Impossible:
                return "difficulty_impossible";
            default:
                // Any difficulty not listed above gets the easy label.
                return "difficulty_easy";
        }
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    private void RaceAction()
    {
        MenuControl.instance.GoRace();
    }


}
