using UnityEngine;
using UnityEngine.Experimental.UIElements;
using UnityEngine.SceneManagement;
using System.IO;

using MIVEFEN.Ads;
using MIVEFEN.Rater.Standard;
using DG.Tweening;


public static class Global
{
	private static bool initialized = false;
	private static bool lateInitialized = false;

	public static bool debugGUIEnabled = false;


	public static void Init()
	{
		// Repeated calls do nothing.
		if(!initialized)
		{
			AppStateEventDispatcher.Create();
			GameServices.Init();
			DistributedPrefs.Init();
			SaveManager.Create();
			AdManager.Instance.Init();
			GameData.Init();
			CarManager.Create();
			RaceManager.Create();
			PlayerData.Load();
			Options.Load();
			ProfileData.Load();
			StoreManager.Create();
			EscapeButtonHandler.Init();
			PopupManager.Init();
			DOTween.Init(false, true, LogBehaviour.Default);
			SocialMedia.Init();
			TapjoyManager.Init();

			Notifications.Create();
			GraphicalNotifications.Init();
			Analytics.Init();
			MultiplayerController.Init();
	
			// Runs after both CarManager and Analytics exist, because it reports through
			// Analytics.
			CarManager.Instance.ReportCarDeliveriesToAnalytics();

			initialized = true;
		}
	}

	/// <summary>
	/// Has its own guard, so it runs once independently of Init.
	/// </summary>
	public static void LateInit()
	{
		if(!lateInitialized)
		{
			FreeFuelTimer.Create();
			TutorialManager.Create();
			AchievementManager.Create();
			PromotionManager.Create();
			GameSessionInfo.Init();
			FallbackAudioListener.Create();
			Rater.Instance.Init();
			DateTimeStore.Init();

			lateInitialized = true;
		}
	}


	public static void ForceReload(bool loadFromManager = false)	// loadFromManager ha van barmiféle extra game logic Global validate on load metódusban
	{
		if(loadFromManager)
		{
			// Reloads SaveManager before the managers below reload their state.
			SaveManager.Instance.Load();
		}
		
		AchievementManager.Instance.Load();
		CarManager.Instance.Load();
		PromotionManager.Instance.Load();
		RaceManager.Instance.Load();
		PlayerData.Load();
		ProfileData.Load();
		StoreManager.Load();
		TutorialManager.Instance.Load();
		// Runs after the tutorial state is reloaded so it works from the fresh data.
		TutorialManager.Instance.RefreshTut();
	}

	// Used in EventExtensions when eventing events after app pause, to know when event suppression should occur.
	public static bool PauseEventSuppressed()
	{
		// Workaround for the sake of not having to recreate popups in session #1 tutorial, because loader is instant-loaded on pause/unpause.
		return SceneManager.GetActiveScene().name == "Loader";
	}
}
