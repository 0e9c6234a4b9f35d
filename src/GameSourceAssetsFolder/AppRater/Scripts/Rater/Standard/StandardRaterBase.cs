/*
 * Provides a lazily created, scene-persistent singleton of the concrete rater type T, which links
 * game data and the prompt window to AppRaterController and records the user's answer. A
 * subclass's Init calls the protected Init. That loads saved state and registers the rated and
 * skip delegates before starting the controller, then adds the four game conditions, the readiness
 * check and the launch action. The window's buttons call NoAction, LowAction or HighAction, which
 * update the rated flag and skip count in PlayerPrefs and report the configured analytics event.
 */
using System;
using UnityEngine;
using MIVEFEN.Rater.Controller;
namespace MIVEFEN.Rater.Standard
{
	public abstract class StandardRaterBase<T> : MonoBehaviour where T : StandardRaterBase<T>
	{
		private static T instance;
        
        const string PrefsKey = "Rater";
        const string SkippedTimesPrefsKey = "RaterSkips";
        /// <summary>
        /// Stored in place of the skip count once the limit is reached; HasSkippedTooMuchTimes
        /// tests for it.
        /// </summary>
        const int DisabledBySkipsValue = -1;
        bool rated;
        int skips;
        /// <summary>
        /// Set when the review page is opened, so that the next resume reports CameBackAfterHigh.
        /// </summary>
        bool ratedHighAndMinimized = false;
        RaterResult result = RaterResult.NotShown;
        Action<string, string> analyticsAction;

		public static T Instance
        {
            get
            {
                if (!instance)
                    instance = CreateNew();

                return instance;
            }
        }

        int MaxSkips { get { return AppRaterController.maxSkipsToDisable; } }
        string ReviewUrl { get { return AppRaterController.ReviewUrl; } }
        #region INIT STUFF
		private static T CreateNew()
		{
			GameObject go = new GameObject ("StandardRater");
			DontDestroyOnLoad (go);
			return go.AddComponent<T> ();
		}

        public abstract void Init();

		protected void Init(Func<int> sessionGetter, 
                               Func<int> gameCounterGetter,
                               Func<int> gameBalanceGetter,
                               Func<int> wonInARowGetter, 
                               Func<bool> canLaunchWindowFunc,
                               Action launchWindowAction)
        {
            Load();

            // These delegates are set before AppRaterController.Init because Init asks whether the
            // user has rated to decide whether to download.
            AppRaterController.SetRaterHasRatedFunc(HasRatedAlready);   
            AppRaterController.SetRaterHasSkippedTooMuchTimes(HasSkippedTooMuchTimes);      
			AppRaterController.Init ();

            // Each condition passes when the game value is at least the config target, e.g. a game
            // counter of 7 against a target of 5.
            AppRaterController.SetCondition("apprater_cond_gamesession", sessionGetter, ConditionOperator.GEqualThan);
            AppRaterController.SetCondition("apprater_cond_game_counter", gameCounterGetter, ConditionOperator.GEqualThan);
            AppRaterController.SetCondition("apprater_cond_minimum_game_balance", gameBalanceGetter, ConditionOperator.GEqualThan);
            AppRaterController.SetCondition("apprater_cond_minimum_win_in_row", wonInARowGetter, ConditionOperator.GEqualThan);
            AppRaterController.SetRaterWindowReadinessGetter(canLaunchWindowFunc);
            AppRaterController.SetRaterLaunchAction(launchWindowAction);
        }

        public void SetAnalyticsAction(Action<string, string> analyticsAction)
        {
            this.analyticsAction = analyticsAction;
        }
        #endregion

        #region PUBLIC API
        protected void SetParent(Transform parent)
        {
            transform.parent = parent;
        }

        /// <summary> Call to see if a rater would be able to show </summary>
		public bool CanShow(string trigger)
        {
            return AppRaterController.CanShowRaterForTrigger(trigger) == RaterShowResult.Ok;
        }

        /// <summary> Call to show the rater screen manually</summary>
        public bool Show(string trigger)
		{
			return AppRaterController.ShowAppRater (trigger);
		}
		
        public void NoAction()
        {
            ReportToAnalytics(RaterResult.Later);

            // With MaxSkips at 0, skips are neither counted nor saved. With 3, the third skip
            // raises the count from 2 to 3, which is replaced by -1 and disables the rater.
            if(MaxSkips > 0)
            {
                skips++;
                if(skips >= MaxSkips )
                {
                    skips = DisabledBySkipsValue;
                }

                Save();
            }
        }

        public void LowAction()
        {
            rated = true;
            ReportToAnalytics(RaterResult.Low);
            Save();
        }
        
        /// <summary>
        /// The flag is set before the store page opens, because leaving the app pauses it and the
        /// resume handler needs the flag.
        /// </summary>
        public void HighAction()
        {
            rated = true;
            ReportToAnalytics(RaterResult.High);
            ratedHighAndMinimized = true;
            OpenReviewURL();
            Save();
        }

        bool HasRatedAlready()
        {
            return rated;
        }

        bool HasSkippedTooMuchTimes()
        {
            return skips == DisabledBySkipsValue;
        }

        void OpenReviewURL()
        {
            Application.OpenURL(ReviewUrl);
        } 

        /// <summary>
        /// Sends nothing when no analytics action is set or when the config gave no event for this
        /// result.
        /// </summary>
        void ReportToAnalytics(RaterResult result)
        {
            if(analyticsAction != null)
            {
                var info = AppRaterController.GetAnalyticsEventFor(result);
                if(info != null)
                {
                    analyticsAction(info.category, info.action);
                }
            }
        }

		#endregion

        #region SAVING
        void Save()
        {
            PlayerPrefs.SetInt(PrefsKey, rated ? 1 : 0);
            PlayerPrefs.SetInt(SkippedTimesPrefsKey, skips);
            PlayerPrefs.Save();
        }

        void Load()
        {
            // A missing "Rater" key reads as 0, meaning not rated, and a missing skip count
            // defaults to 0.
            rated = PlayerPrefs.GetInt(PrefsKey) == 1;
            skips = PlayerPrefs.GetInt(SkippedTimesPrefsKey, 0);
        }
        #endregion

        public void SetConfigUrlOverride(string urlOverride)
        {
            AppRaterController.SetConfigUrlOverride(urlOverride);
        }

        public RaterShowResult GetDebugResultForTrigger(string trigger)
        {
            return AppRaterController.CanShowRaterForTrigger(trigger);
        }

        public string GetDebugString()
        {
            // The skip part reads "Disabled (3)" when disabled, "1/3" while counting, or "Not
            // used" when MaxSkips is 0.
            return AppRaterController.GetDebugString()+ "\nSkips to disable: " + (HasSkippedTooMuchTimes() ? "Disabled ("+MaxSkips+")" : MaxSkips > 0 ? skips + "/" + MaxSkips : "Not used");
        }

		private static string GetTag()
		{
			return "[StandardRater] ";
		}

        void OnApplicationPause(bool paused)
        {
            // Any resume clears the flag, so the return event is sent at most once per high
            // rating.
            if(!paused)
            {
                if(ratedHighAndMinimized)
                {
                    ReportToAnalytics(RaterResult.CameBackAfterHigh);
                }
                ratedHighAndMinimized = false;
            }
        }
	}
}
