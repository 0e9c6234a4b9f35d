/*
 * Decides whether the in-app rating prompt may open for a named trigger. It works from config
 * values loaded first from local parameters and then, unless the user has already rated, replaced
 * by a JSON config downloaded through DownloadManager. Init reads every "apprater_" parameter into
 * static state, and LoadValues turns condition values into targetValues. SetConfig checks a
 * downloaded dictionary against requiredKeys, then applies it through LoadValues or falls back to
 * the local values. Callers register delegates for rated, skipped, window-ready and launch state,
 * plus game-value conditions; CanShowRaterForTrigger checks them in a fixed order and ShowAppRater
 * opens the window at most once per session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MIVEFEN.ProjectPluginParameters;
using MIVEFEN.LitJson;

namespace MIVEFEN.Rater.Controller
{
	public class AppRaterController : MonoBehaviour
	{
        private const string Tag = "[AppRaterController] ";

		// json config url
		static string raterTrigger = string.Empty;
		/// <summary>
		/// Remote config address taken from "apprater_config_url"; jsonUrlOverride replaces it
		/// whenever the override is non-empty.
		/// </summary>
		static string jsonUrl = string.Empty;
        static string jsonUrlOverride = string.Empty;
		/// <summary>
		/// Becomes true only when "apprater_enabled" is "true" or "YES"; it stays true until values
		/// are loaded.
		/// </summary>
		static bool raterEnabled = true;
		static string currentConfigName = string.Empty;
		static AnalyticsEvent analyticsEventLater = null;
		static AnalyticsEvent analyticsEventLow = null;
		static AnalyticsEvent analyticsEventHigh = null;
		static AnalyticsEvent analyticsEventCameBackAfterHigh = null;
		/// <summary>
		/// Set when the window opens and never reset, so a second ShowAppRater call in the same
		/// process gets AlreadyShown and returns false.
		/// </summary>
		static bool ShownInSession = false;

		// dynamic conditions hadling
		static Dictionary<string, ICondition> conditions = new Dictionary<string, ICondition>();
		/// <summary>
		/// Holds the config target for each condition key, boxed as bool, int or string by
		/// LoadValues, and read each time a condition closure is evaluated.
		/// </summary>
		static Dictionary<string, System.IComparable> targetValues = new Dictionary<string, System.IComparable>(); //values present in config
        /// <summary>
        /// A downloaded config must carry every key here with a non-empty value. LoadValues appends
        /// each local "_cond_" key, so a remote config must also cover every condition present in
        /// the local parameters.
        /// </summary>
        static List<string> requiredKeys = new List<string>() { 	"apprater_config_id",
															"apprater_cond_gamesession",
															"apprater_cond_game_counter",
															"apprater_cond_minimum_game_balance",
															"apprater_cond_minimum_win_in_row",
															"apprater_trigger",
															"apprater_enabled",
                                                            "apprater_config_url",
															"apprater_link"};

		// rater window properties
		/// <summary>
		/// The event called just before the rater window opens
		/// </summary>
		public static event Action RaterWillOpen;
        public static string ReviewUrl { get; private set; }
        static Func<bool> isRaterWindowReady;
        static Action launchRaterWindow;
        static Func<bool> alreadyRated;
        static Func<bool> skippedTooMuchTimes;
        public static int maxSkipsToDisable;

		// estado de la descarga
        static bool? configReceived = null;
        /// <summary>
        /// Null before loading and while a download is pending, true once values have been applied,
        /// and false after a download failure.
        /// </summary>
        public static bool? ConfigReceived { get { return configReceived; } }
        static bool debugConfigDownloadAttempted = false;
        public static bool? debugConfigValid = null;



		#region PUBLIC API
		// call in app init
        public static void Init()
		{ 
			// Local values load first, so the rater has a working config even if the download
			// below fails or never runs; this step also sets the jsonUrl that DownloadConfig uses.
			LoadInitialValues ();

			if (ShouldTryDownloading ())
				DownloadConfig ();
		}


		/// <summary>
		/// SetRaterHasRatedFunc must have run before Init for the rated check to apply; with no
		/// delegate the download always happens.
		/// </summary>
		static bool ShouldTryDownloading()
		{
			// if we have already rated (and this succeeded) we don't download
			if( alreadyRated != null && alreadyRated() )
				return false;

			return true;
		}

        public static void SetRaterLaunchAction(Action raterLaunchAction)
        {
            launchRaterWindow = raterLaunchAction;
        }

        public static void SetRaterHasRatedFunc(Func<bool> raterHasRatedFunc)
        {
            alreadyRated = raterHasRatedFunc;
        }
        
        public static void SetRaterHasSkippedTooMuchTimes(Func<bool> skippedTooMuchFunc)
        {
            skippedTooMuchTimes = skippedTooMuchFunc;
        }
        
        public static void SetRaterWindowReadinessGetter(Func<bool> readyFunc)
        {
            isRaterWindowReady = readyFunc;
        }
        
        public static void SetConfigUrlOverride(string urlOverride)
        {
            jsonUrlOverride = urlOverride;
        }

		/// <summary>
		/// The target is fetched from targetValues at each evaluation, not here, so a config loaded
		/// later applies without registering again. The stored value must be a boxed bool or the
		/// cast throws. Registering the same name again replaces the earlier condition.
		/// </summary>
		public static void SetCondition(string  conditionName, Func<bool> conditionValueGetter, ConditionOperator comparisonOperator = ConditionOperator.GEqualThan)
		{
			conditions[conditionName] = new Condition<bool> (() => (bool)targetValues [conditionName], conditionValueGetter, comparisonOperator);
		}
 
        /// <summary>
        /// Same lazy lookup as the bool overload, but the config value must have been parsed into
        /// an int, e.g. "5" becomes 5.
        /// </summary>
        public static void SetCondition(string  conditionName, Func<int> conditionValueGetter, ConditionOperator comparisonOperator = ConditionOperator.GEqualThan)
        {
            conditions[conditionName] = new Condition<int> (() => (int)targetValues [conditionName], conditionValueGetter,comparisonOperator);
        }
        #endregion

        public class AnalyticsEvent
        {
            public string category;
            public string action;

            /// <summary>
            /// Expects "category|action": "a|b" gives category "a" and action "b". Text after a
            /// second '|' is dropped, and a string without '|' makes parts[1] throw.
            /// </summary>
            public AnalyticsEvent(string joinedString)
            {
                var parts = joinedString.Split('|');
                category = parts[0];
                action = parts[1];
            }

            public AnalyticsEvent(string category, string action)
            {
                this.category = category;
                this.action = action;
            }
        }

        /// <summary>
        /// NotShown yields no event, and any value not listed falls back to the Later event. Each
        /// event is null when its "apprater_analytics_*" key was absent.
        /// </summary>
        public static AnalyticsEvent GetAnalyticsEventFor(RaterResult result)
        {
            switch(result)
            {
                case(RaterResult.NotShown):
                    return null;
                case(RaterResult.Later):
                    return analyticsEventLater;
                case(RaterResult.Low):
                    return analyticsEventLow;
                case(RaterResult.High):
                    return analyticsEventHigh;
                case(RaterResult.CameBackAfterHigh):
                    return analyticsEventCameBackAfterHigh;
            }

            // Default
            return analyticsEventLater;
        }


        /// <summary>
        /// Resetting configReceived to null makes CanShowRaterForTrigger answer
        /// ConfigBeingDownloaded until SetConfig or ConfigDownloadFailure sets it.
        /// </summary>
        static void DownloadConfig()
		{
			// set initial status
			configReceived = null;
			debugConfigValid = null;
			debugConfigDownloadAttempted = true;

            // With no override and no configured URL, the download is reported as failed at once
            // and the local values stay active.
            string urlToUse = string.IsNullOrEmpty(jsonUrlOverride) ? jsonUrl : jsonUrlOverride;
            
            if(!string.IsNullOrEmpty(urlToUse))
			{
                // download the rater config
                DownloadManager.GetText( new WWW(urlToUse),
                        (json) => SetConfig(json, "remote"),
                        ConfigDownloadFailure);
            }
			else
				ConfigDownloadFailure("Empty url");
		}

		static void LoadInitialValues()
		{
            var vals = ParameterManager.Instance.GetAll(key => key.StartsWith("apprater_"));
            LoadValues(vals);
		}

		/// <summary>
		/// Applies one dictionary of raw string values, whether local or remote, to the static
		/// state.
		/// </summary>
		static void LoadValues(Dictionary<string, string> vals)
		{
			foreach (var kvp in vals)
			{
                // we only need the condition ones
                if(!kvp.Key.Contains("_cond_"))
                    continue;

				if(!requiredKeys.Contains(kvp.Key))
					requiredKeys.Add(kvp.Key); //if it's a condition we are interested in, make sure it is downloaded in the config json file

                // Condition values become typed targets: "true" and "false" become bool, "3"
                // becomes int 3, and anything else stays a string.
                if(kvp.Value == "true" || kvp.Value == "false")
                {
                    targetValues[kvp.Key] = kvp.Value == "true";
                }
                else
                {
                    // maybe we sent a int, treat it as such
                    int result;
                    if(int.TryParse(kvp.Value, out result))
                        targetValues[kvp.Key] = result;
                    else
                        targetValues[kvp.Key] = kvp.Value;
                }
			}

            // Marks the config as received even for local values; DownloadConfig clears this again
            // when a download starts.
            configReceived = true;
            
            // These indexers throw KeyNotFoundException when a key is missing. SetConfig checks
            // for them through requiredKeys first, while the local path relies on the parameters
            // containing them.
            currentConfigName = vals["apprater_config_id"];
            raterTrigger = vals["apprater_trigger"];
            jsonUrl = vals["apprater_config_url"];

            string raterEnabledStr = vals["apprater_enabled"];
            raterEnabled = raterEnabledStr == "true" || raterEnabledStr == "YES";

            ReviewUrl = GetReviewUrl(vals);

            // A missing or non-numeric "apprater_not_now_never_show" gives 0, which
            // StandardRaterBase treats as no skip limit.
            if(!vals.ContainsKey("apprater_not_now_never_show") || !int.TryParse(vals["apprater_not_now_never_show"], out maxSkipsToDisable))
                maxSkipsToDisable = 0;

            LoadAnalyticsValues(vals);
		}

        static string GetReviewUrl(Dictionary<string, string> vals)
        {
            string reviewUrl = string.Empty;
            reviewUrl = vals["apprater_link"];
            return reviewUrl;
        }

        static void LoadAnalyticsValues(Dictionary<string, string> vals)
        {
            analyticsEventLater = vals.ContainsKey("apprater_analytics_later") ? new AnalyticsEvent(vals["apprater_analytics_later"]) : null;
            analyticsEventLow = vals.ContainsKey("apprater_analytics_1-3") ? new AnalyticsEvent(vals["apprater_analytics_1-3"]) : null;
            analyticsEventHigh = vals.ContainsKey("apprater_analytics_4-5") ? new AnalyticsEvent(vals["apprater_analytics_4-5"]) : null;
            analyticsEventCameBackAfterHigh = vals.ContainsKey("apprater_analytics_back-4-5") ? new AnalyticsEvent(vals["apprater_analytics_back-4-5"]) : null;
        }
       

		/// <summary>
		/// Fires RaterWillOpen and then launches only when every check passes. ShownInSession is
		/// set first, so a listener that calls back in sees AlreadyShown.
		/// </summary>
		public static bool ShowAppRater (string trigger)
		{
			if (CanShowRaterForTrigger (trigger) == RaterShowResult.Ok)
			{
				ShownInSession = true;

				if (RaterWillOpen != null)
					RaterWillOpen();
				
				LaunchRater ();

				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns whether AR can be shown for the passed trigger
		/// </summary>
		/// <param name="trigger">Trigger.</param>
		public static RaterShowResult CanShowRaterForTrigger(string trigger)
		{
			// Blocks only while a started download is unresolved; after a failed download (false)
			// the check falls through and the local values are used.
			if(!configReceived.HasValue && debugConfigDownloadAttempted)
			{
				return RaterShowResult.ConfigBeingDownloaded;
			}

			if(ShownInSession)
			{
				return RaterShowResult.AlreadyShown;
			}

			if(!raterEnabled)
			{
                return RaterShowResult.IsNotEnabled;
			}
				
				
			// Only the single trigger name from the config can open the rater: with
			// "apprater_trigger" set to "x", ShowAppRater("y") gets InactiveTrigger.
			if(trigger != raterTrigger)
			{
				return RaterShowResult.InactiveTrigger;
			}

			// alreadyRated and skippedTooMuchTimes are invoked without a null check, so their
			// setters must run before the first call that reaches here; the window-ready delegate
			// is optional.
			if(alreadyRated())
			{
				return RaterShowResult.AlreadyRated;
			}

            if(skippedTooMuchTimes())
            {
                return RaterShowResult.SkippedTooManyTimes;
            }

            if(isRaterWindowReady != null && !isRaterWindowReady())
            {
                return RaterShowResult.WindowNotReady;
            }

            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                return RaterShowResult.NoConnection;
            }

            // Every registered condition must hold. The loop stops at the first failure, so later
            // getters are not called.
            bool shouldShow = true;
            foreach (KeyValuePair<string, ICondition> kvp in conditions)
			{
				if(!kvp.Value.IsSatisfied())
                {
                    shouldShow = false;
					break;
                }
			}

            return shouldShow ? RaterShowResult.Ok : RaterShowResult.ConditionsNotMet;
		}

		/// <summary>
		/// configReceived is set before parsing, so an invalid payload still ends the
		/// ConfigBeingDownloaded state.
		/// </summary>
		static void SetConfig(string json, string configSource)
		{
			configReceived = true;

			try
			{
				Dictionary<string, string> vals = JsonMapper.ToObject<Dictionary<string, string>>(json);


				// Validation runs before LoadValues, so a remote config missing any required key
				// or value changes nothing before the fallback.
				foreach (string key in requiredKeys)
				{
					string value;
					if (!vals.TryGetValue(key, out value)) 
					{
						throw new Exception ("No required key in new config: " + key);
					}
					if (string.IsNullOrEmpty(value))
					{
						throw new Exception ("No value for required key in new config: " + key);
					}
				}
					
				LoadValues(vals);
                debugConfigValid = true;
            }
			catch(Exception)
			{
                // Any failure, including a JSON parse error, reloads the local parameters and
                // marks the remote config invalid.
                LoadInitialValues();
			    debugConfigValid = false;
			}
		}

		/// <summary>
		/// The error text is not kept, and the local values loaded by Init stay in force.
		/// </summary>
		static void ConfigDownloadFailure(string error)
		{
            configReceived = false;
		}
			

		static void LaunchRater()
		{
            launchRaterWindow();
		}


		/// <summary>
		/// Builds a multi-line status report that ends with one line per condition in the form game
		/// [operator] target = result.
		/// </summary>
		public static string GetDebugString()
		{
			string s = string.Empty;
			s += "Config download attempted: " + debugConfigDownloadAttempted + "\n";
            s += "Received config: " + (ConfigReceived.HasValue ? ConfigReceived.ToString() : "-") + "\n";
            s += "Config valid: " + (debugConfigValid.HasValue ? debugConfigValid.ToString() : "-") + "\n";
			s += "Config name: "+currentConfigName+"\n";
			s += "Review url: " + ReviewUrl + "\n";
			s += "Condition count: " + conditions.Count + "\n";
			s += "Trigger: " + raterTrigger + "\n";

			foreach (KeyValuePair<string, ICondition> kvp in conditions)
				s += kvp.Key + " => " + kvp.Value.GetDebugString() + "\n";
			return s;
		}
	}
}
