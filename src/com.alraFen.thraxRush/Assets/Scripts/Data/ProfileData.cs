/*
 * Keeps lifetime player statistics in static state and stores them as one string under a single
 * save key. Mutating methods such as AddCash, RaceCompleted and the spend counters update a total,
 * and most then call Save, which builds a key-value map through GetSaveString and passes it to
 * SaveManager. Load reads that string back, and an empty save falls through to Reset, which seeds
 * the totals from PlayerData. BestTimePair holds the quarter and half best times for the overall
 * record and for each of five tiers, stored as two colon-separated integers.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;

public class BestTimePair
{
    public const char SaveSeparator = ':';
    public BestTimePair() {}
    /// <summary>
    /// A null or empty string leaves both times at 0. Otherwise "12:34" gives BestQuarterTime 12
    /// and BestHalfTime 34. A string without the separator, or with non-numeric parts, throws from
    /// the indexing or from int.Parse, and ProfileData.Load catches that.
    /// </summary>
    public BestTimePair(string savedString)
    {
        if(!string.IsNullOrEmpty(savedString))
        {   
            string[] pair = savedString.Split(SaveSeparator);
            BestQuarterTime = int.Parse(pair[0]);
            BestHalfTime = int.Parse(pair[1]);
        }
    }

    public int BestQuarterTime { get; set; }
    /// <summary>
    /// A value of 0 or below counts as no record, so TrySetBest accepts any first time for a
    /// distance.
    /// </summary>
    public bool HasBestQuarterTime{ get { return BestQuarterTime > 0; } }
    public int BestHalfTime { get; set; }
    public bool HasBestHalfTime { get { return BestHalfTime > 0; } }

    /// <summary>
    /// Returns true only when the record for the given distance was replaced. With a quarter best
    /// of 0, a quarter time of 1200 is stored; a later 1300 is rejected and 1100 replaces it.
    /// Distances other than Quarter and Half change nothing and return false.
    /// </summary>
    public bool TrySetBest(RaceDistance distance, int time)
    {
        if(distance == RaceDistance.Quarter)
        {
            if(time < BestQuarterTime || !HasBestQuarterTime )
            {   
                BestQuarterTime = time;
                return true;
            }
        }
        if(distance == RaceDistance.Half)
        {
            if(time < BestHalfTime || !HasBestHalfTime )
            {
                BestHalfTime = time;
                return true;
            }
        }        
        return false;
    }

    public string ToSaveString()
    {
        // Writes the quarter time first and then the half time, the same order the string
        // constructor reads them back; a pair with no records gives "0:0".
        return BestQuarterTime.ToString() + SaveSeparator + BestHalfTime;
    }
}

public class ProfileData
{
    const string PrefsKey = "ProfileData";
    const int SaveVersion = 1;
    const char SaveSeparator = ';';

    public static float TotalDistance { get; private set; }

    public static long TotalCash { get; private set; }
    public static long TotalPremium { get; private set; }
    public static BestTimePair overallBestTime = new BestTimePair();
    /// <summary>
    /// Entries start out null, so InitTierTimes or Load must fill them before RaceCompleted or
    /// GetSaveString reads them.
    /// </summary>
    public static BestTimePair[] tierBestTimes = new BestTimePair[5];

    public static long TotalUsedFuel { get; private set; }
    public static long TotalEarlyShifts { get; private set; }
    public static long TotalPerfectShifts { get; private set; }
    public static long TotalLateShifts { get; private set; }
    public static long TotalUsedBoosts { get; private set; }

    public static long TotalCarCash { get; private set; }
    public static long TotalCarPremium { get; private set; }
    public static long TotalCarVersus { get; private set; }
    public static long TotalUpgradeCash { get; private set; }
    public static long TotalUpgradePremium { get; private set; }

    /// <summary>
    /// Replaces every tier entry with an empty pair, which drops any stored tier records.
    /// </summary>
    static void InitTierTimes()
    {
        for(int i = 0; i < tierBestTimes.Length ; ++i)
        {
            tierBestTimes[i] = new BestTimePair();
        }
    }

    public static void AddCash(int cash)
    {
        TotalCash += cash;
        TryReportTotalCash();
        TryReportTotalCashAchiev();
        Save();        
    }

    public static void AddPremium(int premium)
    {
        TotalPremium += premium;
        Save();
    }

    /// <summary>
    /// Applies both currencies of a reward and saves once at the end, instead of saving twice as
    /// separate AddCash and AddPremium calls would.
    /// </summary>
    public static void AddReward(Reward reward)
    {
        TotalCash += reward.Cash;
        TryReportTotalCash();
        TryReportTotalCashAchiev();
        TotalPremium += reward.PremiumCurrency;
        Save();
    }

    static void TryReportTotalCash()
    {
        GameServices.TryReportTotalCash(TotalCash);
    }

    static void TryReportTotalCashAchiev()
    {
        AchievementManager.Instance.CashEarned(TotalCash);
    }

    /// <summary>
    /// These counters, like those in AddPowerBoost and AddDistance, do not call Save; they are
    /// written out the next time another method saves.
    /// </summary>
    public static void AddShifts(int earlyShifts, int perfectShifts, int lateShifts)
    {
        TotalEarlyShifts += earlyShifts;
        TotalPerfectShifts += perfectShifts;
        TotalLateShifts += lateShifts;    
    }

    public static void AddPowerBoost()
    {
        TotalUsedBoosts++;
    }

    /// <summary>
    /// Any distance other than Half counts as a quarter, so four quarter races add up to 1.0.
    /// </summary>
    public static void AddDistance(RaceDistance distance)
    {
        if(distance == RaceDistance.Half)
            TotalDistance += 0.5f;
        else
            TotalDistance += 0.25f;
    }

    /// <summary>
    /// tier is 1-based, so tier 1 updates tierBestTimes[0]. All three TrySetBest calls run before
    /// their results are combined, so the overall, tier and car records each get updated even when
    /// an earlier one has already improved. Save runs before the report, so the new TotalDistance
    /// and records are stored first. Returns true if any of the three records improved.
    /// </summary>
    public static bool RaceCompleted(RaceDistance distance, int time, int tier, string carId)
    {
        AddDistance(distance);        

        bool overallSuccess = overallBestTime.TrySetBest(distance, time);         
        bool tierSuccess = tierBestTimes[tier-1].TrySetBest(distance, time);
        bool carSuccess = CarManager.Instance.GetPlayerCar(carId).TrySettingBestTime(distance, time);

        Save();
        GameServices.TryReportTimeAndDistance(time, tier, carId, distance, TotalDistance, overallSuccess);

        return overallSuccess || tierSuccess || carSuccess;
    }

    public static void RaceWonWithCar(string carId)
    {
        // Only car id "51" triggers this achievement call; other cars do nothing here.
        if(carId.Equals("51"))
        {
            AchievementManager.Instance.HyperionRaceWon();
        }   
    }

    public static void FuelUsed(int units)
    {
        TotalUsedFuel += units;
        Save();
        AdManager.Instance.Refresh();
    }

    public static void AddCarCashSpent(int cash)
    {
        TotalCarCash += cash;
        Save();
    }

    public static void AddCarPremiumSpent(int premium)
    {
        TotalCarPremium += premium;
        Save();
    }

    public static void AddCarVersusSpent(int versus)
    {
        TotalCarVersus += versus;
        Save();
    }

    public static void AddUpgradeCashSpent(int cash)
    {
        TotalUpgradeCash += cash;
        Save();
    }

    public static void AddUpgradePremiumSpent(int premium)
    {
        TotalUpgradePremium += premium;
        Save();
    }

    public static void Save()
    {        
        SaveManager.Instance.SetString(PrefsKey, GetSaveString());
    }

    /// <summary>
    /// Keys are fixed names plus tierBest1 to tierBest5, and Load looks them up by the same names.
    /// Each key is added only once, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    public static string GetSaveString()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("version", SaveVersion.ToString());
        // Invariant culture keeps the decimal point the same on every device locale and matches
        // the invariant parse in Load, so 1.25 is always written as "1.25".
        dic.Add("totalDist", TotalDistance.ToString(CultureInfo.InvariantCulture));
        dic.Add("totalCash", TotalCash.ToString());
        dic.Add("totalPremium", TotalPremium.ToString());
        dic.Add("bestOverall", overallBestTime.ToSaveString());

        for(int i = 0 ; i < tierBestTimes.Length ; ++i)
        {
            dic.Add("tierBest" + (i+1), tierBestTimes[i].ToSaveString());
        }

        dic.Add("totalFuel", TotalUsedFuel.ToString());
        dic.Add("totalEarly", TotalEarlyShifts.ToString());
        dic.Add("totalPerfects", TotalPerfectShifts.ToString());
        dic.Add("totalLates", TotalLateShifts.ToString());
        dic.Add("totalBoosts", TotalUsedBoosts.ToString());
        dic.Add("totalCarCash", TotalCarCash.ToString());
        dic.Add("totalCarPremium", TotalCarPremium.ToString());
        dic.Add("totalCarVersus", TotalCarVersus.ToString());
        dic.Add("totalUpgradeCash", TotalUpgradeCash.ToString());
        dic.Add("totalUpgradePremium", TotalUpgradePremium.ToString());
        return Helper.DictionaryToString(dic, SaveSeparator);
    }

    /// <summary>
    /// Runs when no save exists. It creates empty tier records and then seeds the cash and premium
    /// totals from PlayerData. AddCash and AddPremium each report and call Save, so this writes the
    /// save twice.
    /// </summary>
    static void Reset()
    {        
        InitTierTimes();        
        AddCash((int)PlayerData.Cash);
        AddPremium((int)PlayerData.PremiumCurrency);
    }

    public static void Load()
    {   
        string savedString = SaveManager.Instance.GetString(PrefsKey);
        Load(savedString);
    }

    public static void Load(string savedString)
    {
        // A null or empty string means there is no save, and Reset handles that case.
        if(!string.IsNullOrEmpty(savedString))
        {
            try{
                Dictionary<string, string> vairableValuePairs = Helper.ParseStringToDictionary(savedString, SaveSeparator);
                // The keys totalDist, totalCash, totalPremium, bestOverall and the five tier keys
                // are required; if one is missing, a KeyNotFoundException jumps to the catch
                // below.
                TotalDistance = float.Parse(vairableValuePairs["totalDist"], CultureInfo.InvariantCulture);
                TotalCash = long.Parse(vairableValuePairs["totalCash"]);
                TotalPremium = long.Parse(vairableValuePairs["totalPremium"]);
                overallBestTime = new BestTimePair(vairableValuePairs["bestOverall"]);
                for(int i = 0 ; i < tierBestTimes.Length; ++i)
                {
                    tierBestTimes[i] = new BestTimePair(vairableValuePairs["tierBest" + (i+1)]);
                }

                // The remaining keys are optional. When one is absent, the matching total keeps
                // its current value and the load goes on.
                if (vairableValuePairs.ContainsKey("totalFuel"))
                {
                    TotalUsedFuel = long.Parse(vairableValuePairs["totalFuel"]);
                }

                if (vairableValuePairs.ContainsKey("totalEarly"))
                {
                    TotalEarlyShifts = long.Parse(vairableValuePairs["totalEarly"]);
                }

                if (vairableValuePairs.ContainsKey("totalPerfects"))
                {
                    TotalPerfectShifts = long.Parse(vairableValuePairs["totalPerfects"]);
                }

                if (vairableValuePairs.ContainsKey("totalLates"))
                {
                    TotalLateShifts = long.Parse(vairableValuePairs["totalLates"]);
                }

                if (vairableValuePairs.ContainsKey("totalBoosts"))
                {
                    TotalUsedBoosts = long.Parse(vairableValuePairs["totalBoosts"]);
                }

                if (vairableValuePairs.ContainsKey("totalCarCash"))
                {
                    TotalCarCash = long.Parse(vairableValuePairs["totalCarCash"]);
                }

                if (vairableValuePairs.ContainsKey("totalCarPremium"))
                {
                    TotalCarPremium = long.Parse(vairableValuePairs["totalCarPremium"]);
                }

                if (vairableValuePairs.ContainsKey("totalCarVersus"))
                {
                    TotalCarVersus = long.Parse(vairableValuePairs["totalCarVersus"]);
                }

                if (vairableValuePairs.ContainsKey("totalUpgradeCash"))
                {
                    TotalUpgradeCash = long.Parse(vairableValuePairs["totalUpgradeCash"]);
                }

                if (vairableValuePairs.ContainsKey("totalUpgradePremium"))
                {
                    TotalUpgradePremium = long.Parse(vairableValuePairs["totalUpgradePremium"]);
                }
            }
            catch(System.Exception)
            {
                // Any parse or lookup error ends up here. Totals assigned before the failure keep
                // their new values, and every tier record is reset to an empty pair, so the array
                // holds no null entries afterwards.
                InitTierTimes();
            }
        }
        else
        {
            Reset();            
        }
    }    
}
