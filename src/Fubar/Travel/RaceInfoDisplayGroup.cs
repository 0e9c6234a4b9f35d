/*
 * Shows a race's distance, difficulty, cash reward and premium reward as up to four icon groups
 * spread across a row. SetInfo(race) works out the difficulty for the player's current car and
 * passes it to the second SetInfo. That method fills the sprites and text, hides reward groups
 * whose amount is zero, then places the groups. Init scales the four-item row bounds once by the
 * screen aspect.
 */
using UnityEngine;

public class RaceInfoDisplayGroup : MonoBehaviour
{
    public SpriteRenderer distancePic;
    public SpriteRenderer difficultyPic;
    public StringLabel difficultyDisplay;
    public TextMesh cashRewardDisplay;
    public TextMesh premiumRewardDisplay;

    public GameObject distanceGroup;
    public GameObject difficultyGroup;
    public GameObject cashRewardGroup;
    public GameObject premiumRewardGroup;

    private bool initialized;

    public float withPremiumStartX = -117.8083f;
    public float withPremiumEndX = 115.037f;

    public float withoutPremiumStartX = -117.8083f;
    public float withoutPremiumEndX = 115.037f;

    private void Init()
    {
        if (!initialized)
        {
            // Averages the aspect relative to 4:3 with 1. At 4:3 the factor is 1; at 16:9 it is
            // (1.333 + 1) / 2 ≈ 1.167, widening the row. Only the with-premium bounds are scaled,
            // and the initialized flag prevents multiplying them twice.
            float factor = (Device.ScreenAspectRaw / 1.3333334f + 1) / 2;
            this.withPremiumStartX *= factor;
            this.withPremiumEndX *= factor;

            this.initialized = true;
        }
    }

    public void SetInfo(RaceData race)
    {
        Init();
        var difficulty = RaceDifficulty.Easy;
        // Without any cars the difficulty stays Easy. Daily races always show Challenging; other
        // races compare their target time with the current car's simulated time.
        if (CarManager.Instance.PlayerHasAnyCars())
        {
            difficulty = (race.Variant == RaceVariant.Daily) ? RaceDifficulty.Challenging : RaceManager.Instance.CalcRelativeDifficultyByTime(race.Tier, race.targetTime, CarManager.Instance.CurrentPlayerCar.GetParams().GetSimTime(false));
        }

        SetInfo(race, difficulty);
    }

    public void SetInfo(RaceData race, RaceDifficulty relativeDifficulty)
    {
        Init();
        distancePic.sprite = MenuSprites.Instance.GetDistanceSprite(race.distance);
        difficultyPic.sprite = MenuSprites.Instance.GetDifficultySprite(relativeDifficulty);
        difficultyDisplay.RefreshWithId(GetDifficultyId(relativeDifficulty));
        Reward reward = race.winReward;
        cashRewardDisplay.text = reward.Cash.ToString("n0", FormatHelper.numberFormatter);
        premiumRewardDisplay.text = reward.PremiumCurrency.ToString("n0", FormatHelper.numberFormatter);
        // The active flags set here decide the layout in DistributeGroups.
        cashRewardGroup.SetActive(reward.Cash > 0);
        premiumRewardGroup.SetActive(reward.PremiumCurrency > 0);
        DistributeGroups(reward.PremiumCurrency > 0);
    }

    private string GetDifficultyId(RaceDifficulty raceDifficulty)
    {
        switch (raceDifficulty)
        {
            case RaceDifficulty.Easy: return "difficulty_easy";
            case RaceDifficulty.Challenging: return "difficulty_medium";
            case RaceDifficulty.Difficult: return "difficulty_hard";
            case RaceDifficulty.Impossible: return "difficulty_impossible";
        }
        // Any value not listed falls back to the easy label.
        return "difficulty_easy";
    }

    private void DistributeGroups(bool hasPremiumReward)
    {
        // Distance and difficulty always count, plus each active reward group.
        int numberOfElements = 2;
        if (cashRewardGroup.activeSelf) numberOfElements++;
        if (premiumRewardGroup.activeSelf) numberOfElements++;

        // With all four, items sit at thirds between start and end. With the unscaled defaults
        // (span 232.85) that gives -117.81, -40.19, 37.42 and 115.04.
        if (numberOfElements == 4)
        {
            // difference between centers of first and last item
            float abstraction = withPremiumEndX - withPremiumStartX;

            distanceGroup.transform.SetLocalPositionX(withPremiumStartX);
            difficultyGroup.transform.SetLocalPositionX(withPremiumStartX + abstraction / (3));
            cashRewardGroup.transform.SetLocalPositionX(withPremiumStartX + abstraction * (2) / (3));
            premiumRewardGroup.transform.SetLocalPositionX(withPremiumEndX);
        }
        else
        {
            // difference between centers of first and last item
            float abstraction = withoutPremiumEndX - withoutPremiumStartX;

            // Otherwise distance sits at the start, difficulty midway, and both reward groups at
            // the end, where at most one is visible; this layout is also used when no reward is
            // active.
            distanceGroup.transform.SetLocalPositionX(withoutPremiumStartX);
            difficultyGroup.transform.SetLocalPositionX(withoutPremiumStartX + abstraction / (2));
            cashRewardGroup.transform.SetLocalPositionX(withoutPremiumEndX);
            premiumRewardGroup.transform.SetLocalPositionX(withoutPremiumEndX);
        }
    }
}
