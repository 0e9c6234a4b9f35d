/// <summary>
/// Shared race constants and helpers that rate a race's difficulty against the player either by
/// rating or by time, and compute a power multiplier that moves one fifth of the way toward the
/// ratio of target to current rating, in float and fixed-point forms.
/// </summary>
public class GameUtils
{
    public static readonly FInt SimRaceTimestep = (FInt)1 / 64;

    public const float Miles2Meters = 1609f;
    public const float QuarterMileInMeters = 402.25f;   // 1609 / 4
    public const float HalfMileInMeters = 804.5f;       // 1609 / 2
    public const int Miles2Centimeters = 160934;
    public const int QuarterMileInCentimeters = 40234;
    public const int HalfMileInCentimeters = 80468;

    /// <summary>
    /// With difficulty 100, a rating of 150 is Easy, 120 Challenging, 60 Difficult and 50
    /// Impossible.
    /// </summary>
    public static RaceDifficulty CalcRelativeDifficulty(int raceDifficulty, int carRating)
    {
        if(carRating > raceDifficulty + 45)
        {
            return RaceDifficulty.Easy;
        }
        if(carRating > raceDifficulty + 15)
        {
            return RaceDifficulty.Challenging;
        }
        
        if(carRating > raceDifficulty - 45)
        {
            return RaceDifficulty.Difficult;
        }
        return RaceDifficulty.Impossible;
    }

    public static RaceDifficulty CalcRelativeDifficultyByTime(int raceTime, int playerTime)
    {
        // A positive delta means the player is faster; a delta of 300 is Challenging, while a tie
        // or a slower time is Impossible.
        int delta = raceTime - playerTime;
        if (delta > 500)
        {
            return RaceDifficulty.Easy;
        }
        if (delta > 250)
        {
            return RaceDifficulty.Challenging;
        }

        if (delta > 0)
        {
            return RaceDifficulty.Difficult;
        }
        return RaceDifficulty.Impossible;
    }

    public static float GetPowerMultiplier(int currentRating, int targetRating)
    {
        // For current 100 and target 150 the ratio is 1.5 and the multiplier 1 + 0.5 / 5 = 1.1.
        float ratio = (float)targetRating / (float)currentRating;
        return 1f - (1f - ratio) / 5f;
    }

    public static int GetPowerMultiplierPercent(int currentRating, int targetRating)
    {
        FInt ratio = (FInt)targetRating / currentRating;
        // Same formula in FInt fixed point, scaled to a percent, so 100 to 150 gives about 110.
        return ((1 - (1 - ratio) / 5) * 100).ToInt();
    }
}
